/*
 * Defines the new-game tutorial quest's steps as an enum and, whenever the asset is validated,
 * names each quest node after the enum member at its index.
 */
using System;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/QuestData/quest_NewGameTutorial")]
public class cQuest_NewGameTutorial : cQuest
{
    public enum sub
    {
        _00_Started,
        _01_CutsceneDone,
        _02_blehh,
        _03_KilledBoss,
        _04_DoneEnding,
    }
    protected override int getEnumLength()
    {
        // Counts the enum's members, five here.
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
                    // Node i takes member i's name; an index past the last member casts to an
                    // undefined value and gets its number, so a sixth node is named "5".
                    this.mQuestNode[i].name = ((sub)i).ToString();
                    this.mQuestNode[i].mIndexInEnum = i;
                }
            }
        }
    }
}
