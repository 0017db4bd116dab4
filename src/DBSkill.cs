/// <summary>
/// Holds the global skill table as a static array that is filled in creation order. setArraySize
/// allocates it once, cr appends each new entry at mTotal and links it to the language entry with
/// the same index, and the getters look entries up by index or by original name.
/// </summary>
public class DBSkill
{
    public static cSkillData[] mData;
    public static int mTotal;
    public static DBSkill mInstance;
    public static cSkillData mDefaultCombatSkill;

    public virtual void loadDatabase() { }

    public static void setArraySize(int sizeIn) {
        // Only the first call allocates; later calls keep the existing array and its size.
        if(mData == null) mData = new cSkillData[sizeIn]; }
    public static cSkillData get(int indexIn) { return mData[indexIn]; }

    public static cSkillData getSafe(int indexIn) {
        // Bounds are checked against the array length, not mTotal, so an allocated but unfilled
        // slot gives its default null.
        if (indexIn >= 0 && indexIn < mData.Length) return mData[indexIn];
        return null; }

    public static cSkillData getFromName(string nameIn)
    {
        for (int i = 0; i < mTotal; i++)
        {
            // The match is exact and case-sensitive on the untranslated name, and the first match
            // in creation order wins.
            if (mData[i].mLanguage.mNameOriginal == nameIn)
            {
                return mData[i];
            }
        }
        return null;
    }

    public static string getNameSafe(int indexIn) {
        if (indexIn >= 0 && indexIn < mData.Length) return mData[indexIn].getName();
        return "Null skill";
    }

    public static void cr(ref cSkillData refIn, cLanguageContainer[] languageArrayIn, int skillTypeIn = 0, float crafting_MinigameSparadicBehaviourAmount = 0, cColor color_Weapon_Equipped_TargetReticuleColor = null){
        refIn = new cSkillData();
        // mTotal is both the write slot and the index into languageArrayIn, so the language array
        // must list entries in the same order that cr is called.
        mData[mTotal] = refIn;
        refIn.mLanguage = languageArrayIn[mTotal];  
        refIn.mIndexInDatabase = mTotal;
        refIn.mSkillType = skillTypeIn;
        refIn.mCrafting_MinigameSparadicBehaviourAmount = crafting_MinigameSparadicBehaviourAmount;
        refIn.mColor_Weapon_Equipped_TargetReticuleColor = color_Weapon_Equipped_TargetReticuleColor;

        mTotal++;
    }
}
