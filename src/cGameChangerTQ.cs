/*
 * Maps equipped item enums to Spine attachments for a character and its UFO mount, and reads and
 * writes several parts of a save file through BinaryWriter and BinaryReader. It also handles
 * creature capture with bait and traps, creature level-ups, mining hits on large mountains,
 * pacified-creature interactions, trap items and hit-based skill experience. Nearly every member
 * is static and works on shared tables such as DBEntity, DBItem, DBFishingArea, the fishing
 * journal array and the player's equip slots. Each save writer has a matching parser that must
 * read fields in exactly the order they were written. Version numbers passed to the parsers decide
 * which blocks an older save contains.
 */
using Spine;
using Spine.Unity;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Nearly every member is static, so the instance made by the constructor serves only to register
/// this class with the base type.
/// </summary>
public class cGameChangerTQ : cGameChanger
{
    public cGameChangerTQ()
    {
        // The constructor stores itself as the shared cGameChanger instance, so the last instance
        // constructed is the one the base type refers to.
        cGameChanger.mInstance = this;
    }

    #region Working / Constants

    /// <summary>
    /// Attachment name written into a slot to hide whatever it showed before. Every "none" branch
    /// for the character slots uses it, and so does the default reset.
    /// </summary>
    private const string SPINE_ATTACHMENT_BLANK = "AAA_blank";
    /// <summary>
    /// The thirteen character slots that are saved, reset to blank and copied between skeletons.
    /// appearance_SaveImportant writes each slot's name next to its data, so reordering this list
    /// does not break loading. Adding or removing entries changes the count written to new saves.
    /// The mount slots are not in this list, so they are never saved, reset or copied by those
    /// methods.
    /// </summary>
    private static string[] SPINE_ALL_SLOTS = new string[]
    {
        SPINE_SKIN_SAVEDSLOT___HAT,
        SPINE_SKIN_SAVEDSLOT___EAR_F,
        SPINE_SKIN_SAVEDSLOT___EAR_B,
        SPINE_SKIN_SAVEDSLOT___BODY,
        SPINE_SKIN_SAVEDSLOT___CAPE,
        SPINE_SKIN_SAVEDSLOT___BOW,
        SPINE_SKIN_SAVEDSLOT___ARM_F,
        SPINE_SKIN_SAVEDSLOT___ARM_B,
        SPINE_SKIN_SAVEDSLOT___LEG_F,
        SPINE_SKIN_SAVEDSLOT___LEG_B,
        SPINE_SKIN_SAVEDSLOT___BODY_ONTOP,
        SPINE_SKIN_SAVEDSLOT___BODY_ONTOP_FULLY,
        SPINE_SKIN_SAVEDSLOT___MOUTH,
    };
    /// <summary>
    /// The hat handler owns the hat, both ear slots and the mouth slot. It writes all four on every
    /// matched item, so a previous hat's ears or teeth are cleared when the hat changes.
    /// </summary>
    private const string SPINE_SKIN_SAVEDSLOT___HAT = "hat";
    private const string SPINE_SKIN_SAVEDSLOT___EAR_F = "clothEarLeft";
    private const string SPINE_SKIN_SAVEDSLOT___EAR_B = "clothEarRight";
    /// <summary>
    /// The body handler owns the nine slots from clothBody through clothBody_OnTop_Fully. Each
    /// matched body item writes all nine, so no piece from a previous outfit survives.
    /// </summary>
    private const string SPINE_SKIN_SAVEDSLOT___BODY = "clothBody";
    private const string SPINE_SKIN_SAVEDSLOT___CAPE = "clothCape";
    private const string SPINE_SKIN_SAVEDSLOT___BOW = "clothBow";
    private const string SPINE_SKIN_SAVEDSLOT___ARM_F = "clothArmFront";
    private const string SPINE_SKIN_SAVEDSLOT___ARM_B = "clothArmBack";
    private const string SPINE_SKIN_SAVEDSLOT___LEG_F = "clothLegFront";
    private const string SPINE_SKIN_SAVEDSLOT___LEG_B = "clothLegBack";
    private const string SPINE_SKIN_SAVEDSLOT___BODY_ONTOP = "clothBody_OnTop";
    private const string SPINE_SKIN_SAVEDSLOT___BODY_ONTOP_FULLY = "clothBody_OnTop_Fully";
    private const string SPINE_SKIN_SAVEDSLOT___MOUTH = "clothFace";
    /// <summary>
    /// The mount slot names are written only by the three UFO handlers below. Each mount slot is
    /// always set to a real attachment, never to the blank one.
    /// </summary>
    private const string SPINE_SKIN_MOUNT___ANTENNA = "s_UFO_Antenna";
    private const string SPINE_SKIN_MOUNT___BODY = "s_UFO_Base";
    private const string SPINE_SKIN_MOUNT___BODY_UNDER = "s_UFO_Bottom";
    private const string SPINE_SKIN_MOUNT___GLASS_1 = "s_UFO_Top_Overlay";
    private const string SPINE_SKIN_MOUNT___GLASS_2 = "s_UFO_Top";

    #endregion

    #region One Run Only Variables

    /// <summary>
    /// Reset this at the start of a run.
    /// </summary>
    public static void resetForNewGame()
    {
        // Only this single flag is cleared at the start of a run. It is also restored from the
        // save by parseFromSaveString_GameBools.
        mGameBool_CharactersShouldBeGhosts = false; // 20250420
    }
    /// <summary>
    /// The flag is static, so it keeps its value across runs until resetForNewGame or a load sets
    /// it. toSaveString_GameBools writes it as the only game bool.
    /// </summary>
    public static bool mGameBool_CharactersShouldBeGhosts = false;

    #endregion

    #region cGameChanger

    ///////////////////////////////////////////////////////////// APPEARANCE
    
    public static void appearance_SaveImportant(BinaryWriter writer, cEntity e)
    {
        // The stream layout is an int count, then for each slot its name and a presence bool. Only
        // when the bool is true do an attachment name and four floats for r, g, b, a follow. With
        // all thirteen slots present this writes thirteen entries of name, true, attachment and
        // colour.
        writer.Write(SPINE_ALL_SLOTS.Length);
        for (int i = 0; i < SPINE_ALL_SLOTS.Length; ++i)
        {
            writer.Write(SPINE_ALL_SLOTS[i]);

            // The slot may be missing or empty on this skeleton. The bool is computed from the
            // same test as the if below, so the reader knows whether an attachment name and colour
            // follow.
            Slot s = cUtil.spine_GetSlot(e.mSpineHelper, ref SPINE_ALL_SLOTS[i]);
            writer.Write(s != null && s.Attachment != null);
            if (s != null && s.Attachment != null)
            {
                writer.Write(s.Attachment.Name);
                //  COLOR?
                Color vColor = s.GetColor();
                // The colour is written as four singles in r, g, b, a order, which
                // appearance_LoadImportant reads back in the same order.
                writer.Write(vColor.r);
                writer.Write(vColor.g);
                writer.Write(vColor.b);
                writer.Write(vColor.a);
            }
        }
    }
    public static void appearance_LoadImportant(BinaryReader reader, cEntity e)
    {
        // The count and slot names come from the stream rather than from SPINE_ALL_SLOTS. A save
        // holding a different set of slots still parses, and each value goes to the slot it was
        // saved under.
        int vNum = reader.ReadInt32();
        // This single colour object is overwritten for each present slot before it is passed on.
        // It starts as opaque white but is always filled from the stream before use.
        cColor vColor = new cColor(1f, 1f, 1f, 1f);
        for (int i = 0; i < vNum; ++i)
        {
            string vSlot = reader.ReadString();
            // A slot saved as empty reads no further data and is skipped. The entity keeps
            // whatever attachment that slot already had; loading does not blank it.
            if (reader.ReadBoolean())
            {
                string vAtt = reader.ReadString();
                //  COLOR?
                vColor.mColor.r = reader.ReadSingle();
                vColor.mColor.g = reader.ReadSingle();
                vColor.mColor.b = reader.ReadSingle();
                vColor.mColor.a = reader.ReadSingle();

                cUtil.spine_ChangeAttachment(e.mSpineHelper, vSlot, vAtt, vColor);
            }
        }
    }
    /// <summary>
    /// Dispatches on the equip slot type; any type other than these five changes nothing. Only the
    /// UFO body handler uses isForPlayer2. The UFO handlers receive typeIn but do not read it.
    /// </summary>
    public static void apply_AppearanceFromItem(DBEquipSlotTQ.enumEquipSlot typeIn, cSpineHelper spine, DBItemTQ.item itemIn, bool isForPlayer2)
    {
        if (typeIn == DBEquipSlotTQ.enumEquipSlot.hat)
            apply_AppearanceFromItem_Hat(spine, itemIn);
        else if (typeIn == DBEquipSlotTQ.enumEquipSlot.body)
            apply_AppearanceFromItem_Body(spine, itemIn);
        else if (typeIn == DBEquipSlotTQ.enumEquipSlot.ufo_Antenna)
            applyUFO_AppearanceFromItem_Antenna(typeIn, spine, itemIn);
        else if (typeIn == DBEquipSlotTQ.enumEquipSlot.ufo_Body)
            applyUFO_AppearanceFromItem_Body(typeIn, spine, itemIn, isForPlayer2);
        else if (typeIn == DBEquipSlotTQ.enumEquipSlot.ufo_Glass)
            applyUFO_AppearanceFromItem_Glass(typeIn, spine, itemIn);
    }
    /// <summary>
    /// An item that matches none of the branches, including any non-hat item, leaves all four
    /// hat-group slots unchanged. Each branch sets the hat slot art plus blanks or art for ears and
    /// mouth.
    /// </summary>
    public static void apply_AppearanceFromItem_Hat(
        cSpineHelper spine,
        DBItemTQ.item itemIn)
    {
        // With no hat, all four hat-group slots are blanked, which also removes any teeth shown by
        // a vampire-style hat.
        if (itemIn == DBItemTQ.item.none)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___HAT, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___EAR_F, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___EAR_B, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___MOUTH, SPINE_ATTACHMENT_BLANK);
        }
        else if (itemIn == DBItemTQ.item.flewfie_Hat_01)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___HAT, "i_FlewifeHat_09");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___EAR_F, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___EAR_B, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___MOUTH, SPINE_ATTACHMENT_BLANK);
        }
        else if (itemIn == DBItemTQ.item.flewfie_Hat_02)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___HAT, "i_FlewifeHat_01");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___EAR_F, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___EAR_B, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___MOUTH, SPINE_ATTACHMENT_BLANK);
        }
        else if (itemIn == DBItemTQ.item.flewfie_Hat_03)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___HAT, "i_FlewifeHat_12");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___EAR_F, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___EAR_B, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___MOUTH, SPINE_ATTACHMENT_BLANK);
        }
        else if (itemIn == DBItemTQ.item.flewfie_Hat_04)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___HAT, "i_FlewifeHat_02");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___EAR_F, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___EAR_B, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___MOUTH, SPINE_ATTACHMENT_BLANK);
        }
        else if (itemIn == DBItemTQ.item.flewfie_Hat_05)
        {
            // flewfie_Hat_05 is the one hat that draws in the front ear slot and leaves the hat
            // slot blank. Code that reads the hat slot to find the current hat will see blank for
            // this item.
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___HAT, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___EAR_F, "i_FlewifeHat_03");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___EAR_B, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___MOUTH, SPINE_ATTACHMENT_BLANK);
        }
        else if (itemIn == DBItemTQ.item.flewfie_Hat_06)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___HAT, "i_FlewifeHat_14");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___EAR_F, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___EAR_B, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___MOUTH, SPINE_ATTACHMENT_BLANK);
        }
        else if (itemIn == DBItemTQ.item.flewfie_Hat_07)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___HAT, "i_FlewifeHat_05");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___EAR_F, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___EAR_B, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___MOUTH, SPINE_ATTACHMENT_BLANK);
        }
        else if (itemIn == DBItemTQ.item.flewfie_Hat_08)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___HAT, "i_FlewifeHat_15");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___EAR_F, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___EAR_B, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___MOUTH, SPINE_ATTACHMENT_BLANK);
        }
        else if (itemIn == DBItemTQ.item.flewfie_Hat_09)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___HAT, "i_FlewifeHat_04");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___EAR_F, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___EAR_B, SPINE_ATTACHMENT_BLANK);
            // flewfie_Hat_09 and flewfie_Hat_12 also put teeth on the mouth slot. Switching to any
            // other hat, or to none, blanks the mouth again.
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___MOUTH, "clothFlewfie_Vamp_Teeth");
        }
        else if (itemIn == DBItemTQ.item.flewfie_Hat_10)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___HAT, "i_FlewifeHat_06");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___EAR_F, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___EAR_B, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___MOUTH, SPINE_ATTACHMENT_BLANK);
        }
        else if (itemIn == DBItemTQ.item.flewfie_Hat_11)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___HAT, "i_FlewifeHat_13");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___EAR_F, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___EAR_B, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___MOUTH, SPINE_ATTACHMENT_BLANK);
        }
        else if (itemIn == DBItemTQ.item.flewfie_Hat_12)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___HAT, "i_FlewifeHat_10");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___EAR_F, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___EAR_B, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___MOUTH, "clothFlewfie_Vamp_Teeth");
        }
        else if (itemIn == DBItemTQ.item.flewfie_Hat_13)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___HAT, "i_FlewifeHat_11");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___EAR_F, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___EAR_B, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___MOUTH, SPINE_ATTACHMENT_BLANK);
        }
        else if (itemIn == DBItemTQ.item.flewfie_Hat_14)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___HAT, "i_FlewifeHat_08");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___EAR_F, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___EAR_B, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___MOUTH, SPINE_ATTACHMENT_BLANK);
        }
        else if (itemIn == DBItemTQ.item.flewfie_Hat_15)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___HAT, "i_FlewifeHat_07");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___EAR_F, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___EAR_B, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___MOUTH, SPINE_ATTACHMENT_BLANK);
        }
    }
    /// <summary>
    /// Body items not listed here leave all nine body-group slots as they were. Each listed item
    /// writes every slot, using blank where the outfit has no piece.
    /// </summary>
    public static void apply_AppearanceFromItem_Body(
        cSpineHelper spine,
        DBItemTQ.item itemIn)
    {
        if (itemIn == DBItemTQ.item.none)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BODY, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___CAPE, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BOW, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___ARM_F, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___ARM_B, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___LEG_F, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___LEG_B, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BODY_ONTOP, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BODY_ONTOP_FULLY, SPINE_ATTACHMENT_BLANK);
        }
        else if (itemIn == DBItemTQ.item.flewfie_Body_01)
        {
            // flewfie_Body_01 shows only a piece in the bow slot; the torso, limbs and overlays
            // are all blanked.
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BODY, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___CAPE, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BOW, "clothFlewfie_Avian_Bandana");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___ARM_F, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___ARM_B, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___LEG_F, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___LEG_B, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BODY_ONTOP, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BODY_ONTOP_FULLY, SPINE_ATTACHMENT_BLANK);
        }
        else if (itemIn == DBItemTQ.item.flewfie_Body_02)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BODY, "clothFlewfie_CosmicGrove_Body");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___CAPE, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BOW, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___ARM_F, "clothFlewfie_CosmicGrove_Arm_Front");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___ARM_B, "clothFlewfie_CosmicGrove_Arm_Back");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___LEG_F, "clothFlewfie_CosmicGrove_Leg_Front");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___LEG_B, "clothFlewfie_CosmicGrove_Leg_Back");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BODY_ONTOP, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BODY_ONTOP_FULLY, SPINE_ATTACHMENT_BLANK);
        }
        else if (itemIn == DBItemTQ.item.flewfie_Body_03)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BODY, "clothFlewfie_BearSuit_Torso");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___CAPE, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BOW, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___ARM_F, "clothFlewfie_BearSuit_Arm_Front");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___ARM_B, "clothFlewfie_BearSuit_Arm_Back");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___LEG_F, "clothFlewfie_BearSuit_Leg_Front");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___LEG_B, "clothFlewfie_BearSuit_Leg_Back");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BODY_ONTOP, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BODY_ONTOP_FULLY, SPINE_ATTACHMENT_BLANK);
        }
        else if (itemIn == DBItemTQ.item.flewfie_Body_04)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BODY, "clothFlewfie_CandyFluff_Body");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___CAPE, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BOW, "clothFlewfie_CandyFluff_Collar");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___ARM_F, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___ARM_B, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___LEG_F, "clothFlewfie_CandyFluff_Leg_Front");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___LEG_B, "clothFlewfie_CandyFluff_Leg_Back");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BODY_ONTOP, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BODY_ONTOP_FULLY, SPINE_ATTACHMENT_BLANK);
        }
        else if (itemIn == DBItemTQ.item.flewfie_Body_05)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BODY, "clothFlewfie_Candyverse_Body");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___CAPE, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BOW, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___ARM_F, "clothFlewfie_Candyverse_Arm_Front");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___ARM_B, "clothFlewfie_Candyverse_Arm_Back");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___LEG_F, "clothFlewfie_Candyverse_Leg_Front");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___LEG_B, "clothFlewfie_Candyverse_Leg_Back");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BODY_ONTOP, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BODY_ONTOP_FULLY, SPINE_ATTACHMENT_BLANK);
        }
        else if (itemIn == DBItemTQ.item.flewfie_Body_06)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BODY, "clothFlewfie_VanillaSuit_Torso");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___CAPE, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BOW, "clothFlewfie_VanillaSuit_Collar");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___ARM_F, "clothFlewfie_VanillaSuit_Arm_Front");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___ARM_B, "clothFlewfie_VanillaSuit_Arm_Back");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___LEG_F, "clothFlewfie_VanillaSuit_Leg_Front");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___LEG_B, "clothFlewfie_VanillaSuit_Leg_Back");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BODY_ONTOP, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BODY_ONTOP_FULLY, SPINE_ATTACHMENT_BLANK);
        }
        else if (itemIn == DBItemTQ.item.flewfie_Body_07)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BODY, "clothFlewfie_Skeleton_Body");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___CAPE, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BOW, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___ARM_F, "clothFlewfie_Skeleton_Arm_Front");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___ARM_B, "clothFlewfie_Skeleton_Arm_Back");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___LEG_F, "clothFlewfie_Skeleton_Leg_Front");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___LEG_B, "clothFlewfie_Skeleton_Leg_Back");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BODY_ONTOP, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BODY_ONTOP_FULLY, SPINE_ATTACHMENT_BLANK);
        }
        else if (itemIn == DBItemTQ.item.flewfie_Body_08)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BODY, "clothFlewfie_PatchworkSuit_Torso");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___CAPE, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BOW, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___ARM_F, "clothFlewfie_PatchworkSuit_Arm_Front");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___ARM_B, "clothFlewfie_PatchworkSuit_Arm_Back");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___LEG_F, "clothFlewfie_PatchworkSuit_Leg_Front");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___LEG_B, "clothFlewfie_PatchworkSuit_Leg_Back");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BODY_ONTOP, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BODY_ONTOP_FULLY, SPINE_ATTACHMENT_BLANK);
        }
        else if (itemIn == DBItemTQ.item.flewfie_Body_09)
        {
            // flewfie_Body_09 uses the cape slot and only one arm and one leg slot. The back arm
            // and front leg slots are blanked.
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BODY, "brilalorCloths_Devi_heart");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___CAPE, "brilalorCloths_Devi_cape");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BOW, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___ARM_F, "brilalorCloths_Devi_bamndagearm");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___ARM_B, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___LEG_F, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___LEG_B, "brilalorCloths_Devi_bandgeleg");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BODY_ONTOP, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BODY_ONTOP_FULLY, SPINE_ATTACHMENT_BLANK);
        }
        else if (itemIn == DBItemTQ.item.flewfie_Body_10)
        {
            // flewfie_Body_10 splits its torso into a back piece in clothBody and a front piece in
            // clothBody_OnTop, so the two layers sandwich whatever lies between those slots.
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BODY, "clothFlewfie_SteamPunk_Body_Back");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___CAPE, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BOW, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___ARM_F, "clothFlewfie_SteamPunk_Arm_Front");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___ARM_B, "clothFlewfie_SteamPunk_Arm_Back");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___LEG_F, "clothFlewfie_SteamPunk_Leg_Front");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___LEG_B, "clothFlewfie_SteamPunk_Leg_Back");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BODY_ONTOP, "clothFlewfie_SteamPunk_Body_Front");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BODY_ONTOP_FULLY, SPINE_ATTACHMENT_BLANK);
        }
        else if (itemIn == DBItemTQ.item.flewfie_Body_11)
        {
            // flewfie_Body_11 puts its torso only in the on-top slot and blanks the base body and
            // legs, leaving just the arms and the overlay.
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BODY, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___CAPE, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BOW, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___ARM_F, "clothFlewfie_ScienceRobe_Arm_Front");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___ARM_B, "clothFlewfie_ScienceRobe_Arm_Back");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___LEG_F, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___LEG_B, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BODY_ONTOP, "clothFlewfie_ScienceRobe_Torso");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BODY_ONTOP_FULLY, SPINE_ATTACHMENT_BLANK);
        }
        else if (itemIn == DBItemTQ.item.flewfie_Body_12)
        {
            // flewfie_Body_12 is the only body that uses the fully-on-top slot, placing its cape
            // there.
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BODY, "clothFlewfie_Vamp_Torso");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___CAPE, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BOW, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___ARM_F, "clothFlewfie_Vamp_Arm_Front");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___ARM_B, "clothFlewfie_Vamp_Arm_Back");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___LEG_F, "clothFlewfie_Vamp_Leg_Front");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___LEG_B, "clothFlewfie_Vamp_Leg_Back");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BODY_ONTOP, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BODY_ONTOP_FULLY, "clothFlewfie_Vamp_Cape");
        }
        else if (itemIn == DBItemTQ.item.flewfie_Body_13)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BODY, "clothFlewfie_BunnySuit_Torso");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___CAPE, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BOW, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___ARM_F, "clothFlewfie_BunnySuit_Arm_Front");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___ARM_B, "clothFlewfie_BunnySuit_Arm_Back");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___LEG_F, "clothFlewfie_BunnySuit_Leg_Front");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___LEG_B, "clothFlewfie_BunnySuit_Leg_Back");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BODY_ONTOP, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BODY_ONTOP_FULLY, SPINE_ATTACHMENT_BLANK);
        }
        else if (itemIn == DBItemTQ.item.flewfie_Body_14)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BODY, "clothFlewfie_OpalSuit_Torso");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___CAPE, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BOW, "clothFlewfie_OpalSuit_Collar");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___ARM_F, "clothFlewfie_OpalSuit_Arm_Front");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___ARM_B, "clothFlewfie_OpalSuit_Arm_Back");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___LEG_F, "clothFlewfie_OpalSuit_Leg_Front");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___LEG_B, "clothFlewfie_OpalSuit_Leg_Back");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BODY_ONTOP, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BODY_ONTOP_FULLY, SPINE_ATTACHMENT_BLANK);
        }
        else if (itemIn == DBItemTQ.item.flewfie_Body_15)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BODY, "clothFlewfie_SpaceSuit_Body");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___CAPE, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BOW, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___ARM_F, "clothFlewfie_SpaceSuit_Arm_Front");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___ARM_B, "clothFlewfie_SpaceSuit_Arm_Back");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___LEG_F, "clothFlewfie_SpaceSuit_Leg_Front");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___LEG_B, "clothFlewfie_SpaceSuit_Leg_Back");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BODY_ONTOP, SPINE_ATTACHMENT_BLANK);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_SAVEDSLOT___BODY_ONTOP_FULLY, SPINE_ATTACHMENT_BLANK);
        }
    }
    /// <summary>
    /// Blanks every character slot in SPINE_ALL_SLOTS, including the mouth slot owned by the hat
    /// handler. Mount slots are not touched.
    /// </summary>
    public static void apply_AppearanceToDefault(
        cSpineHelper spine)
    {
        for (int i = 0; i < SPINE_ALL_SLOTS.Length; ++i)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_ALL_SLOTS[i], SPINE_ATTACHMENT_BLANK);
        }
    }
    /// <summary>
    /// Returns without effect if either helper is null. Otherwise each character slot is copied
    /// from one skeleton to the other by name, passing null as the last argument. Mount slots are
    /// not copied.
    /// </summary>
    public static void apply_AppearanceCopyFrom(
        cSpineHelper spineFrom, 
        cSpineHelper spineTo)
    {
        if (spineFrom == null || spineTo == null)
            return;

        for (int i = 0; i < SPINE_ALL_SLOTS.Length; ++i)
        {
            cUtil.spine_CopyAttachment(spineFrom.mSkeleton, spineTo.mSkeleton, SPINE_ALL_SLOTS[i], null);
        }
    }
    /// <summary>
    /// Slot index i is cast straight to enumEquipSlot, so equip slot order must match that enum. An
    /// empty slot passes 0, which the item handlers treat as item.none.
    /// </summary>
    public static void applyUFO_AppearanceFromEnterStage(
        cMoreIndepthData modIn,
        cSpineHelper spine,
        bool isForPlayer2)
    {
        // Only equip slots whose index matches the hat, body or one of the three UFO enum values
        // change the skeleton, because apply_AppearanceFromItem ignores every other type.
        cUtil.log("Skinning mount 4");
        {
            cItem vItem;
            // One call is made per equip slot, so every handled slot is rewritten even when empty,
            // and an empty UFO slot shows its default art.
            for (int i = 0; i < modIn.mEquipSlot.Length; ++i)
            {
                vItem = modIn.mEquipSlot[i].mItem;
                cUtil.log("Skinning mount 5 - item#" + i.ToString() + " = " + (vItem != null).ToString());
                apply_AppearanceFromItem((DBEquipSlotTQ.enumEquipSlot)i, spine, vItem != null ? vItem.mItemData.mItemNewData.m_Enum : 0, isForPlayer2);
            }
        }
    }
    /// <summary>
    /// Unlike the character handlers, "none" maps to a real default antenna attachment, not the
    /// blank one. Each item sets exactly one attachment, and items not listed leave the slot
    /// unchanged.
    /// </summary>
    public static void applyUFO_AppearanceFromItem_Antenna(
        DBEquipSlotTQ.enumEquipSlot typeIn,
        cSpineHelper spine,
        DBItemTQ.item itemIn)
    {
        if (itemIn == DBItemTQ.item.none)
        {
            //  I actually have a skin for no item!
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___ANTENNA, "s_Hat_UFO_00");
        }
        else if (itemIn == DBItemTQ.item.ufo_Antenna_01)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___ANTENNA, "s_Hat_UFO_09");
        }
        else if (itemIn == DBItemTQ.item.ufo_Antenna_02)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___ANTENNA, "s_Hat_UFO_07");
        }
        else if (itemIn == DBItemTQ.item.ufo_Antenna_03)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___ANTENNA, "s_Hat_UFO_06");
        }
        else if (itemIn == DBItemTQ.item.ufo_Antenna_04)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___ANTENNA, "s_Hat_UFO_24");
        }
        else if (itemIn == DBItemTQ.item.ufo_Antenna_05)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___ANTENNA, "s_Hat_UFO_25");
        }
        else if (itemIn == DBItemTQ.item.ufo_Antenna_06)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___ANTENNA, "s_Hat_UFO_15");
        }
        else if (itemIn == DBItemTQ.item.ufo_Antenna_07)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___ANTENNA, "s_Hat_UFO_04");
        }
        else if (itemIn == DBItemTQ.item.ufo_Antenna_08)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___ANTENNA, "s_Hat_UFO_13");
        }
        else if (itemIn == DBItemTQ.item.ufo_Antenna_09)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___ANTENNA, "s_Hat_UFO_14");
        }
        else if (itemIn == DBItemTQ.item.ufo_Antenna_10)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___ANTENNA, "s_Hat_UFO_16");
        }
        else if (itemIn == DBItemTQ.item.ufo_Antenna_11)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___ANTENNA, "s_Hat_UFO_12");
        }
        else if (itemIn == DBItemTQ.item.ufo_Antenna_12)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___ANTENNA, "s_Hat_UFO_17");
        }
        else if (itemIn == DBItemTQ.item.ufo_Antenna_13)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___ANTENNA, "s_Hat_UFO_19");
        }
        else if (itemIn == DBItemTQ.item.ufo_Antenna_14)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___ANTENNA, "s_Hat_UFO_22");
        }
        else if (itemIn == DBItemTQ.item.ufo_Antenna_15)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___ANTENNA, "s_Hat_UFO_05");
        }
        else if (itemIn == DBItemTQ.item.ufo_Antenna_16)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___ANTENNA, "uzzuUFO_Hat_00");
        }
        else if (itemIn == DBItemTQ.item.ufo_Antenna_17)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___ANTENNA, "uzzuUFO_Hat_01");
        }
    }

    public static void applyUFO_AppearanceFromItem_Body(
           DBEquipSlotTQ.enumEquipSlot typeIn,
           cSpineHelper spine,
           DBItemTQ.item itemIn,
           bool isForPlayer2)
    {
        // The second player gets a separate base attachment by appending "_P2" to the base name
        // only; the bottom attachment is shared. For example, ufo_Body_01 for player 2 sets
        // "s_UFO_Base_09_P2" and "s_UFO_Bottom_09".
        string vPlus2 = "";
        if (isForPlayer2)
            vPlus2 = "_P2";
        // "none" has its own default base and bottom. Items not listed leave both mount body slots
        // unchanged.
        if (itemIn == DBItemTQ.item.none)
        {
            //  I actually have a skin for no item!
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___BODY, "s_UFO_Base_00" + vPlus2);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___BODY_UNDER, "s_UFO_Bottom_00");
        }
        else if (itemIn == DBItemTQ.item.ufo_Body_01)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___BODY, "s_UFO_Base_09" + vPlus2);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___BODY_UNDER, "s_UFO_Bottom_09");
        }
        else if (itemIn == DBItemTQ.item.ufo_Body_02)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___BODY, "s_UFO_Base_01" + vPlus2);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___BODY_UNDER, "s_UFO_Bottom_01");
        }
        else if (itemIn == DBItemTQ.item.ufo_Body_03)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___BODY, "s_UFO_Base_03" + vPlus2);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___BODY_UNDER, "s_UFO_Bottom_03");
        }
        else if (itemIn == DBItemTQ.item.ufo_Body_04)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___BODY, "s_UFO_Base_24" + vPlus2);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___BODY_UNDER, "s_UFO_Bottom_24");
        }
        else if (itemIn == DBItemTQ.item.ufo_Body_05)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___BODY, "s_UFO_Base_25" + vPlus2);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___BODY_UNDER, "s_UFO_Bottom_25");
        }
        else if (itemIn == DBItemTQ.item.ufo_Body_06)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___BODY, "s_UFO_Base_15" + vPlus2);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___BODY_UNDER, "s_UFO_Bottom_15");
        }
        else if (itemIn == DBItemTQ.item.ufo_Body_07)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___BODY, "s_UFO_Base_04" + vPlus2);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___BODY_UNDER, "s_UFO_Bottom_04");
        }
        else if (itemIn == DBItemTQ.item.ufo_Body_08)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___BODY, "s_UFO_Base_13" + vPlus2);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___BODY_UNDER, "s_UFO_Bottom_13");
        }
        else if (itemIn == DBItemTQ.item.ufo_Body_09)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___BODY, "s_UFO_Base_14" + vPlus2);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___BODY_UNDER, "s_UFO_Bottom_14");
        }
        else if (itemIn == DBItemTQ.item.ufo_Body_10)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___BODY, "s_UFO_Base_16" + vPlus2);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___BODY_UNDER, "s_UFO_Bottom_16");
        }
        else if (itemIn == DBItemTQ.item.ufo_Body_11)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___BODY, "s_UFO_Base_11" + vPlus2);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___BODY_UNDER, "s_UFO_Bottom_11");
        }
        else if (itemIn == DBItemTQ.item.ufo_Body_12)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___BODY, "s_UFO_Base_17" + vPlus2);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___BODY_UNDER, "s_UFO_Bottom_17");
        }
        else if (itemIn == DBItemTQ.item.ufo_Body_13)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___BODY, "s_UFO_Base_19" + vPlus2);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___BODY_UNDER, "s_UFO_Bottom_19");
        }
        else if (itemIn == DBItemTQ.item.ufo_Body_14)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___BODY, "s_UFO_Base_22" + vPlus2);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___BODY_UNDER, "s_UFO_Bottom_22");
        }
        else if (itemIn == DBItemTQ.item.ufo_Body_15)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___BODY, "s_UFO_Base_05" + vPlus2);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___BODY_UNDER, "s_UFO_Bottom_05");
        }
        else if (itemIn == DBItemTQ.item.ufo_Body_16)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___BODY, "uzzuUFO_Base_00" + vPlus2);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___BODY_UNDER, "uzzuUFO_Bottom_00");
        }
        else if (itemIn == DBItemTQ.item.ufo_Body_17)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___BODY, "uzzuUFO_Base_01" + vPlus2);
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___BODY_UNDER, "uzzuUFO_Bottom_01");
        }
    }
    /// <summary>
    /// Each glass item sets the overlay slot and then the top slot. The top call passes null and
    /// false as extra arguments, unlike the overlay call. Items not listed change neither slot.
    /// </summary>
    public static void applyUFO_AppearanceFromItem_Glass(
        DBEquipSlotTQ.enumEquipSlot typeIn,
        cSpineHelper spine,
        DBItemTQ.item itemIn)
    {
        // "none" maps to default glass art rather than the blank attachment.
        if (itemIn == DBItemTQ.item.none)
        {
            //  I actually have a skin for no item!
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___GLASS_1, "s_UFO_Top_Overlay_00");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___GLASS_2, "s_UFO_Top_00", null, false);
        }
        else if (itemIn == DBItemTQ.item.ufo_Glass_01)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___GLASS_1, "s_UFO_Top_Overlay_01");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___GLASS_2, "s_UFO_Top_01", null, false);
        }
        else if (itemIn == DBItemTQ.item.ufo_Glass_02)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___GLASS_1, "s_UFO_Top_Overlay_06");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___GLASS_2, "s_UFO_Top_06", null, false);
        }
        else if (itemIn == DBItemTQ.item.ufo_Glass_03)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___GLASS_1, "s_UFO_Top_Overlay_03");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___GLASS_2, "s_UFO_Top_03", null, false);
        }
        else if (itemIn == DBItemTQ.item.ufo_Glass_04)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___GLASS_1, "s_UFO_Top_Overlay_24");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___GLASS_2, "s_UFO_Top_24", null, false);
        }
        else if (itemIn == DBItemTQ.item.ufo_Glass_05)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___GLASS_1, "s_UFO_Top_Overlay_25");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___GLASS_2, "s_UFO_Top_25", null, false);
        }
        else if (itemIn == DBItemTQ.item.ufo_Glass_06)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___GLASS_1, "s_UFO_Top_Overlay_15");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___GLASS_2, "s_UFO_Top_15", null, false);
        }
        else if (itemIn == DBItemTQ.item.ufo_Glass_07)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___GLASS_1, "s_UFO_Top_Overlay_04");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___GLASS_2, "s_UFO_Top_04", null, false);
        }
        else if (itemIn == DBItemTQ.item.ufo_Glass_08)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___GLASS_1, "s_UFO_Top_Overlay_13");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___GLASS_2, "s_UFO_Top_13", null, false);
        }
        else if (itemIn == DBItemTQ.item.ufo_Glass_09)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___GLASS_1, "s_UFO_Top_Overlay_14");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___GLASS_2, "s_UFO_Top_14", null, false);
        }
        else if (itemIn == DBItemTQ.item.ufo_Glass_10)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___GLASS_1, "s_UFO_Top_Overlay_16");
            // The pairs are written out per item, not derived from one another. ufo_Glass_10 pairs
            // overlay 16 with top 11, and ufo_Glass_11, ufo_Glass_14 and ufo_Glass_15 likewise use
            // different numbers for overlay and top.
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___GLASS_2, "s_UFO_Top_11", null, false);
        }
        else if (itemIn == DBItemTQ.item.ufo_Glass_11)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___GLASS_1, "s_UFO_Top_Overlay_11");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___GLASS_2, "s_UFO_Top_16", null, false);
        }
        else if (itemIn == DBItemTQ.item.ufo_Glass_12)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___GLASS_1, "s_UFO_Top_Overlay_17");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___GLASS_2, "s_UFO_Top_17", null, false);
        }
        else if (itemIn == DBItemTQ.item.ufo_Glass_13)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___GLASS_1, "s_UFO_Top_Overlay_19");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___GLASS_2, "s_UFO_Top_19", null, false);
        }
        else if (itemIn == DBItemTQ.item.ufo_Glass_14)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___GLASS_1, "s_UFO_Top_Overlay_22");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___GLASS_2, "s_UFO_Top_05", null, false);
        }
        else if (itemIn == DBItemTQ.item.ufo_Glass_15)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___GLASS_1, "s_UFO_Top_Overlay_05");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___GLASS_2, "s_UFO_Top_22", null, false);
        }
        else if (itemIn == DBItemTQ.item.ufo_Glass_16)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___GLASS_1, "uzzuUFO_TopOverlay_00");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___GLASS_2, "uzzuUFO_Top_00", null, false);
        }
        else if (itemIn == DBItemTQ.item.ufo_Glass_17)
        {
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___GLASS_1, "uzzuUFO_TopOverlay_01");
            cUtil.spine_ChangeAttachment(spine, SPINE_SKIN_MOUNT___GLASS_2, "uzzuUFO_Top_01", null, false);
        }
    }
    /// <summary>
    /// Syncs a menu preview skeleton using the UI variants of the skin calls. The creation module
    /// takes precedence when given. Otherwise a loaded entity with player data is used, and with
    /// neither nothing happens.
    /// </summary>
    public static void mainMenu_SyncSpineToEntity(
        cSpineHelper spineHelperIn,
        cGUIModule_PlayerCreation playerCreationModuleIn_CanBeNull = null,
        cEntity loadedEntityIn = null)
    {
        if (spineHelperIn == null)
            return;

        //  Default Entity!
        if (playerCreationModuleIn_CanBeNull != null)
        {
            // Each slot's empty-equipment skin is applied first to give a clean base, and the
            // appearance data then overwrites it. DBItem.mSpineManualSkin_EmptyEquip is indexed by
            // equip slot here, so it needs an entry for every equip slot.
            for (int i = 0, l = DBEquipSlot.mData.Length; i < l; ++i)
            {
                if (DBItem.mSpineManualSkin_EmptyEquip[i] != null)
                    DBItem.mSpineManualSkin_EmptyEquip[i].applyManualSkin_UI(spineHelperIn, null);
            }
            // Appearance entries are applied in array order, so a later entry that touches the
            // same slots wins.
            if (playerCreationModuleIn_CanBeNull.m_AppearanceData != null)
            {
                for (int i = 0; i < playerCreationModuleIn_CanBeNull.m_AppearanceData.Length; ++i)
                {
                    playerCreationModuleIn_CanBeNull.m_AppearanceData[i].SyncAppearance(spineHelperIn);
                }
            }
        }
        //  Loaded Entity!
        else if (loadedEntityIn != null && loadedEntityIn.mPlayerData != null)
        {
            for (int i = 0, l = DBEquipSlot.mData.Length; i < l; ++i)
            {
                if (DBItem.mSpineManualSkin_EmptyEquip[i] != null)
                    DBItem.mSpineManualSkin_EmptyEquip[i].applyManualSkin_UI(spineHelperIn, null);
            }

            //  SkinColor
            int skinColorIndex = Mathf.Clamp(loadedEntityIn.mPlayerData.mSkinColorIndex, 0, cColor.mColor_SkinColor_Array.Length - 1);
            // The skin colour index is clamped to the range of the skin colour array before
            // lookup; for example, a stored index of -1 becomes 0. Hair is shown next, before
            // equipment, so a hair-hiding item applied below can still hide it.
            DBEntityTQ.mPlayerSkinColors[skinColorIndex].applyManualSkin_ColorOnly_UI(spineHelperIn);

            //  Hair
            equip_Special_Player_ShowHair(true, spineHelperIn, loadedEntityIn.mPlayerData.mHairType, loadedEntityIn.mPlayerData.mHairColorIndex);

            //  Equip!
            for (int i = 0; i < loadedEntityIn.mPlayerData.mEquipSlot.Length; ++i)
            {
                // Only slots that have an empty-equipment skin are synced. Each such slot gets the
                // equipped item's skin, or the empty skin when nothing is equipped.
                if (DBItem.mSpineManualSkin_EmptyEquip[i] != null)
                {
                    if (loadedEntityIn.mPlayerData.mEquipSlot[i].mItem != null)
                    {
                        cSpineHelper_ManualSkin vSkin = equip_ResolveSpineSkin(i, loadedEntityIn.mPlayerData.mEquipSlot[i].mItem);
                        vSkin.applyManualSkin_UI(spineHelperIn, null);
                        // Hair was already shown above, so a show-hair item needs no action here.
                        // A remove-hair item makes the hair invisible after it was drawn, which is
                        // why hair must be applied before this loop.
                        if (vSkin.mSPECIAL_SHOW_HAIR_FROM_PLAYER) { } //  system handles this automatically
                        else if (vSkin.mSPECIAL_REMOVE_HAIR_FROM_PLAYER)
                        {
                            equip_Special_Player_RemoveHair(true, spineHelperIn);
                        }
                    }
                    else
                    {
                        DBItem.mSpineManualSkin_EmptyEquip[i].applyManualSkin_UI(spineHelperIn, null);
                    }
                }
            }
        }
    }

    ///////////////////////////////////////////////////////////// GAME BOOLS

    public static void toSaveString_GameBools(BinaryWriter writer)
    {
        // The game-bools block is a single bool, and parseFromSaveString_GameBools reads exactly
        // one.
        writer.Write(mGameBool_CharactersShouldBeGhosts);
    }

    public static bool parseFromSaveString_GameBools(BinaryReader reader)
    {
        // If the stream ends or fails, the method returns false and the flag keeps its previous
        // value.
        try
        {
            mGameBool_CharactersShouldBeGhosts = reader.ReadBoolean();
        }
        catch
        {
            return false;
        }
        return true;
    }

    ///////////////////////////////////////////////////////////// CAPTURE JOURNAL AND OTHERS

    public static void toSaveString_Journals(BinaryWriter writer)
    {
        //  Hunted Entities
        writer.Write(DBEntity.mTotal);
        // The journal block holds four sections in fixed order: hunted entities, found items,
        // fishing areas and fish records. Each section starts with its count.
        // parseFromSaveString_Journals reads them back in the same order.
        for (int i = 0; i < DBEntity.mTotal; ++i)
        {
            writer.Write(DBEntity.mData[i].mHuntingJournal_HasBeenCaptured);
            writer.Write(DBEntity.mData[i].mHuntingJournal_NumberKilled);
            // A per-entity bool marks whether a drop list follows, then its length and one found
            // flag per drop. Entities without drop data write only the false marker.
            writer.Write(DBEntity.mData[i].mDropData != null);
            if (DBEntity.mData[i].mDropData != null)
            {
                writer.Write(DBEntity.mData[i].mDropData.Length);
                for (int j = 0; j < DBEntity.mData[i].mDropData.Length; ++j)
                {
                    writer.Write(DBEntity.mData[i].mDropData[j].mHuntingJournal_HasBeenFound);
                }
            }
        }

        //  Items
        writer.Write(DBItem.mTotal);
        // One found-flag per item, in database order, so a flag lines up with its item by index.
        for (int i = 0; i < DBItem.mTotal; ++i)
        {
            writer.Write(DBItem.mData[i].mCurrentGame_HasFoundOne);
        }

        //  Fishing - Area
        writer.Write(DBFishingArea.mTotal);
        // One flag per fishing area, recording whether any fish has been caught there.
        for (int i = 0; i < DBFishingArea.mTotal; ++i)
        {
            writer.Write(DBFishingArea.mData[i].mHasCaughtFishHere);
        }

        //  Fishing - Total Fishes
        writer.Write(cFishingGameManager.mFishingJournal_TotalFish_ItemDataArray_Total);
        // Each fish record writes three values in fixed order: a huge-catch bool, the largest size
        // as a float and the catch count as an int.
        for (int i = 0; i < cFishingGameManager.mFishingJournal_TotalFish_ItemDataArray_Total; ++i)
        {
            writer.Write(cFishingGameManager.mFishingJournal_TotalFish_ItemDataArray[i].mFishingData.mHasCaughtHugeOne);
            writer.Write(cFishingGameManager.mFishingJournal_TotalFish_ItemDataArray[i].mFishingData.mLargestFoundCM);
            writer.Write(cFishingGameManager.mFishingJournal_TotalFish_ItemDataArray[i].mFishingData.mNumberCaught);
        }
    }

    /// <summary>
    /// vNumIn is the save's version number. Entity, item and fishing values are assigned by stream
    /// index, so index i in the save fills index i in the live tables.
    /// </summary>
    public static bool parseFromSaveString_Journals(BinaryReader reader, int vNumIn)
    {
        int vNum = 0;

        //  Hunted Entities
        vNum = reader.ReadInt32();
        for (int i = 0; i < vNum; ++i)
        {
            DBEntity.mData[i].mHuntingJournal_HasBeenCaptured = reader.ReadBoolean();
            DBEntity.mData[i].mHuntingJournal_NumberKilled = reader.ReadInt32();
            // Saves below version 13 have no drop block per entity. A version 12 save reads only
            // the captured flag and kill count before moving on to the next entity.
            if (vNumIn >= 13)//2025.4.10 - for improved internal version save compatibility
            {
                if (reader.ReadBoolean())
                {
                    int vDropNum = reader.ReadInt32();
                    // Every saved drop flag is read even when the current entity has fewer drops,
                    // so the stream stays aligned. For example, 4 saved flags and 3 drops assigns
                    // three flags and discards the fourth.
                    if (DBEntity.mData[i].mDropData != null)
                    {
                        for (int j = 0; j < vDropNum; ++j)
                        {
                            if (j < DBEntity.mData[i].mDropData.Length)
                                DBEntity.mData[i].mDropData[j].mHuntingJournal_HasBeenFound = reader.ReadBoolean();
                            else
                                reader.ReadBoolean();
                        }
                    }
                    else
                    {
                        // When the entity has no drop list now, the saved flags are still read and
                        // thrown away to keep later sections in place.
                        for (int j = 0; j < vDropNum; ++j)
                        {
                            reader.ReadBoolean();
                        }
                    }
                }
            }
        }

        //  Items
        vNum = reader.ReadInt32();
        for (int i = 0; i < vNum; ++i)
        {
            // Item flags beyond the current item total are read and discarded, so a save made with
            // more items still loads.
            if (i < DBItem.mTotal)
                DBItem.mData[i].mCurrentGame_HasFoundOne = reader.ReadBoolean();
            else
                reader.ReadBoolean();
        }

        //  Fishing - Area
        vNum = reader.ReadInt32();
        for (int i = 0; i < vNum; ++i)
        {
            DBFishingArea.mData[i].mHasCaughtFishHere = reader.ReadBoolean();
        }

        //  Fishing - Total Fishes
        vNum = reader.ReadInt32();
        for (int i = 0; i < vNum; ++i)
        {
            cFishingGameManager.mFishingJournal_TotalFish_ItemDataArray[i].mFishingData.mHasCaughtHugeOne = reader.ReadBoolean();
            cFishingGameManager.mFishingJournal_TotalFish_ItemDataArray[i].mFishingData.mLargestFoundCM = reader.ReadSingle();
            cFishingGameManager.mFishingJournal_TotalFish_ItemDataArray[i].mFishingData.mNumberCaught = reader.ReadInt32();
        }

        // Always reports success. No exception is caught in this method, so a read failure
        // propagates to the caller.
        return true;
    }

    /// <summary>
    /// Writes the active party as a count plus records, then the storage as a count plus records,
    /// using the same record format for both.
    /// </summary>
    public static void toSaveString_Creatures(cPlayerData p, BinaryWriter writer)
    {
        //List :D
        writer.Write(p.mCreatureParty_EntityList_Total);
        for (int i = 0; i < p.mCreatureParty_EntityList_Total; ++i)
        {
            // The live entity's HP is copied into its party data just before writing, so the save
            // holds current HP rather than the last stored value. Storage entries have no live
            // entity and are written as they are.
            p.mCreatureParty_EntityList[i].mCreaturePartyData.mStatHP_Stored = p.mCreatureParty_EntityList[i].mStatHP_;
            toSaveString_Creatures_C(p.mCreatureParty_EntityList[i].mCreaturePartyData, writer);
        }

        writer.Write(p.mCreatureParty_Storage_Total);
        for (int i = 0; i < p.mCreatureParty_Storage_Total; ++i)
        {
            toSaveString_Creatures_C(p.mCreatureParty_Storage[i], writer);
        }

    }
    /// <summary>
    /// The field order here must match parseFromSaveString_Creatures_C exactly. The attribute count
    /// is not written; the reader loops over its own array length, so both sides need arrays of the
    /// same length.
    /// </summary>
    static void toSaveString_Creatures_C(cCreatureParty c, BinaryWriter writer)
    {
        writer.Write(c.mEntityData.mIndexInContainer);
        writer.Write(c.mName);
        writer.Write(c.mFaction.mIndexInDatabase);
        writer.Write(c.mCombatPower_FromGenetics);
        writer.Write(c.mLoyalty);
        writer.Write(c.mEntityState_Current);
        writer.Write(c.mMorphGeneration);
        writer.Write(c.mTemporariliyNotInGame);
        writer.Write(c.mTemporariliyDisableDeathMessage);
        writer.Write(c.mNature);
        writer.Write(c.mStatHP_Stored);
        writer.Write(c.mLevel);
        writer.Write(c.mEXP);
        for (int i = 0; i < c.mAttribute_ManuallyAdded.Length; ++i)
        {
            writer.Write(c.mAttribute_ManuallyAdded[i]);
        }
    }

    /// <summary>
    /// Rebuilds the active party by spawning a new entity per saved record, then reloads storage
    /// records without spawning anything.
    /// </summary>
    public static bool parseFromSaveString_Creatures(cPlayerData p, BinaryReader reader, int saveVNumIn)
    {
        try
        {
            p.mCreatureParty_EntityList_Total = reader.ReadInt32();
            cUtil.log("Loading creatures - total=" + p.mCreatureParty_EntityList_Total.ToString() + ", saveVNumIn= " + saveVNumIn.ToString());
            // The list only grows, to exactly the saved total, and is never shrunk. Slots past the
            // total keep whatever they held before.
            if (p.mCreatureParty_EntityList.Length < p.mCreatureParty_EntityList_Total)
            {
                Array.Resize(ref p.mCreatureParty_EntityList, p.mCreatureParty_EntityList_Total);
            }
            for (int i = 0; i < p.mCreatureParty_EntityList_Total; ++i)
            {
                // Each record gets a fresh party data object that is linked to the player's entity
                // as leader before its fields are read.
                cCreatureParty cc = new cCreatureParty(null);
                cc.mCreatureParty_BelongToPartyLeader = p.mLinkedEntity;
                parseFromSaveString_Creatures_C(cc, reader, saveVNumIn);

                // The record must be read first, because spawning uses the prefab data of the
                // entity type that was just loaded.
                cEntity spawn = cEntity.container_SpawnNew(cc.mEntityData.mUniquePrefabData);
                p.mCreatureParty_EntityList[i] = spawn;

                // Unity keeps the spawned object alive across scene loads, matching the party's
                // lifetime with the player's.
                UnityEngine.Object.DontDestroyOnLoad(spawn.gameObject);
                spawn.mEntityData = cc.mEntityData; // MUST BE LINKED FIRST!
                // The entity joins the same-team faction with the loaded party data, starts at the
                // leader's map position and is then initialised.
                spawn.setAsCreatureParty(spawn.mEntityData, DBFactionTQ.rCreatureSameTeam, cc);
                spawn.mMapPosition.set(p.mLinkedEntity.mMapPosition);
                spawn.initFromNewData(null, true, true);
                // HP is set after initFromNewData, so the saved value is the one that remains
                // after initialisation.
                spawn.mStatHP_ = cc.mStatHP_Stored;
            }
            p.mCreatureParty_Storage_Total = reader.ReadInt32();
            if (p.mCreatureParty_Storage.Length < p.mCreatureParty_Storage_Total)
            {
                // Storage grows to three more than needed, leaving spare room for later additions.
                Array.Resize(ref p.mCreatureParty_Storage, p.mCreatureParty_Storage_Total + 3);//for safety
            }
            for (int i = 0; i < p.mCreatureParty_Storage_Total; ++i)
            {
                p.mCreatureParty_Storage[i] = new cCreatureParty(null);
                p.mCreatureParty_Storage[i].mCreatureParty_BelongToPartyLeader = p.mLinkedEntity;
                parseFromSaveString_Creatures_C(p.mCreatureParty_Storage[i], reader, saveVNumIn);
            }

            // Every spawned party entity is scaled to zero after loading, so none is drawn at load
            // time.
            for (int i = 0; i < p.mCreatureParty_EntityList_Total; ++i)
            {
                p.mCreatureParty_EntityList[i].transform.localScale = Vector3.zero;
            }
        }
        catch
        {
            // Any exception logs and returns false. Entities spawned before the failure and totals
            // already assigned stay as they are.
            cUtil.log("EXCEPTION WITH CREATURE!");
            return false;
        }
        return true;
    }

    /// <summary>
    /// Reads one party record in the order toSaveString_Creatures_C writes it. Returns false and
    /// logs if the stream fails partway, leaving the fields read so far set.
    /// </summary>
    static bool parseFromSaveString_Creatures_C(cCreatureParty c, BinaryReader reader, int saveVNumIn)
    {
        try
        {
            // The entity type is resolved from its saved database index before anything else in
            // the record.
            c.mEntityData = DBEntity.get(reader.ReadInt32()); // MUST BE LINKED FIRST!
            c.mName = reader.ReadString();
            c.mFaction = DBFaction.get(reader.ReadInt32());
            c.mCombatPower_FromGenetics = reader.ReadInt32();
            c.mLoyalty = reader.ReadSingle();
            c.mEntityState_Current = reader.ReadInt32();
            c.mMorphGeneration = reader.ReadInt32();
            c.mTemporariliyNotInGame = reader.ReadBoolean();
            c.mTemporariliyDisableDeathMessage = reader.ReadBoolean();
            c.mNature = reader.ReadInt32();
            c.mStatHP_Stored = reader.ReadSingle();
            // Level, experience and attributes exist only from save version 8. A version 7 save
            // stops after stored HP, and those fields keep their freshly constructed values.
            if (saveVNumIn >= 8)
            {
                c.mLevel = reader.ReadInt32();
                c.mEXP = reader.ReadSingle();
                for (int i = 0; i < c.mAttribute_ManuallyAdded.Length; ++i)
                {
                    c.mAttribute_ManuallyAdded[i] = reader.ReadInt32();
                }
            }
        }
        catch
        {
            cUtil.log("EXCEPTION!");
            return false;
        }
        return true;
    }
    #region MISC

    /// <summary>
    /// Turns a just-captured entity into a level 1 party creature and stops its movement. Combat
    /// power is 5 plus its type's level times a random factor in [0.5, 1.5], truncated. For
    /// example, level 10 with a roll of 1.2 gives 5 + 12 = 17.
    /// </summary>
    public static void creature_SetupAsNewlyCaptured(cEntity e)
    {
        e.mCreaturePartyData.mLevel = 0;
        e.mCreaturePartyData.mEXP = 0;
        e.mCreaturePartyData.mCombatPower_FromGenetics = 5 + (int)(e.mEntityData.mLevel * cUtil.randomFloat(0.5f, 1.5f));
        
        // Each of the three attributes starts at 5 before the level-up below adds points by
        // nature.
        e.mCreaturePartyData.mAttribute_ManuallyAdded[cGameSettings.ATTRIBUTE_STR] = 5; //Strength
        e.mCreaturePartyData.mAttribute_ManuallyAdded[cGameSettings.ATTRIBUTE_END] = 5; //Stamina
        e.mCreaturePartyData.mAttribute_ManuallyAdded[cGameSettings.ATTRIBUTE_ITL] = 5; //Intelligence
        
        e.mCreaturePartyData.mMorphGeneration = 1;
        e.mCreaturePartyData.mNature = cUtil.randomInt(0, 4);//STR/AGI/INTELLGICENT?
        // This runs after the nature is chosen, because the nature picks how the new points are
        // split. Level goes from 0 to 1 here.
        level_HandleLevelUp(e.mCreaturePartyData);

        e.mCreaturePartyData.mLoyalty = 0.01f;

        // The capture is recorded in the hunting journal before the entity is taken out of
        // pathfinding and auto-move.
        cGameChanger.journal_EntityHunting_NotifyCaptured(e);

        e.pathFinding_Remove();
        e.automove_Delete();
        e.flip_RotateY(0f);
    }

    /// <summary>
    /// Bait adds charm to a creature and returns true when the bait is used up. It is refused for
    /// entities with character data, for types that cannot be captured and for creatures already
    /// pacified.
    /// </summary>
    public static bool creature_ProcessBaitFromTrap_ReturnTrueToDestroyTrapItem(cEntity e, cMapItem item, cPlayerData sourcePlayerData)
    {
        if (e.hasCharacterData())
            return false;
        if (!e.mEntityData.captureDefence_CanBeCaptured())
            return false;
        if (e.mExtension_Status != null)
        {
            if (e.mExtension_Status.mHasStatus[DBStatusTQ.rCreature_Pacified.mIndexInDatabase])
                return false;
        }
        float vAddition = 0;
        cSkill vCaptureSkill = sourcePlayerData.mSkill[DBSkillTQ.rMonster_Capturing.mIndexInDatabase];
        // The creature is too strong when its level divided by 3 exceeds the capturing skill level
        // plus 5. Level 30 gives 10: skill 4 (limit 9) is refused, while skill 5 (limit 10)
        // passes.
        if (((float)e.mEntityData.mLevel) / 3 > ((float)vCaptureSkill.mLevel) + 5)
        {
            return false;
        }
        vAddition = cFormulaManagerTQ.creature_CalcBaitAdditionAmount(vAddition, vCaptureSkill, e.mEntityData,
            sourcePlayerData.mBuff_Ability_Creature_CapturingMult);
        // Additions of 0.004 or less are treated as no effect, and the bait is kept.
        if (vAddition <= 0.004f)
            return false;
        bool vNewlyCreated = false;
        // The charm status is added or fetched, and its extra value builds up across baits. The
        // cap of 20 is checked before adding, so one last bait can push it over: 19.9 + 0.5 gives
        // 20.4, and further baits are then refused.
        cStatus vStatus = cGameChanger.status_Add(e, DBStatusTQ.rCreature_Charm, ref vNewlyCreated, 1f, true);
        if (vStatus != null)
        {
            if (vStatus.mExtraValue_ForMiscPurposes >= 20f)
                return false;
            vStatus.mExtraValue_ForMiscPurposes += vAddition;
            // Skill experience is derived from this bait's potency, so stronger additions teach
            // more.
            cGameChanger.skill_GiveExp(sourcePlayerData.mLinkedEntity, vCaptureSkill,
                cFormulaManagerTQ.creature_CalcSkillEXP_FromBaitPotency(vAddition, vCaptureSkill, e.mEntityData), 1);
            return true;
        }
        return false;
    }

    /// <summary>
    /// A trap tries to capture a charmed creature and returns true whenever the trap item is used
    /// up. The cheat setting forces a rate of 1 and skips the charm and level checks.
    /// </summary>
    public static bool creature_ProcessCaptureFromTrap_ReturnTrueToDestroyTrapItem(cEntity e, cMapItem item, cPlayerData sourcePlayerData)
    {
        if (e.hasCharacterData())
            return false;
        if (!e.mEntityData.captureDefence_CanBeCaptured())
            return false;
        float vSuccessRate = 0;
        cStatus vStatus = null;
        cSkill vCaptureSkill = sourcePlayerData.mSkill[DBSkillTQ.rMonster_Capturing.mIndexInDatabase];
        if (cGameSettings.CHEAT_CREATURE_EASYCAPTURE)
        {
            vSuccessRate = 1;
        }
        else
        {
            // Without an active charm status, capture is refused and the trap is kept, so bait
            // must come first.
            if (e.mExtension_Status == null || !e.mExtension_Status.mHasStatus[DBStatusTQ.rCreature_Charm.mIndexInDatabase])
            {
                return false;
            }
            vStatus = e.mExtension_Status.getStatus(DBStatusTQ.rCreature_Charm);
            if (vStatus == null)
                return false;
            if (((float)e.mEntityData.mLevel) / 3 > ((float)vCaptureSkill.mLevel) + 5)
            {
                return false;
            }
            vSuccessRate = cFormulaManagerTQ.creature_CalcCanBeCaught(vSuccessRate, vCaptureSkill, e.mEntityData, vStatus,
                sourcePlayerData.mBuff_Ability_Creature_CapturingMult);
            // Rates of 0.004 or less are set to 0 before the roll.
            if (vSuccessRate <= 0.004f)
                vSuccessRate = 0;
            cUtil.log("Capture successRate = " + vSuccessRate.ToString());

            // On a failed roll the charm is cut to 40 percent, and it is removed once it reaches
            // 0.1 or less. For example, 2.0 becomes 0.8, while 0.2 becomes 0.08 and is removed.
            // The trap is used up either way.
            if (!cUtil.randomChance(vSuccessRate))
            {
                //  Weaken Effect!
                vStatus.mExtraValue_ForMiscPurposes *= 0.4f;
                if (vStatus.mExtraValue_ForMiscPurposes <= 0.1f)
                {
                    e.mExtension_Status.removeStatus(vStatus, true);
                    vStatus = null;
                }

                cVisualLogManager.addGeneric(cLanguage.creature_CaptureTrapFailed(e.mEntityData));
                return true;//Return as item is consumed either ways
            }
        }
        cVisualLogManager.addGeneric(cLanguage.creature_CaptureTrapSuccess(e.mEntityData));
        // On success the charm is removed and capture experience is given. The creature is then
        // pacified and stopped, and being pacified is what lets the interaction methods below
        // offer and perform the capture.
        if (e.mExtension_Status != null)
        {
            e.mExtension_Status.removeStatus(vStatus, true);
        }
        vStatus = null;
        cGameChanger.skill_GiveExp(sourcePlayerData.mLinkedEntity, vCaptureSkill, 
            cFormulaManagerTQ.creature_CalcSkillEXP_FromCaught(e.mEntityData), 1);

        bool vNewlyCreated = false;
        cGameChanger.status_Add(e, DBStatusTQ.rCreature_Pacified, ref vNewlyCreated, 1f, true);

        e.pathFinding_Remove();
        e.animation_SetMoving(0);
        e.flip_RotateY(0f);
        return true;
    }

    #endregion

    ///////////////////////////////////////////////////////////// COMBAT

    public static bool combat_CheckOverrideActionsFromAboutToHit_ReturnTrueToCancelHit(cEntity e, Vector3 directionIn, cProjectileData_Container projectileData_Container)
    {
        // While fishing, every incoming hit is cancelled. A hit carrying the fishing projectile
        // starts a cast instead of dealing damage.
        if (e.isFishing())
            return true;
        if (projectileData_Container == DBProjectileTQ.mCombatData_Player_Fishing)
        {
            cFishingGameManager.request_StartCasting(e);
            return true;
        }
        return false;
    }

    public static void death_HandleDeath_PlayerPenalty(cEntity eIn, cPlayerData p, bool showVisualMessage)
    {
        // The penalty is the experience-to-next-level amount times the death-loss percentage. The
        // message appears only when the truncated amount taken is above zero, so 0.7 taken shows
        // nothing.
        float vEXPTaken = cGameChanger.exp_Take(p, p.mEXPTNL * cGameSettings.PLAYER_DEATHPENALTY_EXPTNLLOSSPERC, 1);
        if (showVisualMessage)
        {
            if (((int)vEXPTaken) > 0)
                cVisualLogManager.addGeneric(cLanguage.EXPERIENCE_LOST_FROMDEATH(vEXPTaken));
        }
    }

    ///////////////////////////////////////////////////////////// EQUIP


    public static int equip_GetComparisonEquipSlot(cPlayerData p, cItemData itemDataIn, int originalSlotIn)
    { return originalSlotIn; }
    public static void equip_FindFreeEquipSlotForEquipment(ref int equipSlotIn, cItem itemIn, cEntity entityIn)
    {
        // The incoming value is overwritten, and the slot always comes from the item's data.
        equipSlotIn = itemIn.mItemData.mEquipmentSlot;
    }
    public static bool equip_CanEquipItem_SlotOnly(cItem itemIn, int slotIndexIn)
    {
        // An item fits only its own declared slot; no other slot is accepted.
        return itemIn.mItemData.mEquipmentSlot == slotIndexIn;
    }

    public static cSpineHelper_ManualSkin equip_ResolveSpineSkin(int slotIndexIn, cItem itemIn)
    {
        // The slot index is not used; the skin comes from the item's data alone.
        return itemIn.mItemData.mSpineManualSkin;
    }

    public static void equip_EnsureEquipmentIsFineAndSyncedToSpine_FromEquip(cEntity entityIn, int newestItemSlotIndexIn, cItem newestItemIn)
    {
    }

    public static void equip_EnsureEquipmentIsFineAndSyncedToSpine_FromUnEquip(cEntity entityIn, int affectedSlotIn, bool wasFromEquipRequest = false)
    {
        //  Remove Hair!
        if (DBItem.mSpineManualSkin_EmptyEquip != null && DBItem.mSpineManualSkin_EmptyEquip[affectedSlotIn] != null)
        {
            // The slot's empty skin is applied whenever one exists. Hair is shown again only when
            // the unequip did not come from an equip request and the empty skin is flagged to show
            // hair.
            DBItem.mSpineManualSkin_EmptyEquip[affectedSlotIn].applyManualSkin(entityIn.mSpineHelper);
            if (!wasFromEquipRequest)//for some reason UnEquipped from dragging item outside?
            {
                if (DBItem.mSpineManualSkin_EmptyEquip[affectedSlotIn].mSPECIAL_SHOW_HAIR_FROM_PLAYER)
                {
                    equip_Special_Player_ShowHair(false, entityIn.mSpineHelper, entityIn.mPlayerData.mHairType, entityIn.mPlayerData.mHairColorIndex);
                }
            }
        }
    }

    /// <summary>
    /// Game-load version of the menu sync, using non-UI skin calls. If the empty-equip table is
    /// missing nothing happens, not even skin colour or hair.
    /// </summary>
    public static void equip_SyncAllSpine_FromGameLoad(cEntity eIn)
    {
        if (DBItem.mSpineManualSkin_EmptyEquip == null)
            return;//!!

        DBEntity.mInstance.applySkinColor_Player(eIn);
        // Hair is applied before equipment so that a remove-hair item in the loop below can hide
        // it afterwards.
        equip_Special_Player_ShowHair(false, eIn.mSpineHelper, eIn.mPlayerData.mHairType, eIn.mPlayerData.mHairColorIndex);

        for (int i = 0; i < eIn.mPlayerData.mEquipSlot.Length; ++i)
        {
            if (DBItem.mSpineManualSkin_EmptyEquip[i] != null)
            {
                if (eIn.mPlayerData.mEquipSlot[i].mItem != null)
                {
                    cSpineHelper_ManualSkin vSkin = equip_ResolveSpineSkin(i, eIn.mPlayerData.mEquipSlot[i].mItem);
                    vSkin.applyManualSkin(eIn.mSpineHelper);
                    if (vSkin.mSPECIAL_SHOW_HAIR_FROM_PLAYER) { } //  system handles this automatically
                    else if (vSkin.mSPECIAL_REMOVE_HAIR_FROM_PLAYER)
                    {
                        equip_Special_Player_RemoveHair(false, eIn.mSpineHelper);
                    }
                }
                else
                {
                    DBItem.mSpineManualSkin_EmptyEquip[i].applyManualSkin(eIn.mSpineHelper);
                }
            }
        }
    }

    public static void equip_Special_Player_ShowHair(bool isUI, cSpineHelper spineHelperIn, int hairTypeIn, int hairColorIndexIn)
    {
        if (DBEntityTQ.mPlayerHair == null)
            return;

        // The hair type is clamped to 0..14 and used to index DBEntityTQ.mPlayerHair, so that
        // table needs at least 15 entries. For example, 20 becomes 14 and -3 becomes 0. The colour
        // index is clamped to the hair colour array's range.
        int vHairType = Mathf.Clamp(hairTypeIn, 0, 14);
        cColor vColor = cColor.mColor_HairColor_Array[Mathf.Clamp(hairColorIndexIn, 0, cColor.mColor_HairColor_Array.Length - 1)];
        if (isUI)
            DBEntityTQ.mPlayerHair[vHairType].applyManualSkin_UI(spineHelperIn, vColor);
        else
            DBEntityTQ.mPlayerHair[vHairType].applyManualSkin(spineHelperIn, vColor);
    }

    public static void equip_Special_Player_RemoveHair(bool isUI, cSpineHelper spineHelperIn)
    {
        if (DBEntityTQ.mPlayerHair == null)
            return;

        // Hair is hidden by applying hair type 0 with the invisible colour rather than by clearing
        // the attachment, so a later show-hair call can simply reapply a type and colour.
        if (isUI)
            DBEntityTQ.mPlayerHair[0].applyManualSkin_UI(spineHelperIn, cColor.mColor_Invisible);
        else
            DBEntityTQ.mPlayerHair[0].applyManualSkin(spineHelperIn, cColor.mColor_Invisible);
    }


    ///////////////////////////////////////////////////////////// INTERACTION

    public static bool interaction_CanInteractWithEntity_Extra(cEntity e)
    {
        // The three interaction methods below share one test: alive and pacified. Changing it in
        // one without the others would show a prompt that does nothing, or hide one that works.
        if (!e.mIsDead && e.hasStatus(DBStatusTQ.rCreature_Pacified))
            return true;
        return false;
    }

    public static bool interaction_SyncInteractionWindow_Entity_Extra(cWindow_InteractionDescription w, cEntity e, bool canToggle)
    {
        if (!e.mIsDead && e.hasStatus(DBStatusTQ.rCreature_Pacified)) 
        {
            // The prompt text is the capture label followed by the creature's display name.
            w.setCurrentText(cLanguage.GUI_INTERACTION_ENTITY_CAPTURE + e.getName_CharacterNameIfPossible(), canToggle);
            return true;
        }
        return false;
    }

    public static bool interaction_ProcessEntity_Extra(cEntity e, cEntity sourceEntity)
    {
        if (!e.mIsDead && e.hasStatus(DBStatusTQ.rCreature_Pacified)) 
        {
            // Interacting with a pacified creature promotes it to a full party member of the
            // source entity.
            cGameChanger.creatureParty_PromoteEntityToFullPartyMember(e, sourceEntity);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Always returns true, so the caller keeps searching for another interaction.
    /// </summary>
    public static bool interaction_ProcessEntity_NoCharacter_ReturnTrueToSearchForNewInteraction(cEntity e, cInteractionManager interactionMgr)
    { return true; }

    ///////////////////////////////////////////////////////////// LEVEL

    public static void level_HandleLevelUp(cMoreIndepthData pIn)
    {
        // A player level-up only increments the level here; creature level-ups use the overload
        // below.
        pIn.mLevel++;
    }
    public static void level_HandleLevelUp(cCreatureParty cIn)
    {
        cIn.mLevel++;
        // Points for this level are split by nature, and each share is truncated separately. With
        // 10 points, an all-rounder gains 3 in each attribute (9 of 10 used); a strength-based
        // creature gains 6, 2 and 1. A nature matching none of the four constants gains a level
        // but no points.
        int vAmountForOneStat = cFormulaManagerTQ.creature_CalcAttributePointsPerLevel(cIn);

        if (cIn.mNature == cCreatureParty.NATURE_ALLROUNDER)
        {
            cIn.mAttribute_ManuallyAdded[cGameSettings.ATTRIBUTE_STR] += (int)(vAmountForOneStat*0.33f);
            cIn.mAttribute_ManuallyAdded[cGameSettings.ATTRIBUTE_END] += (int)(vAmountForOneStat * 0.33f);
            cIn.mAttribute_ManuallyAdded[cGameSettings.ATTRIBUTE_ITL] += (int)(vAmountForOneStat * 0.33f);
        }
        else if (cIn.mNature == cCreatureParty.NATURE_STRBASED)
        {
            cIn.mAttribute_ManuallyAdded[cGameSettings.ATTRIBUTE_STR] += (int)(vAmountForOneStat * 0.6f);
            cIn.mAttribute_ManuallyAdded[cGameSettings.ATTRIBUTE_END] += (int)(vAmountForOneStat * 0.25f);
            cIn.mAttribute_ManuallyAdded[cGameSettings.ATTRIBUTE_ITL] += (int)(vAmountForOneStat * 0.15f);
        }
        else if (cIn.mNature == cCreatureParty.NATURE_ENDBASED)
        {
            cIn.mAttribute_ManuallyAdded[cGameSettings.ATTRIBUTE_STR] += (int)(vAmountForOneStat * 0.25f);
            cIn.mAttribute_ManuallyAdded[cGameSettings.ATTRIBUTE_END] += (int)(vAmountForOneStat * 0.6f);
            cIn.mAttribute_ManuallyAdded[cGameSettings.ATTRIBUTE_ITL] += (int)(vAmountForOneStat * 0.15f);
        }
        else if (cIn.mNature == cCreatureParty.NATURE_ITLBASED)
        {
            cIn.mAttribute_ManuallyAdded[cGameSettings.ATTRIBUTE_STR] += (int)(vAmountForOneStat * 0.25f);
            cIn.mAttribute_ManuallyAdded[cGameSettings.ATTRIBUTE_END] += (int)(vAmountForOneStat * 0.25f);
            cIn.mAttribute_ManuallyAdded[cGameSettings.ATTRIBUTE_ITL] += (int)(vAmountForOneStat * 0.5f);
        }
    }

    ///////////////////////////////////////////////////////////// GATHER/CONSTRUCT/MINE

    public static bool mining_ProcessProjectileHitTerrain_ReturnTrueToDestroy(cProjectile p, cMapPresenterTile t)
    {
        // Returns false without effect for a missing projectile, tile or terrain data.
        if (p == null || t == null || t.mCurrentLinkedTerrainData == null)
            return false;
        // Only the five large-mountain terrain types can be mined; every other terrain returns
        // false.
        if (t.mCurrentLinkedTerrainData.mIndexInContainer == DBTerrainTQ.rMountainLarge.mIndexInContainer ||
            t.mCurrentLinkedTerrainData.mIndexInContainer == DBTerrainTQ.rMountainLargeDesert.mIndexInContainer ||
            t.mCurrentLinkedTerrainData.mIndexInContainer == DBTerrainTQ.rMountainLargeSnow.mIndexInContainer ||
            t.mCurrentLinkedTerrainData.mIndexInContainer == DBTerrainTQ.rMountainLargeSinrock.mIndexInContainer ||
            t.mCurrentLinkedTerrainData.mIndexInContainer == DBTerrainTQ.rMountainLargeLava.mIndexInContainer
            )
        {
            cEntity sourceEntity = p.resolveSourceEntity();
            // Only projectiles whose source entity is a player can mine.
            if (sourceEntity == null || sourceEntity.mPlayerData == null)
                return false;

            int miningLevel = sourceEntity.mPlayerData.mSkill[DBSkillTQ.rCraft_Mining.mIndexInDatabase].mLevel;
            // Base chance is 0.05 plus 0.3 times (mining level + 2) / 100, and 0.4 is added at the
            // roll. Level 8 gives 0.05 + 0.3 × 0.1 = 0.08, so success happens at 0.48. With the
            // multiplier at 1 it has no effect.
            float vChance = 0.05f + 0.3f * ((miningLevel+2) / 100f);

            float vEXPMult = 1f;

            // A failed roll still gives 20 × [0.7, 1.5] mining experience, logs the failure,
            // bursts debris and uses up the projectile.
            if (!cUtil.checkChance((vChance+0.4f) * vEXPMult))
            {
                cGameChanger.skill_GiveExp(sourceEntity, DBSkillTQ.rCraft_Mining, 20 * cUtil.randomFloat(0.7f, 1.5f), 1, false);
                cVisualLogManager.addGeneric(cLanguage.MINING_FAILED);
                cQuickEffect_DebrisBurst.request(t.transform.position, cMapPresenter.mParentNode_Ambience, cUtil.calcSortingOrderFromMapPosition(((float)t.mGridLocY) + 0.5f));
                return true;//consume
            }

            cItemData vItem = null;
            long itemAmount = 1;
            float vMainBenefitMult = 1f;

            // Success gives 100 × [0.7, 1.5] experience, then spawns the drop at the tile's centre
            // (grid position + 0.5) on the source entity's map.
            cGameChanger.skill_GiveExp(sourceEntity, DBSkillTQ.rCraft_Mining, 100 * vMainBenefitMult * cUtil.randomFloat(0.7f, 1.5f), 1, false);

            cGameChanger.itemMap_SpawnOntoGround(new cMapPosition(t.mGridLocX + 0.5f, t.mGridLocY + 0.5f, 
                sourceEntity.mMapPosition.mMapIndex), vItem, itemAmount, false, false, true, false, null, sourceEntity.mMapPosition);
            cQuickEffect_DebrisBurst.request(t.transform.position, cMapPresenter.mParentNode_Ambience, cUtil.calcSortingOrderFromMapPosition(((float)t.mGridLocY) + 0.5f));
            return true;
        }
        return false;
    }

    ///////////////////////////////////////////////////////////// MOUNT
    public static void mount_SyncSpineGraphicToEntity(cMount m, cEntity eIn)
    {
    }

    public static void mount_SyncCorrectMinecartGraphic(cMapObject mo, bool shouldBeHorizontal)
    {
    }

    ///////////////////////////////////////////////////////////// REWARD

    public static cReward reward_GenerateHuntingJournalRewardBasedOnEntityData(cEntityData e)
    {
        // Entity types whose container index leaves remainder 3 when divided by 20 (3, 23, 43 and
        // so on) reward two ability coins. All others give player experience of level × 300, for
        // example 2100 at level 7.
        if (e.mIndexInContainer % 20 == 3)
            return new cReward(cAction.crAbilityCoin_GiveSpecificEntity(2, null));
        return new cReward(cAction.crPlayerExp(e.mLevel*300));
    }

    ///////////////////////////////////////////////////////////// TRAP

    public static void skill_GiveExp_FromPlayerBeenHit(cEntity entityIn, float damageDelt, cProjectile p)
    {
        // Damage arrives as a negative number; zero or positive values give no experience.
        if (damageDelt >= 0)
            return;
        float vAmount;
        float vAmount2;
        if (p.mProjectileData.mCombat_Element == DBElementTQ.rPhysical || p.mProjectileData.mCombat_Element == null)
        {
            // A hit of -100 gives 100 × [0.45, 0.65] × 0.4 = 18 to 26 defence experience. The
            // armour skills get 1.5 times that, 27 to 39, scaled by the share of worn armour of
            // each kind. A null element counts as physical.
            vAmount = (-damageDelt * cUtil.randomFloat(0.45f, 0.65f)) * 0.4f;
            vAmount2 = vAmount * (1.5f);
            cGameChanger.skill_GiveExp(entityIn, DBSkillTQ.rDefensivePhysical, vAmount, 1f, false);
            cGameChanger.skill_GiveExp(entityIn, DBSkillTQ.rArmourAgile, vAmount2 * entityIn.mPlayerData.mEquipment_PercentageOfArmour_Agile, 1f, false);
            cGameChanger.skill_GiveExp(entityIn, DBSkillTQ.rArmourHeavy, vAmount2 * entityIn.mPlayerData.mEquipment_PercentageOfArmour_Heavy, 1f, false);
        }
        else
        {
            vAmount = (-damageDelt * cUtil.randomFloat(0.45f, 0.65f)) * 0.4f;
            vAmount2 = vAmount * (1.5f);
            // Non-physical hits train magical defence and, scaled by the magic armour share, magic
            // armour only.
            cGameChanger.skill_GiveExp(entityIn, DBSkillTQ.rDefensiveMagical, vAmount, 1f, false);
            cGameChanger.skill_GiveExp(entityIn, DBSkillTQ.rArmourMagic, vAmount2 * entityIn.mPlayerData.mEquipment_PercentageOfArmour_Magic, 1f, false);
        }
    }

    /// <summary>
    /// Traps never trigger on player entities, on items not placed by a player, or on creatures
    /// whose faction is friendly with the trap owner's.
    /// </summary>
    public static void trap_ProcessTrap_Item(cEntity e, cMapItem item)
    {
        if (e.mPlayerData != null)
            return;
        if (item.mLinkedItem == null ||
            item.mLinkedItem.mPlacedAsTrap_SourceEntity == null || item.mLinkedItem.mPlacedAsTrap_SourceEntity.mPlayerData == null) //MUST be placed by the player!
        {
            return;
        }
        if (item.mLinkedItem.mPlacedAsTrap_SourceEntity.getFaction().isFriendlyWith(e.getFaction()))
        {
            return;
        }

        // The power, item data, owner and a copy of the position are taken before the item is
        // removed, so the scripted attack still has them afterwards. A trap without a scripted
        // attack is simply removed.
        if (item.mLinkedItem.mItemData.mScriptedAttackForTrap > 0)
        {
            int vPower = item.mLinkedItem.mItemData.mScriptedAttackForTrap;
            cItemData vOriginalTerrainItem = item.mLinkedItem.mItemData;
            cEntity vSourceEntity = item.mLinkedItem.mPlacedAsTrap_SourceEntity;
            cMapPosition vMapPos = new cMapPosition(item.mLinkedItem.mMapPosition);
            cGameChanger.itemMap_RemoveItem(item.mLinkedItem);
            DBProjectileTQ.scriptedAttack_Process_ItemAsTrap(vOriginalTerrainItem, vMapPos, vPower, e, vSourceEntity);
        }
        else
        {
            cGameChanger.itemMap_RemoveItem(item.mLinkedItem);
        }
    }

    ///////////////////////////////////////////////////////////// UFO

    public static void UFOBeam_setIsInUFOBeam(cEntityType entityIn, bool valIn)
    {
    }

    public static void UFOBeam_RemoveDeadEntity(cEntityType entityIn)
    {
    }

    public static void UFOBeam_Reset()
    {
    }

    #endregion
}
