/*
 * Shows a strip of turn icons, one per child of mT_Container, filled from cBattleTurnList.mList.
 * fullyInit collects the icons once and records each one's starting local position as its slot.
 * The first sync after onActivated lays the icons out in their own slots, with icon tmpI showing
 * entry tmpI. Each later sync shows entry tmpI-1 on icon tmpI and moves it toward the previous
 * slot, so the strip shifts one step toward index 0. sync does nothing while the window is
 * inactive, and it calls fullyInit itself.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using TMPro;

public class cWindow_BattleTurn : cWindow
{
    //inspector
    public static cWindow_BattleTurn mSpecificClassInstance;
    /// <summary>
    /// Each child must carry a cGUIModule_BattleTurnIcon, and child order gives slot order, with
    /// index 0 being the slot that is hidden when the strip shifts.
    /// </summary>
    public Transform mT_Container;

    // setup stuff
    private void Awake()
    {
        //
        mOriginalLocalScale = this.transform.localScale;
        //
        mSpecificClassInstance = this;
        //
        mWindowType = cWindow.WINDOWTYPE_PASSIVE;
    }
    private void Start()
    {

        // Awake has already registered the instance, so the window can be found while it starts
        // hidden.
        this.gameObject.SetActive(false);
    }


    public override void fullyInit()
    {
        // sync calls fullyInit on every call, so this guard keeps the icon array and slot
        // positions from being rebuilt.
        if (mHasFullyInit) return;
        mHasFullyInit = true;
        //
        mPositionAnchorX = 0f;
        mPositionAnchorY = 1f;
        windowPosition_Set();
        //
        backdrop_Create(this.transform.Find("backdrop"), null);
        //
        mBattle_TurnIcon = new cGUIModule_BattleTurnIcon[mT_Container.childCount];
        for (int tmpI = 0; tmpI < mBattle_TurnIcon.Length; tmpI++)
        {
            mBattle_TurnIcon[tmpI] = mT_Container.GetChild(tmpI).GetComponent<cGUIModule_BattleTurnIcon>();
            // This is captured before any sync moves the icon, because sync uses it as the fixed
            // coordinate of each slot.
            mBattle_TurnIcon[tmpI].mOriginalLocalPosition = mBattle_TurnIcon[tmpI].transform.localPosition;
        }
        //
        buttons_RecalcAllPixelSizes();
    }

    // clean up on destroy
    private void OnDestroy()
    {
        if (mSpecificClassInstance == this) mSpecificClassInstance = null;
    }

    // on activated
    private cGUIModule_BattleTurnIcon[] mBattle_TurnIcon;
    //
    private bool mFirstTimeSinceActivated;
    public override void onActivated()
    {
        // Makes the next sync do the initial layout instead of the shifting animation.
        mFirstTimeSinceActivated = true;
        //
        windowPosition_SetAutoMove_FromOffscreenToOnScreen();
    }

    // on deactivated
    public override void onDeactivated()
    {

    }

    // handling joypad
    public override cGUIButton joypad_GetDefaultButtonFromJoypadComeIntoScope(bool isFromADifferentWindow = false, bool forceFromJoypadReEnterGame = false)
    {
        // The window has no buttons, so the joypad gets no default focus here.
        return null;
    }
    void joypad_SetupMapping()
    {
        
    }

    // syncing
    public void sync()
    {
        //
        if (mIsActive == false) return;
        //
        fullyInit();
        //
        for (int tmpI = 0; tmpI < mBattle_TurnIcon.Length; tmpI++)
        {
            // This is the shift branch. With 5 icons, icon 3 shows mList[2] and moves from slot 3
            // to slot 2; icon 0 hides, icon 1 expands into slot 0, and icon 4 becomes visible at
            // slot 3. In this branch mList is read up to index Length-2.
            if (mFirstTimeSinceActivated == false)
            {
                mBattle_TurnIcon[tmpI].movement_GoTo(mBattle_TurnIcon[tmpI].mOriginalLocalPosition, true);
                // Icon 0 is not re-synced here; it keeps its old content while it plays the hide
                // animation.
                if (tmpI > 0) mBattle_TurnIcon[tmpI].sync(cBattleTurnList.mList[tmpI - 1] == null ? null : cBattleTurnList.mList[tmpI - 1].mEntityType);
                if (tmpI == 0)
                {
                    mBattle_TurnIcon[tmpI].mUnityAnimationHelper.play("battleTurn_Hide");
                }
                else if (tmpI == 1)
                {
                    mBattle_TurnIcon[tmpI].mUnityAnimationHelper.play("battleTurn_Expand");
                    // Icon 1 moves into slot 0, taking the place of the icon that is being hidden.
                    mBattle_TurnIcon[tmpI].movement_GoTo(mBattle_TurnIcon[tmpI - 1].mOriginalLocalPosition, false);
                }
                else if (tmpI == mBattle_TurnIcon.Length - 1)
                {
                    // This branch is reached only with 3 or more icons; with exactly 2, index 1
                    // takes the expand branch above.
                    mBattle_TurnIcon[tmpI].mUnityAnimationHelper.play("battleTurn_Visible");
                    mBattle_TurnIcon[tmpI].movement_GoTo(mBattle_TurnIcon[tmpI - 1].mOriginalLocalPosition, false);
                }
                else
                {
                    mBattle_TurnIcon[tmpI].mUnityAnimationHelper.play("battleTurn_Move");
                    mBattle_TurnIcon[tmpI].movement_GoTo(mBattle_TurnIcon[tmpI - 1].mOriginalLocalPosition, false);
                }
            }
            else
            {
                // In the first-time branch mList is read up to index Length-1, so it needs at
                // least as many entries as there are icons. A null entry passes a null entity
                // type.
                mBattle_TurnIcon[tmpI].sync(cBattleTurnList.mList[tmpI] == null ? null : cBattleTurnList.mList[tmpI].mEntityType);
                mBattle_TurnIcon[tmpI].movement_GoTo(mBattle_TurnIcon[tmpI].mOriginalLocalPosition, true);
                if (tmpI == 0)
                {
                    mBattle_TurnIcon[tmpI].mUnityAnimationHelper.play("battleTurn_Expand", false, false, -1, true, true);
                }
                else if (tmpI == mBattle_TurnIcon.Length - 1)
                {
                    // The last icon starts hidden, and the next shift makes it visible at the slot
                    // before it.
                    mBattle_TurnIcon[tmpI].mUnityAnimationHelper.play("battleTurn_Hide", false, false, -1, true, true);
                }
                else
                {
                    mBattle_TurnIcon[tmpI].mUnityAnimationHelper.play("battleTurn_Visible", false, false, -1, true, true);
                }
            }
        }
        //
        mFirstTimeSinceActivated = false;
    }

    // handling events
    public override bool button_HandleClick(cGUIButton bIn, cClickInfo clickInfoIn)
    {
        // No buttons exist, so no click is ever handled.
        return false;
    }

    public override void button_HandleCancelOrBackRequest(cClickInfo clickInfoIn)
    {

    }

    public override void button_HandleNewHoverFromJoypad(cGUIButton bIn, Vector2 positionIn)
    {

    }
}
