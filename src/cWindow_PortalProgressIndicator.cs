/*
 * Shows a passive indicator of progress for a portal's destination level, through one static
 * instance. request_Show stores the portal and the entity on that instance, binds the window to
 * the entity's controlling player, activates it, runs a first sync and fades it in. sync fills the
 * coin slots from the destination level's per-coin flags, and on that first pass shows either the
 * rescued Spine animation or the not-collected image for the portal's bundrop switch. Every frame,
 * Update scans all players' interaction managers; once none of them still has this portal as its
 * current entry, the window fades out. Awake must have run before request_Show, because it
 * registers the instance and builds the Spine helper.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Spine;
using Spine.Unity;
using UnityEngine.Rendering;

public class cWindow_PortalProgressIndicator : cWindow
{
    // specific class related stuff
    public static cWindow_PortalProgressIndicator mSpecificClassInstance;

    /// <summary>
    /// Indexed in step with the destination level's coin flags, so slot n shows flag n.
    /// </summary>
    public cGUIModule_CollectableCoin[] mCollectableCoins;

    /// <summary>
    /// Supplies the destination level and the bundrop switch. Update also uses it to tell when no
    /// player is interacting with the portal any more.
    /// </summary>
    private cMapObjectType_Portal mSourcePortal;
    private cEntity mSourceEntity;
    
    #region initial stuff
    /// <summary>
    /// Wraps the Spine graphic in a helper whose event callback is anim_HandleEvent. The helper
    /// must exist before sync plays or hides the bundrop animation.
    /// </summary>
    private void Awake()
    {
        mOriginalLocalScale = transform.localScale;
        mSpecificClassInstance = this;
        mWindowType = cWindow.WINDOWTYPE_PASSIVE;
        mBundrop_SpineHelper = new cSpineHelper(mBundrop_Spine, anim_HandleEvent);
    }
    
    /// <summary>
    /// The window starts hidden, and it appears only through request_Show.
    /// </summary>
    private void Start()
    {
        gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Guarded by mHasFullyInit, so the call at the top of every sync does real work only once. The
    /// window is anchored at (0.5, 0.8).
    /// </summary>
    public override void fullyInit()
    {
        if (mHasFullyInit)
            return;
        mHasFullyInit = true;

        mPositionAnchorX = 0.5f;
        mPositionAnchorY = 0.8f;
        windowPosition_Set();
        
        backdrop_Create(transform.Find("backdrop"));
        
        joypad_SetupMapping();
        
        // position recalc
        buttons_RecalcAllPixelSizes();
    }
    
    private void OnDestroy()
    {
        if (mSpecificClassInstance == this)
            mSpecificClassInstance = null;
    }
    
    /// <summary>
    /// True only if an instance exists, is active and has completed fullyInit.
    /// </summary>
    public static bool isActive() => mSpecificClassInstance != null && mSpecificClassInstance.mIsActive && mSpecificClassInstance.mHasFullyInit;
    
    // anims
    public void anim_HideAllCoins()
    {
        // Null slots are skipped, and each remaining coin is reset to the not-collected look.
        for (int n = 0; n < mCollectableCoins.Length; n++)
            if (mCollectableCoins[n] != null)
                mCollectableCoins[n].anim_ClearAsNotGotYet(true);
    }
    
    private cSpineHelper mBundrop_SpineHelper;
    public GameObject mBundrop_MainObject;
    public Image mBundrop_Image_NotCollected;
    public SkeletonGraphic mBundrop_Spine;
    // handle events //
    private void anim_HandleEvent(TrackEntry trackEntry, Spine.Event e)
    {
    }
    #endregion
    
    #region show/hide stuff
    
    // show / hide stuff
    private enum state
    {
        inactive,
        show,
    }
    
    /// <summary>
    /// Returns false and changes nothing if no instance is registered. sourceEntity must be
    /// non-null, because its controlling player is read without a check.
    /// </summary>
    public static bool request_Show(cEntity sourceEntity, cMapObjectType_Portal sourcePortal)
    {
        if (!mSpecificClassInstance)
            return false;
        
        mSpecificClassInstance.mSourcePortal = sourcePortal;
        mSpecificClassInstance.mSourceEntity = sourceEntity;
        
        mSpecificClassInstance.setPlayer(sourceEntity.mControlledByPlayer);
        // This has to come before sync, because sync returns at once while the window is inactive.
        mSpecificClassInstance.setActive(true, true);
        mSpecificClassInstance.sync(true);
        
        // Sets the state that Update checks, and starts the fade-in.
        mSpecificClassInstance.state_Set(state.show);
        return true;
    }
    #endregion
    #region show / hide stuff
    public override void onActivated()
    {
    }
    
    public override void onDeactivated()
    {
    }
    #endregion
    #region joypad focus stuff
    /// <summary>
    /// Returns null, so no button takes joypad focus when this window comes into scope.
    /// </summary>
    public override cGUIButton joypad_GetDefaultButtonFromJoypadComeIntoScope(bool isFromADifferentWindow = false, bool forceFromJoypadReEnterGame = false) => null;
    
    private void joypad_SetupMapping()
    {
        
    }
    #endregion
    private state mCurrentState;
    /// <summary>
    /// The fader is asked to show the window for state show and to hide it for any other state. The
    /// window's active flag is not touched here.
    /// </summary>
    private void state_Set(state stateIn)
    {
        mCurrentState = stateIn;
        mCanvasGroupFader.requestFromBool(stateIn == state.show, false, 1.0f);
    }
    
    /// <summary>
    /// Set isFirstTime to true to load the bundrop and the coins. Later calls with false only make
    /// sure fullyInit has run.
    /// </summary>
    public void sync(bool isFirstTime)
    {
        if (mIsActive == false)
            return;
        
        // finish init
        fullyInit();
        
        // The bundrop is handled only on the first sync, and only if its object is assigned and a
        // portal is set.
        if (mBundrop_MainObject && isFirstTime && mSourcePortal != null)
        {
            // The bundrop group is visible only when the portal has a switch other than Null.
            mBundrop_MainObject.gameObject.SetActive(mSourcePortal.m_BundropSwitch != DBSwitchTQ.GlobalSwitch.Null);
            
            if (mSourcePortal.m_BundropSwitch != DBSwitchTQ.GlobalSwitch.Null)
            {
                // Once the switch is activated, the placeholder image is hidden and the Spine
                // graphic is shown. Until then the reverse applies.
                if (DBSwitch.hasBeenActivated(mSourcePortal.m_BundropSwitch))
                {
                    mBundrop_Image_NotCollected.enabled = false;
                    mBundrop_SpineHelper.mGameObject.SetActive(true);
                    
                    // The skin name is the enum name with "Bundrop_" removed. For example, a
                    // switch named Bundrop_X selects skin "X".
                    string skinName = mSourcePortal.m_BundropSwitch.ToString();
                    skinName = skinName.Replace("Bundrop_", "");
                    
                    mBundrop_SpineHelper.setSkin(skinName);
                    // Plays the rescue flair first; queue then adds idle to follow it.
                    mBundrop_SpineHelper.play("gui_Rescued_Flair", false, 0, true, false, true, 1, false, 1, false);
                    mBundrop_SpineHelper.queue("idle");
                }
                else
                {
                    mBundrop_Image_NotCollected.enabled = true;
                    mBundrop_SpineHelper.mGameObject.SetActive(false);
                }
            }
        }
            
        if (isFirstTime)
        {
            // The coins come from the destination level's data. If no level is found, the coin
            // slots keep their current look.
            cLevelData lev = DBLevel.get(mSourcePortal.mDestination);
            if (lev != null)
            {
                for (int n = 0; n < mCollectableCoins.Length; n++)
                {
                    if (lev.mCoinGot___KindaNeededAsPatchedInForLevelProgress[n])
                        mCollectableCoins[n].anim_DoCollected();
                    else
                        mCollectableCoins[n].anim_ClearAsNotGotYet(true);
                }
            }
        }
    }
    #region click handling
    public override void onBackdropClicked(cClickInfo clickInfoIn)
    {
        
    }

    public override bool button_HandleClick(cGUIButton bIn, cClickInfo clickInfoIn) => false;
    
    public override void button_HandleCancelOrBackRequest(cClickInfo clickInfoIn)
    {
    }

    public override void button_HandleNewHoverFromJoypad(cGUIButton bIn, Vector2 positionIn)
    {
        
    }
    #endregion
    /// <summary>
    /// Calls base.Update first, then acts only while the window is active, showing and tied to a
    /// portal.
    /// </summary>
    public void Update()
    {
        base.Update();
        
        if (mIsActive == false)
            return;
        
        if (mCurrentState == state.show && mSourcePortal != null)
        {
            // try to see if we're still hitting the portal, otherwise kill ourselves
            
            bool anyPlayerEntryIsPortal = false;
            
            // ok so firstly it would have been interacted to get here so set again probably
            for (int n = 0; n < cPlayer.mStaticContainer_TotalPlayers; n++)
            {
                // Empty player slots and players with no interaction manager count as not touching
                // the portal.
                cInteractionManager interMan = (cPlayer.mStaticContainer_Array[n] != null) ? cPlayer.mStaticContainer_Array[n].getInteractionManager() : null;
                if (interMan != null && interMan.mCurrentEntry != null && interMan.mCurrentEntry.mMapObject == mSourcePortal)
                {
                    anyPlayerEntryIsPortal = true;
                    break;
                }
            }
            // Only the fade state changes here. mIsActive stays true, so a later request_Show on
            // the same instance can show the window again.
            if (!anyPlayerEntryIsPortal)
                state_Set(state.inactive);            
        }
    }
}
