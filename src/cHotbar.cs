/// <summary>
/// Holds a fixed-size array of hotbar slots that the constructor creates once and that loading
/// clears in place; getHotbarSlot throws on an out-of-range index, while getHotbarSlotSafe returns
/// null.
/// </summary>
public class cHotbar
{
  public cHotbarSlot[] mHotbarSlot;

  public cHotbar(int totalSlotsIn)
  {
    this.mHotbarSlot = new cHotbarSlot[totalSlotsIn];
    for (int index = 0; index < totalSlotsIn; ++index)
      this.mHotbarSlot[index] = new cHotbarSlot();
  }

  public void resetToEmpty_ForLoading()
  {
    for (int index = 0; index < this.mHotbarSlot.Length; ++index)
      this.mHotbarSlot[index].reset();
  }

  public cHotbarSlot getHotbarSlot(int indexIn) => this.mHotbarSlot[indexIn];

  public cHotbarSlot getHotbarSlotSafe(int indexIn)
  {
    return indexIn >= 0 && indexIn < this.mHotbarSlot.Length ? this.mHotbarSlot[indexIn] : null;
  }

  public void notifyItemAboutToBeRemoved(cItem itemIn)
  {
    if (this.mHotbarSlot == null)
      return;
    for (int index = 0; index < this.mHotbarSlot.Length; ++index)
    {
      if (this.mHotbarSlot[index].mLinkedItem == itemIn)
      {
        // A unique item empties the slot; for any other item, the item's data is stored so the
        // slot still refers to that item type.
        if (itemIn.isUnique())
          this.mHotbarSlot[index].reset();
        else
          this.mHotbarSlot[index].mLinkedItemData = itemIn.mItemData;
      }
    }
  }
}
