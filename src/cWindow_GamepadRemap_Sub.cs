/*
 * Holds one control's mapping record, plus the per-player collection used by the gamepad remap
 * window. A record stores whether its control is empty, a key index, or an axis name with a
 * direction, along with the highlight image and label shown while it is being assigned. A
 * collection exposes the same records twice: through named fields for direct use, and through an
 * array that fixes prompt and save order.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class cWindow_GamepadRemap_Sub
{
    public UnityEngine.UI.Image mHighlight;
    public string mName = "";
    /// <summary>
    /// When true, manual detection skips key buttons for this control; only the stick records are
    /// created with it set.
    /// </summary>
    public bool mOnlyAllowAxis;
    public bool mResolvedIsEmpty;
    public bool mResolvedIsKeyButton;
    public int mResolvedButtonIndex;
    public string mResolvedAxisName = "";
    public bool mResolvedAxis_IsPositive;


    /// <summary>
    /// The ref parameter receives the new record, so the caller's named field and the array entry
    /// built from this call are the same object.
    /// </summary>
    public cWindow_GamepadRemap_Sub(UnityEngine.UI.Image highlightIn,string nameIn, ref cWindow_GamepadRemap_Sub refIn, bool onlyAllowAxis = false)
    {
        this.mName = nameIn;
        this.mHighlight = highlightIn;
        refIn = this;
        this.mOnlyAllowAxis = onlyAllowAxis;
    }
    /// <summary>
    /// Toggles the highlight image when one is linked; a missing image is ignored.
    /// </summary>
    public void setActive(bool valIn)
    {
        if (this.mHighlight != null)
        {
            this.mHighlight.enabled = valIn;
        }
    }
    /// <summary>
    /// Only sets the flag. The key and axis fields keep their old values, which readers ignore
    /// because they check mResolvedIsEmpty first.
    /// </summary>
    public void setAsEmpty()
    {
        this.mResolvedIsEmpty = true;
    }
    public void setAsKeyCodeIndex(int keyCodeIndexIn)
    {
        this.mResolvedIsEmpty = false;
        this.mResolvedIsKeyButton = true;
        this.mResolvedButtonIndex = keyCodeIndexIn;
    }
    /// <summary>
    /// Clears the key flag, so an axis set later replaces an earlier key assignment; the old button
    /// index is left in place.
    /// </summary>
    public void setAsAxis(string axisName, bool isPositive)
    {
        this.mResolvedIsEmpty = false;
        this.mResolvedIsKeyButton = false;
        this.mResolvedAxisName = axisName;
        this.mResolvedAxis_IsPositive = isPositive;
    }
}
public class cWindow_GamepadRemap_PlayerCollection
{

    /// <summary>
    /// Saved and loaded with the collection from file version 3 onward.
    /// </summary>
    public bool mPC_IsPS4;

    public cWindow_GamepadRemap_Sub mHighlight_A_GRS;
    public cWindow_GamepadRemap_Sub mHighlight_B_GRS;
    public cWindow_GamepadRemap_Sub mHighlight_X_GRS;
    public cWindow_GamepadRemap_Sub mHighlight_Y_GRS;
    public cWindow_GamepadRemap_Sub mHighlight_L1_GRS;
    public cWindow_GamepadRemap_Sub mHighlight_L2_GRS;
    public cWindow_GamepadRemap_Sub mHighlight_R1_GRS;
    public cWindow_GamepadRemap_Sub mHighlight_R2_GRS;
    public cWindow_GamepadRemap_Sub mHighlight_Start_GRS;
    public cWindow_GamepadRemap_Sub mHighlight_Select_GRS;
    public cWindow_GamepadRemap_Sub mHighlight_DPadU_GRS;
    public cWindow_GamepadRemap_Sub mHighlight_DPadD_GRS;
    public cWindow_GamepadRemap_Sub mHighlight_DPadL_GRS;
    public cWindow_GamepadRemap_Sub mHighlight_DPadR_GRS;
    public cWindow_GamepadRemap_Sub mHighlight_StickL_H_GRS;
    public cWindow_GamepadRemap_Sub mHighlight_StickL_V_GRS;
    public cWindow_GamepadRemap_Sub mHighlight_StickR_H_GRS;
    public cWindow_GamepadRemap_Sub mHighlight_StickR_V_GRS;

    /// <summary>
    /// The same record objects as the named fields, in prompt order and save order.
    /// </summary>
    public cWindow_GamepadRemap_Sub[] mGamepadButtonData;
}
