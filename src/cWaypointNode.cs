/*
 * Stores a single path point in tile coordinates; getUnityPosition scales it by tile size into
 * world space and flips y, so larger map y goes down.
 */
using UnityEngine;

public class cWaypointNode
{
    public float mX;
    public float mY;
    public cAction mLinkedAction;

    public int mIndexInArray;

    public bool mIsShortcut;
    
    public Vector3 getUnityPosition()
    {
        return new Vector2(mX * cGameSettings.UNITY_TILEW, -mY * cGameSettings.UNITY_TILEH);
    }
}
