using UnityEngine;

/// <summary>
/// One button of a battle-style menu row (main actions, sub-menu or targetting). The owning window
/// builds the cGUIButton and, for a button wrapped in a slot, sets mOriginalPosition to that slot.
/// The battle action is the cScriptableAction_Battle on the button's own GameObject.
/// </summary>
public class cWindow_Battle_ActionButton
{
    public int mIndexInArray;
    public GameObject mMainGameObject;

    public cGUIButton mButton;
    public cScriptableAction_Battle mScriptableAction_Battle;

    /// <summary>
    /// The slot the button returns to. Null for a button that is its own slot.
    /// </summary>
    public Transform mOriginalPosition;

    /// <summary>
    /// Only set on targetting buttons: the fighter the button currently stands for.
    /// </summary>
    [System.NonSerialized]
    public cEntityType mTargetting_EntityType;

    public bool mIsActive;

    public cWindow_Battle_ActionButton(int indexIn, GameObject gameObjectIn)
    {
        mIndexInArray = indexIn;
        mMainGameObject = gameObjectIn;
        mScriptableAction_Battle = gameObjectIn.GetComponent<cScriptableAction_Battle>();
        mIsActive = gameObjectIn.activeSelf;
    }

    /// <summary>
    /// Shows or hides the button's GameObject; a hidden button fails its hit test and so takes no
    /// clicks.
    /// </summary>
    public void setActive(bool valIn)
    {
        mIsActive = valIn;
        mMainGameObject.SetActive(valIn);
    }
}
