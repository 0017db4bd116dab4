/*
 * Player entity whose battle turn icon comes from a worn mask when there is one.
 */
using UnityEngine;

public  class cEntityType_Player : cEntityType
{
	public void Awake () 
	{
		

	}

	public override Sprite battle_ResolveTurnIcon()
    {
        cItemData mask = cGUIModule_AppearanceChanger.isWearing_ResolveItem(this, cGUIModule_AppearanceChanger.EnumType.Mask);

        // A worn mask's battle turn sprite replaces the icon; without a mask the battle data icon
        // is used.
        if(mask!=null)
        {
            return mask.mItemNewData.mSprite_ForBattleTurn;
        }

        return base.battle_ResolveTurnIcon();
    }

}
