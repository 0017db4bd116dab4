/*
 * Shows a passive corner minimap. It crops a map texture around the camera's map position, shows a
 * region label that fades in and out as the player enters and leaves points of interest, and shows
 * time-of-day text. On mobile it also provides touch buttons for companion control, jump, options,
 * inventory and context interactions. Awake registers the single static instance, and fullyInit
 * caches child components and the texture size. After that, sync repositions the crop and picks
 * the label's fade target, and updateManual2 advances the fade and refreshes the clock each frame.
 * Clicks from every button are routed through button_HandleClick.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;

public class cWindow_Minimap : cWindow {

    public Transform mTransform_2PlayerPosition;
    public static cWindow_Minimap mSpecificClassInstance;

    cGUIButton mButton_Expand;

    public RawImage mRawImage_Map;

    Image mImage_RedDot;
    TextMeshProUGUI mTime_HM_TMP;
    TextMeshProUGUI mTime_Day_TMP;

    TextMeshProUGUI mRegion_TMP;
    Image mRegion_Backdrop;
    public cPOIData mRegion_CurrentlySynced; //identifies which POI has been synced, so that the text doesn't repeat its change anims

    public TextMeshProUGUI mText_Debug;

    //fade changes
    cPercChanger mRegion_PercChanger_Fade = new cPercChanger(0f, 1.3f, 0f); 
    /// <summary>
    /// The shared colour whose alpha is written to both the label and its backdrop, so the two
    /// always fade together.
    /// </summary>
    Color mRegion_FadeColor = new Color(1f, 1f, 1f, 0f);

    public int mPreviousSyncedRogueInt = -1;

    //camera
    float mUV_W;
    /// <summary>
    /// mUV_W and mUV_H are the visible window size in UV units, and the Half fields are half of
    /// each. sync subtracts the halves so the crop is centred on the camera rather than starting at
    /// it.
    /// </summary>
    float mUV_H;
    float mUV_WHalf;
    float mUV_HHalf;

    /// <summary>
    /// Texture pixel size is cached in fullyInit and used by sync to turn the camera's map position
    /// into 0 to 1 UV coordinates.
    /// </summary>
    float mPixelsInMapImageX;
    float mPixelsInMapImageY;

    public Image mImage_KeySprite;
    [NonSerialized] static Sprite mWorldMapSprite;

    //mobile
    public GameObject mGameObject_MobileButtons;

    public cGUIButton mMobileButton_CharacterToggle;
    public Transform mT_MobileButton_CharacterToggle;

    public cGUIButton mMobileButton_Jump;
    public Transform mT_MobileButton_Jump;

    public cGUIButton mMobileButton_Settings;
    public Transform mT_MobileButton_Settings;

    public cGUIButton mMobileButton_Inventory;
    public Transform mT_MobileButton_Inventory;
    public cGUIModule_MobileInteraction mMobileInteraction;


    void Awake()
    {
        // Static registration happens in Awake, so other windows can reach this one before
        // fullyInit runs.
        mOriginalLocalScale = transform.localScale;
        mSpecificClassInstance = this;
        mWindowType = cWindow.WINDOWTYPE_PASSIVE;
    }

    public override void fullyInit()
    {
        // The flag is set before any lookup, so the nested fullyInit calls from sync return at
        // once.
        if (mHasFullyInit) return;
        mHasFullyInit = true;
        if (mText_Debug) mText_Debug.gameObject.SetActive(false);

        mPositionAnchorX = 1f;
        mPositionAnchorY = 0f;
        windowPosition_Set();



        mButton_Expand = button_CreateFromUIImageTransform(this.transform.Find("imageMiniButton"), null);

        mImage_RedDot = this.transform.Find("imageRedDot").GetComponent<Image>();

        mRawImage_Map = this.transform.Find("rawImageMap").GetComponent<RawImage>();
        // The map texture must already be assigned here, because its size becomes the divisor for
        // every later sync.
        mPixelsInMapImageX = mRawImage_Map.texture.width;
        mPixelsInMapImageY = mRawImage_Map.texture.height;

        Transform tTransform = this.transform.Find("Region");
        if(tTransform != null)
        {
            mRegion_Backdrop = tTransform.GetChild(0).GetComponent<Image>();
            mRegion_TMP = tTransform.transform.GetChild(1).GetComponent<TextMeshProUGUI>();
            // The label starts fully transparent and stays hidden until sync sets a fade target of
            // 1.
            mRegion_FadeColor.a = 0f;
            mRegion_TMP.color = mRegion_FadeColor;
            mRegion_Backdrop.color = mRegion_FadeColor;
        }
        tTransform = this.transform.Find("Time");

        if (tTransform != null)
        {
            // Child 1 holds hour and minute. The day field at child 2 is optional and stays null
            // when the Time object has only two children.
            mTime_HM_TMP = tTransform.transform.GetChild(1).GetComponent<TextMeshProUGUI>();
            if(tTransform.transform.childCount > 2)
            {
                mTime_Day_TMP = tTransform.transform.GetChild(2).GetComponent<TextMeshProUGUI>();
            }
        }

        if (cUtil.isMobile()) //add mobile UI Components to make it work 
        {
            // Touch buttons are created only on mobile. On other platforms their button fields
            // stay null, so they never match in button_HandleClick.
            if (mGameObject_MobileButtons != null) mGameObject_MobileButtons.SetActive(true);

            if (mT_MobileButton_CharacterToggle != null) mMobileButton_CharacterToggle = button_CreateFromUIImageTransform(mT_MobileButton_CharacterToggle);
            if (mT_MobileButton_Jump != null) mMobileButton_Jump = button_CreateFromUIImageTransform(mT_MobileButton_Jump);
            if (mT_MobileButton_Settings != null) mMobileButton_Settings = button_CreateFromUIImageTransform(mT_MobileButton_Settings);
            if (mT_MobileButton_Inventory != null) mMobileButton_Inventory = button_CreateFromUIImageTransform(mT_MobileButton_Inventory);

            if (mMobileInteraction != null) mMobileInteraction.fullyInit(this);
        }
        else
        {
            if (mGameObject_MobileButtons != null) mGameObject_MobileButtons.SetActive(false);
        }



        buttons_RecalcAllPixelSizes();
        // Seeds the key prompt with the default input type. syncKeySprites can be called again
        // whenever the input method changes.
        syncKeySprites(cInputManager.getDefaultInputType(this));

        initLayout();
    }

    public void initLayout()
    {
        //Tooltips - for consoles
        if(cUtil.isPS4() || cUtil.isXboxOne() || cUtil.isNintendoSwitch())
        {
            // On consoles the button hint takes the platform's map-button sprite. PC and mobile
            // destroy the hint, and any other platform leaves it unchanged.
            Transform tTransform = gameObject.transform.Find("buttonIcon");
            if (tTransform) tTransform.GetComponent<Image>().sprite = cPlatform.mSprite_ButtonDefined_Minimap;
        }
        else if(cUtil.isPC())
        {
            Transform tTransform = gameObject.transform.Find("buttonIcon");
            if (tTransform) Destroy(tTransform.gameObject);
        }
        else if (cUtil.isMobile())
        {
            Transform tTransform = gameObject.transform.Find("buttonIcon");
            if (tTransform) Destroy(tTransform.gameObject);
        }
    }

    private void OnDestroy()
    {
        // Clears the static pointer only if it still refers to this object, so a newer instance is
        // not wiped.
        if (mSpecificClassInstance == this) mSpecificClassInstance = null;
    }

    public void setFromMapIndex(cMapData mapDataIn)
    {
        // The map argument is ignored. The call only makes sure the full map window is
        // initialised.
        cWindow_Fullmap.mSpecificClassInstance.fullyInit();
    }

    public override void onActivated()
    {
    }

    public override void onDeactivated()
    {
    }

    public void notify_MoveTo2PlayerPosition()
    {
        // Recomputes the base on-screen position first, so the offset is applied to the current
        // resolution and is not stacked on an earlier move.
        windowPosition_Set_AutoFromScreenResolutionChange();

        if (mTransform_2PlayerPosition)
        {
            Vector2 tVect = mOnScreenPosition_FromWindowPositionSet;
            // Example: marker localPosition.y of -80, with a subscale of 1 and an inverse screen
            // scale of 0.5, lowers y by 40.
            tVect.y -= Mathf.Abs(mTransform_2PlayerPosition.transform.localPosition.y) * cGameSettings.GUI_SUBSCALE * cGameSettings.GUI_SCREENSIZESCALE_1OVER;
            windowPosition_SetAutoMove(tVect);
        }
    }

    public void notify_MoveToOriginalPosition()
    {
        windowPosition_Set_AutoFromScreenResolutionChange();

        if (mTransform_2PlayerPosition)
        {
            // Without a marker transform neither move is applied, which keeps both notifications
            // symmetric.
            windowPosition_SetAutoMove(mOnScreenPosition_FromWindowPositionSet);
        }
    }

    public void syncKeySprites(int inputTypeIn)
    {
        // Touch input hides the key prompt; the touch buttons show only on mobile.
        if(inputTypeIn == cInputManager.MOSTRECENTLYUSEDINPUTMETHOD_TOUCH)
        {
            if (mImage_KeySprite != null) mImage_KeySprite.enabled = false;
            if (mGameObject_MobileButtons != null) mGameObject_MobileButtons.SetActive(cUtil.isMobile());
        }
        else
        {
            if (mGameObject_MobileButtons != null) mGameObject_MobileButtons.SetActive(false);
            if (mImage_KeySprite != null)
            {
                // The sprite comes from the main player's input bindings. If no sprite is bound,
                // the image is hidden rather than drawn empty.
                mImage_KeySprite.sprite = cPlayer.getMainPlayer().mInputManager_Mem.buttonWrapper_GetSprite_Map();
                mImage_KeySprite.enabled = (mImage_KeySprite.sprite != null);
            }
        }

        // Button hit sizes are recomputed after visibility toggles, because hidden or shown
        // buttons change the layout.
        buttons_RecalcAllPixelSizes();
    }

    public void sync_IfPOIIs(cPOIData poiIn)
    {
        // Only a change to the POI currently on display forces a rebuild, for example to refresh
        // its percentage text.
        if (poiIn == mRegion_CurrentlySynced)
        {
            sync(false, true);
        }
    }



    public void sync(bool hasChangedAreaFromScreenFade, bool forceUpdateRegionInfo = false)
    {
        // Inactive windows skip the whole update, including the lazy fullyInit.
        if (!mIsActive) return;

        // The texture size must be cached before the division in the uvRect formula. The UV y is
        // computed as one minus the map y ratio, so map y 0 lands at the top of the texture.
        // Example: camera (512, 256) on a 1024 by 1024 texture with half sizes of 0.1 gives x 0.4
        // and y 0.65.
        fullyInit();

        //sync the map
        mRawImage_Map.uvRect = new Rect(cCamera.mMapPosition.mX / mPixelsInMapImageX - mUV_WHalf, 1f - cCamera.mMapPosition.mY / mPixelsInMapImageY - mUV_HHalf, mUV_W, mUV_H);

        if (mRegion_TMP)
        {
            //sync region - can do onscreen changed here
            if (hasChangedAreaFromScreenFade)
            {
                // After a screen fade the label snaps to invisible. Clearing the synced POI makes
                // the comparison below re-show the new region from scratch instead of continuing
                // an old fade.
                mRegion_PercChanger_Fade.setCurrentAndTarget_AsSame(0f);
                mRegion_FadeColor.a = 0f;
                mRegion_TMP.color = mRegion_FadeColor;
                mRegion_Backdrop.color = mRegion_FadeColor;
                mRegion_CurrentlySynced = null;
            }

            // The text is rebuilt only when the region changes or a rebuild is forced. This keeps
            // the fade-in from restarting every frame.
            if ((mRegion_CurrentlySynced != DBPOI.mCurrentlyInsideRegion) || forceUpdateRegionInfo)
            {
                mRegion_CurrentlySynced = DBPOI.mCurrentlyInsideRegion;

                // A BLOODSPAWN POI, or no region at all, fades the label out rather than
                // naming it.
                if (mRegion_CurrentlySynced != null && mRegion_CurrentlySynced.mType != DBPOI.BASETYPE_BLOODSPAWN)
                {
                    // The region name is built as gold, header-sized, gold-underlined text.
                    string tString = (cTextCol.underline_Gold(cTextCol.size_Header1(cTextCol.gold(mRegion_CurrentlySynced.mLanguage.getName()))));
                    if (mRegion_CurrentlySynced.mProsperityData != null)
                    {

                        // Completable dungeons label their progress value "complete", and every
                        // other region labels it "prosperity". Both truncate: a value of 0.456
                        // shows as 45%.
                        if(mRegion_CurrentlySynced.mType == DBPOI.BASETYPE_DUNGEON_COMPLETEABLE)
                        {
                            tString += "\n" + cLanguage.GUI_MINIMAP_COMPLETE + ": " + ((int)(mRegion_CurrentlySynced.mProsperityData.mValue.mCurrent * 100f)).ToString() + "%";
                        }
                        else
                        {
                            tString += "\n" + cLanguage.GUI_MINIMAP_PROSPERITY + ": " + ((int)(mRegion_CurrentlySynced.mProsperityData.mValue.mCurrent * 100f)).ToString() + "%";
                        }
                        
                    }
                    mRegion_TMP.text = tString;
                    // Only the target is set here. updateManual2 moves the alpha toward it over
                    // time.
                    mRegion_PercChanger_Fade.setTarget(1f);
                }
                else
                {
                    mRegion_PercChanger_Fade.setTarget(0f);
                }
            }
        }
    }

    public override bool button_HandleClick(cGUIButton bIn, cClickInfo clickInfoIn)
    {
        // Shoulder-button clicks are always rejected before any button is checked.
        if (clickInfoIn.mJoypad_L1 || clickInfoIn.mJoypad_R1) return false;
        if(clickInfoIn.mSourcePlayer != null)
        {
            // A player who cannot make a passive click is refused here, before any button action
            // runs.
            if (!clickInfoIn.mSourcePlayer.mInputManager_Mem.canDoPassiveInteraceGameButtonClick())
            {
                return false;
            }
        }

        if (bIn == mButton_Expand)
        {
            cAudioSFX.play(DBAudioSFX_SO.enumGUI.Button_PageTurn, 1f, null, null);

            cWindow_Fullmap.mSpecificClassInstance.setActive_Context_Normal(clickInfoIn.mSourcePlayer, null);
            return true;
        }
        else if (bIn == mMobileButton_CharacterToggle)
        {
            // Each mobile button returns true even when no action is taken, so the click is
            // consumed either way.
            if (clickInfoIn.mSourcePlayer != null)
            {
                if (clickInfoIn.mSourcePlayer.mInputManager_Mem.canDoPassiveInteraceGameButtonClick() && mLinkedPlayer != null)
                {
                    cGameChanger.companion_ToggleControlling(clickInfoIn.mSourcePlayer, false);

                }
            }
            return true;
        }
        else if(bIn == mMobileButton_Jump)
        {
            // Jump has two outcomes: it dismounts a mounted entity, or it rolls in the current
            // stick direction. A player with a zero movement vector gets neither.
            if (clickInfoIn.mSourcePlayer != null)
            {
                if (clickInfoIn.mSourcePlayer.mInputManager_Mem.canDoPassiveInteraceGameButtonClick())
                {
                    if(clickInfoIn.mSourcePlayer.mCurrentlyControllingEntity != null)
                    {
                        if (clickInfoIn.mSourcePlayer.mCurrentlyControllingEntity.isInMount())
                        {
                            cGameChanger.mount_RequestExit(clickInfoIn.mSourcePlayer.mCurrentlyControllingEntity, null);
                        }
                        else if(clickInfoIn.mSourcePlayer.mInputManager_Mem.mMovementVector.magnitude > 0f)
                        {
                            // The roll direction is read from the input of the player controlling
                            // the entity.
                            clickInfoIn.mSourcePlayer.mCurrentlyControllingEntity.roll_Player_RequestRoll(clickInfoIn.mSourcePlayer.mCurrentlyControllingEntity.mControlledByPlayer.mInputManager_Mem.mMovementVector); 
                        }
                    }
                }
            }
            return true;
        }
        else if (bIn == mMobileButton_Settings)
        {
            if (clickInfoIn.mSourcePlayer != null)
            {
                if (clickInfoIn.mSourcePlayer.mInputManager_Mem.canDoPassiveInteraceGameButtonClick() && mLinkedPlayer != null)
                {
                    cWindow_Options.mSpecificClassInstance.setActive_OverrideLinkedPlayer_ONLY_FOR_SHARED_WINDOWS(true, clickInfoIn.mSourcePlayer);
                }
            }
            return true;
        }
        else if(bIn == mMobileButton_Inventory)
        {
            if (clickInfoIn.mSourcePlayer != null)
            {
                if (clickInfoIn.mSourcePlayer.mInputManager_Mem.canDoPassiveInteraceGameButtonClick() && mLinkedPlayer != null)
                {
                    mLinkedPlayer.mPlayerWindow.requestWindow_PlayerMenu();
                }
            }
            return true;
        }
        else if(mMobileInteraction != null)
        {
            // mButton and mButton_Type are parallel arrays. The matched index picks the
            // interaction type.
            for(int i = 0; i < mMobileInteraction.mButton.Length; i++)
            {
                if(bIn == mMobileInteraction.mButton[i])
                {
                    // The whole chain from linked player to interaction manager must be present,
                    // or the click is consumed without acting.
                    if(mLinkedPlayer != null && mLinkedPlayer.mCurrentlyControllingEntity != null && mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData != null && mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData.mInteractionManager != null)
                    {
                        mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData.mInteractionManager.interaction_RequestProcess_FromMobileButton(mMobileInteraction.mButton_Type[i]);
                    }
                    return true;
                }
            }
        }
        // Unmatched buttons return false so the click is not reported as handled.
        return false;
    }

    public override void updateManual2()
    {
        // Colours are written only on frames where updateLinear returns true.
        if(mRegion_PercChanger_Fade.updateLinear(Time.deltaTime))
        {
            mRegion_FadeColor.a = mRegion_PercChanger_Fade.mCurrent;
            mRegion_TMP.color = mRegion_FadeColor;
            mRegion_Backdrop.color = mRegion_FadeColor;
        }
        // Time text is refreshed on every call, and each field only if it was found in fullyInit.
        if (mTime_HM_TMP) cTimeOfDayManager.toString_HourMinute(mTime_HM_TMP);
        if (mTime_Day_TMP) cTimeOfDayManager.toString_Day(mTime_Day_TMP);
    }


}
