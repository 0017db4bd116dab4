/*
 * Describes a human NPC's look as nine slot, attachment and color entries and applies them to a
 * cSpineHelper's skeleton. The full constructor pairs each of the nine shared static slots with an
 * attachment name, using a default when the name is null. The apply methods push every entry
 * through cUtil.spine_ChangeAttachment, with either each entry's own color or one override color.
 */
using UnityEngine;
/// <summary>
/// Basic human example.
/// </summary>
public class cSpineHelper_HumanNPCSkin
{
    /// <summary>
    /// This matches the nine entries the full constructor builds and the SLOT_ indices 0 to 8
    /// below.
    /// </summary>
    protected const int TOTALSLOTS = 9;

    /// <summary>
    /// Entry order follows the SLOT_ constants, so mData[SLOT_HIPS] is the hips entry.
    /// </summary>
    public cSpineHelper_ManualSkin_Data[] mData;

    /// <summary>
    /// This constructor leaves mData null, so mData has to be filled before either apply method is
    /// called.
    /// </summary>
    public cSpineHelper_HumanNPCSkin() { }

    public cSpineHelper_HumanNPCSkin(string body, cColor colBody, string head, cColor colHead, string weapBack, cColor colWeapBack, string weapFront, cColor colWeapFront, string hips, cColor colHips, string legbu, cColor colLegBU, string legbl, cColor colLegBL, string legfu, cColor colLegFU, string legfl, cColor colLegFL)
    {
        // A null name falls back to a default per slot: hair and both weapon slots get AAA_BLANK,
        // while body, hips and the four leg slots get their listed human defaults. Colors pass
        // through unchanged, including null.
        this.mData = new cSpineHelper_ManualSkin_Data[]
        {
            new cSpineHelper_ManualSkin_Data(mSlotBody, body != null ? body : "de_Human_shirt1", colBody),
            new cSpineHelper_ManualSkin_Data(mSlotHair, head != null ? head : "AAA_BLANK", colHead),
            new cSpineHelper_ManualSkin_Data(mSlotWeapB, weapBack != null ? weapBack : "AAA_BLANK", colWeapBack),
            new cSpineHelper_ManualSkin_Data(mSlotWeapF, weapFront != null ? weapFront : "AAA_BLANK", colWeapFront),
            new cSpineHelper_ManualSkin_Data(mSlotHips, hips != null ? hips : "de_Human_clothes_hips", colHips),
            new cSpineHelper_ManualSkin_Data(mSlotLegBU, legbu != null ? legbu : "de_Human_trou_legbu", colLegBU),
            new cSpineHelper_ManualSkin_Data(mSlotLegBL, legbl != null ? legbl : "de_Human_trou_legbl", colLegBL),
            new cSpineHelper_ManualSkin_Data(mSlotLegFU, legfu != null ? legfu : "de_Human_trou_legfu", colLegFU),
            new cSpineHelper_ManualSkin_Data(mSlotLegFL, legfl != null ? legfl : "de_Human_trou_legfl", colLegFL)
        };
    }

    /// <summary>
    /// Do not call from the skin override
    /// </summary>
    public void applyManualSkin_DontCallFromOverride(cSpineHelper s)
    {
        for (int i = 0; i < this.mData.Length; i++)
        {
            // The attachment name is passed by ref, so spine_ChangeAttachment can replace the name
            // stored in mData.
            cUtil.spine_ChangeAttachment(s.mSkeleton, this.mData[i].mEfficientSlot, ref this.mData[i].mAttachmentName, this.mData[i].mColor);
        }
    }

    public void applyManualSkin_DontCallFromOverride(cSpineHelper s, cColor colorOverrideIn)
    {
        for (int i = 0; i < this.mData.Length; i++)
        {
            // Every slot gets colorOverrideIn instead of its own stored color.
            cUtil.spine_ChangeAttachment(s.mSkeleton, this.mData[i].mEfficientSlot, ref this.mData[i].mAttachmentName, colorOverrideIn);
        }
    }

    /// <summary>
    /// These slots are static, so every instance shares the same slot objects.
    /// </summary>
    public static cSpineHelper_ManualSkin_EfficientSlot mSlotBody = new cSpineHelper_ManualSkin_EfficientSlot("de_Human_body");
    public static cSpineHelper_ManualSkin_EfficientSlot mSlotHair = new cSpineHelper_ManualSkin_EfficientSlot("hair");
    public static cSpineHelper_ManualSkin_EfficientSlot mSlotWeapB = new cSpineHelper_ManualSkin_EfficientSlot("weapb");
    public static cSpineHelper_ManualSkin_EfficientSlot mSlotWeapF = new cSpineHelper_ManualSkin_EfficientSlot("weapf");
    public static cSpineHelper_ManualSkin_EfficientSlot mSlotHips = new cSpineHelper_ManualSkin_EfficientSlot("de_Human_hips");
    public static cSpineHelper_ManualSkin_EfficientSlot mSlotLegBU = new cSpineHelper_ManualSkin_EfficientSlot("de_Human_legbu");
    public static cSpineHelper_ManualSkin_EfficientSlot mSlotLegBL = new cSpineHelper_ManualSkin_EfficientSlot("de_Human_legbl");
    public static cSpineHelper_ManualSkin_EfficientSlot mSlotLegFU = new cSpineHelper_ManualSkin_EfficientSlot("de_Human_legfu");
    public static cSpineHelper_ManualSkin_EfficientSlot mSlotLegFL = new cSpineHelper_ManualSkin_EfficientSlot("de_Human_legfl");

    /// <summary>
    /// These are positions in mData, not Spine slot indices.
    /// </summary>
    protected const int SLOT_BODY = 0;
    protected const int SLOT_HAIR = 1;
    protected const int SLOT_WEAPB = 2;
    protected const int SLOT_WEAPF = 3;
    protected const int SLOT_HIPS = 4;
    protected const int SLOT_LEGBU = 5;
    protected const int SLOT_LEGBL = 6;
    protected const int SLOT_LEGFU = 7;
    protected const int SLOT_LEGFL = 8;
}
