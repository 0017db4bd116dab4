/// <summary>
/// Tiered-Quest Specific Skill database
/// </summary>
public class DBSkillTQ : DBSkill
{
    /// <summary>
    /// Each reference starts null and is filled by the crS call in loadDatabase, so code reading
    /// these fields, such as DBRecipeTQ.isPowerUpGem, depends on loadDatabase having run.
    /// </summary>
    public static cSkillData rMelee;
    public static cSkillData rLongSwords;
    public static cSkillData rGreatSwords;
    public static cSkillData rAxes;
    public static cSkillData rGreatAxes;
    public static cSkillData rPolearms;
    public static cSkillData rBlunts;
    public static cSkillData rGreatBlunts;
    public static cSkillData rDaggers;

    public static cSkillData rMarksmanship;
    public static cSkillData rBows;
    public static cSkillData rCrossbows;

    public static cSkillData rMagicalStaves;
    public static cSkillData rMagicRestoration;
    public static cSkillData rMagicDestruction;
    public static cSkillData rMagicElement_Fire;
    public static cSkillData rMagicElement_Ice;
    public static cSkillData rMagicElement_Earth;
    public static cSkillData rMagicElement_Dark;
    public static cSkillData rMagicElement_Light;

    public static cSkillData rArmourAgile;
    public static cSkillData rArmourHeavy;
    public static cSkillData rArmourMagic;

    public static cSkillData rDefensivePhysical;
    public static cSkillData rDefensiveMagical;

    public static cSkillData rCraft_Cooking;
    public static cSkillData rCraft_Fishing;
    public static cSkillData rCraft_Mining;
    public static cSkillData rCraft_JewelSmith;
    public static cSkillData rCraft_Smelting;
    public static cSkillData rCraft_WeaponSmith;
    public static cSkillData rCraft_ArmourSmith;
    public static cSkillData rCraft_MagicWeaving;
    public static cSkillData rCraft_Alchemy;

    public static cSkillData rMonster_Capturing;
    public static cSkillData rMonster_Rearing;

    public static cSkillData rStealth;
    public static cSkillData rBartering;

    /// <summary>
    /// must be sequential. this is how you generate a logic array. especially with editor.
    /// </summary>

    public const int SKILL_MAXTYPES = 6;
    /// <summary>
    /// The type values run from 0 to 5 and SKILL_MAXTYPES equals their count, 6. An array sized by
    /// SKILL_MAXTYPES can be indexed by any type constant. A new type takes the next value, and
    /// SKILL_MAXTYPES must grow with it.
    /// </summary>
    public const int SKILL_TYPE_COMBAT_MELEE = 0;
    public const int SKILL_TYPE_COMBAT_RANGED = 1;
    public const int SKILL_TYPE_COMBAT_MAGIC = 2;
    public const int SKILL_TYPE_DEFENSIVE = 3;
    public const int SKILL_TYPE_CRAFTING = 4;
    public const int SKILL_TYPE_MISC = 5;

    

    /// <summary>
    /// Sets DBSkill.mInstance on construction, so the latest DBSkillTQ built is the one the base
    /// class uses.
    /// </summary>
    public DBSkillTQ()
    {
        DBSkill.mInstance = this;
    }

    /// <summary>
    /// Creates 38 skills in blocks. skillType is reassigned before each block and stays in force
    /// for every call until the next assignment.
    /// </summary>
    public override void loadDatabase()
    {
        DBSkill.setArraySize(47);

        int skillType = SKILL_TYPE_COMBAT_MELEE;

        crS(ref rMelee, skillType);
        crS(ref rLongSwords, skillType);   
        crS(ref rGreatSwords, skillType);  
        crS(ref rAxes, skillType);   
        crS(ref rGreatAxes, skillType);  
        crS(ref rPolearms, skillType);  
        crS(ref rBlunts, skillType);   
        crS(ref rGreatBlunts, skillType);   
        crS(ref rDaggers, skillType);    

        skillType = SKILL_TYPE_COMBAT_RANGED;
        crS(ref rMarksmanship, skillType);
        crS(ref rBows, skillType);
        crS(ref rCrossbows, skillType);
      
        skillType = SKILL_TYPE_COMBAT_MAGIC;
        crS(ref rMagicalStaves, skillType);
        crS(ref rMagicRestoration, skillType);
        crS(ref rMagicDestruction, skillType);
        crS(ref rMagicElement_Fire, skillType);
        crS(ref rMagicElement_Ice, skillType);
        crS(ref rMagicElement_Earth, skillType);
        crS(ref rMagicElement_Dark, skillType);
        crS(ref rMagicElement_Light, skillType);

        skillType = SKILL_TYPE_DEFENSIVE;
        crS(ref rArmourAgile, skillType);
        crS(ref rArmourHeavy, skillType);
        crS(ref rArmourMagic, skillType);

        // Still SKILL_TYPE_DEFENSIVE, so the two defensive skills share a type with the three
        // armour skills above.
        crS(ref rDefensivePhysical, skillType);
        crS(ref rDefensiveMagical, skillType);

        // The crafting block comes before the misc block, in the order of SKILL_LANGUAGE.
        skillType = SKILL_TYPE_CRAFTING;
        crS(ref rCraft_Cooking, skillType);
        crS(ref rCraft_Fishing, skillType);
        crS(ref rCraft_Mining, skillType);
        // Call order differs from the field declarations: smelting is created before jewel
        // smithing here. The call list, not the field list, sets the sequence DBSkill.cr receives.
        crS(ref rCraft_Smelting, skillType);
        crS(ref rCraft_JewelSmith, skillType);
        crS(ref rCraft_WeaponSmith, skillType);
        crS(ref rCraft_ArmourSmith, skillType);
        crS(ref rCraft_MagicWeaving, skillType);
        crS(ref rCraft_Alchemy, skillType);

        skillType = SKILL_TYPE_MISC;
        crS(ref rMonster_Capturing, skillType);
        crS(ref rMonster_Rearing, skillType);

        // Still SKILL_TYPE_MISC, so stealth and bartering share a type with the two monster
        // skills.
        crS(ref rStealth, skillType);
        crS(ref rBartering, skillType);

        cUtil.log("Database skill TQ loaded! Total=" + DBSkill.mTotal);
    }


    /// <summary>
    /// Every call in loadDatabase passes only the skill and its type. Each skill therefore gets a
    /// sparadic amount of 0, the default reticule colour and no sound groups.
    /// </summary>
    public void crS(
        ref cSkillData skillIn, int skillTypeIn, float minigameSparadicBehaviourAmount = 0f
        , cColor color_Weapon_Equipped_TargetReticuleColor = null 
        , cAudioClipGroup audioStartCraft = null, cAudioClipGroup audioUseTool = null, cAudioClipGroup audioAmbience = null
    )
    {
        // A null reticule colour is replaced with cColor.mColor_RedPure before calling DBSkill.cr,
        // and the skill data is created through the ref parameter.
        DBSkill.cr(ref skillIn, cLanguage.SKILL_LANGUAGE, skillTypeIn, minigameSparadicBehaviourAmount, color_Weapon_Equipped_TargetReticuleColor == null ? cColor.mColor_RedPure : color_Weapon_Equipped_TargetReticuleColor);
        // These assignments dereference skillIn, so they rely on DBSkill.cr having filled it.
        // Omitted sound groups are stored as null.
        skillIn.mSFX_StartCraft = audioStartCraft;
        skillIn.mSFX_UseTool = audioUseTool;
        skillIn.mSFX_Ambience = audioAmbience;


    }


}
