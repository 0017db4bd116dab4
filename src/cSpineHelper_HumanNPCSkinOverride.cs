/*
 * Builds a sparse set of per-slot attachment overrides on top of a human NPC skin and applies them
 * to a Spine skeleton. The constructor makes an array with one entry per slot, all null. Each
 * chainable set method fills one slot with an attachment name and an optional colour.
 * applyManualSkin then walks every slot, using the override where one is set and otherwise the
 * matching entry of the base skin passed in. For that reason the base skin must have a non-null
 * entry for every slot left unset. The second overload applies the same attachments but tints all
 * of them with one colour.
 */
using UnityEngine;

public class cSpineHelper_HumanNPCSkinOverride : cSpineHelper_HumanNPCSkin
{
    public
    cSpineHelper_HumanNPCSkinOverride()
    {
        // This runs after the base constructor, so this array replaces whatever mData the base
        // set; a null slot means the slot is not overridden.
        mData = new cSpineHelper_ManualSkin_Data[ TOTALSLOTS ];
        for (int a = 0; a < mData.Length; a++)
        {
            mData[ a ] = null;
        }
    }

    public
    cSpineHelper_HumanNPCSkinOverride setBody(string nameIn, cColor colIn = null)
    {
        // Each setter returns this so calls can be chained, such as setBody("a").setHair("b").
        // Setting the same slot twice keeps only the last value. The slot descriptor is a static
        // field of the base class, shared by all instances.
        mData[ SLOT_BODY ] = new cSpineHelper_ManualSkin_Data(cSpineHelper_HumanNPCSkin.mSlotBody, nameIn, colIn);
        return this;
    }
    public
    cSpineHelper_HumanNPCSkinOverride setHair(string nameIn, cColor colIn = null)
    {
        mData[ SLOT_HAIR ] = new cSpineHelper_ManualSkin_Data(cSpineHelper_HumanNPCSkin.mSlotHair, nameIn, colIn);
        return this;
    }
    public
    cSpineHelper_HumanNPCSkinOverride setWeapB(string nameIn, cColor colIn = null)
    {
        mData[ SLOT_WEAPB ] = new cSpineHelper_ManualSkin_Data(cSpineHelper_HumanNPCSkin.mSlotWeapB, nameIn, colIn);
        return this;
    }
    public
    cSpineHelper_HumanNPCSkinOverride setWeapF(string nameIn, cColor colIn = null)
    {
        mData[ SLOT_WEAPF ] = new cSpineHelper_ManualSkin_Data(cSpineHelper_HumanNPCSkin.mSlotWeapF, nameIn, colIn);
        return this;
    }
    public
    cSpineHelper_HumanNPCSkinOverride setHips(string nameIn, cColor colIn = null)
    {
        mData[ SLOT_HIPS ] = new cSpineHelper_ManualSkin_Data(cSpineHelper_HumanNPCSkin.mSlotHips, nameIn, colIn);
        return this;
    }
    public
    cSpineHelper_HumanNPCSkinOverride setLegBU(string nameIn, cColor colIn = null)
    {
        mData[ SLOT_LEGBU ] = new cSpineHelper_ManualSkin_Data(cSpineHelper_HumanNPCSkin.mSlotLegBU, nameIn, colIn);
        return this;
    }
    public
    cSpineHelper_HumanNPCSkinOverride setLegBL(string nameIn, cColor colIn = null)
    {
        mData[ SLOT_LEGBL ] = new cSpineHelper_ManualSkin_Data(cSpineHelper_HumanNPCSkin.mSlotLegBL, nameIn, colIn);
        return this;
    }
    public
    cSpineHelper_HumanNPCSkinOverride setLegFU(string nameIn, cColor colIn = null)
    {
        mData[ SLOT_LEGFU ] = new cSpineHelper_ManualSkin_Data(cSpineHelper_HumanNPCSkin.mSlotLegFU, nameIn, colIn);
        return this;
    }
    public
    cSpineHelper_HumanNPCSkinOverride setLegFL(string nameIn, cColor colIn = null)
    {
        mData[ SLOT_LEGFL ] = new cSpineHelper_ManualSkin_Data(cSpineHelper_HumanNPCSkin.mSlotLegFL, nameIn, colIn);
        return this;
    }

    public
    void applyManualSkin(cSpineHelper_HumanNPCSkin baseSkinIn, cSpineHelper s)
    {
        for (int a = 0; a < mData.Length; a++)
        {
            if (mData[ a ] != null)
            {
                // The attachment name is passed by ref, so spine_ChangeAttachment can rewrite the
                // name stored in this override.
                cUtil.spine_ChangeAttachment(
                    s.mSkeleton,
                    mData[ a ].mEfficientSlot,
                    ref mData[ a ].mAttachmentName,
                    mData[ a ].mColor
                    );
            }
            else
            {
                //slot not overridden: fall back to the base skin
                cUtil.spine_ChangeAttachment(
                    s.mSkeleton,
                    baseSkinIn.mData[ a ].mEfficientSlot,
                    ref baseSkinIn.mData[ a ].mAttachmentName,
                    baseSkinIn.mData[ a ].mColor
                    );
            }
        }
    }
    public
    void applyManualSkin(cSpineHelper_HumanNPCSkin baseSkinIn, cSpineHelper s, cColor colorOverrideIn)
    {
        // Unlike the first overload, each entry's own colour is ignored; colorOverrideIn is used
        // for overridden and base slots alike.
        for (int a = 0; a < mData.Length; a++)
        {
            if (mData[ a ] != null)
            {
                cUtil.spine_ChangeAttachment(
                    s.mSkeleton,
                    mData[ a ].mEfficientSlot,
                    ref mData[ a ].mAttachmentName,
                    colorOverrideIn
                    );
            }
            else
            {
                // The base skin's name is also passed by ref, so this call can change the name
                // stored in the shared base skin.
                cUtil.spine_ChangeAttachment(
                    s.mSkeleton,
                    baseSkinIn.mData[ a ].mEfficientSlot,
                    ref baseSkinIn.mData[ a ].mAttachmentName,
                    colorOverrideIn
                    );
            }
        }
    }
}
