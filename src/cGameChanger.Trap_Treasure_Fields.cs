/*
 * Handles traps firing and treasure being claimed, and holds static working state used elsewhere
 * in the class. trap_RequestShoot picks how to fire from the trap's subtype. For a rotating
 * shooter or a code-driven trap it fires a projectile item. For the dart trap it runs a scripted
 * attack or fires raw projectile data. There are two treasure paths. A chest component backed by a
 * saved switch opens and hands its item straight to the entity's inventory. A map object's integer
 * flag looks up treasure data, which either grants one reward item or opens an inventory window
 * onto a stored container.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public partial class cGameChanger
{
    public static bool trap_RequestShoot(cMapObject mo, Vector2 dirIn, cEntity triggeredByEntity_CanBeNull = null)
    {
        // While the game timer is paused overall nothing fires and false is returned. Every other
        // path returns true, including a subtype that matches no branch, except the
        // scripted-attack path, which returns its own result.
        if (cGameTimer.mIsPausedOverall == true) return false;

        if (mo.mMapObjectData.mSubType == DBMapObject.SUBTYPE_TRAP_ROTATINGSHOOT)//Shooter Projectile
        {
            // The rotating shooter launches from its significant transform's world position rather
            // than its map position.
            cMapPosition sp = new cMapPosition(mo.mTransform_MiscSignificantTransform.position);
            cCombatManager.mapObject_RequestProjectile_(mo, mo.mMapObjectData.mCombat_ProjectileItemData, sp, dirIn, 1.0f, 1.0f, null);
        }
        else if (mo.mMapObjectData.mSubType == DBMapObject.SUBTYPE_TRAP_CASTPROJECTILEONCOLLIDEWITHENTITY)//Dart Trap
        {
            // A positive scripted-attack id takes precedence: its processing result is returned
            // directly and projectile data is ignored.
            if (mo.mMapObjectData.mCombat_ScriptedAttack > 0)//no damage, they are dishing out a scripted attack
            {
                return DBProjectileTQ.scriptedAttack_Process_MapObject(mo, mo.mMapObjectData, mo.mMapObjectData.mCombat_ScriptedAttack, triggeredByEntity_CanBeNull);
            }
            else if (mo.mMapObjectData.mCombat_ProjectileData != null)
            {
                // With only projectile data, the projectile is built from that data at the trap's
                // map position, with null passed for the item data.
                cCombatManager.mapObject_RequestProjectile_(mo, null, mo.mMapPosition, dirIn, 1.0f, 1.0f, mo.mMapObjectData.mCombat_ProjectileData);
            }
        }
        else if (mo.mMapObjectData.mSubType == DBMapObject.SUBTYPE_TRAP_SHOOTVIACODE_U ||
                 mo.mMapObjectData.mSubType == DBMapObject.SUBTYPE_TRAP_SHOOTVIACODE_D ||
                 mo.mMapObjectData.mSubType == DBMapObject.SUBTYPE_TRAP_SHOOTVIACODE_L ||
                 mo.mMapObjectData.mSubType == DBMapObject.SUBTYPE_TRAP_SHOOTVIACODE_R)
       {
           // The four directional subtypes share one call; the direction comes from dirIn, not
           // from the subtype.
           cCombatManager.mapObject_RequestProjectile_(mo, mo.mMapObjectData.mCombat_ProjectileItemData, mo.mMapPosition, dirIn, 1.0f, 1.0f, null);
       }
        return true;
    }
    
    /// <summary>
    /// Returns false only when the chest's saved switch is already activated, so a chest without a
    /// saved switch is processed on every call.
    /// </summary>
    public static bool treasure_ProcessTreasure(cEntity eIn, cMapObjectType_TreasureChest tc)
    {

        cSavedSwitch switchED = tc.GetComponent<cSavedSwitch>();
        if (switchED != null)
        {
            if (switchED.mHasBeenActivated__) return false; //Prevent double chec   
            switchED.SetValue(true, true);

        }

        tc.animPlay_ChestOpen(false);

        if (tc.mItem != null)
        {
            cItemData i = DBItem.getSafe(tc.mItem.mItem);
            if (i != null)
            {
                // The sprite is set only when a graphic exists to show it, but the item is added
                // and the acquired message is shown either way.
                if (tc.mItemGraphic != null)
                {
                    tc.mItemGraphic.setSprite(i.mItemNewData.mSprite, true);
                }

                // Equipping happens only when addItem returned an item and the data is equipment;
                // the acquired message is shown even if addItem returned null.
                cItem ac = eIn.mInventory.addItem(i, (long)tc.mItem.mQuantity, false, true);
                if (ac != null && i.isEquipment())
                {
                    equip_RequestEquipItem(ac, eIn, -1, true, true, false, false);
                }

                cWindow_QuickMessage.request("Acquired " + i.getItemTypeDescriptionForTreasureChest() + i.getName_WithQuantity_NoQuantityIf1(tc.mItem.mQuantity), true);
            }
        }

        // Called even when the chest has no saved switch, in which case null is passed.
        cWindow_MinimapNew.RequestFromSavedSwitchActivated(switchED);

        return true;
    }
    /// <summary>
    /// Looks up treasure data by the map object's first integer flag. Treasure with a stored
    /// inventory is never refused for being claimed; single-reward treasure is refused once
    /// mHasBeenClaimed is set.
    /// </summary>
    public static bool treasure_RequestClaimFromMapObject(cEntity eIn, cMapObject moIn)
    {
        if (moIn == null) return false;
        cTreasureData treasureData = DBTreasure.getSafe(moIn.getFlag_Int1());
        if (treasureData == null) return false;
        if (treasureData.mReward_Inventory_CurrentGame == null)
        {
            if (treasureData.mHasBeenClaimed) return false;
        }
        return cGameChanger.treasure_ProcessTreasure(eIn, treasureData, moIn);
    }
    /// <summary>
    /// Returns true only for the single-item reward; opening a stored inventory, or having neither
    /// reward, returns false.
    /// </summary>
    public static bool treasure_ProcessTreasure(cEntity eIn, cTreasureData tIn, cMapObject moIn)
    {
        //Give Item
        if (tIn.mReward_ItemData != null)
        {
            cItem i = eIn.mInventory.addItem(tIn.mReward_ItemData, (long)tIn.mReward_ItemData_Quantity, false, true);
            item_NotifyJustReceived(eIn.mInventory, i, tIn.mReward_ItemData_Quantity, 0);

            //Claim
            tIn.mHasBeenClaimed = true;
            // Marking the data claimed makes treasure_RequestClaimFromMapObject refuse this
            // treasure afterwards, unless it also has a stored inventory.
            moIn.setState(cMapObjectPlaceholder.STATE_CHEST_OPEN);
            moIn.animPlay_ChestOpen(false);

            if (eIn.mControlledByPlayer != null)
            {
                // The message entry is built, given the item and only then shown.
                cWindow_Message_Entry wMessage = cWindow_Message.mSpecificClassInstance.reqNew_OK_NotYet(eIn.mControlledByPlayer,
                    cLanguage.GUI_TREASURE_FOUND,
                    cLanguage.item_Got(i, -1000L, true), null);
                wMessage.addItem(i.mItemData, (long)tIn.mReward_ItemData_Quantity);
                wMessage.requestShowNow();
            }

            // The claim action runs for any entity, player-controlled or not, before the item is
            // auto-equipped.
            cActionManager.processAction(tIn.mAction_OnClaim, eIn, null, null, 1f, null, null, null);

            if (i.mItemData.isEquipment())
            {
                equip_RequestEquipItem(i, eIn, -1, true, true, false, false);
            }

            return true;
        }
        else if (tIn.mReward_Inventory_CurrentGame != null)
        {
            if (eIn.mControlledByPlayer != null)
            {
                if (eIn.mControlledByPlayer.mPlayerWindow != null)
                {
                    if (eIn.mControlledByPlayer.mPlayerWindow.mWindow_Inventory_Other != null)
                    {
                        // The title falls back to the map object's plain name when the treasure's
                        // own name is empty.
                        string titleToUse = tIn.mName;
                        if (tIn.mName == "")
                        {
                            if (moIn != null)
                            {
                                titleToUse = moIn.mMapObjectData.getName_WithoutQuotes_NoColour();
                            }
                        }
                        
                        moIn.animPlay_ChestOpen(false);
                        
                        // The player's other-inventory window is synced to the stored inventory;
                        // nothing is marked claimed on this path, so it can be reopened.
                        eIn.mControlledByPlayer.mPlayerWindow.mWindow_Inventory_Other.syncToInventory(tIn.mReward_Inventory_CurrentGame, true,
                            titleToUse, moIn);
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Static scratch values for HP modification; they keep their last values between calls.
    /// </summary>
    public static float mWorking_ModifyHP_AmoundModifiedRef = 0;
    public static float mWorking_ModifyHP_PrevHPBackup = 0;
    public static float mWorking_ModifyHP_PlayerMultiplyerMod = 0;


    public static cGameChanger mInstance = null;
    public static cMapPosition mMapPosition_TeleportSameMapRequest = null;
    public static int mWorkingInt_ForItemPrice = 0;

    public class cCreature_MorphData
    {
        public cCreatureParty mCreature;
        public cItem mItem;
        public cItemData mItemData;
        public float mPotency;
        public cPlayerData mLeader;
    }
    /// <summary>
    /// One static instance, so every writer overwrites the same morph data.
    /// </summary>
    public static cCreature_MorphData mCreature_MorphData = new cCreature_MorphData();

    public static string mLock_WorkingErrorString = "";

    public static cItem mItem_CurrentlyIdentifying = null;
    public static cItem mItem_CurrentlyEnchanting = null;//Enchant Or Refine

    public static bool GAMEBOOL_NeedToShowEndingCutscene = false;
    public static bool GAMEBOOL_NeedToShowKillChaosCutscne = false;
    public static bool GAMEBOOL_NeedToSleepBeforeContinuing = false;
    public static bool GAMEBOOL_NeedToSleepBeforeContinuing___WaitForNightfall = false;

    public static bool mCreature_Respawn_HasShownMessageThisFrame = false;
    public static cMapObject mMapObject_FromSleep = null;




    /// <summary>
    /// Clears the respawn-message flag so the next respawn can show its message again.
    /// </summary>
    public static void updateManual()
    {
        cGameChanger.mCreature_Respawn_HasShownMessageThisFrame = false;
    }
}
