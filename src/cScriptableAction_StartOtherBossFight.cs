/*
 * Asks another side-scrolling boss, assigned in m_OtherBoss, to start its fight when this action
 * runs.
 */
using UnityEngine;

public class cScriptableAction_StartOtherBossFight : cScriptableAction 
{
 

    public cBoss_SideScrolling m_OtherBoss;


    public override bool process
    (
        cEntity sourceEntity,
        cPlayer sourcePlayer                                  = null,
        cEntity targetEntity_IfApplicable                     = null,
        cBoss_SideScrolling  hitBoss                          = null,
        Transform sourceTransform_Override                    = null,
        cMissle   sourceMissle                                = null
    )
    {
        if (m_OtherBoss != null)
        {
            // Only a request is made here; the boss's own StartFight_Request decides what follows.
            m_OtherBoss.StartFight_Request();
        }
        // Returns false whether or not a boss was assigned, and the hitBoss argument is ignored.
        return false;
    }

}
