/*
 * Holds the cutscene event names and the static hooks that cutscene and dialogue code call.
 * loadDatabase only reserves 20 slots and creates no records. Of the hooks, only the
 * dialogue-event one acts: the card-game event starts a card game between the player who controls
 * the source entity and the character being talked to. Every event name lets the dialogue
 * continue.
 */
using UnityEngine;

public class DBCutsceneTQ : DBCutscene
{
    #region Cutscene event name definitions for easy cross-referencing
    /// <summary>
    /// These are compared by string value against event names from dialogue. Only the skin-morpher
    /// and card-game names are checked in this class. They are static, not const, so they can be
    /// reassigned at run time.
    /// </summary>
    public static string CUTSCENE_EVENT___ASHWICK_FLEIN_WALKTOELDER = "Ashwick_Flien_WalkToElder";
    public static string CUTSCENE_EVENT___ASHWICK_GHENRIL_SENTAWAY_CONFIDENT = "Ghenril_SentAway_Confident";
    public static string CUTSCENE_EVENT___ASHWICK_GHENRIL_SENTAWAY_RESERVED = "Ghenril_SentAway_Reserved";
    public static string CUTSCENE_EVENT___FIRLUN_ESTELENE_SENTAWAY_CONFIDENT = "Estelene_SentAway_Confident";
    public static string CUTSCENE_EVENT___FIRLUN_ESTELENE_SENTAWAY_RESERVED = "Estelene_SentAway_Reserved";
    public static string CUTSCENE_EVENT___SKINMORPHER_ACCESS = "SkinMorpherAccess";
    public static string CUTSCENE_EVENT___LOSTBROTHER_LEAVE = "LostBrother_Leave";
    public static string CUTSCENE_EVENT___LORWYCK_STEEPHCAT_MAX_FOLLOW = "SteephMax_Follow";
    public static string CUTSCENE_EVENT___LORWYCK_STEEPHCAT_MAX_STAY = "SteephMax_Stay";
    public static string CUTSCENE_EVENT___COULSTELL_WOLF_FOLLOW = "WolfHarry_Follow";
    public static string CUTSCENE_EVENT___COULSTELL_WOLF_STAY = "WolfHarry_Stay";
    public static string CUTSCENE_EVENT___KINGLORWYCK_ACCEPT_CONFIDENT = "KLowryck_SentAway_Confident";
    public static string CUTSCENE_EVENT___KINGLORWYCK_ACCEPT_RESERVED = "KLowryck_SentAway_Reserved";
    public static string CUTSCENE_EVENT___CARD_GAME = "CardGame";
    public static string CUTSCENE_EVENT___SHAODWGUILD_COMPLETE = "ShadowGuild_Complete";
    public static string CUTSCENE_EVENT___RESETATTRIBUTES = "ResetAttributes";
    public static string CUTSCENE_EVENT___LORWYCKTURN_1 = "LorwyckTurn_1";
    public static string CUTSCENE_EVENT___LORWYCKTURN_2 = "LorwyckTurn_2";
    public static string CUTSCENE_EVENT___LORWYCKTURN_3 = "LorwyckTurn_3";
    public static string CUTSCENE_EVENT___LORWYCKTURN_4 = "LorwyckTurn_4";
    public static string CUTSCENE_EVENT___GAME_COMPLETE = "Game_Complete";

    public static cCutsceneData mAshwick_Flien_WalkToElder_NOTUSEDANYMORE = new cCutsceneData();

    #endregion

    public const string PREFAB_PATH = "Prefab/FlewfiesAdventure/Cutscene/";

    /// <summary>
    /// Registers this object as the base cutscene singleton; a later construction replaces it.
    /// </summary>
    public DBCutsceneTQ()
    {
        mInstance = this;
    }

    public override void loadDatabase()
    {
        // Reserves 20 slots without filling any, so the logged total reflects only what the base
        // class counts.
        setArraySize(20);

        cUtil.log("Database cutscene TQ loaded! Total=" + mTotal.ToString());
    }

    /// <summary>
    /// IDNameIn is passed by ref to cr but is a local copy here, so any change cr makes does not
    /// reach the caller. The same record that cr filled is returned.
    /// </summary>
    public cCutsceneData crC(ref cCutsceneData refIn, string IDNameIn, bool doScreenFadeOnLoad, bool dialogue_FlowPlayNextOnLoad = false)
    {
        cr(ref refIn, ref IDNameIn, doScreenFadeOnLoad, false, true, dialogue_FlowPlayNextOnLoad);
        return refIn;
    }

    //event actively sent, for areas that need to respond to cutscene events...
    public static bool specialCheck(cEntity sourceEntity, int param)
    {

        // Always returns false.
        return false;
    }

    public static void doLogic_JustLoaded(cCutsceneData c)
    {
    }
    public static void doLogic_DialogueEventProcess_SimpleID(cEntity sourceEntity, int idIn)
    {
    }
    /// <summary>
    /// Every path returns true, so dialogue always continues. The skin-morpher event has no action
    /// here, and the card-game event needs sourceEntity to be non-null.
    /// </summary>
    public static bool doLogic_DialogueEventProcess_ReturnTrueToContinueWithDialogue(cEntity sourceEntity, ref string eventName)
    {
        if (eventName == CUTSCENE_EVENT___SKINMORPHER_ACCESS)
        {
            return true;
        }
        else
        if (eventName == CUTSCENE_EVENT___CARD_GAME)
        {
            cGameChanger.cardGame_Request(sourceEntity.mControlledByPlayer, cDialogueManager.mSource_TalkingToCharacter);
            return true;
        }

        return true;
    }

}
