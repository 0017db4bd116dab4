/*
 * A component that only holds a reference to a cSavedSwitch.
 */
using UnityEngine;

public class cSavedSwitch_PlaceHolder : MonoBehaviour
{
    public cSavedSwitch mSavedSwitch;

}
