/*
 * Shows a short passive text pop-up through one static instance. request sets the text, activates
 * the window and plays a fixed Animator state through a helper. animation_FinishedAnimation tells
 * the helper the animation is done and deactivates the window. The pop-up sits higher on screen in
 * the main menu than in game.
 */
using System.Runtime.CompilerServices;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;

public class cWindow_QuickMessage : cWindow
{
    // manually managing this class
    private const string ANIMNAME = "quickMessageAnim";   

    // specific class related stuff
    public TextMeshProUGUI mTextMain;
    public Animator mAnimator;
    public cUnityAnimationHelper mUnityAnimationHelper;
    /// <summary>
    /// Set in Awake and cleared in OnDestroy only while it still points at this object. request
    /// does nothing while it is null.
    /// </summary>
    public static cWindow_QuickMessage mSpecificClassInstance;
    
    #region initial stuff
    private void Awake()
    {
        mOriginalLocalScale = transform.localScale;
        mSpecificClassInstance = this;
        mWindowType = cWindow.WINDOWTYPE_PASSIVE;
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

        // Anchored at y 0.85 in the main menu and at 0.7 elsewhere, horizontally centred in both
        // cases.
        if (cCore.mAppState_QuickBool_IsInMainMenu)
        {
            mPositionAnchorX = 0.5f;
            mPositionAnchorY = 0.85f;
        }
        else
        {
            mPositionAnchorX = 0.5f;
            mPositionAnchorY = 0.7f;
        }
        windowPosition_Set();
        
    	// request plays through this helper, so fullyInit must have run before the first request.
    	mUnityAnimationHelper = new cUnityAnimationHelper(mAnimator);
        
        // position recalc
        buttons_RecalcAllPixelSizes();
    }
    
    private void OnDestroy()
    {
        if (mSpecificClassInstance == this)
            mSpecificClassInstance = null;
    }
    
    #endregion
    #region show/hide stuff
    /// <summary>
    /// forceShow is passed on as forceReplay when the animation plays. The text is kept as it was
    /// if no text component is assigned.
    /// </summary>
    public static void request(string textIn, bool forceShow = true)
    {
        if (mSpecificClassInstance != null)
        {
            if (mSpecificClassInstance.mTextMain != null)
                mSpecificClassInstance.mTextMain.text = textIn;
            mSpecificClassInstance.setActive(true, true);
            mSpecificClassInstance.mUnityAnimationHelper.play(ANIMNAME, false, forceReplay: forceShow);
        }
    }
    #endregion
    
    public override void onActivated()
    {
    }
    
    public override void onDeactivated()
    {
    }
    
    /// <summary>
    /// Lets the helper record the finish before the window deactivates itself.
    /// </summary>
    private void animation_FinishedAnimation(int eventIndexIn = 0)
    {
        mUnityAnimationHelper.handleFinished();
        setActive(false, true);
    }
    // keep minimal!
    public override bool button_HandleClick(cGUIButton bIn, cClickInfo clickInfoIn) => false;
}
