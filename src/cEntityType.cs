/*
 * Entity component that initializes itself in Awake, but only once app resources have loaded, and
 * answers battle queries for turn icon, attack spawners and missile positions. Spawner queries
 * prefer spawners resolved from player equipment, then fall back to the mBattleData lists.
 * Position queries fall back from turret or anchor to the entity's own transform. The resolvers
 * read mBattleData directly, so it must be assigned before they are called. 2D trigger callbacks
 * report entering and leaving colliders on the UFO beam layer to cGameChangerTQ.
 */
using System;
using UnityEngine;

public class cEntityType : cEntity
{
    public DBEntityTQ.entityEnum                mEntityType;

	public  SpriteRenderer			mSprite_Shadow;

    [System.NonSerialized]
	public bool
		mWander_Active=false;
	[System.NonSerialized]
	public float mWander_Dir;
	[System.NonSerialized]
	public float mWander_Duration;
	[System.NonSerialized]
    public float mWander_Speed = 1f;


    [System.NonSerialized]
	public Vector3 				mInitialSpawnPoint;

    [System.NonSerialized]
    public cEntity              mGeneratedEntity;
    [System.NonSerialized]
    public cCharacterData       mCharacterData;
    [System.NonSerialized]
    public cFactionData         mCurrentFaction;

    public cETDataGroup_Battle  mBattleData;


	[UnityEngine.HeaderAttribute ("Misc")]
	public  bool m_Misc_DisplayInteractionNameAsAnon;

    public c2DSideScroller_Turret mTurret;


    public void Awake()
	{
        // With resources not yet loaded, neither init step runs on this Awake.
        if (!cCore.mHasLoadedAppResources) return;

        initFromJustSpawned(true);
        initFromNewData_EntityType(this, true, true);
    }

    public void OnValidate()
	{
	}

	public void setState(int stateIn)
	{
	}

	public bool isEnemy()
	{
		// Covers those two classes and anything derived from them; plain characters, NPCs and
		// players count as non-enemies.
		return this is cEntityType_Battle || this is cEntityType_SideScrollerEnemy;
	}


    public virtual Sprite battle_ResolveTurnIcon()
    {
        return mBattleData.mTurnIconSprite;
    }

    public virtual cMissleSpawner battle_ResolveMissleSpawner_Random()
    {

        // An equipment-derived spawner on the player data overrides the battle data list entirely.
        if (mPlayerData != null && mPlayerData.mResoledMissleSpawnerFromEquip != null)
            return mPlayerData.mResoledMissleSpawnerFromEquip;


        // A null or empty list gives null.
        if (mBattleData.mMissleSpawner_Attacks == null || mBattleData.mMissleSpawner_Attacks.Length == 0)
            return null;



        // The helper is given the array length as its bound, so an array of 3 yields one of
        // entries 0 to 2.
        return mBattleData.mMissleSpawner_Attacks[cUtil.randomInt_CheckMax_Use0If1(mBattleData.mMissleSpawner_Attacks.Length)];
    }


    public virtual cMissleSpawner battle_ResolveMissleSpawner__Special_Random()
    {
        // Same order as the normal attack: equipped special spawner first, then a random pick from
        // the special list.
        if (mPlayerData != null && mPlayerData.mResoledMissleSpawnerFromEquip_Special != null)
            return mPlayerData.mResoledMissleSpawnerFromEquip_Special;




        if (mBattleData.mMissleSpawner_Attacks_Special == null || mBattleData.mMissleSpawner_Attacks_Special.Length == 0)
            return null;



        return mBattleData.mMissleSpawner_Attacks_Special[cUtil.randomInt_CheckMax_Use0If1(mBattleData.mMissleSpawner_Attacks_Special.Length)];
    }

    /// <summary>
    /// Returns the configured array itself and, unlike the random resolvers, ignores equipment
    /// spawners from player data.
    /// </summary>
    public virtual cMissleSpawner[] battle_ResolveMissleSpawner_All()
    {
        if (mBattleData.mMissleSpawner_Attacks == null)
            return null;


        return mBattleData.mMissleSpawner_Attacks;
    }

    public virtual Vector3 battle_ResolveMisslePosition_SOURCE(bool alwaysGetTurretIfPossible)
    {
        c2DSideScroller_Turret turret = getTurret();

        // The turret is used only when the caller asks for it; with the flag false, a present
        // turret is skipped for the anchor or transform.
        if (alwaysGetTurretIfPossible && turret!=null)
        {
            return turret.mTransform_Turret_Actual.transform.position;
        }
        


        // Unity's overloaded null check also treats a destroyed anchor Transform as missing, so
        // the call falls through to the entity's own position.
        if (mBattleData.mPosition_AsSource != null)
            return mBattleData.mPosition_AsSource.position;



        return transform.position;
    }


    public virtual Vector3 battle_ResolveMisslePosition_TARGET()
    {
        if (mBattleData.mPosition_AsTarget != null)
            return mBattleData.mPosition_AsTarget.position;


        return transform.position;
    }


    private void OnTriggerEnter2D(Collider2D c)
    {
        // Colliders on any other layer are ignored, so only the UFO beam toggles the beam state.
        if (c.gameObject.layer != cGameSettings.LAYER_UFOBEAM)
        {
            return;
        }

        cGameChangerTQ.UFOBeam_setIsInUFOBeam(this,true);
    }

    private void OnTriggerExit2D(Collider2D c)
    {
        if (c.gameObject.layer != cGameSettings.LAYER_UFOBEAM)
            return;

        cGameChangerTQ.UFOBeam_setIsInUFOBeam(this, false);
    }

    [System.NonSerialized]
    public bool mIsInUFOBeam = false;


    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        // Red shows the target-find range, blue the walk-towards range and yellow the wander
        // range, all centred on the entity.
        Gizmos.DrawWireSphere(transform.position, mAI_TargetFindRange);

        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(transform.position, mAI_TargetWalkTowardsRange);

        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, mAI_WanderRange);
    }
}
