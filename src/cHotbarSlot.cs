/*
 * Holds one hotbar slot's content as up to three references (a specific item, an item's data, or
 * an ability) and saves or loads it as a one-char tag followed by a payload. When several are set,
 * resolveSprite and toSaveString take the item first, then the item data, then the ability.
 */
using System.IO;
using UnityEngine;

public class cHotbarSlot
{
  public cItem mLinkedItem;
  public cItemData mLinkedItemData;
  public cAbilityData mAbilityData;

  public bool hasValidLinkedData()
  {
    return this.mLinkedItem != null || this.mLinkedItemData != null || this.mAbilityData != null;
  }

  public Sprite resolveSprite()
  {
    if (this.mLinkedItem != null)
      return this.mLinkedItem.mItemData.mItemNewData.mSprite;
    if (this.mLinkedItemData != null)
      return this.mLinkedItemData.mItemNewData.mSprite;
    return this.mAbilityData != null ? this.mAbilityData.mSprite : null;
  }

  public void reset()
  {
    this.mLinkedItem = null;
    this.mLinkedItemData = null;
    this.mAbilityData = null;
  }

  /// <summary>
  /// Linking by data drops any specific item and any ability.
  /// </summary>
  public void set(cItemData itemDataIn)
  {
    this.mLinkedItem = null;
    this.mLinkedItemData = itemDataIn;
    this.mAbilityData = null;
  }

  /// <summary>
  /// An item may be paired with an ability; any stored item data is cleared.
  /// </summary>
  public void set(cItem itemIn, cAbilityData abilityIn = null)
  {
    this.mLinkedItem = itemIn;
    this.mLinkedItemData = null;
    this.mAbilityData = abilityIn;
  }

  public void swapWith(cHotbarSlot s)
  {
    cItem myItem = this.mLinkedItem;
    cItemData myItemData = this.mLinkedItemData;
    cAbilityData myAbilityData = this.mAbilityData;
    this.mLinkedItem = s.mLinkedItem;
    this.mLinkedItemData = s.mLinkedItemData;
    this.mAbilityData = s.mAbilityData;
    s.mLinkedItem = myItem;
    s.mLinkedItemData = myItemData;
    s.mAbilityData = myAbilityData;
  }

  /// <summary>
  /// The tag is 'i' followed by the item reference written by the item's linked inventory, 'd' or
  /// 'a' followed by a database index, or 'n' for an empty slot; parseFromString_ reads the same
  /// layout.
  /// </summary>
  public void toSaveString(BinaryWriter writer)
  {
    if (this.mLinkedItem != null)
    {
      writer.Write('i');
      this.mLinkedItem.mInventory_Linked.saveToString_AsItemRef(writer, this.mLinkedItem);
    }
    else if (this.mLinkedItemData != null)
    {
      writer.Write('d');
      writer.Write(this.mLinkedItemData.mIndexInDatabase);
    }
    else if (this.mAbilityData != null)
    {
      writer.Write('a');
      writer.Write(this.mAbilityData.mIndexInDatabase);
    }
    else
      writer.Write('n');
  }

  /// <summary>
  /// Clears the slot before reading, so a failed read or an 'n' tag leaves it empty. Any exception,
  /// including an item reference the inventory cannot resolve, makes it return false; an unknown
  /// tag still returns true with an empty slot.
  /// </summary>
  public bool parseFromString_(BinaryReader reader, cInventory sourceInventoryIn)
  {
    this.mLinkedItem = (cItem) null;
    this.mLinkedItemData = (cItemData) null;
    this.mAbilityData = (cAbilityData) null;
    try
    {
      char ch = reader.ReadChar();
      if (ch == 'i')
      {
        if (!sourceInventoryIn.parseFromString_GetItemRef(reader, ref this.mLinkedItem))
          throw new System.ArgumentException("", "");
      }
      else if (ch == 'd')
        this.mLinkedItemData = DBItem.getSafe(reader.ReadInt32());
      else if (ch == 'a')
        this.mAbilityData = DBAbility.getSafe(reader.ReadInt32());
    }
    catch
    {
      return false;
    }
    return true;
  }
}
