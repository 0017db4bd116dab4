/*
 * Declares named global switches and builds the shared switch table. It also saves and restores
 * each switch's active flag in a binary format. loadDatabase sizes the DBSwitch array from the
 * enum count plus 20 spare slots, creates switches 0 and 1 explicitly, fills the remaining slots
 * with plain entries and then calls completeLoadDatabase. The creation helpers forward to
 * DBSwitch.cr. toSaveString writes a count followed by one boolean per switch, and
 * parseFromSaveString_ reads that format back even when the stored count differs from the current
 * one.
 */
using System;
using UnityEngine;
using System.IO;

public class DBSwitchTQ : DBSwitch
{
    /// <summary>
    /// Enum ordinals serve as switch numbers, with Null at 0. Saved flags are stored purely by
    /// position, so inserting a member in the middle shifts every later ordinal.
    /// </summary>
    public enum GlobalSwitch
    {
        Null,

        Bundrop_1_1,
        Bundrop_1_2,
        Bundrop_1_3,
        Bundrop_1_4,
        Bundrop_1_5,

        Bundrop_2_1,
        Bundrop_2_2,
        Bundrop_2_3,
        Bundrop_2_4,
        Bundrop_2_5,

        Bundrop_3_1,
        Bundrop_3_2,
        Bundrop_3_3,
        Bundrop_3_4,
        Bundrop_3_5,

        Bundrop_4_1,
        Bundrop_4_2,
        Bundrop_4_3,
        Bundrop_4_4,
        Bundrop_4_5,

        Bundrop_5_1,
        Bundrop_5_2,
        Bundrop_5_3,
        Bundrop_5_4,
        Bundrop_5_5,

        Bundrop_6_1,
        Bundrop_6_2,
        Bundrop_6_3,
        Bundrop_6_4,
        Bundrop_6_5,

        MainBossKilled_1,
        MainBossKilled_2,
        MainBossKilled_3,
        MainBossKilled_4,
        MainBossKilled_5,

        FinalUzzuBossKilled,

        Intro_ShownCutscene,
        Intro_TalkedToScientistSnail,
        Intro_Tutorial_ShowFullMap,
        Intro_TinkzStation,
        Intro_Reserved_3,
        Intro_Reserved_4,

        // World 1
        Tinka_Rescued,

        Candy_BubbleCup_Found_Blue,
        Candy_BubbleCup_Given_Blue,

        Candy_BubbleCup_Found_Pink,
        Candy_BubbleCup_Given_Pink,

        Candy_BubbleCup_Found_Yellow,
        Candy_BubbleCup_Given_Yellow,

        Candy_CarrotCake_Found,
        Candy_CarrotCake_Given,

        // World 2
        Abando_Wing_Found,
        Abando_Wing_Given,
        Abando_Eye_Found,
        Abando_Eye_Given,
        Abando_Mirror_Found,
        Abando_Mirror_Given,

        // World 3
        Towers_Cog1_Found,
        Towers_Cog1_Given,

        Towers_Cog2_Found,
        Towers_Cog2_Given,

        Towers_Cog3_Found,
        Towers_Cog3_Given,

        Towers_SnailPotion_Found,
        Towers_SnailPotion_Given,

        Crystal_Friend_Found,
        Crystal_Friend_Complete,

        Crystal_PinkyPandaCup_Found,
        Crystal_PinkyPandaCup_Complete,

        Cute_Ladder_Found,
        Cute_Ladder_Given,


        WorldSelector_Talked_Rift1,
        WorldSelector_Talked_Rift2,
        WorldSelector_Talked_Rift3,
        WorldSelector_Talked_Rift4,
        WorldSelector_Talked_Rift5,

        ShownMsg_AfterBigBoss2,
        ShownMsg_AfterBigBoss3,
        ShownMsg_AfterBigBoss4,
        ShownMsg_AfterBigBoss5,

        BunnBunn_TalkedTo_World1,
        BunnBunn_TalkedTo_World2,
        BunnBunn_TalkedTo_World3,
        BunnBunn_TalkedTo_World4,
        BunnBunn_TalkedTo_World5,

        Tinka_TalkedTo_World1,
        Tinka_TalkedTo_World2,
        Tinka_TalkedTo_World3,
        Tinka_TalkedTo_World4,
        Tinka_TalkedTo_World5,

        Tinkz_TalkedTo_World1,
        Tinkz_TalkedTo_World2,
        Tinkz_TalkedTo_World3,
        Tinkz_TalkedTo_World4,
        Tinkz_TalkedTo_World5,

        // 2021 Halloween reward trick or treat
        Halloween_2021_P1_Found,
        Halloween_2021_P1_Given,

        Halloween_2021_P2_Found,
        Halloween_2021_P2_Given,

        Halloween_2021_P3_Found,
        Halloween_2021_P3_Given,

        ChaosWorld_BeenHereYet,
        ChaosWorld_KilledBoss,

        Tinkz_TalkedTo_World6,
        Tinka_TalkedTo_World6,
        BunnBunn_TalkedTo_World6,

        // Flewfie
        TalkedToFlewfieWorld6,

        TalkedToSnailWorld6,
    }

    public DBSwitchTQ() : base()
    {
        // Publishes this object in the shared DBSwitch static field.
        DBSwitch.mInstance = this;
    }

    public override void loadDatabase()
    {
        // Gives every enum member a slot, plus 20 spare entries.
        DBSwitch.setArraySize(System.Enum.GetValues(typeof(GlobalSwitch)).Length + 20);

        // Creates switch 0 for GlobalSwitch.Null.
        this.crS((int)GlobalSwitch.Null, 0, 0, 0);

        // Index 1 is the same ordinal as Bundrop_1_1. The switch gets a lock requiring player
        // level 10; its map and tile values are not forwarded by crS.
        this.crS(1,      0, 410, 586,  lockIn: cLock.cr_PlayerLevel(10, null, null, "Secret Door", "Experience... is... required...\n\n0... 1... 2... 10..."));



        // Creates plain switches from mTotal to the end of the array, so the spare slots exist as
        // entries too.
        for (int a = DBSwitch.mTotal; a < DBSwitch.mData.Length; a++)
        {
            DBSwitch.cr(a);
        }


        // Runs only after every slot has been created.
        DBSwitch.completeLoadDatabase();


        cUtil.log("Database switch TQ loaded! Total=" + DBSwitch.mTotal);
    }

    /// <summary>
    /// The map index and tile coordinates are accepted but not passed on. Unlike the other helpers,
    /// it passes isPermanent, which defaults to true here.
    /// </summary>
    public void crS(int indexIn, int mapIndexIn, int tileX, int tileY, bool isPermanent = true, cLock lockIn = null, cAction onActivated = null, cAction onDeactivated = null)
    {
        DBSwitch.cr(indexIn, isPermanentIn: isPermanent, action_OnActivateIn: onActivated, action_OnDeactivateIn: onDeactivated, lockIn: lockIn);
    }

    /// <summary>
    /// Adds a flag and a link to a POI, and leaves permanence to cr's default.
    /// </summary>
    public void crOrb(int indexIn, int mapIndexIn, int tileX, int tileY, cPOIData linkedPOIIn, cFlag flagIn, cLock lockIn = null, cAction onActivated = null, cAction onDeactivated = null)
    {
        DBSwitch.cr(indexIn, action_OnActivateIn: onActivated, action_OnDeactivateIn: onDeactivated, lockIn: lockIn, flagIn: flagIn, belongToPOIData: linkedPOIIn);
    }

    /// <summary>
    /// Sets the coin amount on the entry that cr returns.
    /// </summary>
    public void crAbilityCoin(int amountToGive, int indexIn, int mapIndexIn, int tileX, int tileY, cPOIData linkedPOIIn, cAction onActivated = null, cAction onDeactivated = null)
    {
        DBSwitch.cr(indexIn, action_OnActivateIn: onActivated, action_OnDeactivateIn: onDeactivated, belongToPOIData: linkedPOIIn).mAbilityCoinsToGive = amountToGive;
    }


    /// <summary>
    /// Returns the created entry so the caller can configure it further.
    /// </summary>
    public cSwitchData crEvent(int indexIn, int mapIndexIn, int tileX, int tileY, cAction onActivated = null, cLock lockIn = null )
    {
        return DBSwitch.cr(indexIn, action_OnActivateIn: onActivated, lockIn: lockIn);
    }

    /// <summary>
    /// Format: one Int32 count, then mTotal booleans in index order.
    /// </summary>
    public static void toSaveString(BinaryWriter writer)
    {
        writer.Write(DBSwitch.mTotal);

        for (int a = 0; a < DBSwitch.mTotal; a++)
        {
            writer.Write(DBSwitch.mData[a].mIsActive);
        }
    }

    /// <summary>
    /// Reads the count and then that many booleans. Stored entries beyond mTotal are read and
    /// discarded so the reader stays positioned after this block. Switches with no stored value are
    /// reset to false. For example, a stored 100 against a current 120 loads switches 0 to 99 and
    /// clears 100 to 119. Any exception returns false, and flags already assigned before it keep
    /// their new values.
    /// </summary>
    public static bool parseFromSaveString_(BinaryReader reader)
    {
        try
        {
            int total = reader.ReadInt32();
            cUtil.log("Loading Switches total=" + total + ", should be =" + DBSwitch.mTotal);
            for (int a = 0; a < total; a++)
            {
                if (a < DBSwitch.mTotal)
                {
                    DBSwitch.mData[a].mIsActive = reader.ReadBoolean();
                }
                else
                {
                    reader.ReadBoolean();
                }
            }
            for (int a = total; a < DBSwitch.mTotal; a++)
            {
                DBSwitch.mData[a].mIsActive = false;
            }
        }
        catch
        {
            return false;
        }

        return true;
    }
}
