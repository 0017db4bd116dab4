/*
 * Describes one projectile attack as an editor-created asset: which prefab to fire, how many
 * copies, the fan angle between them, the MP cost, the sound and a screen effect. Both
 * spawn_Process overloads take objects from cObjectPooler.findFree, which caches a pool on
 * mObjectPooler. Each object is initialised with its index, this spawner and a direction, and
 * after that the sound and juice effect play. The entity overload first picks a target: an
 * explicit override if given, otherwise the battle manager's list filtered through mTargetting.
 * The position overload has no target. The fan direction is built in mWorkingVector2, and the
 * juice instance is created once, on the first spawn.
 */
using System;
using UnityEngine;

[CreateAssetMenu( menuName = "ScriptableObjects/Missle Spawner")]
public class cMissleSpawner : ScriptableObject
{

    public string                           mName;
    public string                           mDescription;

    /// <summary>
    /// Pools are matched by reference to this prefab, so every spawner asset that uses the same
    /// prefab shares one pool.
    /// </summary>
    public GameObject                       mPrefab;
    
    /// <summary>
    /// This field is not saved with the asset; it is filled on the first cObjectPooler.findFree
    /// call and reused after that.
    /// </summary>
    [NonSerialized]
    public cObjectPooler                    mObjectPooler;
    public cMissleTargetting                mTargetting;

    /// <summary>
    /// A mSpawn_TotalObjects of 1 or less, including 0 or a negative value, takes the single-spawn
    /// branch, so at least one object is always fired.
    /// </summary>
    [Header("Combat")]
    public int                              mSpawn_TotalObjects =   1;
    public float                            mSpawn_DelayBetween;

    public bool                             mEntityWalkToCentre_BeforeProcess = true;
    public string                           mEntityAnimation_BeforeProcess = "";

    /// <summary>
    /// This is the number of degrees between neighbouring objects in a fan; 0 sends every object
    /// along the same direction instead.
    /// </summary>
    public float                            mSpawn_AngleBetween_Degrees;

    public float                            mCooldownBetweenProcess;
    
    public int                              mCost_MP;

    /// <summary>
    /// This scratch direction is reused for every fan: the same instance is handed to each spawned
    /// object and then rotated for the next one.
    /// </summary>
    [System.NonSerialized]
    private cVector2                        mWorkingVector2                     = new cVector2();


    [Header("SFX")]
    public int                              m_SFX_EnumGetter                    = -1;
    public DBAudioSFX_SO.enumBullets        m_SFX;
    public float                            m_SFX_VolumeMult                    = 1f;


    [Header("Juice")]
    public GameObject                       m_JuicePrefab;
    /// <summary>
    /// FullyInitMS creates this once from m_JuicePrefab and keeps it across scene loads; it stays
    /// null when no juice prefab is set.
    /// </summary>
    [NonSerialized]
    [Header("Juice")]
    public cValorJuice                      m_JuicePrefab_Instance;
    /// <summary>
    /// This flag guards FullyInitMS so the juice instance is made only once per spawner instance.
    /// </summary>
    [NonSerialized]
    private bool                            m_HasFullyInit;

    /// <summary>
    /// This value is passed to the source entity's battle_ResolveMisslePosition_SOURCE when a fan
    /// is aimed at a target.
    /// </summary>
    public bool                             SOURCE_AsTurret                     = true;


    /// <summary>
    /// When this is set, the battle menu shows the item's name (unless there is an MP cost), and
    /// cost_Process may consume one of the item.
    /// </summary>
    [NonSerialized]
    public cItemData                        m_LinkedItemData_ForBattle;


    //--------

    private void FullyInitMS()
    {
        // FullyInitMS runs at the start of each spawn_Process call; after the first call it
        // returns at once.
        if (m_HasFullyInit)
        {
            return;
        }
        m_HasFullyInit = true;

        if (m_JuicePrefab != null)
        {
            m_JuicePrefab_Instance = GameObject.Instantiate(m_JuicePrefab).GetComponent<cValorJuice>();
            // The instance is kept across scene loads, because the flag above prevents a second
            // one from being created.
            GameObject.DontDestroyOnLoad(m_JuicePrefab_Instance.gameObject);
        }

    }

    //--------

    public virtual string getNameAndColorForBattleWindow(cEntity sourceE)
    {
        // The MP cost takes priority over the item name. For example, cost 3 and name Fire gives
        // "(3) Fire" all grey when unaffordable; otherwise only "(3) " is blue.
        if (mCost_MP > 0)
        {
            if (!cost_CanAfford(sourceE))
            {
                return cTextCol.grey("(" + mCost_MP + ") " + mName);
            }
            return cTextCol.blue("(" + mCost_MP + ") ") + mName;
        }

        if (m_LinkedItemData_ForBattle != null)
        {
            return m_LinkedItemData_ForBattle.getName_NoQuotes_NoColor();
        }

        return mName;
    }


    /// <summary>
    /// The base damage is 1; subclasses can override it.
    /// </summary>
    public virtual int getDmg()
    {
        return 1;
    }


    private void DoJuice()
    {
        if (m_JuicePrefab_Instance != null)
        {
            m_JuicePrefab_Instance.Play();
        }
    }

    public virtual bool cost_CanAfford(cEntity sourceE)
    {
        // A missing source entity counts as unaffordable, while an entity without in-depth data
        // counts as affordable whatever the cost.
        if (sourceE == null)
        {
            return false;
        }

        cMoreIndepthData mid = sourceE.getMoreIndepthData();
        if (mid == null)
        {
            return true;
        }

        // The spell is affordable when MP is at least the cost: MP 5 against cost 5 passes, MP 4
        // fails.
        return !(mid.mStatMP < mCost_MP);
    }

    public virtual void cost_Process(cEntity sourceE)
    {
        if (mCost_MP > 0)
        {
            // The cost is deducted by passing it negated; affordability is not rechecked here.
            cGameChanger.modifyMP(sourceE, -mCost_MP);
        }

        // Does it use the item too?

        if (m_LinkedItemData_ForBattle != null && m_LinkedItemData_ForBattle.mItemNewData.m_DepleteOnUse)
        {
            // The item is taken from the inventory of the entity the main player currently
            // controls, not from sourceE.
            cInventory inven = cPlayer.getMainPlayer().mCurrentlyControllingEntity.mInventory;
            if (inven != null)
            {
                inven.removeQuantity(m_LinkedItemData_ForBattle, 1, true);
            }
        }

    }


    /// <summary>
    /// The base class is never locked; subclasses may override this.
    /// </summary>
    public virtual bool lock_IsLocked()
    {
        return false;

    }


    /// <summary>
    /// This static vector is shared by all spawners and carries the spawn position to the sound
    /// call in the position overload.
    /// </summary>
    static private cVector2 m_WorkingVec2 = new cVector2();

    public virtual void spawn_Process(
        cEntityType sourceEntity,
        cEntityType targetEntityOverride = null, 
        cVector2 directionOverride = null,
        float extraDamageIn = 0f
    )

    {

        // This creates the juice instance on the first spawn, before any effect is used.
        FullyInitMS();

        // Single target overide (call from battle arena)


        cEntityType[] targetEntityArray = null;

        // An explicit target wins. The battle manager is consulted only when no target is given,
        // and outside battle with no override the target stays null.
        if (targetEntityOverride != null)
        {
            targetEntityArray = new cEntityType[] { targetEntityOverride };
        }

        // Battle manager target

        if (targetEntityArray == null && cBattleManager.mIsActive)
        {
            // Resolve targetting now

            targetEntityArray =  mTargetting.resolveTarget_FromBattleManager(
                sourceEntity, 
                cBattleManager.mAllEntity_Array,
                cBattleManager.mAllEntity_Total
            );

        }
        
        // Spawn for each object
        
        if (mSpawn_TotalObjects > 1)
        {
            // Spawn out in an a direction

            if (mSpawn_AngleBetween_Degrees != 0)
            {
                // Work out where the firing is coming from

                if (directionOverride != null)
                {
                    // Directions are chosen in this order: explicit override, then
                    // source-to-target, then straight up.
                    mWorkingVector2.mVector2 = directionOverride.mVector2;
                }
                else if (targetEntityArray != null)
                {
                    // Points from source to target, then normalised; this is the centre line the
                    // spread fans out around.
                    mWorkingVector2.mVector2 = (targetEntityArray[0].battle_ResolveMisslePosition_TARGET() - sourceEntity.battle_ResolveMisslePosition_SOURCE(SOURCE_AsTurret)).normalized;
                }
                else
                {
                    mWorkingVector2.mVector2 = Vector2.up;
                }

                // Work out starting angle

                float half = (mSpawn_AngleBetween_Degrees * (mSpawn_TotalObjects - 1) * 0.5f) * Mathf.Deg2Rad;

                // The vector is rotated back by half the total spread so the fan is centred. For
                // example, 3 objects 15 degrees apart give half = 15 × 2 × 0.5 = 15 degrees, so
                // the objects go at −15, 0 and +15 around the centre line.
                mWorkingVector2.setFromAngle_Radians(mWorkingVector2.getCombatAngle_Radians() - half);

                // Spawn each other
                for (int i = 0; i < mSpawn_TotalObjects; i++)
                {
                    // Each object is given only the first resolved target, even when targeting
                    // returned several.
                    cObjectPooler.findFree(this).initFromFreshSpawn(
                        i,
                        this,
                        sourceEntity,
                        targetEntityArray != null ? targetEntityArray[0] : null,
                        mWorkingVector2,
                        extraDamageIn

                    );

                    // There is no rotation after the last object, so the working vector ends at
                    // the fan's far edge.
                    if (i < mSpawn_TotalObjects - 1)
                    {
                        mWorkingVector2.setFromAngle_Radians(mWorkingVector2.getCombatAngle_Radians() + (mSpawn_AngleBetween_Degrees * Mathf.Deg2Rad));
                    }
                }
            }
            else
            {
                // Spawn randomly in the middle

                for (int i = 0; i < mSpawn_TotalObjects; i++)
                {
                    // Every object gets the same direction, possibly null; only the index i tells
                    // them apart.
                    cObjectPooler.findFree(this).initFromFreshSpawn(
                        i,
                        this,
                        sourceEntity,
                        targetEntityArray != null ? targetEntityArray[0] : null,
                        directionOverride,
                        extraDamageIn

                    );
                }
            }
        }
        else
        {
            // A single object is spawned with index 0 and the override direction exactly as given.
            cObjectPooler.findFree(this).initFromFreshSpawn(
                0,
                this,
                sourceEntity,
                targetEntityArray != null ? targetEntityArray[0] : null,
                directionOverride,
                extraDamageIn
            );
        }


        // The sound follows the source's transform when there is one; otherwise it plays without a
        // transform.
        if (sourceEntity != null)
        {
            cAudioSFX.play(m_SFX, m_SFX_VolumeMult, sourceEntity.transform);
        }
        else
        {
            cAudioSFX.play(m_SFX, m_SFX_VolumeMult, null);
        }

        DoJuice();

    }


    /// <summary>
    /// This overload spawns at a world position with no source or target entity. The fan logic
    /// matches the entity overload, but the centre line is the given direction or straight up.
    /// </summary>
    public virtual void spawn_Process(
        Vector3 positionIn,
        cVector2 directionIn = null,
        float extraDamageIn = 0f
    )

    {
        FullyInitMS();

        if (mSpawn_TotalObjects > 1)
        {
            // Spawn out in an a direction

            if (mSpawn_AngleBetween_Degrees != 0)
            {
                // Work out where the firing is coming from

                if (directionIn != null)
                {
                    mWorkingVector2.mVector2 = directionIn.mVector2;
                }
                else
                {
                    mWorkingVector2.mVector2 = Vector2.up;
                }

                // Work out starting angle

                float half = (mSpawn_AngleBetween_Degrees * (mSpawn_TotalObjects - 1) * 0.5f) * Mathf.Deg2Rad;

                mWorkingVector2.setFromAngle_Radians(mWorkingVector2.getCombatAngle_Radians() - half);

                // Spawn each other
                for (int i = 0; i < mSpawn_TotalObjects; i++)
                {
                    cObjectPooler.findFree(this).initFromFreshSpawn(
                        i,
                        this,
                        positionIn,
                        mWorkingVector2,
                        extraDamageIn

                    );

                    if (i < mSpawn_TotalObjects - 1)
                    {
                        mWorkingVector2.setFromAngle_Radians(mWorkingVector2.getCombatAngle_Radians() + (mSpawn_AngleBetween_Degrees * Mathf.Deg2Rad));
                    }
                }
            }
            else
            {
                // Spawn randomly in the middle

                for (int i = 0; i < mSpawn_TotalObjects; i++)
                {

                    cObjectPooler.findFree(this).initFromFreshSpawn(
                        i,
                        this,
                        positionIn,
                        directionIn,
                        extraDamageIn

                    );
                }
            }
        }
        else
        {
            cObjectPooler.findFree(this).initFromFreshSpawn(
                0,
                this,
                positionIn,
                directionIn,
                extraDamageIn
            );
        }

        // Assigning the Vector3 position to a Vector2 drops z, and the shared static vector
        // carries the result to the sound call.
        m_WorkingVec2.mVector2 = positionIn;

        cAudioSFX.play(m_SFX, m_SFX_VolumeMult, null, m_WorkingVec2);

        DoJuice();

    }


}
