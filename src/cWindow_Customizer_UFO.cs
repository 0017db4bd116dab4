/*
 * Four-panel customizer that starts a "lights_On" animation on its preview once the window is
 * built. Awake registers the window as a static instance. The default joypad button depends on
 * whether the first panel's right arrow currently has navigation enabled. In the mapping, panels 0
 * and 1 stack in one column with close at both ends of its vertical cycle, panels 2 and 3 form the
 * other column with submit, and left and right moves cross between the columns.
 */
using UnityEngine;

public class cWindow_Customizer_UFO : cWindow_Customizer
{
    public static cWindow_Customizer_UFO m_Instance;

    public void Awake()
    {
        base.Awake();

        // Each instance that wakes overwrites this static reference.
        m_Instance = this;
    }

    public override void fullyInit()
    {
        base.fullyInit();
        // Must follow base.fullyInit, which is where m_SpineHelper is created.
        m_SpineHelper.play("lights_On", true, 1, true);
    }

    void OnDestroy()
    {
    }




    public override cGUIButton joypad_GetDefaultButtonFromJoypadComeIntoScope(bool isFromADifferentWindow = false, bool forceFromJoypadReEnterGame = false)
    {
        // If that button has no joypad extension, no default button is returned.
        if (m_CustomizerPanels[0].m_Button_Right.mExtension_Joypad != null)
        {
            // When navigation is switched off on the first panel's right arrow, focus goes to the
            // right arrow of panel 2 instead.
            if (!m_CustomizerPanels[0].m_Button_Right.mExtension_Joypad.mGUINavEnabled)
            {
                return m_CustomizerPanels[2].m_Button_Right;
            }
            else
            {
                return m_CustomizerPanels[0].m_Button_Right;
            }
        }

        return null;
    }

    public override void joypad_SetupMapping()
    {
        base.joypad_SetupMapping();

        joypad_CreateExtension();

        var topLeftPanel = m_CustomizerPanels[0];
        var bottomLeftPanel = m_CustomizerPanels[2];
        var topRightPanel = m_CustomizerPanels[1];
        var bottomRightPanel = m_CustomizerPanels[3];

        // Down from panel 0 reaches panel 1 and up reaches close, so these two panels share a
        // column; left from its left arrow crosses to panel 2's right arrow.
        topLeftPanel.m_Button_Left.joypad_CreateExtension(0.1f, 0.6f).setU(mButton_Close)
                                                                      .setD(topRightPanel.m_Button_Left)
                                                                      .setL(bottomLeftPanel.m_Button_Right)
                                                                      .setR(topLeftPanel.m_Button_Right);


        topLeftPanel.m_Button_Right.joypad_CreateExtension(0.9f, 0.6f).setU(mButton_Close)
                                                                      .setD(topRightPanel.m_Button_Right)
                                                                      .setL(topLeftPanel.m_Button_Left)
                                                                      .setR(bottomLeftPanel.m_Button_Left);




        // Up from panel 2 goes to submit and down goes to panel 3, which forms the second column;
        // the links to the other column pass two buttons to the setter.
        bottomLeftPanel.m_Button_Left.joypad_CreateExtension(0.1f, 0.6f).setU(mButton_Submit)
                                                                        .setD(bottomRightPanel.m_Button_Left)
                                                                        .setL(topLeftPanel.m_Button_Right, bottomLeftPanel.m_Button_Right)
                                                                        .setR(bottomLeftPanel.m_Button_Right);


        bottomLeftPanel.m_Button_Right.joypad_CreateExtension(0.9f, 0.6f).setU(mButton_Submit)
                                                                         .setD(bottomRightPanel.m_Button_Right)
                                                                         .setL(bottomLeftPanel.m_Button_Left)
                                                                         .setR(topLeftPanel.m_Button_Left, bottomLeftPanel.m_Button_Left);




        // Down from panel 1 ends the first column at close.
        topRightPanel.m_Button_Left.joypad_CreateExtension(0.1f, 0.6f).setU(topLeftPanel.m_Button_Left)
                                                                      .setD(mButton_Close)
                                                                      .setL(bottomRightPanel.m_Button_Right)
                                                                      .setR(topRightPanel.m_Button_Right);


        topRightPanel.m_Button_Right.joypad_CreateExtension(0.9f, 0.6f).setU(topLeftPanel.m_Button_Right)
                                                                       .setD(mButton_Close)
                                                                       .setL(topRightPanel.m_Button_Left)
                                                                       .setR(bottomRightPanel.m_Button_Left);




        // Down from panel 3 ends the second column at submit.
        bottomRightPanel.m_Button_Left.joypad_CreateExtension(0.1f, 0.6f).setU(bottomLeftPanel.m_Button_Left)
                                                                         .setD(mButton_Submit)
                                                                         .setL(topRightPanel.m_Button_Right, bottomRightPanel.m_Button_Right)
                                                                         .setR(bottomRightPanel.m_Button_Right);


        bottomRightPanel.m_Button_Right.joypad_CreateExtension(0.9f, 0.6f).setU(bottomLeftPanel.m_Button_Right)
                                                                          .setD(mButton_Submit)
                                                                          .setL(bottomRightPanel.m_Button_Left)
                                                                          .setR(topRightPanel.m_Button_Left, bottomRightPanel.m_Button_Left);




        // Submit closes the second column's cycle: up lands on panel 3's left arrow and down on
        // panel 2's left arrow.
        mButton_Submit.joypad_CreateExtension(0.8f, 0.6f).setU(bottomRightPanel.m_Button_Left)
                                                         .setD(bottomLeftPanel.m_Button_Left)
                                                         .setL(mButton_Close)
                                                         .setR(mButton_Close);


        // Close does the same for the first column with panels 1 and 0, passing a second-column
        // button as each extra argument; left and right toggle between close and submit.
        mButton_Close.joypad_CreateExtension(0.8f, 0.6f).setU(topRightPanel.m_Button_Right, bottomRightPanel.m_Button_Left)
                                                        .setD(topLeftPanel.m_Button_Right, bottomLeftPanel.m_Button_Left)
                                                        .setL(mButton_Submit)
                                                        .setR(mButton_Submit);
    }

 
}
