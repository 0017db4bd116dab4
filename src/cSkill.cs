/*
 * Holds one skill's level and experience, and reset returns them to 0, 0 and the starting
 * threshold of 50.
 */
using UnityEngine;

public class cSkill 
{
    public cSkill(cSkillData skillDataIn) { this.mSkillData = skillDataIn; }

    public void reset()
    {
        this.mLevel = 0; this.mEXP = 0.0f; this.mEXPTNL = 50f;
    }

    public cSkillData mSkillData;
    public int mLevel;
    public float mEXP;
    public float mEXPTNL = 50f;
}
