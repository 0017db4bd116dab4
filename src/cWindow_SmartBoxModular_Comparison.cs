/*
 * Shows a second smart box, positioned next to the main smart box, for a comparison item. The main
 * window calls ensureInCorrectPosition on each positioning pass. That call puts this box either
 * directly above the main box or beside it, on the side the hovered window asks for.
 * module_Complete sizes the backdrop to the laid-out modules and activates the box. The Use button
 * asks for the linked item to be used by the player's controlled entity.
 */
using UnityEngine;

public class cWindow_SmartBoxModular_Comparison : cWindow_SmartBoxModular
{
    public void Awake()
    {
        // Set before base.Awake so the flag already holds while the base initialization runs.
        mIsMainSmartBox = false;
        base.Awake();
    }
    private void OnDestroy()
    {
    }

    //..................................................................................
    //..................................................................................
    //..................................................................................

    public void ensureInCorrectPosition(cWindow_SmartBoxModular_Main mainWindowIn, bool shouldBePlacedAbove)
    {
        // An inactive box keeps its old position.
        if (mIsActive == false)
        {
            return;
        }

        if (shouldBePlacedAbove)
        {
            // The own height is converted to screen units because the position is set in screen
            // space, so this box sits one box-height above the main box's position.
            float tYOffset = cUtil.windowOrButtonPositionToScreen(getH());
            mRectTransform.position = new Vector2(mainWindowIn.mRectTransform.position.x,
                mainWindowIn.mRectTransform.position.y + tYOffset);
        }
        else
        {
            // Centers are one half-width of each box apart, so the edges meet; for example, main
            // half-width 150 plus this box's 120 gives 270.
            float tXOffset = mainWindowIn.getHalfW() + getHalfW();

            if (mainWindowIn.mCurrentHoverOnWindow != null)
            {
                if (mainWindowIn.mCurrentHoverOnWindow.mSmartBox_ShouldBeToTheLeft)
                {
                    // The hovered window asks for the left side, so the offset is mirrored.
                    tXOffset *= -1f;
                }
            }
            
            mRectTransform.position = new Vector2(mainWindowIn.mRectTransform.position.x + tXOffset,
                mainWindowIn.mRectTransform.position.y);
        }
    }

    public override void module_Complete()
    {
        // Two paddings of bottom margin go into the measured height; for example, CurrentY 300,
        // padding 10 and offset 20 give a backdrop height of 340.
        mModularResize_CurrentY += mModularResize_PaddingBetweenModules * 2f;
        float tNewHeight = mModularResize_CurrentY + m_HeightOffset;

        Vector2 theSize = new Vector2(mButton_Backdrop.mRectTransform.sizeDelta.x, tNewHeight);
        mButton_Backdrop.mRectTransform.sizeDelta = theSize;
        mButton_Backdrop.recalcPixelSize();

        // One more padding is added after sizing and is not part of the backdrop height.
        mModularResize_CurrentY += mModularResize_PaddingBetweenModules * 1f;

        setActive(true, true);
    }

    //..................................................................................
    //..................................................................................
    //..................................................................................

    public override bool button_HandleClick(cGUIButton bIn, cClickInfo clickInfoIn)
    {
        // Shoulder-button clicks are reported as unhandled.
        if (clickInfoIn.mJoypad_L1 == true || clickInfoIn.mJoypad_R1 == true)
        {
            return false;
        }
        
        if (bIn == mButtonUse)
        {
            if (mCurrentlyLinked_Item != null)
            {
                // A live item is preferred over bare item data.
                cGameChanger.item_RequestUseItem(mCurrentlyLinked_Item, mLinkedPlayer.mCurrentlyControllingEntity, true);
            }
            else if (mCurrentlyLinked_ItemData != null)
            {
                cGameChanger.item_RequestUseItem(mCurrentlyLinked_ItemData, mLinkedPlayer.mCurrentlyControllingEntity, true);
            }
            // Counts as handled even when nothing is linked.
            return true;
        }

        return false;
    }
}
