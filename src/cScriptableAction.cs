/*
 * Base class for scripted actions attached to game objects. Subclasses override three methods:
 * getDescription; process, which performs the action and reports success; and
 * process_CanProcess_FromInvMenu_Precheck, which lets inventory menus refuse use with a message.
 * By default process succeeds without doing anything and the precheck refuses.
 */
using UnityEngine;

public class cScriptableAction : MonoBehaviour
{
    public virtual string getDescription()
    {
        return "Empty action";
    }

    public virtual bool process(cEntity sourceEntity = null, cPlayer sourcePlayer = null, cEntity targetEntity_IfApplicable = null, cBoss_SideScrolling hitBoss = null, Transform sourceTransform_Override = null, cMissle sourceMissle = null)
    {
        return true;
    }

    public virtual bool process_CanProcess_FromInvMenu_Precheck(ref string errorString, cEntity sourceEntity, cPlayer sourcePlayer = null, cEntity targetEntity_IfApplicable = null, cBoss_SideScrolling hitBoss = null, Transform sourceTransform_Override = null)
    {
        return false;
    }
}
