/*
 * A passive window near the top centre that labels the reel action while the player waits for a
 * bite. sync first refreshes the reel key sprite whenever a player is linked, then runs the usual
 * player-to-fishing-data null chain. The fishing state then sets the label: a literal "Reel" while
 * waiting and a localized pull string once the lure is bitten. The window has no buttons or joypad
 * targets.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class cWindow_Fishing_WaitingForBite : cWindow
{
    public TextMeshProUGUI mText_Reel;
    public Image mImage_Reel_ButtonLabel;

    void Awake()
    {
        mOriginalLocalScale = transform.localScale;
        // Unlike the casting window, this passive window leaves
        // mForceAffect2PlayerwindowEvenIfPassive unset.
        mWindowType = cWindow.WINDOWTYPE_PASSIVE;
    }

    void Start()
    {
        gameObject.SetActive(false);
    }

    //this is for anything that is available when the game starts, and can be done programmatically BEFORE showing in gui
    // * this will override the unity scene
    public override void fullyInit()
    {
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
    public void sync()
    {
        fullyInit();

        // The sprite is refreshed before the deeper checks, so it still updates when the entity or
        // fishing data is missing. Unity's bool test on the Image is false when the Image is
        // unassigned or destroyed.
        if (mImage_Reel_ButtonLabel && (mLinkedPlayer != null))
        {
            mImage_Reel_ButtonLabel.sprite = mLinkedPlayer.mInputManager_Mem.buttonWrapper_GetSprite_FishingReel();
            // The image is shown only when the input manager returns a sprite for the reel
            // binding.
            mImage_Reel_ButtonLabel.enabled = (mImage_Reel_ButtonLabel.sprite != null);
        }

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

        // Only these two states write the text, and any other state leaves the previous label in
        // place.
        if (fishingGameData.mCurrentState == cFishingGameManager.STATE_WAITING_FOR_BITE)
        {
            mText_Reel.text = "Reel";
        }
        else if (fishingGameData.mCurrentState == cFishingGameManager.STATE_LURE_BIT)
        {
            mText_Reel.text = cLanguage.FISHING_BUTTON_WAITINFORBITE_PULL;
        }
    }
    ///////////////////////////////////////
    public override bool button_HandleClick(cGUIButton bIn, cClickInfo clickInfoIn)
    {
        //==========
        return false;
    }
}
