/*
 * Connects the game to Steam as its cPlatform: create spawns and registers a single persistent
 * instance, and OnEnable hooks the stats and achievement callbacks. updateManual requests the
 * user's stats each frame until Steam accepts the request. When the received callback reports
 * success, it marks the instance fully initialised and pushes any pending StoreStats. Achievement
 * unlocks set the achievement and raise a flag that updateManual flushes, and the stored callbacks
 * only log results or re-mark stats as valid. The Steam ID is fetched once and cached in statics.
 */
using System.Linq;
using Steamworks;
using UnityEngine;

public class cSteamPlatform : cPlatform
{
    public static cSteamPlatform mSpecificClassInstance = null;
    public bool mHasfullyInit = false;

    protected	Callback<UserStatsReceived_t>		mUserStatsReceived;
    protected	Callback<UserStatsStored_t>			mUserStatsStored;
    protected	Callback<UserAchievementStored_t>	mUserAchievementStored;

    private static bool                            mSteamID_HasGot = false;
    public  static string                          mSteamID        = "";


    private     CGameID 									mGameID;
    private		bool					     			mStoreStats;
    private		bool									mRequestedStats;
    private		bool									mStatsValid;
    public static AppId_t STEAM_APP_ID = new AppId_t( 0 );

    /// <summary>
    /// Registers the new component both as the shared cPlatform instance and as the Steam-specific
    /// instance used by achievement_Unlock.
    /// </summary>
    public static void create()
    {
        cSteamPlatform newInstance = cSpawnManager.steam_SpawnGameObject().GetComponent< cSteamPlatform>();
		cPlatform.mInstance = newInstance;
        GameObject.DontDestroyOnLoad(cPlatform.mInstance);

        mSpecificClassInstance = newInstance;
        mSpecificClassInstance.createSub();
    }

    private void createSub()
    {
       
    }

    private void OnEnable()
    {
        // Callbacks are registered only if Steam is already up when the component is enabled;
        // otherwise none of the handlers below fire.
        if (!SteamManager.Initialized)
        {
            return;
        }
        mGameID = new CGameID(SteamUtils.GetAppID());

        mUserStatsReceived = Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);
        mUserStatsStored = Callback<UserStatsStored_t>.Create(OnUserStatsStored);
        mUserAchievementStored = Callback<UserAchievementStored_t>.Create(OnAchievementStored);
    }

    public override void initResources()
    {
        
    }

    /// <summary>
    /// A successful lookup is cached for all later calls. A failure returns the placeholder text
    /// without caching, so later calls try again.
    /// </summary>
    public static bool getSteamIDAsString(out string steamID)
    {
        if (mSteamID_HasGot)
        {
            steamID = mSteamID;
            return true;
        }

        if (!SteamManager.Initialized)
        {
            steamID = "SteamNullID";
            return false;
        }

        CSteamID csteam_id = SteamUser.GetSteamID();
        
        if (!(csteam_id.IsValid()))
        {
            steamID = "SteamNullID";
            return false;
        }

        // The 64-bit ID is stored as its decimal string.
        mSteamID = "" + csteam_id.m_SteamID;
        mSteamID_HasGot = true;
        steamID = mSteamID;
        return true;
    }

    public static void restartIfNecessary()
    {
        // When Steam asks to relaunch the game through its client, this instance quits.
        if (SteamAPI.RestartAppIfNecessary(STEAM_APP_ID))
        {
            Application.Quit();
            return;
        }
    }

    public static void achievement_Unlock(cAchievementData achievementIn)  //SINGLELTON INTERFACE!
    {
        if (mSpecificClassInstance != null)
        {
            mSpecificClassInstance.achievement_Unlock_Sub(achievementIn);
        }
    }

    private void achievement_Unlock_Sub(cAchievementData achievementIn)
    {
        cUtil.log("STEAM request unlock achievement id=" + achievementIn);
        // Requests made before stats are received are dropped, not queued.
        if (!mHasfullyInit)
        {
            return;
        }
        cUtil.log("STEAM Setting achievement...");
        // The Steam achievement name is "ACH_" plus the database index, e.g. index 7 gives
        // "ACH_7".
        SteamUserStats.SetAchievement("ACH_" + achievementIn.mIndexInDatabase);
        cUtil.log("STEAM Setting achievement... Waiting for callback...");
        // Picked up by updateManual, which calls StoreStats once and clears the flag.
        mStoreStats = true;  //IMPORTANT!
    }
     

    private void OnAchievementStored(UserAchievementStored_t pCallback)
    {
        cUtil.log("OnAchievementStored, pass=" + ((ulong)mGameID == pCallback.m_nGameID));
        // Callbacks for other game IDs are ignored. A max progress of 0 marks a full unlock;
        // anything else is a progress update.
        if ((ulong)mGameID == pCallback.m_nGameID)
        {
            if (pCallback.m_nMaxProgress == 0)
            {
                Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' unlocked!");
            }
            else
            {
                Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' progress callback, (" + pCallback.m_nCurProgress + "," + pCallback.m_nMaxProgress + ")");
            }
        }
    }

    //-----------------------------------------------------------------------------
    // Purpose: We have stats data from Steam. It is authoritative, so update
    //			our data with those results now.
    //-----------------------------------------------------------------------------
    private void OnUserStatsReceived(UserStatsReceived_t pCallback)
    {
        if (!SteamManager.Initialized)
            return;

        // Only an OK result sets mStatsValid, which updateManual waits on before it marks the
        // instance as initialised.
        if ((ulong)mGameID == pCallback.m_nGameID)
        {
            if (EResult.k_EResultOK == pCallback.m_eResult)
            {
                cUtil.log("Received stats and achievements from Steam\n");
                mStatsValid = true;
            }
            else
            {
                cUtil.log("RequestStats - failed, " + pCallback.m_eResult);
            }
        }
    }

    //-----------------------------------------------------------------------------
    // Purpose: Our stats data was stored!
    //-----------------------------------------------------------------------------
    private void OnUserStatsStored(UserStatsStored_t pCallback)
    {
        if ((ulong)mGameID == pCallback.m_nGameID)
        {
            if (EResult.k_EResultOK == pCallback.m_eResult)
            {
                cUtil.log("StoreStats - success");
            }
            else if (EResult.k_EResultInvalidParam == pCallback.m_eResult)
            {
                cUtil.log("StoreStats - some failed to validate");
                // A partly rejected store is treated as a successful stats receipt, which sets
                // mStatsValid again.
                UserStatsReceived_t callback = new UserStatsReceived_t();
                callback.m_eResult = EResult.k_EResultOK;
                callback.m_nGameID = (ulong)mGameID;
                OnUserStatsReceived(callback);
            }
            else
            {
                cUtil.log("StoreStats - failed, " + pCallback.m_eResult);
            }
        }
    }

    //-----------------------------------------------------------------------------
    // Purpose: Update stats data every frame
    //-----------------------------------------------------------------------------
    public override void updateManual()
    {
        // Order each frame: request stats until accepted, wait for the received callback, then
        // mark the instance initialised and flush a pending store.
        if (!SteamManager.Initialized)
            return;

        // Get info from Steam
        if (!mRequestedStats)
        {
            // Request user stats.
            

            if (!SteamManager.Initialized)
            {
                mRequestedStats = true;
                return;
            }

            // A false result leaves mRequestedStats false, so the request is repeated next frame.
            bool bSuccess = SteamUserStats.RequestCurrentStats();
            // This function should only return false if we weren't logged in, and we already checked that.
            // But handle it being false again anyway, just ask again later.
            mRequestedStats = bSuccess;
        }


        if (!mStatsValid)
            return;
        // From here on, achievement_Unlock_Sub stops dropping requests.
        mHasfullyInit = true;

        // Store stats in the Steam database if necessary
        if (mStoreStats)
        {

            // already set any achievements in UnlockAchievement
            SteamUserStats.StoreStats();
            mStoreStats = false;
        }
    }
}
