/*
 * Keeps the static roster of party members and the subset currently in the party, and moves their
 * spawned entities around the map. Members are created once per character by
 * AddCharacterData_FromInit. They are joined or dropped by party_AddToParty and
 * party_RemoveFromParty, which keep the in-party list and each member's m_IndexInParty in step.
 * Members are saved and loaded by their position in m_PartyMembers. Each cPartyHM_Member spawns
 * its persistent entity from the character's party prefab only when asked, and switches that
 * entity's active state with its in-party flag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class cPartyHM
{
    //
    // STATIC
    public static List<cPartyHM_Member> m_PartyMembers = new List<cPartyHM_Member>();
    /// <summary>
    /// Members in the party, in the order they were added here; a member's position in this list
    /// becomes its m_IndexInParty.
    /// </summary>
    public static List<cPartyHM_Member> m_PartyMembers_CurrentlyInParty = new List<cPartyHM_Member>();
    // in the team, active on the field
    public static List<cEntity> m_WorkingEntityList = new List<cEntity>();

    /// <summary>
    /// Deactivates each member's entity and clears its party flag, level and experience, but keeps
    /// the entries in m_PartyMembers.
    /// </summary>
    public static void reset_FromReturnToMainMenu()
    {
        for (int a = 0; a < m_PartyMembers.Count; a++)
        {
            if (m_PartyMembers[a] != null)
                m_PartyMembers[a].reset_FromReturnToMainMenu();
        }
        m_PartyMembers_CurrentlyInParty.Clear();
    }
    
    /// <summary>
    /// Returns null instead of throwing for an out-of-range index; loading relies on this when a
    /// save holds more slots than the roster has.
    /// </summary>
    public static cPartyHM_Member getSafe(int indexIn)
    {
        if (indexIn < 0 || indexIn >= m_PartyMembers.Count) return null;
        return m_PartyMembers[indexIn];
    }
    
    public static cEntity getEntityFromCharacter(DBCharacterTQ.characterEnum charEnum)
    {
        for (int a = 0; a < m_PartyMembers.Count; a++)
        {
            if (m_PartyMembers[a] != null && m_PartyMembers[a].m_CharacterEnum_BasedOn == charEnum)
                return m_PartyMembers[a].mLinkedEntity;
        }
        return null;
    }

    /// <summary>
    /// Returns early if a member for this enum already exists, so repeated init calls add no
    /// duplicates; a new member is appended before being bound to its character data.
    /// </summary>
    public static void AddCharacterData_FromInit(DBCharacterTQ.characterEnum charEnum)
    {
        for (int a = 0; a < m_PartyMembers.Count; a++)
        {
            if (m_PartyMembers[a] != null && m_PartyMembers[a].m_CharacterEnum_BasedOn == charEnum)
                return; // already have it in the dataarray
        }
        
        cPartyHM_Member p = new cPartyHM_Member();
        p.Init();
        
        m_PartyMembers.Add(p);

        p.Init(charEnum);
    }
    
    public static cPartyHM_Member GetFromCharEnum(DBCharacterTQ.characterEnum charEnum)
    {
        for (int a = 0; a < m_PartyMembers.Count; a++)
        {
            if (m_PartyMembers[a] != null && m_PartyMembers[a].m_CharacterEnum_BasedOn == charEnum)
                return m_PartyMembers[a];
        }
        return null;
    }
    
    /// <summary>
    /// Matches on the cCharacterData reference, not the enum, and only returns an entity that is
    /// spawned and in the party.
    /// </summary>
    public static cEntity GetForDialogueTarget(cCharacterData cd)
    {
        for (int a = 0; a < m_PartyMembers.Count; a++)
        {
            if (m_PartyMembers[a] != null &&
                m_PartyMembers[a].mLinkedEntity &&
                m_PartyMembers[a].m_IsCurrentlyInParty &&
                m_PartyMembers[a].m_CharacterData == cd)
                return m_PartyMembers[a].mLinkedEntity;
        }
        return null;
    }

    public static cEntity GetPartyLeaderEntity()
    {
        return cPlayer.getMainPlayer().mCurrentlyControllingEntity;
    }
    
    /// <summary>
    /// Callers receive the shared m_WorkingEntityList, so its contents change on the next call;
    /// copy it to keep it.
    /// </summary>
    public static List<cEntity> GetActivePartyMembers_MustHaveLinkedEntity()
    {
        m_WorkingEntityList.Clear();
        for (int a = 0; a < m_PartyMembers.Count; a++)
        {
            if (m_PartyMembers[a] != null && m_PartyMembers[a].mLinkedEntity != null && m_PartyMembers[a].m_IsCurrentlyInParty)
                m_WorkingEntityList.Add(m_PartyMembers[a].mLinkedEntity);
        }
        return m_WorkingEntityList;
    }

    // ON GENAC
    // ///////////////////////////////////////////////////////////
    public static void entityTeleport_To(cEntity e, Vector3 posIn, bool playQuickEffect)
    {
        if (e == null) return;
        e.transform.position = posIn;
        e.setRigidbyVelocityZero();
        e.resetFromJustTeleported(true);
    }
    
    /// <summary>
    /// Offsets only x before teleporting: a negative slot scales the range by
    /// cUtil.randomFloat1orMinus1(), slot 0 moves right by the full range and every later slot
    /// moves left by it. For example, range 1.3 around leader x 10 gives 11.3 for slot 0 and 8.7
    /// for slots 1, 2 and beyond.
    /// </summary>
    public static void entityTeleport_To(cEntity e, Vector3 posIn, bool playQuickEffect, float randomAroundThisRange, int foundSoFar_ForNonOverlappping=-1)
    {
        if (foundSoFar_ForNonOverlappping<0)
            posIn.x += cUtil.randomFloat1orMinus1() * randomAroundThisRange;
        else if (foundSoFar_ForNonOverlappping==0)
            posIn.x += randomAroundThisRange;
        else posIn.x -= randomAroundThisRange;
            
        entityTeleport_To(e, posIn, playQuickEffect);
    }
    
    /// <summary>
    /// Does nothing without a leader; index counts only members actually teleported, so the first
    /// one placed takes the right-hand slot.
    /// </summary>
    public static void entityTeleport_AllPartyMemebersFromMapChange()
    {
        int index = 0;

        cEntity leaderPlayer = GetPartyLeaderEntity();
        if (leaderPlayer != null)
        {
            for (int a = 0; a < m_PartyMembers.Count; a++)
            {
                if (m_PartyMembers[a] == null || m_PartyMembers[a].m_IsCurrentlyInParty == false) continue;
                // An in-party member with no entity gets one spawned here; the re-check below
                // covers a character whose party prefab is null, since spawning then leaves
                // mLinkedEntity null.
                if (m_PartyMembers[a].mLinkedEntity == null) m_PartyMembers[a].SetIsInParty(true, true);
                if (m_PartyMembers[a].mLinkedEntity == null) continue;

                // The offset is 65% of the member's walk-towards range, e.g. range 2 places it 1.3
                // units beside the leader.
                entityTeleport_To(m_PartyMembers[a].mLinkedEntity, leaderPlayer.transform.position, false, m_PartyMembers[a].mLinkedEntity.mAI_TargetWalkTowardsRange * 0.65f, index);
                index++;
            }
        }
    }
    
    // ///////////////////////////////////////////////////////////
    
    public static void party_AddToParty(DBCharacterTQ.characterEnum charEnum, bool spawnEntityNow, bool setPositionNow)
    {
        // Unknown enums are ignored. The member is flagged, optionally spawned, added once to the
        // in-party list and re-indexed before any positioning, so with spawnEntityNow true the
        // entity exists by the time it is placed.
        cUtil.log("Getting party member="+charEnum.ToString());
        cPartyHM_Member partyMemeber = GetFromCharEnum(charEnum);
        if (partyMemeber != null)
        {
            cUtil.log("spawnEntityNow="+spawnEntityNow.ToString());
            partyMemeber.SetIsInParty(true, spawnEntityNow);
            
            if (!m_PartyMembers_CurrentlyInParty.Contains(partyMemeber))
                m_PartyMembers_CurrentlyInParty.Add(partyMemeber);
            party_RecalcAllPartyMemberIndexes();
            
            cUtil.log("partyMemeber.mLinkedEntity="+(partyMemeber.mLinkedEntity != null).ToString());
            // Looks up the character's ordinary map entity; if present, the party entity takes its
            // position and facing.
            cEntity charEntity_AsNPC = DBCharacter.FindEntity_FromCharacterData(partyMemeber.m_CharacterData);
            cUtil.log("charEntity_AsNPC="+(charEntity_AsNPC != null).ToString());
            
            if (setPositionNow)
            {
                // if the player's linked to a current map party member, snap to them
                if (charEntity_AsNPC != null)
                {
                    entityTeleport_To(partyMemeber.mLinkedEntity, charEntity_AsNPC.transform.position, false);
                    // Passes whether the map entity's flip target is positive, so both entities
                    // face the same way.
                    if (partyMemeber.mLinkedEntity != null) partyMemeber.mLinkedEntity.flip_SetImmediately(charEntity_AsNPC.mPercChanger_Flip.mTarget > 0);
                }
                else
            {
                    // join leader
                    cEntity playerLeaderEntity = GetPartyLeaderEntity();
                    // Without a leader or a spawned entity the member stays where it was.
                    if (playerLeaderEntity != null && partyMemeber.mLinkedEntity != null)
                    {
                        entityTeleport_To(partyMemeber.mLinkedEntity,
                            playerLeaderEntity.transform.position,
                            true,
                            partyMemeber.mLinkedEntity.mAI_TargetWalkTowardsRange * 0.65f);
                    }
                }
            }

            if (partyMemeber.mLinkedEntity != null) partyMemeber.mLinkedEntity.recalc_Entity(cCore.isInGame()); // shoudln't need it set to in game, only changes when in game anyway
            // The map entity is deactivated only after its position and flip were read above.
            if (charEntity_AsNPC != null) charEntity_AsNPC.setActive(false);
        }
    }
    
    /// <summary>
    /// Removes from the list before clearing the flag; with setInactiveNow false the entity stays
    /// active while its party flag is cleared.
    /// </summary>
    public static void party_RemoveFromParty(DBCharacterTQ.characterEnum charEnum, bool doQuickEffect, bool setInactiveNow=true)
    {
        cPartyHM_Member partyMemeber = GetFromCharEnum(charEnum);
        if (partyMemeber != null)
        {
            m_PartyMembers_CurrentlyInParty.Remove(partyMemeber);
            partyMemeber.SetIsInParty(false, false, setInactiveNow);
            party_RecalcAllPartyMemberIndexes();
        }
    }

    /// <summary>
    /// Indexes follow list order, so removal shifts later members down: removing B from A,B,C
    /// leaves A at 0 and C at 1, while B keeps its old index.
    /// </summary>
    private static void party_RecalcAllPartyMemberIndexes()
    {
        for (int a = 0; a < m_PartyMembers_CurrentlyInParty.Count; a++)
        {
            if (m_PartyMembers_CurrentlyInParty[a] != null)
                m_PartyMembers_CurrentlyInParty[a].m_IndexInParty = a;
        }
    }
    
    /// <summary>
    /// Writes the roster count, then per slot a presence flag and, for present members, the
    /// in-party flag followed by the cSAVER.SaveMOD payload; parseFromSaveString_ reads the same
    /// layout back by slot index.
    /// </summary>
    public static void toSaveString(BinaryWriter writer)
    {
        writer.Write(m_PartyMembers.Count);
        cPartyHM_Member partyMember = null;
        for (int a = 0; a < m_PartyMembers.Count; a++)
        {
            partyMember = m_PartyMembers[a];
            
            writer.Write(partyMember != null);
            if (partyMember != null)
            {
                writer.Write(partyMember.m_IsCurrentlyInParty);
                cSAVER.SaveMOD(writer, partyMember);
            }
        }
    }
    
    /// <summary>
    /// Rebuilds the in-party list in roster order rather than join order, so indexes after a load
    /// can differ from those before saving. No entities are spawned here because SetIsInParty gets
    /// false for spawning.
    /// </summary>
    public static bool parseFromSaveString_(BinaryReader reader)
    {
        m_PartyMembers_CurrentlyInParty.Clear();
        int total = reader.ReadInt32();
        cUtil.log("Loading HMParty total="+total+", should be ="+m_PartyMembers.Count);
        cPartyHM_Member partyMember = null;
        bool isInParty = false;
        for (int a = 0; a < total; a++)
        {
            if (reader.ReadBoolean())
            {
                // Save slot a is applied to m_PartyMembers[a], so the roster must already be built
                // in the saved order.
                partyMember = getSafe(a);
                if (partyMember != null)
                {
                    isInParty = reader.ReadBoolean();
                    partyMember.SetIsInParty(isInParty, false);
                    cUtil.log("Party member="+a+" = "+partyMember.m_IsCurrentlyInParty);
                    
                    if (isInParty && !m_PartyMembers_CurrentlyInParty.Contains(partyMember))
                        m_PartyMembers_CurrentlyInParty.Add(partyMember);
                }
                else // get rid of old saveslot 
                    reader.ReadBoolean();
                
                // Runs for every present slot, including ones with no local member, after the
                // in-party flag has been read in both branches.
                cLOADER.LoadMOD(reader, partyMember);
            }
        }
        party_RecalcAllPartyMemberIndexes();
        return true;
    }
}

/// <summary>
/// Per-character party data: the character it is based on, its party flag, and the entity spawned
/// for it.
/// </summary>
public class cPartyHM_Member : cMoreIndepthData
{
    public cEntity m_LinkedEntity;
    public bool m_IsCurrentlyInParty;
    // this is bad for DEAD PARTY MEMBERS
    [NonSerialized]
    public int m_IndexInParty;
    //
    public DBCharacterTQ.characterEnum m_CharacterEnum_BasedOn;
    public cCharacterData m_CharacterData;

    /// <summary>
    /// DBCharacter.get supplies the data whose party prefab EntitySpawn_SpawnNow later
    /// instantiates.
    /// </summary>
    public void Init(DBCharacterTQ.characterEnum charEnum)
    {
        m_CharacterEnum_BasedOn = charEnum;
        m_CharacterData = DBCharacter.get(charEnum);
    }
    
    public void reset_FromReturnToMainMenu()
    {
        if (mLinkedEntity != null)
            mLinkedEntity.setActive(false);
        
        m_IsCurrentlyInParty = false;
        mLevel = 0;
        mEXP = 0;
    }

    /// <summary>
    /// Setting true activates an existing inactive entity; setting false deactivates it only when
    /// setInactiveIfFalse is set. The entity's own m_HMParty_IsInParty copy is updated whenever an
    /// entity exists.
    /// </summary>
    public void SetIsInParty(bool valIn, bool spawnEntityNowIfTrue, bool setInactiveIfFalse=true)
    {
        m_IsCurrentlyInParty = valIn;
        if (spawnEntityNowIfTrue)
        {
            EntitySpawn_SpawnNow(false);
        }

        if (mLinkedEntity != null)
        {
            if (mLinkedEntity.mIsActive != valIn)
            {
                if (valIn) mLinkedEntity.setActive(valIn);
                else if (setInactiveIfFalse) mLinkedEntity.setActive(valIn);
            }
        }
        if (mLinkedEntity) mLinkedEntity.m_HMParty_IsInParty = valIn;
    }
    
    /// <summary>
    /// If an entity already exists, this only syncs its active state when asked, then returns.
    /// Otherwise it instantiates the party prefab; a null prefab spawns nothing and leaves
    /// mLinkedEntity null.
    /// </summary>
    public void EntitySpawn_SpawnNow(bool setActiveToIsInParty)
    {
        if (mLinkedEntity != null)
        {
            if (setActiveToIsInParty)
                mLinkedEntity.setActive(m_IsCurrentlyInParty);
            return;
        }
        
        GameObject partyPrefab = m_CharacterData.mCharacterNewData.m_HM_Party_Prefab;
        if (partyPrefab != null)
        {
            mLinkedEntity = GameObject.Instantiate(partyPrefab).GetComponent<cEntity>();
            // Keeps the entity alive across scene loads, so the same instance can be moved after a
            // map change.
            GameObject.DontDestroyOnLoad(mLinkedEntity);

            // link them up
            (mLinkedEntity as cEntityType).mCharacterData = m_CharacterData;
            (mLinkedEntity as cEntityType_PartyMember).m_LinkedPartyMemberData = this;
            
            // they should always be in the party, just not active, thats why they follow
            mLinkedEntity.initFromJustSpawned();
            // The entity starts active only when syncing is requested and the member is in the
            // party.
            mLinkedEntity.initFromNewData_EntityType(mLinkedEntity as cEntityType, setActiveToIsInParty && m_IsCurrentlyInParty);
            if (setActiveToIsInParty)
            {
                // need to call this before settting setActive(), because the parents changing will reset the renderlayers
                mLinkedEntity.setActive(m_IsCurrentlyInParty);
            }
            
            mLinkedEntity.m_HMParty_IsInParty = m_IsCurrentlyInParty;
        }
    }
}
