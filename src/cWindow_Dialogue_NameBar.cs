/*
 * Fades a dialogue speaker's name text in and out by driving a canvas group's alpha from a linear
 * percent changer. The owner calls update each frame, and setActive chooses the fade target and
 * speed. A separate state, set through setState, lets canSetActiveFromSpineEvent report whether
 * the bar is waiting for a Spine event.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class cWindow_Dialogue_NameBar
{
    public const int STATE_HIDING_OR_HIDDEN = 0;
    public const int STATE_WAITINGFORSPINEEVENT = 3;

    public const float CURRENTNAME_FADESPEED_SHOW = 1.5f;
    /// <summary>
    /// Hiding runs five times as fast as showing: 7.5 against 1.5.
    /// </summary>
    public const float CURRENTNAME_FADESPEED_HIDE = 7.5f;

    public int mState;
    public TextMeshProUGUI mText;
    public CanvasGroup mCanvasGroup;

    public cPercChanger mAlphaPercChanger = new cPercChanger(0, CURRENTNAME_FADESPEED_SHOW, 0);

    public void setState(int stateIn)
    {
        mState = stateIn;
    }

    public bool canSetActiveFromSpineEvent()
    {
        return mState == STATE_WAITINGFORSPINEEVENT;
    }

    public void setActive(bool isActive, bool forceSkipToEnd = false)
    {
        if (mText == null)
            return;

        if (isActive)
        {
            // Both branches reset the state to STATE_HIDING_OR_HIDDEN, so any show or hide call
            // drops a pending wait for a Spine event.
            mState = STATE_HIDING_OR_HIDDEN;
            mText.gameObject.SetActive(true);
            mAlphaPercChanger.setTarget(1);
            mAlphaPercChanger.mSpeed = CURRENTNAME_FADESPEED_SHOW;
        }
        else
        {
            mState = STATE_HIDING_OR_HIDDEN;

            if (forceSkipToEnd)
            {
                // Skipping to the end disables the text and sets the alpha to 0 at once; the
                // canvas group itself is only written by update.
                mText.gameObject.SetActive(false);
                mAlphaPercChanger.setCurrentAndTarget_AsSame(0);
                mAlphaPercChanger.mSpeed = CURRENTNAME_FADESPEED_HIDE;
            }
            else
            {
                mAlphaPercChanger.setTarget(0);
                mAlphaPercChanger.mSpeed = CURRENTNAME_FADESPEED_HIDE;
            }
        }
    }

    public void update()
    {
        if (mText)
        {
            // The canvas group's alpha is written only when updateLinear returns true.
            if (mAlphaPercChanger.updateLinear(Time.deltaTime))
                mCanvasGroup.alpha = mAlphaPercChanger.mCurrent;
        }
    }
}
