/*
 * A battle-menu action tagged with an action type. Its description names that type, and process
 * does nothing but report success.
 */
using UnityEngine;

public class cScriptableAction_Battle : cScriptableAction
{

    public actionType mActionType;
    public enum actionType
    {
        main_Attack,
        main_SpellsOffsensive,
        main_SpellsDefensive,
        main_Items,
        run,
        subMenu_Generic,
        targetting_Generic,
        back
    }

    /// <summary>
    /// This field is not serialized, so the link has to be set at runtime and starts empty after
    /// loading.
    /// </summary>
    [System.NonSerialized]
    public cMissleSpawner mLinkedMissleSpawner;

    public override string getDescription()
    {
        return "Simple action: " + mActionType.ToString();
    }

    public override bool process(cEntity sourceEntity, cPlayer sourcePlayer = null, cEntity targetEntity_IfApplicable = null, cBoss_SideScrolling hitBoss = null, Transform sourceTransform_Override = null, cMissle sourceMissle = null)
    {
        return true;
    }
}
