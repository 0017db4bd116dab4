/*
 * Builds the card catalogue at load time. loadDatabase calls crCard or crCard_G once per card, in
 * a fixed order and under a fixed UnityEngine.Random seed. Each call fills one static one-element
 * array with a card whose three stats are split from a budget derived from its level. crCard_G
 * also marks its card generic and queues it in m_CardGenericTemp. Each
 * cardGroup_CompileForThisLevelTier call moves the queued cards into the next slot of
 * mCardInventory_GenericLevelGroups_NoShinies and empties the queue, and the random state saved
 * before seeding is put back at the end.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every card field below is null until loadDatabase runs. After that, each holds the one-element
/// array that crCard allocated, so callers read the card as field[0].
/// </summary>
public class DBCardTQ : DBCard
{
    #region "Here starts the card defenition for this Database"
    public static cCardData[] de_Bundrop_1_1;
    public static cCardData[] de_Bundrop_1_2;
    public static cCardData[] de_Bundrop_1_3;
    public static cCardData[] de_Bundrop_1_4;
    public static cCardData[] de_Bundrop_1_5;

    public static cCardData[] de_Bundrop_2_1;
    public static cCardData[] de_Bundrop_2_2;
    public static cCardData[] de_Bundrop_2_3;
    public static cCardData[] de_Bundrop_2_4;
    public static cCardData[] de_Bundrop_2_5;

    public static cCardData[] de_Bundrop_3_1;
    public static cCardData[] de_Bundrop_3_2;
    public static cCardData[] de_Bundrop_3_3;
    public static cCardData[] de_Bundrop_3_4;
    public static cCardData[] de_Bundrop_3_5;

    public static cCardData[] de_Bundrop_4_1;
    public static cCardData[] de_Bundrop_4_2;
    public static cCardData[] de_Bundrop_4_3;
    public static cCardData[] de_Bundrop_4_4;
    public static cCardData[] de_Bundrop_4_5;

    public static cCardData[] de_Bundrop_5_1;
    public static cCardData[] de_Bundrop_5_2;
    public static cCardData[] de_Bundrop_5_3;
    public static cCardData[] de_Bundrop_5_4;
    public static cCardData[] de_Bundrop_5_5;

    public static cCardData[] de_Glop_1;
    public static cCardData[] de_Glop_2;
    public static cCardData[] de_Glop_3;
    public static cCardData[] de_Glop_4;
    public static cCardData[] de_Glop_5;

    public static cCardData[] de_Flewfie;
    public static cCardData[] de_BunnBunn;
    public static cCardData[] de_PinkyPanda;
    public static cCardData[] de_ScientistSnail;
    public static cCardData[] de_Uzzu;
    public static cCardData[] de_Tinkz;
    public static cCardData[] de_Tinka;


    public static cCardData[] de_Boss_1_1; //Leaf Dragon
    public static cCardData[] de_Boss_1_2; //Bratty Sprout
    public static cCardData[] de_Boss_1_3; //Grove Spirit

    public static cCardData[] de_Boss_2_1;
    public static cCardData[] de_Boss_2_2; //Toxic Bat
    public static cCardData[] de_Boss_2_3; //Rotten Ruler

    public static cCardData[] de_Boss_3_1; //Shadow Lurker
    public static cCardData[] de_Boss_3_2; //Blaze
    public static cCardData[] de_Boss_3_3; //Desert Dweller
    public static cCardData[] de_Boss_3_4; //The Keeper

    public static cCardData[] de_Boss_4_1;
    public static cCardData[] de_Boss_4_2; //Glitch Bot
    public static cCardData[] de_Boss_4_3; //Chrono

    public static cCardData[] de_Boss_5_1;
    public static cCardData[] de_Boss_5_2;
    public static cCardData[] de_Boss_5_3;
    public static cCardData[] de_Boss_5_4;

    public static cCardData[] de_NPC_1_1; //Mellow Fairy
    public static cCardData[] de_NPC_1_2; //Flower Cutie
    public static cCardData[] de_NPC_2_1;
    public static cCardData[] de_NPC_3_1; //Abando Imp
    public static cCardData[] de_NPC_4_1;
    public static cCardData[] de_NPC_5_1;

    public static cCardData[] de_Monster_1_1; //Flutterblob
    public static cCardData[] de_Monster_1_2; //Orange
    public static cCardData[] de_Monster_1_3; //Mischevous Cloud
    public static cCardData[] de_Monster_1_4; //Angry Chomper
    public static cCardData[] de_Monster_1_5; //Mellow Bat
    public static cCardData[] de_Monster_1_6; //Blob Flora
    public static cCardData[] de_Monster_1_7; //Armoured Blob
    public static cCardData[] de_Monster_1_8; //Floral Shroomy

    public static cCardData[] de_Monster_2_1; //Flossy
    public static cCardData[] de_Monster_2_2; //Donut
    public static cCardData[] de_Monster_2_3; //Blob Dunker
    public static cCardData[] de_Monster_2_4; //Bitter Glider
    public static cCardData[] de_Monster_2_5; //Strawb Melty
    public static cCardData[] de_Monster_2_6; //Kakku
    public static cCardData[] de_Monster_2_7; //Blob Frosto
    public static cCardData[] de_Monster_2_8; //Candy Bat

    public static cCardData[] de_Monster_3_1; //Watcher
    public static cCardData[] de_Monster_3_2; //Nightmare Bat
    public static cCardData[] de_Monster_3_3; //Banshee
    public static cCardData[] de_Monster_3_4; //Enraged Ghostieboo
    public static cCardData[] de_Monster_3_5; //Armoure Smiley
    public static cCardData[] de_Monster_3_6; //Blob Spore
    public static cCardData[] de_Monster_3_7; //Haunted Soul
    public static cCardData[] de_Monster_3_8; //Trapped Soul

    public static cCardData[] de_Monster_4_1; //Gargie
    public static cCardData[] de_Monster_4_2; //Candle Keeper
    public static cCardData[] de_Monster_4_3; //Miscievous Journal
    public static cCardData[] de_Monster_4_4; //Scientist Blob
    public static cCardData[] de_Monster_4_5; //Toxic Brew
    public static cCardData[] de_Monster_4_6; //Blob Warrior
    public static cCardData[] de_Monster_4_7; //Captor
    public static cCardData[] de_Monster_4_8; //Ghastly Knight

    public static cCardData[] de_Monster_5_1; //Bubble Thief
    public static cCardData[] de_Monster_5_2; //Terahead
    public static cCardData[] de_Monster_5_3; //Amethyst Gaurd
    public static cCardData[] de_Monster_5_4;
    public static cCardData[] de_Monster_5_5;
    public static cCardData[] de_Monster_5_6;
    public static cCardData[] de_Monster_5_7;
    public static cCardData[] de_Monster_5_8;

    //Cards with this value should never exceed this
    public const int MAX_STAT_VALUE = 18;
    #endregion

    /// <summary>
    /// Sets the shared DBCard.mInstance to this object, so the most recently constructed DBCardTQ
    /// is the one reached through DBCard. loadDatabase is a separate step and must be called before
    /// the card fields are filled.
    /// </summary>
    public DBCardTQ() : base()
    {
        DBCard.mInstance = this;
    }

    public override void loadDatabase()
    {
        DBCard.setArraySize(600);

        var rFire = DBElementTQ.rFire;
        var rIce = DBElementTQ.rIce;
        var rEarth = DBElementTQ.rEarth;
        var rDark = DBElementTQ.rDark;
        var rLight = DBElementTQ.rLight;


        // saving existing random state to restore it later on func exit
        var prevRandomState = UnityEngine.Random.state;
        // initing with fixed seed
        UnityEngine.Random.InitState(250);

        // Ten slots, one for each cardGroup_CompileForThisLevelTier call below. An eleventh call
        // would index past the end, and fewer calls would leave trailing slots null and trigger
        // the log after the last group. The fixed seed set just before makes UnityEngine.Random
        // draws during loading repeat on every load, and restoring the saved state at the end
        // leaves other code's sequence as it was.
        mCardInventory_GenericLevelGroups_NoShinies = new cCardInventory_GenericLevelGroup[10];

        //---------------------TROVE QUEST----------------------
        //------------------------------------------------------
        //------------------------------------------------------
        //-------------------------LEVEL 1 REALM...

        crCard(ref de_Bundrop_1_1, "Flower Drop", "de_Bundrop_1_1", 1, -100f);

        //Level 2
        crCard_G(ref de_Monster_1_1, "Flutterblob", "de_Monster_1_1", 2, -100f);

        //Level 3
        crCard_G(ref de_Monster_1_2, "Orange head", "de_Monster_1_2", 3, -100f);

        //Level 4
        crCard(ref de_Bundrop_1_2, "Cutie Drop", "de_Bundrop_1_2", 4, -100f);

        //Level 5
        crCard_G(ref de_Monster_1_3, "Mischievous Cloud", "de_Monster_1_3", 5, -100f);
        // Two generic cards can share a base level, and each still gets its own split because each
        // crCard call takes fresh draws.
        crCard_G(ref de_NPC_1_1, "Mellow Fairy", "de_NPC_1_1", 5, -100f);

        //Level 6
        crCard(ref de_Boss_1_1, "Leaf Dragon", "de_Boss_1_1", 6, -100f);

        // Creation order need not follow base level: these drops (levels 8 and 12) are made before
        // the level 7 Angry Chomper. Each crCard call makes six cUtil.randomFloat calls after the
        // fixed seed, so a card's stats depend on its position in this sequence. Inserting,
        // removing or reordering a call shifts the stats of every card created after it.
        crCard(ref de_Bundrop_1_3, "Mushy Drop", "de_Bundrop_1_3", 8, -100f);
        crCard(ref de_Bundrop_1_4, "Tree Drop", "de_Bundrop_1_4", 12, -100f);

        crCard_G(ref de_Monster_1_4, "Angry Chomper", "de_Monster_1_4", 7, -100f);

        // Closes the first group. Of the cards above, only the five made with crCard_G (four
        // monsters and Mellow Fairy) go into slot 0; the drops and the boss are not grouped.
        cardGroup_CompileForThisLevelTier();

        //Level 8
        crCard_G(ref de_Monster_1_5, "Mellow Bat", "de_Monster_1_5", 8, -100f);
        crCard_G(ref de_Monster_1_6, "Blob Flora", "de_Monster_1_6", 9, -100f);

        //Level 10
        crCard_G(ref de_Monster_1_7, "Armoured Blob", "de_Monster_1_7", 10, -100f);

        // Plain crCard calls, used for bosses, drops, glops and named characters, get stats but
        // are never queued for a level group and are not marked generic here.
        crCard(ref de_Boss_1_2, "Bratty Sprout", "de_Boss_1_2", 11, -100f);

        //Level 13
        crCard_G(ref de_NPC_1_2, "Flower Cutie", "de_NPC_1_2", 13, -100f);

        crCard(ref de_Glop_1, "Grassy Glop", "de_Glop_1", 16, -100f);

        //Level 17
        crCard_G(ref de_Monster_1_8, "Floral Shroomy", "de_Monster_1_8", 17, -100f);

        crCard(ref de_Boss_1_3, "Grove Spirit", "de_Boss_1_3", 18, -100f);
        crCard(ref de_ScientistSnail, "Scientist Snail", "de_ScientistSnail", 19, -100f);

        crCard(ref de_Bundrop_1_5, "Sprout Drop", "de_Bundrop_1_5", 20, -100f);

        // Second group: the five crCard_G cards made since the previous compile, base levels 8 to
        // 17.
        cardGroup_CompileForThisLevelTier();

        crCard(ref de_Bundrop_2_1, "Strawb Drop", "de_Bundrop_2_1", 20, -100f);

        crCard_G(ref de_Monster_2_1, "Flossy", "de_Monster_2_1", 21, -100f);
        crCard_G(ref de_Monster_2_2, "Donut Swirl", "de_Monster_2_2", 22, -100f);
        crCard_G(ref de_Monster_2_3, "Blob Dunker", "de_Monster_2_3", 23, -100f);

        crCard(ref de_Bundrop_2_2, "Lemon Drop", "de_Bundrop_2_2", 24, -100f);
        crCard_G(ref de_NPC_2_1, "Gumball Helper", "de_NPC_2_1", 25, -100f);
        crCard(ref de_Boss_2_1, "Gumball Gaurdian", "de_Boss_2_1", 26, -100f);
        crCard_G(ref de_Monster_2_4, "Bitter Glider", "de_Monster_2_4", 27, -100f);

        crCard(ref de_Bundrop_2_3, "Berry Drop", "de_Bundrop_2_3", 28, -100f);

        // Third group: Flossy, Donut Swirl, Blob Dunker, Gumball Helper and Bitter Glider.
        cardGroup_CompileForThisLevelTier();

        //Level 29
        crCard_G(ref de_Monster_2_5, "Strawb Melty", "de_Monster_2_5", 29, -100f);
        crCard_G(ref de_Monster_2_6, "Kakku", "de_Monster_2_6", 30, -100f);
        crCard(ref de_Boss_2_2, "Toxic Bat", "de_Boss_2_2", 31, -100f);

        crCard(ref de_Bundrop_2_4, "Minty Drop", "de_Bundrop_2_4", 32, -100f);

        crCard_G(ref de_Monster_2_7, "Blob Frosto", "de_Monster_2_7", 33, -100f);
        crCard_G(ref de_Monster_2_8, "Candy Bat", "de_Monster_2_8", 34, -100f);
        crCard(ref de_Boss_2_3, "Rotten Ruler", "de_Boss_2_3", 37, -100f);

        crCard(ref de_Glop_2, "Candy Glop", "de_Glop_2", 36, -100f);

        crCard(ref de_Tinka, "Tinka", "de_Tinka", 38, -100f);
        crCard(ref de_Tinkz, "Tinkz", "de_Tinkz", 39, -100f);

        crCard(ref de_Bundrop_2_5, "Choccy Drop", "de_Bundrop_2_5", 40, -100f);

        // Fourth group holds four cards: Strawb Melty, Kakku, Blob Frosto and Candy Bat.
        cardGroup_CompileForThisLevelTier();

        //-------------------------TIER3...

        //Level 40
        crCard(ref de_Bundrop_3_1, "Fire Drop", "de_Bundrop_3_1", 40, -100f);

        crCard_G(ref de_Monster_3_1, "Watcher", "de_Monster_3_1", 41, -100f);
        crCard_G(ref de_Monster_3_2, "Nightmare Bat", "de_Monster_3_2", 42, -100f);
        crCard_G(ref de_Monster_3_3, "Banshee", "de_Monster_3_3", 43, -100f);

        crCard(ref de_Bundrop_3_2, "Monster Drop", "de_Bundrop_3_2", 44, -100f);
        crCard_G(ref de_NPC_3_1, "Abando Imp", "de_NPC_3_1", 45, -100f);
        crCard(ref de_Boss_3_1, "Shadow Lurker", "de_Boss_3_1", 46, -100f);

        crCard_G(ref de_Monster_3_4, "Enraged Ghostieboo", "de_Monster_3_4", 47, -100f);

        crCard(ref de_Bundrop_3_3, "Batty Drop", "de_Bundrop_3_3", 48, -100f);

        // Fifth group: Watcher, Nightmare Bat, Banshee, Abando Imp and Enraged Ghostieboo.
        cardGroup_CompileForThisLevelTier();


        //Level 49
        crCard_G(ref de_Monster_3_5, "Armoure Smiley", "de_Monster_3_5", 49, -100f);
        crCard_G(ref de_Monster_3_6, "Blob Spore", "de_Monster_3_6", 50, -100f);
        crCard(ref de_Boss_3_2, "Blaze", "de_Boss_3_2", 51, -100f);

        crCard(ref de_Bundrop_3_4, "Mutated Drop", "de_Bundrop_3_4", 52, -100f);

        crCard_G(ref de_Monster_3_7, "Haunted Soul", "de_Monster_3_7", 53, -100f);
        crCard_G(ref de_Monster_3_8, "Trapped Soul", "de_Monster_3_8", 54, -100f);
        crCard(ref de_Glop_3, "Ghastly Glop", "de_Glop_3", 56, -100f);

        crCard(ref de_Boss_3_3, "Desert Dweller", "de_Boss_3_3", 57, -100f);
        crCard(ref de_Boss_3_4, "The Keeper", "de_Boss_3_4", 58, -100f);
        crCard(ref de_BunnBunn, "Bunn Bunn", "de_BunnBunn", 59, -100f);

        crCard(ref de_Bundrop_3_5, "Skele Drop", "de_Bundrop_3_5", 60, -100f);

        // Sixth group: the four tier-three monsters created since the fifth compile.
        cardGroup_CompileForThisLevelTier();


        crCard(ref de_Bundrop_4_1, "Robot Drop", "de_Bundrop_4_1", 60, -100f);

        crCard_G(ref de_Monster_4_1, "Gargie", "de_Monster_4_1", 61, -100f);
        crCard_G(ref de_Monster_4_2, "Candle Keeper", "de_Monster_4_2", 62, -100f);
        crCard_G(ref de_Monster_4_3, "Miscievous Journal", "de_Monster_4_3", 63, -100f);

        crCard(ref de_Bundrop_4_2, "Knight Drop", "de_Bundrop_4_2", 64, -100f);

        crCard_G(ref de_NPC_4_1, "Mechy", "de_NPC_4_1", 65, -100f);
        crCard(ref de_Boss_4_1, "Gloom Goyle", "de_Boss_4_1", 66, -100f);
        crCard_G(ref de_Monster_4_4, "Scientist Blob", "de_Monster_4_4", 67, -100f);

        crCard(ref de_Bundrop_4_3, "Time Drop", "de_Bundrop_4_3", 68, -100f);

        // Seventh group: Gargie, Candle Keeper, Miscievous Journal, Mechy and Scientist Blob.
        cardGroup_CompileForThisLevelTier();


        crCard_G(ref de_Monster_4_5, "Toxic Brew", "de_Monster_4_5", 69, -100f);
        crCard_G(ref de_Monster_4_6, "Blob Warrior", "de_Monster_4_6", 70, -100f);
        crCard(ref de_Boss_4_2, "Glitch Bot", "de_Boss_4_2", 71, -100f);

        crCard(ref de_Bundrop_4_4, "Potion Drop", "de_Bundrop_4_4", 72, -100f);

        crCard_G(ref de_Monster_4_7, "Captor", "de_Monster_4_7", 73, -100f);
        crCard_G(ref de_Monster_4_8, "Ghastly Knight", "de_Monster_4_8", 74, -100f);
        crCard(ref de_Glop_4, "Proffesor Glop", "de_Glop_4", 76, -100f);

        crCard(ref de_Boss_4_3, "Chrono", "de_Boss_4_3", 78, -100f);
        crCard(ref de_PinkyPanda, "Pinky Panda", "de_PinkyPanda", 79, -100f);

        crCard(ref de_Bundrop_4_5, "Genius Drop", "de_Bundrop_4_5", 80, -100f);

        // Eighth group: Toxic Brew, Blob Warrior, Captor and Ghastly Knight.
        cardGroup_CompileForThisLevelTier();


        //Level 80
        //-------------------------TIER5

        crCard(ref de_Bundrop_5_1, "Celestial Drop", "de_Bundrop_5_1", 80, -100f);

        crCard_G(ref de_Monster_5_1, "Bubble Thief", "de_Monster_5_1", 81, -100f);
        crCard_G(ref de_Monster_5_2, "Terahead", "de_Monster_5_2", 82, -100f);
        crCard_G(ref de_Monster_5_3, "Amethyst Gaurd", "de_Monster_5_3", 84, -100f);

        crCard(ref de_Bundrop_5_2, "Cosmo Drop", "de_Bundrop_5_2", 84, -100f);

        crCard_G(ref de_NPC_5_1, "Floopy", "de_NPC_5_1", 85, -100f);
        crCard_G(ref de_Monster_5_4, "Cosmic blob", "de_Monster_5_4", 85, -100f);

        // Ninth group: three monsters, Floopy and Cosmic blob.
        cardGroup_CompileForThisLevelTier();

        crCard_G(ref de_Monster_5_5, "Crystal Blob", "de_Monster_5_5", 86, -100f);
        crCard(ref de_Boss_5_1, "Cosmic Jelly", "de_Boss_5_1", 86, -100f);
        crCard_G(ref de_Monster_5_6, "Powerful Crystotl", "de_Monster_5_6", 87, -100f);

        crCard(ref de_Bundrop_5_3, "Starry Drop", "de_Bundrop_5_3", 88, -100f);

        crCard_G(ref de_Monster_5_7, "Crystal Shroomy", "de_Monster_5_7", 89, -100f);
        crCard_G(ref de_Monster_5_8, "Crystal Bat", "de_Monster_5_8", 90, -100f);

        crCard(ref de_Boss_5_2, "Ruri", "de_Boss_5_2", 91, -100f);

        crCard(ref de_Bundrop_5_4, "Spacey Drop", "de_Bundrop_5_4", 92, -100f);

        crCard(ref de_Boss_5_3, "Roze", "de_Boss_5_3", 93, -100f);
        crCard(ref de_Boss_5_4, "Crystelledra", "de_Boss_5_4", 94, -100f);
        crCard(ref de_Glop_5, "Cosmic Glop", "de_Glop_5", 95, -100f);

        crCard(ref de_Bundrop_5_5, "Astro Drop", "de_Bundrop_5_5", 96, -100f);

        //Level 99
        crCard(ref de_Uzzu, "Uzzu", "de_Uzzu", 99, 0.99f);

        //Level 100
        crCard(ref de_Flewfie, "Flewfie", "de_Flewfie", 100, 0.99f);

        // Tenth and last compile. It fills index 9, the final slot of the ten-entry array, and
        // leaves the tier index at 10.
        cardGroup_CompileForThisLevelTier();

        // This check catches only an oversized array. With ten slots and ten compile calls the
        // index ends at 10 and nothing is logged. Too many calls would already have thrown when
        // indexing slot 10.
        if (mCardInventory_GenericLevelGroups_NoShinies.Length > mGenericLevelGroupTierIndex)
        {
            cUtil.log(cTextCol.red("ERROR! CRITICAL!! mCardInventory_GenericLevelGroups_NoShinies array size is too high!  ONly neeed " + mGenericLevelGroupTierIndex.ToString()));
        }


        // restoring initial random state
        UnityEngine.Random.state = prevRandomState;

        cUtil.log("Database card TQ loaded! Total=" + mTotal.ToString());
    }


    //Add cards to here.
    //Instead of typing the code every time we add new cards..we can just add a function with
    //same code and auto iterate data..pretty good eh!?
    //Also, underscores add generic levels and cards  crCard_G
    public void crCard_G(ref cCardData[] refIn, string nameIn, string artworkSpriteNameIn, int baseLevelIn, float levelMultOverrideIn = -100f)
    {
        // Builds the card exactly as crCard does and consumes the same random draws. Switching a
        // card between crCard and crCard_G therefore leaves every card's stats unchanged and
        // alters only grouping.
        crCard(ref refIn, nameIn, artworkSpriteNameIn, baseLevelIn, levelMultOverrideIn);
        // Queues the new card for the next cardGroup_CompileForThisLevelTier call. refIn now
        // refers to the array crCard just allocated, so index 0 is that card.
        m_CardGenericTemp.Add(refIn[0]);

        refIn[0].m_IsGeneric = true;
    }

    /// <summary>
    /// Index of the group slot the next compile call fills. It starts at 0, rises by one per
    /// compile, and ends equal to the number of groups made.
    /// </summary>
    int mGenericLevelGroupTierIndex = 0;
    int mGenericLevelGroupStartIndex = 0;
    /// <summary>
    /// Counts cards created through crCard since the last compile, generic or not, and is zeroed by
    /// each compile.
    /// </summary>
    int mGenericLevelGroupTotal = 0;

    //Declared outside of the function for performance
    List<cCardData> m_CardGenericTemp = new List<cCardData>();

    /// <summary>
    /// Allocates a fresh one-element array into refIn and draws random values in a fixed sequence.
    /// It then turns baseLevelIn into a stat budget, splits that budget over three stats, and
    /// passes them to cr with the name, sprite name, element and level.
    /// </summary>
    public void crCard(ref cCardData[] refIn, string nameIn, string artworkSpriteNameIn, int baseLevelIn, float levelMultOverrideIn = -100f)
    {
        // Stays null because no element is chosen in this method, so each card goes to cr with a
        // null element.
        cElementData myElement = null;

        // Replaces whatever array the field held, so a second loadDatabase call rebuilds every
        // field as a new array rather than editing the old one.
        refIn = new cCardData[1];

        //Dynamic these levels depending on position
        float t_FinalLevelMult = cUtil.randomFloat(0.75f, 1f);
        // The result is discarded, but the call still advances the random sequence. Removing it,
        // or the matching call after the stat draws, would change the stats of this card and every
        // later one.
        cUtil.randomFloat(0.6f, 1f);

        // The two base draws choose which stats are split first (see the branches below). The two
        // keep draws, each below 0.8, are the share of the remaining budget that each of those
        // stats takes.
        float t_RandomStatBase1 = cUtil.randomFloat(0f, 1f);
        float t_RandomStatKeep1 = cUtil.randomFloat(0f, 0.8f);
        float t_RandomStatBase2 = cUtil.randomFloat(0f, 1f);
        float t_RandomStatKeep2 = cUtil.randomFloat(0f, 0.8f);

        cUtil.randomFloat(0.6f, 1f);

        // A positive override replaces the random multiplier; the default -100 never does. Uzzu
        // and Flewfie pass 0.99, so Flewfie's budget comes from level alone: 100 * 0.99 / 100 * 40
        // = 39.6, truncated to 39, plus 1 = 40.
        if (levelMultOverrideIn > 0) t_FinalLevelMult = levelMultOverrideIn;

        for (int i = 0; i < refIn.Length; i++)
        {
            mGenericLevelGroupTotal += 1;

            // Budget formula. Level 20 with multiplier 0.8 gives 20 * 0.8 / 100 * 40 = 6.4,
            // truncated to 6, plus 1 = 7. The +1 keeps even a level 1 card at a budget of at least
            // 1.
            int t_Total = (int)(((baseLevelIn * t_FinalLevelMult) / 100f) * 40f) + 1;
            // Matters only at the top of the range: level 100 with a multiplier of 1 would give
            // 41, which is cut to 40.
            if (t_Total > 40) t_Total = 40;

            int[] t_Stat;

            if (i > 0)
            {
                int b = (int)((i * 2.5f) * Mathf.Min(1f, (baseLevelIn + 40f) / 100f));
                if (b < i) b = i;

                t_Total += b;
            }

            t_Stat = new int[3];
            for (int s = 0; s < t_Stat.Length; s++)
            {
                t_Stat[s] = 0;
            }

            // The first base draw picks the stat that takes the first share: below 0.33 it is stat
            // 0, above 0.67 it is stat 2, and otherwise stat 1. The second base draw picks which
            // of the other two takes the second share. The last stat gets what is left, clamped to
            // 0 through MAX_STAT_VALUE.
            if (t_RandomStatBase1 < 0.33f)
            {
                setStat(ref t_Stat[0], ref t_Total, t_RandomStatKeep1);
                // Below 0.5, stat 1 takes the second share and stat 2 the rest; otherwise the
                // reverse.
                if (t_RandomStatBase2 < 0.5f)
                {
                    setStat(ref t_Stat[1], ref t_Total, t_RandomStatKeep2);
                    //2
                    t_Stat[2] = Mathf.Clamp(t_Total, 0, MAX_STAT_VALUE);
                }
                else
                {
                    setStat(ref t_Stat[2], ref t_Total, t_RandomStatKeep2);
                    //2
                    t_Stat[1] = Mathf.Clamp(t_Total, 0, MAX_STAT_VALUE);
                }
            }
            else
            if (t_RandomStatBase1 > 0.67f)
            {
                setStat(ref t_Stat[2], ref t_Total, t_RandomStatKeep1);

                // In this branch, below 0.5 gives stat 1 the second share and stat 0 the rest;
                // otherwise stat 0 goes second.
                if (t_RandomStatBase2 < 0.5f)
                {
                    setStat(ref t_Stat[1], ref t_Total, t_RandomStatKeep2);
                    // The clamp floors the remainder at 0. A second share can exceed what was
                    // left: with 0 left, setStat still gives 1 and drives the budget to -1.
                    t_Stat[0] = Mathf.Clamp(t_Total, 0, MAX_STAT_VALUE);
                }
                else
                {
                    setStat(ref t_Stat[0], ref t_Total, t_RandomStatKeep2);
                    t_Stat[1] = Mathf.Clamp(t_Total, 0, MAX_STAT_VALUE);
                }
            }
            else
            {
                setStat(ref t_Stat[1], ref t_Total, t_RandomStatKeep1);

                // Below 0.5, stat 0 goes second and stat 2 gets the rest; otherwise the reverse.
                if (t_RandomStatBase2 < 0.5f)
                {
                    setStat(ref t_Stat[0], ref t_Total, t_RandomStatKeep2);
                    t_Stat[2] = Mathf.Clamp(t_Total, 0, MAX_STAT_VALUE);
                }
                else
                {
                    setStat(ref t_Stat[2], ref t_Total, t_RandomStatKeep2);
                    t_Stat[0] = Mathf.Clamp(t_Total, 0, MAX_STAT_VALUE);
                }
            }

            // Hands the three stats for element i to cr, together with the name, sprite name, null
            // element and base level.
            cr(ref refIn[i], nameIn, artworkSpriteNameIn, myElement, baseLevelIn, i, t_Stat);
        }
    }

    /// <summary>
    /// Gives statIn its weighted share of the remaining budget plus 1, capped at MAX_STAT_VALUE
    /// (18), and subtracts that from the budget. With budget 7 and weights 0.5 then 0.4, the first
    /// stat is (int)3.5 + 1 = 4, leaving 3. The second is (int)1.2 + 1 = 2, leaving 1 for the third
    /// stat. With budget 1 the split is 1, 1 and 0.
    /// </summary>
    public void setStat(ref int statIn, ref int totalStatsLeft, float weight)
    {
        // Weights stay below 0.8, so a first share never exceeds the budget, but the cap can leave
        // points unspent. Budget 40 with weights near 0.01 gives 1 and 1, and the remaining 38 is
        // clamped to 18.
        statIn = Mathf.Min(MAX_STAT_VALUE, (int)(totalStatsLeft * weight) + 1);
        totalStatsLeft = totalStatsLeft - statIn;
    }

    /// <summary>
    /// Copies every card queued by crCard_G since the previous call into a new group in the next
    /// slot, then empties the queue and advances the slot index. A call with an empty queue still
    /// uses up a slot, and calling it more times than the array has slots throws an
    /// IndexOutOfRangeException.
    /// </summary>
    public void cardGroup_CompileForThisLevelTier()
    {
        //Compile cards of this group and assign them to
        mCardInventory_GenericLevelGroups_NoShinies[mGenericLevelGroupTierIndex] = new cCardInventory_GenericLevelGroup(m_CardGenericTemp.Count);
        for (int i = 0; i < m_CardGenericTemp.Count; i++)
        {
            mCardInventory_GenericLevelGroups_NoShinies[mGenericLevelGroupTierIndex].mContainer_Card[i] = m_CardGenericTemp[i];
        }
        mGenericLevelGroupStartIndex = 0;
        mGenericLevelGroupTotal = 0;
        // Clearing after the copy is required. Without it, every later group would also contain
        // the cards of all earlier groups.
        m_CardGenericTemp.Clear();

        mGenericLevelGroupTierIndex = mGenericLevelGroupTierIndex + 1;
    }
}
