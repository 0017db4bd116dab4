/*
 * A HUD window showing a player's HP, MP, SP and EXP bars, level, name, status icons, companion,
 * mount boosts, quest line and time of day, anchored bottom-left for player 1 or bottom-right for
 * player 2. Each instance registers itself in one of two static slots in Awake and clears that
 * slot in OnDestroy, so other code can reach the HUD for each player. syncAllToEntity does a full
 * refresh from one entity, while syncHP, syncMP, syncSP, syncEXP and syncLevel update one element
 * each. The quest text is kept in a static string shared by both instances, so re-applying it on
 * either shows the same line. The window is passive and handles no clicks.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class cWindow_PlayerStats : cWindow
{
    /// <summary>
    /// Awake fills the slot chosen by mIsForPlayer2; OnDestroy clears a slot only if it still
    /// points at this instance.
    /// </summary>
    public static cWindow_PlayerStats
        mSpecificClassInstance = null,
        mSpecificClassInstance_Player2 = null;




    public cGUIModule_ProgressBar_Juiced
        mHP;
    public cGUIProgressBar
        mMP,
        mSP;
    public cGUIModule_ProgressBar_Juiced
        mEXP;
    public TextMeshProUGUI
        mTMP_Level,
        mTMP_EntityName,
        mTMP_VisualLog;


    public cGUIModule_StatusIconBar mStatusIconBar;
    public cGUIModule_CompanionStats mCompanionModule;

    public cGUIModule_CanvasGroupFader mCanvasFader_EntityName;
    public Transform mMoveOffset_WhenPlayerNamesVisible;
    /// <summary>
    /// Picks the static slot in Awake and the anchor side in fullyInit, so it must already be set
    /// when Awake runs.
    /// </summary>
    public bool mIsForPlayer2 = false;

    public cGUIModule_CanvasGroupFader m_MountBoost_MainObject_CanvasFader;
    public cGUIModule_BoostIcon[] m_MountBoost_Icons;
    public bool mHasCurrentEntityLeveledUp_HandleEXPBar = false;

    public Image mImage_KeySprite_Backpack;
    public GameObject mGameObject_BackpackMainGO;

    void Awake()
    {
        mOriginalLocalScale = transform.localScale;
        if(mIsForPlayer2 == true)
        {
            mSpecificClassInstance_Player2 = this;
        }
        else
        {
            mSpecificClassInstance = this;
        }
        mWindowType = cWindow.WINDOWTYPE_PASSIVE;

        // The horizontal gap between quest text and backdrop, later added to the backdrop width;
        // text at x=40 and backdrop at x=10 give 30.
        if(m_Quest_Text !=null && m_Quest_Backdrop != null)
        {
            m_Quest_Backdrop_Offset = Mathf.Abs(m_Quest_Text.transform.localPosition.x - m_Quest_Backdrop.transform.localPosition.x);
        }
    }


    // Use this for initialization
    void Start()
    {
        // With the GUI globally disabled, the HUD hides itself at start, again in fullyInit, and
        // again in onActivated.
        if(cGUIManager.m_DisableGUI == true)
        {
            setActive(false);
        }
    }


    public override void fullyInit()
    {
        if (mHasFullyInit == true)
            return;
        mHasFullyInit = true;

        // Player 2 anchors to the right edge (x=1), player 1 to the left (x=0); both sit at the
        // bottom.
        if(mIsForPlayer2 == true)
        {
            mPositionAnchorX = 1.0f;
        }
        else
        {
            mPositionAnchorX = 0.0f;
        }
        mPositionAnchorY = 0.0f;
        windowPosition_Set();

        if (mTMP_VisualLog)
        {
            mTMP_VisualLog.text = "";
        }
        if (mStatusIconBar)
        {
            mStatusIconBar.fullyInit(this);
        }
        if (mCompanionModule)
        {
            mCompanionModule.fullyInit(this);
        }
        if(m_Respawn)
        {
            m_Respawn.fullyInit(this);
        }


        


        buttons_RecalcAllPixelSizes();
        // Runs after the modules are initialised so key sprites and platform layout apply to the
        // finished window.
        initLayout();
        if (cGUIManager.m_DisableGUI == true)
        {
            setActive(false);
        }
    }
    public void initLayout()
    {
        syncKeySprites(cInputManager.getDefaultInputType(this));
        



        //console input should see a button for the backpack, others dont need to see it
        if (cUtil.isPS4() == true || cUtil.isXboxOne() == true || cUtil.isNintendoSwitch())
        {
            Transform T_ConsoleOnly = gameObject.transform.Find("consoleOnly");
            if (T_ConsoleOnly)
            {
                Transform T_ButtonIcon = T_ConsoleOnly.Find("buttonIcon");
                if (T_ButtonIcon)
                {
                    T_ButtonIcon.GetComponent<Image>().sprite = cPlatform.mSprite_ButtonDefined_Inventory;
                }
            }
        }
        else if(cUtil.isPC() == true)
        {
            Transform T_ConsoleOnly = gameObject.transform.Find("consoleOnly");
            if (T_ConsoleOnly)
            {
                UnityEngine.Object.Destroy(T_ConsoleOnly.gameObject);
            }
        }
        else if(cUtil.isMobile() == true)
        {
            Transform T_ConsoleOnly = gameObject.transform.Find("consoleOnly");
            if (T_ConsoleOnly)
            {
                UnityEngine.Object.Destroy(T_ConsoleOnly.gameObject);
            }
            if (mGameObject_BackpackMainGO != null)
            {
                //The object gets deleted. It's good to disable it just in case in the future it's not destroyed upon destruction.
                mGameObject_BackpackMainGO.SetActive(false);
            }
        }
        
    }

    void OnDestroy()
    {
        // Checked per slot so a later instance that replaced this one in the slot is not cleared.
        if(mSpecificClassInstance == this)
        {
            mSpecificClassInstance = null;
        }
        if(mSpecificClassInstance_Player2 == this)
        {
            mSpecificClassInstance_Player2 = null;
        }
    }

    public override void setActive(bool valIn, bool notifyJoypad = true)
    {
        // Skips a request that matches the current state once a state has been set, and ignores a
        // first-ever request to hide; everything else goes through cGUIManager.
        if (valIn == mIsActive && mIsActive_HASBEENSETYET == true)
            return;
        if (mIsActive_HASBEENSETYET == false && valIn == false)
            return;

        cGUIManager.window_SetActive(this, valIn, true, notifyJoypad);
    }

    public override void onActivated()
    {
        cUtil.log("Playerstats showed");

        // Any activation while the GUI is disabled is undone at once.
        if(cGUIManager.m_DisableGUI == true)
        {
            setActive(false);
        }
    }
    public override void onDeactivated()
    {
        cUtil.log("Playerstats hid");
    }

    public void syncKeySprites(int inputTypeIn)
    {
        // For non-touch input the backpack icon is the main player's inventory button sprite, and
        // the image and backpack object are shown only when such a sprite exists.
        if (inputTypeIn != cInputManager.MOSTRECENTLYUSEDINPUTMETHOD_TOUCH) // Touch screen input doesn't need to look at buttons
        {
            // Sync icons
            if (mImage_KeySprite_Backpack)
            {
                mImage_KeySprite_Backpack.sprite = cPlayer.getMainPlayer().mInputManager_Mem.buttonWrapper_GetSprite_Inventory();
                mImage_KeySprite_Backpack.enabled = mImage_KeySprite_Backpack.sprite != null;
                if (mGameObject_BackpackMainGO != null)
                {
                    mGameObject_BackpackMainGO.SetActive(mImage_KeySprite_Backpack.enabled);
                }
            }
        }
        else
        {
            //See if the button is there
            if (mGameObject_BackpackMainGO != null)
            {
                mGameObject_BackpackMainGO.SetActive(false);
            }
        }
    }

    public void syncFromBattle(bool shouldQuestBeShown = false)
    {
        // Battle code uses this to show or hide the time of day and quest line; showing re-applies
        // the stored quest string immediately.
        if (shouldQuestBeShown == true)
        {
            if(m_TimeOfDay_MainGameObject)
            {
                m_TimeOfDay_MainGameObject.SetActive(true);
            }
            syncTimeOfDay();
            SyncMainQuestString(m_Quest_CurrentString, true);
        }
        else
        {
            if (m_TimeOfDay_MainGameObject)
            {
                m_TimeOfDay_MainGameObject.SetActive(false);
            }
            m_Quest_CanvasFader.requestFromBool_CheckPrevious(false, true);
        }
    }
    public void syncTimeOfDay()
    {
        if(mTMP_TimeOfDay_HardSetting != null)
        {
            mTMP_TimeOfDay_HardSetting.text = cTimeOfDay_HardSettings.GetTimeOfDayString();
        }

        bool day = cTimeOfDay_HardSettings.IsDay();
        // Objects are toggled only when their state differs; the day and night objects are always
        // set opposite to each other.
        if(m_TimeOfDay_GO_Day != null && m_TimeOfDay_GO_Day.activeSelf != day)
        {
            m_TimeOfDay_GO_Day.SetActive(day);
        }
        if (m_TimeOfDay_GO_Night != null && m_TimeOfDay_GO_Night.activeSelf != !day)
        {
            m_TimeOfDay_GO_Night.SetActive(!day);
        }
    }
    public void SyncMainQuestString(string textIn, bool immediately = false)
    {
        // The previous string is kept to detect a change that needs a fade even while the line is
        // already visible.
        string prev = m_Quest_CurrentString;
        m_Quest_CurrentString = textIn;
        if(m_Quest_Text != null)
        {
            m_Quest_Text.text = textIn;
            // Null or empty text fades the quest line out; any other text fades it in.
            if(string.IsNullOrEmpty(textIn) == true)
            {
                if(m_Quest_CanvasFader != null)
                {
                    m_Quest_CanvasFader.requestFromBool_CheckPrevious(false, immediately);
                }
            }
            else
            {
                if(m_Quest_CanvasFader != null)
                {
                    m_Quest_CanvasFader.requestFromBool_CheckPrevious(true, immediately);
                    if(prev != textIn)
                    {
                        //Always show a fade if changing text. This handles when the string is set to something whilst it's currently shown on screen.
                        m_Quest_CanvasFader.requestFade();
                    }
                }

                // The mesh is rebuilt first so textBounds matches the new text before the backdrop
                // is sized.
                m_Quest_Text.ForceMeshUpdate(ignoreActiveState: false, forceTextReparsing: false);
                if(m_Quest_Backdrop != null)
                {
                    // Width is text width plus offset plus surplus, e.g. 200 + 30 + 20 = 250;
                    // height is kept.
                    m_Quest_Backdrop.rectTransform.sizeDelta = new Vector2(m_Quest_Text.textBounds.size.x + m_Quest_Backdrop_Offset + m_Quest_SurplusWidth, m_Quest_Backdrop.rectTransform.sizeDelta.y);
                }
            }
        }
    }

    /// <summary>
    /// Extra padding added to the quest backdrop width.
    /// </summary>
    public float m_Quest_SurplusWidth = 20.0f;
    /// <summary>
    /// Static, so both player HUDs share one quest line and it outlives any single instance.
    /// </summary>
    static string m_Quest_CurrentString = "";

    public void syncAllToEntity(cEntity e, bool immediateOrFirstTime = false, bool forceSyncNames = false)
    {
        // Entities without player data are skipped because every bar below reads mPlayerData.
        if (e == null)
        {
            return;
        }
        if(e.mPlayerData == null)
        {
            return;
        }
        fullyInit();



        // Outside battle the time of day and quest line are refreshed here; during battle
        // syncFromBattle controls them.
        if (cBattleManager.mIsActive == false)
        {
            syncTimeOfDay();
            SyncMainQuestString(m_Quest_CurrentString, immediateOrFirstTime);
        }

        windowPosition_Set_AutoFromScreenResolutionChange();



        // An immediate sync snaps every bar to its value; the EXP bar's override is cancelled
        // before snapping.
        if (immediateOrFirstTime == true)
        {
            if(mHP)
                mHP.Set(e.mStatHP_, e.mStatTHP, true);

            if(mMP)
                mMP.setImmediate(e.mPlayerData.mStatMP, e.mPlayerData.mStatTMP);

            if(mSP)
                mSP.setImmediate(e.mPlayerData.mStatSP, e.mPlayerData.mStatTSP);

            if (mEXP)
            {
                mEXP.Cancel_Override_GoToMaxThenBackToZero();
                mEXP.Set(e.mPlayerData.mEXP, e.mPlayerData.mEXPTNL, true);
            }
        }
        else
        {
            if (mHP)
                mHP.Set(e.mStatHP_, e.mStatTHP, false);

            if(mMP)
                mMP.@set(e.mPlayerData.mStatMP, e.mPlayerData.mStatTMP);

            if(mSP)
                mSP.@set(e.mPlayerData.mStatSP, e.mPlayerData.mStatTSP);

            if (mEXP)
                mEXP.Set(e.mPlayerData.mEXP, e.mPlayerData.mEXPTNL, false);
        }

        // The name is written only when forceSyncNames is true and the text object exists.
        if(mTMP_EntityName & forceSyncNames == true)
        {
            mTMP_EntityName.text = e.getName_CharacterNameIfPossible();
        }
        syncLevel(e);


        if(mStatusIconBar)
        {
            mStatusIconBar.sync(e);
        }
        if(mCompanionModule)
        {
            // The companion module follows the party member that is not player-controlled.
            mCompanionModule.sync(cGameChanger.companion_GetCurrentEntityThatIsntPlayerControlled_InParty(), immediateOrFirstTime, forceSyncNames);
        }
        


        // Names show when a companion is linked or two-player mode is on.
        bool shouldPlayerNamesBeVisible = false;


        if (mCompanionModule)
        {
            shouldPlayerNamesBeVisible = mCompanionModule.mCurrentLinkdEntity != null;
        }
        if(cPlayer.m2PlayerModeActive == true)
        {
            shouldPlayerNamesBeVisible = true;
        }


        if(shouldPlayerNamesBeVisible == true)
        {
            if(mCanvasFader_EntityName)
            {
                mCanvasFader_EntityName.requestVisible(immediateOrFirstTime);
            }

            if(mMoveOffset_WhenPlayerNamesVisible)
            {
                // The window moves down by the offset object's absolute y times the GUI scale
                // factors; y=-24 with both factors 1 moves it 24 down.
                Vector2 posPlus = mOnScreenPosition_FromWindowPositionSet;
                posPlus.y -= Mathf.Abs(mMoveOffset_WhenPlayerNamesVisible.transform.localPosition.y) * cGameSettings.GUI_SUBSCALE * cGameSettings.GUI_SCREENSIZESCALE_1OVER;
                windowPosition_SetAutoMove(posPlus);
            }
        }
        else
        {
            if(mCanvasFader_EntityName)
            {
                mCanvasFader_EntityName.requestHidden(immediateOrFirstTime);
            }

            if(mMoveOffset_WhenPlayerNamesVisible)
            {
                // Without names the window returns to the position set by windowPosition_Set.
                Vector2 posPlus = mOnScreenPosition_FromWindowPositionSet;
                windowPosition_SetAutoMove(posPlus);
            }
        }



        syncMountBoost(e, immediateOrFirstTime);
    }
    public void syncMountBoost(cEntity e, bool immediately = false)
    {
        if(m_MountBoost_MainObject_CanvasFader != null)
        {
            // The whole boost group fades in only while the entity is mounted.
            m_MountBoost_MainObject_CanvasFader.requestFromBool(e.isInMount(), immediately);
        }
        if(m_MountBoost_Icons != null)
        {
            for(int i = 0; i < m_MountBoost_Icons.Length; ++i)
            {
                cGUIModule_BoostIcon g = m_MountBoost_Icons[i];
                if(g != null)
                {
                    // Icon i is lit while i is below the remaining count; with 2 remaining and 3
                    // icons, icons 0 and 1 are lit.
                    g.SetFromBool(i < e.mPlayerData.m_MountBoost_Remaining, immediately);
                }
            }
        }
    }

    public void syncHP(cEntity e)
    {
        if(mHP)
            mHP.Set(e.mStatHP_, e.mStatTHP, false);
    }
    public void syncMP(cEntity e)
    {
        if(mMP)
            mMP.@set(e.mPlayerData.mStatMP, e.mPlayerData.mStatTMP);
    }
    public void syncSP(cEntity e)
    {
        if(mSP)
            mSP.@set(e.mPlayerData.mStatSP, e.mPlayerData.mStatTSP);
    }
    public void syncEXP(cEntity e)
    {
        if(mEXP)
            mEXP.Set(e.mPlayerData.mEXP, e.mPlayerData.mEXPTNL, false);
    }
    public void syncLevel(cEntity e)
    {
        cUtil.log("Syncing level=" + e.mPlayerData.mLevel.ToString());
        if(mTMP_Level)
            mTMP_Level.text = "Lvl: " + e.mPlayerData.mLevel.ToString();
    }
    public void syncVisualLog(cVisualLogEntry[] v)
    {
        if (mTMP_VisualLog == null)
        {
            return;
        }

        string strFinal = "";
        // Entries 8 down to 0 are written top to bottom, so entry 8 appears first; inactive
        // entries still add a blank line, keeping nine lines, and v needs at least nine entries.
        for (int i = 9 - 1; i >= 0; --i)
        {
            strFinal += (v[i].mIsActive == true ? v[i].mText : "") + "<br>";
        }
        mTMP_VisualLog.text = strFinal;
    }

    public void syncCompanion_StatusOnly(cEntity e)
    {
        // Only acts when the companion module is currently showing this entity.
        if (mCompanionModule && mCompanionModule.mCurrentLinkdEntity == e)
        {
            if (mCompanionModule.mStatusIconBar)
            {
                mCompanionModule.mStatusIconBar.sync(e);
            }
        }
    }
    public void syncCompanion_HPOnly(cEntity e, bool immediately = false)
    {
        if (mCompanionModule && mCompanionModule.mCurrentLinkdEntity == e)
        {
            if (mCompanionModule.mStatusIconBar)
            {
                mCompanionModule.sync_HPOnly(e, immediately);
            }
        }
    }

    public cGUIModule_PlayerRespawnOnStatsBar m_Respawn;

    public cGUIModule_SpecialAttackBar m_SpecialAttackBar;

    [Header("Quest")]
    public cGUIModule_CanvasGroupFader m_Quest_CanvasFader;
    public TextMeshProUGUI m_Quest_Text;
    public Image m_Quest_Backdrop;
    private float m_Quest_Backdrop_Offset;


    [Header("Time of Day")]
    public GameObject m_TimeOfDay_MainGameObject;
    public TextMeshProUGUI mTMP_TimeOfDay_HardSetting;
    public GameObject m_TimeOfDay_GO_Day;
    public GameObject m_TimeOfDay_GO_Night;

    public override bool button_HandleClick(cGUIButton bIn, cClickInfo clickInfoIn)
    {
        // L1 and R1 are not consumed, and every click returns false.
        if (clickInfoIn.mJoypad != null)
        {
            if (clickInfoIn.mJoypad_L1 == true || clickInfoIn.mJoypad_R1 == true)
            {
                return false;
            }
        }
        return false;
    }
}
