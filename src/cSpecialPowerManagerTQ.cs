/*
 * Constructing this class installs it as cSpecialPowerManager.mInstance; its enable and hit
 * overrides perform no action.
 */
using UnityEngine;

public class cSpecialPowerManagerTQ : cSpecialPowerManager
{
        public cSpecialPowerManagerTQ() : base()
        {
            cSpecialPowerManager.mInstance = this;
        }


        public override void processJustBeenEnabled(cEntity e, cSpecialPowerSettings sp)
        {
        }


        public override void processSpecialPowerHit(cEntity e, cSpecialPowerSettings sp, Vector2 directionIn)
        {
        }


}
