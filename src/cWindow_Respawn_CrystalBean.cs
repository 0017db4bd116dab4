/*
 * Offers to spend a crystal bean to respawn an entity, through one static instance that stays
 * clickable while the player is dead. When the window is activated, sync sets the title and shows
 * how many beans the requested entity holds in an inventory slot. After that, Update refreshes a
 * progress bar every frame from the fade manager's shared value. Submit passes the requested
 * entity to cGameChanger.crystalBean_Fulfil, close deactivates the window, and back or cancel does
 * nothing. mCurrentRequestedEntity has to be set before activation, because both sync and Submit
 * read it.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class cWindow_Respawn_CrystalBean : cWindow
{
    // specific class related stuff
    public static cWindow_Respawn_CrystalBean mSpecificClassInstance;

    public TextMeshProUGUI mText_Title;
    public TextMeshProUGUI mText_Description;
    
    // gui GameObject holders
    public Transform mButton_Submit_Transform;
    public Transform mButton_Close_Transform;
    public Transform mItemGUISlot_Transform;
    public cGUIProgressBar mProgressBar_TimeLeft;
    
    // handling
    [NonSerialized]
    public cEntity mCurrentRequestedEntity;
    [NonSerialized]
    public cGUIButton_InvSlot mItemSlot;
    [NonSerialized]
    public cGUIButton mButton_Submit, mButton_Close;
    #region initial stuff
    private void Awake()
    {
        mOriginalLocalScale = transform.localScale;
        mSpecificClassInstance = this;
        mWindowType = cWindow.WINDOWTYPE_NONCRITICAL;
        // The window must take clicks while the player is dead, since its purpose is the respawn
        // choice.
        mCanBeClickedWhenPlayerIsDead = true;
    }
    
    private void Start()
    {
        gameObject.SetActive(false);
    }
    
    public override void fullyInit()
    {
        if (mHasFullyInit)
            return;
        mHasFullyInit = true;

        mPositionAnchorX = 0.5f;
        mPositionAnchorY = 0.8f;
        windowPosition_Set();
        
        backdrop_Create(transform.Find("backdrop"));
        
        // Both buttons and the item slot are built from transforms assigned in the inspector.
        // fullyInit runs before joypad_SetupMapping, which needs the buttons.
        mButton_Close = button_CreateFromUIImageTransform(mButton_Close_Transform, audioType: 4);
        mButton_Submit = button_CreateFromUIImageTransform(mButton_Submit_Transform, audioType: 3);
        
        mItemSlot = button_CreateFromUIImageTransform_AsInvSlot(mItemGUISlot_Transform);

        // position recalc
        buttons_RecalcAllPixelSizes();
        joypad_SetupMapping();
    }
    
    private void OnDestroy()
    {
        if (mSpecificClassInstance == this)
            mSpecificClassInstance = null;
    }
    
    public void setTitle(string s)
    {
        if (mText_Title)
            mText_Title.text = s;
    }
    #endregion
    #region show / hide stuff
    public override void onActivated()
    {
        sync(true);
        windowPosition_SetAutoMove_FromOffscreenToOnScreen();
    }
    
    public override void onDeactivated()
    {
    }
    #endregion
    #region joypad focus stuff
    /// <summary>
    /// Joypad focus starts on Submit.
    /// </summary>
    public override cGUIButton joypad_GetDefaultButtonFromJoypadComeIntoScope(bool isFromADifferentWindow = false, bool forceFromJoypadReEnterGame = false) => mButton_Submit;

    private void joypad_SetupMapping()
    {
        // joypad linkings
        joypad_CreateExtension(cJoypadExtension_Window.NAVIGATIONTYPE_PREBAKED);

        // Submit and Close point at each other for both left and right, each with itself as the
        // fallback, so any sideways input swaps between them.
        if (mButton_Submit != null)
        {
            // setup linkings, since one updating poses a problem
            mButton_Submit.joypad_CreateExtension(anchorX: 0.8f)
                .setL(mButton_Close, mButton_Submit)
                .setR(mButton_Close, mButton_Submit);
        }

        if (mButton_Close != null)
        {
            // setup linkings, since one updating poses a problem
            mButton_Close.joypad_CreateExtension(anchorX: 0.8f)
                .setL(mButton_Submit, mButton_Close)
                .setR(mButton_Submit, mButton_Close);
        }
    }
    #endregion
    
    public void sync(bool fromActivated)
    {
        if (mIsActive == false)
            return;

        if (mLinkedPlayer != null && mLinkedPlayer.mPlayerWindow != null && mLinkedPlayer.mPlayerWindow.mWindow_SmartBoxMain != null)
            mLinkedPlayer.mPlayerWindow.mWindow_SmartBoxMain.setSomethingChanged_ForceSyncSmartBoxes_();

        // finish init
        fullyInit();

        // The title and the bean count are refreshed only when the window is activated; later
        // syncs update only the progress bar.
        if (fromActivated)
        {
            setTitle(cLanguage.item_CrystalBean_Window_Title);

            // The quantity is 0 if there is no entity, no inventory or no default crystal bean
            // item.
            long quant = (mCurrentRequestedEntity != null && mCurrentRequestedEntity.mInventory != null && DBItem.mDefaultItemCrystalBean != null) ? mCurrentRequestedEntity.mInventory.getQuantity(DBItem.mDefaultItemCrystalBean) : 0;
            // The slot always shows the number as enough, whatever the quantity is.
            if (mItemSlot != null)
                mItemSlot.setFromItemData_Crafting(DBItem.mDefaultItemCrystalBean, quant, quantityAsBlank: false, hasEnoughQuantity: true);
        }

        syncProgressBar();
    }

    /// <summary>
    /// Shows the time left as 1 minus the fade changer's current value, against a maximum of 1. For
    /// example, a current value of 0.25 shows 0.75.
    /// </summary>
    public void syncProgressBar()
    {
        if (mProgressBar_TimeLeft != null)
            mProgressBar_TimeLeft.setImmediate(1.0f - cFadeManager.mPercChanger.mCurrent, 1.0f);
    }
    #region click handling
    public override bool button_HandleClick(cGUIButton bIn, cClickInfo clickInfoIn)
    {
        // L1 and R1 are not consumed here and return false.
        if (clickInfoIn.mJoypad_L1 || clickInfoIn.mJoypad_R1)
            return false;

        if (bIn == mButton_Close)
        {
            setActive(false, true);
            sfx_PlayGenericBack();
            return true;
        }

        if (bIn == mButton_Submit)
        {
            cGameChanger.crystalBean_Fulfil(mCurrentRequestedEntity);
            return true;
        }

        return false;
    }
    
    /// <summary>
    /// Left empty, so the window cannot be dismissed with back; only Close or Submit act.
    /// </summary>
    public override void button_HandleCancelOrBackRequest(cClickInfo clickInfoIn)
    {
        // nothing, must have button submit
    }
    
    public override void button_HandleNewHoverFromJoypad(cGUIButton bIn, Vector2 positionIn)
    {
    }
    #endregion
    
    /// <summary>
    /// Refreshes the bar every frame while the window is active, after base.Update.
    /// </summary>
    public void Update()
    {
        base.Update();
        
        if (mIsActive == false)
            return;

        syncProgressBar();
    }
}
