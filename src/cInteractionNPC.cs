/*
 * Caches the parent's cEntityType so child trigger colliders can reach the entity.
 */
using UnityEngine;

public class cInteractionNPC : MonoBehaviour
{
    [System.NonSerialized]
    public cEntityType mEntityType;
    public void Awake()
    {
        mEntityType = transform.parent.GetComponent<cEntityType>();
    }
}
