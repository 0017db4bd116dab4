/*
 * Per-entity battle settings edited in the inspector: turn icon, attack spawner lists, extra and
 * replacement enemies, aim anchors, AI behaviour and sound choices. Two non-serialized fields hold
 * runtime state instead, a turn counter advanced by IncrementCurrentTurn and the position in the
 * room. cEntityType reads the icon, spawners and anchors from here when it resolves battle
 * queries.
 */
using System;
using UnityEngine;

[System.Serializable]
public class cETDataGroup_Battle    {

    public Sprite mTurnIconSprite;
    public cMissleSpawner[] mMissleSpawner_Attacks;
    public cMissleSpawner[] mMissleSpawner_Attacks_Special;
    public cMissleSpawner[] mMissleSpawner_Attacks_New;
    public  cEntityType_Battle[] mEnemy_ExtraBuddies;
    public  cEntityType_Battle mEnemy_ActualInsteadOfThisOne;
    public  cEntityType_Battle mEnemy_NextForm;
    public float mTurnSpeed_LowerBetter = 0.3f;
    public Transform mPosition_AsTarget;
    public Transform mPosition_AsSource;
    public bool m_WalkDuringBattle = true;
    public float m_ZoomCameraAmount = 1f;
    public cBattleAI.behaviourType mAIBehaviour;
    public string mTargettingName = "Enemy";

    /// <summary>
    /// Not serialized, so the count is never saved with the asset or scene and starts at 0 for each
    /// new instance.
    /// </summary>
    [NonSerialized]
    public int mTurnsSinceStart = 0;
    [NonSerialized]
    public Vector3 mBattlePositionInRoom;

    public void IncrementCurrentTurn()
    {
        mTurnsSinceStart++;
    }

    public bool m_ZoomCameraOnJoinBattleFromFormChange;
    public DBCharacterTQ.characterEnum m_AsCharacter;

    public DBAudioSFX_SO.enumEntity m_SFX_FormChange_OnNewEntity = DBAudioSFX_SO.enumEntity.NONE;
    public DBAudioSFX_SO.enumEntity m_SFX_Death = DBAudioSFX_SO.enumEntity.NONE;
}
