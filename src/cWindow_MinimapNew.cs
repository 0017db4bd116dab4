/*
 * Places a map sprite under a mask according to the player's weighted position inside a level
 * bound object, and hides it when the player leaves the ±0.5 weight range. Whether the window
 * exists at all is decided by RequestFromStart: it needs a bound, plus an activated saved switch
 * if one is linked. RequestFromSavedSwitchActivated can reveal the window later with a fade. Once
 * the game state reports ready, Update re-syncs every frame, and the editor-only OnValidate fills
 * in missing scene references.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;

public class cWindow_MinimapNew : cWindow {

    public Transform mTransform_2PlayerPosition;
    public static cWindow_MinimapNew mSpecificClassInstance;

    public Image m_Image_Map;
    public Image m_Image_BkgCol;
    public cLevelBound_Minimap m_MinimapBound;
    public cSavedSwitch m_LockedBySavedSwitch;
    public cGUIButton m_Button_Mobile;
    public Transform mT_Button_Mobile;

    void Awake()
    {
        mOriginalLocalScale = transform.localScale;
        mSpecificClassInstance = this;
        mWindowType = cWindow.WINDOWTYPE_PASSIVE;
    }

    public override void fullyInit()
    {
        if (mHasFullyInit) return;
        mHasFullyInit = true;

        mPositionAnchorX = 1f;
        mPositionAnchorY = 0f;
        windowPosition_Set();

        if (cUtil.isMobile()) //add mobile UI Components to make it work 
        {
            // The mobile button exists only on mobile. Elsewhere m_Button_Mobile stays null.
            m_Button_Mobile = button_CreateFromUIImageTransform(mT_Button_Mobile);
        }


        buttons_RecalcAllPixelSizes();
        initLayout();

        // The main player is the only player this minimap follows, and it is also refreshed in
        // onActivated and every frame in Update.
        mLinkedPlayer = cPlayer.getMainPlayer();
    }

    public void initLayout()
    {

    }

    private void OnDestroy()
    {
        if (mSpecificClassInstance == this) mSpecificClassInstance = null;
    }

    public void OnValidate()
    {
        if(m_LockedBySavedSwitch == null)
        {
            // Unity calls OnValidate in the editor. It fills empty references from the first
            // matching object in the scene, and the lock switch is taken from a map bubble object.
            cMapObjectType_MapBubble tFind = (cMapObjectType_MapBubble)(UnityEngine.Object.FindObjectOfType(typeof(cMapObjectType_MapBubble)));
            if (tFind != null)
            {
                m_LockedBySavedSwitch = tFind.GetComponent<cSavedSwitch>();
            }
        }
        if(m_MinimapBound == null)
        {
            m_MinimapBound = (cLevelBound_Minimap)(UnityEngine.Object.FindObjectOfType(typeof(cLevelBound_Minimap)));
        }
        if(m_Image_BkgCol != null)
        {
            if(m_Image_Map != null && m_Image_Map.sprite != null)
            {
                // The background colour is sampled from texel (1,1) of the map sprite and forced
                // opaque, so the area around the map matches its edge.
                Color tCol = m_Image_Map.sprite.texture.GetPixel(1, 1);
                tCol.a = 1f;
                m_Image_BkgCol.color = tCol;
            }
        }
    }

    public void RequestFromStart()
    {
        if (m_MinimapBound != null)
        {
            if (m_LockedBySavedSwitch != null)
            {
                // There are three outcomes: no bound hides and deactivates the window; a linked
                // switch shows it only once activated; no switch shows it at once.
                if (m_LockedBySavedSwitch.mHasBeenActivated__)
                {
                    setActive(true, true);
                }
                else
                {
                    setActive(false, true);
                    gameObject.SetActive(false);
                }
            }
            else
            {
                setActive(true, true);
            }
        }
        else
        {
            setActive(false, true);
            gameObject.SetActive(false);
        }
    }

    public static void RequestFromSavedSwitchActivated(cSavedSwitch switchIn)
    {
        if (mSpecificClassInstance == null) return;

        // The reveal acts only when the window object is still inactive and the activated switch
        // is the one this minimap is locked by. Any other call is ignored.
        if (mSpecificClassInstance.gameObject.activeSelf || mSpecificClassInstance.m_LockedBySavedSwitch != switchIn)
        {
            return;
        }
        else
        {
            mSpecificClassInstance.setActive(true, true);
            if (mSpecificClassInstance.mCanvasGroupFader != null)
            {
                // The fader is reset to hidden before being asked to become visible, so the reveal
                // starts from hidden rather than appearing at once.
                mSpecificClassInstance.mCanvasGroupFader.requestHidden(true, 1f);
                mSpecificClassInstance.mCanvasGroupFader.requestVisible(false, 1f, 0f);
            }
            mSpecificClassInstance.sync();
        }

    }

    public override void onActivated()
    {
        //is active, move around
        if (cPlayer.m2PlayerModeActive)
        {
            // In two-player mode the map moves down by the marker offset; otherwise it returns to
            // its base position.
            notify_MoveTo2PlayerPosition();
        }
        else
        {
            notify_MoveToOriginalPosition();
        }

        mLinkedPlayer = cPlayer.getMainPlayer();
    }

    public override void onDeactivated()
    {
    }

    public void notify_MoveTo2PlayerPosition()
    {
        //special move for dual players, as will directly affect portrait bar
        windowPosition_Set_AutoFromScreenResolutionChange();

        if (mTransform_2PlayerPosition)
        {
            // Example: marker localPosition.y of -60, with a subscale of 1 and an inverse scale of
            // 1, lowers y by 60.
            Vector2 tVect = mOnScreenPosition_FromWindowPositionSet;
            tVect.y -= Mathf.Abs(mTransform_2PlayerPosition.transform.localPosition.y) * cGameSettings.GUI_SUBSCALE * cGameSettings.GUI_SCREENSIZESCALE_1OVER;
            windowPosition_SetAutoMove(tVect);
        }
    }

    public void notify_MoveToOriginalPosition()
    {
        //special move for dual players, as will directly affect portrait bar
        windowPosition_Set_AutoFromScreenResolutionChange();

        if (mTransform_2PlayerPosition)
        {
            windowPosition_SetAutoMove(mOnScreenPosition_FromWindowPositionSet);
        }
    }

    public void sync()
    {
        if (!mIsActive) return;

        fullyInit();

        if(m_MinimapBound != null)
        {
            // Map size is sizeDelta times local scale, so scaling the image also scales how far it
            // slides.
            float tMapW = m_Image_Map.rectTransform.sizeDelta.x * m_Image_Map.transform.localScale.x;
            float tMapH = m_Image_Map.rectTransform.sizeDelta.y * m_Image_Map.transform.localScale.y;
            Vector2 tWeights = m_MinimapBound.GetWeights();
            // The x weight is negated and the y weight is not. Example: map 400 by 300 with
            // weights (0.25, -0.1) gives localPosition (-100, -30).
            m_Image_Map.rectTransform.localPosition = new Vector2(tMapW * -tWeights.x, tMapH * tWeights.y);
            // A weight beyond ±0.5 on either axis hides the map through the fader.
            if(Mathf.Abs(tWeights.x) > 0.5f || Mathf.Abs(tWeights.y) > 0.5f)
            {
                mCanvasGroupFader.requestFromBool_CheckPrevious(false, true); //hide map
            }
            else
            {
                mCanvasGroupFader.requestFromBool_CheckPrevious(true, true);
            }
        }
    }

    /// <summary>
    /// Overridden as a no-op, so clicks on the backdrop do nothing, as do the cancel and
    /// joypad-hover handlers below.
    /// </summary>
    public override void onBackdropClicked(cClickInfo clickInfoIn)
    {

    }

    public override bool button_HandleClick(cGUIButton bIn, cClickInfo clickInfoIn)
    {
        if(bIn == m_Button_Mobile)
        {
            cUtil.log("GOT MAP CLICK");
            cWindow_Fullmap.mSpecificClassInstance.setActive_Context_Normal(mLinkedPlayer, null);
            return true;
        }
        return false;
    }

    public override void button_HandleCancelOrBackRequest(cClickInfo clickInfoIn)
    {
    }

    public override void button_HandleNewHoverFromJoypad(cGUIButton bIn, Vector2 positionIn)
    {
    }

    public void Update()
    {

        // Nothing runs until the game state reports ready. After that, sync runs each frame, and
        // it returns early while the window is inactive.
        if(cAppState_Game.mSpecificClassInstance != null && cAppState_Game.mSpecificClassInstance.m_IsReady)
        {
            base.Update();

            mLinkedPlayer = cPlayer.getMainPlayer();

            sync();
        }
    }

}
