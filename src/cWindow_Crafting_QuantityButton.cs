/*
 * Pairs a crafting window button, built from a UI image transform, with the quantity change it
 * stands for.
 */
using UnityEngine;
using TMPro;

using UnityEngine.SceneManagement;

using UnityEngine.UI;


public class cWindow_Crafting_QuantityButton
    {
    public cGUIButton mButton;
    public int mQuantityMod;

    public cWindow_Crafting_QuantityButton(cWindow w, Transform t, int quan)
        {
        mButton = w.button_CreateFromUIImageTransform(t, null, cWindow.BUTTONTYPE_EXTERNAL, cWindow.AUDIOTYPE_NORMALCLICK);
        mQuantityMod = quan;
        }

    public void setEnabled(bool valIn)
        {
        // Disabled buttons are shown greyed out and enabled ones white.
        mButton.setClickEnabled(valIn, valIn ? Color.white : cColor.mUnityColor_GUI_GreyedOut, false);
        }

    public void setActive(bool valIn)
        {
        mButton.setActive(valIn);
        }
    } 
