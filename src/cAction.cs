/*
 * Holds one game action as a plain record: an action index taken from cActionManager's constants,
 * two integer slots, one float slot, a probability and an optional child action. What each slot
 * means depends on the action index, and the static cr factories show this by packing their
 * arguments into different slots, sometimes scaled by 100 or 1000, sometimes with a bool flipped.
 * Actions form a chain through mChildAction. toSaveString and parseFromString write and rebuild
 * such a chain with BinaryWriter and BinaryReader, reading fields back in the same order they were
 * written.
 */
using UnityEngine;
using System.IO;

public class cAction
{
    /// <summary>
    /// Selects the kind of action; the factories only ever store cActionManager constants here.
    /// </summary>
    public int mActionIndex;
    /// <summary>
    /// First integer argument. Depending on the action it holds a database or enum index, a flag, a
    /// timeout or a value scaled to an integer.
    /// </summary>
    public int mCustomInt1;
    /// <summary>
    /// Second integer argument. Most bool options are stored here as 0 or 1, and so are quantities
    /// and entry points.
    /// </summary>
    public int mCustomInt2;
    public float mCustomFloat1;
    /// <summary>
    /// Next action in the chain. It is saved and loaded recursively with this one, and copies share
    /// the same child object rather than duplicating it.
    /// </summary>
    public cAction mChildAction;
    /// <summary>
    /// Set by only a few factories. It is copied by the copy constructor but not by set, and it is
    /// never saved, so a parsed action has it null.
    /// </summary>
    public cEntity mSourceEntity;
    /// <summary>
    /// Scene object used by the teleport, move and map-object factories; it is neither copied nor
    /// saved.
    /// </summary>
    public GameObject mGameObject;
    /// <summary>
    /// Starts at 1; crStatusGive and its overload are the factories that pass in a different value.
    /// </summary>
    public float mProbability_ = 1f;
    /// <summary>
    /// The float slot of an action whose handler reads no float, such as the map-change fulfil
    /// that the fade runs at once when it is done; 0 is the constructor's own default.
    /// </summary>
    public const float mCONSTANT_FLOAT_ForceProcessImmediately = 0f;

    /// <summary>
    /// The parameter order differs from the field order: the child action comes before customInt2.
    /// Positional calls must follow this order, as in crLevelChange, which passes entryPointIn last
    /// to reach mCustomInt2.
    /// </summary>
    public cAction(int actionIndexIn = 0, int customInt1In = 0, float customFloat1 = 0, cAction childActionIn = null, int customInt2In = 0, float probabilityIn = 1f, cEntity sourceEntityIn = null)
    {
        mActionIndex = actionIndexIn;
        mCustomInt1 = customInt1In;
        mCustomFloat1 = customFloat1;
        mCustomInt2 = customInt2In;
        mChildAction = childActionIn;
        mProbability_ = probabilityIn;
        mSourceEntity = sourceEntityIn;
    }
    /// <summary>
    /// Copies the fields one by one, so mChildAction and mSourceEntity still refer to the same
    /// objects as in copyIn. mGameObject is left null.
    /// </summary>
    public cAction(cAction copyIn)
    {
        mActionIndex = copyIn.mActionIndex;
        mCustomInt1 = copyIn.mCustomInt1;
        mCustomFloat1 = copyIn.mCustomFloat1;
        mCustomInt2 = copyIn.mCustomInt2;
        mChildAction = copyIn.mChildAction;
        mProbability_ = copyIn.mProbability_;
        mSourceEntity = copyIn.mSourceEntity;
    }
    /// <summary>
    /// Reuses an existing instance. Unlike the copy constructor it leaves mSourceEntity and
    /// mGameObject as they were on this object.
    /// </summary>
    public void set(cAction copyIn)
    {
        mActionIndex = copyIn.mActionIndex;
        mCustomInt1 = copyIn.mCustomInt1;
        mCustomFloat1 = copyIn.mCustomFloat1;
        mCustomInt2 = copyIn.mCustomInt2;
        mChildAction = copyIn.mChildAction;
        mProbability_ = copyIn.mProbability_;
    }

    /// <summary>
    /// The flag is stored inverted in mCustomInt2: hiding gives 0, showing gives 1.
    /// </summary>
    public static cAction crModHP(float amountIn, bool hideGUIFromHit = true, cAction childActionIn = null)
    {
        return new cAction(cActionManager.GAME_HPMOD, 0, amountIn, childActionIn, hideGUIFromHit ? 0 : 1);
    }
    public static cAction crModHP_Percent(float amountIn, bool hideGUIFromHit = true, cAction childActionIn = null)
    {
        return new cAction(cActionManager.GAME_HPMOD_PERCENT, 0, amountIn, childActionIn, hideGUIFromHit ? 0 : 1);
    }
    /// <summary>
    /// The flat amount goes into the integer slot scaled by 100, so only two decimals survive. For
    /// example 2.5 becomes 250, and 1.237 becomes 123.7, which truncates to 123. The percent stays
    /// in the float slot.
    /// </summary>
    public static cAction crModHP_AmountAndPercent(float amountIn, float percentIn, bool hideGUIFromHit = true, cAction childActionIn = null)
    {
        return new cAction(
            cActionManager.GAME_HPMOD_AMOUNT_AND_PERCENT, 
            (int)(amountIn * 100),
            percentIn, childActionIn, hideGUIFromHit ? 0 : 1);
    }
    public static cAction crModMP(float amountIn, cAction childActionIn = null)
    {
        return new cAction(cActionManager.GAME_MPMOD, 0, amountIn, childActionIn);
    }
    public static cAction crModMP_Percent(float amountIn, cAction childActionIn = null)
    {
        return new cAction(cActionManager.GAME_MPMOD_PERCENT, 0, amountIn, childActionIn);
    }
    public static cAction crModSP(float amountIn, cAction childActionIn = null)
    {
        return new cAction(cActionManager.GAME_SPMOD, 0, amountIn, childActionIn);
    }
    public static cAction crModSP_Percent(float amountIn, cAction childActionIn = null)
    {
        return new cAction(cActionManager.GAME_SPMOD_PERCENT, 0, amountIn, childActionIn);
    }


    /// <summary>
    /// The element is passed by its database index in mCustomInt1, and the amount goes in the float
    /// slot.
    /// </summary>
    public static cAction cr_Elemental_Hit(cElementData elementDataIn, float amountIn_POSITIVE, bool hideGUIFromHit = true, cAction childActionIn = null)
    {
        return new cAction(cActionManager.GAME_ELEMENT_HIT, elementDataIn.mIndexInDatabase, amountIn_POSITIVE, childActionIn, hideGUIFromHit ? 0 : 1);
    }
    public static cAction cr_Elemental_Hit_THP_Percent(cElementData elementDataIn, float amountIn_POSITIVE, bool hideGUIFromHit = true, cAction childActionIn = null)
    {
        return new cAction(cActionManager.GAME_ELEMENT_HIT_THP_PERCENT, elementDataIn.mIndexInDatabase, amountIn_POSITIVE, childActionIn, hideGUIFromHit ? 0 : 1);
    }
    /// <summary>
    /// The strength multiplier goes in the float slot, the level-difference test as 0 or 1 in
    /// mCustomInt2, and the chance in mProbability_.
    /// </summary>
    public static cAction crStatusGive(cStatusData s, float strengthMultIn = 1f, float probabilityIn = 1, bool doGenericTestOnLevelDiff_SourceVsTarget = false, cAction childActionIn = null)
    {
        return new cAction(cActionManager.GAME_STATUS_GIVE, s.mIndexInDatabase, strengthMultIn, childActionIn, doGenericTestOnLevelDiff_SourceVsTarget ? 1 : 0, probabilityIn);
    }
    public static cAction crStatusGiveAllPlayers(cStatusData s, float strengthMultIn = 1f, float probabilityIn = 1,  bool doGenericTestOnLevelDiff_SourceVsTarget = false, cAction childActionIn = null)
    {
        return new cAction(cActionManager.GAME_STATUS_GIVE_ALLPLAYERS, s.mIndexInDatabase, strengthMultIn, childActionIn, doGenericTestOnLevelDiff_SourceVsTarget ? 1 : 0, probabilityIn);
    }
    /// <summary>
    /// Scales an existing status-give action instead of building one from scratch. A float of 2
    /// with strengthMultIn 1.5 becomes 3, and a probability of 0.5 with probabilityIn 0.5 becomes
    /// 0.25. The child action is shared with copyIn.
    /// </summary>
    public static cAction crStatusGive(cAction copyIn, float strengthMultIn = 1f, float probabilityIn = 1)
    {
        cAction ret = new cAction(copyIn);
        ret.mCustomFloat1 *= strengthMultIn;
        ret.mProbability_ *= probabilityIn;
        return ret;
    }
    public static cAction crStatusRemove(cStatusData s, cAction childActionIn = null)
    {
        return new cAction(cActionManager.GAME_STATUS_REMOVE, s.mIndexInDatabase, 0f, childActionIn);
    }

    /// <summary>
    /// Stores 1 in mCustomInt1, the same slot that separates request (0) from fulfil (1) in the
    /// crDragonWing pair.
    /// </summary>
    public static cAction crCrystalBean_Fulfil(cAction childActionIn = null)
    {
        return new cAction(cActionManager.GAME_CRYSTALBEAN_LABELONLY, 1, 0f, childActionIn);
    }
    public static cAction crBattleLoseButReturnToGame(cAction childActionIn = null)
    {
        return new cAction(cActionManager.GAME_BATTLE_LOSE_BUT_RETURN_TO_GAME, 0, 0f, childActionIn);
    }
    public static cAction crBattleEntity(cAction childActionIn = null)
    {
        return new cAction(cActionManager.GAME_BATTLE_ENTITY, 0, 0f, childActionIn);
    }
    public static cAction crRemoveAllMissles(cAction childActionIn = null)
    {
        return new cAction(cActionManager.GAME_DESTROYALLMISSLES, 0, 0f, childActionIn);
    }
    /// <summary>
    /// This overload switches to the entity-specific action index and carries the entity in
    /// mSourceEntity. The other overload uses the generic index and leaves the entity null.
    /// </summary>
    public static cAction crBattleEntity(cEntity entityIn, cAction childActionIn = null)
    {
        return new cAction(cActionManager.GAME_BATTLE_ENTITY_SPECIFIC, 0, 0f, childActionIn) { mSourceEntity = entityIn };
    }
    /// <summary>
    /// The request and fulfil variants share one action index and differ only in mCustomInt1, which
    /// is 0 here and 1 in crDragonWing_Fulfil.
    /// </summary>
    public static cAction crDragonWing_Reqest(cAction childActionIn = null)
    {
        return new cAction(cActionManager.GAME_DRAGONWING, 0, 0f, childActionIn);
    }
    public static cAction crDragonWing_Fulfil(cAction childActionIn = null)
    {
        return new cAction(cActionManager.GAME_DRAGONWING, 1, 0f, childActionIn);
    }
    public static cAction crSteam_Restart()
    {
        return new cAction(cActionManager.ACTION_SYSTEMBUTTON_STEAM_RESTARTGAME, 0);
    }
    public static cAction crCardGame_StartFulfil(cAction childActionIn = null)
    {
        return new cAction(cActionManager.GAME_CARDGAME_STARTFULFIL, 0, 0, childActionIn);
    }
    public static cAction crCardGame_QuitRequest(cAction childActionIn = null)
    {
        return new cAction(cActionManager.GAME_CARDGAME_QUITREQUEST, 0, 0, childActionIn);
    }
    public static cAction crCardGame_QuitForfeit(cAction childActionIn = null)
    {
        return new cAction(cActionManager.GAME_CARDGAME_QUITFORFEIT, 0, 0, childActionIn);
    }
    public static cAction crCardGame_QuitFulfil(cAction childActionIn = null)
    {
        return new cAction(cActionManager.GAME_CARDGAME_QUITFULFIL, 0, 0, childActionIn);
    }
    public static cAction crCardGame_GiveStarterCards(cAction childActionIn = null)
    {
        return new cAction(cActionManager.GAME_CARDGAME_GIVESTARTERCARDS, 0, 0, childActionIn);
    }
    /// <summary>
    /// The level enum goes in mCustomInt1, the fade speed multiplier in the float slot and the
    /// entry point in mCustomInt2.
    /// </summary>
    public static cAction crLevelChange(DBLevelTQ.levelSceneEnum levelIn, int entryPointIn = 0, float fadeSpeedMult = 1f, cAction childActionIn = null)
    {
        return new cAction(cActionManager.GAME_LEVELCHANGE, (int)levelIn, fadeSpeedMult, childActionIn, entryPointIn);
    }
    public static cAction crSetInactive(cAction childActionIn = null)
    {
        return new cAction(cActionManager.GAME_SETINACTIVE, 0, 0, childActionIn);
    }
    /// <summary>
    /// The source entity reaches the constructor's last parameter, so customInt2 and the
    /// probability must be passed explicitly as 0 and 1.
    /// </summary>
    public static cAction crForceDeathAnimation(cEntity sourceEntity, cAction childActionIn = null)
    {
        return new cAction(cActionManager.GAME_FORCEDEATHANIMATION, 0, 0, childActionIn, 0, 1, sourceEntity);
    }
    public static cAction crUnlockAchievement(cAchievementData ach, cAction childActionIn = null)
    {
        return new cAction(cActionManager.GAME_ACHIEVEMENT_UNLOCK, ach.mIndexInDatabase, 0, childActionIn);
    }
    /// <summary>
    /// mCustomInt1 is 1 when dead entities are included and 0 when they are not.
    /// </summary>
    public static cAction crSendAllEntitiesToSameMap(bool includeDeadEntities, cAction childActionIn = null)
    {
        return new cAction(cActionManager.GAME_TELEPORT_SAMEMAP_FULFIL, includeDeadEntities ? 1 : 0, 0, childActionIn);
    }
    public static cAction crLit(int literatureIndexIn, cAction childActionIn = null)
    {
        return new cAction(cActionManager.GAME_REQUEST_LITERATURE, literatureIndexIn, 0, childActionIn);
    }

    public static cAction crCreatePortalPersonal(cAction childActionIn = null)
    {
        return new cAction(cActionManager.GAME_PORTAL_CREATEPERSONAL, 0, 0, childActionIn);
    }
    public static cAction crAbilityCoin_GiveSpecificEntity(int amountIn, cAction childActionIn = null)
    {
        return new cAction(cActionManager.GAME_ABILITY_GIVECOIN, amountIn, 0, childActionIn);
    }
    public static cAction crAbilityCoin_UnlockFulfil(cAbilityData ab, cEntity sourceEntity, cAction childActionIn = null)
    {
        return new cAction(cActionManager.GAME_ABILITY_UNLOCKFULFIL, ab.mIndexInDatabase, 0, childActionIn, 0, 1, sourceEntity);
    }
    public static cAction crRevive(float recoverToHP = 1f, cAction childActionIn = null)
    {
        return new cAction(cActionManager.GAME_REVIVE, 0, recoverToHP, childActionIn);
    }
    /// <summary>
    /// mCustomInt1 is 0 when saveNow is true and 100 when it is false.
    /// </summary>
    public static cAction crReturnToMainMenu(bool saveNow = false, cAction childActionIn = null)
    {
        return new cAction(cActionManager.ACTION_GAMESTATE_GAME_GOBACKTOMAINMENU_REQUEST, saveNow ? 0 : 100, 0, childActionIn);
    }
    public static cAction crShowGameOver(cAction childActionIn = null)
    {
        return new cAction(cActionManager.ACTION_GAMESTATE_GAME_SHOWGAMEOVER, 0, 0, childActionIn);
    }
    /// <summary>
    /// Both multipliers are stored as integers scaled by 1000, and the duration goes in the float
    /// slot. The defaults give 0.15 → 150 in mCustomInt1, 0.8 → 800 in mCustomInt2, and 2 seconds.
    /// </summary>
    public static cAction crSlowMo(float genericTimerMultIn = 0.15f, float playerMultIn = 0.8f, float durationIn = 2f, cAction childActionIn = null)
    {
        return new cAction(cActionManager.GAME_SLOWMO_REQUEST, (int)(genericTimerMultIn * 1000), durationIn, childActionIn, (int)(playerMultIn * 1000));
    }
    /// <summary>
    /// The window-message flag travels as 1f or 0f in the float slot, and the quantity goes in
    /// mCustomInt2.
    /// </summary>
    public static cAction crItemGive(DBItemTQ.item i, int quantityIn, bool showWindowMessage_1ItemOnly = false, cAction childActionIn = null)
    {
        return new cAction(cActionManager.GAME_ITEM_GIVE, (int)i, (showWindowMessage_1ItemOnly ? 1f : 0f), childActionIn, quantityIn);
    }
    public static cAction crEntityTeleportTo(cEntity e, GameObject teleportToPosition, cAction childActionIn = null)
    {
        return new cAction(cActionManager.GAME_TELEPORT_ENTITY_TO, 0, 0, childActionIn){mSourceEntity = e, mGameObject = teleportToPosition};
    }
    /// <summary>
    /// The timeout goes in mCustomInt1, the speed multiplier in the float slot and the set-inactive
    /// flag in mCustomInt2. The moving entity and the destination object travel in their own
    /// fields.
    /// </summary>
    public static cAction crEntityMoveTo(cEntity e, GameObject moveToPosition, float movementSpeedMult = 1f, int timeoutSeconds = 5, bool setEntityInactiveAfter = false, cAction childActionIn = null)
    {
        return new cAction(cActionManager.GAME_MOVE_ENTITY_TO, timeoutSeconds, movementSpeedMult, childActionIn, setEntityInactiveAfter ? 1 : 0) { mSourceEntity = e, mGameObject = moveToPosition};
    }
    public static cAction crItemTake(DBItemTQ.item i, int quantityIn, cAction childActionIn = null)
    {
        return new cAction(cActionManager.GAME_ITEM_TAKE, (int)i, 0, childActionIn, quantityIn);
    }
    public static cAction crUnlockRecipe(cRecipeData r, cAction childActionIn = null)
    {
        return new cAction(cActionManager.GAME_RECIPE_UNLOCK, r.mIndexInDatabase, 0, childActionIn);
    }
    /// <summary>
    /// The show-message flag is in mCustomInt1, the amount in the float slot and the all-players
    /// flag in mCustomInt2, a different layout from crSkillExp.
    /// </summary>
    public static cAction crPlayerExp(float amount, bool giveToAllPlayers = true, bool showMessage = false, cAction childActionIn = null)
    {
        return new cAction(cActionManager.GAME_EXPERIENCE_GIVE, showMessage ? 1 : 0, amount, childActionIn, giveToAllPlayers ? 1 : 0);
    }
    /// <summary>
    /// The attribute is stored in mCustomInt1 and the amount in mCustomInt2; the float slot stays
    /// 0.
    /// </summary>
    public static cAction crGiveAttribute(int attribute, int amount, cAction childActionIn = null)
    {
        return new cAction(cActionManager.GAME_ATTRIBUTE_GIVE, attribute, 0, childActionIn, amount);
    }
    public static cAction crSkillExp(cSkillData s, float amount, bool showMessage = false, cAction childActionIn = null)
    {
        return new cAction(cActionManager.GAME_SKILL_EXPERIENCE_GIVE, s.mIndexInDatabase, amount, childActionIn, showMessage ? 1 : 0);
    }
    /// <summary>
    /// Quests are referenced by mIndexInEnum, while most other data types use mIndexInDatabase. The
    /// sub id goes in mCustomInt2.
    /// </summary>
    public static cAction crQuest_Set(cQuest q, int childSubIDIn, cAction childActionIn = null)
    {
        return new cAction(cActionManager.GAME_QUEST_SET, q.mIndexInEnum, 0, childActionIn, childSubIDIn);
    }
    public static cAction crQuest_Start(cQuest q, int childSubIDIn = 0, cAction childActionIn = null)
    {
        return new cAction(cActionManager.GAME_QUEST_START, q.mIndexInEnum, 0, childActionIn, childSubIDIn);
    }
    public static cAction crPlaySFX(DBAudioSFX_SO.enumMapObject sfx, float volIn = 1f, cAction childActionIn = null)
    {
        return new cAction(cActionManager.ACTION_SFX_PLAY___MO_ENUM, (int)sfx, volIn, childActionIn);
    }
    public static cAction crChaarcter_ForceSpeakTo(cCharacterData c, bool doAsCardGame = false, cAction childActionIn = null)
    {
        return new cAction(cActionManager.GAME_CHARACTER_FORCESPEAKTO, c.mIndexInDatabase, 0, childActionIn, doAsCardGame ? 1 : 0);
    }
    public static cAction crCharacterRelationshipMod(cCharacterData c, float modIn, cAction childActionIn = null)
    {
        return new cAction(cActionManager.GAME_CHARACTER_RELATIONSHIP_MOD, c.mIndexInDatabase, modIn, childActionIn);
    }
    public static cAction crDialogueChangeSkinNow(int skinIndexIn, cAction childActionIn = null)
    {
        return new cAction(cActionManager.ACTION_DIALOGUEMANAGER_CHANGESKINNOW, skinIndexIn, 0, childActionIn);
    }
    public static cAction crCutsceneLoadFulfil(cAction childActionIn = null)
    {
        return new cAction(cActionManager.GAME_CUTSCENE_LOAD, 0, 0, childActionIn);
    }
    public static cAction crCutsceneCloseFulfil(cAction childActionIn = null)
    {
        return new cAction(cActionManager.GAME_CUTSCENE_CLOSE, 0, 0, childActionIn);
    }
    public static cAction crCutsceneRequestSimpleID(int idIn, cAction childActionIn = null)
    {
        return new cAction(cActionManager.GAME_CUTSCENE_REQUESTSIMPLEID, idIn, 0, childActionIn);
    }
    public static cAction crSwitchProcess(DBSwitchTQ.GlobalSwitch switchIndexIn, cAction childActionIn = null)
    {
        return new cAction(cActionManager.GAME_SWITCH_PROCESSSWITCH, (int)switchIndexIn, 0, childActionIn);
    }
    public static cAction crFastTravel_ShowMapForChoosing(cAction childActionIn = null)
    {
        return new cAction(cActionManager.GAME_FASTTRAVEL_REQUESETSETUP, 0, 0, childActionIn);
    }
    
    public static cAction crFastTravel_PromptFulfil(int poiIndexIn, cAction childActionIn = null)
    {
        return new cAction(cActionManager.GAME_FASTTRAVEL_PROMPTFULFIL, poiIndexIn, 0, childActionIn);
    }
    public static cAction crCreature_AttributeBoost(int attributeIn, cAction childActionIn = null)
    {
        return new cAction(cActionManager.GAME_CREATURE_ATTRIBUTEBOOST, attributeIn, 0, childActionIn);
    }
    public static cAction crCreature_MorphStone_RequestUse(float potencyIn, cAction childActionIn = null)
    {
        return new cAction(cActionManager.GAME_CREATURE_MORPHSTONE_REQUESTUSEITEM, 0, potencyIn, childActionIn);
    }
    public static cAction crCreature_MorphStone_Confirm(cAction childActionIn = null)
    {
        return new cAction(cActionManager.GAME_CREATURE_MORPHSTONE_PROMPTCONFIRMED, 0, 0, childActionIn);
    }
    public static cAction crPathFinding_ToSpawnPoint(bool teleportThereIfCantResolvePath, float speedMultIn = 1f, cAction childActionIn = null)
    {
        return new cAction(cActionManager.GAME_PATHFINDING_RETURNTOSPAWNPOINT, teleportThereIfCantResolvePath ? 1 : 0, speedMultIn, childActionIn);
    }
    public static cAction crFishing_GiveUp(cAction childActionIn = null)
    {
        return new cAction(cActionManager.GAME_FISHING_GIVEUPCATCHING_FULFIL, 0, 0, childActionIn);
    }
    public static cAction crInteractionLookForNew(cAction childActionIn = null)
    {
        return new cAction(cActionManager.GAME_INTERACTION_LOOKFORNEW, 0, 0, childActionIn);
    }
    public static cAction crSaveNextFrame(cAction childActionIn = null)
    {
        return new cAction(cActionManager.ACTION_SAVE_NEXT_FRAME, 0, 0, childActionIn);
    }
    /// <summary>
    /// The result has no child action, and its mGameObject is not written by toSaveString.
    /// </summary>
    public static cAction crProcessMapObjectType(GameObject go)
    {
        return new cAction(cActionManager.ACTION_PROCESS_MAPOBJECTTYPE, 0, 0 ) { mGameObject = go };
    }
    /// <summary>
    /// Only the action index is set; every other slot keeps the constructor defaults.
    /// </summary>
    public static cAction crExitFromPauseMenu()
    {
        return new cAction(cActionManager.GAME_EXIT_FROM_PAUSE_MENU);
    }

    public static cAction cr_AddToHMParty(DBCharacterTQ.characterEnum charIn, cAction childAction = null)
    {
        return new cAction(cActionManager.GAME_ADDTOHMPARTY, (int)charIn, 0f, childAction);
    }
    /// <summary>
    /// The character enum is stored in mCustomInt1 and setInactiveNow as 1 or 0 in mCustomInt2.
    /// </summary>
    public static cAction cr_RemoveFromHMParty(DBCharacterTQ.characterEnum charIn, bool setInactiveNow = true, cAction childAction = null)
    {
        return new cAction(cActionManager.GAME_REMOVEFROMHMPARTY, (int)charIn, 0f, childAction, setInactiveNow ? 1 : 0);
    }
    public static cAction cr_Customizer_RequestFlewfie(cAction childAction = null)
    {
        return new cAction(cActionManager.GAME_CUSTOMIZER_FLEWFIE, 0, 0, childAction);
    }
    public static cAction cr_Customizer_RequestUFO(cAction childAction = null)
    {
        return new cAction(cActionManager.GAME_CUSTOMIZER_UFO, 0, 0, childAction);
    }

    /// <summary>
    /// Writes the chain depth-first. Each node gets a presence flag and then five values, and a
    /// false flag ends the chain. A chain of two actions takes 21 + 21 + 1 = 43 bytes.
    /// </summary>
    public static void toSaveString(cAction a, BinaryWriter writer)
    {
        // A null action is written as a single false byte, which parseFromString turns back into
        // null.
        if (a == null)
        {
            writer.Write(false);
            return;
        }
        else
            writer.Write(true);

        // parseFromString reads the fields in exactly this order, so the two methods have to
        // change together.
        writer.Write(a.mActionIndex);
        writer.Write(a.mCustomInt1);
        writer.Write(a.mCustomFloat1);
        writer.Write(a.mCustomInt2);
        writer.Write(a.mProbability_);
        // The recursion ends at the first null child, and its depth equals the chain length.
        toSaveString(a.mChildAction, writer);
    }
    /// <summary>
    /// Mirrors toSaveString. mSourceEntity and mGameObject come back null, and other fields not
    /// listed keep the constructor defaults.
    /// </summary>
    public static cAction parseFromString(BinaryReader reader)
    {
        if (!reader.ReadBoolean())
            return null;

        // Object initializers run in textual order, so this node's five fields are read before the
        // nested call reads the child.
        return new cAction()
        {
            mActionIndex = reader.ReadInt32(),
            mCustomInt1 = reader.ReadInt32(),
            mCustomFloat1 = reader.ReadSingle(),
            mCustomInt2 = reader.ReadInt32(),
            mProbability_ = reader.ReadSingle(),
            mChildAction = parseFromString(reader),
        };
    }
}
