/*
 * Keeps a static item table that items join one at a time through cr. Each cr call puts the item
 * at mData[mTotal], stamps its database index, fills in defaults for audio, glow and stacking, and
 * may also add it to the collecting-journal cache. setArraySize must run before the first cr call,
 * because cr writes into the arrays it allocates. The get, getSafe and name lookups read from that
 * same mData array. DBItemSO is a ScriptableObject with one item-data slot for each value of
 * DBItemTQ.item.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

//--------------------------------------//
public class DBItem : MonoBehaviour
{
    /// <summary>
    /// cr stores these codes in mBaseType and also passes them to
    /// DBItemTQ.calcDoesStackBasedOnItemBaseType to decide stacking.
    /// </summary>
    public const int BASETYPE_SYSTEMBUTTON = 0; //Reserved for special game buttons.
    public const int BASETYPE_CONSUMABLE = 1; //Regular consumable 
    public const int BASETYPE_EQUIPMENT = 2;
    public const int BASETYPE_AMMO = 3;
    public const int BASETYPE_QUEST = 4;
    public const int BASETYPE_PICKUP_NOTREALITEM = 5; //Anything like gold, exp, etc
    public const int BASETYPE_ITEMTRAP = 6;
    public const int BASETYPE_MONSTERDROP = 7;
    public const int BASETYPE_CRAFTBUFF = 8;
    public const int BASETYPE_POWERGEM = 9;

    /// <summary>
    /// Subtype codes are grouped in hundreds by family, so shields are 200 and 201 and armour runs
    /// from 300 to 302.
    /// </summary>
    public const int SUBTYPE_NONE = 0;
    public const int SUBTYPE_WEAPON = 100;
    public const int SUBTYPE_SHIELD_AGILE = 200, SUBTYPE_SHIELD_HEAVY = 201;
    public const int SUBTYPE_ARMOUR_AGILE = 300, SUBTYPE_ARMOUR_HEAVY = 301, SUBTYPE_ARMOUR_MAGIC = 302;
    public const int SUBTYPE_FISHBAIT = 400;

    public bool mUseSpriteBank = true;
    public cSpriteBank mSpriteBank;
    public DBItemSO mDBItemSO;

    //----Audio collection default, can be changed in code as required
    public static cAudioCollection_Item mDefaultAudioCollection;
    /// <summary>
    /// When this is not null, cr gives it to items registered without their own collection, ahead
    /// of mDefaultAudioCollection; setting it back to null restores the default.
    /// </summary>
    public static cAudioCollection_Item mCurrentAudioCollection = null;

    //----Shortcut to summon for monster, etc
    public static cItemData[] mData = null;
    /// <summary>
    /// Counts the registered items and is also the next free slot in mData; the loops over items
    /// stop here instead of at mData.Length.
    /// </summary>
    public static int mTotal = 0;

    public static DBItem mInstance = null;
    public static cItemData mCurrencyItemData = null; //Shortcut for AI checks on wallet

    public static cItemData mDefaultItemDragonWing = null;
    public static cItemData mDefaultItemCrystalBean = null;
    public static cItemData mDefaultCombatProjectile = null; //referal to projectile item in combat
    public static cItemData mDefaultCombatProjectile_MapObject = null; //have to separate, so multiple effects don't override eachother during effect simulation

    //----Spine manual skins cache
    public static cSpineHelper_ManualSkin[] mSpineManualSkin_EmptyEquip = null;

    //--Cache arrays
    public static cItemData[] mItemArray_RecoveryItems_Food = null;
    public static cItemData[] mItemArray_RecoveryItems_Food_Extra = null;
    public static cItemData[] mItemArray_RecoveryItems_Potions = null;
    /// <summary>
    /// cr reads this when each item registers, so clearing it before a run of cr calls leaves those
    /// items out of the journal array and gives them the same flag.
    /// </summary>
    protected static bool mIncludeInItemCollectingJournal = true;
    public static cItemData[] mItemArray_ItemCollecting_Journal = null;
    /// <summary>
    /// Counted apart from mTotal, so it is smaller than mTotal whenever some items were registered
    /// with the journal flag off.
    /// </summary>
    public static int mItemArray_ItemCollecting_Journal_TotalCount = 0;

    public static int mSoulBound_ArrayForPlayers_TotalCount = 0;
    public static cItemData[] mSoulBound_ArrayForPlayers = new cItemData[20];

    //----------------------
    public virtual void loadDatabase()
    {

    }

    //----------------------
    public static void resetToEmpty_ForNewGame()
    {
        // Walks only the registered slots, because entries past mTotal are never filled.
        for (int a = 0; a < DBItem.mTotal; a++)
        {
            DBItem.mData[a].resetForNewGame();

            if (DBItem.mData[a].mEquipment_Lock != null)
            {
                DBItem.mData[a].mEquipment_Lock.setAllLocked();
            }
        }
    }

    //----------------------
    public static void setArraySize(int sizeIn)
    {
        // Allocates only on the first call and ignores any later size, so that first size must
        // cover every item cr will register, journal entries included.
        if (DBItem.mData == null)
        {
            DBItem.mData = new cItemData[sizeIn];
            DBItem.mItemArray_ItemCollecting_Journal = new cItemData[sizeIn];
        }
    }

    //--Get item data
    public static cItemData get(int indexIn) { return DBItem.mData[indexIn]; }
    public static cItemData get(DBItemTQ.item itemEnum) { return DBItem.mData[(int)itemEnum]; }

    /// <summary>
    /// The bounds check uses mData.Length, not mTotal, so an index inside the array but past the
    /// registered items returns the unfilled entry.
    /// </summary>
    public static cItemData getSafe(int indexIn)
    {
        if ((indexIn < 0) || (indexIn >= DBItem.mData.Length))
        {
            return null;
        }

        return DBItem.mData[indexIn];
    }

    public static cItemData getSafe(DBItemTQ.item itemEnum)
    {
        if ((int)itemEnum < 0 || (int)itemEnum >= DBItem.mData.Length)
        {
            return null;
        }

        return DBItem.mData[(int)itemEnum];
    }

    //Super super slow. Do not use unless admin command or debug, etc
    public static cItemData getFromName(string nameIn)
    {
        // Lowercases both sides for a case-insensitive match, scans linearly up to mTotal and
        // returns the first item whose name matches.
        nameIn = nameIn.ToLower();

        for (int a = 0; a < DBItem.mTotal; a++)
        {
            if (DBItem.mData[a].mItemName.ToLower() == nameIn)
            {
                return DBItem.mData[a];
            }
        }

        return null;
    }

    public static string getNameSafe(int indexIn)
    {
        if ((indexIn < 0) || (indexIn >= DBItem.mData.Length))
        {
            return "NULL ITEM";
        }

        return DBItem.mData[indexIn].getName();
    }

    public static string getNameSafe(DBItemTQ.item enumIn) { return DBItem.mData[(int)enumIn].getName(); }

    //------------------------------------//
    public static cItemData getRandomItem_CheckInv_Max10Attempts(cInventory inv, cItemData[] a)
    {
        if (a == null || inv == null)
        {
            return null;
        }

        // Starts at a random entry and steps forward, wrapping to 0, for at most 10 checks. For
        // example, with length 4 and a start of 3 it tests 3, 0, 1, 2, 3, 0 and so on, so short
        // arrays get rechecked.
        int rdm = cUtil.randomInt(a.Length);

        for (int r = 0; r < 10; r++)
        {
            if (inv.hasItem(a[rdm], 1) == true)
            {
                return a[rdm];
            }

            rdm++;

            if (rdm >= a.Length) { rdm = 0; }
        }

        return null;
    }

    //--Cr
    public static void cr(ref cItemData refIn, int baseTypeIn = DBItem.BASETYPE_CONSUMABLE, cAction onUseAction = null, float cooldownIn = 0.5f,
                          int priceIn = 0, cAudioCollection_Item audioCollectionIn = null, cColor itemGlow = null, cElementData elementIn = null,
                          cEquipSet equipSetIn = null, cAction actionOnReceiveIn = null, int tesssttt = 0, bool is2HIn = false)
    {
        // A null ref gets a new cItemData written back through ref, so the caller's field ends up
        // holding the registered object.
        if (refIn == null) { refIn = new cItemData(); }
        DBItem.mData[DBItem.mTotal] = refIn;
        refIn.mIndexInDatabase = DBItem.mTotal;//--Important for ease of comparing/copying between items.

        
        // cr clears the sprite name and item name, so any values put on a reused object before the
        // call are overwritten.
        refIn.mSpriteName = "";

        refIn.mBaseType = baseTypeIn;
        refIn.mOnUseAction = onUseAction;
        refIn.mCooldown_DelayMS = cooldownIn;
        refIn.mShopPrice = priceIn;

        // Audio precedence is the explicit argument first, then mCurrentAudioCollection, then
        // mDefaultAudioCollection.
        if (audioCollectionIn == null)
        {
            if (DBItem.mCurrentAudioCollection != null) { refIn.mAudioCollection = DBItem.mCurrentAudioCollection; }
            else { refIn.mAudioCollection = DBItem.mDefaultAudioCollection; }
        }
        else { refIn.mAudioCollection = audioCollectionIn; }

        refIn.mItemName = "";
        refIn.mOnReceiveAction = actionOnReceiveIn;
        refIn.mWeapon_Is2H = is2HIn;

        //--Glow color
        if (itemGlow == null)
        {
            // Glow precedence is the explicit colour, then the equip set's first variation, then
            // the element's glow; with none of these the glow stays null.
            if (equipSetIn != null && equipSetIn.mGlowColor_Variations != null) { itemGlow = equipSetIn.mGlowColor_Variations[0]; }
            else if (elementIn != null) { itemGlow = elementIn.mGlowColor; }
        }

        refIn.mColorGlow = itemGlow;

        refIn.mElementData = elementIn;
        refIn.mEquipSet = equipSetIn;

        // Stacking depends only on the base type, so items of the same base type always get the
        // same stacking flag.
        refIn.mDoesStack = DBItemTQ.calcDoesStackBasedOnItemBaseType(baseTypeIn);

        //--Store some key arrays for cache performance
        refIn.mIncludeInItemCollectingJournal = DBItem.mIncludeInItemCollectingJournal;
        if (DBItem.mIncludeInItemCollectingJournal == true)
        {
            DBItem.mItemArray_ItemCollecting_Journal[DBItem.mItemArray_ItemCollecting_Journal_TotalCount] = refIn;
            DBItem.mItemArray_ItemCollecting_Journal_TotalCount++;
        }



        // Incremented last so that mTotal matches this item's index for the whole body.
        DBItem.mTotal++;
    }
}


//----//
[CreateAssetMenu(menuName = "ScriptableObjects/Database/Item")]
public class DBItemSO : ScriptableObject
{
    public bool clickToValidate;
    public void OnValidate()
    {
    }

    /// <summary>
    /// Returns 0 when statMult is zero, negative or NaN, since the negated test also catches NaN.
    /// For example, count 10, statMult 1 and overallMult 1 give 10 + 1 + (int)(100 * 0.3) = 41.
    /// </summary>
    private int SetStat(int count, float statMult, float overallMult)
    {
        if (!(statMult > 0))
            return 0;
        return count + 1 + (int)(count * count * 0.3f * statMult * overallMult);
    }

    /// <summary>
    /// The array length is the number of values in DBItemTQ.item, counted when the asset object is
    /// constructed.
    /// </summary>
    public cItemNewData[] mItemData = new cItemNewData[Enum.GetValues(typeof(DBItemTQ.item)).Length];
}
//----EOF----//
