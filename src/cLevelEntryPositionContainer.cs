/*
 * On Awake it caches the world positions of its child transforms as numbered entry points, hides
 * the children, and registers itself in a static field that is cleared only if it still points
 * here on destroy.
 */
using UnityEngine;

public class cLevelEntryPositionContainer : MonoBehaviour {

    public static cLevelEntryPositionContainer mSpecificClassInstance;

    [System.NonSerialized]
    Vector3[] mEntryPositions;

    public void Awake()
    {
        mSpecificClassInstance = this;

        //pre-size..
        mEntryPositions = new Vector3[transform.childCount];

        Transform child = null;
        for (int e=0; e < mEntryPositions.Length; e++) {
	        child = transform.GetChild(e);
	        mEntryPositions [e] = child.position;
	        child.gameObject.SetActive (false);
	    }
    }

    public void OnDestroy()
    {
        if (mSpecificClassInstance == this) mSpecificClassInstance = null;
    }

    public Vector3 getRequestedEntryPosition(int entryPositionIn)
    {
        // An index past the end falls back to entry 0.
        if (entryPositionIn >= mEntryPositions.Length) entryPositionIn = 0;
        return mEntryPositions[entryPositionIn];
	}
}
