/*
 * A two-state switch button built on cGUIButton. The constructor finds a child named "switch" and
 * takes its authored X as the left position and the mirror of that X as the right position.
 * Optional left and right label images come from override transforms or from children named "left"
 * and "right". Each setter slides the switch to one side and tints that side's image white and the
 * other side's image grey.
 */
using UnityEngine;

public class cGUIButton_Toggle : cGUIButton
{
    private UnityEngine.UI.Image mImage_Switch;
    
    private UnityEngine.UI.Image mImage_Left;
    private UnityEngine.UI.Image mImage_Right;

    private float mSwitchPosition_LeftX;
    private float mSwitchPosition_RightX;
    public cGUIButton_Toggle(cWindow parentWindowIn, GameObject gameObjectIn,
        Transform transformLeftOverride = null, Transform transformRightOverride = null) : base(parentWindowIn, gameObjectIn)
    {
        // The switch child must exist. Its authored X mirrored about zero gives the two stops: an
        // authored X of -20 gives left -20 and right 20.
        Transform t = mGameObject.transform.Find("switch");
        mImage_Switch = t.GetComponent<UnityEngine.UI.Image>();
        mSwitchPosition_LeftX = t.localPosition.x;
        mSwitchPosition_RightX = -mSwitchPosition_LeftX;


        // An override takes precedence over the child lookup. With neither, the image stays null
        // and both setters skip that side.
        if (transformLeftOverride)
        {
            mImage_Left = transformLeftOverride.GetComponent<UnityEngine.UI.Image>();
        }
        else
        {
            Transform t2 = mGameObject.transform.Find("left");
            if (t2)
            {
                mImage_Left = t2.GetComponent<UnityEngine.UI.Image>();
            }
        }
        if (transformRightOverride)
        {
            mImage_Right = transformRightOverride.GetComponent<UnityEngine.UI.Image>();
        }
        else
        {
            Transform t3 = mGameObject.transform.Find("right");
            if (t3)
            {
                mImage_Right = t3.GetComponent<UnityEngine.UI.Image>();
            }
        }
    }

    public void set_LeftIsTrue(bool valIn)
    {
        // Y is kept and only X moves. Because of the mirrored logic, set_RightIsTrue(x) produces
        // exactly the same state as set_LeftIsTrue(!x).
        mImage_Switch.transform.localPosition = new Vector2(valIn ? mSwitchPosition_LeftX : mSwitchPosition_RightX, mImage_Switch.transform.localPosition.y);

        if (mImage_Left)
        {
            mImage_Left.color = valIn ? Color.white : Color.grey;

            // Only direct children carrying an Image are tinted, each to match its parent's new
            // colour. Deeper descendants keep their colours.
            foreach(Transform tChild in mImage_Left.transform)
            {
                if (tChild.GetComponent<UnityEngine.UI.Image>() != null)
                {
                    tChild.GetComponent<UnityEngine.UI.Image>().color = mImage_Left.color;
                }
            }
        }
        if (mImage_Right)
        {
            mImage_Right.color = valIn ? Color.grey : Color.white;
            foreach (Transform tChild in mImage_Right.transform)
            {
                if (tChild.GetComponent<UnityEngine.UI.Image>() != null)
                {
                    tChild.GetComponent<UnityEngine.UI.Image>().color = mImage_Right.color;
                }
            }
        }
    }
    public void set_RightIsTrue(bool valIn)
    {
        mImage_Switch.transform.localPosition = new Vector2(valIn ? mSwitchPosition_RightX : mSwitchPosition_LeftX, mImage_Switch.transform.localPosition.y);

        if (mImage_Left)
        {
            mImage_Left.color = valIn ? Color.grey : Color.white;

            foreach (Transform tChild in mImage_Left.transform)
            {
                if (tChild.GetComponent<UnityEngine.UI.Image>() != null)
                {
                    tChild.GetComponent<UnityEngine.UI.Image>().color = mImage_Left.color;
                }
            }
        }
        if (mImage_Right)
        {
            mImage_Right.color = valIn ? Color.white : Color.grey;
            foreach (Transform tChild in mImage_Right.transform)
            {
                if (tChild.GetComponent<UnityEngine.UI.Image>() != null)
                {
                    tChild.GetComponent<UnityEngine.UI.Image>().color = mImage_Right.color;
                }
            }
        }
    }
}
