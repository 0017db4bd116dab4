/*
 * Sets the assigned quest to the sub id mChildID through cGameChanger.questSet, passing the source
 * entity along.
 */
using UnityEngine;

public class cScriptableAction_SetQuest : cScriptableAction 
{
 

    public cQuest mQuest;
    public int mChildID;


    public override bool process
    (
        cEntity sourceEntity,
        cPlayer sourcePlayer                                  = null,
        cEntity targetEntity_IfApplicable                     = null,
        cBoss_SideScrolling hitBoss                           = null,
        Transform sourceTransform_Override                    = null,
        cMissle sourceMissle                                  = null
    )
    {
        // Runs without checking mQuest for null and returns true.
        cGameChanger.questSet(mQuest, mChildID, sourceEntity);
        return true;
    }

}
