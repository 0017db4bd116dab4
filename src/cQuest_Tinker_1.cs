/*
 * Declares the three steps of the Tinker quest and keeps each quest node's name and mIndexInEnum
 * in step with the enum order whenever the asset validates.
 */
using System;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/QuestData/quest_Tinker_1")]
public class cQuest_Tinker_1 : cQuest
{
    public enum sub
    {
        _00_TalkedToTinksy,
        _01_RescuedTinka,
        _02_Complete,
    }
    protected override int getEnumLength()
    {
        return System.Enum.GetValues(typeof(sub)).Length;
    }
    protected override string getEnumName(int index)
    {
        return ((sub)index).ToString();
    }

    //note: this method requires that data assets reference the actual names used in the enum. Careful.
    public void OnValidate()
    {
        base.OnValidate();

        if (this.mQuestNode != null)
        {
            for (int i = 0; i < this.mQuestNode.Length; i++)
            {
                if (this.mQuestNode[i] != null)
                {
                    // Renaming follows array position, so reordering the enum renames nodes
                    // without moving them; null slots are skipped.
                    this.mQuestNode[i].name = ((sub)i).ToString();
                    this.mQuestNode[i].mIndexInEnum = i;
                }
            }
        }
    }
}
