/*
 * -------------------- CODE STATUS --------------------
 * CODE IS ACTIVE!
 * -----------------------------------------------------
 *
 */

using UnityEngine;

/// <summary>
/// Toggles a set of GameObjects together whenever an entity checks this object. mIsOn holds the
/// state, sync pushes it to every non-null entry, and Start calls sync once so the inspector value
/// applies before any interaction.
/// </summary>
public class cMapObjectType_OnOff : cMapObjectType
{
    public bool mIsOn;

    public GameObject[] mGameObjectsToToggle;

    public void Start()
    {
        sync();
    }

    public override string getInteractionDescription(cEntity sourceEntity)
    {
        return "Check";
    }

    public override bool interaction_CanInteractWith(cEntity e)
    {
        return true;
    }

    public override void interaction_ProcessInteraction(cEntity e, bool isAlternativeInteraction)
    {
        // Each check flips the state, so checking twice restores the original set.
        mIsOn = !mIsOn;
        sync();
    }

    public void sync()
    {
        if (mGameObjectsToToggle != null)
        {
            for (int i = 0; i < mGameObjectsToToggle.Length; i++)
            {
                if (mGameObjectsToToggle[i] != null)
                {
                    mGameObjectsToToggle[i].SetActive(mIsOn);
                }
            }
        }
    }
}
