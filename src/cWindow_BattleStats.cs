/*
 * Passive side panel that shows one stats module per battle slot. player_Reset clears every
 * module, player_Add binds an entity to a slot by index, and syncAll_ refreshes each module's
 * values for whatever it is bound to. It has no buttons and offers no joypad default.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class cWindow_BattleStats : cWindow
{
    /// <summary>
    /// Cleared in OnDestroy only if it still refers to this instance.
    /// </summary>
    public static cWindow_BattleStats mSpecificClassInstance;

    public cGUIModule_BattleStats[] mBattleStats;


    void Awake()
    {
        mOriginalLocalScale = transform.localScale;

        mSpecificClassInstance = this;
        mWindowType = cWindow.WINDOWTYPE_PASSIVE;
    }

    void Start()
    {
        gameObject.SetActive(false);
    }

    override

    public  void fullyInit()
    {
        if (mHasFullyInit) return;
        mHasFullyInit = true;

        mPositionAnchorX = 1;
        mPositionAnchorY = 0;
        windowPosition_Set();

        backdrop_Create(transform.Find("backdrop"));

        // Modules are initialised once along with the window; a null module array is tolerated
        // here and in every other method.
        if (mBattleStats != null)
        {
            for (int i = 0; i < mBattleStats.Length; i++)
            {
                mBattleStats[i].fullyInit();
            }
        }

        buttons_RecalcAllPixelSizes();
    }

    void OnDestroy()
    {
        if (mSpecificClassInstance == this)
            mSpecificClassInstance = null;
    }
    #region methods

    override

    public  void onActivated()
    {
        windowPosition_SetAutoMove_FromOffscreenToOnScreen();
    }

    override

    public  void onDeactivated()
    {

    }

    override

    public  cGUIButton joypad_GetDefaultButtonFromJoypadComeIntoScope(bool isFromADifferentWindow = false, bool forceFromJoypadReEnterGame = false)
    {
        // Returns null, so the joypad has no default button in this window.
        return null;
    }

    void joypad_SetupMapping()
    {
        
    }
    #endregion




    public void player_Reset()
    {
        if (mBattleStats != null)
        {
            for (int i = 0; i < mBattleStats.Length; i++)
            {
                // Passing null unbinds each module.
                mBattleStats[i].sync(null, true);
                
            }
        }
    }

    public void player_Add(cEntityType et, int indexIn)
    {
        if (mBattleStats != null)
        {
            // An index at or beyond the module count is ignored.
            if (indexIn < mBattleStats.Length)
            {
                mBattleStats[indexIn].sync(et, true);
                
            }
        }
    }

    public void syncAll_()
    {
        // Inactive windows are not refreshed; fullyInit runs first so the modules are ready.
        if (!mIsActive) return;

        fullyInit();

        if (mBattleStats != null)
        {
            for (int i = 0; i < mBattleStats.Length; i++)
            {
                mBattleStats[i].syncCurrent();

            }
        }

    }

    #region button

    override

    public  bool button_HandleClick(cGUIButton bIn, cClickInfo clickInfoIn)
    {
        
        return false;
    }

    override

    public  void button_HandleCancelOrBackRequest(cClickInfo clickInfoIn)
    {
       
    }

    override

    public  void button_HandleNewHoverFromJoypad(cGUIButton bIn, Vector2 positionIn)
    {
      
    }

    #endregion


}
