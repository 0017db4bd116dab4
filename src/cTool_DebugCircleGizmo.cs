/*
 * Stores a wireframe flag and a size for a debug circle gizmo; Start is empty.
 */
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;


public class cTool_DebugCircleGizmo : MonoBehaviour
{
    public bool mWireframe = false;

    public float mSize = 1f;

    // Use this for initialization
    public void Start()
    {
    }
}
