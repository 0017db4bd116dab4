/*
 * Processes the assigned map button through cGameChanger.switch_ProcessSwitch with the source
 * entity and a true third argument.
 */
using UnityEngine;

public class cScriptableAction_ProcessSwitch : cScriptableAction 
{
 

    public cMapObjectType_Button m_Button;


    public override bool process
    (
        cEntity sourceEntity,
        cPlayer sourcePlayer                                  = null,
        cEntity targetEntity_IfApplicable                     = null,
        cBoss_SideScrolling  hitBoss                          = null,
        Transform sourceTransform_Override                    = null,
        cMissle sourceMissle                                  = null
    )
    {
        // With no button assigned the action does nothing.
        if (m_Button != null)
        {
            cGameChanger.switch_ProcessSwitch(sourceEntity, m_Button, true);
        }
        // Returns false whether or not the button was processed.
        return false;
    }

}
