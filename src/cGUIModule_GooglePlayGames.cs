/*
 * Shows a panel with two buttons, a text and a fader. setActive switches the main button's clicks
 * and joypad navigation and shows or hides the panel, either at once or through the fader, while
 * the cloud-save button's input is left as it is.
 */
using UnityEngine;

public class cGUIModule_GooglePlayGames : MonoBehaviour
{
    public cGUIModule_CanvasGroupFader mCanvasFader;
    public TMPro.TextMeshProUGUI mText;

    public cGUIButton mButton;
    public Transform mT_Button;

    public cGUIButton mButton_CloudSave;
    public Transform mT_Button_CloudSave;

    [System.NonSerialized]
    public bool mIsActive;

    /// <summary>
    /// Must run before setActive for the main button's input to be switched; before that, only
    /// visibility changes.
    /// </summary>
    public void fullyInit(cWindow parentWindowIn)
    {
        mButton = parentWindowIn.button_CreateFromUIImageTransform(mT_Button);
        mButton_CloudSave = parentWindowIn.button_CreateFromUIImageTransform(mT_Button_CloudSave);
    }

    public void setActive(bool valIn, bool immediately )
    {
        mIsActive = valIn;

        if ( mButton != null)
        {
            mButton.setClickEnabled(valIn);
            if( mButton.mExtension_Joypad != null )
            {
                mButton.mExtension_Joypad.mGUINavEnabled = valIn;
            }
        }

        if (immediately)
        {
            // The immediate path toggles the GameObject and sets the fader to the matching alpha at
            // once, so a panel faded out earlier becomes visible again.
            gameObject.SetActive(valIn);
            mCanvasFader.requestFromBool(valIn, true);
        }
        else
        {
            // The object is activated before fading in. Fading out leaves it active at alpha 0,
            // and the immediate path restores it later.
            if (valIn)
            {
                gameObject.SetActive(valIn);
                mCanvasFader.setTarget(1f);
            }
            else
            {
                mCanvasFader.setTarget(0f);
            }
        }
    }

    public void sync()
    {

    }
}
