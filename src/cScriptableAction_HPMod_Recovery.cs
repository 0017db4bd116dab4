/*
 * Heals a target by a fixed base amount plus a share of its total HP. Targets already at full
 * health are refused, and each heal that goes through is reported to the level achievement
 * tracker.
 */
using UnityEngine;

public class cScriptableAction_HPMod_Recovery : cScriptableAction
{
    public DBElementTQ.element mElement;

    public float m_BaseAmount = 40f;
    [Range(0f, 1f)]
    public float m_Plus_THPPercAmount;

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

        // A target at or above total HP is left unchanged, and the call returns false.
        if (targetEntity_IfApplicable.mStatHP_ >= targetEntity_IfApplicable.mStatTHP)
        {
            return false;
        }

        if (sourceMissle != null)
        {
            _ = sourceMissle.m_Combat_ExtraDamage;
        }

        if (targetEntity_IfApplicable != null)
        {
            // Example: base 40, share 0.25 and total HP 200 give 40 + 50 = 90 healing. A share of
            // 0 adds nothing.
            float additionalPerc = this.m_Plus_THPPercAmount != 0f ? targetEntity_IfApplicable.mStatTHP * this.m_Plus_THPPercAmount : 0;
            cGameChanger.modifyHP(targetEntity_IfApplicable, this.m_BaseAmount + additionalPerc, sourceEntity, true, true);
            // This runs only after a heal has been applied.
            cLevel_AchievementTracker.setPlayerHasHealed();
        }

        return true;
    }

    public override bool process_CanProcess_FromInvMenu_Precheck(ref string errorString, cEntity sourceEntity, cPlayer sourcePlayer = null, cEntity targetEntity_IfApplicable = null, cBoss_SideScrolling hitBoss = null, Transform sourceTransform_Override = null)
    {

        if (targetEntity_IfApplicable == null)
        {
            targetEntity_IfApplicable = sourceEntity;
        }

        if (targetEntity_IfApplicable.mStatHP_ >= targetEntity_IfApplicable.mStatTHP)
        {
            errorString = targetEntity_IfApplicable.getName_CharacterNameIfPossible() + " has full health!";
            return false;
        }

        return true;
    }
}
