/*
 * Static entry points that turn attack requests into missiles or projectiles and settle what a hit
 * does. combat_PlayerRequestShoot checks cooldown, entity state, direction and being mounted, then
 * picks a random missile spawner from the entity type and sets the cooldown from it. The enemy and
 * map-object request methods spawn missiles or projectiles with fewer checks. processHitEntity
 * decides through source, faction and homing checks whether a projectile may hurt an entity. It
 * then applies damage through cGameChanger.modifyHP, grants experience, retargets the AI, runs
 * on-hit actions and returns the projectile's destroy-on-hit flag. The missile hit handlers only
 * run a missile's scripted on-hit actions.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Tilemaps;
using Unity.Mathematics;

public class cCombatManager
{

    public static cActionManager mInstance;


    //------------
    public static bool combat_PlayerRequestShoot(cEntity e, Vector2 directionIn)
    {
        // Cooldown, entity state and a zero-length direction each refuse the shot with false
        // before anything changes.
        if (!e.combat_Cooldown_CanAttack())
        {
            return false;
        }

        if (!e.isOK())
        {
            return false;
        }

        if (directionIn.magnitude <= 0)
        {
            return false;
        }

        // Only mounted entities can shoot here. The mount's laser, if any, is switched to shooting
        // before the mAI_IsAttacking check, so the laser state is set even when that check refuses
        // the shot.
        if (e.isInMount())
        {
            if (e.mExtension_Mount.mCurrentMount.m_Laser != null)
            {
                e.mExtension_Mount.mCurrentMount.m_Laser.SetState(c2DSideScroller_Turret_Laser.enumState.shooting);
            }
        }
        else
        {
            return false;
        }

        if (e.mAI_IsAttacking)
        {
            return false;
        }

        // The spawner is chosen at random on each call; a null spawner still returns true, with no
        // missile fired and no cooldown set.
        cMissleSpawner spawner = (e as cEntityType).battle_ResolveMissleSpawner_Random();
        if (spawner != null)
        {
            spawner.spawn_Process(e as cEntityType, null, new cVector2(directionIn));
            e.combat_Cooldown_SetFromMissleSpawner(spawner);

            // The turret shoot animation plays only after a missile has been spawned.
            if (e.isInMount())
            {
                e.mExtension_Mount.mCurrentMount.mTurret.anim_PlayShoot();
            }
        }

        return true;
    }


    public static bool combat_PlayerRequestShoot_Special(cEntity e, Vector2 directionIn)
    {
        // Only entities with player data can use the special attack.
        if (e.mPlayerData == null)
        {
            return false;
        }

        // With CHEAT_IMMORTAL on, an attack that is not ready goes ahead anyway; otherwise the
        // player sees a quick message and nothing is reset.
        if (!e.mPlayerData.SpecialAttack_IsReady())
        {
            if (!cGameSettings.CHEAT_IMMORTAL)
            {
                cWindow_QuickMessage.request("Special Attack not ready!");
                return false;
            }
        }

        //Either way, cooldown
        e.mPlayerData.SpecialAttack_ResetFromUsed();

        if (!e.isOK())
        {
            return false;
        }

        // A zero direction falls back to Vector2.up instead of refusing the shot, unlike the
        // normal shot.
        if (directionIn.magnitude <= 0)
        {
            directionIn = Vector2.up;
        }


        // The special cooldown has already been reset above, so an entity that is not OK or not
        // mounted still spends its special attack while this returns false.
        if (!e.isInMount())
        {
            return false;
        }

        cMissleSpawner spawner = (e as cEntityType).battle_ResolveMissleSpawner__Special_Random();
        if (spawner != null)
        {
            spawner.spawn_Process(e as cEntityType, null, new cVector2(directionIn));
            // Reset again after a successful spawn. True is returned even when no special spawner
            // resolves.
            e.mPlayerData.SpecialAttack_ResetFromUsed();
        }

        return true;
    }



    public static bool combat_PlayerRequestShoot_FromAI(cEntity e, cEntity targetIn)
    {
        if (!e.combat_Cooldown_CanAttack())
        {
            return false;
        }

        if (!e.isOK())
        {
            return false;
        }

        // The Vector3 offset to the target is normalized and then converted to Vector2, dropping
        // z. Identical positions normalize to zero, and the shot is refused.
        Vector2 directionIn = (targetIn.transform.position - e.transform.position).normalized;

        if (directionIn.magnitude <= 0)
        {
            return false;
        }

        if (!e.isInMount())
        {
            return false;
        }

        if (e.mAI_IsAttacking)
        {
            return false;
        }

        // Uses the player's resolved projectile container, or the default no-weapon container when
        // none is set. e.mPlayerData must be non-null by this point.
        cProjectileData_Container container = (e.mPlayerData.mCurrentWeapon_ResolvedProjectileDataContainer != null) ? e.mPlayerData.mCurrentWeapon_ResolvedProjectileDataContainer : DBProjectileTQ.mCombatData_Player_DefaultNoWeaponFound;


        // A game-changer override can take over the attack; true then reports the request as
        // handled, with no ammo check.
        if (cGameChangerTQ.combat_CheckOverrideActionsFromAboutToHit_ReturnTrueToCancelHit(e, directionIn, container))
        {
            return true;
        }


        // Only weapons based on an item go through the ammo check; an
        // mRequiresAmmoInEquipSlotIndex of 0 or more marks a weapon that needs ammo.
        cItemData ItemBasedOn = e.mPlayerData.mCurrentWeaponHitData.mWeapon_Main.mItemDataBasedOn;
        if (ItemBasedOn != null)
        {
            //Requires Ammo?
            if (ItemBasedOn.mRequiresAmmoInEquipSlotIndex >= 0)
            {
                //Check if usable
                if (e.mPlayerData.mCurrentWeaponHitData.mWeapon_Main.mItemDataAmmo != null)
                {
                    //If so, chance to remove it:
                    if (cUtil.checkChance(0.6f))
                    {
                        // One round is removed with a 60% chance, so about 6 shots in 10 cost
                        // ammo.
                        e.mInventory.removeQuantity(e.mPlayerData.mCurrentWeaponHitData.mWeapon_Main.mItemDataAmmo, 1);
                    }
                }
                else
                {
                    //Provide feedback:
                    if (cUtil.checkChance(0.2f))
                    {
                        // The no-ammo notice appears on about one refused attempt in five rather
                        // than on each one.
                        cVisualLogManager.addGeneric(cLanguage.item_NoAmmo(e, ItemBasedOn.mRequiresAmmoInEquipSlotIndex));
                    }

                    return false;
                }

            }
        }

        // No projectile is spawned here; true only means every check passed.
        return true;
    }


 
    public static bool player_ProcessHitFromAnimation(cEntity e, bool isMainWeapon)
    {
        // Unlike the request methods, no cooldown or state check runs here. A spawner resolved
        // from the linked entity type fires, and then the cooldown is set from it.
        cMissleSpawner spawner = e.mLinkedEntityType.battle_ResolveMissleSpawner_Random();

        if (spawner != null)
        {
            c2DSideScroller_Turret turret = e.getTurret();
            if (turret != null)
            {
                // Aims along the offset from the turret's own transform to
                // mTransform_Turret_Actual, so the missile follows the turret's current rotation.
                cVector2 direction = new cVector2(turret.mTransform_Turret_Actual.position - turret.transform.position);
                spawner.spawn_Process(e.mLinkedEntityType, null, direction);
            }
            else
            {
                //Without a turret there is no aim, so use the AI attack direction.
                spawner.spawn_Process(e.mLinkedEntityType, null, new cVector2(e.mAI_AttackDirection));
            }

            e.combat_Cooldown_SetFromMissleSpawner(spawner);
        }

        return true;
    }


    public static bool enemy_RequestMissle(cEntity e, bool checkCooldown)
    {
        // Passing false skips the cooldown gate, but the cooldown is still set after a spawn.
        if (checkCooldown)
        {
            if (!e.combat_Cooldown_CanAttack())
            {
                return false;
            }
        }

        cMissleSpawner spawner = e.mLinkedEntityType.battle_ResolveMissleSpawner_Random();
        float stg_extra = 0;

        // Side-scroller enemies add their m_Missle_ExtraDamage to every missile they fire; other
        // entities add 0.
        if (e is cEntityType_SideScrollerEnemy asSideSenemy)
        {
            stg_extra += asSideSenemy.m_Missle_ExtraDamage;
        }

        if (spawner != null)
        {
            c2DSideScroller_Turret turret = e.getTurret();
            if (turret != null)
            {
                cVector2 direction = new cVector2(turret.mTransform_Turret_Actual.position - turret.transform.position);
                spawner.spawn_Process(e.mLinkedEntityType, null, direction, stg_extra);
            }
            else
            {
                //Without a turret there is no aim, so use the AI attack direction.
                cVector2 direction = new cVector2(e.mAI_AttackDirection);
                spawner.spawn_Process(e.mLinkedEntityType, null, direction, stg_extra);
            }

            //Cooldown:
            e.combat_Cooldown_SetFromMissleSpawner(spawner);
          

            //Play animation before process:
            if (e.isOK() && (!string.IsNullOrEmpty(spawner.mEntityAnimation_BeforeProcess)))
            {
                // Plays only when e is OK and the spawner names a before-process animation; track
                // 0 is reset first.
                e.mSpineHelper.reset_InteruptTrack(0);
                e.mSpineHelper.play(spawner.mEntityAnimation_BeforeProcess, false, 0, false, false, true);
            }
        }

        // Returns true even when no spawner resolves.
        return true;
    }


    //projectileItemDataIn can be null.
    public static bool enemy_RequestProjectile_(cEntity e, cProjectileData projectileDataIn, cItemData projectileItemDataIn, Vector2 directionIn, float extraSpeedMultIn = 1f, float extraLifespanMultIn = 1f, float extraProjectForwardsBy = 1f, bool resetCooldown = true)
    {
        if (!e.isOK())
        {
            return false;
        }

        // Spawns a projectile from projectileDataIn and initializes it at e's map position with e
        // as the source. Homing projectiles get e's combat target, and strength comes from the NPC
        // projectile formula.
        cProjectile p = cProjectile.container_SpawnNew(projectileDataIn);

        p.initFromNewData_(projectileItemDataIn,
            e.mMapPosition, 
            directionIn,
            e,
            null,
            1,
            extraSpeedMultIn,
            extraLifespanMultIn, 
            extraProjectForwardsBy,
            null,
            projectileDataIn.mCombat_HitData,
            0f,
            (projectileDataIn.mBehaviour_Homing_Enabled) ? e.mAI_CombatTarget : null
            , true,
            cFormulaManagerTQ.combat_GetNPCProjectileStrengthMult(e));

        return true;
    }


    public static bool mapObject_RequestProjectile_(cMapObject mo, cItemData projectileItemDataIn, cMapPosition atPositionIn, Vector2 directionIn, float extraSpeedMultIn = 1f, float extraLifespanMultIn = 1f, cProjectileData projectileDataOverrideIn = null)
    {
        // A null item falls back to the map-object default item, and a null data override falls
        // back to DBProjectile.mDefaultProjectileData_MapObject. The map object, not an entity, is
        // passed as the source.
        if (projectileItemDataIn == null)
        {
            projectileItemDataIn = DBItem.mDefaultCombatProjectile_MapObject;
        }

        cProjectile p = cProjectile.container_SpawnNew((projectileDataOverrideIn != null) ? projectileDataOverrideIn : DBProjectile.mDefaultProjectileData_MapObject);

        p.initFromNewData_(projectileItemDataIn,
            atPositionIn,
            directionIn,
            null,
            mo,
            1,
            extraSpeedMultIn,
            extraLifespanMultIn);

        return true;
    }


    //===========================================



    public static bool processHitEntity(cProjectile p, cEntity e)
    {

        // Early returns skip damage entirely; only the final return carries the
        // mDestroy_OnEnemyHit flag.
        if (e == null || !e.isOK(!p.mProjectileData.mBehaviour_CanHitDeadEntities) || e.isImmortal())
        {
            return false;
        }

        bool destroyProjIfEntityHit_override;
        if (p.mProjectileData.mDestroy_OnEnemyHit)
        {
            destroyProjIfEntityHit_override = true;
        }
        else
        {
            destroyProjIfEntityHit_override = false;
        }

        //First we need the source
        cEntity sourceEntity;
        cFactionData sourceFactionData;

        // resolveSourceEntity also outputs the source faction. A projectile never damages its own
        // source.
        sourceEntity = p.resolveSourceEntity(out sourceFactionData);

        if (e == sourceEntity)
        {
            //Ignore own source.
            return false;
        }


        //If not homing, just do faction check, if homing and hits another target it does a full faction check to determine if still valid.
        if (p.mHomingOnly_TargetEntity == null)
        {
            // With a source faction and a resolved source entity, a friendly target returns true
            // without damage. With no resolved entity, a target in a friendly faction returns
            // false.
            if (p.mSourceFaction != null)
            {
                //Entity is resolved:
                if (sourceEntity != null)
                {
                    if (sourceEntity.isFriendlyWith(e))
                    {
                        return true;
                    }
                }
                else
                {
                    if (p.mSourceFaction.isFriendlyWith(e.getFaction()))
                    {
                        return false;
                    }
                }

            }


            // Projectiles from map objects only hurt entities with player or creature-party data.
            if (p.mSourcedFromMapObject)
            {
                if (e.mPlayerData == null && e.mCreaturePartyData == null)
                {
                    return false;
                }
            }
            else if (sourceEntity != null)
            {
                if (sourceEntity.isFriendlyWith(e))
                {
                    return false;
                }
            }
            else
            {
                // With neither a source entity nor a map object: if there is no player source,
                // only player entities can be hit. With a player source, friends of that player
                // and any player entity are spared.
                if (p.mSourceEntity_PlayerOnly == null)
                {
                    if (e.mPlayerData == null)
                    {
                        return false;
                    }
                }
                else
                {
                    if (p.mSourceEntity_PlayerOnly.isFriendlyWith(e))
                    {
                        return false;
                    }
                    if (e.mPlayerData != null)
                    {
                        return false;
                    }
                }
            }

        }
        else
        {
            // A homing projectile that touches something other than its target counts only if
            // mBehaviour_Homing_AllowHitOtherEntities is set and the hit entity stands in the same
            // friendly or hostile relation to the source as the target does. For example, a
            // projectile homing on an enemy of its source can strike another enemy but not an
            // ally.
            if (p.mHomingOnly_TargetEntity != e)
            {
                if (p.mProjectileData.mBehaviour_Homing_AllowHitOtherEntities)
                {
                    //If AFFECTED BY THE SOURCE:
                    if (sourceEntity != null)
                    {
                        //If the entities are both equal, it doesnt matter if the target is by our friend or not, both wont be friendly, one of them will be hit. 
                        //But if the entities are not the same, and the target entity is a friend of our source entity, but not the hit entity, then we dont want it. 
                        if (p.mHomingOnly_TargetEntity.isFriendlyWith(sourceEntity) != e.isFriendlyWith(sourceEntity))
                        {
                            return false;
                        }
                    }

                    //if affected by the faction:
                    if (p.mSourceFaction != null)
                    {
                        // The same comparison is made by faction whenever a source faction is
                        // known.
                        if (p.mHomingOnly_TargetEntity.getFaction().isFriendlyWith(p.mSourceFaction) != e.getFaction().isFriendlyWith(p.mSourceFaction))
                        {
                            return false;
                        }
                    }


                }
                else
                {
                    return false;
                }
            }
        }


        float damageVal = cFormulaManagerTQ.combat_CalcDamageFromProjectile(p, e, sourceEntity, p.mCombat_StrengthMult);

        //Modify HP. Projectiles are finished on hits:
        float damageVal_Result = 0;
        // Damage between two entities that are neither player nor creature-party marks the kill as
        // not legitimate before HP changes.
        if (damageVal > 0 && e.mPlayerData == null && e.mCreaturePartyData == null && sourceEntity != null && sourceEntity.mPlayerData == null && sourceEntity.mCreaturePartyData == null)
        {
            e.setLegitimateKill_False();
        }
        // HP is changed by the negated damage. The applied amount comes back in damageVal_Result,
        // which later scales experience.
        cGameChanger.modifyHP(e, -damageVal, ref damageVal_Result, sourceEntity, true, true);

        if (e.mPlayerData != null)
        {

            // Player targets gain experience from being hit instead of going through AI
            // retargeting.
            cGameChangerTQ.skill_GiveExp_FromPlayerBeenHit(e, damageVal_Result, p);
        }
        else
        {
            // A non-player with no target, or on a 20% roll, switches to the first known source it
            // is not already targeting. The order is the player source, then the NPC placeholder's
            // linked entity, then the side-scroller placeholder's generated entity.
            if (e.mAI_CombatTarget == null || cUtil.randomChance(0.2f))
            {
                if (p.mSourceEntity_PlayerOnly != null && e.mAI_CombatTarget != p.mSourceEntity_PlayerOnly)
                {
                    cAIManagerTQ.setCombatTarget(e, p.mSourceEntity_PlayerOnly);
                }
                else if (p.mSourceEntity_NPCOnly_Placeholder != null && p.mSourceEntity_NPCOnly_Placeholder.mLinkedEntity != null && e.mAI_CombatTarget != p.mSourceEntity_NPCOnly_Placeholder.mLinkedEntity)
                {
                    cAIManagerTQ.setCombatTarget(e, p.mSourceEntity_NPCOnly_Placeholder.mLinkedEntity);
                }
                else if (p.mSourceEntity_NPCOnly_Placeholder2DSideScroller != null && p.mSourceEntity_NPCOnly_Placeholder2DSideScroller.mGeneratedEntity != null && e.mAI_CombatTarget != p.mSourceEntity_NPCOnly_Placeholder2DSideScroller.mGeneratedEntity)
                {
                    cAIManagerTQ.setCombatTarget(e, p.mSourceEntity_NPCOnly_Placeholder2DSideScroller.mGeneratedEntity);
                }
            }
        }


        //Effect on hit process:
        if (!e.mIsDead || p.mProjectileData.mBehaviour_CanHitDeadEntities)
        {
            // Weapon on-hit actions run at 40% of the projectile strength; for example, a strength
            // of 2 runs them at 0.8.
            if (p.mCombat_WeaponHitData.mOnHitActions_Total > 0)
            {
                cAction currentAction = null;
                for (int a = 0; a < p.mCombat_WeaponHitData.mOnHitActions_Total; a++)
                {
                    currentAction = p.mCombat_WeaponHitData.mOnHitActions[a];
                    if (currentAction != null)
                    {
                        //This will set the enity to target with the action (if the action has any info on who it targets
                        cActionManager.processAction(currentAction, e, null, null, p.mCombat_StrengthMult * 0.4f, sourceEntity, null, null);
                    }
                }
            }

        }


        //Projectile process action (like stick to target and explode, or spawn projectiles etc)
        if (!e.mIsDead || p.mProjectileData.mBehaviour_CanHitDeadEntities)
        {
            if (p.mProjectileData.mProcess_Action_OnHitEntity != null)
            {
                // Runs after the weapon actions, with the same 0.4 scaling and the same
                // dead-target rule.
                cActionManager.processAction(p.mProjectileData.mProcess_Action_OnHitEntity, e, null, null, p.mCombat_StrengthMult * 0.4f, sourceEntity, null, null);
            }
        }



        // Hits from a player-sourced projectile feed skill experience and aggro.
        if (p.mSourceEntity_PlayerOnly != null)
        {
            //Exp gain, if player:
            if (p.mSourceEntity_PlayerOnly.mPlayerData != null)
            {
                cItemData itemData = p.getItemData();
                if (itemData != null)
                {
                    // Experience scales with the applied damage: if modifyHP reports -10, the
                    // weapon skill gets 3 and the collective combat skill gets 0.72.
                    cGameChanger.skill_GiveExp(p.mSourceEntity_PlayerOnly, itemData.mSkillData, -damageVal_Result * 0.3f, 1, false);
                    cGameChanger.skill_GiveExp(p.mSourceEntity_PlayerOnly, itemData.mSkillData_CombatCollective, -damageVal_Result * 0.072f, 1, false);
                }


                if (!e.mIsDead)
                {
                    // A surviving target with no current target always locks onto the shooter. One
                    // that already has a target switches with the
                    // COMBAT_ENEMYCHANCETOCHANGECOMBATTARGETONHITIFALREADYHASTARGET chance.
                    if (e.mAI_CombatTarget == null)
                    {
                        cAIManagerTQ.setCombatTarget(e, p.mSourceEntity_PlayerOnly);
                    }
                    else
                    {
                        if (cUtil.checkChance(cGameSettings.COMBAT_ENEMYCHANCETOCHANGECOMBATTARGETONHITIFALREADYHASTARGET))
                        {
                            cAIManagerTQ.setCombatTarget(e, p.mSourceEntity_PlayerOnly);
                        }
                    }
                }


            }
        }


        // Reached only after damage, so this is the projectile data's choice about destruction on
        // an entity hit.
        return destroyProjIfEntityHit_override;
    }


    public static bool processHitEntity_Missle(cMissle p, cEntity target)
    {
        //Event Actions:
        if (p.resolveScriptableActions_OnHit())
        {
            // mActions_OnHit is read only after resolveScriptableActions_OnHit returns true. Each
            // action receives the source entity, that entity's controlling player if any, and the
            // hit target. The method always returns true.
            for (int a = 0; a < p.mActions_OnHit.Length; a++)
            {
                p.mActions_OnHit[a].process(p.mSourceEntity, p.mSourceEntity != null ? p.mSourceEntity.mControlledByPlayer : null, target, null, p.transform, p);
            }
        }


        return true;
    }


    public static bool processHitBoss_Missle(cMissle p, cBoss_SideScrolling boss)
    {
        //Event Actions:
        if (p.resolveScriptableActions_OnHit())
        {
            for (int a = 0; a < p.mActions_OnHit.Length; a++)
            {
                // Same as the entity handler, but it passes the boss and a null entity target.
                p.mActions_OnHit[a].process(p.mSourceEntity, p.mSourceEntity != null ? p.mSourceEntity.mControlledByPlayer : null, null, boss, p.transform, p);
            }
        }

      
        return true;
    }


}
