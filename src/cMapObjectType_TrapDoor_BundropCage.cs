/*
 * -------------------- CODE STATUS --------------------
 * CODE IS ACTIVE!
 * -----------------------------------------------------
 * 
 */


using UnityEngine;

/// <summary>
/// Cage that opens only from its switch; there is no direct interaction and no closing path.
/// </summary>
public class cMapObjectType_TrapDoor_BundropCage : cMapObjectType
{
    private const string ANIM_OPEN = "open";
    private const int ANIM_OPEN_TRACK = 1;
    public Collider2D m_ColliderToDisableOnOpen;
    public cValorJuice m_JuiceOnOpen;

    public override bool interaction_CanInteractWith(cEntity e)
    {
        return false;
    }


    public override void interaction_ProcessInteraction(cEntity e, bool isAlternativeInteraction)
    {
        
    }


    public override void switch_NotifySwitchValueChanged(bool fromInit = false)
    {
        if (switch_IsActivated())
        {
            //  Set open animation, rel track
            mSpineHelper.play(ANIM_OPEN, false, ANIM_OPEN_TRACK, true, false, true, 1f, false, 2f);

            //  Do SFX
            PlaySFX(false);

            //  Disable collider to absolutelty ensure free path
            if (m_ColliderToDisableOnOpen != null)
            {
                m_ColliderToDisableOnOpen.enabled = false;
            }

            //  Do Juice timer to activate stuff (locks, etc)
            if (m_JuiceOnOpen != null)
            {
                m_JuiceOnOpen.Play();
            }

            if (!fromInit)
            {
                PlaySFX(true);
            }
        }
    }
}
