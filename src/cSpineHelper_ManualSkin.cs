/*
 * Describes a Spine skin as a list of slot-and-attachment entries and applies it to a skeleton.
 * cSpineHelper_ManualSkin holds the entries and applies them to the world skeleton or to the UI
 * SkeletonGraphic. The apply variants use each entry's colour, one override colour, or change
 * colour only. Each entry pairs an attachment name and colour with a
 * cSpineHelper_ManualSkin_EfficientSlot, which looks up a slot index by name and keeps it, with
 * separate caches for world and UI skeletons. Every apply loop reads every entry, so none may be
 * null.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

public class cSpineHelper_ManualSkin
{
    public cSpineHelper_ManualSkin_Data[] mData;

    public bool mSPECIAL_REMOVE_HAIR_FROM_PLAYER;
    public bool mSPECIAL_SHOW_HAIR_FROM_PLAYER;

    public
    cSpineHelper_ManualSkin(int lengthIn)
    {
        // Entries start null and must all be filled before any apply call.
        mData = new cSpineHelper_ManualSkin_Data[lengthIn ];
    }
    public
    cSpineHelper_ManualSkin(cSpineHelper_ManualSkin_Data[] dataIn)
    {
        // The caller's array is kept by reference, so later changes to it show up here.
        mData = dataIn;
    }

    public
    void applyManualSkin(cSpineHelper s)
    {
        for (int a=0; a<mData.Length; a++)
        {
            cUtil.spine_ChangeAttachment(
                s.mSkeleton,
                mData[ a ].mEfficientSlot,
                ref mData[ a ].mAttachmentName,
                mData[ a ].mColor
                );
        }
    }
    public
    void applyManualSkin(cSpineHelper s, cColor colorOverrideIn )
    {
        for (int a = 0; a < mData.Length; a++)
        {
            cUtil.spine_ChangeAttachment(
                s.mSkeleton,
                mData[a].mEfficientSlot,
                ref mData[a].mAttachmentName,
                colorOverrideIn
                );
        }
    }
    public
    void applyManualSkin_UI(cSpineHelper s, cColor colorOverrideIn = null)
    {
        for (int a = 0; a < mData.Length; a++)
        {
            // A null override falls back to each entry's own colour, whereas applyManualSkin(s,
            // colour) passes its argument on unchanged.
            cUtil.spine_ChangeAttachment_UI(
                s.mSkeleton_Graphic,
                mData[ a ].mEfficientSlot,
                ref mData[ a ].mAttachmentName,
                (colorOverrideIn != null) ? colorOverrideIn : mData[ a ].mColor
                );
        }
    }
    public
    void applyManualSkin_ColorOnly(cSpineHelper s)
    {
        for (int a = 0; a < mData.Length; a++)
        {
            // Only recolours the slots; the attachments stay as they are.
            cUtil.spine_ChangeAttachment_ColorOnly(
                s.mSkeleton,
                mData[ a ].mEfficientSlot,
                mData[ a ].mColor
                );
        }
    }
    public
    void applyManualSkin_ColorOnly_UI(cSpineHelper s)
    {
        for (int a = 0; a < mData.Length; a++)
        {
            cUtil.spine_ChangeAttachment_ColorOnly_UI(
                s.mSkeleton_Graphic,
                mData[ a ].mEfficientSlot,
                mData[ a ].mColor
                );
        }
    }
}
public class cSpineHelper_ManualSkin_Data
{
    public string mAttachmentName="";
    public cSpineHelper_ManualSkin_EfficientSlot mEfficientSlot;

    public cColor mColor;

    public
    cSpineHelper_ManualSkin_Data(cSpineHelper_ManualSkin_EfficientSlot efficientSlotIn, string attachmentNameIn, cColor colIn = null )
    {
        mEfficientSlot = efficientSlotIn;
        mAttachmentName = attachmentNameIn;

        mColor = colIn;
    }
}
public class cSpineHelper_ManualSkin_EfficientSlot
{
    public string mSlotName="";

    /// <summary>
    /// -1 marks an index not yet looked up. The UI index is cached separately because the UI
    /// skeleton is a different object.
    /// </summary>
    public int resolvedSlotIndex=-1;
    public int resolvedSlotIndex_UI=-1;

    public
    cSpineHelper_ManualSkin_EfficientSlot(string slotNameIn)
    {
        mSlotName = slotNameIn;
    }

    public
    int resolveSlotIndex(Skeleton skeletonIn)
    {
        // The lookup runs whenever the cached value is 0 or below, which includes a slot whose
        // real index is 0; any other index is looked up once and then reused.
        if (resolvedSlotIndex <= 0)
        {
            // The cached index is reused for every later skeleton passed in, so it holds only
            // where those skeletons share the same slot order.
            Slot slotTemp = skeletonIn.FindSlot(mSlotName);
            resolvedSlotIndex = slotTemp.Data.Index;
        }
        return resolvedSlotIndex;
    }
    public
    int resolveSlotIndex_UI(SkeletonGraphic skeletonIn)
    {
        if (resolvedSlotIndex_UI <= 0)
        {
            Slot slotTemp = skeletonIn.Skeleton.FindSlot(mSlotName);
            resolvedSlotIndex_UI = slotTemp.Data.Index;
        }
        return resolvedSlotIndex_UI;
    }
}
