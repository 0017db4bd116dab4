/*
 * Builds the game's table of status effects: timed heals, damage over time, stat buffs and
 * debuffs, movement changes, stealth and pet states. Each effect lives in a static cStatusData
 * slot that loadDatabase fills by ref through two helpers. crAction makes tick-based effects that
 * run a cAction on every tick. crBuff makes buff-based effects that carry a cBuff array. Both
 * helpers forward to the inherited cr with the same language key and resource path, and they
 * differ only in the type constant and in whether an action or a buff array is passed. The
 * constructor registers the instance, and loadDatabase must size the array before any creation
 * call.
 */
using UnityEngine;

public class DBStatusTQ : DBStatus
{
    public enum StatusEnum
    {
        bleed,
        regen,
    }

    /// <summary>
    /// Static slots shared by all code that applies statuses; as static reference fields they are
    /// null until loadDatabase runs.
    /// </summary>
    public static cStatusData rRegen_HP_Food;
    public static cStatusData rRegen_HP_Medicine;
    public static cStatusData rRegen_HP_Magical;

    public static cStatusData rRegen_MP_Food;
    public static cStatusData rRegen_MP_Magical;

    public static cStatusData rRegen_SP_Drink;
    public static cStatusData rRegen_SP_Magical;

    /// <summary>
    /// Effects aimed at the player are percentage-based and pass a strength cap as their last
    /// argument. The matching ToEnemy slots below use flat amounts instead.
    /// </summary>
    public static cStatusData rDeplete_HP_Bleeding_ToPlayer;
    public static cStatusData rDeplete_HP_Poison_ToPlayer;
    public static cStatusData rDeplete_HP_And_MP_Disease_ToPlayer;

    public static cStatusData rDeplete_MP_ManaBurn_ToPlayer;

    public static cStatusData rDeplete_SP_Drain_ToPlayer;

    public static cStatusData rDeplete_HP_Element_Fire_ToPlayer;
    public static cStatusData rDeplete_HP_Element_Ice_ToPlayer;
    public static cStatusData rDeplete_HP_Element_Earth_ToPlayer;
    public static cStatusData rDeplete_HP_Element_Dark_ToPlayer;
    public static cStatusData rDeplete_HP_Element_Light_ToPlayer;

    public static cStatusData rDeplete_HP_Bleeding_ToEnemy;
    public static cStatusData rDeplete_HP_Poison_ToEnemy;
    public static cStatusData rDeplete_HP_And_MP_Disease_ToEnemy;
    public static cStatusData rDeplete_HP_Element_Fire_ToEnemy;
    public static cStatusData rDeplete_HP_Element_Ice_ToEnemy;
    public static cStatusData rDeplete_HP_Element_Earth_ToEnemy;
    public static cStatusData rDeplete_HP_Element_Dark_ToEnemy;
    public static cStatusData rDeplete_HP_Element_Light_ToEnemy;

    public static cStatusData rCombat_Physical_Attack_Bonus;
    public static cStatusData rCombat_Physical_Attack_Weakness;
    public static cStatusData rCombat_Magical_Attack_Bonus;
    public static cStatusData rCombat_Magical_Attack_Weakness;

    public static cStatusData rCombat_Physical_Defence_Bonus;
    public static cStatusData rCombat_Physical_Defence_Weakness;
    public static cStatusData rCombat_Magical_Defence_Bonus;
    public static cStatusData rCombat_Magical_Defence_Weakness;

    public static cStatusData rExperience_Bonus;
    public static cStatusData rSkillExperience_Bonus;

    public static cStatusData rMovementSpeed_Bonus;
    public static cStatusData rMovementSpeed_Slowed;
    public static cStatusData rMovementSpeed_Frozen;

    public static cStatusData rConfusion;

    public static cStatusData rLevelUp;
    public static cStatusData rChampion;

    public static cStatusData rStealth_CanBeNull;

    public static cStatusData rCreature_Charm;
    public static cStatusData rCreature_Pacified;

    public static cStatusData rCreature_LeveledUp;

    public static cStatusData rHitFriendlyNPCs;

    public static cStatusData rMovementSpeed_Stun;

    public DBStatusTQ() : base()
    {
        // Publishes this object through a static field, so the instance constructed last is the
        // one other code reaches.
        DBStatusTQ.mInstance = this;
    }

    public override void loadDatabase()
    {
        // 47 matches both the number of static slots declared above and the number of creation
        // calls below.
        DBStatusTQ.setArraySize(47);

        // Positional arguments are the tick count, the tick duration, the per-tick action and the
        // beneficial flag. Summing the per-tick fraction over the effect gives 10×0.05=0.5 for
        // food, 40×0.015=0.6 for medicine and 160×0.02=3.2 for the spell.
        this.crAction(ref rRegen_HP_Food,           "sRegenHPFood",     10,     1,  cAction.crModHP_Percent(0.05f, true), true);
        this.crAction(ref rRegen_HP_Medicine,       "sRegenHPMedicine", 40,     1,  cAction.crModHP_Percent(0.015f, true), true);
        this.crAction(ref rRegen_HP_Magical,        "sRegenHPSpell",    160,    1,  cAction.crModHP_Percent(0.02f, true), true);

        // MP and SP regeneration follow the same pattern. Food gives 10×0.05=0.5 over the effect,
        // the MP spell 30×0.02=0.6, and the drink 5×0.05=0.25.
        this.crAction(ref rRegen_MP_Food,           "sRegenMPFood",     10,     1,  cAction.crModMP_Percent(0.05f), true);
        this.crAction(ref rRegen_MP_Magical,        "sRegenMPSpell",    30,     1,  cAction.crModMP_Percent(0.02f), true);
        
        this.crAction(ref rRegen_SP_Drink,          "sRegenSPDrink",    5,      1,  cAction.crModSP_Percent(0.05f), true);
        this.crAction(ref rRegen_SP_Magical,        "sRegenSPSpell",    30,     1,  cAction.crModSP_Percent(0.02f), true);
        // negative buffs
        this.crAction(ref rDeplete_HP_Bleeding_ToPlayer,        "sBleeding",    5,      2,  cAction.crModHP_Percent(-0.05f, false), false, 0, 0, 3);
        // The three trailing values fill emissionTypeIn, entityAlphaMod and strengthMult_Max.
        // These player debuffs set caps between 3 and 6; when a call leaves the cap out, the -1
        // default applies. Poison deals 50 ticks of duration 2 at -0.02 each, which sums to -1.0.
        this.crAction(ref rDeplete_HP_Poison_ToPlayer,          "sPoison",      50,     2,  cAction.crModHP_Percent(-0.02f, false), false, 0, 0, 5);
        // Disease passes an MP change as the third argument of the HP action, so each of its 100
        // ticks carries -0.03 HP and -0.05 MP together.
        this.crAction(ref rDeplete_HP_And_MP_Disease_ToPlayer,  "sDisease",     100,    3,  cAction.crModHP_Percent(-0.03f, false, cAction.crModMP_Percent(-0.05f)), false, 0, 0, 4);

        // A tick duration of 0.5 makes these short, fast drains. Mana burn sums to 6×-0.02=-0.12
        // MP and drain to 10×-0.1=-1.0 SP.
        this.crAction(ref rDeplete_MP_ManaBurn_ToPlayer, "sManaBurn", 6, 0.5f, cAction.crModMP_Percent(-0.02f), false, 0, 0, 5);

        this.crAction(ref rDeplete_SP_Drain_ToPlayer, "sDrain", 10, 0.5f, cAction.crModSP_Percent(-0.1f), false, 0, 0, 6);


        // All five elemental hits on the player are identical except for the element: emission
        // type 1, 10 ticks of duration 3, fraction 0.02 and cap 5.
        this.crAction(ref rDeplete_HP_Element_Fire_ToPlayer,  "sElemHitFire",  10, 3, cAction.cr_Elemental_Hit_THP_Percent(DBElementTQ.rFire, 0.02f), false, 1, 0, 5);
        this.crAction(ref rDeplete_HP_Element_Ice_ToPlayer,   "sElemHitIce",   10, 3, cAction.cr_Elemental_Hit_THP_Percent(DBElementTQ.rIce, 0.02f), false, 1, 0, 5);
        this.crAction(ref rDeplete_HP_Element_Earth_ToPlayer, "sElemHitEarth", 10, 3, cAction.cr_Elemental_Hit_THP_Percent(DBElementTQ.rEarth, 0.02f), false, 1, 0, 5);
        this.crAction(ref rDeplete_HP_Element_Dark_ToPlayer,  "sElemHitDark",  10, 3, cAction.cr_Elemental_Hit_THP_Percent(DBElementTQ.rDark, 0.02f), false, 1, 0, 5);
        this.crAction(ref rDeplete_HP_Element_Light_ToPlayer, "sElemHitLight", 10, 3, cAction.cr_Elemental_Hit_THP_Percent(DBElementTQ.rLight, 0.02f), false, 1, 0, 5);

        // Enemy versions use flat HP amounts and leave the beneficial flag, emission and cap at
        // their defaults. Totals are 3×-500=-1500 for bleeding, 15×-400=-6000 for poison and
        // 30×-260=-7800 for disease. Unlike the player version, enemy disease carries no MP part.
        this.crAction(ref rDeplete_HP_Bleeding_ToEnemy,         "sBleeding",    3,  1,  cAction.crModHP(-500));
        this.crAction(ref rDeplete_HP_Poison_ToEnemy,           "sPoison",      15, 1,  cAction.crModHP(-400));
        this.crAction(ref rDeplete_HP_And_MP_Disease_ToEnemy,   "sDisease",     30, 3,  cAction.crModHP(-260));

        // Flat elemental hits of 50 per tick over 10 ticks, using the same emission type 1 as the
        // player versions.
        this.crAction(ref rDeplete_HP_Element_Fire_ToEnemy,     "sElemHitFire",  10, 1, cAction.cr_Elemental_Hit(DBElementTQ.rFire, 50), false, 1);
        this.crAction(ref rDeplete_HP_Element_Ice_ToEnemy,      "sElemHitIce",   10, 1, cAction.cr_Elemental_Hit(DBElementTQ.rIce, 50), false, 1);
        this.crAction(ref rDeplete_HP_Element_Earth_ToEnemy,    "sElemHitEarth", 10, 1, cAction.cr_Elemental_Hit(DBElementTQ.rEarth, 50), false, 1);
        this.crAction(ref rDeplete_HP_Element_Dark_ToEnemy,     "sElemHitDark",  10, 1, cAction.cr_Elemental_Hit(DBElementTQ.rDark, 50), false, 1);
        this.crAction(ref rDeplete_HP_Element_Light_ToEnemy,    "sElemHitLight", 10, 1, cAction.cr_Elemental_Hit(DBElementTQ.rLight, 50), false, 1);

        // buffs
        this.crBuff(ref rCombat_Physical_Attack_Bonus,      "sPhysicalAttackUp",    new cBuff[] { cBuff.crElementMultAttack(DBElementTQ.rPhysical, 1)    }, 120, 1, true,    0, 0, 10);
        // crBuff takes its arguments in this order after the buff array: ticks, tick duration,
        // beneficial, emission, alpha, maxMiscValue, maxParticles, isPermanent and cap. Bonuses
        // cap at 10 and weaknesses at 5.
        this.crBuff(ref rCombat_Physical_Attack_Weakness,   "sPhysicalAttackDown",  new cBuff[] { cBuff.crElementMultAttack(DBElementTQ.rPhysical, -1)   }, 120, 1, false,   0, 0, 5);

        // The spell attack buff is asymmetric: +0.7 for the bonus against -0.5 for the weakness.
        this.crBuff(ref rCombat_Magical_Attack_Bonus,       "sMagicalAttackUp",     new cBuff[] { cBuff.crSpellAttackUp(0.7f)                            }, 120, 1, true,   0, 0, 10 );
        this.crBuff(ref rCombat_Magical_Attack_Weakness,    "sMagicalAttackDown",   new cBuff[] { cBuff.crSpellAttackUp(-0.5f)                           }, 120, 1, false,  0, 0, 5 );

        // Defence entries also set emission 1 and maxParticles 1. Their caps are 20 for the
        // bonuses and 5 for the weaknesses.
        this.crBuff(ref rCombat_Physical_Defence_Bonus,     "sPhysicalDefenceUp",   new cBuff[] { cBuff.crElementMultDefence(DBElementTQ.rPhysical, 1)   }, 120, 1, true,    1, 0, 10, 1, false, 20);
        this.crBuff(ref rCombat_Physical_Defence_Weakness,  "sPhysicalDefenceDown", new cBuff[] { cBuff.crElementMultDefence(DBElementTQ.rPhysical, -1)  }, 120, 1, false,   1, 0, 10, 1, false, 5);

        this.crBuff(ref rCombat_Magical_Defence_Bonus,      "sMagicalDefenceUp",    new cBuff[] { cBuff.crElementMultDefence(DBElementTQ.rMagical, 1)    }, 120, 1, true,     1, 0, 10, 1, false, 20  );
        this.crBuff(ref rCombat_Magical_Defence_Weakness,   "sMagicalDefenceDown",  new cBuff[] { cBuff.crElementMultDefence(DBElementTQ.rMagical, -1)   }, 120, 1, false,    1, 0, 10, 1, false, 5);

        // Experience boosts last 300 ticks, the longest of the buffs here, at 0.1 each.
        this.crBuff(ref rExperience_Bonus,                  "sExperience",          new cBuff[] { cBuff.crEXPBoost(0.1f)                                 }, 300, 1, true,    1, 0, 10);
        this.crBuff(ref rSkillExperience_Bonus,             "sExperienceSkill",     new cBuff[] { cBuff.crSkillEXPBoost(0.1f)                            }, 300, 1, true,    1, 0, 10);


        this.crBuff(ref rMovementSpeed_Bonus,   "sMovementSpeedBonus",  new cBuff[] { cBuff.crMovementSpeed(0.2f)                                                }, 30,     1,      true,   0, 0, 10);
        // Slow and freeze use a single short tick (0.3 and 0.5) with movement changes of -0.45 and
        // -0.93.
        this.crBuff(ref rMovementSpeed_Slowed,  "sMovementSpeedSlow",   new cBuff[] { cBuff.crMovementSpeed(-0.45f)                                              }, 1,      0.3f,   false,  0, 0, 10, 1, false, 5);
        this.crBuff(ref rMovementSpeed_Frozen,  "sMovementSpeedFrozen", new cBuff[] { cBuff.crMovementSpeed(-0.93f)                                              }, 1,      0.5f,   false,  0, 0, 10, 1, false, 5);

        // Confusion lasts 5 ticks and caps at 5.
        this.crBuff(ref rConfusion,   "sConfusion",     new cBuff[] { cBuff.crConfusion()    }, 5,      1,      false,   0, 0, 10, 1, false, 5);

        // LevelUp and Champion share the same four buffs and differ only in tick count: 30 against
        // 60.
        this.crBuff(ref rLevelUp,   "sLevelUp",      new cBuff[] { cBuff.crElementMultAttack(DBElementTQ.rPhysical, 0.2f), cBuff.crElementMultDefence(DBElementTQ.rMagical, 0.2f),
                                                        cBuff.crElementModDefence(DBElementTQ.rPhysical, 0.25f), cBuff.crElementModDefence(DBElementTQ.rMagical, 0.25f) }, 30,      1,      true,   0, 0, 10);

        this.crBuff(ref rChampion,   "sChampion",      new cBuff[] { cBuff.crElementMultAttack(DBElementTQ.rPhysical, 0.2f), cBuff.crElementMultDefence(DBElementTQ.rMagical, 0.2f),
                                                        cBuff.crElementModDefence(DBElementTQ.rPhysical, 0.25f), cBuff.crElementModDefence(DBElementTQ.rMagical, 0.25f) }, 60,      1,      true,   0, 0, 10);


        // Stealth is the only buff here that uses a negative entityAlphaMod (-0.7). It is
        // permanent and keeps the default cap.
        this.crBuff(ref rStealth_CanBeNull,   "sStealth",    new cBuff[] { cBuff.crStealth(0.9f) },   120,    1,  true, 0, -0.7f, 10, 1, true );

        // pets
        this.crBuff(ref rCreature_Charm,    "sCreatureCharm",   null,                       numberOfTicksIn: 45,    tickDurationIn: 1,  isBeneficialIn: true,   emissionTypeIn: 2,    maxMiscValue: 20,   maxParticles: 5);
        // Both pet statuses pass a null buff array and use named arguments so they can skip the
        // positional defaults. Charm alone sets emission 2, maxMiscValue 20 and 5 particles.
        this.crBuff(ref rCreature_Pacified, "sCreaturePacified", null,                      numberOfTicksIn: 60,    tickDurationIn: 1,  isBeneficialIn: true);

        // A single tick of duration 4 that applies crModHP_Percent with 1.
        this.crAction(ref rCreature_LeveledUp,  "sCreatureLeveledUp",  1, 4, cAction.crModHP_Percent(1, true), true);

        // This buff is built with the cBuff constructor directly rather than through a factory
        // method, and it is marked permanent.
        this.crBuff(ref rHitFriendlyNPCs, "sHitFriendlyNPCs", new cBuff[] { new cBuff(17, 1, 0, null) }, 60, 1, false, 0, 0, 10, 1, true );

        // Reuses the prefab name of the slowed entry, with a -20.95 movement change over 5 ticks
        // and maxMiscValue 15.
        this.crBuff(ref rMovementSpeed_Stun, "sMovementSpeedSlow", new cBuff[] { cBuff.crMovementSpeed(-20.95f) }, 5, 1, false, 0, 0, 15, 1, false, 5);

        // Must come after rCreature_LeveledUp is created above; placed earlier, it would copy a
        // null reference into the default.
        DBStatus.mStatusDataDefault_CreatureLeveledUp = rCreature_LeveledUp;

        cUtil.log("Database status TQ loaded! Total=" + DBStatus.mTotal);
    }

    /// <summary>
    /// Passes the tick-based type with the action and a null buff array. maxMiscValue, maxParticles
    /// and isPermanent are not forwarded, so cr's own defaults apply to them.
    /// </summary>
    public void crAction(ref cStatusData skillIn,
                                    string prefabNameIn,
                                    int numberOfTicksIn = 5,
                                    float tickDurationIn = 1,
                                    cAction actionPerTickIn = null,
                                    bool isBeneficialIn = false, 
                                    byte emissionTypeIn = 0, 
                                    float entityAlphaMod = 0, 
                                    float strengthMult_Max = -1)
    {
        cr(ref skillIn, cLanguage.STATUS_LANGUAGE, DBStatus.TYPE_TICKBASEDACTION,
                numberOfTicksIn,
                tickDurationIn,
                actionPerTickIn,
                null,
                isBeneficialIn,
                cSpawnManager.RESOURCEPATH_STATUS,
                prefabNameIn,
                emissionTypeIn: emissionTypeIn,
                entityAlphaMod: entityAlphaMod,
                strengthMult_Max: strengthMult_Max);
    }

    /// <summary>
    /// Passes the buff-based type with a null action and the given buff array, and forwards every
    /// display and permanence option.
    /// </summary>
    public void crBuff(ref cStatusData skillIn,
                                    string prefabNameIn,
                                    cBuff[] buffsIn,
                                    int numberOfTicksIn = 5,
                                    float tickDurationIn = 1,
                                    bool isBeneficialIn = false, 
                                    byte emissionTypeIn = 0, 
                                    float entityAlphaMod = 0,
                                    float maxMiscValue = 10,
                                    int maxParticles = 1,
                                    bool isPermanent = false,
                                    float strengthMult_Max = -1)
    {
        cr(ref skillIn, cLanguage.STATUS_LANGUAGE, DBStatus.TYPE_BUFFBASED,
                numberOfTicksIn,
                tickDurationIn,
                null,
                buffsIn,
                isBeneficialIn,
                cSpawnManager.RESOURCEPATH_STATUS,
                prefabNameIn,
                emissionTypeIn: emissionTypeIn,
                entityAlphaMod: entityAlphaMod,
                maxMiscValue: maxMiscValue,
                maxParticles: maxParticles,
                isPermanent: isPermanent,
                strengthMult_Max: strengthMult_Max);
    }
}
