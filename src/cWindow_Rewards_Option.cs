/*
 * Holds one reward choice: its array index, its root object, inventory slot, select and backdrop
 * buttons and two text fields. setActive toggles the root object and copies the flag into
 * mIsActive.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class cWindow_Rewards_Option
{
    public int indexInArray;
    public GameObject mGameObjectMain;
    public cGUIButton_InvSlot mInvSlot;
    public cGUIButton mButtonSelect;
    public cGUIButton mButtonBackdrop;
    public TextMeshProUGUI mText_Normal, mText_TalkingAboutItem;
    
    public bool mIsActive;
    
    public cWindow_Rewards_Option(int indexIn)
    {
        indexInArray = indexIn;
    }
    
    public void setActive(bool valIn)
    {
        mGameObjectMain.SetActive(valIn);
        mIsActive = valIn;
    }
}
