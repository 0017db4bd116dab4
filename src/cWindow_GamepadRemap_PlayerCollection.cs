/*
 * Holds one player's gamepad remap state as plain public fields with no behaviour. It pairs a
 * controller-family flag with an array of remap entries and one cWindow_GamepadRemap_Sub reference
 * per physical input. Every field starts as null or false, so callers must assign them before use.
 */
using UnityEngine;

public class cWindow_GamepadRemap_PlayerCollection
{
 #pragma warning disable 0414

    public bool mPC_IsPS4 = false; //false = xbox one.

#pragma warning restore 0414

    /// <summary>
    /// The array starts as null, so code that reads it must assign it first or check for null,
    /// because indexing a null array throws.
    /// </summary>
    public cWindow_GamepadRemap_Sub[] mGamepadButtonData = null;


#pragma warning disable 0414

    /// <summary>
    /// There are eighteen highlight fields, one for each input, covering A, B, X, Y, Start, Select,
    /// L1, L2, R1, R2 and the four d-pad directions.
    /// </summary>
    public cWindow_GamepadRemap_Sub mHighlight_A_GRS = null;
        public cWindow_GamepadRemap_Sub mHighlight_B_GRS = null;
        public cWindow_GamepadRemap_Sub mHighlight_X_GRS = null;
        public cWindow_GamepadRemap_Sub mHighlight_Y_GRS = null;
        public cWindow_GamepadRemap_Sub mHighlight_Start_GRS = null;
        public cWindow_GamepadRemap_Sub mHighlight_Select_GRS = null;
        public cWindow_GamepadRemap_Sub mHighlight_L1_GRS = null;
        public cWindow_GamepadRemap_Sub mHighlight_L2_GRS = null;
        public cWindow_GamepadRemap_Sub mHighlight_R1_GRS = null;
        public cWindow_GamepadRemap_Sub mHighlight_R2_GRS = null;
        public cWindow_GamepadRemap_Sub mHighlight_DPadU_GRS = null;
        public cWindow_GamepadRemap_Sub mHighlight_DPadD_GRS = null;
        public cWindow_GamepadRemap_Sub mHighlight_DPadL_GRS = null;
        public cWindow_GamepadRemap_Sub mHighlight_DPadR_GRS = null;
        /// <summary>
        /// Each stick is split into separate horizontal and vertical entries, so there are two
        /// fields per stick rather than one.
        /// </summary>
        public cWindow_GamepadRemap_Sub mHighlight_StickL_H_GRS = null;
        public cWindow_GamepadRemap_Sub mHighlight_StickL_V_GRS = null;
        public cWindow_GamepadRemap_Sub mHighlight_StickR_H_GRS = null;
        public cWindow_GamepadRemap_Sub mHighlight_StickR_V_GRS = null;

    #pragma warning restore 0414
}
