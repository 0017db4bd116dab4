/*
 * Describes one skill: its localized name, its position in the skill table, crafting and weapon
 * display settings, recipe list data and sound groups. The name getters combine the localized name
 * with quotes and color markup in different ways, and the crafting-window variant reads the
 * player's progress for this skill.
 */
using UnityEngine;

public class cSkillData
{
    public string getName() { return "'" + cTextCol.blueIce(this.mLanguage.mName) + "'"; }
    public string getName_NoQuotes_KeepColor() { return cTextCol.blueIce(this.mLanguage.mName); }   
    public string getName_NoQuotesOrColor() { return (this.mLanguage.mName); }

    public string getName_AsRecipePrefixFormat() {
        // " Recipe" is appended before coloring, so the suffix takes the item-name color inside
        // the quotes.
        return "'" + cTextCol.itemName(this.mLanguage.mName + " Recipe") + "'"; }

    public string getName_AsCraftingWindowFormat(cPlayerData playerDataIn, cGUIProgressBar barIn = null, bool setBarImmediate = false)
    {
        if (barIn != null)
        {
            // mIndexInDatabase doubles as the index into the player's skill array, so both arrays
            // must keep the same order. The bar gets the current experience against the threshold
            // for the next level.
            if(setBarImmediate) barIn.setImmediate(playerDataIn.mSkill[this.mIndexInDatabase].mEXP, playerDataIn.mSkill[this.mIndexInDatabase].mEXPTNL);
            else barIn.set(playerDataIn.mSkill[this.mIndexInDatabase].mEXP, playerDataIn.mSkill[this.mIndexInDatabase].mEXPTNL);
        }
        // For example, a skill named Cooking at level 3 gives "Cooking skill: 3", with no quotes
        // or color.
        return (this.mLanguage.mName) + " skill: " + playerDataIn.mSkill[this.mIndexInDatabase].mLevel.ToString();
    }

    public cLanguageContainer mLanguage;
    public int mIndexInDatabase;

    public int mSkillType;
    public float mCrafting_MinigameSparadicBehaviourAmount;

    public bool mRecipeData_SortedBySkillLevel_MarkAsEnabled;
    public int mRecipeData_SortedBySkillLevel_Total_AutoCalculated;
    public cRecipeData[] mRecipeData_SortedBySkillLevel_Optional;

    public cColor mColor_Weapon_Equipped_TargetReticuleColor;

    public cAudioClipGroup mSFX_StartCraft;
    public cAudioClipGroup mSFX_UseTool;
    public cAudioClipGroup mSFX_Ambience;
}
