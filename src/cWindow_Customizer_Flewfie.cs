/*
 * Two-panel customizer whose preview takes on the controlled entity's current Spine skin when the
 * window opens. Awake registers the window as a static instance. The joypad grid puts the first
 * panel above the second, with submit and close wrapping vertically around both panels. It is the
 * only subclass for which applyToEntity also passes appearance between the preview and the entity.
 */
using UnityEngine;

public class cWindow_Customizer_Flewfie : cWindow_Customizer
{
    public static cWindow_Customizer_Flewfie m_Instance;

    public void Awake()
    {
        base.Awake();

        // Each instance that wakes overwrites this static reference.
        m_Instance = this;
    }

    void OnDestroy()
    {
    }




    public override cGUIButton joypad_GetDefaultButtonFromJoypadComeIntoScope(bool isFromADifferentWindow = false, bool forceFromJoypadReEnterGame = false)
    {
        return m_CustomizerPanels[0].m_Button_Right;
    }

    public override void joypad_SetupMapping()
    {
        base.joypad_SetupMapping();

        // Creates the window's own joypad extension before the per-button links below.
        joypad_CreateExtension();

        var leftPanel = m_CustomizerPanels[0];
        var rightPanel = m_CustomizerPanels[1];


        // Up from either arrow of the first panel goes to submit, and down goes to the matching
        // arrow of the second panel; left from the left arrow reaches close.
        leftPanel.m_Button_Left.joypad_CreateExtension(0.1f, 0.6f).setU(mButton_Submit)
                                                                  .setD(rightPanel.m_Button_Left)
                                                                  .setL(mButton_Close)
                                                                  .setR(leftPanel.m_Button_Right);


        // Right from a right arrow wraps back to the same panel's left arrow, here and for the
        // second panel.
        leftPanel.m_Button_Right.joypad_CreateExtension(0.9f, 0.6f).setU(mButton_Submit)
                                                                   .setD(rightPanel.m_Button_Right)
                                                                   .setL(leftPanel.m_Button_Left)
                                                                   .setR(leftPanel.m_Button_Left);


        rightPanel.m_Button_Left.joypad_CreateExtension(0.1f, 0.6f).setU(leftPanel.m_Button_Left)
                                                                   .setD(mButton_Submit)
                                                                   .setL(mButton_Close)
                                                                   .setR(rightPanel.m_Button_Right);


        rightPanel.m_Button_Right.joypad_CreateExtension(0.9f, 0.6f).setU(leftPanel.m_Button_Right)
                                                                    .setD(mButton_Submit)
                                                                    .setL(rightPanel.m_Button_Left)
                                                                    .setR(rightPanel.m_Button_Left);


        // Submit and close point left and right at each other, and up and down lead to the second
        // and first panels, so vertical moves cycle through the whole window.
        mButton_Submit.joypad_CreateExtension(0.8f, 0.6f).setU(rightPanel.m_Button_Right)
                                                         .setD(leftPanel.m_Button_Right)
                                                         .setL(mButton_Close)
                                                         .setR(mButton_Close);


        mButton_Close.joypad_CreateExtension(0.8f, 0.6f).setU(rightPanel.m_Button_Left)
                                                        .setD(leftPanel.m_Button_Left)
                                                        .setL(mButton_Submit)
                                                        .setR(mButton_Submit);

    }



    public override void sync(bool isFirstTimeSinceOpening)
    {
        base.sync(isFirstTimeSinceOpening);

        // The skin is copied only on the opening sync, so paging panels later does not reset the
        // preview; if any link in the chain is null, the preview keeps its current skin.
        if (isFirstTimeSinceOpening == true)
        {
            if (mLinkedPlayer != null && mLinkedPlayer.mCurrentlyControllingEntity != null)
            {
                if (mLinkedPlayer.mCurrentlyControllingEntity.mSpineHelper.mSkeleton != null)
                {
                    if (mLinkedPlayer.mCurrentlyControllingEntity.mSpineHelper.mSkeleton.Skin != null)
                    {
                        m_SpineHelper.setSkin(mLinkedPlayer.mCurrentlyControllingEntity.mSpineHelper.mSkeleton.Skin.Name);
                    }
                }
            }
        }
    }
}
