/*
 * Parses text commands typed into a prompt and applies their cheat effects to the player's
 * controlled entity. requestPrompt opens a string-input window whose action is the system-command
 * action. requestProcess lower-cases the entered text, matches it against the command constants
 * and checks the in-game state before acting. The util methods look up item data by lower-case
 * name and pick a random equipment item from an inventory by slot, skill and level range, reusing
 * one static buffer.
 */
using System;
using UnityEngine;

public class cCommandManager
{
    //
    // Game commands
    //
    public const string GAME_OPENGATE = "opengate";
    public const string GAME_RESPARNALLCHARACTERS = "revivechars";
    public const string GAME_GIVEITEM = "itemg";
    public const string GAME_FORCEKILLANDTELEPORTTOASHWICK = "ashwyckspawn";
    public const string GAME_CAMEL = "camelmount";
    public const string GAME_ABILITYCOIN = "abilitycoin";
    public const string GAME_RATTY = "ratty";
    public const string GAME_SWIFTWING = "swiftwing";
    public const string GAME_HARDMODE = "hardmode";
    public const string GAME_NORMALMODE = "normalmode";
    public const string GAME_DONATOR = "donatorty";
    //

    public static bool isInGame(cPlayer playerIn)
    {
        if( cCore.mAppState_QuickBool_IsInGame == true )
        {
            return true;
        }
        // Shows an error to the player before reporting false, so callers only need to return.
        cWindow_Message.mSpecificClassInstance.reqNew_OK_Error(playerIn, cLanguage.COMMAND_WRONG_STATE_NEEDTOBEINGAME);
        return false;
    }
    public static void requestPrompt(cPlayer playerIn)
    {
        string sResult;
        cWindow_Message.mSpecificClassInstance.reqNew_STRING_INPUT(playerIn, cLanguage.COMMAND_PROMPT_DESCRIPTION( out sResult ), new cAction(cActionManager.ACTION_SYSTEM_COMMAND), null, sResult, "", 1, 36);
    }
    //
    public static void requestProcess(cPlayer playerIn, string stringIn)
    {
        stringIn = stringIn.ToLower();
        cUtil.log("Processing command: " + stringIn);

        // When a controlled entity exists in game, a failed isOK(true) aborts every command
        // without a message.
        if( cCore.isInGame() && playerIn.mCurrentlyControllingEntity != null )
        {
            if( playerIn.mCurrentlyControllingEntity.isOK(true) == false )
            {
                return;
            }
        }

        // Exact matches are needed except for itemg and abilitycoin, which use StartsWith, so
        // "abilitycoin5" still runs the abilitycoin branch.
        if (stringIn == GAME_OPENGATE)
        {
            if(isInGame(playerIn) == false)
            {
                return;
            }
            cGameChanger.cheat_ForceOpenNearestGate(playerIn.mCurrentlyControllingEntity);
        }
        else if( stringIn == GAME_RESPARNALLCHARACTERS)
        {
            if (isInGame(playerIn) == false)
            {
                return;
            }
            // Only characters whose current state is dead are respawned; null slots are skipped.
            for(int i = 0; i < DBCharacter.mTotal; i++)
            {
                if( DBCharacter.mData[i] != null )
                {
                    if (DBCharacter.mData[i].mEntityState_Current == cEntityPlaceholder.STATE_DEAD)
                    {
                        cGameChanger.death_RespawnCharacter(DBCharacter.mData[i], 1);
                    }
                }
            }
        }
        else if(stringIn.StartsWith( GAME_GIVEITEM))
        {
            if (isInGame(playerIn) == false)
            {
                return;
            }
            // The name starts after the prefix plus one separator character, so at least one
            // character must follow that separator; e.g. "itemg sword" gives Substring(6, 5) =
            // "sword".
            if (stringIn.Length < GAME_GIVEITEM.Length + 2)
            {
                //invalid name
                cWindow_Message.mSpecificClassInstance.reqNew_OK_Error(playerIn, "Invalid item name!");
                return;
            }
            string itemName = stringIn.Substring(GAME_GIVEITEM.Length + 1, (stringIn.Length - (GAME_GIVEITEM.Length + 1)));
            cItemData itemData;
            if (util_GetItemDataFromName(itemName, out itemData) == false)
            {
                cWindow_Message.mSpecificClassInstance.reqNew_OK_Error(playerIn, "Invalid item name! itemName = " + itemName);
                return;
            }
            // Always adds a single unit.
            playerIn.mCurrentlyControllingEntity.mInventory.addItem(itemData, 1);
            cWindow_Message.mSpecificClassInstance.reqNew_OK(playerIn, "Item " + itemData.getName() + " added!");
        }
        else if(stringIn == GAME_FORCEKILLANDTELEPORTTOASHWICK)
        {
        }
        else if(stringIn.StartsWith( GAME_ABILITYCOIN))
        {
            if (isInGame(playerIn) == false)
            {
                return;
            }
            // The amount 3 is fixed, and any text after the prefix is ignored.
            cActionManager.processAction(cAction.crAbilityCoin_GiveSpecificEntity(3), playerIn.mCurrentlyControllingEntity, playerIn, null, 1f, playerIn.mCurrentlyControllingEntity);
        }
    }

    public static bool util_GetItemDataFromName(string nameIn, out cItemData itemData)
    {
        for( int i = 0; i < DBItem.mTotal; i++)
        {
            if( DBItem.mData[i] != null)
            {
                // Only the database name is lower-cased here, so nameIn must already be lower
                // case, as requestProcess ensures.
                if( nameIn == DBItem.mData[i].mItemName.ToLower() )
                {
                    itemData = DBItem.mData[i];
                    return true;
                }
            }
        }
        itemData = null;
        return false;
    }

    private static cItem[] mWorkingItemArray;
    /// <summary>
    /// Matches are copied into the shared 1000-slot buffer; slots past numFound hold items from
    /// earlier calls but are never read.
    /// </summary>
    public static cItem util_FindItemsOfTypeAndLevel(cInventory inv, int equipSlotIndex, int level, params cSkillData[] skillData)
    {
        if( mWorkingItemArray == null )
        {
            mWorkingItemArray = new cItem[1000];
        }
        int numFound = 0;
        cItem item = null;
        for( int i = 0; i < inv.mTotalInArray; i++)
        {
            item = inv.mItem[i];      //manual Inv array, some elements will be null
            if( item != null && item.mPooled_IsActive == true )
            {
                if( item.mItemData != null)
                {
                    if( item.mItemData.isEquipment() == true && item.mItemData.mEquipmentSlot == equipSlotIndex )
                    {
                        if( util_DoItemSkillsMatch(item.mItemData, skillData) == true )
                        {
                            // Integer division widens the tolerance with level: at level 12 it is
                            // 3 + 12/5 = 5, so item levels 7 through 17 pass, while at level 4 it
                            // is just 3.
                            if (Mathf.Abs(item.mItemData.mDatabase_EquipmentLevel_NOTUSEDFORGAME_JUSTDATABASECALC - level) <= 3 + (level / 5))     //3 is the maximum space of level difference for max level, will scale down
                            {
                                mWorkingItemArray[numFound] = item;
                                numFound++;
                            }
                        }
                    }
                }
            }
        }

        if (numFound > 1)
        {
            // With several matches, the index is drawn by cUtil.randomInt from the match count.
            return mWorkingItemArray[cUtil.randomInt(numFound)];
        }else if( numFound == 1)
        {
            return mWorkingItemArray[0];
        }else
        {
            return null;
        }
    }

    public static bool util_DoItemSkillsMatch(cItemData itemData, cSkillData[] skillData)
    {
        // A null array matches everything, but calling the params method with no skill arguments
        // passes an empty array, and an empty array matches nothing.
        if( skillData == null )
        {
            return true;        //doesn't really matter at this point
        }
        for(int i = 0; i < skillData.Length; i++)
        {
            // An item matches if either its skill or its combat-collective skill equals one of
            // those given.
            if( itemData.mSkillData == skillData[i] || itemData.mSkillData_CombatCollective == skillData[i] )
            {
                return true;
            }
        }
        return false;
    }
}
