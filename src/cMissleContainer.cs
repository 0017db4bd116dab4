/*
 * Keeps an array of missile object poolers across scene loads.
 */
using UnityEngine;

public class cMissleContainer : MonoBehaviour
{
    public cObjectPooler[] mMissle;

    public void Awake()
    {
        DontDestroyOnLoad(this);
    }

};
