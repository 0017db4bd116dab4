/*
 * Shows a red overlay in the four screen corners that brightens on request and then fades back
 * out. A request sets a target alpha on a shared fader and activates the window. Each Update steps
 * the fader toward that target and pushes the current value onto the corner images. Once the
 * target is reached, the target is switched to zero, and the window deactivates after it has faded
 * out.
 */
using UnityEngine;
using TMPro;

using UnityEngine.SceneManagement;

using UnityEngine.UI; 


public class cWindow_Corners_Blood : cWindow
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy only when it still refers to this object, so
    /// STATICrequest does nothing when no instance exists.
    /// </summary>
    public static cWindow_Corners_Blood mSpecificClassInstance;
    public const int MAX_CORNERS = 4;
    public const float POSITION_OVERRIDE_X = -5f;
    /// <summary>
    /// Only the alpha of this colour is changed, by sync; the colour channels stay as set here.
    /// </summary>
    public Color mBaseColor = new Color(1f,0f,0f,0f);

    /// <summary>
    /// Shared by request, Update and sync: its target rises on each request and drops to zero once
    /// reached.
    /// </summary>
    cPercChanger mPercChanger_Alpha = new cPercChanger(0f, cGameSettings.GUI_CORNERS_BLOOD_FADESPEED_IN, 0f);

    Image[] mImage_Corner;

    void Awake()
    {
        mOriginalLocalScale = transform.localScale;
        mSpecificClassInstance = this;
        mWindowType = cWindow.WINDOWTYPE_PASSIVE;
        mEnsureWithinSafeZone = false;
        gameObject.SetActive(false);
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    public override void fullyInit()
    {
        // Runs once only; sync calls this on every pass, so without the flag the corners would be
        // scaled again on every call.
        if (mHasFullyInit == true)
            return;
        mHasFullyInit = true;
       
        mPositionAnchorX = 0f;
        mPositionAnchorY = 0f;
        mOriginalLocalScale = this.transform.localScale;
        windowPosition_Set();

        // The first four children must carry Image components, in the order the position overrides
        // below rely on.
        mImage_Corner = new Image[MAX_CORNERS];
        for (int i = 0; i < MAX_CORNERS; i++) {
			mImage_Corner[i] = this.transform.GetChild(i).GetComponent<Image>();
            mImage_Corner[i].transform.localScale = new Vector2(mImage_Corner[i].transform.localScale.x * cGameSettings.GUI_CORNERS_BLOOD_BASESCALE_X, mImage_Corner[i].transform.localScale.y * cGameSettings.GUI_CORNERS_BLOOD_BASESCALE_Y);
        }

        // Children 0 and 2 sit just left of the screen edge and 1 and 3 at the screen width; 2 and
        // 3 are also moved to y zero.
        mImage_Corner[0].transform.position = new Vector2(POSITION_OVERRIDE_X, mImage_Corner[0].transform.position.y);
        mImage_Corner[1].transform.position = new Vector2(cUtil.screen_GetW(), mImage_Corner[1].transform.position.y);
        mImage_Corner[2].transform.position = new Vector2(POSITION_OVERRIDE_X, 0f);
        mImage_Corner[3].transform.position = new Vector2(cUtil.screen_GetW(), 0f);


        buttons_RecalcAllPixelSizes();
    }

    void OnDestroy()
    {
        if (mSpecificClassInstance == this)
            mSpecificClassInstance = null;
    }

    public static void STATICrequest(float multIn = 1f)
    {
        if (mSpecificClassInstance != null)
            mSpecificClassInstance.request(multIn);
    }

    public void request(float multIn = 1f)
    {
        // The product is clamped to 0..1; for example, a max alpha of 0.8 times a combined
        // multiplier of 1.5 gives 1.2, which becomes 1.
        mPercChanger_Alpha.setTarget(Mathf.Clamp((cGameSettings.GUI_CORNERS_BLOOD_MAXALPHA * (cGameSettings.GUI_CORNERS_BLOOD_REQUESTMULT * multIn)), 0f, 1f));
        // Restores the fade-in speed in case a fade-out was in progress.
        mPercChanger_Alpha.mSpeed = cGameSettings.GUI_CORNERS_BLOOD_FADESPEED_IN;
        setActive(true, true);
        sync();
    }

    public override void onActivated()
    {
        sync();
    }

    public override void onDeactivated()
    {

    }

    public void sync()
    {
        // Skipped while inactive, so the image colours only change while the window is shown.
        if (mIsActive == false)
            return;

        fullyInit();

        mBaseColor.a = mPercChanger_Alpha.mCurrent;
        for (int i = 0; i < MAX_CORNERS; i++) {
            mImage_Corner[i].color = mBaseColor;
        }
    }

    public override bool button_HandleClick(cGUIButton bIn, cClickInfo clickInfoIn)
    {
        return false;
    }

    public void Update()
    {
        base.Update();

        bool moved = mPercChanger_Alpha.updateLinear(Time.deltaTime);
        if (moved == true) {
            sync();
        } else {
            // The fader has reached its target: a non-zero target means the fade-in is done, so
            // fade to zero at the fade-out speed; a zero target means it has fully faded, so
            // deactivate.
            if (mPercChanger_Alpha.mTarget > 0f) {
                mPercChanger_Alpha.setTarget(0f);
                mPercChanger_Alpha.mSpeed = cGameSettings.GUI_CORNERS_BLOOD_FADESPEED_OUT;
            } else {
                setActive(false, true);
            }
        }
    }
}
