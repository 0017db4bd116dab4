/*
 * Works as an on-screen joystick that turns a touch into mAxisVector, a direction of length at
 * most 1, and moves the inner ring to match. setCurrentTouch assigns or releases the touch, and
 * updateManual_ keeps re-reading a held touch's position each frame. With floating thumbsticks the
 * pad jumps to a new touch and hides on release; a short window after release stops a quick
 * re-touch from moving it.
 */
using UnityEngine;
using UnityEngine.UI;

//helper class to interface thumbpad- virtual joystick input
public class cGUIButton_Thumbpad : cGUIButton
{
    //=== VARIABLES

    //axis vector
    public Vector2 mAxisVector;

    //build
    private Image mImage_OuterRing;
    public Image mImage_InnerRing;

    //extern
    private float mRadius = 1;


    //=== CONSTRUCTORS

    //constructor
    public cGUIButton_Thumbpad(cWindow parentWindowIn, GameObject gameObjectIn) :
        base(parentWindowIn, gameObjectIn)
    {

        //find images
        mImage_OuterRing = mGameObject.GetComponent<Image>();

        mImage_InnerRing = mGameObject.transform.GetChild(0).GetComponent<Image>();
        // The radius is taken from the inner ring's starting x offset in the prefab, before the
        // ring is re-centred below.
        mRadius = mImage_InnerRing.transform.localPosition.x;

        //reset position
        mImage_InnerRing.transform.localPosition = Vector3.zero;
    }

    //=== FUNCTIONS

    //touches
    public cTouch mCurrentTouch;
    public Vector2 mJUSTUNASSIGNEDat;
    private float mTimeSinceUnassigned_ForDoubleClick;
    public void setCurrentTouch(cTouch touchIn)
    {

        //ignore touches while windows are open
        if(touchIn != null)
        {
            // While any window is open, a touch is treated exactly like a release.
            if(cGUIManager.mWindowContainer_AreAnyCriticalWindowsOpen || cGUIManager.mWindowContainer_AreAnyNonCriticalWindowsOpen)
            {
                touchIn = null;
            }
        }

        //assign touch
        if(touchIn != null)
        {

            // In floating mode the pad jumps to the touch, unless the touch is within 0.5 pixels
            // of the last tracked position or the double-tap window is still running.
            if(cGameSettings.INPUT_TOUCH_FLOATINGTHUMBSTICKS)
            {
                //move only if not near the just-unassigned position and the double-tap window has passed
                if (!((touchIn.mPosition_UnityScreenPixels - mJUSTUNASSIGNEDat).magnitude < 0.5f || mTimeSinceUnassigned_ForDoubleClick > 0))
                {
                    mGameObject.transform.position = new Vector3(touchIn.mPosition_UnityScreenPixels.x, touchIn.mPosition_UnityScreenPixels.y, 0);
                    mImage_InnerRing.transform.localPosition = Vector2.zero;
                }

            }

            setValueFromNewScreenPosition(touchIn.mPosition_UnityScreenPixels);
            setActive(true);
        }
        else
        {
            if(mCurrentTouch != null)
            {
                // Releasing a held touch starts a 0.1 second window during which a new touch does
                // not move the pad.
                mTimeSinceUnassigned_ForDoubleClick = 0.1f;
            }

            mImage_InnerRing.transform.localPosition = Vector3.zero;
            if (cGameSettings.INPUT_TOUCH_FLOATINGTHUMBSTICKS)
            {
                setActive(false);
            }
            
        }
        // Stored after the checks above, so the release branch can still tell whether a touch was
        // held before this call.
        mCurrentTouch = touchIn;
    }
    public void setValueFromNewScreenPosition(Vector3 positionIn)
    {
        //#1 set axis
        mJUSTUNASSIGNEDat = positionIn;
        // Example: with mRadius 40, an offset that scales to 20 gives an axis of length 0.5, and
        // one that scales past 40 is normalised to length 1.
        mAxisVector = (positionIn - mGameObject.transform.position);
        mAxisVector /= (cGameSettings.GUI_SUBSCALE * cGameSettings.GUI_SCREENSIZESCALE_1OVER);
        mAxisVector *= 1.5f; //why is this here IDK

        // Clamps the axis to unit length, so the inner ring never leaves the outer ring.
        if (mAxisVector.magnitude >= mRadius)
        {
            mAxisVector.Normalize();
        }
        else
        {
            mAxisVector /= mRadius;
        }

        //#2 - set offset
        mImage_InnerRing.transform.localPosition = mAxisVector * mRadius;
    }

    //=== extern system
    //--- updateManual
    public override void updateManual_()
    {

        //default behaviour
        base.updateManual_();

        //need regular update to update axis
        if(mCurrentTouch != null)
        {
            setValueFromNewScreenPosition(mCurrentTouch.mPosition_UnityScreenPixels);
        }
        else
        {
            if(mTimeSinceUnassigned_ForDoubleClick > 0)
            {
                // The double-tap window counts down only while no touch is held.
                mTimeSinceUnassigned_ForDoubleClick -= Time.deltaTime;
            }
        }


    }
}
