/*
 * Shows the top-centre health bar for a side-scrolling boss held in the static
 * mCurrentlySyncedBoss, together with two status icons. notify_BossActiveAndHasCombatTarget
 * follows the same gating as the other boss bar, but uses Death_IsDead and plays no music. The
 * first sync passes 0 to the bar, starts mCanvasGroupFader, and forces both icons through their
 * first-time path. After that, Update refreshes the bar and icons every frame until the boss is
 * dead, and then closes the window.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class cWindow_BossHPBrilalor : cWindow
{
    //inspector
    public TextMeshProUGUI mTextName;
    public cGUIModule_ProgressBar_Juiced mProgressBar;
    public static cWindow_BossHPBrilalor mSpecificClassInstance;
    public static cBoss_SideScrolling mCurrentlySyncedBoss;
    public cWindow_BossHPBrilalor_Icon m_BossIcon_Attacking;
    public cWindow_BossHPBrilalor_Icon m_BossIcon_CanTakeDamage;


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
        gameObject.SetActive(false);
    }


    public override void fullyInit()
    {
        if (mHasFullyInit) return;
        mHasFullyInit = true;
        //
        mPositionAnchorX = 0.5f;
        mPositionAnchorY = 0.9f;
        //
        windowPosition_Set();

        //
        buttons_RecalcAllPixelSizes();
    }

    // clean up on destroy
    private void OnDestroy()
    {

        // Both statics are cleared only when this instance is the registered one.
        if (mSpecificClassInstance == this)
        {
            mSpecificClassInstance = null;
            mCurrentlySyncedBoss = null;
        }
    }

    public static void notify_BossActiveAndHasCombatTarget(cBoss_SideScrolling bossIn)
    {
        if (mSpecificClassInstance == null) return;
        if (mCurrentlySyncedBoss == bossIn) return;
        // While a live boss is tracked, every other request is ignored, including a null close
        // request.
        if (mCurrentlySyncedBoss != null && mCurrentlySyncedBoss.Death_IsDead() == false) return;
        //
        if (bossIn != null && cFadeManager.isCurrentlyFadingToBlack()) return;
        //
        mCurrentlySyncedBoss = bossIn;
        if (mCurrentlySyncedBoss != null)
        {
            mSpecificClassInstance.setActive(true, true);
            mSpecificClassInstance.sync(true);
        }
        else
        {
            mSpecificClassInstance.requestClose(false);
        }
    }
    public static void ensureResetAndClosed(bool isFromSceneChange, bool dontPlayNextMusic)
    {
        if (isFromSceneChange == false && mSpecificClassInstance != null)
        {
            mSpecificClassInstance.requestClose(dontPlayNextMusic);
        }

        mCurrentlySyncedBoss = null;
    }
    void requestClose(bool dontPlayNextMusic)
    {
        setActive(false, true);
        //
        mCurrentlySyncedBoss = null;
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
        if (mCurrentlySyncedBoss == null) return;
        //
        mTextName.text = mCurrentlySyncedBoss.GetName();
        //
        sync_HPOnly(firstTime);
    }
    public void sync_HPOnly(bool isFirstTime)
    {
        fullyInit();
        //
        if (mCurrentlySyncedBoss == null) return;
        //
        mProgressBar.Set(isFirstTime ? 0 : mCurrentlySyncedBoss.m_HP_Current, mCurrentlySyncedBoss.m_HP_Max, isFirstTime);
        //
        if (isFirstTime && mCanvasGroupFader)
        {
            // The fade runs only on the first sync, and only when a fader is assigned.
            mCanvasGroupFader.requestFade();
        }
        //
        if (mCurrentlySyncedBoss.m_ShowHealthBarIcons)
        {
            // Both icons stay off unless m_ShowHealthBarIcons is set. Bosses without a resting
            // state always show the attacking icon. Bosses with one show the can-take-damage icon
            // when the current state exists and allows damage, and the attacking icon otherwise,
            // so exactly one icon is on whenever icons are shown.
            if (mCurrentlySyncedBoss.m_HasRestingState)
            {
                // Sync resting icons
                if (mCurrentlySyncedBoss.m_State_Current != null
                    && mCurrentlySyncedBoss.m_State_Current.m_CanTakeDamage
                    )
                {
                    m_BossIcon_Attacking.Set(false, isFirstTime);
                    m_BossIcon_CanTakeDamage.Set(true, isFirstTime);
                }
                else
                {
                    m_BossIcon_Attacking.Set(true, isFirstTime);
                    m_BossIcon_CanTakeDamage.Set(false, isFirstTime);
                }
            }
            else
            {
                m_BossIcon_Attacking.Set(true, isFirstTime);
                m_BossIcon_CanTakeDamage.Set(false, isFirstTime);
            }
        }
        else
        {
            // Turn off both icons
            m_BossIcon_Attacking.Set(false, isFirstTime);
            m_BossIcon_CanTakeDamage.Set(false, isFirstTime);
        }
    }

    //
    new public void Update()
    {
        base.Update();
        //
        if (mIsActive)
        {
            if (mCurrentlySyncedBoss != null)
            {
                // The death check comes before the HP sync, so a dead boss is never synced again.
                if (mCurrentlySyncedBoss.Death_IsDead())
                {
                    requestClose(false);
                }
                else
                {
                    sync_HPOnly(false);
                }
            }
        }
    }
}
