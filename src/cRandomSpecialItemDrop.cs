/*
 * Rolls an item drop with randomized buffs when an entity dies. spawn_Request derives a base level
 * from the dead entity and the crediting player, resolves item data, spawns it at the dead
 * entity's map position and marks whether it needs identifying. It then hands the item to
 * giveItemBuffs_ReplacesAll, which picks a buff count and strength and fills the item with buffs
 * of distinct types from spawn_Request_GenerateBuff. cRandomSpecialItemDrop_ItemDataGroup is a
 * growable list of item data with its own fill count.
 */
using UnityEngine;
using AOT;
using System;

public class cRandomSpecialItemDrop
{
    public static int mCountdownToSpawningMiniboss = 100;

    public static bool mGeneratedMiniBoss_Active = false;
    public static float mGeneratedMiniBoss_PlaceholderIndex = -1;

    private const int MINIMUM_ENTITY_ON_MAP_SIZE = 1;

    public static void spawn_Request(cEntity deadEntity, cEntity killerEntity)
    {
        // The player credited may be the killer itself or, for a party creature, its leader's
        // player data; null when neither applies.
        cPlayerData killerPlayerSource = spawn_Request_ResolveSourcePlayerFromKiller(killerEntity);

        int baseLevel = deadEntity.mEntityData.mLevel;

        if (killerPlayerSource != null)
        {
            // Adds 60% of the player's level, truncated: a level 20 kill by a level 15 player
            // gives 20 + (int)9.0 = 29.
            baseLevel += (int)(killerPlayerSource.mLevel * 0.6f); //BALANCE choose best % for player influence
        }

        var itemData = spawn_Request_ResolveItemDataFromDeadEntity(deadEntity, baseLevel);
        if (itemData == null)
        {
            cUtil.log(cTextCol.red("MiniBoss Spawn item - Could not resolve item data!"));
            return;
        }

        var item = cGameChanger.itemMap_SpawnOntoGround(deadEntity.mMapPosition, itemData, 1, true, false, false, false);
        if (item == null)
        {
            cUtil.log(cTextCol.red("MiniBoss Spawn item - Spawning actual item failed!"));
            return;
        }

        // Drops with no crediting player always need identifying; otherwise the player's
        // auto-identify setting decides.
        item.mNeedsToBeIdentified = killerPlayerSource != null ? !killerPlayerSource.mAutoIdentifyItems : true;
        
        // The dead entity's main element, which may be null, is passed on as the preferred element
        // for elemental buffs.
        giveItemBuffs_ReplacesAll(item, item.mItemData, baseLevel, true, deadEntity.mEntityData.mElementMain_CanBeNull);

        cMapPresenter.sync_Request();
    }

    public static void giveItemBuffs_ReplacesAll(cItem itemIn, cItemData itemData, int baseLevelIn_Max310, bool doMakeAwesomeCheck, cElementData elementOverrideIn = null)
    {
        //note: base level is 0.1 - 0.5 + 0.1. With random range of 1x 1.5x to have at minimum a 1.33 chance to be higher than 0.5.
        float buff_Level_MaxVal5 = cUtil.randomFloat(0.1f, 0.5f) + baseLevelIn_Max310 / 100f;

        if (doMakeAwesomeCheck)
        {
            if (cUtil.randomChance(0.06f))
            {
                buff_Level_MaxVal5 *= cUtil.randomFloat(1.0f, 1.5f);
            }
        }

        buff_Level_MaxVal5 = Mathf.Min(buff_Level_MaxVal5, 5);

        //note: quantity of buffs based on 'rarity'...
        int buffsCount = 1;
        // About 10% of items get two buffs at 66% strength; of the rest, 1% (about 0.9% overall)
        // get three at 55%, so extra buffs come with weaker ones.
        if (cUtil.randomChance(0.1f))
        {
            buffsCount++;
            buff_Level_MaxVal5 *= 0.66f;
        }
        else if (cUtil.randomChance(0.01f))
        {
            buffsCount += 2;
            buff_Level_MaxVal5 *= 0.55f;
        }

        //note: generate unique types...
        itemIn.mUnique_Buffs = new cBuff[buffsCount]; 
        for (int j = 0; j < buffsCount; j++)
        {
            itemIn.mUnique_Buffs[j] = null;
        }

        cBuff buffRandom_OriginalReference = null;
        for (int j = 0; j < buffsCount; j++)
        {
            //note: generation loop...
            bool isSuccess = false;
            // Rerolls the whole buff until its mType differs from every buff already placed at
            // lower indices.
            while (!isSuccess)
            {
                buffRandom_OriginalReference = spawn_Request_GenerateBuff(elementOverrideIn, itemData, baseLevelIn_Max310, buff_Level_MaxVal5);
                isSuccess = true;

                //note: uniqueness...
                for (int k = 0; k < j; k++)
                {
                    if (itemIn.mUnique_Buffs[k].mType == buffRandom_OriginalReference.mType)
                    {
                        isSuccess = false;
                        break;
                    }
                }
            }

            //note: found unique type, so assign...
            itemIn.mUnique_Buffs[j] = buffRandom_OriginalReference;
        }
    }

    //note: nullable
    private static cPlayerData spawn_Request_ResolveSourcePlayerFromKiller(cEntity killerEntity)
    {
        if (killerEntity == null)
        {
            return null;
        }

        // A killer with its own player data is credited directly before the party-leader route is
        // tried.
        if (killerEntity.mPlayerData != null)
        {
            return killerEntity.mPlayerData;
        }

        if (killerEntity.mCreaturePartyData != null && killerEntity.mCreaturePartyData.mCreatureParty_BelongToPartyLeader != null)
        {
            return killerEntity.mCreaturePartyData.mCreatureParty_BelongToPartyLeader.mPlayerData;
        }

        return null;
    }
    private static cItemData spawn_Request_ResolveItemDataFromDeadEntity(cEntity deadEntity, int baseLevel)
    {
        var deadEntityData = deadEntity.mEntityData;
        
        return null;
    }
    private static cBuff spawn_Request_GenerateBuff(cElementData elementOverrideIn, cItemData itemDataIn, int baseLevel, float buff_Level_MaxVal5)
    {
        //note: distribute buffs
        int selectRandomBuff = cUtil.randomInt(0, 100);

        // selectRandomBuff picks a band; weapons and other items each have their own bands below
        // 50, and any roll not returned there falls through to the shared bands from 50 up.
        if (itemDataIn.isWeapon())
        {
            // Rolls 0–37 give an elemental attack mod; the override element is used 88% of the
            // time, with a random non-physical element otherwise or when it is null; level 2.3
            // gives 230, never below 1.
            if (selectRandomBuff >= 00 && selectRandomBuff < 38)
            {
                cElementData elementSource = null;
                if (cUtil.randomChance(0.88f))
                {
                    elementSource = elementOverrideIn;
                }
                if (elementSource == null) { elementSource = DBElementTQ.getRandomElement_NotPhysical(); }

                return cBuff.crElementModAttack(elementSource, Mathf.Max(1.0f, buff_Level_MaxVal5 * 100));
            }
            else if (selectRandomBuff >= 38 && selectRandomBuff < 41)
            {
                // This and the next three bands each span three rolls and give an on-hit status,
                // passing level × 0.3 and level × 0.24 to crStatusGive.
                return cBuff.crWeaponOnHit_Action(cAction.crStatusGive(DBStatusTQ.rDeplete_HP_Bleeding_ToEnemy, buff_Level_MaxVal5 * 0.3f, buff_Level_MaxVal5 * 0.24f));
            }
            else if (selectRandomBuff >= 41 && selectRandomBuff < 44)
            {
                return cBuff.crWeaponOnHit_Action(cAction.crStatusGive(DBStatusTQ.rDeplete_HP_Poison_ToEnemy, buff_Level_MaxVal5 * 0.3f, buff_Level_MaxVal5 * 0.24f));
            }
            else if (selectRandomBuff >= 44 && selectRandomBuff < 47)
            {
                return cBuff.crWeaponOnHit_Action(cAction.crStatusGive(DBStatusTQ.rDeplete_HP_And_MP_Disease_ToEnemy, buff_Level_MaxVal5 * 0.3f, buff_Level_MaxVal5 * 0.24f));
            }
            else if (selectRandomBuff >= 47 && selectRandomBuff < 50)
            {
                return cBuff.crWeaponOnHit_Action(cAction.crStatusGive(DBStatusTQ.rMovementSpeed_Slowed, buff_Level_MaxVal5 * 0.3f, buff_Level_MaxVal5 * 0.24f));
            }
        }
        else
        {
            // Non-weapons: rolls 0–5 crafting, 6–35 elemental defence at level × 20, 36–45
            // elemental attack multiplier, 46–49 spell attack; the fallback element here comes
            // from getRandomElement, not the non-physical variant.
            if (selectRandomBuff >= 00 && selectRandomBuff < 6)
            {
                
                // Fractional buffs are floored at 0.01 so low levels still grant a nonzero bonus;
                // level 2.3 gives 0.069 here.
                return cBuff.crCraftingBuff(Mathf.Max(0.01f, buff_Level_MaxVal5 * 0.03f));
            }
            else if (selectRandomBuff >= 6 && selectRandomBuff < (36))
            {
                cElementData elementSource = null;
                if (cUtil.randomChance(0.88f))
                {
                    elementSource = elementOverrideIn;
                }
                if (elementSource == null) { elementSource = DBElementTQ.getRandomElement(); }

                return cBuff.crElementModDefence(elementSource, Mathf.Max(1.0f, buff_Level_MaxVal5 * 20));
            }
            else if (selectRandomBuff >= (36) && selectRandomBuff < (46))
            {
                cElementData elementSource = null;
                if (cUtil.randomChance(0.88f))
                {
                    elementSource = elementOverrideIn;
                }
                if (elementSource == null) { elementSource = DBElementTQ.getRandomElement(); }

                return cBuff.crElementMultAttack(elementSource, Mathf.Max(0.01f, buff_Level_MaxVal5 * 0.025f));
            }
            else if (selectRandomBuff >= (46) && selectRandomBuff < (50))
            {
                return cBuff.crSpellAttackUp(Mathf.Max(0.01f, buff_Level_MaxVal5 * 0.020f));
            }
        }

        //all equipment + accessories
        if (selectRandomBuff >= 50 && selectRandomBuff < 60)
        {
            // Shared bands for all items: 50–59 movement speed, 60–79 HP multiplier (level 2.3
            // gives 0.0736), 80–84 EXP boost, and every other roll skill EXP boost.
            return cBuff.crMovementSpeed(Mathf.Max(0.01f, buff_Level_MaxVal5 * 0.022f));
        }
        else if (selectRandomBuff >= 60 && selectRandomBuff < 80)
        {
            return cBuff.crHPMult(Mathf.Max(0.01f, buff_Level_MaxVal5 * 0.032f));
        }
        else if (selectRandomBuff >= 80 && selectRandomBuff < 85)
        {
            return cBuff.crEXPBoost(Mathf.Max(0.01f, buff_Level_MaxVal5 * 0.032f));
        }

        return cBuff.crSkillEXPBoost(Mathf.Max(0.01f, buff_Level_MaxVal5 * 0.022f));
    }
}

/// <summary>
/// mItemDataArray_Total counts filled slots; slots past it are unused.
/// </summary>
public class cRandomSpecialItemDrop_ItemDataGroup
{
    public int mItemDataArray_Total;
    public cItemData[] mItemDataArray;

    public cRandomSpecialItemDrop_ItemDataGroup(int arraySizeIn)
    {
        // A size of 0 is allowed; the first addItem then grows the array to 10.
        this.mItemDataArray = new cItemData[arraySizeIn];
    }

    public void addItem(cItemData itemDataIn)
    {
        if (this.mItemDataArray_Total >= this.mItemDataArray.Length)
        {
            // When full, grows to ten more than the current count, e.g. 4 → 14, keeping existing
            // entries.
            Array.Resize(ref this.mItemDataArray, this.mItemDataArray_Total + 10); //note: resize?
        }

        this.mItemDataArray[this.mItemDataArray_Total] = itemDataIn;
        this.mItemDataArray_Total += 1;
    }
}
