/*
 * NPC entity that, once resources have loaded, hides itself while its map lock is still locked for
 * the first saved player, then applies its assigned skin.
 */
using UnityEngine;

public class cEntityType_NPC_HexMortis : cEntityType
{
	[UnityEngine.Header("NPC Data")]
	public 	cEntity_NPCSkin_HexMortis		m_NPC_Skin;
	public 	cLockType		mShowOnMapIfUnlocked;


	public void Start()
	{
        if (!cCore.mHasLoadedAppResources) return;

        if (mShowOnMapIfUnlocked && mShowOnMapIfUnlocked.isLocked(cGameSaveManager.mPlayerEntitiesInGameSave[0], processNowIfLocked: false))
        {
            gameObject.SetActive(false);
        }

        // The skin is applied even when the object was just deactivated.
        if(m_NPC_Skin!=null)
			m_NPC_Skin.Apply(this);
	}

    public void OnValidate()
    {
        base.OnValidate();
    }

}
