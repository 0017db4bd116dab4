/*
 * Deals damage that grows with the source's level and attack bonus and is randomised, to a boss or
 * an entity. Boss hits are reduced in two-player mode, show floating text when they come from a
 * missile, and feed the player's special meter.
 */
using UnityEngine;

public class cScriptableAction_HPMod_ScaledFromPlayerStats : cScriptableAction
{
    private const float BASE_DAMANGE = -15f;
    public DBElementTQ.element mElement;

    [Range(0f, 10f)]
    public float m_DamageMult = 1f;

    public override string getDescription()
    {
        return "Mod Heatlh = TODO";
    }

    public override bool process(cEntity sourceEntity, cPlayer sourcePlayer = null, cEntity targetEntity_IfApplicable = null, cBoss_SideScrolling hitBoss = null, Transform sourceTransform_Override = null, cMissle sourceMissle = null)
    {
        if (targetEntity_IfApplicable == null)
        {
            targetEntity_IfApplicable = sourceEntity;
        }

        //Start with a default value.
        float baseDmg = BASE_DAMANGE;

        // Without a source or its in-depth data, the damage stays at -15 before the multiplier and
        // the random factor.
        cMoreIndepthData i = sourceEntity != null ? sourceEntity.getMoreIndepthData() : null;
        if (sourceEntity != null && i != null)
        {
            // Example at level 25: perc = 25 / 50 × 12 = 6. percMaterial is always 0, so baseDmg =
            // -15 + (-15 × 6) = -105. An attack bonus of 10 makes it -115, before × m_DamageMult
            // and × a random 1 to 1.29.
            float perc = ((float)i.mLevel / 50f) * 12f;
            float percMaterial = 0 * i.mLevel;
            if (cGameSettings.CHEAT_IMMORTAL)
            {
                // The cheat subtracts 1000 before the level scaling, so at level 25 it becomes
                // -1015 × 7.
                baseDmg -= 1000;
            }
            baseDmg += (baseDmg + (baseDmg * percMaterial)) * perc;

            if (baseDmg < 0)
            {
                baseDmg -= i.m_NewStat_AttackBonus;
            }
        }
        baseDmg *= (this.m_DamageMult);
        baseDmg *= cUtil.randomFloat(1, 1.29f); //Random limited amount

        if (hitBoss != null)
        {
            bool twoP = cPlayer.m2PlayerModeActive;
            if (twoP)
            {
                // In two-player mode boss damage is cut to 60%.
                baseDmg *= 0.6f;
            }
            hitBoss.HP_Modify(sourceEntity, baseDmg, mElement);
            if (sourceEntity != null && sourceEntity.mPlayerData != null)
            {
                // Each boss hit adds 2 / 500 = 0.004 to the source player's special meter.
                sourceEntity.mPlayerData.SpecialAttack_AddAmount(2f / 500f);
            }

            if (sourceMissle != null)
            {
                cMapText mapText = cMapText.container_SpawnNew();

                float d = baseDmg;
                if (twoP)
                {
                    // The floating text divides the 0.6 back out, so it shows the unreduced amount
                    // as a positive whole number.
                    d = d/0.6f;
                }

                if (mapText != null)
                {
                    mapText.initFromNewData(
                    ((int)Mathf.Abs(d)).ToString(),
                    cColor.mColor_Text_EnemyTakingDamage,
                    sourceMissle.transform.position,
                    cUtil.randomFloat(0, 2) - 1);
                }
            }
        }
        else
        {
            // The entity path applies no element and no two-player reduction.
            cGameChanger.modifyHP(targetEntity_IfApplicable, baseDmg, sourceEntity, true, true);
        }

        return true;
    }

    public override bool process_CanProcess_FromInvMenu_Precheck(ref string errorString, cEntity sourceEntity, cPlayer sourcePlayer = null, cEntity targetEntity_IfApplicable = null, cBoss_SideScrolling hitBoss = null, Transform sourceTransform_Override = null)
    {

        // The precheck always allows use.
        if (targetEntity_IfApplicable == null)
        {
            targetEntity_IfApplicable = sourceEntity;
        }

        return true;
    }
}
