/*
 * Changes an entity's health by a share of its total HP, by default -5%. Damage is softened by
 * defence but never drops below 1 point.
 */
using UnityEngine;

public class cScriptableAction_HPMod_FromMapObject : cScriptableAction
{
    public DBElementTQ.element mElement;

    /// <summary>
    /// A negative value damages and a positive one heals; when healing, a target already at full
    /// health is refused.
    /// </summary>
    public float m_THP_Percent = -0.05f;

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

        if (m_THP_Percent > 0f && targetEntity_IfApplicable.mStatHP_ >= targetEntity_IfApplicable.mStatTHP)
        {
            return false;
        }

        if (sourceMissle != null)
        {
            _ = sourceMissle.m_Combat_ExtraDamage;
        }

        if (targetEntity_IfApplicable != null)
        {
            // Example: total HP 200 × -0.05 = -10. A defence bonus of 30 adds 3.6, giving -6.4.
            // Unlike the fixed HPMod, there is no extra damage when the target has no in-depth
            // data.
            float dmgFin = targetEntity_IfApplicable.mStatTHP * m_THP_Percent;
            if (dmgFin < 0f)
            {
                cMoreIndepthData i = targetEntity_IfApplicable.getMoreIndepthData();
                if (i != null)
                {
                    dmgFin += i.m_NewStat_DefenceBonus * 0.12f;
                    if (dmgFin > -1f)
                    {
                        dmgFin = -1f;
                    }
                }
            }
            // The target is passed as its own source, and no element is applied.
            cGameChanger.modifyHP(targetEntity_IfApplicable, dmgFin, targetEntity_IfApplicable, true, true);
        }

        return true;
    }

    public override bool process_CanProcess_FromInvMenu_Precheck(ref string errorString, cEntity sourceEntity, cPlayer sourcePlayer = null, cEntity targetEntity_IfApplicable = null, cBoss_SideScrolling hitBoss = null, Transform sourceTransform_Override = null)
    {

        // The precheck always allows use, whatever the target's health.
        if (targetEntity_IfApplicable == null)
        {
            targetEntity_IfApplicable = sourceEntity;
        }

        return true;
    }
}
