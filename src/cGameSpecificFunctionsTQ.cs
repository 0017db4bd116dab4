/*
 * Holds this game's overrides of cGameSpecificFunctions. The constructor registers the object as
 * the shared instance, and the demo and drop hooks do nothing. The other methods build three
 * save-slot headers, decide whether saving is allowed now, and pick a deeply nested transform for
 * a rotating shooter.
 */
using System.Linq;
using UnityEngine;

public class cGameSpecificFunctionsTQ : cGameSpecificFunctions {
    public cGameSpecificFunctionsTQ() {
        // The last constructed instance is the one reached through the base class's static field.
        cGameSpecificFunctions.mInstance = this;
    }

    public override void demo_HandlePostMapLoadProcess() {

    }

    public override void demo_EnsureWithinBounds(cEntity e) {

    }
    public override void itemDrops_ProcessGenericDrops_Enemy_Instance(cEntity e) {

    }
    public static void itemDrops_ProcessGenericDrops_MapObject(cMapObject mo) {

    }

    public override cGameSaveData[] gameSave_CreateHeaderData() {
        // There are three header slots, indices 0 to 2, each built with false as its second
        // argument.
        cGameSaveDataTQ[] saves = new cGameSaveDataTQ[3];
        for (int i = 0; i < saves.Length; i++) {
            saves[i] = new cGameSaveDataTQ(i, false);
        }

        return saves;
    }

    public static bool gameSave_CanSaveGame() {
        // you can always save game from the main menu
        if (cCore.isInMainMenu()) {
            return true;
        }

        // The platform check applies only when a platform instance exists, so a null instance does
        // not block saving.
        if (cPlatform.mInstance != null && !cPlatform.mInstance.canSaveGame()) {
            return false;
        }

        // can't save game if we're in non topdown mode
        if (cLevelManager.mCurrentLevelData != null && !cLevelManager.mCurrentLevelData.isTopdown()) {
            return false;
        }

        // I don't allow saving to happen when there are entities that are doing some kind of automatic behaviors
        // such as waypoint following
        bool okToSaveGame = false;
        bool someoneBusyToBeSaveGame = false;
        cEntity moving_e = null;
        // Saving needs at least one current-party member passing isOK(true) and no such member
        // with active waypoint following; for example, two members with one following a waypoint
        // gives false.
        for (int i = 0; i < cGameSaveManager.mPlayerEntitiesInGameSave.Length; i++) {
            moving_e = cGameSaveManager.mPlayerEntitiesInGameSave[i];
            if (moving_e != null && moving_e.mPlayerData != null && moving_e.mPlayerData.isInCurrentParty() && moving_e.isOK(true)) {
                okToSaveGame = true;
                if (moving_e.mWaypoint_Following != null && moving_e.mWaypoint_Following.mIsActive) {
                    someoneBusyToBeSaveGame = true;
                }
            }
        }

        return okToSaveGame && !someoneBusyToBeSaveGame;
    }
    public override void mapObject_RotatingShoot_SetArrowShooterGameObject_Instance(cMapObject mo) {
        // This descends through the first child four levels deep and throws if any level has no
        // child.
        mo.mTransform_MiscSignificantTransform = mo.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0);
    }

    public override cEntityData weaponChangesClass_ResolveEntityDataFromCurrentCombatSkill_Instance(cSkill skillIn) {
        cUtil.log("ERROR! No entity data found for skill index=" + skillIn.mSkillData.mIndexInDatabase);
        return null;
    }
}
