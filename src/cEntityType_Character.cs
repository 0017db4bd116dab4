/*
 * Character entity that adds itself to DBCharacter's on-scene list in Start and removes itself on
 * destroy. It first deactivates itself if its map lock is still locked for the first saved player
 * entity.
 */
using System.Collections.Generic;
using UnityEngine;

public class cEntityType_Character : cEntityType
{
	public 	DBCharacterTQ.characterEnum		mCharacterType;

    public cLockType mShowOnMapIfUnlocked;


	public void Start()
	{
        if (!cCore.mHasLoadedAppResources) return;

        // The lock is only checked, not processed, and deactivation does not skip the registration
        // below.
        if (mShowOnMapIfUnlocked && mShowOnMapIfUnlocked.isLocked(cGameSaveManager.mPlayerEntitiesInGameSave[0], processNowIfLocked: false))
        {
            gameObject.SetActive(false);
        }
        DBCharacter.m_CharacterData_CurrentCharactersOnScene.Add(this);
    }

    public void OnDestroy()
    {
        DBCharacter.m_CharacterData_CurrentCharactersOnScene.Remove(this);
    }

    public void OnValidate()
    {
        base.OnValidate();
    }

}
