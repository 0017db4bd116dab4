/*
 * Picks the entities an ability hits. The constructor fixes the targeting rules. getTargetEntities
 * then returns one of four things: the caster alone for self-cast, the living creature party plus
 * other saved players under the party override, the single best match when mMaxTargets is 1, or
 * every qualifying entity up to mMaxTargets. Candidates come from cEntity's static array and from
 * each unique prefab's map presenters, and each passes through
 * getTargetEntities_DoesEntityMeetRequirements. Matches build up in a static working list and in
 * best-match fields that are reset at the start of each non-self-cast call, so calls must not
 * overlap.
 */
using UnityEngine;

public class cAbilityTargetingData
{
    public const byte RULEOVERRIDE_NONE = 0;
    public const byte RULEOVERRIDE_JUSTGET_PARTY_ALIVE_ONLY = 1;

    public int mMaxTargets = 1;
    public int mNumberToShootAtFoundTarget = 1;
    public float mDelayBetweenEachShotAtSameTarget = 0.1f;

    public bool mRule_SelfCast = true;
    public bool mRule_AllowAlive = true;
    public bool mRule_AllowDead;
    public bool mRule_AllowEnemies = true;
    public bool mRule_AllowFriends_CharactersAndCreaturesOnly;
    public cStatusData mRule_DontTargetIfHasThisStatus;
    public float mRule_MaxDistanceCheck = -1f;
    public byte mRuleOVERRIDE;

    public bool mPrioritize_Party = true;
    public bool mPrioritize_LowestHPPercent;

    public cEntity mWorking_Finding_BestMatch;
    public float mWorking_Finding_BestMatch_Distance;
    public float mWorking_Finding_BestMatch_HPPercent;

    public bool mFinal_AnyFinalToDo;
    public bool mFinal_TeleportTargetsNearSource_CreaturePartyOnly;

    /// <summary>
    /// This list is shared by every instance. It grows when full and is never shrunk, so slots past
    /// mWorkingEntityList_Total can hold entries left from earlier calls.
    /// </summary>
    private static cEntity[] mWorkingEntityList = new cEntity[10];
    private static int mWorkingEntityList_Total;

    public cAbilityTargetingData(bool selfCastIn, bool allowEnemies = true, bool allowFriends = false, bool allowFriends_PrioritizeParty = false, bool allowFriends_PartyOnly_PrioritizeLowestHPPercent = false, int maxTargetsIn_NEGATIVE_FOR_UNLIMITED = 1, int numberToShootAtTheseTargets = 1, float delayBetweenEachShotAtSameTarget = 0.16f, bool allowAlive = true, bool allowDead = false, cStatusData dontAllowIfHasThisStatus = null, bool final_TeleportTargetsNearSource_CreaturePartyOnly = false, byte ruleOverrideIn = RULEOVERRIDE_NONE, float maxDistanceCheck_0ForNoMax = 2.8f)
    {
        // A value of 0 or below is never reported full by workingList_IsFull, so it collects every
        // qualifying entity.
        mMaxTargets = maxTargetsIn_NEGATIVE_FOR_UNLIMITED;
        mNumberToShootAtFoundTarget = numberToShootAtTheseTargets;
        mDelayBetweenEachShotAtSameTarget = delayBetweenEachShotAtSameTarget;

        mRule_SelfCast = selfCastIn;
        mRule_AllowAlive = allowAlive;
        mRule_AllowDead = allowDead;
        mRule_AllowEnemies = allowEnemies;
        mRule_AllowFriends_CharactersAndCreaturesOnly = allowFriends;
        mRule_DontTargetIfHasThisStatus = dontAllowIfHasThisStatus;
        // The distance check runs only when this is above 0, so 0 or a negative value turns it
        // off.
        mRule_MaxDistanceCheck = maxDistanceCheck_0ForNoMax;
        mRuleOVERRIDE = ruleOverrideIn;

        mPrioritize_Party = allowFriends_PrioritizeParty;
        mPrioritize_LowestHPPercent = allowFriends_PartyOnly_PrioritizeLowestHPPercent;

        mFinal_TeleportTargetsNearSource_CreaturePartyOnly = final_TeleportTargetsNearSource_CreaturePartyOnly;
        // Teleporting is the only final option, so this flag simply mirrors it.
        mFinal_AnyFinalToDo = mFinal_TeleportTargetsNearSource_CreaturePartyOnly;
    }

    /// <summary>
    /// targetEntities is replaced only when something qualifies; when nothing does, the caller's
    /// array is left as it was.
    /// </summary>
    public void getTargetEntities(ref cEntity[] targetEntities, cEntity sourceEntityIn)
    {
        if (mRule_SelfCast)
        {
            // Self-cast skips every rule check, including alive, dead and distance.
            targetEntities = new cEntity[] { sourceEntityIn };
            if (mFinal_AnyFinalToDo)
            {
                getTargetEntities_DoFinal(ref targetEntities, sourceEntityIn);
            }
            return;
        }

        mWorkingEntityList_Total = 0;
        mWorking_Finding_BestMatch = null;
        mWorking_Finding_BestMatch_Distance = 0f;
        mWorking_Finding_BestMatch_HPPercent = 0f;

        // The party override ignores the other rules and distance. The party list is filtered only
        // by death, while the saved-player loop also skips the source itself.
        if (mRuleOVERRIDE == RULEOVERRIDE_JUSTGET_PARTY_ALIVE_ONLY)
        {
            cPlayerData playerData = sourceEntityIn.mPlayerData;
            if (playerData != null)
            {
                for (int partyIndex = 0; partyIndex < playerData.mCreatureParty_EntityList_Total; partyIndex++)
                {
                    cEntity partyMember = playerData.mCreatureParty_EntityList[partyIndex];
                    if (!partyMember.mIsDead)
                    {
                        workingList_Add(partyMember);
                    }
                }
            }

            cEntity[] savedPlayers = cGameSaveManager.mPlayerEntitiesInGameSave;
            for (int playerIndex = 0; playerIndex < savedPlayers.Length; playerIndex++)
            {
                cEntity player = savedPlayers[playerIndex];
                if (!player.mIsDead && player != sourceEntityIn)
                {
                    workingList_Add(player);
                }
            }

            workingList_CopyToTargets(ref targetEntities, sourceEntityIn);
            return;
        }

        // With a single target, every candidate is scanned with no early exit, and each one that
        // passes competes in getTargetEntities_QueryBestMatch instead of being collected.
        if (mMaxTargets == 1)
        {
            for (int entityIndex = 0; entityIndex < cEntity.mStaticArrayTotal; entityIndex++)
            {
                getTargetEntities_DoesEntityMeetRequirements(cEntity.mStaticArray[entityIndex], sourceEntityIn, true, false);
            }
            for (int prefabIndex = 0; prefabIndex < DBEntity.mUniquePrefabData_Total; prefabIndex++)
            {
                var prefabData = DBEntity.mUniquePrefabData[prefabIndex];
                for (int presenterIndex = 0; presenterIndex < prefabData.mMapPresenterTotalInUse; presenterIndex++)
                {
                    getTargetEntities_DoesEntityMeetRequirements(prefabData.mMapPresenter_Entity[presenterIndex], sourceEntityIn, true, false);
                }
            }

            if (mWorking_Finding_BestMatch != null)
            {
                targetEntities = new cEntity[] { mWorking_Finding_BestMatch };
                if (mFinal_AnyFinalToDo)
                {
                    getTargetEntities_DoFinal(ref targetEntities, sourceEntityIn);
                }
            }
            return;
        }

        // With several targets, entities are collected in scan order, static array first and then
        // presenters, until the list is full. So with a limit, the earliest qualifying entities
        // win, not the nearest ones.
        for (int entityIndex = 0; entityIndex < cEntity.mStaticArrayTotal; entityIndex++)
        {
            getTargetEntities_DoesEntityMeetRequirements(cEntity.mStaticArray[entityIndex], sourceEntityIn, false, true);
            if (workingList_IsFull())
            {
                break;
            }
        }

        // isFull carries the inner break out to the prefab loop.
        bool isFull = false;
        for (int prefabIndex = 0; prefabIndex < DBEntity.mUniquePrefabData_Total && !isFull; prefabIndex++)
        {
            var prefabData = DBEntity.mUniquePrefabData[prefabIndex];
            for (int presenterIndex = 0; presenterIndex < prefabData.mMapPresenterTotalInUse; presenterIndex++)
            {
                getTargetEntities_DoesEntityMeetRequirements(prefabData.mMapPresenter_Entity[presenterIndex], sourceEntityIn, false, true);
                if (workingList_IsFull())
                {
                    isFull = true;
                    break;
                }
            }
        }

        workingList_CopyToTargets(ref targetEntities, sourceEntityIn);
    }

    private bool workingList_IsFull()
    {
        // For mMaxTargets of 3 this stops at 3 entries; for 0 or negative values it never reports
        // full.
        return mMaxTargets > 1 && mWorkingEntityList_Total >= mMaxTargets;
    }

    private static void workingList_Add(cEntity entityIn)
    {
        if (mWorkingEntityList_Total >= mWorkingEntityList.Length)
        {
            // The list grows to 5 more slots than its current total, for example from 10 to 15.
            System.Array.Resize(ref mWorkingEntityList, mWorkingEntityList_Total + 5);
        }
        mWorkingEntityList[mWorkingEntityList_Total] = entityIn;
        mWorkingEntityList_Total++;
    }

    private void workingList_CopyToTargets(ref cEntity[] targetEntities, cEntity sourceEntityIn)
    {
        if (mWorkingEntityList_Total <= 0)
        {
            return;
        }

        targetEntities = new cEntity[mWorkingEntityList_Total];
        for (int index = 0; index < mWorkingEntityList_Total; index++)
        {
            targetEntities[index] = mWorkingEntityList[index];
        }

        if (mFinal_AnyFinalToDo)
        {
            getTargetEntities_DoFinal(ref targetEntities, sourceEntityIn);
        }
    }

    /// <summary>
    /// Returns whether e passed every rule, or, in best-match mode, whether it became the new best.
    /// </summary>
    private bool getTargetEntities_DoesEntityMeetRequirements(cEntity e, cEntity sourceEntityIn, bool queryAsBestMatchNow, bool otherwise_AddToWorkingArray = false)
    {
        // Null slots, inactive entities and the caster itself are always rejected.
        if (e == null || !e.mIsActive || e == sourceEntityIn)
        {
            return false;
        }

        // AllowAlive alone rejects the dead and AllowDead alone rejects the living, so setting both
        // admits everybody.
        if (mRule_AllowAlive && !mRule_AllowDead && e.mIsDead)
        {
            return false;
        }
        // When both flags are false, neither check fires either, so that also admits everybody.
        if (mRule_AllowDead && !mRule_AllowAlive && !e.mIsDead)
        {
            return false;
        }

        if (e.mCreaturePartyData != null && e.mCreaturePartyData.mTemporariliyNotInGame)
        {
            return false;
        }

        bool isFriendly = e.isFriendlyWith(sourceEntityIn);
        // Friends mode needs the entity to be friendly and also to be a creature, a character or a
        // player.
        if (mRule_AllowFriends_CharactersAndCreaturesOnly)
        {
            if (!isFriendly)
            {
                return false;
            }
            if (e.mCreaturePartyData == null && !e.hasCharacterData() && e.mPlayerData == null)
            {
                return false;
            }
        }
        // With AllowEnemies set, any entity friendly with the source is rejected.
        if (mRule_AllowEnemies && isFriendly)
        {
            return false;
        }

        // The status is looked up by the status's database index in the entity's mHasStatus array.
        if (mRule_DontTargetIfHasThisStatus != null && e.mExtension_Status != null && e.mExtension_Status.mHasStatus[mRule_DontTargetIfHasThisStatus.mIndexInDatabase])
        {
            return false;
        }

        // The distance is measured between transform positions; the default of 2.8 rejects an
        // entity 3 units away.
        if (mRule_MaxDistanceCheck > 0f && (e.transform.position - sourceEntityIn.transform.position).magnitude > mRule_MaxDistanceCheck)
        {
            return false;
        }

        if (queryAsBestMatchNow)
        {
            return getTargetEntities_QueryBestMatch(e, sourceEntityIn);
        }

        if (otherwise_AddToWorkingArray)
        {
            workingList_Add(e);
        }
        return true;
    }

    private bool getTargetEntities_QueryBestMatch(cEntity e, cEntity sourceEntityIn)
    {
        // The first candidate becomes the best match. Only the metric in use is recorded, either
        // the HP ratio or the distance.
        if (mWorking_Finding_BestMatch == null)
        {
            mWorking_Finding_BestMatch = e;
            if (mPrioritize_LowestHPPercent)
            {
                mWorking_Finding_BestMatch_HPPercent = e.mStatHP_ / e.mStatTHP;
            }
            else
            {
                mWorking_Finding_BestMatch_Distance = (e.transform.position - sourceEntityIn.transform.position).magnitude;
            }
            return true;
        }

        // With party priority on, a non-party candidate cannot replace a party best; with it off,
        // a party candidate cannot replace a non-party best. A candidate that gets past this still
        // has to win the comparison below.
        if (mPrioritize_Party)
        {
            if (e.mCreaturePartyData == null && mWorking_Finding_BestMatch.mCreaturePartyData != null)
            {
                return false;
            }
        }
        else if (e.mCreaturePartyData != null && mWorking_Finding_BestMatch.mCreaturePartyData == null)
        {
            return false;
        }

        if (mPrioritize_LowestHPPercent)
        {
            // The comparison is strictly lower, so on a tie the earlier candidate stays the best.
            if (e.mStatHP_ / e.mStatTHP < mWorking_Finding_BestMatch_HPPercent)
            {
                mWorking_Finding_BestMatch = e;
                mWorking_Finding_BestMatch_HPPercent = e.mStatHP_ / e.mStatTHP;
                return true;
            }
        }
        else
        {
            float distance = (e.transform.position - sourceEntityIn.transform.position).magnitude;
            if (distance < mWorking_Finding_BestMatch_Distance)
            {
                mWorking_Finding_BestMatch = e;
                mWorking_Finding_BestMatch_Distance = distance;
                return true;
            }
        }
        return false;
    }

    private void getTargetEntities_DoFinal(ref cEntity[] targetEntities, cEntity sourceEntityIn)
    {
        // Returns at once when no final option is set or there are no targets.
        if (!mFinal_AnyFinalToDo || targetEntities == null)
        {
            return;
        }

        for (int index = 0; index < targetEntities.Length; index++)
        {
            if (mFinal_TeleportTargetsNearSource_CreaturePartyOnly && targetEntities[index] != null)
            {
                _ = targetEntities[index].mCreaturePartyData;
            }
        }
    }
}
