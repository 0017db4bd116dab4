/*
 * Drives an on-screen icon for an assigned joypad. setActive links or unlinks a device and fades
 * the icon in or out, or toggles the GameObject when no fader is set. setTargetPositionX moves the
 * icon horizontally, either instantly or as a linear slide stepped in Update. Two animator states
 * show idle or a one-shot refusal that is followed by idle. The animation helper exists only when
 * an Animator is assigned, so without one the animation methods do nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class cGUIModule_JoypadAssignIcon : MonoBehaviour
{
    private const string UNITYANIMNAME_IDLE = "joypadAssign_Idle";
    private const string UNITYANIMNAME_CANNOT = "joypadAssign_Cannot";
    public Image mImage_ColourGlow = null;
    public Animator mAnimator = null;
    public float mMovementSpeed = 2000f;
    private cPercChanger mPercChanger_MovementX = new cPercChanger(0f, 2000f, 0f);
    [NonSerialized]
    public int mIndex;
    public cGUIModule_CanvasGroupFader mCanvasFader = null;
    private cUnityAnimationHelper mUnityAnimHelper = null;
    [System.NonSerialized]
    public cJoypadDevice mLinkedJoypadDevice = null;
    [System.NonSerialized]
    public bool mIsActive = false;
    private void Awake()
    {
        if (mAnimator) { mUnityAnimHelper = new cUnityAnimationHelper(mAnimator); }
        // Applies the speed set on the component to the slide that Update steps.
        mPercChanger_MovementX.mSpeed = mMovementSpeed;
    }
    public void setActive(cJoypadDevice jp, bool immediately)
    {
        mLinkedJoypadDevice = jp;
        mIsActive = jp != null;
        if (mCanvasFader)
        {
            if(jp != null)
            {
                mCanvasFader.requestVisible(immediately, 1.5f, 0f);
            }
            else
            {
                mCanvasFader.requestHidden(immediately, 1.5f);
            }
        }
        else
        {
            gameObject.SetActive(jp != null);
        }

    }
    public void setTargetPositionX(float xIn, bool immediately)
    {
        mPercChanger_MovementX.setTarget(xIn);
        if (immediately)
        {
            // Setting both the current and target values leaves Update nothing to animate, so the
            // icon jumps straight to xIn.
            mPercChanger_MovementX.setCurrent(xIn);
            transform.position = new Vector2(xIn, transform.position.y);
        }
    }
    public void setTargetColor(Color col)
    {
        if (mImage_ColourGlow)
        {
            mImage_ColourGlow.color = col;
        }
    }
    private void animation_FinishedAnimation(int eventIndexIn = 0)
    {
        mUnityAnimHelper.handleFinished();
    }
    public void setAnim_Idle()
    {
        if (mUnityAnimHelper != null) { mUnityAnimHelper.play(UNITYANIMNAME_IDLE, true); }
    }
    public void setAnim_Cannot()
    {
        if (mUnityAnimHelper != null)
        {
            mUnityAnimHelper.play(UNITYANIMNAME_CANNOT, false);
            // The idle state is queued to follow the refusal clip.
            mUnityAnimHelper.queue(UNITYANIMNAME_IDLE);
        }
    }
    public void Update()
    {
        if(mPercChanger_MovementX.updateLinear(Time.deltaTime))
        {
            // Writes the world position, not the local one, and keeps the current y.
            transform.position = new Vector2(mPercChanger_MovementX.mCurrent, transform.position.y);
        }
    }

}
