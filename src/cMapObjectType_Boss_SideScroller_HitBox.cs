/*
 * Forwards missile hits on this hit box to the side-scrolling boss it belongs to. OnValidate fills
 * an empty m_Boss from the nearest parent that has a boss component. missle_ProcessHit keeps the
 * missile unless the boss sets shouldDestroyAfter.
 */
using UnityEngine;


public class cMapObjectType_Boss_SideScroller_HitBox : cMapObjectType {
    //---------------------------
    public cBoss_SideScrolling m_Boss;


    //---------------------------
    public void OnValidate() {
        if (m_Boss == null) {
            // The search starts at the direct parent, not this object, and stops at the first
            // match. If nothing is found, m_Boss ends up null.
            for (Transform parentTransform = transform.parent; parentTransform != null; parentTransform = parentTransform.parent) {
                m_Boss = parentTransform.GetComponent<cBoss_SideScrolling>();
                if (m_Boss != null) {
                    break;
                }
            }
        }
    }

    //---------------------------
    public override void missle_ProcessHit(cMissle m, out bool shouldDestroyAfter) {
        // Starts as false, so with no linked boss the missile is never destroyed here.
        shouldDestroyAfter = false;
        if ( m_Boss != null ) {
            m_Boss.Combat_ProcessHitByMissle( m, ref shouldDestroyAfter );
        }
    }
           
}
