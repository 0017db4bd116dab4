/*
 * Shows a full-screen map window that the player can pan, with a marker for the player, optional
 * quest markers, and small icons for the switches, blocks and pickups found in the scene. Callers
 * open it through one of the setActive_Context_* methods. Each one records the linked player and a
 * context value, shows the window and then calls sync, which places the player marker and scene
 * icons using the minimap's bounds and recentres the map. While the window is active, Update feeds
 * movement_Update, which pans the map image either by a touch drag started in onBackdropClicked or
 * by the linked player's GUI movement vector. Opening adds a game-pause condition; closing removes
 * it, resets the context to normal and drops any drag. The coordinate mapping depends on the
 * minimap window's static instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class cWindow_Fullmap : cWindow
{
    /// <summary>
    /// Points to the most recently awakened map window, so other code can reach it without holding
    /// a reference. OnDestroy clears it only while it still points to this object, so destroying an
    /// older instance never unsets a newer one.
    /// </summary>
    [NonSerialized]
    public static cWindow_Fullmap mSpecificClassInstance;

    /// <summary>
    /// fullyInit reads this image's sprite texture and rect sizes. sync scales marker positions by
    /// its sizeDelta, and panning moves its localPosition.
    /// </summary>
    public Image mImage_Map;
    public Transform mTransform_ButtonClose;
    public Transform mTransform_ButtonContext_Places;
    public Transform mTransform_ButtonContext_Fishing;
    /// <summary>
    /// The three map cursors are built from these transforms in fullyInit. The two quest cursors
    /// are optional and stay null when their transform is not assigned.
    /// </summary>
    public Transform mTransform_Cursor_Player;
    public Transform mTransform_Cursor_QuestTarget;
    public Transform mTransform_Cursor_QuestOrigin;
    public Transform mTransform_CursorSet_POI;
    public Transform mTransform_CursorSet_FishingArea;

    /// <summary>
    /// Map rect size and its halves, cached once in fullyInit from the rect's width and height.
    /// </summary>
    [NonSerialized]
    public float mMapWindowSizeX;
    [NonSerialized]
    public float mMapWindowSizeY;
    [NonSerialized]
    public float mMapWindowSizeXHalf;
    [NonSerialized]
    public float mMapWindowSizeYHalf;
    [NonSerialized]
    public float mPixelsInMapImageX;
    [NonSerialized]
    public float mPixelsInMapImageY;

    public cGUIButton mButton_Close;
    public cGUIButton mButton_Context_Places;
    public cGUIButton mButton_Context_Fishing;

    cGUIButton_MapCursor mCursor_Me;
    cGUIButton_MapCursor mCursor_QuestTarget;
    cGUIButton_MapCursor mCursor_QuestOrigin;
    /// <summary>
    /// Player cursor scale captured at init. sync writes it back, so a scale change made while the
    /// map is open does not carry over to the next sync.
    /// </summary>
    Vector2 mCursor_Me_OriginalScale;

    /// <summary>
    /// Pool of icon images cloned from m_Cursor_Other_Template. m_Cursor_Other_Count says how many
    /// are handed out during the current sync; the list itself only grows.
    /// </summary>
    [NonSerialized]
    List<Image> m_Cursor_Other = new List<Image>();
    public Image m_Cursor_Other_Template;
    [NonSerialized]
    int m_Cursor_Other_Count;

    /// <summary>
    /// POIs that the normal and fast-travel openers ask to leave out. The fishing and quest openers
    /// set it to null.
    /// </summary>
    cPOIData[] mExcludePOIData;
    cPOIData mPOI_QuestTarget;
    cPOIData mPOI_QuestOrigin;

    /// <summary>
    /// Values stored in mContext_Requested. sync and sync_CanDisplayPOI branch on them.
    /// </summary>
    public const int CONTEXT_NORMAL = 0;
    public const int CONTEXT_FASTTRAVEL = 1;
    public const int CONTEXT_FISHINGMAP = 2;
    public const int CONTEXT_QUESTMARKER = 3;

    [NonSerialized]
    public int mContext_Requested;
    /// <summary>
    /// When set, onDeactivated puts this sprite back on the map image and then clears the field.
    /// </summary>
    Sprite mSprite_Backup_RevertBackToOnDeactivate;


    /// <summary>
    /// Stick or key panning speed in map units per second, multiplied by Time.deltaTime. The touch
    /// factor instead scales a raw per-frame drag in screen pixels.
    /// </summary>
    const float ZOOM_MOVEMENT_SPEED = 270f;
    const float ZOOM_MOVEMENT_SPEED_TOUCH = 0.7f;

    /// <summary>
    /// The touch currently dragging the map and its position on the previous frame. movement_Update
    /// turns the difference between frames into a pan.
    /// </summary>
    cTouch mCurrentTouch_Pan;
    Vector2 mCurrenttouch_PreviousPos;
    /// <summary>
    /// Runs before Start. It registers the static instance, marks the window critical and sets the
    /// smart-box side flag; none of this waits for fullyInit.
    /// </summary>
    new void Awake()
    {
        this.mOriginalLocalScale = this.transform.localScale;
        mSpecificClassInstance = this;
        this.mWindowType = cWindow.WINDOWTYPE_CRITICAL;
        mSmartBox_ShouldBeToTheLeft = true;
    }

    // Use this for initialization
    void Start()
    {
        // Hides the window right after the scene starts. It becomes visible again only through
        // setActive.
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// One-time setup guarded by mHasFullyInit, so sync can call it on every refresh. The 0.5
    /// anchors centre the window before the backdrop and buttons are built.
    /// </summary>
    public override void fullyInit()
    {
        if (this.mHasFullyInit)
        {
            return;
        }
        this.mHasFullyInit = true;
        this.mPositionAnchorX = 0.5f;
        this.mPositionAnchorY = 0.5f;
        this.windowPosition_Set();
        this.backdrop_Create(this.transform.Find("backdrop"));
        
        // Example: a 1024-pixel-wide texture shown in a 512-wide rect gives mPixelsInMapImageX
        // 1024, mMapWindowSizeX 512 and mMapWindowSizeXHalf 256.
        this.mPixelsInMapImageX = mImage_Map.sprite.texture.width;
        this.mPixelsInMapImageY = mImage_Map.sprite.texture.height;
        this.mMapWindowSizeX = mImage_Map.rectTransform.rect.width;
        this.mMapWindowSizeY = mImage_Map.rectTransform.rect.height;
        this.mMapWindowSizeXHalf = this.mMapWindowSizeX * 0.5f;
        this.mMapWindowSizeYHalf = this.mMapWindowSizeY * 0.5f;


        // The player cursor is created as a map-cursor button so it can be animated like the
        // others, but clicks on it are turned off.
        this.mCursor_Me = this.button_CreateFromUIImageTransform_AsMapCursor(this.mTransform_Cursor_Player, null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_NORMALCLICK);
        this.mCursor_Me.setClickEnabled(false);
        this.mCursor_Me_OriginalScale = this.mCursor_Me.mRectTransform.localScale;
        if (this.mTransform_Cursor_QuestTarget)
        {
            this.mCursor_QuestTarget = this.button_CreateFromUIImageTransform_AsMapCursor(this.mTransform_Cursor_QuestTarget, null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_NORMALCLICK);
        }
        if (this.mTransform_Cursor_QuestOrigin)
        {
            this.mCursor_QuestOrigin = this.button_CreateFromUIImageTransform_AsMapCursor(this.mTransform_Cursor_QuestOrigin, null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_NORMALCLICK);
        }
        this.mButton_Close = this.button_CreateFromUIImageTransform(this.mTransform_ButtonClose,null,BUTTONTYPE_NONE,cWindow.AUDIOTYPE_BACK);
        this.mButton_Context_Places = this.button_CreateFromUIImageTransform(this.mTransform_ButtonContext_Places,null,BUTTONTYPE_NONE,cWindow.AUDIOTYPE_NORMALCLICK);
        this.mButton_Context_Fishing = this.button_CreateFromUIImageTransform(this.mTransform_ButtonContext_Fishing,null,BUTTONTYPE_NONE,cWindow.AUDIOTYPE_NORMALCLICK);

        // The template itself stays hidden; only clones made by OtherCursors_GetFree are
        // activated.
        if (this.m_Cursor_Other_Template)
        {
            this.m_Cursor_Other_Template.gameObject.SetActive(false);
        }




        // Pixel sizes are recalculated only after every button above exists, so all of them are
        // included.
        this.buttons_RecalcAllPixelSizes();

        
        
        // This must run after the buttons are created, because it calls joypad_CreateExtension on
        // mButton_Close without a null check.
        this.joypad_SetupMapping();
    }
    private void OnDestroy()
    {
        if (mSpecificClassInstance == this)
        {
            mSpecificClassInstance = null;
        }
    }
    /// <summary>
    /// Editor validation callback. It copies the minimap's sprite onto this map image so both
    /// windows show the same picture, but only when a minimap window exists in the open scene.
    /// </summary>
    private void OnValidate()
    {
        cWindow_MinimapNew m = FindObjectOfType<cWindow_MinimapNew>();
        if (m != null)
        {
            this.mImage_Map.sprite = m.m_Image_Map.sprite;
        }
    }
    public bool isContext_FastTravel()
    {
        return this.mContext_Requested == CONTEXT_FASTTRAVEL;
    }
    public cGUIButton_MapCursor getMapCursorOver_FromGUIButton(cGUIButton b)
    {
        return null;
    }
    /// <summary>
    /// Opens the map in the normal context, but only while the minimap window exists and is active.
    /// Otherwise it shows a short message and leaves this window closed. The fast-travel, fishing
    /// and quest openers do not make this check.
    /// </summary>
    public void setActive_Context_Normal(cPlayer p, cPOIData[] exludePOIData = null)
    {
        if (cWindow_MinimapNew.mSpecificClassInstance == null || !cWindow_MinimapNew.mSpecificClassInstance.mIsActive)
        {
            cWindow_QuickMessage.request("No map available!",true);
            return;
        }
        this.mLinkedPlayer = p;
        this.mExcludePOIData = exludePOIData;
        this.mContext_Requested = CONTEXT_NORMAL;
        // setActive must come before sync, because sync returns at once while mIsActive is false.
        this.setActive(true,true);
        this.sync();
    }
    public void setActive_Context_FastTravel(cPlayer p, cPOIData[] exludePOIData = null)
    {
        this.mLinkedPlayer = p;
        this.mExcludePOIData = exludePOIData;
        this.mContext_Requested = CONTEXT_FASTTRAVEL;
        this.setActive(true,true);
        this.sync();
    }
    public void setActive_Context_FishingMap(cPlayer p)
    {
        this.mLinkedPlayer = p;
        // The fishing context never uses an exclusion list, so any list left from an earlier
        // opening is dropped.
        this.mExcludePOIData = null;
        this.mContext_Requested = CONTEXT_FISHINGMAP;
        this.setActive(true, true);
        this.sync();
    }
    /// <summary>
    /// Stores both quest POIs. sync shows each quest cursor only in this context and only when that
    /// POI is non-null.
    /// </summary>
    public void setActive_Context_QuestMarker(cPlayer p, cPOIData origin,cPOIData target)
    {
        this.mLinkedPlayer = p;
        this.mExcludePOIData = null;
        this.mContext_Requested = CONTEXT_QUESTMARKER;
        this.mPOI_QuestTarget = target;
        this.mPOI_QuestOrigin = origin;
        this.setActive(true, true);
        this.sync();
    }
    /// <summary>
    /// Clears the linked player's held input so the press that opened the map does not act inside
    /// it. Then it adds the full-map pause condition, which onDeactivated removes.
    /// </summary>
    public override void onActivated()
    {
        if (this.mLinkedPlayer != null)
        {
            this.mLinkedPlayer.mInputManager_Mem.reset_Everything(true, false);
        }
        cGameTimer.setPauseCondition(cGameTimer.PAUSECONDITION_GUI_FULLMAPOPEN,true);
    }
    public override void onDeactivated()
    {
        cGameTimer.setPauseCondition(cGameTimer.PAUSECONDITION_GUI_FULLMAPOPEN,false);
        // Resetting the context means isContext_FastTravel reports false once the window has
        // closed.
        this.mContext_Requested = CONTEXT_NORMAL;
        if (this.mSprite_Backup_RevertBackToOnDeactivate != null)
        {
            mImage_Map.sprite = (this.mSprite_Backup_RevertBackToOnDeactivate);
            this.mSprite_Backup_RevertBackToOnDeactivate = null;
        }
        // Dropping the touch keeps an old drag from resuming the next time the window opens.
        this.mCurrentTouch_Pan = null;
    }


    /// <summary>
    /// Called each frame from Update while the window is active. A live drag takes priority over
    /// the movement vector. When the touch ends it is released, and stick or key panning takes over
    /// on the next frame.
    /// </summary>
    public void movement_Update()
    {
        if (this.mCurrentTouch_Pan != null)
        {
            if (this.mCurrentTouch_Pan.mIsActive)
            {
                // The difference is previous minus current. A finger moving from x 100 to x 120
                // gives -20; zoom_MoveBy scales that to -14 and subtracts it, so the map moves 14
                // units right with the finger.
                Vector3 diff = this.mCurrenttouch_PreviousPos - this.mCurrentTouch_Pan.mPosition_UnityScreenPixels;
                this.mCurrenttouch_PreviousPos = this.mCurrentTouch_Pan.mPosition_UnityScreenPixels;

                this.zoom_MoveBy(diff);
            }
            else
            {
                this.mCurrentTouch_Pan = null;
            }
        }
        else
        {
            {
                // Reads the linked player's input manager, so mLinkedPlayer must have been set;
                // every opener sets it.
                this.zoom_Move(this.mLinkedPlayer.mInputManager_Mem.mMovementVector_GUI);
            }
        }
    }

    /// <summary>
    /// Pans by an input vector scaled by 270 per second. With (1,0) and a deltaTime of 0.02, the
    /// map image moves 5.4 units left, so the view scrolls toward the pressed direction.
    /// </summary>
    public void zoom_Move(Vector3 mod)
    {
        mod *= ZOOM_MOVEMENT_SPEED * Time.deltaTime;
        

        mImage_Map.rectTransform.localPosition -= mod;

    }

    /// <summary>
    /// Pans by a per-frame touch delta scaled by 0.7. There is no time factor because the delta
    /// already covers exactly one frame's movement.
    /// </summary>
    public void zoom_MoveBy(Vector3 diff)
    {
        diff *= ZOOM_MOVEMENT_SPEED_TOUCH;
        mImage_Map.rectTransform.localPosition -= diff;
    }
    
    /// <summary>
    /// Joypad focus starts on the close button whenever this window comes into scope.
    /// </summary>
    public override cGUIButton joypad_GetDefaultButtonFromJoypadComeIntoScope(bool isFromADifferentWindow = false, bool forceFromJoypadReEnterGame = false)
    {
        return this.mButton_Close;
    }
    /// <summary>
    /// Sets up prebaked navigation for the window, then gives the close button and each optional
    /// context button its own extension with the same two parameters.
    /// </summary>
    void joypad_SetupMapping()
    {
        this.joypad_CreateExtension(cJoypadExtension_Window.NAVIGATIONTYPE_PREBAKED);
        
        this.mButton_Close.joypad_CreateExtension(0.8f, 0.6f);

        if (this.mButton_Context_Fishing != null)
        {
            this.mButton_Context_Fishing.joypad_CreateExtension(0.8f, 0.6f);
        }
        if (this.mButton_Context_Places != null)
        {
            this.mButton_Context_Places.joypad_CreateExtension(0.8f, 0.6f);
        }
    }
    /// <summary>
    /// Hides every pooled icon and marks the pool empty. sync calls this before placing icons
    /// again, so icons for objects that have since vanished disappear.
    /// </summary>
    public void OtherCursors_Reset()
    {
        for (int i = 0; i < this.m_Cursor_Other.Count; i++)
        {
            this.m_Cursor_Other[i].enabled = false;
        }
        this.m_Cursor_Other_Count = 0;
    }

    /// <summary>
    /// Hands out pooled images in order. Once all are in use, it clones the template under the
    /// template's parent and adds the clone to the pool. It returns null when the pool is used up
    /// and no template is set.
    /// </summary>
    public Image OtherCursors_GetFree()
    {
        if (this.m_Cursor_Other_Count < this.m_Cursor_Other.Count)
        {
            this.m_Cursor_Other_Count++;
            return this.m_Cursor_Other[this.m_Cursor_Other_Count - 1];
        }
        if (this.m_Cursor_Other_Template)
        {
            Image newI = (Instantiate(this.m_Cursor_Other_Template, this.m_Cursor_Other_Template.transform.parent));
            this.m_Cursor_Other.Add(newI);
            newI.gameObject.SetActive(true);
            this.m_Cursor_Other_Count++;
            return newI;
        }
        return null;
    }

    /// <summary>
    /// Converts a world position to map coordinates through the minimap bound's weights, which the
    /// range check treats as centred on zero. It reads the minimap's static instance without a null
    /// check; sync tests for it before calling.
    /// </summary>
    public void OtherCursors_Place(Vector3 actualPositionIn, 
                    Sprite spriteIn, 
                    float mapPixelsW,float mapPixelsH)
    {
        Vector2 pos = cWindow_MinimapNew.mSpecificClassInstance.m_MinimapBound.GetWeights(actualPositionIn);
        // Weights at or beyond ±0.5 lie outside the map, so nothing is placed and no pool slot is
        // consumed.
        if (Mathf.Abs(pos.x) >= 0.5f || Mathf.Abs(pos.y) >= 0.5f)
        {
            return;
        }

        Image cur = this.OtherCursors_GetFree();
        if (cur == null)
        {
            return;
        }
        // Scales the weights by the map size and flips y, because UI y grows upward. Weights
        // (0.25, -0.1) on an 800 by 600 map give (200, 60).
        cur.rectTransform.localPosition = new Vector2(
            mapPixelsW * pos.x,
            mapPixelsH * -pos.y);

        cur.sprite = spriteIn;
        // A null sprite leaves the image disabled, but it still holds its pool slot until the next
        // reset.
        cur.enabled = (cur.sprite != null);

    }

    /// <summary>
    /// Rebuilds the map view. It returns early while the window is inactive, so callers must
    /// activate the window first. fullyInit runs before anything else so that the cursors and
    /// buttons exist.
    /// </summary>
    public void sync()
    {
        if (!this.mIsActive)
        {
            return;
        }
        this.fullyInit();

        //POI anim
        {
            // The player cursor always gets the first base-type animation name from the POI
            // database.
            this.mCursor_Me.setAnimation(ref DBPOI.mInstance.mBaseTypeAnimationName[0]);
        }

        if (this.mCursor_QuestTarget != null)
        {
            this.mCursor_QuestTarget.setActive(this.mContext_Requested == CONTEXT_QUESTMARKER && this.mPOI_QuestTarget != null);
        }
        if (this.mCursor_QuestOrigin != null)
        {
            this.mCursor_QuestOrigin.setActive(this.mContext_Requested == CONTEXT_QUESTMARKER && this.mPOI_QuestOrigin != null);
        }
        if (this.mButton_Context_Places != null)
        {
            // Context switch buttons appear only on overworld maps and only in the normal or
            // fishing contexts.
            this.mButton_Context_Places.setActive(cMapManager.mCurrentMapData.mBaseType == DBMap.BASETYPE_OVERWORLD && (this.mContext_Requested == CONTEXT_NORMAL || this.mContext_Requested == CONTEXT_FISHINGMAP));
        }
        if (this.mButton_Context_Fishing != null)
        {
            this.mButton_Context_Fishing.setActive(cMapManager.mCurrentMapData.mBaseType == DBMap.BASETYPE_OVERWORLD && (this.mContext_Requested == CONTEXT_NORMAL || this.mContext_Requested == CONTEXT_FISHINGMAP));
        }
        // The pool and the player cursor's scale are reset before anything is placed, so nothing
        // left over from the previous sync remains.
        this.OtherCursors_Reset();
        this.mCursor_Me.mRectTransform.localScale = this.mCursor_Me_OriginalScale;


        {
            if (cWindow_MinimapNew.mSpecificClassInstance != null)
            {
                if (cWindow_MinimapNew.mSpecificClassInstance.m_MinimapBound != null)
                {
                    // The map size is read from sizeDelta on every sync, not from the sizes cached
                    // in fullyInit.
                    float w = mImage_Map.rectTransform.sizeDelta.x;
                    float h = mImage_Map.rectTransform.sizeDelta.y;

                    // The no-argument GetWeights gives the player's position. The same scaling and
                    // y flip as in OtherCursors_Place put the player cursor on the map.
                    Vector2 xyWeight = cWindow_MinimapNew.mSpecificClassInstance.m_MinimapBound.GetWeights();
                    this.mCursor_Me.mRectTransform.localPosition = new Vector2(
                                                                            w * xyWeight.x,
                                                                            h * -xyWeight.y);

                    

                    // Each scan covers the whole scene. Switches choose their sprite by activation
                    // state, blocks use one fixed sprite, and pickups are included only when they
                    // have an icon and their own GameObject is active.
                    cMapObjectType_ButtonPressure[] allSwitches = GameObject.FindObjectsOfType<cMapObjectType_ButtonPressure>();
                    if (allSwitches != null)
                    {
                        for (int i = 0; i < allSwitches.Length; i++)
                        {
                            this.OtherCursors_Place(allSwitches[i].transform.position,
                                (allSwitches[i].switch_IsActivated() ? allSwitches[i].m_Sprite_Fullmap_Normal : allSwitches[i].m_Sprite_Fullmap_Unactivated),
                                w, h);
                        }
                    }

                    {
                        c2DSideScroller_PickupBlock[] allBlocks = GameObject.FindObjectsOfType<c2DSideScroller_PickupBlock>();
                        if (allBlocks != null)
                        {
                            for (int i = 0; i < allBlocks.Length; i++)
                            {
                                this.OtherCursors_Place(allBlocks[i].transform.position,
                                    allBlocks[i].m_Sprite_Fullmap,
                                    w, h);
                            }
                        }
                    }
                    {
                        c2DSideScroller_Pickup[] all = GameObject.FindObjectsOfType<c2DSideScroller_Pickup>();
                        if (all != null)
                        {
                            for (int i = 0; i < all.Length; i++)
                            {
                                if (all[i].m_FullmapIcon != null && all[i].gameObject.activeSelf)
                                {
                                    this.OtherCursors_Place(all[i].transform.position,
                                    all[i].m_FullmapIcon,
                                    w, h);
                                }
                            }
                        }
                    }
                    
                }


                // The player cursor is shown only while the minimap's fader is aiming for a
                // non-zero opacity.
                this.mCursor_Me.setActive(cWindow_MinimapNew.mSpecificClassInstance.mCanvasGroupFader.mPercChanger_PageOpacity.mTarget != 0);
            }
        }
        
        // Every sync recentres the map image, discarding any earlier pan.
        this.mImage_Map.rectTransform.localPosition = new Vector2(0,0);
        
        
        // Runs last so that button sizes reflect the cursor and button changes above.
        this.buttons_RecalcAllPixelSizes();

    }
    bool sync_CanDisplayPOI(cPOIData p)
    {
        if (this.mExcludePOIData != null)
        {
            for (int i = 0; i < this.mExcludePOIData.Length; i++)
            {
                if (this.mExcludePOIData[i] == p)
                {
                    return false;
                }
            }
        }

        // Portal and weather-region POIs are never shown, even under the cheat flag. Exclusions
        // are checked before the cheat as well.
        if (p.mType == DBPOI.BASETYPE_PORTAL ||
            p.mType == DBPOI.BASETYPE_WEATHERREGION)
        {
            return false;
        }
        if (cGameSettings.CHEAT_IMMORTAL)
        {
            return true;
        }
        if (!p.mDiscovery_HasDiscovered)
        {
            return false;
        }
        // Fast travel lists only fast-travel POIs, and only once they have been discovered.
        if (this.mContext_Requested == CONTEXT_FASTTRAVEL && p.mType != DBPOI.BASETYPE_FASTTRAVEL)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Shoulder-button presses return false, leaving them unhandled here. The two context buttons
    /// reopen the window through their openers. That resets the exclusion list and, for the normal
    /// context, repeats the minimap check.
    /// </summary>
    public override bool button_HandleClick(cGUIButton bIn, cClickInfo clickInfoIn)
    {
        if (clickInfoIn.mJoypad_L1 || clickInfoIn.mJoypad_R1)
        {
            return false;
        }

        if (bIn == this.mButton_Close)
        {
            this.button_HandleCancelOrBackRequest(clickInfoIn);
            return true;
        }
        else if (bIn == this.mButton_Context_Places)
        {
            this.setActive_Context_Normal(this.mLinkedPlayer);
            return true;
        }
        else if (bIn == this.mButton_Context_Fishing)
        {
            this.setActive_Context_FishingMap(this.mLinkedPlayer);
            return true;
        }
        return false;
    }
     
    public override void onBackdropClicked(cClickInfo clickInfoIn)
    {
        // Logs the button count; only the touch case below changes any state.
        cUtil.log("Total buttons=" + this.mContainer_Buttons.mTotal);
        // A touch that lands on the map starts a drag, which movement_Update follows.
        if (clickInfoIn.mTouch != null)
        {
            this.mCurrentTouch_Pan = clickInfoIn.mTouch;
            this.mCurrenttouch_PreviousPos = clickInfoIn.mTouch.mPosition_UnityScreenPixels;
        }
    }
    /// <summary>
    /// Hides the window and plays the back sound. onDeactivated then handles the pause condition
    /// and the context reset.
    /// </summary>
    public override void button_HandleCancelOrBackRequest(cClickInfo clickInfoIn)
    {
        this.setActive(false, true);
        this.sfx_PlayGenericBack();
    }

    // Update is called once per frame
    public new void Update()
    {
        // The base update runs whether or not the window is active; panning happens only while it
        // is active.
        base.Update();

        if (!this.mIsActive)
        {
            return;
        }

        this.movement_Update();
    }
}
