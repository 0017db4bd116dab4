/*
 * Shows the bottom-centre health bar for one boss entity, held in the static
 * mCurrentlySyncedBossEntity. notify_BossActiveAndHasCombatTarget latches a new boss only when no
 * healthy one is tracked; it then opens the window, fills the name and bar at once, and starts
 * boss music. Update closes the window once the boss's isOK is false and otherwise refreshes the
 * HP every frame. requestClose stops boss music only if a boss was tracked, and
 * ensureResetAndClosed clears the tracked boss whether or not it closes the window.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class cWindow_BossHP : cWindow
{
    //inspector
    public TextMeshProUGUI mTextName;
    public cGUIProgressBar mProgressBar;
    public static cWindow_BossHP mSpecificClassInstance;
    /// <summary>
    /// This is static and is cleared in OnDestroy regardless of which instance is destroyed.
    /// </summary>
    public static cEntity mCurrentlySyncedBossEntity;

    private void Awake()
    {
        //
        mOriginalLocalScale = this.transform.localScale;
        //
        mSpecificClassInstance = this;
        //
        mWindowType = cWindow.WINDOWTYPE_PASSIVE;
    }
    private void Start()
    {
    }


    public override void fullyInit()
    {
        if (mHasFullyInit) return;
        mHasFullyInit = true;
        //
        mPositionAnchorX = 0.5f;
        mPositionAnchorY = 0.086f;
        //
        windowPosition_Set();

        //
        buttons_RecalcAllPixelSizes();
    }

    // clean up on destroy
    private void OnDestroy()
    {

        if (mSpecificClassInstance == this) mSpecificClassInstance = null;
        mCurrentlySyncedBossEntity = null;
    }

    public static void notify_BossActiveAndHasCombatTarget(cEntity bossEntityIn)
    {
        if (mSpecificClassInstance == null) return;
        // The same boss is ignored. So is any call, including one with null, while the tracked
        // boss is still OK, so a null request closes the window only when no healthy boss is
        // tracked.
        if (mCurrentlySyncedBossEntity == bossEntityIn) return;
        if (mCurrentlySyncedBossEntity != null && mCurrentlySyncedBossEntity.isOK()) return;
        //
        if (bossEntityIn != null && cFadeManager.isCurrentlyFadingToBlack()) return;
        //
        if (bossEntityIn != null)
        {
            mCurrentlySyncedBossEntity = bossEntityIn;
            mSpecificClassInstance.setActive(true);
            mSpecificClassInstance.sync(true);
            cAudioMusic.playBossMusic();
        }
        else
        {
            // A null boss passes the fade check and closes the window.
            mSpecificClassInstance.requestClose(false);
        }
    }
    public static void ensureResetAndClosed(bool isFromSceneChange, bool dontPlayNextMusic)
    {
        // On a scene change only the static reference is cleared. No close is requested, so boss
        // music is not stopped here.
        if (isFromSceneChange == false && mSpecificClassInstance != null) mSpecificClassInstance.requestClose(dontPlayNextMusic);
        mCurrentlySyncedBossEntity = null;
    }
    void requestClose(bool dontPlayNextMusic)
    {
        setActive(false, true);
        //
        if (mCurrentlySyncedBossEntity != null)
        {
            mCurrentlySyncedBossEntity = null;
            //
            cAudioMusic.stopPlayingBossMusic(dontPlayNextMusic);
        }
    }

    // on activated
    public override void onActivated()
    {
    }

    // on deactivated
    public override void onDeactivated()
    {

    }

    // syncing
    public void sync(bool firstTime)
    {
        fullyInit();
        //
        if (mCurrentlySyncedBossEntity == null) return;
        //
        mTextName.text = mCurrentlySyncedBossEntity.mLinkedPlaceholder.mCharacterData != null 
            ? cTextCol.red(mCurrentlySyncedBossEntity.mLinkedPlaceholder.mCharacterData.getName_NoColor())
            : mCurrentlySyncedBossEntity.getName_CharacterNameIfPossible();
        //
        sync_HPOnly(firstTime);
    }
    public void sync_HPOnly(bool immediate = false)
    {
        fullyInit();
        //
        if (mCurrentlySyncedBossEntity == null) return;
        //
        if (immediate)
        {
            // HP is clamped at 0 so negative HP shows an empty bar. The first sync fills the bar
            // at once, while Update uses the non-immediate set.
            mProgressBar.setImmediate(Mathf.Max(0, mCurrentlySyncedBossEntity.mStatHP_), mCurrentlySyncedBossEntity.mStatTHP);
        }
        else
        {
            mProgressBar.set(Mathf.Max(0, mCurrentlySyncedBossEntity.mStatHP_), mCurrentlySyncedBossEntity.mStatTHP);
        }
    }

    // handling events
    public override bool button_HandleClick(cGUIButton bIn, cClickInfo clickInfoIn)
    {
        return false;
    }

    //
    new public void Update()
    {
        base.Update();
        //
        if (mIsActive)
        {
            if (mCurrentlySyncedBossEntity != null)
            {
                // Once the boss is no longer OK the window closes and normal music may follow.
                if (mCurrentlySyncedBossEntity.isOK() == false)
                {
                    requestClose(false);
                }
                else
                {
                    sync_HPOnly();
                }
            }
        }
    }
}
