/*
 * Spawns missiles from an assigned cMissleSpawner at the position of sourceTransform_Override. It
 * can force a fixed direction and passes on any extra combat damage carried by the triggering
 * missile.
 */
using UnityEngine;

public class cScriptableAction_MissleSpawner : cScriptableAction
{
    public cMissleSpawner mMissleSpawner;
    public bool m_OverrideDirection;
    public Vector2 m_Direction = Vector2.up;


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
        // Nothing spawns unless both the spawner and the override transform are set. A null
        // direction is passed unless m_OverrideDirection is on, and extra damage falls back to 0
        // without a source missile.
        if (mMissleSpawner != null && sourceTransform_Override != null)
            mMissleSpawner.spawn_Process(sourceTransform_Override.position, m_OverrideDirection ? new cVector2(m_Direction) : null, sourceMissle != null ? sourceMissle.m_Combat_ExtraDamage : 0);
        // Returns true even when nothing spawned.
        return true;
    }


}
