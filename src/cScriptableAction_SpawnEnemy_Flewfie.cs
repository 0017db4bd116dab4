/*
 * Instantiates an enemy prefab at the override transform or at the source entity. It can point the
 * enemy's AI at the first living player-controlled player and plays a summon sound on it.
 */
using UnityEngine;

public class cScriptableAction_SpawnEnemy_Flewfie : cScriptableAction
{
    public GameObject m_Prefab;
    public bool m_SetCombatTargetToPlayer = true;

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
        if (m_Prefab != null)
        {
            // The flag is raised before Instantiate, which runs the new object's Awake and
            // OnEnable, and lowered once setup and the sound are done.
            cBalance.TemporarilyIgnore = true;
            
            GameObject go = GameObject.Instantiate(m_Prefab);
            // Spawn at sourceTransform_Override when given, otherwise at the source entity.
            Transform spawnAt = sourceTransform_Override != null ? sourceTransform_Override : (sourceEntity != null ? sourceEntity.transform : null);
            // If neither transform is available, the object keeps the prefab's own position.
            if (spawnAt != null)
                go.transform.position = spawnAt.position;
            // The combat target is set only when the spawned object has a cEntity component.
            if (m_SetCombatTargetToPlayer && go.GetComponent<cEntity>() != null)
                cAIManagerTQ.setCombatTarget(go.GetComponent<cEntity>(), cGameSaveManager.playerEntity_GetFirstAlivePlayer_MustBeControlledByPlayer(null));

            cAudioSFX.play(DBAudioSFX_SO.enumEntity.entity_Summon, 1, go.transform);
            cBalance.TemporarilyIgnore = false;
        }
        // Returns true even when no prefab is assigned.
        return true;
    }

}
