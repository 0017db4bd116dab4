/*
 * Manages one group of hotbar slot buttons inside a parent hotbar window. init registers each
 * child of the slot container as an inventory-slot button in the parent's shared slot array, and
 * advances the caller's index so that consecutive containers fill adjacent ranges. setActive marks
 * the group as focused or unfocused: on joypad it sets a target scale, and it toggles the opposite
 * group, this group's icons and each slot's console icon. updateScale must then run each frame to
 * apply that scale, and setAllVisible shows or hides the whole group.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class cGUIModule_HotbarSubContainer : MonoBehaviour
{
    private cWindow_Hotbar mParent = null;
    private float mDirectionMult = 0f;
    private float mSlotContainer_OriginalOffset = 0f;
    private cGUIModule_HotbarSubContainer mContainerOpposite = null;

    [NonSerialized]
    public int mButtonSlotStartIndex = 0;
    private int mButtonSlotTotal = 0;
    public Transform mTransform_SlotContainer = null;
    public cGUIModule_CanvasGroupFader mCanvasFader = null;
    private bool mIsJoypad = false;

    private cPercChanger mPercChanger_Scale = new cPercChanger(1f, 6f, 0.07f);
    public Image mButtonIcon = null;
    public Image mButtonIcon_Extra = null;

    // Core Methods
    public void init(cWindow_Hotbar parentIn, bool isJoypadIn, ref int buttonSlotStartIndex, int totalSlotsIn, cGUIModule_HotbarSubContainer oppositeContainerIn = null)
    {
        mParent = parentIn;
        mIsJoypad = isJoypadIn;
        mButtonSlotStartIndex = buttonSlotStartIndex;
        mButtonSlotTotal = totalSlotsIn;
        mContainerOpposite = oppositeContainerIn;
        RectTransform rTm_SlotContainer = mTransform_SlotContainer.GetComponent<RectTransform>();
        // Captures the container's starting x, which updateScale scales against, so init must run
        // before updateScale.
        mSlotContainer_OriginalOffset = rTm_SlotContainer.localPosition.x;
        for (int i = 0; i < totalSlotsIn; i += 1)
        {
            // Expects the container to have at least totalSlotsIn children and the parent's slot
            // array to cover the whole index range.
            mParent.mButton_Slot[buttonSlotStartIndex] = mParent.button_CreateFromUIImageTransform_AsInvSlot(mTransform_SlotContainer.GetChild(i), null, cWindow.AUDIOTYPE_NORMALCLICK);
            // buttonSlotStartIndex is passed by ref, so after the loop the caller's index points
            // just past this group, ready for the next container.
            buttonSlotStartIndex += 1;
        }
    }
    public void setAllVisible(bool valIn, bool forceDoGameObject = false)
    {
        // forceDoGameObject bypasses the fade-only path so that the GameObject and icons are
        // switched directly, while the fader target is still kept in step.
        if (mCanvasFader && !forceDoGameObject)
        {
            mCanvasFader.setTarget(valIn ? 1f : 0f, 1f);
        }
        else
        {
            gameObject.SetActive(valIn);
            if(mButtonIcon) { mButtonIcon.enabled = valIn; }
            if(mButtonIcon_Extra) { mButtonIcon_Extra.enabled = valIn; }
            if (mCanvasFader) { mCanvasFader.setTarget(valIn ? 1f : 0f, 1f); }
        }
    }
    public void setActive(bool valIn)
    {
        // A group that is inactive in the hierarchy ignores focus changes entirely, so even the
        // opposite group's visibility is left as it was.
        if (!gameObject.activeInHierarchy) { return; }
        if (mIsJoypad)
        {
            if (valIn)
            {
                // The focused scale is 1.0, or 1.2 in two-player mode. The unfocused scale is
                // 0.62.
                mPercChanger_Scale.setTarget(1.0f * (cPlayer.m2PlayerModeActive ? 1.2f : 1f));
            }
            else
            {
                mPercChanger_Scale.setTarget(0.62f);
            }
        }
        // Focusing this group hides the opposite group, and unfocusing it shows that group again.
        if (mContainerOpposite != null) { mContainerOpposite.setAllVisible(!valIn); }
        if (mButtonIcon) { mButtonIcon.gameObject.SetActive(!valIn); }
        if (mButtonIcon_Extra) { mButtonIcon_Extra.gameObject.SetActive(!valIn); }
        for (int i = mButtonSlotStartIndex; i < (mButtonSlotStartIndex + mButtonSlotTotal); i += 1)
        {
            if (mParent.mButton_Slot[i].mImage_ConsoleIcon)
            {
                mParent.mButton_Slot[i].mImage_ConsoleIcon.gameObject.SetActive(valIn);
            }
        }
    }
    public void updateScale(float deltaTime)
    {
        if (!gameObject.activeInHierarchy) { return; }
        // The transforms are rewritten only when updateDampening returns true.
        if (mPercChanger_Scale.updateDampening())
        {
            mTransform_SlotContainer.localScale = new Vector2(mPercChanger_Scale.mCurrent, mPercChanger_Scale.mCurrent);
            // x = offset × (1 − (scale − 0.5) × 2). At scale 0.5 this is the original offset, at
            // 0.62 it is 0.76 × offset, at 1 it is 0, and at 1.2 it is −0.4 × offset.
            mTransform_SlotContainer.localPosition = new Vector2(mSlotContainer_OriginalOffset * (1f - ((mPercChanger_Scale.mCurrent - 0.5f) * 2f)), mTransform_SlotContainer.localPosition.y);
        }
    }
}
