/*
 * Stores each container in one of two static slots, chosen by mIsForPlayer2 during Awake, so
 * either player's main and comparison smart-box windows can be reached globally. OnDestroy clears
 * a slot only if it still points at this instance.
 */
using UnityEngine;

using UnityEngine.UI;
using TMPro;


public class cSmartBoxContainer : MonoBehaviour
{
    public static cSmartBoxContainer mInstance_Player1;
    public static cSmartBoxContainer mInstance_Player2;
    public bool mIsForPlayer2 = false;

    public cWindow_SmartBoxModular_Main mWindow_SBMain;
    public cWindow_SmartBoxModular_Comparison mWindow_SBComparison;

    void Awake()
    {
        if(mIsForPlayer2)
        {
            mInstance_Player2 = this;
        }
        else
        {
            mInstance_Player1 = this;
        }
    }

    void OnDestroy()
    {
        if(mInstance_Player1 == this)
        {
            mInstance_Player1 = null;
        }
        else if(mInstance_Player2 == this)
        {
            mInstance_Player2 = null;
        }
    }

}
