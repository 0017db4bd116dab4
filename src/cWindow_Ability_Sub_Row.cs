/*
 * Holds one row of the ability grid. The row builds one item per child transform of its
 * GameObject, and each item shows one ability's icon, lock state, cost and cooldown for a player.
 * An item's UI references are public and are not filled by its constructor, so they must be
 * assigned before setValue; mNextImage is used without a check, while the others are tested first.
 * setActive on an item clears its ability, so syncCooldown does nothing until setValue runs again.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class cWindow_Ability_Sub_Row
{
    public int mIndexInArray;
    public GameObject mMainGameObject;

    public cWindow_Ability_Sub_Item[] mItems;

    public cWindow_Ability_Sub_Row(GameObject gameObjectIn, int indexIn)
    {
        mMainGameObject = gameObjectIn;
        mIndexInArray = indexIn;

        // One item per direct child, in child order, so each item's index matches its sibling
        // index.
        mItems = new cWindow_Ability_Sub_Item[gameObjectIn.transform.childCount];
        for (int i = 0; i < mItems.Length; i++)
        {
            mItems[i] = new cWindow_Ability_Sub_Item(i, gameObjectIn.transform.GetChild(i));
        }
    }

    public void setActive(bool valIn)
    {
        mMainGameObject.SetActive(valIn);
    }
}

public class cWindow_Ability_Sub_Item
{
    public int mIndexInArray;
    public GameObject mMainGameObject;

    public cGUIButton mButton; //normal GUIButton
    public Image mAbilityIcon;
    public Image mNextImage;
    public Image mLockedImage_Locked;
    public TextMeshProUGUI mText_AbilityPointsNeeded;

    public cGUIItemCooldown mCooldown;

    public cUnityAnimationHelper mUnityAnimationHelper;

    public cAbilityData mLinkedAbility;

    public cWindow_Ability_Sub_Item(int indexIn, Transform transformIn)
    {

        mIndexInArray = indexIn;
        mMainGameObject = transformIn.gameObject;

    }

    public void setActive(bool valIn)
    {
        mMainGameObject.SetActive(valIn);
        mLinkedAbility = null;
    }

    public void setValue(cPlayerData p, cAbilityData a)
    {
        mLinkedAbility = a;

        mNextImage.gameObject.SetActive(mLinkedAbility.mChildAbility != null);

        //Get icon
        if (mAbilityIcon != null)
        {
            mAbilityIcon.sprite = a.mSprite;
        }

        //If its locked, show.
        bool isChild = false;
        // A locked ability shows the lock image and its coin cost, blue when
        // DBAbility.canUnlockAbility allows the unlock and dark red otherwise, and plays the
        // matching locked animation. An unlocked one hides both and plays the unlocked animation.
        if(a.isLocked_(p, ref isChild))
        {
            if(mLockedImage_Locked)
            {
                mLockedImage_Locked.gameObject.SetActive(true);
            }

            bool canUnlockAbility = DBAbility.canUnlockAbility(p, a);

            if(mText_AbilityPointsNeeded)
            {
                mText_AbilityPointsNeeded.text = ((canUnlockAbility) ? cTextCol.blue(a.getAbilityCoinsRequired() + "") : cTextCol.redDark(a.getAbilityCoinsRequired() + ""));
                mText_AbilityPointsNeeded.enabled = true;
            }

            if (mUnityAnimationHelper != null)
            {
                mUnityAnimationHelper.play( canUnlockAbility? "abilitySlot_Locked_CanBeUnlocked" : "abilitySlot_Locked_CantBeUnlocked");
            }
        }
        else
        {
            if(mLockedImage_Locked)
            {
                mLockedImage_Locked.gameObject.SetActive(false);
            }

            if(mText_AbilityPointsNeeded)
            {
                mText_AbilityPointsNeeded.enabled = false;
            }

            if (mUnityAnimationHelper != null)
            {
                mUnityAnimationHelper.play("abilitySlot_Unlocked");
            }
        }

        syncCooldown(p);
    }

    public void syncCooldown(cPlayerData p)
    {
        if (mLinkedAbility == null)
        {
            return;
        }


        //Get the cooldown and set the icon spin anim for it too
        if (mCooldown)
        {
            // Remaining time is looked up by the ability's database index, so p.mCooldown_TimeLeft
            // must cover every index in use; the ability's full delay is passed alongside it.
            mCooldown.set(p.mCooldown_TimeLeft[mLinkedAbility.mIndexInDatabase], mLinkedAbility.mCooldown_DelayMS);
        }
    }

}
