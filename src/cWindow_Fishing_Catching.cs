/*
 * Drives the fish-catching minigame display for the linked player and turns give-up input into a
 * request to cFishingGameManager. sync runs the same null-chain guard as the other fishing windows
 * and then maps the fishing data onto the UI. The fish state chooses a slack or taut line and
 * shows or hides the reel prompt, and in deadlock the line flickers red with an exclaim marker.
 * Distance drives the text and the scrolling background, and the fish's stamina, line strength,
 * rotation, scale and position are all read from the data. When the state is complete, sync slides
 * the fish a step toward a target on each call, so the motion finishes only if sync keeps being
 * called. Both the give-up button and cancel/back send the same give-up request.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;

public class cWindow_Fishing_Catching : cWindow
{
    /// <summary>
    /// Converts raw distance into the metres shown in the text. For example, a distance of 20
    /// displays as 20 × 0.3 = 6 m.
    /// </summary>
    public const float DISTANCE_CONVERSION_MULT = 0.3f;

    public Transform mTransform_FishMain;
    public Transform mTransform_FishRotation;
    public Transform mTransform_FishScale;
    public Image mImage_Fish;
    public Image mImage_Line_Taught;
    public Image mImage_Line_Slack;
    public RawImage mRawImage_WaterLine;
    public RawImage mRawImage_Bed;
    public RawImage mRawImage_Parallax;
    public Transform mTransform_Button_GiveUp;

    public TextMeshProUGUI mText_DistanceValue;

    public cGUIProgressBar mProgressBar_FishStamina;
    public cGUIProgressBar mProgressBar_LineStrength;

    public Transform mTransform_FishHeightBoundary_Bottom;
    public Transform mTransform_FishHeightBoundary_Top;
    public Transform mTransform_FishHorizontalBoundary_Left;
    public Transform mTransform_FishHorizontalBoundary_Right;
    public Transform mTransform_CompletePosition;
    public GameObject mGameObject_DeadlockExclaim;
    public GameObject mGameObject_ReelInPrompt;
    public GameObject mGameObject_JoyPadButtonsMainGameObject;
    public Image mKeySprite_Reel;
    public Image mKeySprite_GiveUp;

    /// <summary>
    /// This value is runtime-only and is recomputed from distance on every sync.
    /// </summary>
    [NonSerialized]
    public float mCurrentBackgroundUVOffsetX;

    public cGUIButton mButton_GiveUp;

    void Awake()
    {
        mOriginalLocalScale = transform.localScale;
        mWindowType = cWindow.WINDOWTYPE_NONCRITICAL;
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
            mPositionAnchorY = 0.49f;
            windowPosition_Set();
        }
        //backdrop
        {
            backdrop_Create(transform.Find("backdrop"));
        }
        //buttons
        {
            // The give-up button is created before buttons_RecalcAllPixelSizes, so that pass runs
            // after the button exists.
            mButton_GiveUp = button_CreateFromUIImageTransform(mTransform_Button_GiveUp);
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
    public void sync(bool isFirstTime, bool syncFishGraphic)
    {
        fullyInit();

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
        // The key-sprite setup runs only when isFirstTime is true, so later syncs keep whatever
        // sprites were set then. The group is shown on console or when mouse/keyboard was the most
        // recent input method, and hidden otherwise.
        if ((isFirstTime == true) && (mGameObject_JoyPadButtonsMainGameObject != null))
        {
            if (cUtil.isConsole() || (mLinkedPlayer.mInputManager_Mem.mMostRecentlyUsedInputMethod == cInputManager.MOSTRECENTLYUSEDINPUTMETHOD_MOUSEKB))
            {
                mGameObject_JoyPadButtonsMainGameObject.SetActive(true);

                mKeySprite_Reel.sprite = mLinkedPlayer.mInputManager_Mem.buttonWrapper_GetSprite_FishingReel();
                // Each icon is enabled only when the input manager returns a sprite, so a missing
                // binding hides the icon instead of drawing an empty image.
                mKeySprite_Reel.enabled = (mKeySprite_Reel.sprite != null);

                mKeySprite_GiveUp.sprite = mLinkedPlayer.mInputManager_Mem.buttonWrapper_GetSprite_GUI_Cancel();
                mKeySprite_GiveUp.enabled = (mKeySprite_GiveUp.sprite != null);
                 
                if (cUtil.isConsole())
                {
                    // On console the clickable give-up button is hidden. The GiveUp key sprite
                    // stays, and the cancel/back handler below sends the same request.
                    mButton_GiveUp.setActive(false);
                }
            }
            else
            {
                mGameObject_JoyPadButtonsMainGameObject.SetActive(false);
            }
        }
        // The fish sprite is reassigned only when the caller asks for it.
        if (syncFishGraphic == true)
        {
            mImage_Fish.sprite = fishingGameData.mMinigame_Catching_FishItemData.mItemNewData.mSprite;
        }
        //line
        if (fishingGameData.mMinigame_Catching_FishState == cFishingGameManager.FISHSTATE_RESTING)
        {
            mImage_Line_Taught.enabled = false;
            mImage_Line_Slack.enabled = true;
            if (mGameObject_ReelInPrompt.activeSelf == false)
            {
                mGameObject_ReelInPrompt.SetActive(true);
            }
        }
        else
        {
            mImage_Line_Taught.enabled = true;
            mImage_Line_Slack.enabled = false;
            if (mGameObject_ReelInPrompt.activeSelf == true)
            {
                mGameObject_ReelInPrompt.SetActive(false);
            }
        }

        // Only a taut line can show the deadlock warning. Both else branches hide the exclaim
        // marker, so it cannot stay on after the line goes slack or the deadlock ends.
        if (mImage_Line_Taught.enabled == true)
        {
            if (fishingGameData.mMinigame_Catching_FishState == cFishingGameManager.FISHSTATE_DEADLOCK)
            {
                // Red stays at 1 while green and blue follow the flicker alpha, so the line pulses
                // between white and red. For example, an alpha of 0.3 gives (1, 0.3, 0.3), and
                // alpha stays 1 with the three-argument Color.
                float alpha = cColor.mFlickerColor_Fast.mColor.a;
                mImage_Line_Taught.color = new Color(1, alpha, alpha);

                if (mGameObject_DeadlockExclaim.activeSelf == false)
                {
                    mGameObject_DeadlockExclaim.SetActive(true);
                }
            }
            else
            {
                mImage_Line_Taught.color = Color.white;

                if (mGameObject_DeadlockExclaim.activeSelf == true)
                {
                    mGameObject_DeadlockExclaim.SetActive(false);
                }
            }
        }
        else
        {
            if (mGameObject_DeadlockExclaim.activeSelf == true)
            {
                mGameObject_DeadlockExclaim.SetActive(false);
            }
        }
        //--
        if (fishingGameData.mMinigame_Catching_DistanceFromPlayer >= fishingGameData.mMinigame_Catching_MaxDistanceFromPlayer)
        {
            mText_DistanceValue.text = cTextCol.red
                ("Max! " + cUtil.floatToString1DP(fishingGameData.mMinigame_Catching_DistanceFromPlayer * DISTANCE_CONVERSION_MULT) + " m");

        }
        else
        {
            mText_DistanceValue.text = cUtil.floatToString1DP(fishingGameData.mMinigame_Catching_DistanceFromPlayer * DISTANCE_CONVERSION_MULT) + " m";
        }

        //sync water and background, original sprite is fixed, but we change uv rect for travel effect
        {
            // The offset moves -0.6 UV units per unit of distance, so distance 10 gives -6. The
            // bed and the waterline share that rect, and the parallax layer moves at a fifth of it
            // (-1.2), so it appears to move more slowly.
            mCurrentBackgroundUVOffsetX = (fishingGameData.mMinigame_Catching_DistanceFromPlayer) * -0.6f;

            mRawImage_Bed.uvRect = new Rect(mCurrentBackgroundUVOffsetX, 0f, 1f, 1f);
            mRawImage_WaterLine.uvRect = mRawImage_Bed.uvRect;
            if (mRawImage_Parallax)
            {
                mRawImage_Parallax.uvRect = new Rect(mCurrentBackgroundUVOffsetX * 0.2f, 0f, 1f, 1f);
            }
        }
        //progress
        {
            // Both bars snap straight to the current values with no animation.
            mProgressBar_FishStamina.setImmediate(fishingGameData.mMinigame_Catching_FishStamina, 1f);
            mProgressBar_LineStrength.setImmediate(fishingGameData.mMinigame_Catching_LineHP, 1f);
        }
        //fish wobbling
        {
            mTransform_FishScale.localScale = new Vector2(1f, 1f);

            // Per the note, mCurrent is used as a 0-to-1 value, and the angle runs from -45
            // degrees up to -23. For example, 0.5 gives -45 + 11 = -34 degrees.
            float randomRotation = fishingGameData.mMinigame_Catching_PercChanger_FishRotation_Random.mCurrent;//others pass in 0 here, we use it as our 0to1 value for angle offset and scale
            float lerperzoid = randomRotation * 22f;
            mTransform_FishRotation.rotation = Quaternion.AngleAxis(-45f + lerperzoid, Vector3.forward);
         

            // Fish size 0 to 1 maps to a scale of 0.5 to 1.5. X is also multiplied by the
            // direction value, so a negative value mirrors the fish horizontally.
            float scaleLerperzoid = 0.5f + fishingGameData.mMinigame_Catching_FishSizeMult_0To1;
            mTransform_FishScale.localScale = new Vector2(fishingGameData.mMinigame_Catching_PercChanger_FishDirectionScaleX.mCurrent * scaleLerperzoid, scaleLerperzoid);
        }

        //fish move horizontal
        if (fishingGameData.mMinigame_Catching_FishState == cFishingGameManager.FISHSTATE_COMPLETE)
        {
            Vector3 diffVec = mTransform_CompletePosition.position - mTransform_FishMain.position;
            float diffFloat = diffVec.magnitude;
            if (diffFloat > cGameSettings.ENTITY_AUTOMOVE_DISTANCECHECK)
            {
                Vector3 diffVecNormalized = diffVec / diffFloat;
                const float multConstant = 540.25f;
                mTransform_FishMain.position = new Vector2(mTransform_FishMain.position.x + (diffVecNormalized.x * (Time.deltaTime * cGameTimer.mTimerMult_Generic * multConstant)), mTransform_FishMain.position.y + (diffVecNormalized.y * (Time.deltaTime * cGameTimer.mTimerMult_Generic * multConstant)));
            }
        }
        else
        {
            // Outside the complete state the fish is placed by linear interpolation between the
            // boundary transforms. For example, a left edge of 100, a right edge of 300 and a
            // horizontal value of 0.25 give x = 100 + 200 × 0.25 = 150, and the height is worked
            // out the same way from bottom to top.
            mTransform_FishMain.position = new Vector2
                (
                    mTransform_FishHorizontalBoundary_Left.position.x + ((mTransform_FishHorizontalBoundary_Right.position.x - mTransform_FishHorizontalBoundary_Left.position.x) * fishingGameData.mMinigame_Catching_PercChanger_FishHorizontal_Random.mCurrent),
                    mTransform_FishHeightBoundary_Bottom.position.y + ((mTransform_FishHeightBoundary_Top.position.y - mTransform_FishHeightBoundary_Bottom.position.y) * fishingGameData.mMinigame_Catching_PercChanger_FishHeight_Random.mCurrent)
                );
        }
    }
    ///////////////////////////////////////
    public override bool button_HandleClick(cGUIButton bIn, cClickInfo clickInfoIn)
    {
        // The give-up button asks the manager to abandon the catch and reports the click as
        // handled.
        if (bIn == mButton_GiveUp)
        {
            cFishingGameManager.request_GiveUpCatchingFish(mLinkedPlayer);
            return true;
        }
        //==========
        return false;
    }
    /// <summary>
    /// Cancel or back sends the same give-up request as the button, which matters on console, where
    /// that button is hidden.
    /// </summary>
    public override void button_HandleCancelOrBackRequest(cClickInfo clickInfoIn)
    {
        cFishingGameManager.request_GiveUpCatchingFish(mLinkedPlayer);
    }

}
