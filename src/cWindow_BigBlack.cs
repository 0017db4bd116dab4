/*
 * A passive window with no content or buttons of its own. fullyInit centres it once, and Start
 * does not hide it, so it is shown or hidden only by outside calls.
 */
using UnityEngine;
using UnityEngine.UI;

public class cWindow_BigBlack : cWindow
{
    //inspector
    public static cWindow_BigBlack mSpecificClassInstance;

    private void Awake()
    {
        //
        mOriginalLocalScale = this.transform.localScale;
        //
        mSpecificClassInstance = this;
        //
        mWindowType = cWindow.WINDOWTYPE_PASSIVE;
    }
    private void Start()
    {
    }


    public override void fullyInit()
    {
        // The guard keeps positioning from running more than once.
        if (mHasFullyInit) return;
        mHasFullyInit = true;

        //
        mPositionAnchorX = 0.5f;
        mPositionAnchorY = 0.5f;
        //
        windowPosition_Set();

        //
        buttons_RecalcAllPixelSizes();
    }

    // clean up on destroy
    private void OnDestroy()
    {
        // The static reference is cleared only when it still points at this instance.
        if (mSpecificClassInstance == this) mSpecificClassInstance = null;
    }

    // on activated
    public override void onActivated()
    {
    }

    // on deactivated
    public override void onDeactivated()
    {

    }
}
