/// <summary>
/// Data holders for a character appearance skin: each item pairs a slot name with an attachment
/// name and an optional colour. A skin groups an array of these items, and may be tied to an
/// equipment item value with a flag for whether it is offered at character creation.
/// </summary>
public class cAppearanceSkinData_Item
{
    public string m_SlotName;
    public string m_AttachmentName;
    public cColor m_Color;

    public cAppearanceSkinData_Item(string slot, string attachment, cColor col = null)
    {
        m_SlotName = slot;
        m_AttachmentName = attachment;
        // Stays null when the caller omits the colour.
        m_Color = col;
    }
}

public class cAppearanceSkinData
{
    public cAppearanceSkinData_Item[] m_Items;
    public DBItemTQ.item m_LinkedToEquipItemEnum;
    /// <summary>
    /// Defaults to true; only the three-argument constructor overwrites it.
    /// </summary>
    public bool m_LinkedToEquipItemEnum_AvailableOnCharacterCreation = true;
    public cAppearanceSkinData(cAppearanceSkinData_Item[] items)
    {
        m_Items = items;
    }
    public cAppearanceSkinData(DBItemTQ.item linkedEquipItem, bool linkedEquipItem_AvailableOnCharacterCreation, cAppearanceSkinData_Item[] items)
    {
        m_Items = items;
        m_LinkedToEquipItemEnum = linkedEquipItem;
        m_LinkedToEquipItemEnum_AvailableOnCharacterCreation = linkedEquipItem_AvailableOnCharacterCreation;
    }
}
