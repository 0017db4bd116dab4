/*
 * Runs per-entity AI for a Unity game. processAI_FIXED_UPDATE picks a behaviour from aiType. It
 * copies the entity's velocity into the static staging fields mCurrent_Velocity and
 * mCurrent_AffectedByGravity and marks the entity in mCurrent_Processing. Helpers such as
 * ai_DoGravity, ai_MoveInDirection and stopMoving then edit the staged velocity, which is written
 * back to the rigidbody at the end of the tick. A second set of map-position macros handles
 * top-down chasing, path-finding, leaps, spells, items and schedule waypoints. Characters outside
 * scope get once-per-second updates that teleport them instead of moving them. Most decisions are
 * random chances scaled by Time.deltaTime or gated to 100, 250, 1000 or 1500 ms ticks.
 */
using System;
using UnityEngine;

public class cAIManagerTQ : cAIManager
{
	/// <summary>
	/// Registers this object as the shared cAIManager.mInstance; building another one replaces the
	/// registration.
	/// </summary>
	public cAIManagerTQ()
	{
		cAIManager.mInstance = this;
	}

	/// <summary>
	/// Runs one fixed-update AI tick for one entity. The result is reached by staging the entity's
	/// stored velocity, letting the branch for aiTypeIn modify it through the helpers, then writing
	/// it to the rigidbody unless an automove extension owns movement. Only one aiType branch can
	/// match, because every test compares the same aiTypeIn. enemyMelee, door and
	/// passengerPlaceHolder have no branch here, so those entities just get their staged velocity
	/// written back unchanged.
	/// </summary>
	public static void processAI_FIXED_UPDATE(cEntity e, cAIManagerTQ.aiType aiTypeIn)
	{
		// An entity that fails isOK is handled apart: a living one is halted, and a dead one only
		// keeps falling under gravity so its body settles.
		if (!e.isOK(true))
		{
			if (!e.mIsDead)
			{
				// Unless mCurrent_Processing still refers to e, stopMoving takes its rigidbody
				// path here and writes a zero velocity directly.
				cAIManagerTQ.stopMoving(e);
				return;
			}
			// Dead path: gravity alone is staged and applied, and it is written back only when no
			// automove extension is driving the body.
			cAIManagerTQ.mCurrent_Velocity = e.mPhysics_2DSideScroller;
			cAIManagerTQ.mCurrent_AffectedByGravity = e.affectedByGravity();
			if (cAIManagerTQ.mCurrent_AffectedByGravity)
			{
				cAIManagerTQ.ai_DoGravity(e, 1f);
				if (e.mExtension_Automove == null)
				{
					e.setRigidbyVelocity(ref cAIManagerTQ.mCurrent_Velocity, 1f);
					e.mPhysics_2DSideScroller = cAIManagerTQ.mCurrent_Velocity;
				}
				cAIManagerTQ.mCurrent_Processing = null;
			}
			return;
		}
		else
		{
			// Off-screen culling. Entities outside the camera scope skip AI entirely unless
			// automove is running or they are party followers, which must keep catching up with
			// the leader. The stay-still enemy types keep whatever velocity they had. All other
			// types are zeroed so they do not drift while unprocessed.
			if (!cCamera.isInCameraScope(e.transform.position, 1.4f, 2f) && e.mExtension_Automove == null && aiTypeIn != cAIManagerTQ.aiType.partyHM_FollowPlayer)
			{
				if (aiTypeIn != cAIManagerTQ.aiType.enemyGeneric_StayStill && aiTypeIn != cAIManagerTQ.aiType.enemyGeneric_StayStill_NoGravity)
				{
					e.setRigidbyVelocityZero();
				}
				return;
			}
			// Marks e as the entity being processed, so stopMoving edits the staged velocity
			// instead of the rigidbody for the rest of this call.
			cAIManagerTQ.mCurrent_Processing = e;
			// movement_Update returning false means the automove finished or failed, so the
			// extension is removed and normal AI movement resumes next.
			if (e.mExtension_Automove != null && !e.mExtension_Automove.movement_Update(e.transform.position))
			{
				e.automove_Delete();
			}
			// While a battle is active only automove advances; mCurrent_Processing is cleared
			// first so later stopMoving calls go straight to the rigidbody.
			if (global::cBattleManager.mIsActive)
			{
				cAIManagerTQ.mCurrent_Processing = null;
				return;
			}
			// The rigidbody is zeroed before staging, so velocity only persists through
			// mPhysics_2DSideScroller. A leap or automove keeps its physics motion.
			if (!e.mAI_IsLeaping && e.mExtension_Automove == null)
			{
				e.setRigidbyVelocityZero();
			}
			// Snapshot used by every helper below; under gravity the y component carries the fall
			// from earlier ticks.
			cAIManagerTQ.mCurrent_Velocity = e.mPhysics_2DSideScroller;
			cAIManagerTQ.mCurrent_AffectedByGravity = e.affectedByGravity();
			if (aiTypeIn == cAIManagerTQ.aiType.npcWandering)
			{
				cAIManagerTQ.ai_DoGravity(e, 1f);
				cAIManagerTQ.ai_DoWander(e, 1f, false, 0.35f);
			}
			if (aiTypeIn == cAIManagerTQ.aiType.npcStoodStill)
			{
				cAIManagerTQ.ai_DoGravity(e, 1f);
				cAIManagerTQ.ai_FlipRandom(e, 1f);
			}
			if (aiTypeIn == cAIManagerTQ.aiType.npcStoodStill_DontFlip_NoGravity)
			{
				// Forces the idle animation every tick and faces the entity along its configured
				// starting side, with no gravity or movement.
				e.mSpineHelper.play("idle", true, 0, true, false, true, 1f, true, 1f, false);
				e.flip_Set(e.mAI_StartOffFacingLeft);
			}
			// Generic enemy: with no target it searches and, if none is found this tick, wanders;
			// with a target it chases and fires via ai_DoCombat.
			if (aiTypeIn == cAIManagerTQ.aiType.enemyGeneric)
			{
				cAIManagerTQ.ai_DoGravity(e, 1f);
				if (e.mAI_CombatTarget == null)
				{
					if (!cAIManagerTQ.ai_FindCombatTarget(e, 1f))
					{
						cAIManagerTQ.ai_DoWander(e, 1f, false, 0.35f);
					}
				}
				else
				{
					cAIManagerTQ.ai_DoCombat(e, e.mAI_CombatTarget, true);
				}
			}
			// Exploding enemy as a small state machine. Losing the target while exploding cancels
			// the explosion. Gaining a target while not exploding starts it through
			// ai_Explode_Request. Every later tick calls ai_Explode_Update, which chases slowly.
			if (aiTypeIn == cAIManagerTQ.aiType.enemyExploding)
			{
				cAIManagerTQ.ai_DoGravity(e, 1f);
				if (e.mAI_CombatTarget == null)
				{
					if (e.mAI_IsExploding)
					{
						cAIManagerTQ.ai_Explode_Cancel(e);
					}
					else if (!cAIManagerTQ.ai_FindCombatTarget(e, 1f))
					{
						cAIManagerTQ.ai_DoWander(e, 1f, false, 0.35f);
					}
				}
				else if (e.mAI_IsExploding)
				{
					cAIManagerTQ.ai_Explode_Update(e, e.mAI_CombatTarget);
				}
				else
				{
					cAIManagerTQ.ai_Explode_Request(e, e.mAI_CombatTarget);
				}
			}
			// Flying enemy: gravity only if the entity is affected by it. Wandering uses a 3x
			// start chance, a free 2D direction and speed 0.9, against 0.35 for ground wanderers.
			if (aiTypeIn == cAIManagerTQ.aiType.enemyFlying)
			{
				if (cAIManagerTQ.mCurrent_AffectedByGravity)
				{
					cAIManagerTQ.ai_DoGravity(e, 1f);
				}
				if (e.mAI_CombatTarget == null)
				{
					if (!cAIManagerTQ.ai_FindCombatTarget(e, 1f))
					{
						cAIManagerTQ.ai_DoWander(e, 3f, true, 0.9f);
					}
				}
				else
				{
					cAIManagerTQ.ai_DoCombat(e, e.mAI_CombatTarget, true);
				}
			}
			// Stay-still enemies search for targets but never wander, and ai_DoCombat is told not
			// to move, so they only turn, aim and fire.
			if (aiTypeIn == cAIManagerTQ.aiType.enemyGeneric_StayStill)
			{
				cAIManagerTQ.ai_DoGravity(e, 1f);
				if (e.mAI_CombatTarget == null)
				{
					cAIManagerTQ.ai_FindCombatTarget(e, 1f);
				}
				else
				{
					cAIManagerTQ.ai_DoCombat(e, e.mAI_CombatTarget, false);
				}
			}
			if (aiTypeIn == cAIManagerTQ.aiType.enemyGeneric_StayStill_NoGravity)
			{
				if (e.mAI_CombatTarget == null)
				{
					cAIManagerTQ.ai_FindCombatTarget(e, 1f);
				}
				else
				{
					cAIManagerTQ.ai_DoCombat(e, e.mAI_CombatTarget, false);
				}
			}
			if (aiTypeIn == cAIManagerTQ.aiType.npcStoodStill_NoGravity)
			{
				cAIManagerTQ.ai_FlipRandom(e, 1f);
			}
			else if (aiTypeIn == cAIManagerTQ.aiType.npcStoodStill_LookAtPlayer_NoGravity && cUtil.isUniversalTimeActiveThisFrame_FIXED_UPDATE_100ms() && e.mExtension_Automove == null)
			{
				cEntity player = cGameSaveManager.playerEntity_GetFirstAlivePlayer_MustBeControlledByPlayer(null);
				if (player != null)
				{
					e.flip_Set(player.transform.position.x - e.transform.position.x < 0f);
				}
			}
			// Party follower: only members currently in the party and not on an automove get this
			// behaviour.
			if (aiTypeIn == cAIManagerTQ.aiType.partyHM_FollowPlayer && e.mExtension_Automove == null && e.m_HMParty_IsInParty)
			{
				cAIManagerTQ.ai_DoGravity(e, 1f);
				global::cEntity partyLeader = cPartyHM.GetPartyLeaderEntity();
				if (partyLeader != null)
				{
					// A follower that fails the 29 range check against the leader is teleported to
					// the leader and stopped. The early return skips the velocity write-back for
					// this tick.
					if (!cUtil.checkDistanceBetweenTwoPoints_NOSQUAREROOT(e.transform.position, partyLeader.transform.position, 29f))
					{
						cPartyHM.entityTeleport_To(e, partyLeader.transform.position, true);
						cAIManagerTQ.stopMoving(e);
						return;
					}
					// Later party slots trail further behind: with mAI_TargetWalkTowardsRange 1.5,
					// slot index 0 follows at 1.5 and index 2 at 4.5.
					int indexInParty = (e.getMoreIndepthData() as cPartyHM_Member).m_IndexInParty + 1;
					float followRange = 0f + e.mAI_TargetWalkTowardsRange * (float)indexInParty;
					// Hysteresis using mAI_SubRoutine. In state 1 the follower keeps walking until
					// ai_MoveTowards reports the range check passed (false), then drops to 0. In
					// state 0 it only starts walking again once it is outside the wider 1.2x
					// range. With followRange 3 it stops at 3 and restarts beyond 3.6, which
					// avoids start-stop jitter at the boundary.
					if (e.mAI_SubRoutine == 1)
					{
						if (!cAIManagerTQ.ai_MoveTowards(e, partyLeader.transform.position, followRange, 1.33f))
						{
							e.mAI_SubRoutine = 0;
						}
					}
					else if (cAIManagerTQ.ai_MoveTowards(e, partyLeader.transform.position, followRange * 1.2f, 1.33f))
					{
						e.mAI_SubRoutine = 1;
					}
				}
			}
			// Write-back: the staged velocity goes to the rigidbody and is stored in
			// mPhysics_2DSideScroller, which is where the next tick's staging reads it from.
			if (e.mExtension_Automove == null)
			{
				e.setRigidbyVelocity(ref cAIManagerTQ.mCurrent_Velocity, 1f);
				e.mPhysics_2DSideScroller = cAIManagerTQ.mCurrent_Velocity;
				// Under gravity only horizontal speed drives the walk animation, so falling in
				// place does not animate walking; without gravity the full 2D speed is used.
				if (cAIManagerTQ.mCurrent_AffectedByGravity)
				{
					e.animation_SetMoving(Mathf.Abs(cAIManagerTQ.mCurrent_Velocity.x));
				}
				else
				{
					e.animation_SetMoving(cAIManagerTQ.mCurrent_Velocity.magnitude);
				}
			}
			cAIManagerTQ.mCurrent_Processing = null;
			return;
		}
	}

	private static bool archive(cEntity e, int aiTypeIn)
	{
		return true;
	}

	/// <summary>
	/// Once-per-second update for a character whose entity is not in scope, and only if it is on
	/// the current map. Stand-still characters that teleport back have a 5% chance per call to be
	/// sent to their new-game default position when they are more than 0.5 from it.
	/// Always-following characters jump to the first alive player-controlled entity with an appear
	/// effect. If no such player exists they do nothing. Every other type advances its schedule
	/// waypoints.
	/// </summary>
	public static void processAI_CharacterNotInScope_Every1000ms(global::cCharacterData c)
	{
		if (c.mMapPosition_Current_.mMapIndex != global::cMapManager.mCurrentMapIndex)
		{
			return;
		}
		if (c.mResolvedAIType == AITYPE_NPC_STANDSTILL_TELEPORTBACK && cUtil.randomChance(0.05f))
		{
			if (!c.mMapPosition_Current_.isInRangeRadius(c.mMapPosition_NewGameDefault, 0.5f))
			{
				global::cGameChanger.teleport_SendOutOfScopeCharacterTo(c, c.mMapPosition_NewGameDefault.mX, c.mMapPosition_NewGameDefault.mY, -100);
			}
			return;
		}
		if (c.mResolvedAIType == AITYPE_NPC_FOLLOWPLAYERALWAYS)
		{
			cEntity player = cGameSaveManager.playerEntity_GetFirstAlivePlayer_MustBeControlledByPlayer(null);
			if (player != null)
			{
				cGameChanger.teleport_SendOutOfScopeCharacterTo(c, player.mMapPosition.mX, player.mMapPosition.mY, player.mMapPosition.mMapIndex);
				cQuickEffect_TeleportNPC_Appear.request(player.transform.position, player.mSortingGroup.sortingOrder + 1);
				return;
			}
		}
		else
		{
			cAIManagerTQ.aiMacro_Waypoint_Schedule_Update_CharacterNotInScope_Every1000ms(c, c.mSchedule, c.GetWaypointCurrentlyFollowing(true));
		}
	}

	/// <summary>
	/// Halts an entity in one of two ways. If it is the entity being processed, it zeroes the
	/// staged velocity, which the caller writes back later. Otherwise it sets the rigidbody
	/// velocity to zero immediately. Both paths set the walk animation speed to 0.
	/// </summary>
	public static void stopMoving(cEntity e)
	{
		if (e == cAIManagerTQ.mCurrent_Processing)
		{
			cAIManagerTQ.mCurrent_Velocity.x = 0f;
			// Under gravity the vertical component is kept, so stopping does not freeze an entity
			// in mid-air.
			if (!cAIManagerTQ.mCurrent_AffectedByGravity)
			{
				cAIManagerTQ.mCurrent_Velocity.y = 0f;
			}
			e.animation_SetMoving(0f);
			return;
		}
		Vector3 zeroVelocity = Vector3.zero;
		e.setRigidbyVelocity(ref zeroVelocity, 1f);
		e.animation_SetMoving(0f);
	}

	/// <summary>
	/// Applies gravity to the staged velocity. It does nothing when there is no level data or the
	/// level is top-down. Each tick subtracts 10 * deltaTime * the generic timer multiplier: with
	/// deltaTime 0.02 and multiplier 1, y drops by 0.2. Ground detection runs only while falling,
	/// so mIsOnGround is left untouched while rising or at rest.
	/// </summary>
	public static void ai_DoGravity(cEntity e, float mult = 1f)
	{
		if (cLevelManager.mCurrentLevelData == null)
		{
			return;
		}
		if (cLevelManager.mCurrentLevelData.isTopdown())
		{
			return;
		}
		float velocityY = cAIManagerTQ.mCurrent_Velocity.y;
		velocityY -= 10f * Time.deltaTime * global::cGameTimer.mTimerMult_Generic;
		cAIManagerTQ.mCurrent_Velocity.y = velocityY;
		if (cAIManagerTQ.mCurrent_Velocity.y < 0f)
		{
			// Probe length from the entity's pivot to just past the collider's bottom. With
			// extents.y 0.5, offset.y 0.1 and scale.y 1 the cast covers 0.5 - 0.1 + 0.02 = 0.42.
			float distance = (e.mCollider.bounds.extents.y - e.mCollider.offset.y * e.transform.localScale.y) * 1f + 0.02f;
			RaycastHit2D groundHit = Physics2D.BoxCast(e.transform.position, new Vector2(0.5f, 0.01f), 0f, cAIManagerTQ.mPhysics_RaycastDirection_D, distance, cGameSettings.LAYERMASK_ENTITYCOLLISION_GROUND);
			// Only a non-trigger ground collider stops the fall; trigger volumes on the ground
			// layer are ignored.
			if (groundHit.collider && !groundHit.collider.isTrigger)
			{
				cAIManagerTQ.mCurrent_Velocity.y = 0f;
				e.mIsOnGround = true;
				return;
			}
			e.mIsOnGround = false;
			return;
		}
	}

	/// <summary>
	/// On 100 ms ticks there is a 5% x chanceMult chance to face a random side, so with mult 1 a
	/// turn happens about every 2 seconds on average.
	/// </summary>
	public static void ai_FlipRandom(cEntity e, float chanceMult = 1f)
	{
		if (cUtil.isUniversalTimeActiveThisFrame_FIXED_UPDATE_100ms() && cUtil.checkChance(chanceMult * 0.05f))
		{
			e.flip_Set(cUtil.randomBool());
		}
	}

	/// <summary>
	/// Dispatches on level layout: top-down levels wander by automove around the spawn point,
	/// side-scrolling levels by timed velocity bursts.
	/// </summary>
	public static void ai_DoWander(cEntity e, float wanderChanceMult = 1f, bool isFlying = false, float moveSpeed = 0.35f)
	{
		if (cLevelManager.mCurrentLevelData.isTopdown())
		{
			cAIManagerTQ.ai_DoWander_TopDown_AroundOriginalPosition(e, wanderChanceMult);
			return;
		}
		cAIManagerTQ.ai_DoWander_SideScrolling(e, wanderChanceMult, isFlying, moveSpeed);
	}

	/// <summary>
	/// Timed velocity wandering. A running burst keeps moving in mAI_WanderNew_Direction until
	/// mAI_WanderNew_TimeLeft runs out, then stops. When idle, each tick has a deltaTime *
	/// wanderChanceMult chance to start a new burst lasting 0.4 to 2.4 s: with deltaTime 0.02 and
	/// mult 1 that is a 2% chance per tick. Turret aim also drifts to a random angle within ±80
	/// degrees.
	/// </summary>
	public static void ai_DoWander_SideScrolling(cEntity e, float wanderChanceMult = 1f, bool isFlying = false, float moveSpeed = 0.35f)
	{
		if (cUtil.isUniversalTimeActiveThisFrame_FIXED_UPDATE_100ms() && cUtil.checkChance(0.03f))
		{
			e.mAI_WanderingTurretAngle = cUtil.randomFloat(-80f, 80f);
			c2DSideScroller_Turret turret = e.getTurret();
			if (turret != null)
			{
				turret.setRotation_AngleDegrees_ForAI(e.mAI_WanderingTurretAngle);
			}
		}
		if (e.mAI_WanderNew_TimeLeft > 0f)
		{
			e.mAI_WanderNew_TimeLeft -= Time.deltaTime;
			if (e.mAI_WanderNew_TimeLeft <= 0f)
			{
				e.mAI_WanderNew_Direction = Vector3.zero;
				cAIManagerTQ.stopMoving(e);
				return;
			}
			cAIManagerTQ.ai_MoveInDirection(e, e.mAI_WanderNew_Direction, moveSpeed);
			return;
		}
		else
		{
			if (cUtil.randomChance(Time.deltaTime * 1f * wanderChanceMult))
			{
				e.mAI_WanderNew_TimeLeft = cUtil.randomFloat(0.4f, 2.4f);
				// Flying or top-down wanderers get a normalised 2D direction; ground wanderers
				// keep the raw x in [-1, 1] with y 0, so their speed varies from burst to burst.
				if (isFlying || cLevelManager.mCurrentLevelData.isTopdown())
				{
					e.mAI_WanderNew_Direction.x = cUtil.randomFloat(-1f, 1f);
					e.mAI_WanderNew_Direction.y = cUtil.randomFloat(-1f, 1f);
					e.mAI_WanderNew_Direction.Normalize();
					return;
				}
				e.mAI_WanderNew_Direction.x = cUtil.randomFloat(-1f, 1f);
				e.mAI_WanderNew_Direction.y = 0f;
			}
			return;
		}
	}

	/// <summary>
	/// Top-down wandering delegates movement to an automove. It picks a point within
	/// mAI_WanderRange of mAI_Wander_OriginalPosition on each axis, with a random sign. The walk
	/// speed is randomised between 0.2 and 0.4. It starts only when no automove is already running,
	/// with the same deltaTime-scaled chance as the side-scrolling version.
	/// </summary>
	public static void ai_DoWander_TopDown_AroundOriginalPosition(cEntity e, float wanderChanceMult = 1f)
	{
		if (cUtil.isUniversalTimeActiveThisFrame_FIXED_UPDATE_100ms() && cUtil.checkChance(0.03f))
		{
			e.mAI_WanderingTurretAngle = cUtil.randomFloat(-80f, 80f);
			c2DSideScroller_Turret turret = e.getTurret();
			if (turret != null)
			{
				turret.setRotation_AngleDegrees_ForAI(e.mAI_WanderingTurretAngle);
			}
		}
		if (e.mExtension_Automove == null && cUtil.randomChance(Time.deltaTime * 1f * wanderChanceMult))
		{
			if (cLevelManager.mCurrentLevelData.isTopdown())
			{
				Vector3 targetPosition = e.mAI_Wander_OriginalPosition;
				targetPosition.x += cUtil.randomFloat(0f, e.mAI_WanderRange) * cUtil.randomFloat1orMinus1();
				targetPosition.y += cUtil.randomFloat(0f, e.mAI_WanderRange) * cUtil.randomFloat1orMinus1();
				e.automove_Get(true).set(cEntityExtension_Automove.TYPE_WALKTO, targetPosition, cUtil.randomFloat(0.2f, 0.4f), cUtil.randomFloat(0.5f, 1.5f), null, true, null, true);
				return;
			}
			// Side-scrolling fallback of this method: only x is offset, so the target stays at the
			// original height.
			Vector3 targetPositionSideScrolling = e.mAI_Wander_OriginalPosition;
			targetPositionSideScrolling.x += cUtil.randomFloat(0f, e.mAI_WanderRange) * cUtil.randomFloat1orMinus1();
			e.automove_Get(true).set(cEntityExtension_Automove.TYPE_WALKTO, targetPositionSideScrolling, cUtil.randomFloat(0.2f, 0.4f), cUtil.randomFloat(0.5f, 1.5f), null, true, null, true);
		}
	}

	/// <summary>
	/// Aborts a pending explosion: clears all interrupt tracks, resets the animation and the flag,
	/// so the next tick takes the request path again. Dead entities are left as they are.
	/// </summary>
	public static void ai_Explode_Cancel(cEntity e)
	{
		if (e.mIsDead)
		{
			return;
		}
		e.mSpineHelper.reset_InteruptTrack_All();
		e.animation_Reset();
		e.mAI_IsExploding = false;
	}

	/// <summary>
	/// Starts an explosion: faces the target, plays the explode animation and sets mAI_IsExploding,
	/// which makes processAI_FIXED_UPDATE call ai_Explode_Update on later ticks.
	/// </summary>
	public static void ai_Explode_Request(cEntity e, cEntity combatTarget)
	{
		if (combatTarget != null)
		{
			e.flip_Set(combatTarget.transform.position.x < e.transform.position.x);
		}
		e.animation_SetExplode();
		e.mAI_IsExploding = true;
	}

	/// <summary>
	/// Keeps an exploding entity closing in at speed 0.3 while facing its target. It cancels and
	/// drops the target when the target becomes invalid. It does the same on 250 ms ticks when the
	/// distance value reaches mAI_TargetFindRange squared times 3: with find range 4 the cutoff
	/// value is 48.
	/// </summary>
	public static void ai_Explode_Update(cEntity e, cEntity combatTarget)
	{
		if (!cAIManagerTQ.isCombatTargetValid(e, combatTarget, false) || (cUtil.isUniversalTimeActiveThisFrame_FIXED_UPDATE_250ms() && cUtil.distanceBetweenTwoPoints_NOSQUAREROOT(e.transform.position, combatTarget.transform.position) >= e.mAI_TargetFindRange * e.mAI_TargetFindRange * 3f))
		{
			cAIManagerTQ.ai_Explode_Cancel(e);
			cAIManagerTQ.setCombatTarget(e, null);
			return;
		}
		cAIManagerTQ.ai_MoveTowards(e, combatTarget.transform.position, e.mAI_TargetWalkTowardsRange, 0.3f);
		e.flip_Set(combatTarget.transform.position.x < e.transform.position.x);
	}

	/// <summary>
	/// Finishes an explosion, and only if one is in progress: clears animation tracks, fires a
	/// missile with attack direction straight up, then applies modifyHP_Percent with -1.1 to the
	/// exploding entity itself.
	/// </summary>
	public static void ai_Explode_Fulfil(cEntity e)
	{
		if (!e.mAI_IsExploding)
		{
			return;
		}
		e.mSpineHelper.reset_InteruptTrack_All();
		e.mAI_AttackDirection = Vector2.up;
		cCombatManager.enemy_RequestMissle(e, false);
		cGameChanger.modifyHP_Percent(e, -1.1f, null, true, true);
	}

	/// <summary>
	/// One combat tick. It drops the target when it is invalid or, on 250 ms ticks, when the
	/// distance value reaches 50 x find range squared (find range 4 gives 800). It may retarget in
	/// two-player mode, then optionally moves toward the target, faces it, aims, and asks the
	/// combat manager for a missile.
	/// </summary>
	public static void ai_DoCombat(cEntity e, cEntity combatTarget, bool moveTowards = true)
	{
		if (!cAIManagerTQ.isCombatTargetValid(e, combatTarget, false) || (cUtil.isUniversalTimeActiveThisFrame_FIXED_UPDATE_250ms() && cUtil.distanceBetweenTwoPoints_NOSQUAREROOT(e.transform.position, combatTarget.transform.position) >= e.mAI_TargetFindRange * e.mAI_TargetFindRange * 50f))
		{
			cAIManagerTQ.setCombatTarget(e, null);
			return;
		}
		// Two-player retargeting: on 250 ms ticks, with 17% chance, it switches to the other
		// player's controlled entity if that player is active and OK. The distance test is against
		// the current target. The rest of this call still uses the combatTarget parameter, so the
		// switch shows in movement and aim from the next tick.
		if (cPlayer.m2PlayerModeActive && e.mAI_CombatTarget.mControlledByPlayer != null && cUtil.isUniversalTimeActiveThisFrame_FIXED_UPDATE_250ms() && cUtil.randomChance(0.17f))
		{
			cPlayer playerNullAssert = cPlayer.getOtherPlayer(e.mAI_CombatTarget.mControlledByPlayer);
			if (playerNullAssert.mIsActive_)
			{
				if (playerNullAssert.mCurrentlyControllingEntity != null)
				{
					if (playerNullAssert.mCurrentlyControllingEntity.isOK(true))
					{
						if (cUtil.distanceBetweenTwoPoints_NOSQUAREROOT(e.transform.position, combatTarget.transform.position) < e.mAI_TargetFindRange * e.mAI_TargetFindRange * 10f)
						{
							cAIManagerTQ.setCombatTarget(e, playerNullAssert.mCurrentlyControllingEntity);
							if (e.mAI_CombatTarget == null)
							{
								return;
							}
						}
					}
				}
			}
		}
		if (moveTowards)
		{
			// Walk range and speed are scaled by per-entity multipliers, so the same aiType can
			// hold different stand-off distances.
			cAIManagerTQ.ai_MoveTowards(e, combatTarget.transform.position, e.mAI_TargetWalkTowardsRange * e.m_AI_MoveTowardsTarget_DistanceMult, e.m_AI_MovemovementSpeedMult);
		}
		e.flip_Set(combatTarget.transform.position.x < e.transform.position.x);
		c2DSideScroller_Turret turret = e.getTurret();
		if (turret != null)
		{
			turret.setRotation_AngleDegrees_ForAI_AimAt(e.transform.position, combatTarget.transform.position);
		}
		else
		{
			// Without a turret, attack direction runs from the missile spawn point for
			// side-scroller enemies, or from the entity's position otherwise, to the target,
			// normalised.
			e.mAI_AttackDirection = (combatTarget.transform.position - ((e is cEntityType_SideScrollerEnemy) ? (e as cEntityType_SideScrollerEnemy).battle_ResolveMisslePosition_SOURCE(true) : e.transform.position)).normalized;
		}
		cCombatManager.enemy_RequestMissle(e, true);
	}

	/// <summary>
	/// Single point for changing targets; setting the same target again does nothing. Going from no
	/// target to one applies a random 0.17 to 0.35 s cooldown, so the first shot is not instant.
	/// Clearing the target stops movement. Setting one resets a player entity's time-since-hit
	/// timer and refreshes its blink. Automove and path-finding are always removed so a plan made
	/// for the old target does not continue.
	/// </summary>
	public static void setCombatTarget(cEntity e, cEntity combatTarget)
	{
		if (e.mAI_CombatTarget == combatTarget)
		{
			return;
		}
		if (e.mAI_CombatTarget == null)
		{
			e.combat_Cooldown_Reset_Manual(cUtil.randomFloat(0.17f, 0.35f));
		}
		e.mAI_CombatTarget = combatTarget;
		e.mAI_WanderPosition = null;
		if (combatTarget == null)
		{
			e.animation_SetMoving(0f);
			cAIManagerTQ.stopMoving(e);
		}
		else
		{
			if (e.mPlayerData != null)
			{
				e.mPlayerData.mAI_TimeSinceLastHitCombatTarget = 0f;
			}
			e.blink_Update(true);
		}
		e.automove_Delete();
		e.pathFinding_Remove();
	}

	/// <summary>
	/// A target is valid when it passes isOK, is not the source itself and is not friendly with the
	/// source.
	/// </summary>
	public static bool isCombatTargetValid(cEntity source, cEntity target, bool checkingToFindNewTarget)
	{
		return target.isOK(true) && !(source == target) && !source.isFriendlyWith(target);
	}

	/// <summary>
	/// Random search over player entities. The per-tick chance is deltaTime * 25 * chanceMult *
	/// mAI_TargetFindChance: deltaTime 0.02 with both multipliers at 1 gives 0.5. The first valid
	/// player in array order within 2.4 x find range squared wins, not the nearest one.
	/// </summary>
	public static bool ai_FindCombatTarget(cEntity e, float chanceMult = 1f)
	{
		if (!cUtil.randomChance(Time.deltaTime * 25f * chanceMult * e.mAI_TargetFindChance))
		{
			return false;
		}
		for (int i = 0; i < cGameSaveManager.mPlayerEntitiesInGameSave.Length; i++)
		{
			cEntity candidate = cGameSaveManager.mPlayerEntitiesInGameSave[i];
			if (candidate != null && cAIManagerTQ.isCombatTargetValid(e, candidate, true) && cUtil.distanceBetweenTwoPoints_NOSQUAREROOT(e.transform.position, candidate.transform.position) < e.mAI_TargetFindRange * e.mAI_TargetFindRange * 2.4f)
			{
				cAIManagerTQ.setCombatTarget(e, candidate);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Writes the direction times speed into the staged velocity. y is only replaced when gravity
	/// is off, so a falling entity keeps falling. The entity faces left when x is negative; x of
	/// exactly 0 faces right.
	/// </summary>
	public static void ai_MoveInDirection(cEntity e, Vector3 direction, float speedMult = 1f)
	{
		cAIManagerTQ.mCurrent_Velocity.x = direction.x * speedMult;
		if (!cAIManagerTQ.mCurrent_AffectedByGravity)
		{
			cAIManagerTQ.mCurrent_Velocity.y = direction.y * speedMult;
		}
		e.flip_Set(cAIManagerTQ.mCurrent_Velocity.x < 0f);
	}

	/// <summary>
	/// Steers toward target and returns whether it is still moving. With gravity only the x
	/// distance is checked and y is zeroed before normalising, so ground entities never steer
	/// vertically. Without gravity a 2D check is used. Once the range check passes it stops and
	/// returns false, which callers use as the "arrived" signal.
	/// </summary>
	public static bool ai_MoveTowards(cEntity e, Vector3 target, float rangeCheck, float speedMult = 1f)
	{
		if (cAIManagerTQ.mCurrent_AffectedByGravity)
		{
			if (cUtil.checkDistanceBetweenTwoPoints(e.transform.position.x, target.x, rangeCheck))
			{
				cAIManagerTQ.stopMoving(e);
				return false;
			}
		}
		else if (cUtil.checkDistanceBetweenTwoPoints_NOSQUAREROOT(e.transform.position, target, rangeCheck))
		{
			cAIManagerTQ.stopMoving(e);
			return false;
		}
		Vector3 to = target - e.transform.position;
		if (cAIManagerTQ.mCurrent_AffectedByGravity)
		{
			to.y = 0f;
		}
		to.Normalize();
		cAIManagerTQ.ai_MoveInDirection(e, to, speedMult);
		return true;
	}

	/// <summary>
	/// Throttled re-roll of the offset a follower keeps from its target: on 100 ms ticks with 20%
	/// chance. Magnitudes are 0.9 to 1.7 tiles in x and 0.6 to 1.6 in y with random signs, shrunk
	/// by 0.7 while a combat target exists (x becomes 0.63 to 1.19).
	/// </summary>
	public static void aiMacro_RandomiseFollowTargetOffsets(cEntity e)
	{
		if (cUtil.isUniversalTimeActiveThisFrame_FIXED_UPDATE_100ms() && cUtil.randomChance(0.2f))
		{
			if (e.mAI_CombatTarget != null)
			{
				e.mFollowing_MapPosition_OffsetTileX = cUtil.randomFloat(0.9f, 1.7f) * cUtil.randomFloat1orMinus1() * 0.7f;
				e.mFollowing_MapPosition_OffsetTileY = cUtil.randomFloat(0.6f, 1.6f) * cUtil.randomFloat1orMinus1() * 0.7f;
				return;
			}
			e.mFollowing_MapPosition_OffsetTileX = cUtil.randomFloat(0.9f, 1.7f) * cUtil.randomFloat1orMinus1();
			e.mFollowing_MapPosition_OffsetTileY = cUtil.randomFloat(0.6f, 1.6f) * cUtil.randomFloat1orMinus1();
		}
	}

	/// <summary>
	/// Same offsets as aiMacro_RandomiseFollowTargetOffsets, rolled at once without the tick or
	/// chance gate.
	/// </summary>
	public override void aiMacro_RandomiseFollowTargetOffsets_instance_NOW(cEntity e)
	{
		if (e.mAI_CombatTarget != null)
		{
			e.mFollowing_MapPosition_OffsetTileX = cUtil.randomFloat(0.9f, 1.7f) * cUtil.randomFloat1orMinus1() * 0.7f;
			e.mFollowing_MapPosition_OffsetTileY = cUtil.randomFloat(0.6f, 1.6f) * cUtil.randomFloat1orMinus1() * 0.7f;
			return;
		}
		e.mFollowing_MapPosition_OffsetTileX = cUtil.randomFloat(0.9f, 1.7f) * cUtil.randomFloat1orMinus1();
		e.mFollowing_MapPosition_OffsetTileY = cUtil.randomFloat(0.6f, 1.6f) * cUtil.randomFloat1orMinus1();
	}

	/// <summary>
	/// Tries a leap attack; every guard must pass. The entity needs a positive leaping multiplier,
	/// must be neither attacking nor leaping, and must be off cooldown. The per-tick chance is
	/// deltaTime * chanceIn * mLeapingChanceMult * 0.5: deltaTime 0.02, chanceIn 6.4 and mult 1
	/// give 0.064. A leap toward the target (asRandomDir false) reads mAI_CombatTarget, so it needs
	/// one set.
	/// </summary>
	public static bool aiMacro_AttemptLeap(cEntity e, bool asRandomDir = false, float chanceIn = 1.2f)
	{
		if (e.mEntityData.mLeapingChanceMult <= 0f)
		{
			return false;
		}
		if (e.mAI_IsAttacking)
		{
			return false;
		}
		if (e.mAI_IsLeaping)
		{
			return false;
		}
		if (!e.combat_Cooldown_CanAttack())
		{
			return false;
		}
		if (!cUtil.randomChance(Time.deltaTime * chanceIn * e.mEntityData.mLeapingChanceMult * 0.5f))
		{
			return false;
		}
		Vector2 direction = Vector2.zero;
		if (asRandomDir)
		{
			// randomFloat(0, 2) - 1 gives each axis a value in [-1, 1] before normalising.
			direction.x = cUtil.randomFloat(0f, 2f) - 1f;
			direction.y = cUtil.randomFloat(0f, 2f) - 1f;
			direction.Normalize();
		}
		else
		{
			direction = (e.mAI_CombatTarget.transform.position - e.transform.position).normalized;
		}
		cAIManagerTQ.mWorkingProjectileData = DBProjectile.mDefaultProjectileData_EnemyLeap;
		e.mAI_AttackCurrentData = cAIManagerTQ.mWorkingProjectileData;
		e.mAI_AttackDirection = direction;
		e.mAI_IsAttacking = true;
		e.mAI_IsLeaping = true;
		// The animation length returned by play sets the timing: the leap movement lasts 95% of it
		// and the hit is spawned scaled to 70% of it.
		float animationDuration = e.mSpineHelper.play(cAIManagerTQ.mWorkingProjectileData.mAppearance_LinkedEntityAnimationName, false, 0, false, false, true, cUtil.randomFloat(0.9f, 1.1f), true, 0.1f, false);
		e.automove_Get(true).set(cEntityExtension_Automove.TYPE_LEAP, direction, global::cGameSettings.COMBAT_ENEMYLEAP_MOVEMENTSPEEDMULT, animationDuration * 0.95f, null, true, null, true);
		cAIManagerTQ.processAI_HitFromAnimation(e, animationDuration * 0.7f);
		return true;
	}

	/// <summary>
	/// Tries a scripted spell under the same attacking, leaping and cooldown guards as leaps. The
	/// per-tick chance is deltaTime * mSpells_ChanceToCast * chanceMultIn. It never casts from a
	/// tile that is LOS-black or a wall. Once past the checks it returns true even when the
	/// scripted attack does not run, so the caller skips its leap attempt that tick.
	/// </summary>
	public static bool aiMacro_AttemptSpell(cEntity e, float chanceMultIn = 1f)
	{
		if (e.mEntityData.mSpells_ChanceToCast <= 0f)
		{
			return false;
		}
		if (e.mAI_IsAttacking)
		{
			return false;
		}
		if (e.mAI_IsLeaping)
		{
			return false;
		}
		if (!e.combat_Cooldown_CanAttack_SpellOnly())
		{
			return false;
		}
		if (!cUtil.randomChance(Time.deltaTime * e.mEntityData.mSpells_ChanceToCast * chanceMultIn))
		{
			return false;
		}
		if (cMapManager.getTileSafe_IsLOSBlack_OR_Wall((int)e.mMapPosition.mX, (int)e.mMapPosition.mY))
		{
			return false;
		}
		Vector2 direction = (e.mAI_CombatTarget.transform.position - e.transform.position).normalized;
		e.mAI_AttackCurrentData = cAIManagerTQ.mWorkingProjectileData;
		e.mAI_AttackDirection = direction;
		if (DBProjectileTQ.scriptedAttack_Process_NPC(e, e.mEntityData, e.mEntityData.mSpells_ScriptedAttackIndex, direction))
		{
			e.animation_NPC_PlayAbilityCast_DontDoIfAlreadyAttackingOrLeaping(true);
		}
		return true;
	}

	/// <summary>
	/// Player-party version of the spell attempt, with a fixed per-tick chance of deltaTime * 0.9.
	/// Healing is tried first, with chance 1 minus the absolute HP-to-THP ratio. Next, creature
	/// spells are tried at 20% when creatures are in storage. Generic spells are the fallback. It
	/// returns true once past the guards even if no ability was found.
	/// </summary>
	public static bool aiMacro_AttemptSpell_Player(cEntity e)
	{
		if (e.mAI_IsAttacking)
		{
			return false;
		}
		if (e.mAI_IsLeaping)
		{
			return false;
		}
		if (!cUtil.randomChance(Time.deltaTime * 0.9f))
		{
			return false;
		}
		if (cMapManager.getTileSafe_IsLOSBlack_OR_Wall((int)e.mMapPosition.mX, (int)e.mMapPosition.mY))
		{
			return false;
		}
		e.mAI_AttackCurrentData = cAIManagerTQ.mWorkingProjectileData;
		cAbilityData ability = null;
		if (ability == null && DBAbility.mUseableSpellsForPlayerAI_Healing != null && cUtil.randomChance(1f - Mathf.Abs(e.mStatHP_ / e.mStatTHP)))
		{
			ability = DBAbility.getRandomAbility(e.mPlayerData, DBAbility.mUseableSpellsForPlayerAI_Healing);
		}
		if (ability == null && e.mPlayerData.mCreatureParty_Storage_Total > 0 && DBAbility.mUseableSpellsForPlayerAI_Creature != null && cUtil.randomChance(0.2f))
		{
			ability = DBAbility.getRandomAbility(e.mPlayerData, DBAbility.mUseableSpellsForPlayerAI_Creature);
		}
		if (ability == null && DBAbility.mUseableSpellsForPlayerAI_Generic != null)
		{
			ability = DBAbility.getRandomAbility(e.mPlayerData, DBAbility.mUseableSpellsForPlayerAI_Generic);
		}
		if (ability != null)
		{
			global::cGameChanger.ability_ProcessUse(ability, e, cUtil.randomChance(0.5f));
		}
		return true;
	}

	/// <summary>
	/// Uses a random recovery item from the entity's inventory, with the same guards and chance as
	/// aiMacro_AttemptSpell_Player. Potions are tried first. Then food or extra food is picked
	/// 50/50 when both lists exist, otherwise whichever list exists. Each lookup makes at most 10
	/// attempts.
	/// </summary>
	public static bool aiMacro_UseRecoveryItem_Player(cEntity e)
	{
		if (e.mAI_IsAttacking)
		{
			return false;
		}
		if (e.mAI_IsLeaping)
		{
			return false;
		}
		if (!cUtil.randomChance(Time.deltaTime * 0.9f))
		{
			return false;
		}
		cItemData item = null;
		if (DBItem.mItemArray_RecoveryItems_Potions != null)
		{
			item = DBItem.getRandomItem_CheckInv_Max10Attempts(e.mInventory, DBItem.mItemArray_RecoveryItems_Potions);
		}
		if (item == null)
		{
			if (DBItem.mItemArray_RecoveryItems_Food != null && DBItem.mItemArray_RecoveryItems_Food_Extra != null)
			{
				item = DBItem.getRandomItem_CheckInv_Max10Attempts(e.mInventory, (!cUtil.randomBool()) ? DBItem.mItemArray_RecoveryItems_Food_Extra : DBItem.mItemArray_RecoveryItems_Food);
			}
			else if (DBItem.mItemArray_RecoveryItems_Food != null)
			{
				item = DBItem.getRandomItem_CheckInv_Max10Attempts(e.mInventory, DBItem.mItemArray_RecoveryItems_Food);
			}
			else if (DBItem.mItemArray_RecoveryItems_Food_Extra != null)
			{
				item = DBItem.getRandomItem_CheckInv_Max10Attempts(e.mInventory, DBItem.mItemArray_RecoveryItems_Food_Extra);
			}
		}
		if (item != null)
		{
			global::cGameChanger.item_RequestUseItem(item, e, cUtil.randomBool());
		}
		return true;
	}

	/// <summary>
	/// Spawns the hit projectile for the current attack. The lifespan multiplier is the override
	/// divided by the data's base lifespan, or 1 without an override. A 1 s animation gives an
	/// override of 0.7 s, and against a 0.5 s lifespan that is 1.4.
	/// </summary>
	public static void processAI_HitFromAnimation(cEntity e, float durationOverrideIn = -1f)
	{
		if (e == null || !e.mIsActive || !e.isOK(true) || e.mAI_AttackCurrentData == null)
		{
			return;
		}
		cCombatManager.enemy_RequestProjectile_(e, e.mAI_AttackCurrentData, null, e.mAI_AttackDirection, 1f, (durationOverrideIn <= 0f) ? 1f : (durationOverrideIn / e.mAI_AttackCurrentData.mBehaviour_Lifespan), 1f, false);
	}

	/// <summary>
	/// Advances a resolved path by issuing automove walks node by node. Chasing and
	/// leader-following paths are dropped on 100 ms ticks once the entity is within 1.5 tiles of
	/// the goal entity, or the goal has moved more than 1.5 tiles from the path's end. A chase is
	/// also dropped when its target is gone. It returns false while an automove is still running or
	/// when the path is abandoned. Otherwise it returns true, including when no current node
	/// remains.
	/// </summary>
	public static bool aiMacro_PathFinding_Update(cEntity e, cPathFinding_2DTopDown_ResolvedPath p)
	{
		if (e == null || p == null)
		{
			return false;
		}
		if (p.mBehaviourType == cPathFinding_2DTopDown.BEHAVIOUR_NPC_CHASINGCOMBATTARGET)
		{
			if (cUtil.isUniversalTimeActiveThisFrame_FIXED_UPDATE_100ms() && (e.mAI_CombatTarget == null || e.mMapPosition.isInRange(e.mAI_CombatTarget.mMapPosition, 1.5f, 1.5f) || !e.mAI_CombatTarget.mMapPosition.isInRange(p.getFinalTargetPos(), 1.5f, 1.5f)))
			{
				e.pathFinding_Remove();
				return false;
			}
		}
		else if (p.mBehaviourType == cPathFinding_2DTopDown.BEHAVIOUR_NPC_FOLLOWINGLEADER)
		{
			if (e.mCreaturePartyData != null && e.mCreaturePartyData.mCreatureParty_BelongToPartyLeader != null && cUtil.isUniversalTimeActiveThisFrame_FIXED_UPDATE_100ms() && (e.mMapPosition.isInRange(e.mCreaturePartyData.mCreatureParty_BelongToPartyLeader.mMapPosition, 1.5f, 1.5f) || !e.mCreaturePartyData.mCreatureParty_BelongToPartyLeader.mMapPosition.isInRange(p.getFinalTargetPos(), 1.5f, 1.5f)))
			{
				e.pathFinding_Remove();
				return false;
			}
		}
		if (e.mExtension_Automove != null)
		{
			return false;
		}
		if (!p.getCurrentTargetPos(ref cAIManagerTQ.mWorking_ResolvedTargetPos))
		{
			e.pathFinding_Remove();
			return true;
		}
		e.mAI_WanderPosition = null;
		// Close enough to the current node (within 1.13 x the automove distance check) moves on to
		// the next node. At the last node the path is removed and the vertical facing reset.
		if ((cAIManagerTQ.mWorking_ResolvedTargetPos - e.transform.position).magnitude <= cGameSettings.ENTITY_AUTOMOVE_DISTANCECHECK * 1.13f)
		{
			if (p.bumpToNextNode(ref cAIManagerTQ.mWorking_ResolvedTargetPos))
			{
				e.automove_Get(true).set(cEntityExtension_Automove.TYPE_WALKTO, cAIManagerTQ.mWorking_ResolvedTargetPos, p.mMovementSpeedMult, 1.5f, null, true, null, true);
			}
			else
			{
				e.pathFinding_Remove();
				e.flip_RotateY(0f);
			}
		}
		else
		{
			// Each call spent away from the node counts as an attempt. At 6 the path is abandoned,
			// and an entity returning to spawn is teleported to its placeholder's load position
			// instead.
			p.mNumberOfAttemptsAtThisNode++;
			if (p.mNumberOfAttemptsAtThisNode >= 6)
			{
				e.automove_Delete();
				if (p.mBehaviourType == cPathFinding_2DTopDown.BEHAVIOUR_NPC_RETURNINGTOSPAWN)
				{
					cGameChanger.teleport_SendEntityTo(e, e.mLinkedPlaceholder.mMapPosition_FromMapLoad.mX, e.mLinkedPlaceholder.mMapPosition_FromMapLoad.mY, -1, true);
				}
				e.pathFinding_Remove();
				return false;
			}
			e.automove_Get(true).set(cEntityExtension_Automove.TYPE_WALKTO, cAIManagerTQ.mWorking_ResolvedTargetPos, p.mMovementSpeedMult, 1.5f, null, true, null, true);
		}
		return true;
	}

	/// <summary>
	/// Keeps a scheduled character's waypoint in line with the schedule. The schedule is
	/// re-resolved when the hour changes, or on 1500 ms ticks while the waypoint is inactive,
	/// unless the character ignores schedules. The waypoint is replaced only when the resolved hour
	/// points somewhere different, and it is active only when that hour has waypoint data. The
	/// waypoint is then advanced on every call.
	/// </summary>
	public static void aiMacro_Waypoint_Schedule_Update(cEntity e, global::cCharacterData c, cSchedule s, cWaypointCurrentlyFollowing w, bool wanderIfComplete = true)
	{
		if (e == null || c == null || s == null || w == null)
		{
			return;
		}
		if (global::cTimeOfDayManager.mHour != w.mHourLastSet || (!w.mIsActive && cUtil.isUniversalTimeActiveThisFrame_FIXED_UPDATE_1500ms()))
		{
			if (!c.mSchedule_Ignore)
			{
				cAIManagerTQ.mWorkingScheduleHour = s.resolveScheduleHour_CheckForIgnore();
				if (cAIManagerTQ.mWorkingScheduleHour != null && !w.isSameAs_Schedule(cAIManagerTQ.mWorkingScheduleHour.mWaypointData, cAIManagerTQ.mWorkingScheduleHour.mWaypoint_HeadTowardsEnd))
				{
					w.setWaypoint(ref w.mCurrent_ResolvedFromSchedule, cAIManagerTQ.mWorkingScheduleHour.mWaypointData, cAIManagerTQ.mWorkingScheduleHour.mWaypoint_HeadTowardsEnd, cAIManagerTQ.mWorkingScheduleHour.mMovementSpeedMult, false, 0f, true);
					w.setActive(cAIManagerTQ.mWorkingScheduleHour.mWaypointData != null);
				}
			}
		}
		cAIManagerTQ.aiMacro_Waypoint_Update(e, c, w, wanderIfComplete);
	}

	/// <summary>
	/// Walks an in-scope entity along its current waypoint sub-route by issuing automove walks. A
	/// completed route hands over to aiMacro_Wander around the character's anchor when allowed. A
	/// pending delay counts down with the game timer first. Reaching a node (within 0.3 tiles)
	/// picks the next one in the current direction, honouring shortcuts, and no next node marks the
	/// route complete.
	/// </summary>
	public static void aiMacro_Waypoint_Update(cEntity e, global::cCharacterData character_CanBeNull, cWaypointCurrentlyFollowing w, bool wanderIfComplete = true)
	{
		if (e == null || w == null)
		{
			return;
		}
		cWaypointCurrentlyFollowing_Sub sub = w.resolveSub();
		if (sub == null || sub.mWaypointData == null)
		{
			return;
		}
		if (sub.mHasCompleted)
		{
			if (wanderIfComplete && character_CanBeNull != null)
			{
				cAIManagerTQ.aiMacro_Wander(e, 0.7f, 0.4f, 0.4f, false, character_CanBeNull.mMapPosition_WanderAroundThisAnchoredPosition);
			}
			return;
		}
		if (w.mDelayBeforeContinue > 0f)
		{
			w.mDelayBeforeContinue -= Time.deltaTime * global::cGameTimer.mTimerMult_Generic;
			return;
		}
		e.mAI_WanderPosition = null;
		cGameChanger.schedule_SetState(null, character_CanBeNull, w.mHeadingTowardsEnd ? sub.mWaypointData.mScheduleState_WalkingTowards_End : sub.mWaypointData.mScheduleState_WalkingTowards_Start);
		// With no node chosen yet, the entity joins the route at the node nearest its map
		// position; if that still yields none, nothing happens this call.
		if (sub.mNode_HeadingTowards == null)
		{
			w.setWaypointNode(sub, sub.mWaypointData.findNearestNode(e.mMapPosition));
		}
		if (sub.mNode_HeadingTowards == null)
		{
			return;
		}
		if (e.mMapPosition.isInRange(sub.mNode_HeadingTowards, 0.3f, 0.3f))
		{
			w.setWaypointNode(sub, sub.mWaypointData.getNext(sub.mNode_HeadingTowards.mIndexInArray, w.mHeadingTowardsEnd, w.mFollowShortcut));
			if (sub.mNode_HeadingTowards != null)
			{
				e.automove_Get(true).set(cEntityExtension_Automove.TYPE_WALKTO, sub.mNode_HeadingTowards.getUnityPosition(), w.mMovementSpeedMult, 1.5f, null, true, null, true);
				return;
			}
			w.setAsCompleted(sub, true, character_CanBeNull);
			return;
		}
		else
		{
			// Each call spent away from the node counts as an attempt; once the count reaches 6
			// the entity is teleported onto that node.
			w.mNumberOfAttemptsAtThisNode++;
			if (w.mNumberOfAttemptsAtThisNode >= 6)
			{
				cGameChanger.teleport_SendEntityTo(e, sub.mNode_HeadingTowards.mX, sub.mNode_HeadingTowards.mY, -1, true);
				return;
			}
			e.automove_Get(true).set(cEntityExtension_Automove.TYPE_WALKTO, sub.mNode_HeadingTowards.getUnityPosition(), w.mMovementSpeedMult, 1.5f, null, true, null, true);
			return;
		}
	}

	/// <summary>
	/// Out-of-scope version of the schedule update. Because it is already called only once per
	/// second, it re-resolves on every call while the waypoint is inactive. It re-sets the waypoint
	/// whenever an hour is resolved, without the same-waypoint comparison.
	/// </summary>
	public static void aiMacro_Waypoint_Schedule_Update_CharacterNotInScope_Every1000ms(global::cCharacterData c, cSchedule s, cWaypointCurrentlyFollowing w)
	{
		if (c == null || s == null || w == null)
		{
			return;
		}
		if (global::cTimeOfDayManager.mHour != w.mHourLastSet || !w.mIsActive)
		{
			if (!c.mSchedule_Ignore)
			{
				cAIManagerTQ.mWorkingScheduleHour = s.resolveScheduleHour_CheckForIgnore();
				if (cAIManagerTQ.mWorkingScheduleHour != null)
				{
					w.setWaypoint(ref w.mCurrent_ResolvedFromSchedule, cAIManagerTQ.mWorkingScheduleHour.mWaypointData, cAIManagerTQ.mWorkingScheduleHour.mWaypoint_HeadTowardsEnd, cAIManagerTQ.mWorkingScheduleHour.mMovementSpeedMult, false, 0f, true);
					w.setActive(cAIManagerTQ.mWorkingScheduleHour.mWaypointData != null);
				}
			}
		}
		cAIManagerTQ.aiMacro_Waypoint_Update_CharacterNotInScope_Every1000ms(c, w);
	}

	/// <summary>
	/// Moves an out-of-scope character one node per call by teleporting it straight onto the node
	/// it was heading for, then choosing the next one with shortcuts off. At roughly one call per
	/// second the character hops node to node until the route is marked complete.
	/// </summary>
	public static void aiMacro_Waypoint_Update_CharacterNotInScope_Every1000ms(global::cCharacterData c, cWaypointCurrentlyFollowing w)
	{
		if (c == null || w == null)
		{
			return;
		}
		cWaypointCurrentlyFollowing_Sub sub = w.resolveSub();
		if (sub == null || sub.mWaypointData == null)
		{
			return;
		}
		if (sub.mHasCompleted)
		{
			return;
		}
		cGameChanger.schedule_SetState(null, c, w.mHeadingTowardsEnd ? sub.mWaypointData.mScheduleState_WalkingTowards_End : sub.mWaypointData.mScheduleState_WalkingTowards_Start);
		if (sub.mNode_HeadingTowards == null)
		{
			w.setWaypointNode(sub, sub.mWaypointData.findNearestNode(c.mMapPosition_Current_));
		}
		if (sub.mNode_HeadingTowards == null)
		{
			return;
		}
		cGameChanger.teleport_SendOutOfScopeCharacterTo(c, sub.mNode_HeadingTowards.mX, sub.mNode_HeadingTowards.mY, -100);
		w.setWaypointNode(sub, sub.mWaypointData.getNext(sub.mNode_HeadingTowards.mIndexInArray, w.mHeadingTowardsEnd, false));
		if (sub.mNode_HeadingTowards == null)
		{
			w.setAsCompleted(sub, true, c);
		}
	}

	/// <summary>
	/// Top-down combat driver. An active path always takes priority. While a non-leap attack plays,
	/// the entity stays close or closes in without offset, and keeps its attack direction aimed at
	/// the target. Otherwise it tries a spell, then a leap, with higher chances when in range (1.6,
	/// 6.4) than out of range (1.4, 0.48). In range it idles facing the target. Out of range it
	/// closes in using its follow offsets and occasionally asks for a path.
	/// </summary>
	public static void aiMacro_UpdateCombatTarget(cEntity e, bool isRanged = false)
	{
		if (e.mAI_CombatTarget == null)
		{
			return;
		}
		if (e.mPathFinding_ResolvedPath != null)
		{
			cAIManagerTQ.aiMacro_PathFinding_Update(e, e.mPathFinding_ResolvedPath);
			return;
		}
		if (e.mAI_IsAttacking && !e.mAI_IsLeaping)
		{
			if (e.mMapPosition.isInRange(e.mAI_CombatTarget.mMapPosition, 1f, 0.96f))
			{
				e.flip_Set(e.mAI_CombatTarget.mMapPosition.mX < e.mMapPosition.mX);
			}
			else
			{
				cAIManagerTQ.aiMacro_MoveTowards_ReturnFalseIfEndReached(e, e.mAI_CombatTarget.mMapPosition, 1f, true, 0f, 0f);
			}
			e.mAI_AttackDirection = (e.mAI_CombatTarget.transform.position - e.transform.position).normalized;
			return;
		}
		if (!e.mAI_IsLeaping)
		{
			e.flip_Set(e.mAI_CombatTarget.mMapPosition.mX < e.mMapPosition.mX);
			// Range windows are 1 x 0.96 tiles when isRanged is true and 4.1 x 3.2 tiles
			// otherwise.
			if (e.mMapPosition.isInRange(e.mAI_CombatTarget.mMapPosition, isRanged ? 1f : 4.1f, isRanged ? 0.96f : 3.2f))
			{
				if (cAIManagerTQ.aiMacro_AttemptSpell(e, 1.6f))
				{
					return;
				}
				if (cAIManagerTQ.aiMacro_AttemptLeap(e, false, 6.4f))
				{
					return;
				}
				e.flip_RotateY(e.mAI_CombatTarget.mMapPosition.mY - e.mMapPosition.mY);
				e.animation_SetMoving(0f);
				return;
			}
			else
			{
				if (cAIManagerTQ.aiMacro_AttemptSpell(e, 1.4f))
				{
					return;
				}
				if (cAIManagerTQ.aiMacro_AttemptLeap(e, false, 0.48000002f))
				{
					return;
				}
				// Stuck detection. When the 1000 ms toggle is on and a 10% chance passes, the
				// current tile is compared with the last sample. Still within 0.9 tiles means the
				// entity made no progress, so a chasing path is requested. If that request fails,
				// the sample is reset to 0,0 so the next check records a fresh position instead of
				// retrying at once.
				if (cUtil.getUniversalTimeTOGGLE_FIXED_UPDATE_1000ms() && cUtil.randomChance(0.1f))
				{
					if (e.mMapPosition.isInRange(e.mPathFinding_LastCheckedTilePosX, e.mPathFinding_LastCheckedTilePosY, 0.9f, 0.9f))
					{
						if (cPathFinding_2DTopDown.request(e, e.mAI_CombatTarget.mMapPosition, 1f, cPathFinding_2DTopDown.BEHAVIOUR_NPC_CHASINGCOMBATTARGET))
						{
							return;
						}
						e.mPathFinding_LastCheckedTilePosX = 0f;
						e.mPathFinding_LastCheckedTilePosY = 0f;
					}
					else
					{
						e.mPathFinding_LastCheckedTilePosX = e.mMapPosition.mX;
						e.mPathFinding_LastCheckedTilePosY = e.mMapPosition.mY;
					}
				}
				cAIManagerTQ.aiMacro_MoveTowards_ReturnFalseIfEndReached(e, e.mAI_CombatTarget.mMapPosition, 1f, true, e.mFollowing_MapPosition_OffsetTileX, e.mFollowing_MapPosition_OffsetTileY);
			}
		}
	}

	/// <summary>
	/// Combat driver for AI-controlled player-party entities. It gives up on a target after 4.5 s
	/// of game time without a reset of mAI_TimeSinceLastHitCombatTarget. Fully ranged members use
	/// the 4.1 x 3.2 window and shoot both in and out of range, shooting after closing in. Melee
	/// members use 1 x 0.96 and shoot only in range. Spells and leaps are tried first, as in the
	/// enemy version.
	/// </summary>
	public static void aiMacro_UpdateCombatTarget_Player(cEntity e)
	{
		if (e.mAI_CombatTarget == null)
		{
			return;
		}
		if (e.mPathFinding_ResolvedPath != null)
		{
			cAIManagerTQ.aiMacro_PathFinding_Update(e, e.mPathFinding_ResolvedPath);
			return;
		}
		e.mPlayerData.mAI_TimeSinceLastHitCombatTarget += Time.deltaTime * global::cGameTimer.mTimerMult_Generic;
		if (e.mPlayerData.mAI_TimeSinceLastHitCombatTarget >= 4.5f)
		{
			cAIManagerTQ.setCombatTarget(e, null);
			return;
		}
		if (e.mAI_IsAttacking && !e.mAI_IsLeaping)
		{
			// A fully ranged member keeps its position during an attack and only turns to face the
			// target.
			if (e.mPlayerData.mAI_HasRangedAttack_FullyRanged)
			{
				e.flip_Set(e.mAI_CombatTarget.mMapPosition.mX < e.mMapPosition.mX);
			}
			else
			{
				if (e.mMapPosition.isInRange(e.mAI_CombatTarget.mMapPosition, 1f, 0.96f))
				{
					e.flip_Set(e.mAI_CombatTarget.mMapPosition.mX < e.mMapPosition.mX);
				}
				else
				{
					cAIManagerTQ.aiMacro_MoveTowards_ReturnFalseIfEndReached(e, e.mAI_CombatTarget.mMapPosition, 1f, true, 0f, 0f);
				}
				e.mAI_AttackDirection = (e.mAI_CombatTarget.transform.position - e.transform.position).normalized;
			}
			return;
		}
		if (!e.mAI_IsLeaping)
		{
			e.flip_Set(e.mAI_CombatTarget.mMapPosition.mX < e.mMapPosition.mX);
			if (e.mPlayerData.mAI_HasRangedAttack_FullyRanged)
			{
				if (e.mMapPosition.isInRange(e.mAI_CombatTarget.mMapPosition, 4.1f, 3.2f))
				{
					if (cAIManagerTQ.aiMacro_AttemptSpell_Player(e))
					{
						return;
					}
					if (cAIManagerTQ.aiMacro_AttemptLeap(e, false, 6.4f))
					{
						return;
					}
					e.flip_RotateY(e.mAI_CombatTarget.mMapPosition.mY - e.mMapPosition.mY);
					e.animation_SetMoving(0f);
					cCombatManager.combat_PlayerRequestShoot_FromAI(e, e.mAI_CombatTarget);
					return;
				}
				else
				{
					if (cAIManagerTQ.aiMacro_AttemptSpell_Player(e))
					{
						return;
					}
					if (cAIManagerTQ.aiMacro_AttemptLeap(e, false, 0.6f))
					{
						return;
					}
					if (cUtil.getUniversalTimeTOGGLE_FIXED_UPDATE_1000ms() && cUtil.randomChance(0.1f))
					{
						if (e.mMapPosition.isInRange(e.mPathFinding_LastCheckedTilePosX, e.mPathFinding_LastCheckedTilePosY, 0.9f, 0.9f))
						{
							if (cPathFinding_2DTopDown.request(e, e.mAI_CombatTarget.mMapPosition, 1f, cPathFinding_2DTopDown.BEHAVIOUR_NPC_CHASINGCOMBATTARGET))
							{
								return;
							}
							e.mPathFinding_LastCheckedTilePosX = 0f;
							e.mPathFinding_LastCheckedTilePosY = 0f;
						}
						else
						{
							e.mPathFinding_LastCheckedTilePosX = e.mMapPosition.mX;
							e.mPathFinding_LastCheckedTilePosY = e.mMapPosition.mY;
						}
					}
					cAIManagerTQ.aiMacro_MoveTowards_ReturnFalseIfEndReached(e, e.mAI_CombatTarget.mMapPosition, 1f, true, e.mFollowing_MapPosition_OffsetTileX, e.mFollowing_MapPosition_OffsetTileY);
					cCombatManager.combat_PlayerRequestShoot_FromAI(e, e.mAI_CombatTarget);
				}
			}
			else if (e.mMapPosition.isInRange(e.mAI_CombatTarget.mMapPosition, 1f, 0.96f))
			{
				if (cAIManagerTQ.aiMacro_AttemptSpell_Player(e))
				{
					return;
				}
				if (cAIManagerTQ.aiMacro_AttemptLeap(e, false, 6.4f))
				{
					return;
				}
				e.flip_RotateY(e.mAI_CombatTarget.mMapPosition.mY - e.mMapPosition.mY);
				e.animation_SetMoving(0f);
				cCombatManager.combat_PlayerRequestShoot_FromAI(e, e.mAI_CombatTarget);
				return;
			}
			else
			{
				if (cAIManagerTQ.aiMacro_AttemptSpell_Player(e))
				{
					return;
				}
				if (cAIManagerTQ.aiMacro_AttemptLeap(e, false, 0.6f))
				{
					return;
				}
				if (cUtil.getUniversalTimeTOGGLE_FIXED_UPDATE_1000ms() && cUtil.randomChance(0.1f))
				{
					if (e.mMapPosition.isInRange(e.mPathFinding_LastCheckedTilePosX, e.mPathFinding_LastCheckedTilePosY, 0.9f, 0.9f))
					{
						if (cPathFinding_2DTopDown.request(e, e.mAI_CombatTarget.mMapPosition, 1f, cPathFinding_2DTopDown.BEHAVIOUR_NPC_CHASINGCOMBATTARGET))
						{
							return;
						}
						e.mPathFinding_LastCheckedTilePosX = 0f;
						e.mPathFinding_LastCheckedTilePosY = 0f;
					}
					else
					{
						e.mPathFinding_LastCheckedTilePosX = e.mMapPosition.mX;
						e.mPathFinding_LastCheckedTilePosY = e.mMapPosition.mY;
					}
				}
				cAIManagerTQ.aiMacro_MoveTowards_ReturnFalseIfEndReached(e, e.mAI_CombatTarget.mMapPosition, 1f, true, e.mFollowing_MapPosition_OffsetTileX, e.mFollowing_MapPosition_OffsetTileY);
			}
		}
	}

	/// <summary>
	/// Searches every entity around basedAroundPosition, which defaults to the entity's own tile,
	/// within 7 x 5 tiles scaled by rangeMultIn. It runs only on a deltaTime * chanceMult roll and
	/// never from a LOS-black tile. mStaticArray is scanned first, then each unique prefab's map
	/// presenter entities. The first valid candidate in that order becomes the target.
	/// </summary>
	public static bool aiMacro_FindCombatTarget(cEntity e, float rangeMultIn = 1f, float chanceMult = 1f, cMapPosition basedAroundPosition = null)
	{
		if (!cUtil.randomChance(Time.deltaTime * chanceMult))
		{
			return false;
		}
		if (cMapManager.getTileSafe_IsLOSBlack((int)e.mMapPosition.mX, (int)e.mMapPosition.mY))
		{
			return false;
		}
		if (basedAroundPosition == null)
		{
			basedAroundPosition = e.mMapPosition;
		}
		for (int i = 0; i < cEntity.mStaticArrayTotal; i++)
		{
			cEntity candidate = cEntity.mStaticArray[i];
			if (cAIManagerTQ.isCombatTargetValid(e, candidate, true) && basedAroundPosition.isInRange(candidate.mMapPosition, 7f * rangeMultIn, 5f * rangeMultIn))
			{
				cAIManagerTQ.setCombatTarget(e, candidate);
				return true;
			}
		}
		cUniquePrefabData prefabData = null;
		for (int j = 0; j < DBEntity.mUniquePrefabData_Total; j++)
		{
			prefabData = DBEntity.mUniquePrefabData[j];
			if (prefabData != null)
			{
				for (int k = 0; k < prefabData.mMapPresenterTotal; k++)
				{
					cEntity candidate = prefabData.mMapPresenter_Entity[k];
					if (cAIManagerTQ.isCombatTargetValid(e, candidate, true) && basedAroundPosition.isInRange(candidate.mMapPosition, 7f * rangeMultIn, 5f * rangeMultIn))
					{
						cAIManagerTQ.setCombatTarget(e, candidate);
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the first alive player entity in the current party within rangeX by rangeY tiles of
	/// e, or null when there is none.
	/// </summary>
	public static cEntity aiMacro_IsNearPlayer(cEntity e, float rangeX, float rangeY)
	{
		for (int i = 0; i < cGameSaveManager.mPlayerEntitiesInGameSave.Length; i++)
		{
			cEntity player = cGameSaveManager.mPlayerEntitiesInGameSave[i];
			if (player != null && player.mPlayerData != null && player.mPlayerData.isInCurrentParty() && player.isOK(true) && e.mMapPosition.isInRange(player.mMapPosition, rangeX, rangeY))
			{
				return player;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns an NPC to its spawn point, checked on 1500 ms ticks. Further than 0.4 tiles away it
	/// walks back by automove with a path-finding action to the spawn point attached. At the spawn
	/// point it resets vertical facing and has a 20% chance to face a random side.
	/// </summary>
	public static void aiMacro_NPC_GoBackToSpawnPos(cEntity e, cMapPosition spawnPos, float speedMultIn = 1f)
	{
		if (cUtil.isUniversalTimeActiveThisFrame_FIXED_UPDATE_1500ms())
		{
			if (!e.mMapPosition.isInRange(spawnPos, 0.4f, 0.4f))
			{
				e.mAI_WanderPosition = null;
				e.automove_Get(true).set(cEntityExtension_Automove.TYPE_WALKTO, spawnPos.getUnityPosition(), speedMultIn, 8f, null, true, cAction.crPathFinding_ToSpawnPoint(false, 1f, null), true);
				return;
			}
			e.flip_RotateY(0f);
			if (cUtil.randomChance(0.2f))
			{
				e.flip_Set(cUtil.randomBool());
				return;
			}
		}
	}

	/// <summary>
	/// Out-of-scope return to spawn, checked on 5000 ms ticks. The character is teleported to its
	/// load position only when it is away from it and that tile is outside the map presenter's tile
	/// scope, so the jump happens where no visible entity stands.
	/// </summary>
	public static void aiMacro_NPC_GoBackToSpawnPos_CharacterNotInScope(global::cCharacterData c, global::cEntityPlaceholder e)
	{
		if (cUtil.isUniversalTimeActiveThisFrame_5000ms())
		{
			if (c == null || e == null)
			{
				return;
			}
			if (!e.mMapPosition.isInRange(e.mMapPosition_FromMapLoad, 0.4f, 0.4f) && !cMapPresenter.isInMapPresenterTileScope((int)e.mMapPosition_FromMapLoad.mX, (int)e.mMapPosition_FromMapLoad.mY))
			{
				global::cGameChanger.teleport_SendOutOfScopeCharacterTo(c, e.mMapPosition_FromMapLoad.mX, e.mMapPosition_FromMapLoad.mY, -100);
				return;
			}
		}
	}

	public static void aiMacro_Wander(cEntity e, float chanceToFindNewWanderTarget = 0.7f, float speedMultIn = 0.4f, float rangeMultIn = 1f, bool forceNewTarget = false, cMapPosition wanderAroundThisAnchoredPosition = null)
	{
	}

	/// <summary>
	/// Moves directly toward a map position plus tile offsets by setting the rigidbody velocity. It
	/// returns false once within one pixel width, or when a blocked pit tile stops it. After moving
	/// it keeps mMapPosition, and the linked character's current position, in step with the
	/// transform. Flying entities and allowMoveIntoPit skip the pit test.
	/// </summary>
	public static bool aiMacro_MoveTowards_ReturnFalseIfEndReached(cEntity e, cMapPosition targetMapPositionIn, float speedMultIn = 1f, bool allowMoveIntoPit = true, float tileOffsetXIn = 0f, float tileOffsetYIn = 0f)
	{
		Vector3 direction = targetMapPositionIn.getUnityPosition_Vector3(tileOffsetXIn, tileOffsetYIn) - e.transform.position;
		float distance = direction.magnitude;
		if (distance <= global::cGameSettings.UNITY_PIXELW)
		{
			e.animation_SetMoving(0f);
			return false;
		}
		// Direction is already unit length after dividing by distance; the distance guard above
		// keeps this division away from zero.
		direction = (direction / distance).normalized;
		e.flip_Set(direction.x < 0f);
		e.setRigidbyVelocity(ref direction, speedMultIn);
		if (allowMoveIntoPit || e.mEntityData.mBaseType == DBEntity.BASETYPE_FLYING)
		{
			cAIManagerTQ.mWorkingPosition.setFromUnityPosition(e.transform.position);
		}
		else
		{
			cAIManagerTQ.mWorkingMapPosition.setFromUnityPosition(e.transform.position);
			// Pit or invalid tile: the entity is snapped back to its last map position and the map
			// position is not updated.
			if (cMapManager.isTile_PitOrInvalid_Safe((int)cAIManagerTQ.mWorkingMapPosition.mX, (int)cAIManagerTQ.mWorkingMapPosition.mY))
			{
				e.transform.position = e.mMapPosition.getUnityPosition();
				e.setSortingOrder(0f);
				return false;
			}
			cAIManagerTQ.mWorkingPosition.set(cAIManagerTQ.mWorkingMapPosition);
		}
		e.setSortingOrder(0f);
		e.mMapPosition.set(cAIManagerTQ.mWorkingPosition.mX, cAIManagerTQ.mWorkingPosition.mY);
		if (e.mLinkedPlaceholder != null && e.mLinkedPlaceholder.mCharacterData != null)
		{
			e.mLinkedPlaceholder.mCharacterData.mMapPosition_Current_.set(cAIManagerTQ.mWorkingPosition.mX, cAIManagerTQ.mWorkingPosition.mY);
		}
		e.flip_RotateY(direction.y);
		// The flag flips on each call, so the stood-still test runs every second call. It compares
		// against the position saved two calls earlier and shows walking only if the entity
		// actually moved, e.g. while pushing against a wall.
		e.mMoveToPostion_PreviousFramePosition_CheckEvery2Frames = !e.mMoveToPostion_PreviousFramePosition_CheckEvery2Frames;
		if (e.mMoveToPostion_PreviousFramePosition_CheckEvery2Frames)
		{
			if (e.mMoveToPostion_PreviousFramePosition.x == e.transform.position.x && e.mMoveToPostion_PreviousFramePosition.y == e.transform.position.y)
			{
				e.animation_SetMoving(0f);
			}
			else
			{
				e.animation_SetMoving(speedMultIn);
			}
			e.mMoveToPostion_PreviousFramePosition = e.transform.position;
		}
		return true;
	}

	/// <summary>
	/// Scratch tile position reused by every call of aiMacro_MoveTowards_ReturnFalseIfEndReached;
	/// its value is only meaningful within one call.
	/// </summary>
	private static cMapPosition mWorkingMapPosition = new cMapPosition(0f, 0f, 0);

	/// <summary>
	/// Projectile data last chosen by aiMacro_AttemptLeap; the spell macros also copy it into
	/// mAI_AttackCurrentData.
	/// </summary>
	private static cProjectileData mWorkingProjectileData = null;

	/// <summary>
	/// Scratch for the schedule hour resolved in the schedule updates; overwritten on every
	/// resolution.
	/// </summary>
	private static cScheduleHour mWorkingScheduleHour = null;

	private static cEntity mWorking_PartyLeader = null;

	private static cMapPosition mWorking_MapPosition_Creature = new cMapPosition(0f, 0f, 0);

	/// <summary>
	/// Filled by reference by getCurrentTargetPos and bumpToNextNode in aiMacro_PathFinding_Update.
	/// </summary>
	private static Vector3 mWorking_ResolvedTargetPos;

	/// <summary>
	/// Entity whose velocity is currently staged; stopMoving compares against it to choose between
	/// editing the staged copy and zeroing the rigidbody.
	/// </summary>
	private static cEntity mCurrent_Processing;

	/// <summary>
	/// Staged velocity shared by processAI_FIXED_UPDATE and its helpers; only meaningful between
	/// staging and write-back for one entity.
	/// </summary>
	private static Vector3 mCurrent_Velocity;

	/// <summary>
	/// Staged gravity flag: when true, helpers keep y for falling and steering uses the x axis
	/// only.
	/// </summary>
	private static bool mCurrent_AffectedByGravity;

	/// <summary>
	/// Straight-down direction for the ground box cast in ai_DoGravity.
	/// </summary>
	public static Vector2 mPhysics_RaycastDirection_D = new Vector2(0f, -1f);

	/// <summary>
	/// Behaviour selector compared by processAI_FIXED_UPDATE; names ending in NoGravity are the
	/// branches that skip ai_DoGravity.
	/// </summary>
	public enum aiType
	{
		npcWandering,
		npcStoodStill,
		npcStoodStill_DontFlip_NoGravity,
		enemyGeneric,
		enemyExploding,
		enemyMelee,
		enemyFlying,
		enemyGeneric_StayStill,
		enemyGeneric_StayStill_NoGravity,
		npcStoodStill_NoGravity,
		npcStoodStill_LookAtPlayer_NoGravity,
		partyHM_FollowPlayer,
		door,
		passengerPlaceHolder
	}
}
