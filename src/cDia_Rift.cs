using UnityEngine;

/// <summary>
/// Blocks the player until the linked global switch is on, then plays the destroy effects once.
/// Each effect reference is optional.
/// </summary>
public class cDia_Rift : cDia__BrilalorHelper {

    public GameObject m_MoveToPosition;
    public cSavedSwitch m_SavedSwitch;
    public Collider2D m_Collider;
    public cValorJuice m_Juice;
    public DBSwitchTQ.GlobalSwitch m_DependsOnSwitch;
    public ParticleSystem m_ParticleConstant;

    /// <summary>
    /// Not serialized, so it starts false in every loaded scene and the rift can be destroyed again
    /// after a reload; the saved switch carries the lasting state.
    /// </summary>
    [System.NonSerialized] bool hasDoneAlready = false;

    public DBAudioSFX_SO.enumMapObject m_SFX_Destroy;

    public DBAchievementTQ.enumAch m_Achievement;

    protected override void diaConstruct_Entry() {

        //Already done
        if (hasDoneAlready)
            return;
        
        //Must have switch on before valid
        var pSwitch = DBSwitch.get(m_DependsOnSwitch);

        // With the switch missing or off (and no immortal cheat), the player is pushed back and
        // nothing is consumed.
        if ((pSwitch == null || !pSwitch.mIsActive) && !cGameSettings.CHEAT_IMMORTAL) {

            //Another fix for the energy shield having no collider... player just phases through. Need to reposition player ourselves
            m_MoveToPosition.transform.position = new Vector3(m_MoveToPosition.transform.position.x, cDialogueManager.mSource_PlayerEntity.transform.position.y);
            
            //Pull player back
            addNarrate("A strange rift forces you back...").action_Set(
                cAction.crEntityMoveTo(cDialogueManager.mSource_PlayerEntity, m_MoveToPosition, 1f, (int)cEntityExtension_Automove.TIMEOUT_WALK_5s, false));
            // Returns before hasDoneAlready is set, so each later entry tests the switch again.
            return;
        }

        // Set before the effects, so a second entry in the same scene does nothing.
        hasDoneAlready = true;

        //Ach progress
        DBAchievement.requestProcess(m_Achievement);

        //Usual destroy
        cGameChanger.switch_ProcessSimpleSavedSwitch(m_SavedSwitch);

        if (m_Juice)
            m_Juice.Play();

        if (m_Collider)
            m_Collider.enabled = false;

        if (m_ParticleConstant)
            m_ParticleConstant.Stop();

        //SFX
        cAudioSFX.play(m_SFX_Destroy, 1, null, null);
    }
}
