using UnityEngine;

#if UNITY_EDITOR

using UnityEditor;
using UnityEditor.SceneManagement;
#endif


public class cTool_MapObjectGroup_Editor : MonoBehaviour
{
}
