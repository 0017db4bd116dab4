/*
 * Configures one special power: its type code, projectile count, scale, spread, speed and
 * shower-angle multipliers, base item, optional sprite overrides and activation sound. The copy
 * constructor copies every field but shares the sprite array, item data and sound references
 * rather than cloning them, and resolveSprite picks a sprite from the overrides.
 */
using UnityEngine;

public class cSpecialPowerSettings
{
    public int mSepcialPowerType;
    public int mNumberOfProjectiles;
    public float mProjectileScale;
    public float mSpreadRadiusTilesX;
    public float mSpeedMult;
    public cItemData mBaseItemData;
    public Sprite[] mSpriteArray_Override;
    public cAudioClipGroup mSFXOverride_Activated;

    /// <summary>
    /// Defaults are a scale of 1.5, a speed multiplier of 2, a spread radius of 1 tile, a
    /// shower-angle multiplier of 1 and no activation sound.
    /// </summary>
    public cSpecialPowerSettings(int typeIn, cItemData itemDataIn, Sprite[] spriteArrayIn, int totalProjectilesIn, float projectileScaleIn = 1.5f, float speedMultIn = 2f, float spreadRadiusTilesX = 1f, float projectileShower_AngleRandomMult = 1f, cAudioClipGroup sfxActivated = null)
    {
        this.mSepcialPowerType = typeIn;
        this.mBaseItemData = itemDataIn;
        this.mSpriteArray_Override = spriteArrayIn;
        this.mNumberOfProjectiles = totalProjectilesIn;
        this.mProjectileScale = projectileScaleIn;
        this.mSpreadRadiusTilesX = spreadRadiusTilesX;
        this.mSpeedMult = speedMultIn;
        this.mProjectileShower_AngleRandomMult = projectileShower_AngleRandomMult;
        this.mSFXOverride_Activated = sfxActivated;
    }

    public cSpecialPowerSettings(cSpecialPowerSettings copyIn)
    {
        this.mSepcialPowerType = copyIn.mSepcialPowerType;
        this.mBaseItemData = copyIn.mBaseItemData;
        this.mSpriteArray_Override = copyIn.mSpriteArray_Override;
        this.mNumberOfProjectiles = copyIn.mNumberOfProjectiles;
        this.mProjectileScale = copyIn.mProjectileScale;
        this.mSpreadRadiusTilesX = copyIn.mSpreadRadiusTilesX;
        this.mSpeedMult = copyIn.mSpeedMult;
        this.mProjectileShower_AngleRandomMult = copyIn.mProjectileShower_AngleRandomMult;
        this.mSFXOverride_Activated = copyIn.mSFXOverride_Activated;
    }

    public Sprite resolveSprite()
    {
        if (this.mSpriteArray_Override != null)
        {
            // With more than one override, a sprite is picked again on each call from the index
            // that cUtil.randomInt gives for the array length; with exactly one, that sprite is
            // always used.
            if (this.mSpriteArray_Override.Length > 1) return this.mSpriteArray_Override[cUtil.randomInt(this.mSpriteArray_Override.Length)];
            return this.mSpriteArray_Override[0];
        }
        // Null means that no override array is set.
        return null;
    }

    /// <summary>
    /// Although it is declared after the constructors, this field is still set to 1 before any
    /// constructor body runs, and both constructors then overwrite it.
    /// </summary>
    public float mProjectileShower_AngleRandomMult = 1f;
}
