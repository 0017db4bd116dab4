/*
 * Builds this variant's item database and the Spine skin sets that dress the player in equipment.
 * Awake registers the first instance as the persistent singleton. loadDatabase then sizes the
 * shared item arrays from the item enum and builds one cItemData per enum value through crN. crN
 * pairs each record with the entry at the same index in mDBItemSO.mItemData. The skin helpers wrap
 * attachment names and colours for the static slot objects, and craft_AddEntityInfoToData rescales
 * craft data once from the monster that drops it.
 */
using UnityEngine;

public class DBItemTQ : DBItem
{
    /// <summary>
    /// Values run from 0 to 100 with no gaps, which is 101 entries. loadDatabase walks them by
    /// casting a counter, and crN uses each value as an index into mDBItemSO.mItemData. New values
    /// must therefore continue the sequence, and that array needs an entry for each one.
    /// </summary>
    public enum item
    {
        none = 0,
        ufoHat_PinkyPanda = 1,
        flewfie_Hat_01 = 2,
        flewfie_Hat_02 = 3,
        flewfie_Hat_03 = 4,
        flewfie_Hat_04 = 5,
        flewfie_Hat_05 = 6,
        flewfie_Hat_06 = 7,
        flewfie_Hat_07 = 8,
        flewfie_Hat_08 = 9,
        flewfie_Hat_09 = 10,
        flewfie_Hat_10 = 11,
        flewfie_Hat_11 = 12,
        flewfie_Hat_12 = 13,
        flewfie_Hat_13 = 14,
        flewfie_Hat_14 = 15,
        flewfie_Hat_15 = 16,
        flewfie_Body_01 = 17,
        flewfie_Body_02 = 18,
        flewfie_Body_03 = 19,
        flewfie_Body_04 = 20,
        flewfie_Body_05 = 21,
        flewfie_Body_06 = 22,
        flewfie_Body_07 = 23,
        flewfie_Body_08 = 24,
        flewfie_Body_09 = 25,
        flewfie_Body_10 = 26,
        flewfie_Body_11 = 27,
        flewfie_Body_12 = 28,
        flewfie_Body_13 = 29,
        flewfie_Body_14 = 30,
        flewfie_Body_15 = 31,
        ufo_Antenna_01 = 32,
        ufo_Antenna_02 = 33,
        ufo_Antenna_03 = 34,
        ufo_Antenna_04 = 35,
        ufo_Antenna_05 = 36,
        ufo_Antenna_06 = 37,
        ufo_Antenna_07 = 38,
        ufo_Antenna_08 = 39,
        ufo_Antenna_09 = 40,
        ufo_Antenna_10 = 41,
        ufo_Antenna_11 = 42,
        ufo_Antenna_12 = 43,
        ufo_Antenna_13 = 44,
        ufo_Antenna_14 = 45,
        ufo_Antenna_15 = 46,
        ufo_Body_01 = 47,
        ufo_Body_02 = 48,
        ufo_Body_03 = 49,
        ufo_Body_04 = 50,
        ufo_Body_05 = 51,
        ufo_Body_06 = 52,
        ufo_Body_07 = 53,
        ufo_Body_08 = 54,
        ufo_Body_09 = 55,
        ufo_Body_10 = 56,
        ufo_Body_11 = 57,
        ufo_Body_12 = 58,
        ufo_Body_13 = 59,
        ufo_Body_14 = 60,
        ufo_Body_15 = 61,
        ufo_Bullet_01 = 62,
        ufo_Bullet_02 = 63,
        ufo_Bullet_03 = 64,
        ufo_Bullet_04 = 65,
        ufo_Bullet_05 = 66,
        ufo_Bullet_06 = 67,
        ufo_Bullet_07 = 68,
        ufo_Bullet_08 = 69,
        ufo_Bullet_09 = 70,
        ufo_Bullet_10 = 71,
        ufo_Bullet_11 = 72,
        ufo_Bullet_12 = 73,
        ufo_Bullet_13 = 74,
        ufo_Bullet_14 = 75,
        ufo_Bullet_15 = 76,
        ufo_Glass_01 = 77,
        ufo_Glass_02 = 78,
        ufo_Glass_03 = 79,
        ufo_Glass_04 = 80,
        ufo_Glass_05 = 81,
        ufo_Glass_06 = 82,
        ufo_Glass_07 = 83,
        ufo_Glass_08 = 84,
        ufo_Glass_09 = 85,
        ufo_Glass_10 = 86,
        ufo_Glass_11 = 87,
        ufo_Glass_12 = 88,
        ufo_Glass_13 = 89,
        ufo_Glass_14 = 90,
        ufo_Glass_15 = 91,
        questItem_PinkyPandaKey = 92,
        ufo_Antenna_16 = 93,
        ufo_Antenna_17 = 94,
        ufo_Body_16 = 95,
        ufo_Body_17 = 96,
        ufo_Bullet_16 = 97,
        ufo_Bullet_17 = 98,
        ufo_Glass_16 = 99,
        ufo_Glass_17 = 100,


    }
    /// <summary>
    /// Set together with mInstance in Awake, so code can reach the instance as this subclass
    /// without casting.
    /// </summary>
    public static DBItemTQ mSpecificClassInstance = null;
    /// <summary>
    /// A one-element array; nothing in this class fills it.
    /// </summary>
    public static cRandomSpecialItemDrop_ItemDataGroup[] mRandomSpecialItemDrop_ItemDataGroups = new cRandomSpecialItemDrop_ItemDataGroup[1];

    /// <summary>
    /// The crafting ids are not contiguous: 0 to 5, then 10, 15, 20, 21, 25, 30 to 32 and 100.
    /// </summary>
    public const int CRAFT_ALCHEMY_HP = 0;
    public const int CRAFT_ALCHEMY_MP = 1;
    public const int CRAFT_ALCHEMY_POWER = 2;
    public const int CRAFT_ALCHEMY_HASTE = 3;
    public const int CRAFT_ALCHEMY_BRAIN = 4;
    public const int CRAFT_ALCHEMY_ELIXER = 5;
    public const int CRAFT_ALCHEMY_TEA = 10;
    public const int CRAFT_ALCHEMY_CREATURE = 15;
    public const int CRAFT_ALCHEMY_WING = 20;
    public const int CRAFT_ALCHEMY_PORTAL = 21;

    public const int CRAFT_SMITH = 25;

    public const int CRAFT_JEWEL_SOUL = 30;
    public const int CRAFT_JEWEL_KNOWLEDGE = 31;
    public const int CRAFT_JEWEL_JUSTICE = 32;

    public const int CRAFT_SIMPLEINGREDIENT = 100;

    /// <summary>
    /// The slots are static and shared by every instance, and skinWeap_Offhand matches them by
    /// reference. Replacing one of these objects would stop that mapping from recognising skins
    /// built with the old object.
    /// </summary>
    public static cSpineHelper_ManualSkin_EfficientSlot mPlayerSlotBody = new cSpineHelper_ManualSkin_EfficientSlot("equipTorso");
    public static cSpineHelper_ManualSkin_EfficientSlot mPlayerSlotWings = new cSpineHelper_ManualSkin_EfficientSlot("wings");
    public static cSpineHelper_ManualSkin_EfficientSlot mPlayerSlotHat = new cSpineHelper_ManualSkin_EfficientSlot("hat");
    public static cSpineHelper_ManualSkin_EfficientSlot mPlayerSlotHair = new cSpineHelper_ManualSkin_EfficientSlot("hair");

    public static cSpineHelper_ManualSkin_EfficientSlot mPlayerSlotWeapB = new cSpineHelper_ManualSkin_EfficientSlot("weapb");
    public static cSpineHelper_ManualSkin_EfficientSlot mPlayerSlotWeapMaceChainB = new cSpineHelper_ManualSkin_EfficientSlot("maceChainB");
    public static cSpineHelper_ManualSkin_EfficientSlot mPlayerSlotWeapMaceBallB = new cSpineHelper_ManualSkin_EfficientSlot("maceBallB");
    public static cSpineHelper_ManualSkin_EfficientSlot mPlayerSlotWeapF = new cSpineHelper_ManualSkin_EfficientSlot("weapf");
    public static cSpineHelper_ManualSkin_EfficientSlot mPlayerSlotWeapMaceChainF = new cSpineHelper_ManualSkin_EfficientSlot("maceChainF");
    public static cSpineHelper_ManualSkin_EfficientSlot mPlayerSlotWeapMaceBallF = new cSpineHelper_ManualSkin_EfficientSlot("maceBallF");

    public static cSpineHelper_ManualSkin_EfficientSlot mPlayerSlotHips = new cSpineHelper_ManualSkin_EfficientSlot("de_Human_hips");
    public static cSpineHelper_ManualSkin_EfficientSlot mPlayerSlotLegBU = new cSpineHelper_ManualSkin_EfficientSlot("equip_LegBU");
    public static cSpineHelper_ManualSkin_EfficientSlot mPlayerSlotLegBL = new cSpineHelper_ManualSkin_EfficientSlot("equip_LegBL");
    public static cSpineHelper_ManualSkin_EfficientSlot mPlayerSlotLegFU = new cSpineHelper_ManualSkin_EfficientSlot("equip_LegFU");
    public static cSpineHelper_ManualSkin_EfficientSlot mPlayerSlotLegFL = new cSpineHelper_ManualSkin_EfficientSlot("equip_LegFL");
    public static cSpineHelper_ManualSkin_EfficientSlot mPlayerSlotWaistRobe = new cSpineHelper_ManualSkin_EfficientSlot("waistRobe");
    public static cSpineHelper_ManualSkin_EfficientSlot mPlayerSlotCape = new cSpineHelper_ManualSkin_EfficientSlot("cape");

    public cAudioCollection_Item mAudioCollection_Equipment;
    public cAudioCollection_Item mAudioCollection_WeaponGeneric;
    public cAudioCollection_Item mAudioCollection_EnemyProjectile;

    public void Awake()
    {
        // A second copy destroys only this component, not its GameObject, and returns before
        // touching either static field, so the first instance stays registered.
        if(mInstance != null)
        {
            Destroy(this);
            return;
        }

        mInstance = this;
        mSpecificClassInstance = this;

        // Keeps the surviving instance alive across scene loads.
        DontDestroyOnLoad(this);
       
    }

    public override void loadDatabase()
    {
        // One empty-equip skin per equipment slot; the elements start null.
        DBItem.mSpineManualSkin_EmptyEquip = new cSpineHelper_ManualSkin[DBEquipSlot.mTotal];

        cColor heroLevelCol = new cColor(0.88f, 0.95f, 0.95f, 1.0f);
        cColor monsterLevelCol = new cColor(128.0f / 256, 128.0f / 256, 128.0f / 256, 1.0f);

        // Sizes the shared item arrays to the enum's count, 101 with the values above.
        DBItem.setArraySize(System.Enum.GetValues(typeof(DBItemTQ.item)).Length);

        int ownerTag = 0;

        // Physical
        // Fire
        // Ice
        // Earth
        // Dark
        // Light
        cColor col_Physcial = new cColor(true, 255, 55, 55, 255);
        cColor col_Fire = new cColor(true, 255, 130, 255, 255);
        cColor col_Ice = new cColor(true, 160, 255, 66, 255);
        cColor col_Earth = new cColor(true, 96, 246, 230, 255);
        cColor col_Light = new cColor(true, 254, 245, 101, 255);
        cColor col_Dark = new cColor(true, 229, 145, 71, 255);
        cColor col_Spritual = new cColor(true, 90, 196, 240, 255);
        cColor col_Arcane = new cColor(true, 64, 116, 174, 255);
        cColor col_Plant = new cColor(true, 175, 67, 211, 255);
        cColor col_Bodily = new cColor(true, 156, 59, 66, 255);

        cColor col_None = new cColor(true, 245, 245, 245, 255);

        cElementData rPhysical = DBElementTQ.rPhysical;
        cElementData rFire = DBElementTQ.rFire;
        cElementData rIce = DBElementTQ.rIce;
        cElementData rEarth = DBElementTQ.rEarth;
        cElementData rDark = DBElementTQ.rDark;
        cElementData rLight = DBElementTQ.rLight;

        int a = 0;

        int itemsTotal = System.Enum.GetValues(typeof(DBItemTQ.item)).Length;

        // The field is reassigned on each pass, so when the loop ends it holds the data built for
        // the last value, ufo_Glass_17 (100).
        for (int i = 0; i < itemsTotal; ++i)
        {
            mCurrencyItemData = crN(((item)i), a);
        }

        cUtil.log("Database item TQ loaded! Total=" + mTotal);

        // The default combat projectiles are cleared after the items are built.
        DBItem.mDefaultCombatProjectile = null;
        DBItem.mDefaultCombatProjectile_MapObject = null;
        
    }


    /// <summary>
    /// Base types 1, 3, 6, 7 and 8 stack; 2, 9 and any other value do not. For example, 7 returns
    /// true and 4 falls to default and returns false.
    /// </summary>
    public static bool calcDoesStackBasedOnItemBaseType(int itemTypeIn)
    {
        switch (itemTypeIn)
        {
            //quest item
            case 1: return true;
            //item
            case 3: return true;
            //spell
            case 6: return true;
            //recipe
            case 7: return true;
            //group
            case 8: return true;
            // currency
            case 9: return false;
            case 2: return false;
            //
            default: return false;
        }
    }

    /// <summary>
    /// Always fills all three back weapon slots. A weapon without a mace passes the default empty
    /// names and null colours for the chain and ball entries.
    /// </summary>
    public cSpineHelper_ManualSkin skinWeap(string spineSkinNameIn, cColor colIn, string maceChain = "", cColor maceChainCol = null, string maceBall = "", cColor maceBallCol = null)
    {
        return new cSpineHelper_ManualSkin(new cSpineHelper_ManualSkin_Data[] {
new cSpineHelper_ManualSkin_Data(mPlayerSlotWeapB, spineSkinNameIn, colIn),
new cSpineHelper_ManualSkin_Data(mPlayerSlotWeapMaceChainB, maceChain, maceChainCol),
new cSpineHelper_ManualSkin_Data(mPlayerSlotWeapMaceBallB, maceBall, maceBallCol)
});
    }

    /// <summary>
    /// Targets the front weapon slots, and the chain and ball entries are always empty with null
    /// colour.
    /// </summary>
    public cSpineHelper_ManualSkin skinShield(string spineSkinNameIn, cColor colIn = null)
    {
        return new cSpineHelper_ManualSkin(new cSpineHelper_ManualSkin_Data[] {
new cSpineHelper_ManualSkin_Data(mPlayerSlotWeapF, spineSkinNameIn, colIn),
new cSpineHelper_ManualSkin_Data(mPlayerSlotWeapMaceChainF, "", null),
new cSpineHelper_ManualSkin_Data(mPlayerSlotWeapMaceBallF, "", null)
});
    }

    /// <summary>
    /// Sets exactly one of the two hair flags: show hair when stillShowHair is true, otherwise
    /// remove it.
    /// </summary>
    public cSpineHelper_ManualSkin skinHat(string spineSkinNameIn, cColor colIn = null, bool stillShowHair = false)
    {
        cSpineHelper_ManualSkin temp = new cSpineHelper_ManualSkin(new cSpineHelper_ManualSkin_Data[] {
new cSpineHelper_ManualSkin_Data(mPlayerSlotHat, spineSkinNameIn, colIn)
});
        if (stillShowHair)
        {
            temp.mSPECIAL_SHOW_HAIR_FROM_PLAYER = true;
        }
        else
        {
            temp.mSPECIAL_REMOVE_HAIR_FROM_PLAYER = true;
        }
        return temp;
    }

    /// <summary>
    /// The wings slot is always included and gets an empty name unless wings are given.
    /// </summary>
    public cSpineHelper_ManualSkin skinBody(string spineSkinNameIn, cColor colIn = null, string wings = "", cColor wingsCol = null)
    {
        return new cSpineHelper_ManualSkin(new cSpineHelper_ManualSkin_Data[] {
            new cSpineHelper_ManualSkin_Data(mPlayerSlotBody, spineSkinNameIn, colIn),
new cSpineHelper_ManualSkin_Data(mPlayerSlotWings, wings, wingsCol)
});
    }

    /// <summary>
    /// Produces six entries. The hips always use the fixed "de_Human_clothes_hips" attachment
    /// tinted by hipColIn. Both upper-leg slots share colU, and both lower-leg slots share colL.
    /// </summary>
    public cSpineHelper_ManualSkin skinLegs(cColor hipColIn, string FU, string BU, cColor colU = null, string FL = "", string BL = "", cColor colL = null, string waistRobe = "", cColor colWaistRobe = null)
    {
        return new cSpineHelper_ManualSkin(new cSpineHelper_ManualSkin_Data[] {
new cSpineHelper_ManualSkin_Data(mPlayerSlotHips, "de_Human_clothes_hips", hipColIn),
new cSpineHelper_ManualSkin_Data(mPlayerSlotLegBU, BU, colU),
new cSpineHelper_ManualSkin_Data(mPlayerSlotLegFU, FU, colU),
new cSpineHelper_ManualSkin_Data(mPlayerSlotLegBL, BL, colL),
new cSpineHelper_ManualSkin_Data(mPlayerSlotLegFL, FL, colL),
new cSpineHelper_ManualSkin_Data(mPlayerSlotWaistRobe, waistRobe, colWaistRobe)
});
    }

    public cSpineHelper_ManualSkin skinCape(string spineSkinNameIn, cColor colIn = null)
    {
        return new cSpineHelper_ManualSkin(new cSpineHelper_ManualSkin_Data[] {
new cSpineHelper_ManualSkin_Data(mPlayerSlotCape, spineSkinNameIn, colIn)
});
    }

    /// <summary>
    /// Returns null for null input. Otherwise it copies each entry's attachment name and colour and
    /// swaps back slots for their front counterparts by reference comparison. For example, a
    /// skinWeap result maps weapb to weapf, maceChainB to maceChainF and maceBallB to maceBallF. An
    /// entry whose slot is none of those three keeps the null slot it was created with.
    /// </summary>
    public cSpineHelper_ManualSkin skinWeap_Offhand(cSpineHelper_ManualSkin skinIn)
    {
        if (skinIn == null) return null;
        cSpineHelper_ManualSkin temp = new cSpineHelper_ManualSkin(new cSpineHelper_ManualSkin_Data[skinIn.mData.Length]);
        for (int i = 0; i < skinIn.mData.Length; ++i)
        {
            temp.mData[i] = new cSpineHelper_ManualSkin_Data(null, skinIn.mData[i].mAttachmentName, skinIn.mData[i].mColor);
            if(skinIn.mData[i].mEfficientSlot == mPlayerSlotWeapB)
            {
                temp.mData[i].mEfficientSlot = mPlayerSlotWeapF;
            }
            else if(skinIn.mData[i].mEfficientSlot == mPlayerSlotWeapMaceChainB)
            {
                temp.mData[i].mEfficientSlot = mPlayerSlotWeapMaceChainF;
            }
            else if (skinIn.mData[i].mEfficientSlot == mPlayerSlotWeapMaceBallB)
            {
                temp.mData[i].mEfficientSlot = mPlayerSlotWeapMaceBallF;
            }
        }
        return temp;
    }


    /// <summary>
    /// Every item is first built as a consumable through DBItem.cr with fixed arguments. It is then
    /// linked to the asset entry whose index equals the enum value, so mDBItemSO must already be
    /// assigned.
    /// </summary>
    public cItemData crN(item enumIn, int testVal)
    {

        cItemData itemData = new cItemData();
        DBItem.cr(
           ref itemData,
           BASETYPE_CONSUMABLE,
           null,
           0.5f,
           1,
           null,
           null,
           null,
           null,
           null,
           0,
           false
           );
        itemData.mItemNewData = mDBItemSO.mItemData[(int)enumIn];
        return itemData;
    }

    /// <summary>
    /// The base price passes through unchanged.
    /// </summary>
    public int calcPriceConsumable(int basePriceIn)
    {
        return basePriceIn;
    }

    /// <summary>
    /// A linear price; level 4 gives 1100. calcPriceEquipment uses the same formula.
    /// </summary>
    public int calcPriceWeapon(int levelIn)
    {
        return ((levelIn * 275));
    }

    public int calcPriceEquipment(int levelIn)
    {
        return ((levelIn * 275));
    }



    /// <summary>
    /// Both slot fields start at -1, counters and attributes at 0, and speed and multipliers at
    /// 1.0.
    /// </summary>
    private int mRequiresAmmoInEquipSlot = -1;

    private int mEquipSlotCurrent = -1;

    private int mExtraDefenceCounter = 0;

    private float mWeaponSpeed = 1.0f;

    private bool mWeaponIs2H = false;
    private bool mWeaponIsRanged = false;

    private cSkillData mEquipmentSkill = null;
    private cSkillData mEquipmentSkill_Collective = null;
    private int mSubType = 0;
    private int mWeapon_Attribute_1 = 0;
    private int mWeapon_Attribute_2 = 0;
    private float mWeapon_AttributeMult_1 = 1.0f;
    private float mWeapon_AttributeMult_2 = 1.0f;
    private cProjectileData_Container mWeaponProjectileDataContainer;
    private cProjectileData_Container mWeaponProjectileDataContainer_AsDualWield;

    /// <summary>
    /// Runs at most once per craft data. It returns at once when there is no craft data or the flag
    /// is already set, and sets the flag before changing anything. eDataIn must be non-null.
    /// </summary>
    public static void craft_AddEntityInfoToData(cItemData itemDataIn, cEntityData eDataIn, float dropChanceIn)
    {
        if (itemDataIn.mCraftData_CanBeNull == null || itemDataIn.mCraftData_CanBeNull.INIT_SPECIAL_HasDataBeenManipulatedByMonster) return;
        itemDataIn.mCraftData_CanBeNull.INIT_SPECIAL_HasDataBeenManipulatedByMonster = true;
        // Grows with the square of level, level × level × 0.0003; level 10 gives 0.03.
        float monsterPotency = eDataIn.mLevel * 0.01f * (eDataIn.mLevel * 0.03f);
        // The old potency is halved and offset by 0.5, and a rarer drop adds up to 30%. For level
        // 10, old potency 1 and drop chance 0.5, this gives 0.03 × 1.0 × 0.85 = 0.0255. A drop
        // chance of 1 leaves the last factor at 0.7.
        itemDataIn.mCraftData_CanBeNull.mPotency = monsterPotency * (0.5f + (itemDataIn.mCraftData_CanBeNull.mPotency * 0.5f)) * (0.7f + (1.0f - dropChanceIn) * 0.3f);
        // The monster's main element replaces the craft element, even when it is null.
        itemDataIn.mCraftData_CanBeNull.mElement_CanBeNull = eDataIn.mElementMain_CanBeNull;
        // For level 10 and drop chance 0.5: 2 + 150 × 0.25 = 39.5, which the int cast truncates to
        // 39. A drop chance of 1 gives the minimum price of 2.
        itemDataIn.mShopPrice = (int)(2 + eDataIn.mLevel * 15 * ((1.0f - dropChanceIn) * 0.5f));
    }
}
