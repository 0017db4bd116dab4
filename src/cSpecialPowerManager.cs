/*
 * Defines the special power type codes and a replaceable static instance with two virtual hooks,
 * one for a power just enabled and one for a power hit with a direction, both empty here.
 */
using UnityEngine;

public class cSpecialPowerManager 
{
    public const int TYPE_BIGPROJECTILES = 1;
    public const int TYPE_SLOWMOTION = 2;
    public const int TYPE_PROJECTILESHOWER = 3;
    public const int TYPE_PROJECTILECIRCLEBURST = 5;

    public virtual void processJustBeenEnabled(cEntity e, cSpecialPowerSettings sp) { }
    public virtual void processSpecialPowerHit(cEntity e, cSpecialPowerSettings sp, Vector2 directionIn) { }

    public static cSpecialPowerManager mInstance;
}
