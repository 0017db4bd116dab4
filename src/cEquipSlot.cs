/*
 * A character's slot instance links to its shared DBEquipSlot definition at construction, so
 * DBEquipSlot must be filled first, and it holds the equipped item, which reset clears.
 */
using UnityEngine;

public class cEquipSlot
{
    public cEquipSlotData mEquipSlotData;
    public cItem mItem;
    public cEquipSlot(int slotIndexIn)
    {
        this.mEquipSlotData = DBEquipSlot.get(slotIndexIn);
    }
    public void reset()
    {
        this.mItem = null;
    }
}
