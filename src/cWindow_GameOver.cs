/*
 * Shows a game-over window and, after a fixed delay, asks the action manager to return to the main
 * menu. The static Request opens the registered instance, if any, and starts a six-second
 * countdown. Update runs that countdown down only while the window is active. When it reaches
 * zero, the return is requested once, and a flag blocks any further requests.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class cWindow_GameOver : cWindow
{
    [NonSerialized]
    public float m_TimeLeft = 1f;
    [NonSerialized]
    public const float m_DurationMax = 6f;
    [NonSerialized]
    public bool m_HasCalledReturnToMainMenu;

    [NonSerialized]
    public static cWindow_GameOver mSpecificClassInstance;
    // Use this for initialization
    new void Awake()
    {
        this.mOriginalLocalScale = this.transform.localScale;
        cWindow_GameOver.mSpecificClassInstance = this;
        this.mWindowType = cWindow.WINDOWTYPE_NONCRITICAL;
    }

    // Use this for initialization
    void Start()
    {
        this.gameObject.SetActive(false);
    }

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
        this.buttons_RecalcAllPixelSizes();
    }


    /// <summary>
    /// Does nothing when Awake has not registered an instance.
    /// </summary>
    static public void Request()
    {
        if (cWindow_GameOver.mSpecificClassInstance)
        {
            cWindow_GameOver.mSpecificClassInstance.Request_Instance();
        }
    }
    void Request_Instance()
    {
        this.m_TimeLeft = cWindow_GameOver.m_DurationMax;
        // Clearing the flag lets a later game over trigger a fresh return, even if this window was
        // used before.
        this.m_HasCalledReturnToMainMenu = false;

        mSpecificClassInstance.setActive(true, true);
    }

    void Request_Instance_ReturnToMainMenuNow()
    {
        this.m_HasCalledReturnToMainMenu = true;
        cActionManager.processAction(cAction.crReturnToMainMenu(false,null));
    }
    // Update is called once per frame
    new void Update()
    {
        base.Update();

        if (!this.mIsActive)
        {
            return;
        }
        if (this.m_HasCalledReturnToMainMenu)
        {
            return;
        }
        // At 60 frames a second, a six-second countdown fires after about 360 active frames.
        this.m_TimeLeft -= Time.deltaTime;
        if (this.m_TimeLeft <= 0)
        {
            this.Request_Instance_ReturnToMainMenuNow();
        }
    }
}
