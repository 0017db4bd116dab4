/*
 * A lock that opens once the chosen quest has reached the given node index.
 */
using UnityEngine;

public class cLockType_QuestReached : cLockType
{

    //
    public DBQuestSO.quest m_Quest;
    public int m_QuestNodeIndex;


    //
	protected override bool isLocked_Actual(cEntity e, bool processNowIfLocked)
    {
        //
        cQuest dQuest = DBQuest.get(m_Quest);
        // If the quest cannot be found, the lock stays locked.
        if(dQuest == null)
            return true;


        //
        return ! dQuest.questReached(m_QuestNodeIndex);
    }

}
