/*
 * Applies a fixed health change of BASE_AMONUT to a boss or an entity. The change is increased by
 * a missile's extra damage and scaled by m_DamageMult. Entity hits are then adjusted by the
 * target's defence.
 */
using UnityEngine;

public class cScriptableAction_HPMod : cScriptableAction
{
    private static float BASE_AMONUT = -20f;
    public DBElementTQ.element mElement;

    [Range(0f, 10f)]
    public float m_DamageMult = 1f;

    public override string getDescription()
    {
        return "Mod Heatlh = ";
    }

    public override bool process(cEntity sourceEntity, cPlayer sourcePlayer = null, cEntity targetEntity_IfApplicable = null, cBoss_SideScrolling hitBoss = null, Transform sourceTransform_Override = null, cMissle sourceMissle = null)
    {
        if (targetEntity_IfApplicable == null)
        {
            targetEntity_IfApplicable = sourceEntity;
        }

        // BASE_AMONUT is negative here, so this full-health refusal does not fire with the value
        // as set.
        if (BASE_AMONUT > 0f && targetEntity_IfApplicable.mStatHP_ >= targetEntity_IfApplicable.mStatTHP)
        {
            return false;
        }

        float additionalDamage = 0f;
        if (sourceMissle != null)
        {
            // Negating the extra damage makes it add to the harm; an extra 5 gives -25 in total.
            additionalDamage = -sourceMissle.m_Combat_ExtraDamage; //To be equal should be negative
        }

        if (hitBoss != null)
        {
            // The boss path passes the element and the multiplier but skips the defence
            // adjustment.
            hitBoss.HP_Modify(sourceEntity, (BASE_AMONUT+additionalDamage) * this.m_DamageMult, mElement);
        }
        else
        {
            //we've ensured this will only heal or do plain damage. It won't use element properties.

            float dmgFin = BASE_AMONUT + additionalDamage;
            if (dmgFin < 0f) //So the new defense thing actually does NOT count if its healing
            {
                cMoreIndepthData i = targetEntity_IfApplicable.getMoreIndepthData();
                if (i != null)
                {
                    // Example: -20 with a defence bonus of 50 gives -20 + 6 = -14. A bonus of 200
                    // gives -20 + 24 = +4, which is clamped to -1, so a hit still does at least 1
                    // before the multiplier.
                    dmgFin += i.m_NewStat_DefenceBonus * 0.12f; //A little defense
                    if (dmgFin > -1f)
                    {
                        dmgFin  = -1f;
                    }
                }
                else
                {
                    // With no in-depth data, -20 becomes -36.
                    dmgFin *= 1.8f; //No material for defense on target. This is like a... NEW damage
                }
            }

            cGameChanger.modifyHP(targetEntity_IfApplicable, dmgFin* this.m_DamageMult, targetEntity_IfApplicable,true,true);
        }
        
        return true;
    }

    public override bool process_CanProcess_FromInvMenu_Precheck(ref string errorString, cEntity sourceEntity, cPlayer sourcePlayer = null, cEntity targetEntity_IfApplicable = null, cBoss_SideScrolling hitBoss = null, Transform sourceTransform_Override = null)
    {

        if (targetEntity_IfApplicable == null)
        {
            targetEntity_IfApplicable = sourceEntity;
        }

        // With a negative base this check is skipped, so the precheck allows use.
        if (BASE_AMONUT > 0f && targetEntity_IfApplicable.mStatHP_ >= targetEntity_IfApplicable.mStatTHP)
        {
            errorString = targetEntity_IfApplicable.getName_CharacterNameIfPossible() +" has full health!";
            return false;
        }

        return true;
    }
}
