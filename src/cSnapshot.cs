/*
 * Captures switch states, per-level coin flags and each saved player's inventory and equipment
 * into a static byte buffer, and restores them from it later. snapshop_Create writes with a
 * BinaryWriter in a fixed order, and snapshop_Load must read the same fields in the same order
 * with matching types, so a change to one method has to be mirrored in the other. Load returns
 * false when no snapshot exists, and it throws ArgumentException when an item or an equipment
 * reference fails to parse.
 */
using UnityEngine;

//clarification: this is only for storing data within the game
//in a form that is instantly accessible without relying on the filesystem
public class cSnapshot
{
    /// <summary>
    /// This stays null until the first snapshop_Create. It holds the whole underlying stream
    /// buffer, including unused capacity past the written bytes, and load never reads those
    /// trailing bytes because every read is driven by a count or by a fixed table size.
    /// </summary>
    public static byte[] mSnapshot_Data;

    /// <summary>
    /// This is only the stream's starting capacity in bytes; a MemoryStream built this way can
    /// still grow past it.
    /// </summary>
    public const int SNAPSHOT_SIZE = 3280000;

    public static void snapshop_Create(cMapObjectType_Portal p)
    {
        cUtil.log(cTextCol.orange("snapshop_Create!"));

        cGameChanger.spawn_RequestSet(p.mSetSpawnPosAtLevelEntry);



            //write out switches and player data
            //presently we keep our items but we probably don't need to
            using (System.IO.MemoryStream snapshotData = new System.IO.MemoryStream(SNAPSHOT_SIZE))
            {
                System.IO.BinaryWriter write = new System.IO.BinaryWriter(snapshotData);
            //total switches
            int totalSwitch = DBSwitch.mTotal;
            // The switch count is written first, so load knows how many booleans follow.
            write.Write(totalSwitch);
            for (int i = 0; i < totalSwitch; i++)
            {
                write.Write(DBSwitch.mData[i].mIsActive);
            }

            // Level coin flags are written without any count, so load relies on DBLevel and each
            // level's flag array having the same sizes as when the snapshot was written.
            for (int i = 0; i < DBLevel.mTotal; i++)
            {
                cLevelData lvlData = DBLevel.mData[i];

                for (int co = 0; co < lvlData.mCoinGot___KindaNeededAsPatchedInForLevelProgress.Length; co++)
                {                
                    write.Write(lvlData.mCoinGot___KindaNeededAsPatchedInForLevelProgress[co]);
                }
            }


            //save player data
            cEntity e = null;
            // The player count is written first, then a presence flag for each slot, so absent
            // players keep their positions in the array.
            write.Write(cGameSaveManager.mPlayerEntitiesInGameSave.Length);
            for (int k = 0; k < cGameSaveManager.mPlayerEntitiesInGameSave.Length; k++)
            {
                e = cGameSaveManager.mPlayerEntitiesInGameSave[k];
                write.Write(e != null);
                if (e != null)
                {
                    //inventory
                    write.Write(e.mInventory.mTotalInArray);
                    // Every index below mTotalInArray is written, so load reads exactly that many
                    // items back.
                    for (int i1 = 0; i1 < e.mInventory.mTotalInArray; i1++)
                    {
                        e.mInventory.getItemIndex_CreateIfNull(i1).toSaveString_AsCoreItem(write);
                    }

                    //equip
                    write.Write(e.mPlayerData.mEquipSlot.Length);
                    for (int i1 = 0; i1 < e.mPlayerData.mEquipSlot.Length; i1++)
                    {
                        // An empty equip slot is stored as the char 'n'. Otherwise the inventory
                        // writes a reference to the equipped item, and load resolves that
                        // reference through the same inventory after the items are rebuilt.
                        if (e.mPlayerData.mEquipSlot[i1].mItem == null) write.Write('n');
                        else e.mInventory.saveToString_AsItemRef(write, e.mPlayerData.mEquipSlot[i1].mItem);
                    }
                }
            }

            snapshotData.Close();
            mSnapshot_Data = snapshotData.GetBuffer();
        }
    }

    public static bool snapshop_Load()
    {
        cUtil.log(cTextCol.orange("snapshop_Load! =" + (mSnapshot_Data != null)));
        

        // When no snapshot exists yet, the caller gets false and no game state is touched.
        if (mSnapshot_Data == null) return false;

        bool returnValue = true;
        
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream(mSnapshot_Data))
        {
            System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);

            //total switches
            int totalSwitch = reader.ReadInt32();
            for (int i = 0; i < totalSwitch; i++)
            {
                // This assumes DBSwitch still has at least as many entries as were saved.
                DBSwitch.mData[i].mIsActive = reader.ReadBoolean();
            }

            for (int i = 0; i < DBLevel.mTotal; i++)
            {
                cLevelData lvlData = DBLevel.mData[i];
                for (int co = 0; co < lvlData.mCoinGot___KindaNeededAsPatchedInForLevelProgress.Length; co++)
                {                
                    lvlData.mCoinGot___KindaNeededAsPatchedInForLevelProgress[co] = reader.ReadBoolean();
                }
            }

            //load player data
            cEntity e = null;
            int totalPlayerEnties = reader.ReadInt32();
            for (int k = 0; k < totalPlayerEnties; k++)
            {
                // Players are matched by position, so the current array must be at least as long
                // as the saved count.
                e = cGameSaveManager.mPlayerEntitiesInGameSave[k];
                // A slot saved as absent is skipped and left as it is.
                if (reader.ReadBoolean())
                {
                    //inventory
                    e.mInventory.resetToEmpty_ForLoading();

                    int iTotal = reader.ReadInt32();
                    // The inventory is sized with 20 spare slots beyond the saved count, so 12
                    // saved items make sure it holds at least 32.
                    e.mInventory.array_EnsureHasSize(iTotal + 20);
                    for (int i = 0; i < iTotal; i++)
                    {
                        if(!e.mInventory.getItemIndex_CreateIfNull(i).parseFromString_AsCoreItem_(reader))
                            throw new System.ArgumentException("Could not parse inventory item", "");
                    }

                    //equip
                    e.mPlayerData.equip_ResetToEmpty_ForLoading();
                    int totalEquipSlots = reader.ReadInt32();
                    
                    for (int i = 0; i < totalEquipSlots; i++)
                    {
                        // Saved slots beyond the current number of equip slots are still read,
                        // into a throwaway variable, so the stream position stays aligned for the
                        // next player.
                        if (i < e.mPlayerData.mEquipSlot.Length)
                        {                        
                            if (!e.mInventory.parseFromString_GetItemRef(reader, ref e.mPlayerData.mEquipSlot[i].mItem))
                                throw new System.ArgumentException("equipment slot failed to parse", "");
                        }
                        else
                        {                        
                            cItem nullItem = null;
                            if (!e.mInventory.parseFromString_GetItemRef(reader, ref nullItem))
                                throw new System.ArgumentException("equipment slot failed to parse", "");
                        }
                    }
                    cUtil.log(cTextCol.orange("recalc entity"));
                    // This runs only after both the inventory and the equipment of this player are
                    // restored.
                    e.recalc_Entity(false);
                }
            }
        }
        return returnValue;
    }
}
