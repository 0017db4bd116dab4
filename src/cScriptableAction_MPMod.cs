/*
 * Changes an entity's MP by the fixed mModAmount when run as a scriptable action, and uses the
 * source entity when no target is given. process applies the change through cGameChanger.modifyMP.
 * process_CanProcess_FromInvMenu_Precheck runs the same checks without changing anything and
 * reports the refusal through errorString.
 */
using UnityEngine;

public class cScriptableAction_MPMod : cScriptableAction 
{
 

    public float mModAmount;
    public DBElementTQ.element mElement;


    public override string getDescription()
    {
        return "Mod Heatlh = "+mElement.ToString() +", mModAmount = "+mModAmount.ToString();
    }
    public override bool process
    (
        cEntity sourceEntity,
        cPlayer sourcePlayer                                  = null,
        cEntity targetEntity_IfApplicable                     = null,
        cBoss_SideScrolling  hitBoss                          = null,
        Transform sourceTransform_Override                    = null,
        cMissle sourceMissle                                  = null
    )
    {




        // With neither entity given, dataSource is null below and the method returns false.
        if (targetEntity_IfApplicable == null)
        {
            targetEntity_IfApplicable = sourceEntity;
        }

        cMoreIndepthData dataSource = targetEntity_IfApplicable != null ? targetEntity_IfApplicable.getMoreIndepthData() : null;
        if (dataSource == null) return false;
        // Only gains are blocked at full MP. A negative or zero mModAmount passes this check and
        // is applied.
        if (mModAmount > 0 && dataSource.mStatMP >= dataSource.mStatTMP)
            return false;
        cGameChanger.modifyMP(targetEntity_IfApplicable, mModAmount);
        
        return true;
    }
    public override bool process_CanProcess_FromInvMenu_Precheck
    (
        ref string errorString,
        cEntity sourceEntity,
        cPlayer sourcePlayer                                  = null,
        cEntity targetEntity_IfApplicable                     = null,
        cBoss_SideScrolling hitBoss                           = null,
        Transform sourceTransform_Override                    = null
    )
    {
        if (targetEntity_IfApplicable == null)
        {
            targetEntity_IfApplicable = sourceEntity;
        }

        cMoreIndepthData dataSource = targetEntity_IfApplicable != null ? targetEntity_IfApplicable.getMoreIndepthData() : null;
        if (dataSource == null) return false;
        // Same test as process, so the precheck and the actual use agree on when a gain is
        // refused.
        if (mModAmount > 0 && dataSource.mStatMP >= dataSource.mStatTMP)
        {
            errorString = targetEntity_IfApplicable.getName_CharacterNameIfPossible() + " has full mana!";
            return false;
        }
        return true;
    }

}
