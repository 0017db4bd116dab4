/*
 * Builds and persists the character database for this game. Awake keeps one instance alive across
 * scene loads and registers it both as the shared DBCharacter.mInstance and as
 * mSpecificClassInstance. loadDatabase makes one record per characterEnum value from the
 * ScriptableObject data. It then attaches card decks to the bundrop, Glop and boss-card
 * characters, which needs every record to exist first, and finishes with completeLoadDatabase.
 * toSaveString writes a version, a count and each record's optional card inventory.
 * parseFromSaveString_ reads them back in the same index order.
 */
using System.IO;
using UnityEngine;

public class DBCharacterTQ : DBCharacter
{
    /// <summary>
    /// Each value doubles as an array index: loadDatabase casts 0..count-1 to this enum and crC
    /// reads mDatabaseSO.mCharacterNewData[(int)enumIn]. Saves also store card inventories by
    /// position. Inserting, removing or reordering values therefore shifts every later character's
    /// data and save slot, which is why Reserved entries hold positions.
    /// </summary>
    public enum characterEnum
    {
        Null = 0, //character default starts null...
        Player,
        ScientistSnail,
        BunnBunn,
        PinkyPanda,
        Glop,
        Flewfie,
        Tinkz,
        Tinka,
        Uzzu,
        Reserved_5,
        Reserved_6,
        Reserved_7,
        Reserved_8,
        Reserved_9,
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
        NPC_CuteMellow_Fairy,
        NPC_CuteMellow_Flower,
        NPC_Candyverse_TrueRuler,
        NPC_Candyverse_Gummie,
        NPC_Candyverse_Gumball,
        NPC_Abando_Demon,
        NPC_Abando_Ghoul,
        NPC_Towers_Bot,
        NPC_Crystal_BiggerOne,
        NPC_Crystal_SmallerOne,
        NPC_Reserved_08,
        NPC_Reserved_09,
        NPC_Reserved_10,
        NPC_Reserved_11,
        NPC_Reserved_12,
        NPC_Reserved_13,
        NPC_Reserved_14,
        NPC_Reserved_15,
        NPC_Reserved_16,
        NPC_Reserved_17,
        NPC_Reserved_18,
        NPC_Reserved_19,
        NPC_Reserved_20,
        NPC_Reserved_21,
        NPC_Reserved_22,
        NPC_Reserved_23,
        NPC_Reserved_24,
        NPC_Reserved_25,
        NPC_Reserved_26,
        NPC_Reserved_27,
        NPC_Reserved_28,
        NPC_Reserved_29,
        NPC_Reserved_30,
        IGNORETHIS,
        Glop_Card_1,
        Glop_Card_2,
        Glop_Card_3,
        Glop_Card_4,
        Glop_Card_5,
        Cutemellow_Card_Boss_1,
        CandyVerse_Card_Boss_1,
        Abandosphere_Card_Boss_1,
        LostTowers_Card_Boss_1,
        Crystal_Card_Boss_1,
        Crystal_Card_Boss_2,
        BigBoss_1_1,
        BigBoss_1_2,
        BigBoss_1_3,
        BigBoss_2_1,
        BigBoss_2_2,
        BigBoss_2_3,
        BigBoss_3_1,
        BigBoss_3_2,
        BigBoss_3_3,
        BigBoss_3_4,
        BigBoss_4_1,
        BigBoss_4_2,
        BigBoss_4_3,
        BigBoss_5_1,
        BigBoss_5_2,
        BigBoss_5_3,
        BigBoss_5_4,
        QuestChar_SodaCup,
        QuestChar_SoupDemon,
        QuestChar_ClockKeeper,
        ChaosBoss
    }
    /// <summary>
    /// mSpecificClassInstance gives typed access to this subclass. mDatabaseSO must be set before
    /// loadDatabase runs, and its mCharacterNewData needs at least one entry per characterEnum
    /// value or crC throws.
    /// </summary>
    public static DBCharacterTQ mSpecificClassInstance; public DBCharacterSO mDatabaseSO;

    public void Awake()
    {
        //Run once when instantiated
        if (DBCharacter.mInstance != null)
        {
            // A later copy removes only this component and returns, so both singleton fields keep
            // pointing at the first instance.
            Destroy(this);
            return;
        }

        DBCharacter.mInstance = this;
        mSpecificClassInstance = this;
        // Keeps the database from being destroyed when a new scene loads.
        DontDestroyOnLoad(this);
    }

    public override void loadDatabase()
    {
        // The enum values run consecutively from 0, so the member count is also the highest value
        // plus one, and the loop below reaches every value, including Null.
        int tTotal = System.Enum.GetValues(typeof(characterEnum)).Length;

        setArraySize(tTotal);

        for (int i = 0; i < tTotal; i++)
        {
            // Creates every record before the card block below, because each get call there needs
            // an existing record.
            crC((characterEnum)i);
        }

        //////////////////////
        //// Only Cards ////
        /////////////////////

        get(characterEnum.Bundrop_1_1).crCard(DBCardTQ.de_Bundrop_1_1);
        get(characterEnum.Bundrop_1_2).crCard(DBCardTQ.de_Bundrop_1_2);
        get(characterEnum.Bundrop_1_3).crCard(DBCardTQ.de_Bundrop_1_3);
        get(characterEnum.Bundrop_1_4).crCard(DBCardTQ.de_Bundrop_1_4);
        get(characterEnum.Bundrop_1_5).crCard(DBCardTQ.de_Bundrop_1_5, DBCardTQ.de_Boss_1_2);

        get(characterEnum.Bundrop_2_1).crCard(DBCardTQ.de_Bundrop_2_1);
        get(characterEnum.Bundrop_2_2).crCard(DBCardTQ.de_Bundrop_2_2);
        get(characterEnum.Bundrop_2_3).crCard(DBCardTQ.de_Bundrop_2_3);
        get(characterEnum.Bundrop_2_4).crCard(DBCardTQ.de_Bundrop_2_4);
        get(characterEnum.Bundrop_2_5).crCard(DBCardTQ.de_Bundrop_2_5, DBCardTQ.de_Boss_2_2);

        get(characterEnum.Bundrop_3_1).crCard(DBCardTQ.de_Bundrop_3_1);
        get(characterEnum.Bundrop_3_2).crCard(DBCardTQ.de_Bundrop_3_2);
        get(characterEnum.Bundrop_3_3).crCard(DBCardTQ.de_Bundrop_3_3);
        get(characterEnum.Bundrop_3_4).crCard(DBCardTQ.de_Bundrop_3_4);
        get(characterEnum.Bundrop_3_5).crCard(DBCardTQ.de_Bundrop_3_5, DBCardTQ.de_Boss_3_2, DBCardTQ.de_Boss_3_3);

        get(characterEnum.Bundrop_4_1).crCard(DBCardTQ.de_Bundrop_4_1);
        get(characterEnum.Bundrop_4_2).crCard(DBCardTQ.de_Bundrop_4_2);
        get(characterEnum.Bundrop_4_3).crCard(DBCardTQ.de_Bundrop_4_3);
        get(characterEnum.Bundrop_4_4).crCard(DBCardTQ.de_Bundrop_4_4);
        get(characterEnum.Bundrop_4_5).crCard(DBCardTQ.de_Bundrop_4_5, DBCardTQ.de_Boss_4_2);

        get(characterEnum.Bundrop_5_1).crCard(DBCardTQ.de_Bundrop_5_1);
        get(characterEnum.Bundrop_5_2).crCard(DBCardTQ.de_Bundrop_5_2);
        get(characterEnum.Bundrop_5_3).crCard(DBCardTQ.de_Bundrop_5_3);
        get(characterEnum.Bundrop_5_4).crCard(DBCardTQ.de_Bundrop_5_4);
        get(characterEnum.Bundrop_5_5).crCard(DBCardTQ.de_Bundrop_5_5, DBCardTQ.de_Boss_5_2);

        get(characterEnum.Glop_Card_1).crCard(DBCardTQ.de_Glop_1, DBCardTQ.de_Boss_1_1);
        get(characterEnum.Glop_Card_2).crCard(DBCardTQ.de_Glop_2, DBCardTQ.de_Boss_2_1);
        get(characterEnum.Glop_Card_3).crCard(DBCardTQ.de_Glop_3, DBCardTQ.de_Boss_3_1);
        get(characterEnum.Glop_Card_4).crCard(DBCardTQ.de_Glop_4, DBCardTQ.de_Boss_4_1);
        get(characterEnum.Glop_Card_5).crCard(DBCardTQ.de_Glop_5, DBCardTQ.de_Boss_5_1);

        get(characterEnum.Cutemellow_Card_Boss_1).crCard(DBCardTQ.de_Boss_1_3, DBCardTQ.de_ScientistSnail);
        get(characterEnum.CandyVerse_Card_Boss_1).crCard(DBCardTQ.de_Boss_2_3, DBCardTQ.de_Tinka, DBCardTQ.de_Tinkz);
        get(characterEnum.Abandosphere_Card_Boss_1).crCard(DBCardTQ.de_Boss_3_4, DBCardTQ.de_BunnBunn);
        get(characterEnum.LostTowers_Card_Boss_1).crCard(DBCardTQ.de_Boss_4_3, DBCardTQ.de_PinkyPanda);
        get(characterEnum.Crystal_Card_Boss_1).crCard(DBCardTQ.de_Boss_5_3, DBCardTQ.de_Flewfie);
        get(characterEnum.Crystal_Card_Boss_2).crCard(DBCardTQ.de_Boss_5_4, DBCardTQ.de_Uzzu);

        //////////////////////

        completeLoadDatabase();
        // mTotal is read after completeLoadDatabase, so the log shows the final record count.
        cUtil.log("Database Character TQ loaded! Total=" + mTotal.ToString());
    }
    /// <summary>
    /// Copies the per-index data from the ScriptableObject into a new record and registers it under
    /// that data's display name through the base cr.
    /// </summary>
    public cCharacterData crC(characterEnum enumIn)
    {
        cCharacterData c = new cCharacterData();
        c.mCharacterNewData = mDatabaseSO.mCharacterNewData[(int)enumIn];
        return cr(ref c, c.mCharacterNewData.mDisplayName);
    }

    /// <summary>
    /// Forwards every argument to the base cr unchanged, passing a null dialogue chapter and moving
    /// the skin color index to cr's last position.
    /// </summary>
    public static cCharacterData crC(ref cCharacterData refIn, int skinColorIndexIn, string nameIn, cEntityData entityDataIn = null, int baseTypeIn = 0, int mapIndex = 0, int xIn = 0, int yIn = 0,
        int aiTypeOverrideIn = -1, cPOIData belongToRegion = null, bool death_CanBeRevived = true, int scheduleStateIn = 0, cFactionData factionOverrideIn = null)
    {
        return cr(ref refIn, nameIn, entityDataIn, baseTypeIn, mapIndex, xIn, yIn,
            aiTypeOverrideIn, belongToRegion, null, death_CanBeRevived, scheduleStateIn, factionOverrideIn, skinColorIndexIn);
    }
    /// <summary>
    /// Fixes the boss base type, disables revival after death, and passes schedule state 0, no
    /// faction override and skin index -1. Only the position, AI, region and dialogue chapter vary
    /// per boss.
    /// </summary>
    public static cCharacterData crBoss(ref cCharacterData refIn, string nameIn, cEntityData entityDataIn = null, int mapIndex = 0, int xIn = 0, int yIn = 0, int aiTypeOverrideIn = -1, cPOIData belongToRegion = null, string dialogueChapterNameIn = null)
    {
        return cr(ref refIn, nameIn, entityDataIn, DBCharacter.BASETYPE_BOSS, mapIndex, xIn, yIn, aiTypeOverrideIn, belongToRegion, dialogueChapterNameIn, false, 0, null, -1, null);
    }

    /// <summary>
    /// Builds a schedule whose default day has a timed entry from openTime to closeTime at the work
    /// waypoint plus an untimed entry at the same waypoint. It then replaces day dayOff with the
    /// same pattern at the leisure waypoint between the leisure times.
    /// </summary>
    private void util_AutoSched(cCharacterData curr, int dayOff, cWaypointData waypointWork, int openTime, int closeTime, cWaypointData waypointLeisure,  int startLeisuretime, int finishLeisuretime)
    {
        curr.mSchedule = new cSchedule(
            new cScheduleHour(openTime, closeTime, waypointWork, true),
            new cScheduleHour(waypointWork, false));

        curr.mSchedule.setDay(dayOff,
            new cScheduleDay(
            new cScheduleHour(startLeisuretime, finishLeisuretime, waypointLeisure, true),
            new cScheduleHour(waypointLeisure, false)));
    }


    /* save compatibility... */
    public static void toSaveString(BinaryWriter writer)
    {
        // parseFromSaveString_ accepts only this exact number, so a change to the layout written
        // below must change both places together.
        const int tVersionNum = 5;  //change every update

        writer.Write(tVersionNum);

        // The count is written first so the reader knows how many records follow.
        writer.Write(mTotal);

        cCharacterData curr = null;
        for (int i = 0; i < mTotal; i++)
        {
            // Each record writes a flag and then, only when the flag is true, its inventory bytes.
            // This lets the reader tell whether inventory data follows.
            curr = mData[i];
            //character database includes a card inventory. which cards are your character's?

            writer.Write(curr.mCardInventory != null);

            if (curr.mCardInventory != null)
            {
                curr.mCardInventory.toSaveString(writer);
            }
        }
    }
    /// <summary>
    /// For a version other than 5, nothing after the version number is read and the method still
    /// returns true. Any exception during reading returns false instead.
    /// </summary>
    public static bool parseFromSaveString_(BinaryReader reader, int vNum)
    {
        try
        {
            int tVNum = reader.ReadInt32();

            cUtil.log("DBChar vnum=" + tVNum);

            if (tVNum == 5)
            {
                // The loop uses the saved count rather than mTotal so that reading stays aligned
                // with what was written. Record i gets the same character back only while the enum
                // order is unchanged.
                int tTotal = reader.ReadInt32();
                cUtil.log("Loading Character total=" + tTotal + ", should be =" +mTotal);

                cCharacterData curr = null;
                for (int i = 0; i < tTotal; i++)
                {
                    curr = mData[i];
                    //character database includes a card inventory. which cards are your character's?
                    if (reader.ReadBoolean())
                    {
                        //if cards don't exist, load save data just to get it off the stream...
                        if (curr.mCardInventory != null)
                        {
                            curr.mCardInventory.parseFromSaveString_(reader, vNum);
                        }
                        else
                        {
                            // When a saved inventory exists but this character now has none, a
                            // throwaway inventory consumes its bytes. The next record's flag is
                            // then read from the right stream position.
                            cCardInventory_CharacterUnique temp = new cCardInventory_CharacterUnique(null, 0, new cCardData[] { DBCardTQ.de_Boss_1_1[0] });
                            temp.parseFromSaveString_(reader, vNum);
                        }
                    }
                }
            }
        }
        catch
        {
            // Covers any read or parse failure, such as a stream that ends early.
            return false;
        }

        return true;
    }
}
