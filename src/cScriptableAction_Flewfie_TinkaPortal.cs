/*
 * When processed, moves the entity on this game object to a portal, or to an override position,
 * with its collider turned off. It then plays a feedback effect and can play and queue Spine
 * animations on another map object.
 */
using UnityEngine;

public class cScriptableAction_Flewfie_TinkaPortal : cScriptableAction {
    public cMapObjectType m_Portal;
    public cValorJuice m_Juice;

    public Transform m_OverridePos;

    public cMapObjectType m_AnimationToPlayOnMapObject;
    public string m_AnimationToPlayOnMapObject_OnProcess = "";
    public string m_AnimationToPlayOnMapObject_After = "";

    public bool m_AnimationToPlayOnMapObject_OnProcess_Looped;
    public bool m_AnimationToPlayOnMapObject_After_Looped = true;

    public override string getDescription() {
        return "";
    }

    //NO DESCRTPTION because the menu will generate one specific to the inventory's flagged... thing...
    public override bool process(cEntity sourceEntity, cPlayer sourcePlayer = null, cEntity targetEntity_IfApplicable = null, cBoss_SideScrolling hitBoss = null, Transform sourceTransform_Override = null, cMissle sourceMissle = null) {

        // This assumes a cEntity component sits on the same game object; without one, g is null
        // and the next access throws.
        cEntity g = gameObject.GetComponent<cEntity>();

        if (g.mCollider)
        {
            // Nothing in this method turns the collider back on.
            g.mCollider.enabled = false;
        }

        // The destination is the override transform when one is set, otherwise the portal's
        // position. cAction.crSetInactive() is passed as the action for the automove.
        g.automove_Get().set(
        0,
        m_OverridePos != null ? m_OverridePos.position : m_Portal.transform.position,
        2f,1.4f,cAction.crSetInactive(),true);

        m_Juice.Play();

        if(m_AnimationToPlayOnMapObject != null)
        {
            m_AnimationToPlayOnMapObject.mSpineHelper.play(m_AnimationToPlayOnMapObject_OnProcess, m_AnimationToPlayOnMapObject_OnProcess_Looped);

            // The follow-up animation is queued only when it has a name; the on-process animation
            // is played even when its name is empty.
            if (!string.IsNullOrEmpty(m_AnimationToPlayOnMapObject_After))
            {
                m_AnimationToPlayOnMapObject.mSpineHelper.queue(m_AnimationToPlayOnMapObject_After, m_AnimationToPlayOnMapObject_After_Looped);
            }
                
        }

        return true;
    }
}
