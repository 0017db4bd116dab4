/*
 * Holds enemy HP and damage multipliers, plus a static current setting that falls back to a
 * default of 1.0 for both.
 */
using UnityEngine;

/// <summary>
/// Desc: Different difficulty settings that are applied to a player.
/// </summary>
public class cDifficultySettings
{
    public static cDifficultySettings mDefault = new cDifficultySettings();
    /// <summary>
    /// Starts as the same object as mDefault, so changing its fields also changes the default.
    /// </summary>
    public static cDifficultySettings mCurrent = mDefault;

    public float mEnemyHPMult = 1.0f;
    public float mEnemyDamageMult = 1.0f;

    public cDifficultySettings(float enemyHPMult = 1.0f, float enemyDamageMult = 1.0f)
    {
        mEnemyHPMult = enemyHPMult;
        mEnemyDamageMult = enemyDamageMult;
    }

    public static void setDifficulty(cDifficultySettings d)
    {
        // Passing null restores the shared default.
        mCurrent = d != null ? d : mDefault;
    }

}
