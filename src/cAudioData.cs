/*
 * Groups clip groups by role for entities, items and map objects, so each owner keeps its hurt and
 * death, use and drop, or use, break and hit sounds together.
 */
using UnityEngine;

public class cAudioCollection_Entity
{
    public cAudioClipGroup mHurt;
    public cAudioClipGroup mDeath;
    public cAudioCollection_Entity(cAudioClipGroup hurtIn, cAudioClipGroup deathIn)
    {
        mHurt = hurtIn;
        mDeath = deathIn;
    }
}
public class cAudioCollection_Item
{
    public cAudioClipGroup mUse;
    public cAudioClipGroup mDrop;
    public cAudioCollection_Item(cAudioClipGroup use, cAudioClipGroup drop)
    {
        mUse = use;
        mDrop = drop;
    }
}
public class cAudioCollection_MapObject
{
    public cAudioClipGroup mUse;
    public cAudioClipGroup mBreak;
    public cAudioClipGroup mHit;
    /// <summary>
    /// Break and hit default to null, so a map object may have only a use sound.
    /// </summary>
    public cAudioCollection_MapObject(cAudioClipGroup use, cAudioClipGroup breakIn = null, cAudioClipGroup hit = null)
    {
        mUse = use;
        mBreak = breakIn;
        mHit = hit;
    }
}
