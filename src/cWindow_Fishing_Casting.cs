/*
 * A passive window that shows the linked player's casting power on a single progress bar. Setup in
 * fullyInit runs once, guarded by mHasFullyInit: it anchors the window near the top centre, builds
 * the backdrop and recalculates button sizes. sync calls fullyInit itself, then follows the
 * player, controlling entity, player data and fishing data, and pushes the current power value
 * into the bar. The window has no buttons or joypad targets of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class cWindow_Fishing_Casting : cWindow
{
    public cGUIProgressBar mProgressBar_CastingPower;

    void Awake()
    {
        mOriginalLocalScale = transform.localScale;
        mWindowType = cWindow.WINDOWTYPE_PASSIVE;
        // Unlike the other passive fishing window in this document, this one also turns this flag
        // on after setting its window type.
        mForceAffect2PlayerwindowEvenIfPassive = true;
    }

    void Start()
    {
        // Start hides the GameObject, so the window stays hidden until something activates it.
        gameObject.SetActive(false);
    }

    //this is for anything that is available when the game starts, and can be done programmatically BEFORE showing in gui
    // * this will override the unity scene
    public override void fullyInit()
    {
        // sync calls fullyInit on every refresh, so this guard limits the setup below to the first
        // call.
        if (mHasFullyInit) return;
        mHasFullyInit = true;

        //position
        {
            mPositionAnchorX = 0.5f;
            mPositionAnchorY = 0.8f;
            windowPosition_Set();
        }
        //backdrop
        {
            backdrop_Create(transform.Find("backdrop"));
        }
        //buttons
        {
            buttons_RecalcAllPixelSizes();
        }
        //joypad mapping
        joypad_SetupMapping();
    }
    ///////////////////////////////////////

    public override void onActivated()
    {
        // The bar is switched back on each time the window is activated.
        mProgressBar_CastingPower.setActive(true);
    }
    public override void onDeactivated()
    {
    }
    ////////////////////////////////////////////////////////////////////////////////
    public override cGUIButton joypad_GetDefaultButtonFromJoypadComeIntoScope
        (bool isFromADifferentWindow = false, bool forceFromJoypadReEnterGame = false)
    {
        // Returning null means no button takes joypad focus when this window comes into scope.
        return null;
    }
    private void joypad_SetupMapping()
    {
        //nothing}
    }
    /////////////////////////////////////////////////////////////////////
    ///////////////////////////////////////////////////////////////////// 
    public void sync(bool immediately)
    {
        fullyInit();

        // A missing link anywhere in the player, entity, player data and fishing data chain ends
        // the sync quietly, and the bar keeps its last value.
        if (mLinkedPlayer == null)
        {
            return;
        }
        if (mLinkedPlayer.mCurrentlyControllingEntity == null)
        {
            return;
        }
        if (mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData == null)
        {
            return;
        }
        //--
        cFishingGameData fishingGameData = mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData.mFishingGameData;
        if (fishingGameData == null)
        {
            return;
        }
        // The immediately flag picks setImmediate over set. Both receive the same current power
        // value and 1f.
        if (immediately)
        {
            mProgressBar_CastingPower.setImmediate(fishingGameData.mMinigame_PercChanger_CastingPower.mCurrent, 1f);
        }
        else
        {
            mProgressBar_CastingPower.set(fishingGameData.mMinigame_PercChanger_CastingPower.mCurrent, 1f);
        }
    }
    ///////////////////////////////////////

    ////////////////////////////////////////////////////////////////////////////////
    public override bool button_HandleClick(cGUIButton bIn, cClickInfo clickInfoIn)
    {

        //==========
        return false;
    }
}
