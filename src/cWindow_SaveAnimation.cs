/*
 * Shows a passive save indicator for a short time. setShouldBeVisible works on the static
 * instance: showing activates it, fades it in and starts a countdown of DISPLAYDELAY seconds.
 * updateManual2 subtracts frame time and calls setShouldBeVisible(false) when the countdown runs
 * out, which fades it out. Its anchor depends on whether cCore reports being in game when it first
 * initialises.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine;
using Spine.Unity;

public class cWindow_SaveAnimation : cWindow
{   private const float                     DISPLAYDELAY             = 1.0f;
    public static cWindow_SaveAnimation    mSpecificClassInstance   = null;

    /// <summary>
    /// Last requested visibility; repeated requests for the same state are ignored.
    /// </summary>
    private bool                           mIsVisible               = false;
    private float                          mTimeLeftDisplaying      = 0;

    void Awake()
    {   mOriginalLocalScale   = transform.localScale;
        mSpecificClassInstance = this;
        mWindowType            = cWindow.WINDOWTYPE_PASSIVE;
    }

    void Start()
    {   gameObject.SetActive(false);
    }

    public override void fullyInit()
    {   if (mHasFullyInit == true)
        {   return;
        }
        mHasFullyInit = true;

        cUtil.log("SAVE WINDOW FULLY INIT - IS IN GAME = " + cCore.isInGame());
        // The anchor is fixed at first initialisation, so a later change in game state does not
        // move the window.
        if (cCore.isInGame() == true)
        {   mPositionAnchorX = 0.5f;
            mPositionAnchorY = 0.0f;
        }
        else
        {   mPositionAnchorX = 0.93f;
            mPositionAnchorY = 0.0f;
        }
        windowPosition_Set();

        Transform tempAnimTransform = transform.GetChild(0);
        if (tempAnimTransform != null)
        {   SkeletonGraphic tempAnim = tempAnimTransform.GetComponent<SkeletonGraphic>();
        }

        buttons_RecalcAllPixelSizes();
    }

    private void OnDestroy()
    {   if (mSpecificClassInstance == this)
        {   mSpecificClassInstance = null;
        }
    }

    private static void anim_HandleEvent(TrackEntry trackEntry, Spine.Event e)
    {   
    }

    /// <summary>
    /// Does nothing without an instance, and initialises the instance on first use.
    /// </summary>
    public static void setShouldBeVisible(bool valIn)
    {   if (mSpecificClassInstance == null)
        {   return;
        }

        mSpecificClassInstance.fullyInit();

        // A second show request while visible does not restart the countdown.
        if (mSpecificClassInstance.mIsVisible == valIn)
        {   return;
        }
        mSpecificClassInstance.mIsVisible = valIn;

        if (valIn == true)
        {   mSpecificClassInstance.setActive(true, true);
            mSpecificClassInstance.mTimeLeftDisplaying = DISPLAYDELAY;

            if (mSpecificClassInstance.mCanvasGroupFader != null)
            {   mSpecificClassInstance.mCanvasGroupFader.requestVisible(false, 1.0f, 0.0f);
            }
        }
        else
        {   if (mSpecificClassInstance.mCanvasGroupFader != null)
            {   mSpecificClassInstance.mCanvasGroupFader.requestHidden(false, 1.0f);
            }
        }
    }

    public override void onActivated()
    {
    }

    public override void onDeactivated()
    {
    }

    public override bool button_HandleClick(cGUIButton bIn, cClickInfo clickInfoIn)
    {   return false;
    }

    public override void updateManual2()
    {   if (mTimeLeftDisplaying > 0)
        {   mTimeLeftDisplaying = mTimeLeftDisplaying - Time.deltaTime;
            if (mTimeLeftDisplaying <= 0)
            {   setShouldBeVisible(false);
            }
        }
    }
}
