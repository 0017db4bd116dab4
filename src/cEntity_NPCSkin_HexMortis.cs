/*
 * Holds one NPC's look as an editable asset: hair, face, eye, mouth and eyebrow choices, clothing
 * pieces and their colors. Apply(cEntity) stores the entity and calls Apply(). Apply() returns
 * early if the entity, its helper or its skeleton is missing. Otherwise it tints the bare-skin
 * slots, then runs one switch per body part, turning each enum or index choice into attachment
 * names for fixed Spine slots. All writes go through the three ApplySub overloads, which reach the
 * skeleton through m_LinkedEntity and have no null check of their own, so an entity must be linked
 * before any of them runs.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/NPC Skin")]
public class cEntity_NPCSkin_HexMortis : ScriptableObject {

	/// <summary>
	/// Unity does not serialize this private field with the asset. It holds the last entity passed
	/// to Apply(cEntity) and keeps it until the next such call. Because the asset can be shared, a
	/// second Apply(cEntity) replaces the link for every caller.
	/// </summary>
	private cEntity m_LinkedEntity = null;

	/// <summary>
	/// Written into slots that the current choice does not use. Each case therefore covers every
	/// slot in its group, so a piece chosen by an earlier Apply is replaced instead of left
	/// showing.
	/// </summary>
	private const string BLANK = "AAA_Blank";

    [Header("Details")]
	public string m_DisplayName;

	//
	// TYPES !!!
	//
	public enum HairType{afro, curly, straight_Long, straight_Short, locks_Short,}
	/// <summary>
	/// In Apply, most of these member names are also the attachment names, through
	/// m_TorsoType.ToString(). Renaming a member changes which attachment is looked up.
	/// TuckedShirt_Torso_Color is the exception and is mapped by hand.
	/// </summary>
	public enum TorsoType{TuckedShirt_Torso1, TuckedShirt_Torso2, TuckedShirt_Torso3, TuckedShirt_Torso4, TuckedShirt_Torso5, TuckedShirt_Torso6, 
		TuckedShirt_Torso_Color, FurJacket_Torso1, FurJacket_Torso2, FurJacket_Torso3, LJumper_Torso1, LJumper_Torso2, LJumper_Torso3, 
		LeatherJacket_Torso1, LeatherJacket_Torso2, LeatherJacket_Torso3, Topandshirt_Torso1, Topandshirt_Torso2,}
	public enum ArmsType_Upper{TuckedShirt_1, TuckedShirt_2, TuckedShirt_3, TuckedShirt_Color, FurJacket_1, FurJacket_2, FurJacket_3, LJumper_1, 
		LJumper_2, LJumper_3, LeatherJacket_1, LeatherJacket_2, LeatherJacket_3, Topandshirt_1, Topandshirt_2,}
	/// <summary>
	/// Blank writes the blank attachment into both lower-arm slots. The jacket, jumper and top
	/// members each map to a front and back attachment with a matching suffix digit.
	/// </summary>
	public enum ArmsType_Lower{Blank, FurJacket_1, FurJacket_2, FurJacket_3, LJumper_1, LJumper_2, LJumper_3, LeatherJacket_1, LeatherJacket_2, 
		LeatherJacket_3, Topandshirt_1, Topandshirt_2,}
	public enum TightsType{Blank, Tights1, Tights2,}
	public enum BottomsType{Skirt1, Skirt2, Skirt3, Skirt_Color, Rollup_jeans_1, Rollup_jeans_2, Rollup_jeans_Color,}
	public enum FeetType{Heels, Boots, Sneakers, Cowboy, Loafers, Sandals}

	/// <summary>
	/// Apply and ApplySub pass slot.ToString() as the Spine slot name. Each member must match a
	/// skeleton slot name exactly, including case, as with face, mouth1 and Foot_b_boots.
	/// </summary>
	public enum SlotType{Hair_f, Hair_b, face, Eyes1, mouth1, Torso, Torso_Back, Torso_OverBottoms, UpperArm_f, UpperArm_b, 
		LowerArm_f, LowerArm_b, LegF_tights, LegB_tights, hips, Leg_f, Leg_b, Foot_f, Foot_b_boots, eyebrow}


	//
	// Settings
	//
	[Header("Graphics")]
	public HairType m_HairType;
	/// <summary>
	/// 0 selects "Femhead" and 1 selects "Masthead". The switch in Apply has no default, so any
	/// other value leaves the face slot as it was. Range only limits the inspector slider, not
	/// values set from code.
	/// </summary>
	[Range(0, 1)] public int m_FaceType;
	/// <summary>
	/// These indices are zero-based. Apply adds one to build the attachment name, so m_EyeType 2
	/// gives "Eyes3" and m_EyebrowType 0 gives "eyebrow1". A value outside the slider range still
	/// builds a name, such as "Eyes4".
	/// </summary>
	[Range(0,2)] public int m_EyeType;
	[Range(0,2)] public int m_MouthType;
	[Range(0,4)] public int m_EyebrowType;
	public TorsoType m_TorsoType;
	public ArmsType_Upper m_ArmsType_Upper;
	public ArmsType_Lower m_ArmsType_Lower;
	public TightsType m_TightsType;
	public BottomsType m_BottomsType;
	public FeetType m_FeetType;
		

	//
	// Colors
	//
	[Header("Colors")]
	public Color m_Color_Skin = Color.gray;
	/// <summary>
	/// Front and back hair pieces are tinted separately. For locks_Short the back color is passed
	/// along with the blank attachment.
	/// </summary>
	public Color m_Color_Hair_Front = Color.white;
	public Color m_Color_Hair_Back = Color.white;
	public Color m_Color_Eye = Color.white;
	public Color m_Color_Torso = Color.white;
	public Color m_Color_UpperArm = Color.white;
	public Color m_Color_LowerArm = Color.white;
	public Color m_Color_Bottoms = Color.white;
	public Color m_Color_Shoes = Color.white;



	//***HELPER FUNCTIONS***


	// Simple function to automate and simplify applying skin settings 
	// onto linked Entity. Make sure to call Apply(entity) first.
	// You shouldn't have to mess with this at all.
	public void Apply(){

		// Sanity check
		if (m_LinkedEntity == null || m_LinkedEntity.mSpineHelper == null || m_LinkedEntity.mSpineHelper.mSkeleton == null) return;

		// Skin color = skin
		cColor tSkinColor = new cColor(m_Color_Skin);
		// These skin slots are named by string, not SlotType, and use the color-only overload.
		// Only their tint changes, never their attachment. The cColor is built once above and
		// shared by every call.
		ApplySub("Leg_f_bare", tSkinColor);
		ApplySub("Leg_b_bare", tSkinColor);
		ApplySub("Barearmlower_f", tSkinColor);
		ApplySub("Barearmlower_b", tSkinColor);
		ApplySub("Hand_b", tSkinColor);
		ApplySub("Hand_f", tSkinColor);
		ApplySub("Neck", tSkinColor);
		ApplySub("Neck_Chest", tSkinColor);
		ApplySub("face", tSkinColor);

		//
		// Apply all settings > > >
		// < < <
		//

		//Hair
		switch (m_HairType)
		{
		// Each hair type writes both the front and back hair slots, so changing type replaces both
		// pieces.
		case HairType.afro:
			ApplySub(SlotType.Hair_f, "Afro_f", m_Color_Hair_Front);
			ApplySub(SlotType.Hair_b, "Afro_b", m_Color_Hair_Back);
			break;
		case HairType.curly:
			ApplySub(SlotType.Hair_f, "Curly_f", m_Color_Hair_Front);
			ApplySub(SlotType.Hair_b, "Curly_b", m_Color_Hair_Back);
			break;
		case HairType.straight_Long:
			ApplySub(SlotType.Hair_f, "Straight_long_f", m_Color_Hair_Front);
			ApplySub(SlotType.Hair_b, "Straight_long_b", m_Color_Hair_Back);
			break;
		case HairType.straight_Short:
			ApplySub(SlotType.Hair_f, "Straight_short_f", m_Color_Hair_Front);
			ApplySub(SlotType.Hair_b, "Straight_short_b", m_Color_Hair_Back);
			break;
		case HairType.locks_Short:
			ApplySub(SlotType.Hair_f, "Locsshort", m_Color_Hair_Front);
			// locks_Short has no back piece. Hair_b gets the blank attachment so a back piece from
			// a previous hair type is removed.
			ApplySub(SlotType.Hair_b, BLANK, m_Color_Hair_Back);
			break;
		}

		//Faces
		switch (m_FaceType) {
		// With no default case, an out-of-range m_FaceType skips this switch entirely.
		case 0: ApplySub(SlotType.face, "Femhead"); break;
		case 1: ApplySub(SlotType.face, "Masthead"); break;
		}

		//Eyes and mouths
		ApplySub(SlotType.Eyes1, "Eyes" + (m_EyeType + 1), m_Color_Eye);
		ApplySub( SlotType.mouth1, "mouth" + (m_MouthType+1) );
		ApplySub( SlotType.eyebrow, "eyebrow" + (m_EyebrowType+1) );


		//Clothes and stuff
		//Torso1
		switch (m_TorsoType) {
		//TuckedShirt_Torso1
		case TorsoType.TuckedShirt_Torso1:
			// Tucked-shirt torsos fill only the Torso slot, using the enum name as the attachment,
			// for example TuckedShirt_Torso3 gives "TuckedShirt_Torso3". The back and over-bottoms
			// slots are blanked.
			ApplySub( SlotType.Torso, m_TorsoType.ToString(), m_Color_Torso );
			ApplySub( SlotType.Torso_Back, BLANK );
			ApplySub( SlotType.Torso_OverBottoms, BLANK );
			break;
			//TuckedShirt_Torso2
		case TorsoType.TuckedShirt_Torso2:
			ApplySub( SlotType.Torso, m_TorsoType.ToString(), m_Color_Torso );
			ApplySub( SlotType.Torso_Back, BLANK );
			ApplySub( SlotType.Torso_OverBottoms, BLANK );
			break;
			//TuckedShirt_Torso3
		case TorsoType.TuckedShirt_Torso3:
			ApplySub( SlotType.Torso, m_TorsoType.ToString(), m_Color_Torso );
			ApplySub( SlotType.Torso_Back, BLANK );
			ApplySub( SlotType.Torso_OverBottoms, BLANK );
			break;
			//TuckedShirt_Torso4
		case TorsoType.TuckedShirt_Torso4:
			ApplySub( SlotType.Torso, m_TorsoType.ToString(), m_Color_Torso );
			ApplySub( SlotType.Torso_Back, BLANK );
			ApplySub( SlotType.Torso_OverBottoms, BLANK );
			break;
			//TuckedShirt_Torso5
		case TorsoType.TuckedShirt_Torso5:
			ApplySub( SlotType.Torso, m_TorsoType.ToString(), m_Color_Torso );
			ApplySub( SlotType.Torso_Back, BLANK );
			ApplySub( SlotType.Torso_OverBottoms, BLANK );
			break;
			//TuckedShirt_Torso6
		case TorsoType.TuckedShirt_Torso6:
			ApplySub( SlotType.Torso, m_TorsoType.ToString(), m_Color_Torso );
			ApplySub( SlotType.Torso_Back, BLANK );
			ApplySub( SlotType.Torso_OverBottoms, BLANK );
			break;
			//TuckedShirt_Torso_Color
		case TorsoType.TuckedShirt_Torso_Color:
			// The color variant's enum name differs from its attachment, so the name
			// "TuckedShirt_Torso7" is written out instead of using ToString().
			ApplySub( SlotType.Torso, "TuckedShirt_Torso7", m_Color_Torso );
			ApplySub( SlotType.Torso_Back, BLANK );
			ApplySub( SlotType.Torso_OverBottoms, BLANK );
			break;
			//FurJacket_Torso1
		case TorsoType.FurJacket_Torso1:
			// Jackets and jumpers leave Torso blank and split into two pieces. "<type>_Back" goes
			// into Torso_Back, and the enum name goes into Torso_OverBottoms, both with the torso
			// color. Every torso case writes all three torso slots.
			ApplySub( SlotType.Torso, BLANK );
			ApplySub( SlotType.Torso_Back, "FurJacket_Torso1_Back", m_Color_Torso );
			ApplySub( SlotType.Torso_OverBottoms, m_TorsoType.ToString(), m_Color_Torso );
			break;
			//FurJacket_Torso2
		case TorsoType.FurJacket_Torso2:
			ApplySub( SlotType.Torso, BLANK );
			ApplySub( SlotType.Torso_Back, "FurJacket_Torso2_Back", m_Color_Torso );
			ApplySub( SlotType.Torso_OverBottoms, m_TorsoType.ToString(), m_Color_Torso );
			break;
		//FurJacket_Torso3
		case TorsoType.FurJacket_Torso3:
			ApplySub( SlotType.Torso, BLANK );
			ApplySub( SlotType.Torso_Back, "FurJacket_Torso3_Back", m_Color_Torso );
			ApplySub( SlotType.Torso_OverBottoms, m_TorsoType.ToString(), m_Color_Torso );
			break;
		//LJumper_Torso1
		case TorsoType.LJumper_Torso1:
			ApplySub( SlotType.Torso, BLANK );
			ApplySub( SlotType.Torso_Back, "LJumper_Torso1_Back", m_Color_Torso );
			ApplySub( SlotType.Torso_OverBottoms, m_TorsoType.ToString(), m_Color_Torso );
			break;
		//LJumper_Torso2
		case TorsoType.LJumper_Torso2:
			ApplySub( SlotType.Torso, BLANK );
			ApplySub( SlotType.Torso_Back, "LJumper_Torso2_Back", m_Color_Torso );
			ApplySub( SlotType.Torso_OverBottoms, m_TorsoType.ToString(), m_Color_Torso );
			break;
		//LJumper_Torso3
		case TorsoType.LJumper_Torso3:
			ApplySub( SlotType.Torso, BLANK );
			ApplySub( SlotType.Torso_Back, "LJumper_Torso3_Back", m_Color_Torso );
			ApplySub( SlotType.Torso_OverBottoms, m_TorsoType.ToString(), m_Color_Torso );
			break;
		//LeatherJacket_Torso1
		case TorsoType.LeatherJacket_Torso1:
			ApplySub( SlotType.Torso, BLANK );
			ApplySub( SlotType.Torso_Back, "LeatherJacket_Torso1_Back", m_Color_Torso );
			ApplySub( SlotType.Torso_OverBottoms, m_TorsoType.ToString(), m_Color_Torso );
			break;
		//LeatherJacket_Torso2
		case TorsoType.LeatherJacket_Torso2:
			ApplySub( SlotType.Torso, BLANK );
			ApplySub( SlotType.Torso_Back, "LeatherJacket_Torso2_Back", m_Color_Torso );
			ApplySub( SlotType.Torso_OverBottoms, m_TorsoType.ToString(), m_Color_Torso );
			break;
		//LeatherJacket_Torso3
		case TorsoType.LeatherJacket_Torso3:
			ApplySub( SlotType.Torso, BLANK );
			ApplySub( SlotType.Torso_Back, "LeatherJacket_Torso3_Back", m_Color_Torso );
			ApplySub( SlotType.Torso_OverBottoms, m_TorsoType.ToString(), m_Color_Torso );
			break;
		//Topandshirt_Torso1
		case TorsoType.Topandshirt_Torso1:
			// Top-and-shirt torsos fill only Torso_OverBottoms and blank both Torso and
			// Torso_Back.
			ApplySub( SlotType.Torso, BLANK );
			ApplySub( SlotType.Torso_Back, BLANK );
			ApplySub( SlotType.Torso_OverBottoms, m_TorsoType.ToString(), m_Color_Torso );
			break;
		//Topandshirt_Torso2
		case TorsoType.Topandshirt_Torso2:
			ApplySub( SlotType.Torso, BLANK );
			ApplySub( SlotType.Torso_Back, BLANK );
			ApplySub( SlotType.Torso_OverBottoms, m_TorsoType.ToString(), m_Color_Torso );
			break;
		}


		//Upper Arms
		switch (m_ArmsType_Upper) {
		//TuckedShirt_1
		case ArmsType_Upper.TuckedShirt_1:
			// Upper-arm choices always fill both UpperArm_f and UpperArm_b with the upper-arm
			// color. The trailing digit follows the enum member's number.
			ApplySub( SlotType.UpperArm_f, "TuckedShirt_UpperArm_f1", m_Color_UpperArm );
			ApplySub( SlotType.UpperArm_b, "TuckedShirt_UpperArm_b1", m_Color_UpperArm );
			break;
		//TuckedShirt_2
		case ArmsType_Upper.TuckedShirt_2:
			ApplySub( SlotType.UpperArm_f, "TuckedShirt_UpperArm_f2", m_Color_UpperArm );
			ApplySub( SlotType.UpperArm_b, "TuckedShirt_UpperArm_b2", m_Color_UpperArm );
			break;
		//TuckedShirt_3
		case ArmsType_Upper.TuckedShirt_3:
			ApplySub( SlotType.UpperArm_f, "TuckedShirt_UpperArm_f3", m_Color_UpperArm );
			ApplySub( SlotType.UpperArm_b, "TuckedShirt_UpperArm_b3", m_Color_UpperArm );
			break;
		//TuckedShirt_Color
		case ArmsType_Upper.TuckedShirt_Color:
			// TuckedShirt_Color has no number in its name and takes suffix 4, for example
			// "TuckedShirt_UpperArm_f4".
			ApplySub( SlotType.UpperArm_f, "TuckedShirt_UpperArm_f4", m_Color_UpperArm );
			ApplySub( SlotType.UpperArm_b, "TuckedShirt_UpperArm_b4", m_Color_UpperArm );
			break;
		//FurJacket_1
		case ArmsType_Upper.FurJacket_1:
			ApplySub( SlotType.UpperArm_f, "FurJacket_UpperArm_f1", m_Color_UpperArm );
			ApplySub( SlotType.UpperArm_b, "FurJacket_UpperArm_b1", m_Color_UpperArm );
			break;
		//FurJacket_2
		case ArmsType_Upper.FurJacket_2:
			ApplySub( SlotType.UpperArm_f, "FurJacket_UpperArm_f2", m_Color_UpperArm );
			ApplySub( SlotType.UpperArm_b, "FurJacket_UpperArm_b2", m_Color_UpperArm );
			break;
		//FurJacket_3
		case ArmsType_Upper.FurJacket_3:
			ApplySub( SlotType.UpperArm_f, "FurJacket_UpperArm_f3", m_Color_UpperArm );
			ApplySub( SlotType.UpperArm_b, "FurJacket_UpperArm_b3", m_Color_UpperArm );
			break;
		//LJumper_1
		case ArmsType_Upper.LJumper_1:
			ApplySub( SlotType.UpperArm_f, "LJumper_UpperArm_f1", m_Color_UpperArm );
			ApplySub( SlotType.UpperArm_b, "LJumper_UpperArm_b1", m_Color_UpperArm );
			break;
		//LJumper_2
		case ArmsType_Upper.LJumper_2:
			ApplySub( SlotType.UpperArm_f, "LJumper_UpperArm_f2", m_Color_UpperArm );
			ApplySub( SlotType.UpperArm_b, "LJumper_UpperArm_b2", m_Color_UpperArm );
			break;
		//LJumper_3
		case ArmsType_Upper.LJumper_3:
			ApplySub( SlotType.UpperArm_f, "LJumper_UpperArm_f3", m_Color_UpperArm );
			ApplySub( SlotType.UpperArm_b, "LJumper_UpperArm_b3", m_Color_UpperArm );
			break;
		//LeatherJacket_1
		case ArmsType_Upper.LeatherJacket_1:
			ApplySub( SlotType.UpperArm_f, "LeatherJacket_UpperArm_f1", m_Color_UpperArm );
			ApplySub( SlotType.UpperArm_b, "LeatherJacket_UpperArm_b1", m_Color_UpperArm );
			break;
		//LeatherJacket_2
		case ArmsType_Upper.LeatherJacket_2:
			ApplySub( SlotType.UpperArm_f, "LeatherJacket_UpperArm_f2", m_Color_UpperArm );
			ApplySub( SlotType.UpperArm_b, "LeatherJacket_UpperArm_b2", m_Color_UpperArm );
			break;
		//LeatherJacket_3
		case ArmsType_Upper.LeatherJacket_3:
			ApplySub( SlotType.UpperArm_f, "LeatherJacket_UpperArm_f3", m_Color_UpperArm );
			ApplySub( SlotType.UpperArm_b, "LeatherJacket_UpperArm_b3", m_Color_UpperArm );
			break;
		//Topandshirt_1
		case ArmsType_Upper.Topandshirt_1:
			// Attachment names are case-sensitive literals and must match the skeleton's names
			// exactly as written here.
			ApplySub( SlotType.UpperArm_f, "Topandshirt_Upperarm_f1", m_Color_UpperArm );
			ApplySub( SlotType.UpperArm_b, "Topandshirt_UpperArm_b1", m_Color_UpperArm );
			break;
		//Topandshirt_2
		case ArmsType_Upper.Topandshirt_2:
			ApplySub( SlotType.UpperArm_f, "Topandshirt_Upperarm_f2", m_Color_UpperArm );
			ApplySub( SlotType.UpperArm_b, "Topandshirt_UpperArm_b2", m_Color_UpperArm );
			break;

		}

		//LowerArm
		switch (m_ArmsType_Lower)
		{
		//Blank
		case ArmsType_Lower.Blank:
			// Blank clears both lower-arm slots without a color. The other cases set both slots
			// with the lower-arm color.
			ApplySub( SlotType.LowerArm_f, BLANK );
			ApplySub( SlotType.LowerArm_b, BLANK );
			break;
		//FurJacket_1
		case ArmsType_Lower.FurJacket_1:
			ApplySub( SlotType.LowerArm_f, "FurJacket_LowerArm_f1", m_Color_LowerArm );
			ApplySub( SlotType.LowerArm_b, "FurJacket_LowerArm_b1", m_Color_LowerArm );
			break;
		//FurJacket_2
		case ArmsType_Lower.FurJacket_2:
			ApplySub( SlotType.LowerArm_f, "FurJacket_LowerArm_f2", m_Color_LowerArm );
			ApplySub( SlotType.LowerArm_b, "FurJacket_LowerArm_b2", m_Color_LowerArm );
			break;
		//FurJacket_3
		case ArmsType_Lower.FurJacket_3:
			ApplySub( SlotType.LowerArm_f, "FurJacket_LowerArm_f3", m_Color_LowerArm );
			ApplySub( SlotType.LowerArm_b, "FurJacket_LowerArm_b3", m_Color_LowerArm );
			break;
		//LJumper_1
		case ArmsType_Lower.LJumper_1:
			ApplySub( SlotType.LowerArm_f, "LJumper_LowerArm_f1", m_Color_LowerArm );
			ApplySub( SlotType.LowerArm_b, "LJumper_LowerArm_b1", m_Color_LowerArm );
			break;
		//LJumper_2
		case ArmsType_Lower.LJumper_2:
			ApplySub( SlotType.LowerArm_f, "LJumper_LowerArm_f2", m_Color_LowerArm );
			ApplySub( SlotType.LowerArm_b, "LJumper_LowerArm_b2", m_Color_LowerArm );
			break;
		//LJumper_3
		case ArmsType_Lower.LJumper_3:
			ApplySub( SlotType.LowerArm_f, "LJumper_LowerArm_f3", m_Color_LowerArm );
			ApplySub( SlotType.LowerArm_b, "LJumper_LowerArm_b3", m_Color_LowerArm );
			break;
		//LeatherJacket_1
		case ArmsType_Lower.LeatherJacket_1:
			ApplySub( SlotType.LowerArm_f, "LeatherJacket_LowerArm_f1", m_Color_LowerArm );
			ApplySub( SlotType.LowerArm_b, "LeatherJacket_LowerArm_b1", m_Color_LowerArm );
			break;
		//LeatherJacket_2
		case ArmsType_Lower.LeatherJacket_2:
			ApplySub( SlotType.LowerArm_f, "LeatherJacket_LowerArm_f2", m_Color_LowerArm );
			ApplySub( SlotType.LowerArm_b, "LeatherJacket_LowerArm_b2", m_Color_LowerArm );
			break;
		//LeatherJacket_3
		case ArmsType_Lower.LeatherJacket_3:
			ApplySub( SlotType.LowerArm_f, "LeatherJacket_LowerArm_f3", m_Color_LowerArm );
			ApplySub( SlotType.LowerArm_b, "LeatherJacket_LowerArm_b3", m_Color_LowerArm );
			break;
		//Topandshirt_1
		case ArmsType_Lower.Topandshirt_1:
			ApplySub( SlotType.LowerArm_f, "Topandshirt_LowerArm_f1", m_Color_LowerArm );
			ApplySub( SlotType.LowerArm_b, "Topandshirt_LowerArm_b1", m_Color_LowerArm );
			break;
		//Topandshirt_2
		case ArmsType_Lower.Topandshirt_2:
			ApplySub( SlotType.LowerArm_f, "Topandshirt_LowerArm_f2", m_Color_LowerArm );
			ApplySub( SlotType.LowerArm_b, "Topandshirt_LowerArm_b2", m_Color_LowerArm );
			break;
		}

		//Tights
		switch (m_TightsType)
		{
		//Blank
		case TightsType.Blank:
			// Tights are never tinted. Each case uses the no-color overload for both leg slots,
			// and Blank clears both.
			ApplySub(SlotType.LegF_tights, BLANK);
			ApplySub(SlotType.LegB_tights, BLANK);
			break;
		//Tights1
		case TightsType.Tights1:
			ApplySub(SlotType.LegF_tights, "Leg_f _tight1");
			ApplySub(SlotType.LegB_tights, "Leg_b_tight1");
			break;
		//Tights2
		case TightsType.Tights2:
			// The Tights2 member maps to the "tight3" attachments, not "tight2".
			ApplySub(SlotType.LegF_tights, "Leg_f_tight3");
			ApplySub(SlotType.LegB_tights, "Leg_b_tight3");
			break;
		}


		//Bottoms
		switch (m_BottomsType)
		{
		//Skirt1
		case BottomsType.Skirt1:
			// Skirts fill only the hips slot with the bottoms color and blank Leg_f and Leg_b.
			// Switching from jeans to a skirt therefore removes the jean legs.
			ApplySub(SlotType.hips, "Skirt1", m_Color_Bottoms);
			ApplySub(SlotType.Leg_f, BLANK);
			ApplySub(SlotType.Leg_b, BLANK);
			break;
		//Skirt2
		case BottomsType.Skirt2:
			ApplySub(SlotType.hips, "Skirt2", m_Color_Bottoms);
			ApplySub(SlotType.Leg_f, BLANK);
			ApplySub(SlotType.Leg_b, BLANK);
			break;
		//Skirt3
		case BottomsType.Skirt3:
			ApplySub(SlotType.hips, "Skirt3", m_Color_Bottoms);
			ApplySub(SlotType.Leg_f, BLANK);
			ApplySub(SlotType.Leg_b, BLANK);
			break;
		//Skirt_Color
		case BottomsType.Skirt_Color:
			// Skirt_Color maps to the attachment "Skirt4".
			ApplySub(SlotType.hips, "Skirt4", m_Color_Bottoms);
			ApplySub(SlotType.Leg_f, BLANK);
			ApplySub(SlotType.Leg_b, BLANK);
			break;
		//Rollup_jeans_1
		case BottomsType.Rollup_jeans_1:
			// Jeans fill the hips and both leg slots, all tinted with the bottoms color. Each
			// variant has its own literal names, so the spellings differ between variants.
			ApplySub(SlotType.hips, "rollup_jeans_hips1", m_Color_Bottoms);
			ApplySub(SlotType.Leg_f, "Rollup_jeans_leg_f1", m_Color_Bottoms);
			ApplySub(SlotType.Leg_b, "Rollup_jeans_leg_b1", m_Color_Bottoms);
			break;
		//Rollup_jeans_2
		case BottomsType.Rollup_jeans_2:
			ApplySub(SlotType.hips, "Rollup_jeans_hips2", m_Color_Bottoms);
			ApplySub(SlotType.Leg_f, "Rollup_jeans_legs_f2", m_Color_Bottoms);
			ApplySub(SlotType.Leg_b, "Rollup_jeans_legs_b2", m_Color_Bottoms);
			break;
		//Rollup_jeans_Color
		case BottomsType.Rollup_jeans_Color:
			ApplySub(SlotType.hips, "Rollup_jeans_hips3", m_Color_Bottoms);
			ApplySub(SlotType.Leg_f, "Rollup_jeans_legs_f3", m_Color_Bottoms);
			ApplySub(SlotType.Leg_b, "Rollup_jeans_legs_b3", m_Color_Bottoms);
			break;
		}


		//Feet
		switch (m_FeetType)
		{
		//Haels
		case FeetType.Heels:
			// Every feet type writes Foot_f and Foot_b_boots with the shoe color. The back foot
			// always uses the slot named Foot_b_boots, whatever the shoe.
			ApplySub(SlotType.Foot_f, "Heel2_f", m_Color_Shoes);
			ApplySub(SlotType.Foot_b_boots, "Heel2_b", m_Color_Shoes);
			break;
		//Boots
		case FeetType.Boots:
			ApplySub(SlotType.Foot_f, "Boot2_f", m_Color_Shoes);
			ApplySub(SlotType.Foot_b_boots, "Boot2_b", m_Color_Shoes);
			break;
		//Sneakers
		case FeetType.Sneakers:
			ApplySub(SlotType.Foot_f, "Sneaker_f", m_Color_Shoes);
			ApplySub(SlotType.Foot_b_boots, "Sneaker_b", m_Color_Shoes);
			break;
		//Cowboy
		case FeetType.Cowboy:
			ApplySub(SlotType.Foot_f, "Cowboyboots_f", m_Color_Shoes);
			ApplySub(SlotType.Foot_b_boots, "Cowboyboots_b", m_Color_Shoes);
			break;
		//Loafers
		case FeetType.Loafers:
			ApplySub(SlotType.Foot_f, "Loafer_f", m_Color_Shoes);
			ApplySub(SlotType.Foot_b_boots, "Loafer_b", m_Color_Shoes);
			break;
		//Sandals
		case FeetType.Sandals:
			ApplySub(SlotType.Foot_f, "Sandals_f", m_Color_Shoes);
			ApplySub(SlotType.Foot_b_boots, "Sandals_b", m_Color_Shoes);
			break;
		}
	}



	/// <summary>
	/// Entry point for styling an entity. The entity is stored first because Apply() and every
	/// ApplySub read it from the field, not from a parameter. Later calls to Apply() reuse the same
	/// entity until this is called again.
	/// </summary>
	public void Apply(cEntity e)
	{	
		//Link entity
		m_LinkedEntity = e;

		//Do it!
		Apply();
	}











	/// <summary>
	/// Changes only a slot's color, with the slot given as a raw string. It passes the linked
	/// entity's helper, the cColor and true to cUtil.spine_ChangeAttachment_ColorOnly.
	/// </summary>
	public void ApplySub(string slot, cColor color)
	{
		cUtil.spine_ChangeAttachment_ColorOnly(m_LinkedEntity.mSpineHelper, slot, color, true);
	}

	public void ApplySub(SlotType slot, string attachment)
	{
		// The attachment name is passed by ref, but it is this method's own parameter. Any change
		// the helper makes stays local and never reaches Apply. No color is given: null and false
		// are passed.
		cUtil.spine_ChangeAttachment(m_LinkedEntity.mSpineHelper, slot.ToString(), ref attachment, null, false);
	}

	public void ApplySub(SlotType slot, string attachment, Color color)
	{
		// Wraps the UnityEngine Color in a new cColor on each call and passes true along with it,
		// unlike the no-color overload above.
		cUtil.spine_ChangeAttachment(m_LinkedEntity.mSpineHelper, slot.ToString(), ref attachment, new cColor(color), true);
	}
}
