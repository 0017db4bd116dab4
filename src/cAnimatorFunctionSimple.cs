/*
 * Deactivates the assigned GameObject when SetInactive is called, and does nothing if none is
 * assigned.
 */
using UnityEngine;

public class cAnimatorFunctionSimple : MonoBehaviour
{
    public GameObject m_ObjectToSetInactive;

    public void SetInactive()
    {
        if (m_ObjectToSetInactive)
        {
            m_ObjectToSetInactive.SetActive(false);
        }
    }
}
