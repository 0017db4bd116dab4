/*
 * One faction's record, with its current and new-game default relations to every faction, indexed
 * by each faction's mIndexInDatabase.
 */
using UnityEngine;

public class cFactionData
{
    public int mIndexInDatabase;
    public string mName;
    public string mDescription;
    public float[] mRelationshipWithOtherFaction_Current;
    public float[] mRelationshipWithOtherFaction_NewGameDefault;
    public bool mIsImmortal;
    public bool isFriendlyWith(cFactionData f)
    {
        if(f == null)
        {
            return false;
        }
        return this.mRelationshipWithOtherFaction_Current[f.mIndexInDatabase] >= 0.5f;
    }
    public void setIsFriendly_AsDatabaseInit(bool isFriendly, cFactionData other)
    {
        // Writes the same value into both factions' current and default rows, keeping the pair
        // symmetric; false gives 0.3, which is below the 0.5 friendliness threshold.
        float f = isFriendly ? 0.5f : 0.3f;
        this.mRelationshipWithOtherFaction_Current[other.mIndexInDatabase] = f;
        this.mRelationshipWithOtherFaction_NewGameDefault[other.mIndexInDatabase] = f;

        other.mRelationshipWithOtherFaction_Current[this.mIndexInDatabase] = f;
        other.mRelationshipWithOtherFaction_NewGameDefault[this.mIndexInDatabase] = f;
    }
}
