using System;
using UnityEngine;

/// <summary>
/// Entire question set database for the game. Has a OnValidate call to ensure the enum and database qround correctly.
/// I've set the size as default to the initial database total at the time of making
/// this, and perhaps your database decreases in size? This ensures extra array spots still get created to stop out of bounds exceptions.
/// 
/// If there is a mismatch, or the array spots do not exist, the names become lost due to the change in size, which is bad.
/// </summary>
[CreateAssetMenu(menuName = "ScriptableObjects/Database/Quest")]
public class DBQuestSO : ScriptableObject
{
    public bool clickToValidate;

    /// <summary>
    /// One member per quest asset type (cQuest_NewGameTutorial, cQuest_Tinker_1), in database order.
    /// </summary>
    public enum quest
    {
        NewGameTutorial,
        Tinker_1,
    }

    /// <summary>
    /// The initial size matches the number of quest enum values, so each enum value owns the slot
    /// at its own index.
    /// </summary>
    public cQuestHeader[] mQuestData = new cQuestHeader[Enum.GetValues(typeof(DBQuestSO.quest)).Length];

    public void OnValidate()
    {
        // Slots are only ever added, never trimmed, so shrinking the enum keeps the extra entries
        // and their assigned quests.
        int total = Enum.GetValues(typeof(quest)).Length;
        if (mQuestData == null) {
            mQuestData = new cQuestHeader[total];
        }

        if (mQuestData.Length < total) {
            int old = mQuestData.Length;
            Array.Resize(ref mQuestData, total); 
            for (int i=old; i<total; i++)  {
                mQuestData[i] = new cQuestHeader();
            }
        }

        // Names and mIndexInEnum are rewritten from the array position, so reordering the enum
        // relabels existing entries rather than moving them.
        for (int i = 0; i < mQuestData.Length; i++) { 
            if (mQuestData[i] != null) { 
                mQuestData[i].name = ((DBQuestSO.quest)i).ToString(); 
                // An entry with no quest assigned keeps its header name but gets no index.
                if (mQuestData[i].mQuest != null)
                {
                    mQuestData[i].mQuest.mIndexInEnum = i;
                }
            } 
        } 
    }

   
}

[Serializable]
public class cQuestHeader
{
    [HideInInspector]
    public string name = "need";
    public cQuest mQuest;
}
