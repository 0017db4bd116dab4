/*
 * Describes one buff as a type number, an amount, an extra integer and an optional on-hit action.
 * The static factory methods build each kind of buff, and the elemental ones put the element's
 * database index in the integer. The copy constructor and set(cBuff) give the copy its own new
 * cAction. toSaveString and parseFromString write and read the fields in the same order. init
 * loads one GUI icon per type number into a static array, and getItemBuffSpriteSafe reads that
 * array with a bounds check.
 */
using System.IO;
using UnityEngine;

public class cBuff  {
    //---------------------------
    public const int
		TYPE_NULL = 0,
		TYPE_MOVEMENT = 3,
		TYPE_HPMULT = 4,
		TYPE_COMBATSPEED_DISPLAYPURPOSESONLY = 5,
        TYPE_ELEMENTAL_MOD_ATTACK = 6,
        TYPE_ELEMENTAL_MOD_DEFENCE = 7,
        TYPE_ELEMENTAL_MULT_ATTACK = 8,
        TYPE_ELEMENTAL_MULT_DEFENCE = 9,
        TYPE_EXP_BOOST = 10,
        TYPE_SKILLEXP_BOOST = 11,
        TYPE_HIDDEN_STATUSONLY_CONFUSION = 12,
        TYPE_HIDDEN_STATUSONLY_STEALTH = 13,
        TYPE_WEAPON_ONHIT_ACTION = 14,
        TYPE_SPELL_ATTACK_UP = 15,
        TYPE_CRAFT_CHANCE_BUFF = 16,
        TYPE_KILLFRIENDLYNPC = 17,
        MAXBUFFS = 18;


    //---------------------------
    public int mType;
    /// <summary>
    /// Elemental factories store elementIn.mIndexInDatabase here, and all other factories leave it
    /// at 0.
    /// </summary>
    public int mCustomInt1;
    public cAction mActionOnHit;
    /// <summary>
    /// Defaults to 1, the same as the constructor's default amount.
    /// </summary>
    public float mAmount = 1;


    //---------------------------
    public static Sprite[] mSpriteBuff = new Sprite[18];



    //=========================================================
    public cBuff() {
    }
    //---------------------------
    public cBuff(int typeIn, float amountIn = 1, int customInt1In = 0, cAction onHitActionIn = null) {
        mType = typeIn;
        mAmount = amountIn;
        mCustomInt1 = customInt1In;
        mActionOnHit = onHitActionIn;
    }
    //---------------------------
    public cBuff(cBuff copyIn, float amountMultIn = 1) {
        // The amount is scaled on copy. For example, a source amount of 0.2 with amountMultIn 3
        // gives 0.6.
        mType = copyIn.mType;
        mAmount = copyIn.mAmount * amountMultIn;
        mCustomInt1 = copyIn.mCustomInt1;
        // The action is rebuilt through cAction's copy constructor, so the copy gets its own
        // cAction object.
        mActionOnHit = ( copyIn.mActionOnHit == null) ? null : 
            new cAction(copyIn.mActionOnHit);
    }

    //---------------------------
    public static void init() {
        // If the GUI atlas is not yet set, no slot is filled and every icon lookup returns null.
        // So call this after the atlas exists.
        for ( int i = 0; i < mSpriteBuff.Length; i++ ) {
            if (cGameSettings.mSpriteAtlas_GUI != null) {
                mSpriteBuff[i] = cGameSettings.mSpriteAtlas_GUI.GetSprite("buffIcon" + i);
            }
        }
    }


    //---------------------------
    public static cBuff crCraftingBuff(float craftChanceMultToAddIn) {
        return new cBuff(cBuff.TYPE_CRAFT_CHANCE_BUFF, craftChanceMultToAddIn);
    }



    //---------------------------
    public static cBuff crMovementSpeed(float amountIn) { return new cBuff( cBuff.TYPE_MOVEMENT, amountIn ); }
    public static cBuff crHPMult(float amountIn) { return new cBuff( cBuff.TYPE_HPMULT, amountIn ); }
    
    public static cBuff crSpellAttackUp(float amountMultIn) {
        return new cBuff(cBuff.TYPE_SPELL_ATTACK_UP, amountMultIn);
    }
    //---------------------------
    public static cBuff crElementModAttack(cElementData elementIn, float amountIn) {
        return new cBuff(cBuff.TYPE_ELEMENTAL_MOD_ATTACK, amountIn, elementIn.mIndexInDatabase );
    }
    //---------------------------
    public static cBuff crElementModDefence(cElementData elementIn, float amountIn) {
        return new cBuff(cBuff.TYPE_ELEMENTAL_MOD_DEFENCE, amountIn, elementIn.mIndexInDatabase );
    }
    //---------------------------
    public static cBuff crElementMultAttack(cElementData elementIn, float amountIn) {
        return new cBuff(cBuff.TYPE_ELEMENTAL_MULT_ATTACK, amountIn, elementIn.mIndexInDatabase );
    }
    //---------------------------
    public static cBuff crElementMultDefence(cElementData elementIn, float amountIn) {
        return new cBuff(cBuff.TYPE_ELEMENTAL_MULT_DEFENCE, amountIn, elementIn.mIndexInDatabase );
    }
    public static cBuff crEXPBoost(float amountIn) {
        return new cBuff( TYPE_EXP_BOOST, amountIn );
    }
    public static cBuff crSkillEXPBoost(float amountIn) {
        return new cBuff( TYPE_SKILLEXP_BOOST, amountIn );
    }
    //HIDDEN ONLY SO WE CAN SHOW "confusion" on UI, even though the effect is different according to the special mob its part of
    public static cBuff crConfusion() {
        return new cBuff( TYPE_HIDDEN_STATUSONLY_CONFUSION, 1);
    }
    public static cBuff crStealth(float amountIn) {
        return new cBuff( TYPE_HIDDEN_STATUSONLY_STEALTH, amountIn);
    }
    //---------------------------
    public static cBuff crWeaponOnHit_Action(cAction actionIn) {
        return new cBuff( TYPE_WEAPON_ONHIT_ACTION, 1, 0, actionIn );
    }







    //---------------------------
    public void set( int typeIn, float valIn, float multIn = 1, int customInt1In = 0 ) {
        // Stores valIn times multIn, so set(TYPE_MOVEMENT, 2, 0.5f) gives an amount of 1.
        // mActionOnHit is not touched, so any earlier on-hit action stays attached.
        mType = typeIn;
        mAmount = valIn * multIn;
        mCustomInt1 = customInt1In;
    }

    //---------------------------
    public void set(cBuff copyIn) {
        mType = copyIn.mType;
        mAmount = copyIn.mAmount;
        mCustomInt1 = copyIn.mCustomInt1;
        if (copyIn.mActionOnHit == null) {
            mActionOnHit = null;
        } else {
            mActionOnHit = new cAction( copyIn.mActionOnHit );
        }
    }


    //---------------------------
    public static Sprite getItemBuffSpriteSafe(int buffTypeIn) {
        // Negative or too-large type numbers return null instead of throwing.
        if (buffTypeIn >= 0 && buffTypeIn < mSpriteBuff.Length) {
            return mSpriteBuff[buffTypeIn];
        }
        return null;
    }

    //---------------------------
    public void toSaveString(BinaryWriter writer) {
        // The field order here must match parseFromString exactly, or every later value in the
        // stream is read from the wrong place.
        writer.Write( mType );
        writer.Write( mAmount );
        writer.Write( mCustomInt1 );
        cAction.toSaveString( mActionOnHit, writer );
    }

    //---------------------------
    
    public bool parseFromString(BinaryReader reader) {
        // Any exception while reading returns false. Fields assigned before the failure keep the
        // values already read, and the reader stays wherever the failure left it.
        try {
            mType = reader.ReadInt32();
            mAmount = reader.ReadSingle();
            mCustomInt1 = reader.ReadInt32();
            mActionOnHit = cAction.parseFromString(reader);

        } catch (System.Exception) {
            return false;
        }
        return true;
    }
    //---------------------------

}
