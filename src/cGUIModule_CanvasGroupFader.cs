/*
 * Drives a CanvasGroup's alpha toward a target value through a cPercChanger, with an optional
 * delay before movement starts. Request methods set the speed, current value and target, and some
 * of them write the alpha at once. Update then advances the value linearly each frame after the
 * delay and writes alpha only when updateLinear returns true. fullyInit runs once, fetches the
 * CanvasGroup and is called by every request, so requests work even before Awake. mZeroValue lets
 * the hidden state stay partly visible.
 */
using UnityEngine;

public class cGUIModule_CanvasGroupFader : MonoBehaviour
{
    private CanvasGroup mCanvasGroup = null;

    public cPercChanger mPercChanger_PageOpacity = new cPercChanger(1f, cGameSettings.GUI_CANVASFADER_DEFAULT_SPEED, 0f);

    public bool mAutomaticallyRequestFadeOnInit;
    /// <summary>
    /// Seconds that Update counts down before any fade progress resumes.
    /// </summary>
    private float mDelayTime;

    /// <summary>
    /// Guards fullyInit so the CanvasGroup lookup and the automatic fade happen only once.
    /// </summary>
    public bool mHasFullyInit = false;

    //Different module usages ahve different automated 0 values so they can be seperate.
    private float mZeroValue;

    //check previous for From_Bool
    bool mPrevious_HasBeenSet = false;
    /// <summary>
    /// Together with mPrevious_HasBeenSet, this remembers the last value applied by
    /// requestFromBool_CheckPrevious.
    /// </summary>
    bool mPrevious_Value = false;

    public void Awake()
    {
        fullyInit();
    }
    public void fullyInit()
    {
        if (mHasFullyInit)
        {
            return;
        }
        mHasFullyInit = true;
        mCanvasGroup = GetComponent<CanvasGroup>();

        if (mAutomaticallyRequestFadeOnInit)
        {
            requestFade();
        }
    }

    /// <summary>
    /// On the first activation Awake already requested the fade, so it is requested again here;
    /// each request resets to the same start state, so the repeat is harmless, and later re-enables
    /// replay it.
    /// </summary>
    public void OnEnable()
    {
        if (mAutomaticallyRequestFadeOnInit)
        {
            requestFade();
        }
    }

    /// <summary>
    /// Restarts from alpha 0.1 toward 1 at default speed and clears any pending delay.
    /// </summary>
    public void requestFade()
    {
        fullyInit();
        mPercChanger_PageOpacity.mSpeed = cGameSettings.GUI_CANVASFADER_DEFAULT_SPEED;

        mPercChanger_PageOpacity.setCurrentAndTarget(0.1f, 1);
        mCanvasGroup.alpha = mPercChanger_PageOpacity.mCurrent;
        mDelayTime = 0;
    }
    /// <summary>
    /// Writes startValIn to the alpha now; Update holds it there until the delay has run out, then
    /// fades to 1.
    /// </summary>
    public void requestFade(float startValIn, float delayTimeBeforeShowing)
    {
        fullyInit();
        mPercChanger_PageOpacity.mSpeed = cGameSettings.GUI_CANVASFADER_DEFAULT_SPEED;

        mPercChanger_PageOpacity.setCurrentAndTarget(startValIn, 1);
        mCanvasGroup.alpha = mPercChanger_PageOpacity.mCurrent;
        mDelayTime = delayTimeBeforeShowing;
    }
    /// <summary>
    /// Fades from startValIn to fully transparent; speedMult 2 doubles the default speed.
    /// </summary>
    public void requestFadeOutToInvisible(float startValIn = 1, float speedMult = 1)
    {
        fullyInit();
        mPercChanger_PageOpacity.mSpeed = cGameSettings.GUI_CANVASFADER_DEFAULT_SPEED * speedMult;
        mPercChanger_PageOpacity.setCurrentAndTarget(startValIn, 0);
        mCanvasGroup.alpha = mPercChanger_PageOpacity.mCurrent;
        mDelayTime = 0;
    }

    /// <summary>
    /// Changes only the target and speed; the current alpha and any pending delay are left as they
    /// are.
    /// </summary>
    public void setTarget(float targetIn, float speedMult = 1)
    {
        fullyInit();
        mPercChanger_PageOpacity.mSpeed = cGameSettings.GUI_CANVASFADER_DEFAULT_SPEED * speedMult;
        mPercChanger_PageOpacity.setTarget(targetIn);
    }

    /// <summary>
    /// mZeroValue must be stored first, because requestHidden reads it. The visible path passes no
    /// delay, so it also clears any pending one.
    /// </summary>
    public void requestFromBool(bool valIn, bool immediately, float speedMult = 1f, float zeroValue = 0)
    {
        fullyInit();

        mZeroValue = zeroValue;

        if (valIn)
        {
            requestVisible(immediately, speedMult);
        }
        else
        {
            requestHidden(immediately, speedMult);
        }
    }

    //perhaps unsafe for multiple users! if enable multiple times before before update is called, messes things up?
    public void requestFromBool_CheckPrevious(bool valIn, bool immediately, float speedMult = 1f, float zeroValue = 0)
    {
        fullyInit();

        // The first call always applies; after that, a repeat of the last value is ignored so an
        // in-progress fade is not restarted.
        if (mPrevious_HasBeenSet && valIn == mPrevious_Value)
        {

        }
        else
        {
            mZeroValue = zeroValue;

            if (valIn)
            {
                requestVisible(immediately, speedMult);
            }
            else
            {
                requestHidden(immediately, speedMult);
            }

            mPrevious_HasBeenSet = true;
            mPrevious_Value = valIn;
        }
    }

    /// <summary>
    /// The hidden target is whatever mZeroValue was last set to by a FromBool call, which is 0
    /// unless a caller passed another value.
    /// </summary>
    public void requestHidden(bool immediately, float speedMult = 1)
    {
        fullyInit();
        // Immediately sets current and target to the same value, so Update has nothing left to
        // move.
        if (immediately)
        {            
            mPercChanger_PageOpacity.mSpeed = cGameSettings.GUI_CANVASFADER_DEFAULT_SPEED * speedMult;
            mPercChanger_PageOpacity.setCurrentAndTarget_AsSame(mZeroValue);
            mCanvasGroup.alpha = mPercChanger_PageOpacity.mCurrent;
        }
        else
        {
            mPercChanger_PageOpacity.mSpeed = cGameSettings.GUI_CANVASFADER_DEFAULT_SPEED * speedMult;
            mPercChanger_PageOpacity.setTarget(mZeroValue);
        }
    }
    public void requestVisible(bool immediately, float speedMult = 1, float onlyAfterADelay = 0)
    {
        fullyInit();
        if (immediately)
        {
            // This instant path uses the default speed and does not apply speedMult.
            mPercChanger_PageOpacity.mSpeed = cGameSettings.GUI_CANVASFADER_DEFAULT_SPEED;
            mPercChanger_PageOpacity.setCurrentAndTarget_AsSame(1);
            mCanvasGroup.alpha = mPercChanger_PageOpacity.mCurrent;
            mDelayTime = onlyAfterADelay;
        }
        else
        {
            mPercChanger_PageOpacity.mSpeed = cGameSettings.GUI_CANVASFADER_DEFAULT_SPEED * speedMult;
            mPercChanger_PageOpacity.setTarget(1);
            mDelayTime = onlyAfterADelay;
        }
    }

    /// <summary>
    /// The frame in which the delay crosses zero still returns, so movement starts on the following
    /// frame.
    /// </summary>
    public void Update()
    {
        if (mDelayTime > 0)
        {
            mDelayTime -= Time.deltaTime;
            return;
        }
        if (mCanvasGroup)
        {
            if (mPercChanger_PageOpacity.updateLinear(Time.deltaTime))
            {
                mCanvasGroup.alpha = mPercChanger_PageOpacity.mCurrent;
            }
        }
    }
}
