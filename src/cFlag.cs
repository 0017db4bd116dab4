/// <summary>
/// Packs an orb reward into one generic record, where mInt1 picks the kind (0 attribute, 1
/// experience, 2 skill experience) and the other fields carry that kind's values.
/// </summary>
public class cFlag
{
    public int mInt1;
    public int mInt2;
    public int mInt3;
    public string mString;
    public float mFloat1;
    public float mFloat2;

    /// <summary>
    /// mInt2 holds the attribute index and mInt3 the amount, while both floats stay at zero.
    /// </summary>
    public static cFlag crOrb_Attribute(int attributeIndexIn, int amountIn)
    {
        return new cFlag
        {
            mInt1 = 0,
            mInt2 = attributeIndexIn,
            mInt3 = amountIn,
        };
    }
    public static cFlag crOrb_Experience(float amountIn)
    {
        return new cFlag
        {
            mInt1 = 1,
            mFloat1 = amountIn,
        };
    }
    /// <summary>
    /// Keeps only the skill's database index, so the skill has to be found again through mInt2.
    /// </summary>
    public static cFlag crOrb_SkillExperience(cSkillData skillIn, float amountIn)
    {
        return new cFlag
        {
            mInt1 = 2,
            mInt2 = skillIn.mIndexInDatabase,
            mFloat1 = amountIn,
        };
    }
}
