/*
 * Stores a colour, a wireframe flag and an X/Y size for a debug box gizmo; Start does nothing.
 */
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

public class cTool_DebugBoxGizmo : MonoBehaviour
{
    public Color mDrawCol = Color.green;

    public bool mWireframe = true;

    public float mSize_X = 1f;
    public float mSize_Y = 1f;

    // Use this for initialization
    public void Start()
    {

    }
}
