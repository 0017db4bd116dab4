/*
 * Builds, for one appearance category, a list of options that each map Spine slot names to an
 * attachment and optional colour, lets the player step through them with buttons, and applies the
 * chosen option to a preview skeleton. Init must run first, since it creates the buttons and fills
 * m_AppearanceData that every other instance method reads. A changer with m_RelyOn adds itself to
 * that changer's m_ReliedOnBy list, so a click on the other changer resyncs it. It only acts while
 * the other changer's index is in m_RelyOn_Values. Every Init also adds its slot names to the
 * static m_AttachmentSavedData list, which CopyEntityAppearance uses to copy the preview's slots
 * onto a game entity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class cGUIModule_AppearanceChanger : MonoBehaviour
{
	/// <summary>
	/// The values are cast to int to index per-category arrays (the creation module's changers and
	/// the player's chosen indices), so reordering them shifts those lookups.
	/// </summary>
	public enum EnumType
	{
		Skin,
		Mask,
		Hair1,
		Hair2,
		Top,
		Bottom,
		Tights,
		Footwear,
		Hair1_Col,
		Hair2_Col
	}


	/// <summary>
	/// Attachment name meaning "change only the colour"; SyncAppearance checks for it and leaves
	/// the slot's current attachment in place.
	/// </summary>
	public const string ATTACHMENT_IGNORE = "__ignore";
	public EnumType m_Type;

	/// <summary>
	/// Prefix for the counter text; when empty, Sync shows only "n/max".
	/// </summary>
	public string m_Title = "Hair";
	public Transform m_Button_Prev_Transform;
	public Transform m_Button_Next_Transform;
	public Transform m_Button_Main_Transform;

	public TMPro.TextMeshProUGUI m_Text;

	public cGUIButton m_Button_Prev;
	public cGUIButton m_Button_Next;
	public cGUIButton m_Button_Main;

	/// <summary>
	/// Shows the colour of the current option; its colour array is set in Init only for the Skin
	/// and hair colour categories.
	/// </summary>
	public Image m_ColorIndicator;
	[NonSerialized]
	public cColor[] m_ColorIndicator_Colors;

	public cGUIModule_CanvasGroupFader m_CanvasFader;

	public DBEquipSlotTQ.enumEquipSlot m_BasedOnEquipSlot;

	/// <summary>
	/// Another changer this one depends on; see IsRelyOnActive.
	/// </summary>
	public cGUIModule_AppearanceChanger m_RelyOn;

	/// <summary>
	/// Indices of m_RelyOn for which this changer is active; when null, the dependency is ignored.
	/// </summary>
	public int[] m_RelyOn_Values;


	/// <summary>
	/// Keeps a repeated Init on the same instance from scanning its slot names into the shared
	/// static list again.
	/// </summary>
	private bool m_HasAddedAttachmentSaveData;
	[NonSerialized]
	public cGUIModule_PlayerCreation m_PlayerCreationModule;
	[NonSerialized]
	public int m_CurrentValue;
	[NonSerialized]
	public cAppearanceSkinData[] m_AppearanceData;
	[NonSerialized]
	public List<cGUIModule_AppearanceChanger> m_ReliedOnBy = new List<cGUIModule_AppearanceChanger>();


	/// <summary>
	/// Builds the option table for m_Type. Each branch replaces m_AppearanceData wholesale, so
	/// calling Init again discards earlier options but keeps m_CurrentValue.
	/// </summary>
	public void Init(cGUIModule_PlayerCreation pc, cWindow w)
	{
		m_PlayerCreationModule = pc;

		m_Button_Prev = w.button_CreateFromUIImageTransform(m_Button_Prev_Transform, null, cWindow.BUTTONTYPE_NONE, cWindow.AUDIOTYPE_NORMALCLICK);
		m_Button_Next = w.button_CreateFromUIImageTransform(m_Button_Next_Transform, null, cWindow.BUTTONTYPE_NONE, cWindow.AUDIOTYPE_NORMALCLICK);
		m_Button_Main = w.button_CreateFromUIImageTransform(m_Button_Main_Transform, null, cWindow.BUTTONTYPE_NONE, cWindow.AUDIOTYPE_NORMALCLICK);

		// Registering here lets button_Modify on the other changer call Sync on this one, so this
		// changer's fade state follows the other's value.
		if (m_RelyOn != null)
			m_RelyOn.m_ReliedOnBy.Add(this);

		// Attachment placed in slots that an option should visually empty.
		string blankSlotName = "AAA_blank";

		// One option per skin colour. Each recolours the same eight bare-skin slots and changes no
		// attachments. The count comes from pc.m_SkinColors, but colours are read from the static
		// resolved array at the same index, so that array must be at least as long.
		if (m_Type == EnumType.Skin)
		{
			m_ColorIndicator_Colors = cGUIModule_PlayerCreation.m_SkinColors_Resolved;

			m_AppearanceData = new cAppearanceSkinData[pc.m_SkinColors.Length];
			for (int i = 0; i < m_AppearanceData.Length; i++)
			{
				m_AppearanceData[i] = new cAppearanceSkinData(new cAppearanceSkinData_Item[] 
				{
				new cAppearanceSkinData_Item("Neck", ATTACHMENT_IGNORE, cGUIModule_PlayerCreation.m_SkinColors_Resolved[i]),
				new cAppearanceSkinData_Item("Leg_b_bare", ATTACHMENT_IGNORE, cGUIModule_PlayerCreation.m_SkinColors_Resolved[i]),
				new cAppearanceSkinData_Item("Leg_f_bare", ATTACHMENT_IGNORE, cGUIModule_PlayerCreation.m_SkinColors_Resolved[i]),
				new cAppearanceSkinData_Item("Hand_b", ATTACHMENT_IGNORE, cGUIModule_PlayerCreation.m_SkinColors_Resolved[i]),
				new cAppearanceSkinData_Item("Hand_f", ATTACHMENT_IGNORE, cGUIModule_PlayerCreation.m_SkinColors_Resolved[i]),
				new cAppearanceSkinData_Item("Barearmlower_f", ATTACHMENT_IGNORE, cGUIModule_PlayerCreation.m_SkinColors_Resolved[i]),
				new cAppearanceSkinData_Item("Barearmlower_b", ATTACHMENT_IGNORE, cGUIModule_PlayerCreation.m_SkinColors_Resolved[i]),
				new cAppearanceSkinData_Item("Torso_Skin", ATTACHMENT_IGNORE, cGUIModule_PlayerCreation.m_SkinColors_Resolved[i])
				});
			}
		}

	#region Clothes
		// Each option names every slot the category touches, so switching overwrites whatever the
		// previous option set. For example, "None" blanks Torso but puts corset attachments on
		// Torso_OverBottoms and both upper arms.
		if (m_Type == EnumType.Top)
		{
			m_AppearanceData = new cAppearanceSkinData[]
			{
				#region None
				new cAppearanceSkinData(new cAppearanceSkinData_Item[]
				{
					new cAppearanceSkinData_Item("Torso", blankSlotName),
					new cAppearanceSkinData_Item("Torso_Back", blankSlotName),
					new cAppearanceSkinData_Item("Torso_OverBottoms", "Torso_corset"),
					new cAppearanceSkinData_Item("UpperArm_b", "UpperArm_b_corset"),
					new cAppearanceSkinData_Item("LowerArm_b", blankSlotName),
					new cAppearanceSkinData_Item("UpperArm_f", "UpperArm_f_corset"),
					new cAppearanceSkinData_Item("LowerArm_f", blankSlotName),
				}),
				#endregion
				#region Shirt
				new cAppearanceSkinData(new cAppearanceSkinData_Item[]
				{
					new cAppearanceSkinData_Item("Torso", "Torso_shirt"),
					new cAppearanceSkinData_Item("Torso_Back", blankSlotName),
					new cAppearanceSkinData_Item("Torso_OverBottoms", blankSlotName),
					new cAppearanceSkinData_Item("UpperArm_b", "UpperArm_b_shirt"),
					new cAppearanceSkinData_Item("LowerArm_b", "LowerArm_b_shirt"),
					new cAppearanceSkinData_Item("UpperArm_f", "UpperArm_f_shirt"),
					new cAppearanceSkinData_Item("LowerArm_f", "LowerArm_f_shirt"),
				}),
				#endregion
				#region Waistcoat
				new cAppearanceSkinData(new cAppearanceSkinData_Item[]
				{
					new cAppearanceSkinData_Item("Torso", blankSlotName),
					new cAppearanceSkinData_Item("Torso_Back", "Torso_waistcoat_Back"),
					new cAppearanceSkinData_Item("Torso_OverBottoms", "Torso_waistcoat"),
					new cAppearanceSkinData_Item("UpperArm_b", "UpperArm_b_waistcoat"),
					new cAppearanceSkinData_Item("LowerArm_b", "LowerArm_b_waistcoat"),
					new cAppearanceSkinData_Item("UpperArm_f", "UpperArm_f_waistcoat"),
					new cAppearanceSkinData_Item("LowerArm_f", "LowerArm_f_waistcoat"),
				}),
				#endregion
			};
		}
		// Bare-leg slots get an attachment for shorts and skirt but are blanked for trousers.
		if (m_Type == EnumType.Bottom)
		{
			m_AppearanceData = new cAppearanceSkinData[]
			{
				#region Shorts
				new cAppearanceSkinData(new cAppearanceSkinData_Item[]
				{
					new cAppearanceSkinData_Item("hips", "Hips_shorts"),
					new cAppearanceSkinData_Item("Leg_f_bare", "Leg_f _bare"),
					new cAppearanceSkinData_Item("Leg_f", "Leg_f_shorts"),
					new cAppearanceSkinData_Item("LegF_tights", blankSlotName),
					new cAppearanceSkinData_Item("Leg_b_bare", "Leg_b _bare"),
					new cAppearanceSkinData_Item("Leg_b", "Leg_b_shorts"),
					new cAppearanceSkinData_Item("LegB_tights", blankSlotName),
				}),
				#endregion
				#region Trousers
				new cAppearanceSkinData(new cAppearanceSkinData_Item[]
				{
					new cAppearanceSkinData_Item("hips", "hips_trouser"),
					new cAppearanceSkinData_Item("Leg_f_bare", blankSlotName),
					new cAppearanceSkinData_Item("Leg_f", "Leg_f_trouser"),
					new cAppearanceSkinData_Item("LegF_tights", blankSlotName),
					new cAppearanceSkinData_Item("Leg_b_bare", blankSlotName),
					new cAppearanceSkinData_Item("Leg_b", "Leg_b_trouser"),
					new cAppearanceSkinData_Item("LegB_tights", blankSlotName),
				}),
				#endregion
				#region Skirt
				new cAppearanceSkinData(new cAppearanceSkinData_Item[]
				{
					new cAppearanceSkinData_Item("hips", "Skirt"),
					new cAppearanceSkinData_Item("Leg_f_bare", "Leg_f _bare"),
					new cAppearanceSkinData_Item("Leg_f", blankSlotName),
					new cAppearanceSkinData_Item("Leg_b_bare", "Leg_b _bare"),
					new cAppearanceSkinData_Item("Leg_b", blankSlotName),
				}),
				#endregion
			};
		}
		// Bottom and Tights both write the bare-leg and tights slots, so the final look depends on
		// the order in which SyncAppearance runs on the two changers.
		if (m_Type == EnumType.Tights)
		{
			m_AppearanceData = new cAppearanceSkinData[]
			{
				#region None
				new cAppearanceSkinData(new cAppearanceSkinData_Item[]
				{
					new cAppearanceSkinData_Item("Leg_f_bare", "Leg_f _bare"),
					new cAppearanceSkinData_Item("LegF_tights", blankSlotName),
					new cAppearanceSkinData_Item("Leg_b_bare", "Leg_b _bare"),
					new cAppearanceSkinData_Item("LegB_tights", blankSlotName),
				}),
				#endregion
				#region Tight 1
				new cAppearanceSkinData(new cAppearanceSkinData_Item[]
				{
					new cAppearanceSkinData_Item("Leg_f_bare", blankSlotName),
					new cAppearanceSkinData_Item("LegF_tights", "Leg_f _tight1"),
					new cAppearanceSkinData_Item("Leg_b_bare", blankSlotName),
					new cAppearanceSkinData_Item("LegB_tights", "Leg_b_tight1"),
				}),
				#endregion
				#region Tight 3
				new cAppearanceSkinData(new cAppearanceSkinData_Item[]
				{
					new cAppearanceSkinData_Item("Leg_f_bare", blankSlotName),
					new cAppearanceSkinData_Item("LegF_tights", "Leg_f_tight3"),
					new cAppearanceSkinData_Item("Leg_b_bare", blankSlotName),
					new cAppearanceSkinData_Item("LegB_tights", "Leg_b_tight3"),
				}),
				#endregion
			};
		}
		if (m_Type == EnumType.Footwear)
		{
			m_AppearanceData = new cAppearanceSkinData[]
			{
				#region Boots
				new cAppearanceSkinData(new cAppearanceSkinData_Item[]
				{
					new cAppearanceSkinData_Item("Foot_f", "Foot_f_boots"),
					new cAppearanceSkinData_Item("Foot_b_boots", "Foot_b_boots"),
				}),
				#endregion
				#region Heels
				new cAppearanceSkinData(new cAppearanceSkinData_Item[]
				{
					new cAppearanceSkinData_Item("Foot_f", "Foot_f_heels"),
					new cAppearanceSkinData_Item("Foot_b_boots", "Foot_b_heels"),
				}),
				#endregion
			};
		}
	#endregion
		#region Hair 1
		// The pigtails option blanks Hair_f and draws only the back hair piece.
		if (m_Type == EnumType.Hair1)
		{
			m_AppearanceData = new cAppearanceSkinData[]
			{
				new cAppearanceSkinData(new cAppearanceSkinData_Item[]
				{
				#region Curly
					new cAppearanceSkinData_Item("Hair_b", "Hair_b_curly"),
					new cAppearanceSkinData_Item("Hair_f", "Hair_f_curly"),
				#endregion
				}),
				new cAppearanceSkinData(new cAppearanceSkinData_Item[]
				{
				#region Short
					new cAppearanceSkinData_Item("Hair_b", "Hair_b_short"),
					new cAppearanceSkinData_Item("Hair_f", "Hair_f_short"),
				#endregion
				}),
				new cAppearanceSkinData(new cAppearanceSkinData_Item[]
				{
				#region Pigtails
					new cAppearanceSkinData_Item("Hair_b", "Hair_b_pig"),
					new cAppearanceSkinData_Item("Hair_f", blankSlotName),
				#endregion
				}),
			};
		}
		#endregion
		#region Hair 2
		// Works on separate pigtail slots; option 0 blanks both.
		if (m_Type == EnumType.Hair2)
		{
			m_AppearanceData = new cAppearanceSkinData[]
			{
				new cAppearanceSkinData(new cAppearanceSkinData_Item[]
				{
				#region None
					new cAppearanceSkinData_Item("Hair_b_pig_b", blankSlotName),
					new cAppearanceSkinData_Item("Hair_b_pig_f", blankSlotName),
				#endregion
				}),
				new cAppearanceSkinData(new cAppearanceSkinData_Item[]
				{
				#region Pigtails
					new cAppearanceSkinData_Item("Hair_b_pig_b", "Hair_b_pig_b"),
					new cAppearanceSkinData_Item("Hair_b_pig_f", "Hair_b_pig_f"),
				#endregion
				}),
			};
		}
		#endregion
		#region Hair 1_Col
		// Same pattern as Skin: one option per hair colour, recolouring Hair_b and Hair_f only.
		if (m_Type == EnumType.Hair1_Col)
		{
			m_ColorIndicator_Colors = cGUIModule_PlayerCreation.m_HairColors_Resolved;

			m_AppearanceData = new cAppearanceSkinData[pc.m_HairColors.Length];
			for (int i = 0; i < m_AppearanceData.Length; i++)
			{
				m_AppearanceData[i] = new cAppearanceSkinData(new cAppearanceSkinData_Item[] 
				{
				new cAppearanceSkinData_Item("Hair_b", ATTACHMENT_IGNORE, cGUIModule_PlayerCreation.m_HairColors_Resolved[i]),
				new cAppearanceSkinData_Item("Hair_f", ATTACHMENT_IGNORE, cGUIModule_PlayerCreation.m_HairColors_Resolved[i]),
				});
			}
		}
		#endregion
		#region Hair 2_Col
		// Uses the same hair colour table but recolours the pigtail slots, so the pigtails can
		// differ in colour from the main hair.
		if (m_Type == EnumType.Hair2_Col)
		{
			m_ColorIndicator_Colors = cGUIModule_PlayerCreation.m_HairColors_Resolved;

			m_AppearanceData = new cAppearanceSkinData[pc.m_HairColors.Length];
			for (int i = 0; i < m_AppearanceData.Length; i++)
			{
				m_AppearanceData[i] = new cAppearanceSkinData(new cAppearanceSkinData_Item[] 
				{
				new cAppearanceSkinData_Item("Hair_b_pig_b", ATTACHMENT_IGNORE, cGUIModule_PlayerCreation.m_HairColors_Resolved[i]),
				new cAppearanceSkinData_Item("Hair_b_pig_f", ATTACHMENT_IGNORE, cGUIModule_PlayerCreation.m_HairColors_Resolved[i]),
				});
			}
		}
		#endregion


		// Adds every slot name from all options to the static list shared by all changers,
		// skipping names already present. Order of first appearance is kept, and nothing shown
		// here clears the list.
		if (!m_HasAddedAttachmentSaveData)
		{
			m_HasAddedAttachmentSaveData = true;

			for (int i = 0; i < m_AppearanceData.Length; i++)
				for (int j = 0; j < m_AppearanceData[i].m_Items.Length; j++)
					if (!m_AttachmentSavedData.Contains(m_AppearanceData[i].m_Items[j].m_SlotName))
						m_AttachmentSavedData.Add(m_AppearanceData[i].m_Items[j].m_SlotName);
		}
	}


	/// <summary>
	/// Returns 1 with no data, so the counter reads "1/1" and wrapping keeps the index at 0.
	/// </summary>
	public int GetMaxVal()
	{
		if (m_AppearanceData == null)
			return 1;

		return m_AppearanceData.Length;
	}
	/// <summary>
	/// Assumes m_CurrentValue is within range, which button_Modify keeps true.
	/// </summary>
	public cAppearanceSkinData GetCurrentSkinData()
	{
		if (m_AppearanceData == null)
			return null;

		return m_AppearanceData[m_CurrentValue];
	}


	/// <summary>
	/// Example: m_RelyOn_Values = {2} with the other changer on index 2 gives true, and any other
	/// index gives false. Without m_RelyOn or values, it is always true.
	/// </summary>
	public bool IsRelyOnActive()
	{
		if (m_RelyOn != null && m_RelyOn_Values != null)
		{
			for (int i = 0; i < m_RelyOn_Values.Length; i++)
				if (m_RelyOn.m_CurrentValue == m_RelyOn_Values[i])
					return true;

			return false;
		}

		return true;
	}
	/// <summary>
	/// Finds the first option in this category's changer whose linked equip item equals itemIn. It
	/// returns true only if the entity's saved index for the category is that option's index, and
	/// false if no option links the item.
	/// </summary>
	public static bool isWearing(cEntity e, EnumType typeIn, DBItemTQ.item itemIn)
	{
		if (e == null || e.mPlayerData == null || cGUIModule_PlayerCreation.mInstance == null)
			return false;

		cGUIModule_AppearanceChanger ac = cGUIModule_PlayerCreation.mInstance.m_AppearanceData[(int)typeIn];
		for (int i = 0; i < ac.m_AppearanceData.Length; i++)
		{
			if (ac.m_AppearanceData[i].m_LinkedToEquipItemEnum == itemIn)
			{
				return (e.mPlayerData.mAppearanceDataNew_ChosenIndex[(int)typeIn] == i);
			}
		}

		return false;
	}
    /// <summary>
    /// First ensures the creation module is initialised against the window for the current state
    /// (in game or main menu), so the changers' option tables exist before they are indexed.
    /// </summary>
    public static cItemData isWearing_ResolveItem(cEntity e, EnumType typeIn)
    {
        if (e == null || e.mPlayerData == null || cGUIModule_PlayerCreation.mInstance == null)
            return null;

        cGUIModule_PlayerCreation.mInstance.fullyInit(cCore.isInGame() ? (cWindow)cWindow_AppearanceEdit.mSpecificClassInstance : (cWindow)cWindow_MainMenu_GameSaveSlots.mSpecificClassInstance);
        

        cGUIModule_AppearanceChanger ac = cGUIModule_PlayerCreation.mInstance.m_AppearanceData[(int)typeIn];
        int chosenIndex = e.mPlayerData.mAppearanceDataNew_ChosenIndex[(int)typeIn];
        // A saved index past the end of the option table yields null instead of an item.
        if(chosenIndex < ac.m_AppearanceData.Length)
        {
            return DBItem.getSafe(ac.m_AppearanceData[chosenIndex].m_LinkedToEquipItemEnum);
        }
        
        return null;
    }


    /// <summary>
    /// Returns true when the click was consumed. While the dependency is inactive, clicks change
    /// nothing and are reported as unhandled.
    /// </summary>
    public bool button_HandleClick(cGUIButton bIn, cClickInfo clickInfoIn)
	{
		if (!IsRelyOnActive())
			return false;


		if (bIn == m_Button_Prev)
		{
			button_Modify(-1);
			return true;
		}
		else if (bIn == m_Button_Next || bIn == m_Button_Main)
		{
			button_Modify(1);
			return true;
		}

		return false;
	}
	/// <summary>
	/// Wraps in both directions. With 3 options, 0 − 1 = −1 becomes 2, and 2 + 1 = 3 becomes 0.
	/// </summary>
	void button_Modify(int modAmount)
	{
		m_CurrentValue += modAmount;
		if (m_CurrentValue < 0)
			m_CurrentValue = GetMaxVal() - 1;
		if (m_CurrentValue >= GetMaxVal())
			m_CurrentValue = 0;


		Sync();
		// Dependents resync because their active state and fade depend on this changer's new
		// value.
		if (m_ReliedOnBy != null)
			for (int i = 0; i < m_ReliedOnBy.Count; i++)
				m_ReliedOnBy[i].Sync();


		// Pushes the new selection into the preview character.
		cGameChangerTQ.mainMenu_SyncSpineToEntity(m_PlayerCreationModule.mSpineHelper_Entity, m_PlayerCreationModule, null);
	}
	/// <summary>
	/// Example: title "Hair", index 1, 3 options gives "Hair: 2/3". The fader fades the control out
	/// while the dependency is inactive.
	/// </summary>
	public void Sync()
	{
		if (m_Text)
			m_Text.text = string.IsNullOrEmpty(m_Title) ? ((m_CurrentValue + 1) + "/" + GetMaxVal()) : (m_Title + ": " + ((m_CurrentValue + 1) + "/" + GetMaxVal()));
		if (m_CanvasFader)
			m_CanvasFader.requestFromBool(IsRelyOnActive(), false, 1f, 0.5f);
		if (m_ColorIndicator != null && m_ColorIndicator_Colors != null)
			m_ColorIndicator.color = m_ColorIndicator_Colors[m_CurrentValue].mColor;
	}
	/// <summary>
	/// Skips when inactive, so a dependent category leaves its slots as other changers set them.
	/// </summary>
	public void SyncAppearance(cSpineHelper spine)
	{
		cAppearanceSkinData skinData = GetCurrentSkinData();
		if (skinData == null)
			return;

		if (!IsRelyOnActive())
			return;

		for (int i = 0; i < skinData.m_Items.Length; i++)
		{
			// The attachment name is passed by reference, so the callee may rewrite the name
			// stored in this option.
			if (skinData.m_Items[i].m_AttachmentName != ATTACHMENT_IGNORE)
				cUtil.spine_ChangeAttachment_UI(spine.mSkeleton_Graphic, skinData.m_Items[i].m_SlotName, ref skinData.m_Items[i].m_AttachmentName, skinData.m_Items[i].m_Color, false);
			else
				cUtil.spine_ChangeAttachment_UI_ColorOnly(spine.mSkeleton_Graphic, skinData.m_Items[i].m_SlotName, skinData.m_Items[i].m_Color, false);
		}
	}


	/// <summary>
	/// Union of slot names from every initialised changer; static, so it is shared by all
	/// instances.
	/// </summary>
	public static List<string> m_AttachmentSavedData = new List<string>();
	/// <summary>
	/// For each saved slot, reads the preview skeleton's current attachment and colour and writes
	/// them to the entity's skeleton. A slot missing from the preview leaves the name as "NONE" and
	/// the colour null, which leads to a colour-only call.
	/// </summary>
	public static void CopyEntityAppearance(cEntity e, cSpineHelper playerCreation)
	{
		for (int i = 0; i < m_AttachmentSavedData.Count; i++)
		{
			string slotName = m_AttachmentSavedData[i];
			var slot = cUtil.spine_GetSlot(playerCreation, ref slotName);

			// Sentinel for "no attachment found"; a slot with an empty attachment also keeps it
			// and only gets its colour copied.
			string attachName = "NONE";
			cColor attachColor = null;
			if (slot != null)
			{
				if (slot.Attachment != null)
					attachName = slot.Attachment.Name;

				// Starts from opaque white, then takes the slot's own colour.
				attachColor = new cColor(1f, 1f, 1f, 1f);
				attachColor.set(slot.GetColor());
			}

			if (attachName != "NONE")
				cUtil.spine_ChangeAttachment(e.mSpineHelper, slotName, ref attachName, attachColor, true);
			else
				cUtil.spine_ChangeAttachment_ColorOnly(e.mSpineHelper, slotName, attachColor, true);
		}
	}
}
