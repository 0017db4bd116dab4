/*
 * Sets the chosen global switch to active or inactive through cGameChanger, passing the source
 * entity along.
 */
using UnityEngine;

public class cScriptableAction_SetGlobalSwitch : cScriptableAction 
{
 

    public DBSwitchTQ.GlobalSwitch m_Switch;
    public bool m_SetAsActive = true;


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
        // Null is the unset value; leaving the field at it makes the action do
        // nothing.
        if (m_Switch != DBSwitchTQ.GlobalSwitch.Null)
        {
            // m_SetAsActive defaults to true, so an action left unconfigured apart from its switch
            // turns the switch on.
            cGameChanger.switch_Process_SetState_(m_Switch, m_SetAsActive, sourceEntity );
        }
        // Returns false in both branches.
        return false;
    }

}
