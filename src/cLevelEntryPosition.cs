/*
 * A component with a single description string and no behaviour of its own.
 */
using UnityEngine;

public class cLevelEntryPosition : MonoBehaviour {

	public string mDescription;
}
