/*
 * Shows a companion's HP bar, name and status icons in a panel that fades in when the given entity
 * is a living, active party member and fades out otherwise. fullyInit prepares the status bar and
 * the key prompt sprite for the window's input type. sync runs on each refresh and chooses between
 * instant and animated updates, and sync_HPOnly refreshes just the bar.
 */
using UnityEngine;

public class cGUIModule_CompanionStats : MonoBehaviour
{
    public cGUIProgressBar mHP;

    public cGUIModule_StatusIconBar mStatusIconBar;

    public TMPro.TextMeshProUGUI mEntityName;

    public cGUIModule_CanvasGroupFader mCanvasFader;

    public UnityEngine.UI.Image mImage_KeySprite_SwitchCompanion;

    [System.NonSerialized]
    public cEntity mCurrentLinkdEntity = null;

    

    public void fullyInit(cWindow parentWindowIn)
    {
        if(mStatusIconBar)
        {
            mStatusIconBar.fullyInit(parentWindowIn);
        }

       
        syncKeySprites(cInputManager.getDefaultInputType(parentWindowIn));
    }

    public void syncKeySprites(int inputTypeIn)
    {

        if ( inputTypeIn == 1)
        {
            //dont display on touch
            if( mImage_KeySprite_SwitchCompanion != null)
            {
                mImage_KeySprite_SwitchCompanion.enabled = false;
            }
            return;
        }

        if ( mImage_KeySprite_SwitchCompanion != null)
        {
            // The prompt sprite comes from the main player's input manager, and the image stays
            // hidden when no sprite is returned.
            mImage_KeySprite_SwitchCompanion.sprite = cPlayer.getMainPlayer().mInputManager_Mem.buttonWrapper_GetSprite_ToggleCharacter();
            if (mImage_KeySprite_SwitchCompanion.sprite != null)
            {
                mImage_KeySprite_SwitchCompanion.enabled = true;
            }else
            {
                mImage_KeySprite_SwitchCompanion.enabled = false;
            }
        }
    }


    public void sync(cEntity e, bool immediatelyOrFirstTime, bool forceSyncNames)
    {

        // Any failed check clears the link and hides the panel; the HP, name and status icons are
        // then left as they were.
        if ( e == null || e.mPlayerData == null || e.mIsDead || e.mPlayerData.mPlayerState != cPlayerData.STATE_ACTIVE_IN_PARTY)
        {
            mCurrentLinkdEntity = null;

            mCanvasFader.requestHidden(immediatelyOrFirstTime);

            return;
        }

       
        mCurrentLinkdEntity = e;

        mCanvasFader.requestVisible(immediatelyOrFirstTime);

        // The first or immediate pass sets the bar instantly and always writes the name. Later
        // passes animate the bar and rewrite the name only when forceSyncNames is set.
        if ( immediatelyOrFirstTime == true )
        {
            if (mHP)
            {
                mHP.setImmediate(e.mStatHP_, e.mStatTHP);
            }
            if (mEntityName)
            {
                mEntityName.text = e.getName_CharacterNameIfPossible();
            }
        }
        else
        {
            if( mHP)
            {
                mHP.set(e.mStatHP_, e.mStatTHP);
            }

            if (mEntityName && forceSyncNames)
            {
                mEntityName.text = e.getName_CharacterNameIfPossible();
            }

        }

        if( mStatusIconBar)
        {
            mStatusIconBar.sync(e);
        }
    }

    /// <summary>
    /// Skips sync's party checks and the fader, so e must not be null.
    /// </summary>
    public void sync_HPOnly(cEntity e, bool immediatelyOrFirstTime)
    {
        if (immediatelyOrFirstTime == true)
        {
            if (mHP)
            {
                mHP.setImmediate(e.mStatHP_, e.mStatTHP);
            }

        }
        else
        {
            if (mHP)
            {
                mHP.set(e.mStatHP_, e.mStatTHP);
            }
        }
    }
}
