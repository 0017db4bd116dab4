/*
 * Deactivates the assigned scene object when the action runs.
 */
using UnityEngine;

public class cScriptableAction_SetObjectInactive : cScriptableAction 
{
 

    public GameObject m_Object;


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
        // Deactivates only that object, which also hides its children in the hierarchy.
        if (m_Object != null)
            m_Object.SetActive(false);
        // Returns true even when no object is assigned.
        return true;
    }

}
