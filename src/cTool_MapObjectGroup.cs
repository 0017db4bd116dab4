using Newtonsoft.Json;

using UnityEngine;
using UnityEngine.SceneManagement;
using Spine.Unity;

#if UNITY_EDITOR
using UnityEditor;
using UnityEditor.SceneManagement;
#endif


public class cTool_MapObjectGroup : MonoBehaviour
{
    public bool mRandomiseFlip = false;
    public GameObject[] mGameObjects;
    public int mTargetNumber = 15;
    public bool mRandomiseScales = true;
}
