/*
 * On the first visit to the chaos world this flags the visit and gives the player four UFO parts.
 * It equips each part into its matching slot, looking it up as the first matching item in the
 * inventory. It then adds two lines from Uzzu, and the last one saves on the next frame. Later
 * visits do nothing because the switch is already set.
 */
using UnityEngine;

public class cDia_SceneLoad_Chaos : cDia__BrilalorHelper {

    protected override void diaConstruct_Entry() {

        //Give ship
        if (!DBSwitch.hasBeenActivatedSafe(DBSwitchTQ.GlobalSwitch.ChaosWorld_BeenHereYet)) {

            // The switch is set at the start, so the items are never granted twice even if the
            // dialogue is interrupted.
            cGameChanger.switch_Process_SetState_(DBSwitchTQ.GlobalSwitch.ChaosWorld_BeenHereYet, true);

            //Give Items for Chaos World
            cEntity playerEntity = cPlayer.getMainPlayer().mCurrentlyControllingEntity;
            // The inventory of whichever entity the main player is controlling right now gets the
            // parts.
            cInventory playerInv = playerEntity.mInventory;

            // The items must be added before the equip calls below, which look each part up in
            // this inventory.
            playerInv.addItem(DBItemTQ.item.ufo_Antenna_16, 1, false, true);
            playerInv.addItem(DBItemTQ.item.ufo_Body_16, 1, false, true);
            playerInv.addItem(DBItemTQ.item.ufo_Bullet_16, 1, false, true);
            playerInv.addItem(DBItemTQ.item.ufo_Glass_16,1,false,true);

            // Each part goes to its own slot: antenna, body, bullet and glass to the ufo slots of the
            // same names.
            cGameChanger.equip_RequestEquipItem_NEW(playerInv.findFirstItemWithItemData(DBItem.get(DBItemTQ.item.ufo_Antenna_16)), playerEntity, (int)DBEquipSlotTQ.enumEquipSlot.ufo_Antenna, true, true, true);
            cGameChanger.equip_RequestEquipItem_NEW(playerInv.findFirstItemWithItemData(DBItem.get(DBItemTQ.item.ufo_Body_16)), playerEntity, (int)DBEquipSlotTQ.enumEquipSlot.ufo_Body, true, true, true);
            cGameChanger.equip_RequestEquipItem_NEW(playerInv.findFirstItemWithItemData(DBItem.get(DBItemTQ.item.ufo_Bullet_16)), playerEntity, (int)DBEquipSlotTQ.enumEquipSlot.ufo_Bullet, true, true, true);
            cGameChanger.equip_RequestEquipItem_NEW(playerInv.findFirstItemWithItemData(DBItem.get(DBItemTQ.item.ufo_Glass_16)), playerEntity, (int)DBEquipSlotTQ.enumEquipSlot.ufo_Glass, true, true, true);

            //Dialogue

            cCharacterData uzzu = GetChar_Uzzu();
            // This add overload takes no emotion index, unlike the ending cutscenes.
            add(uzzu, "So... It's as I suspected... Chaos energy has taken the form of an entire world here.");
            // Saving on the next frame persists the new items, the equipped parts and the visited
            // switch together.
            add(uzzu, "Let's put an end to this!").action_Set(
                cAction.crSaveNextFrame());

        }
    }
}
