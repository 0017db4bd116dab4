/*
 * Runs the game's weather as one static state (normal, raining or snowing) with a target severity
 * and a countdown, and maps it onto the rain and snow weather items that drive the particle
 * modules. Awake links the scene's modules to those items. Update advances both items and, unless
 * a region fixed the weather, counts down once per second and then flips between normal and rain.
 * Map or level loads call state_SyncFromMapOrLevelLoad to show or hide the particles, and
 * state_SetWeather changes the state, which state_Sync_Sub turns into item severities.
 */
using System;
using UnityEngine;

public class cWeatherManager : MonoBehaviour
{
    public static cWeatherManager mInstance;
    //CHILDREN
    public cWeatherParticleSystemModule mWeatherParticleModule_Rain;
    public cWeatherParticleSystemModule mWeatherParticleModule_RainSplats;    
    public cWeatherParticleSystemModule mWeatherParticleModule_Snow;
    [NonSerialized]
    private cWeatherParticleSystemModule[] mWeatherParticleModule_AsArrayList;
    [NonSerialized]
    private float mLastSyncedSimulationSpeed = 1;
    public cWeatherItem mWeather_Rain = new cWeatherItem(true, "Rain");
    public cWeatherItem mWeather_Snow = new cWeatherItem(false, "Snow");

    public const int STATE_NORMAL = 0;   
    public const int STATE_RAINING = 1;   
    public const int STATE_SNOWING = 2;
    private const int STATE_MAXSTATES = 3;
    /// <summary>
    /// Static so the state persists without an instance; graphics are only touched when mInstance
    /// exists.
    /// </summary>
    public static int mCurrentState_Static = STATE_NORMAL;
    public static float mCurrentState_TargetSeverity = 0f;    
    /// <summary>
    /// Update subtracts whole seconds, so a fractional remainder only delays the switch to the next
    /// tick.
    /// </summary>
    public static float mCurrentState_TimeLeft_Seconds = 1;
    /// <summary>
    /// While true, the countdown in Update stops and random changes are refused unless forced.
    /// </summary>
    public static bool mCurrentState_WasSetByRegion = false;
    public static bool mWeatherCurrentlyVisibleOnMapOrLevel = false;
    

    
    public void Awake()
    {
        mInstance = this;

        mWeatherParticleModule_AsArrayList = new cWeatherParticleSystemModule[]
        {
            mWeatherParticleModule_Rain,
            mWeatherParticleModule_RainSplats,
            mWeatherParticleModule_Snow
        };

        // Rain drives both the rain and splat modules; snow drives only its own.
        mWeather_Rain.mLinkedWeatherParticleSystemModules = new cWeatherParticleSystemModule[]
        {
            mWeatherParticleModule_Rain,
            mWeatherParticleModule_RainSplats
        };

        mWeather_Snow.mLinkedWeatherParticleSystemModules = new cWeatherParticleSystemModule[]
        {
            mWeatherParticleModule_Snow
        };
    }
    
    /// <summary>
    /// Clears the static reference only if it still points here, so a newer instance is not
    /// dropped.
    /// </summary>
    public void OnDestroy()
    {
        if(mInstance == this)
        {
            mInstance = null;
        }
    }

    public static void resetToNewGame()
    {        
        // Changes the state to normal with zero severity but leaves the graphics and the time left
        // as they were, since changeGraphicsNow and randomiseTimeLeftNow are false.
        state_SetWeather(STATE_NORMAL, 0.0f, false, true, false, false);
    }

    public static void setWeatherEnabled_Gracefully_Confg(bool valIn)
    {
        cGameSettings.WEATHER_ENABLED = valIn;

        if (mInstance && mInstance.mWeatherParticleModule_AsArrayList != null)
        {
            for (int a = 0; a < mInstance.mWeatherParticleModule_AsArrayList.Length; a++)
            {
                if (mInstance.mWeatherParticleModule_AsArrayList[a] != null)
                {
                    // When enabled, modules follow whether the current map shows weather; when
                    // disabled, all are hidden.
                    mInstance.mWeatherParticleModule_AsArrayList[a].setVisible(cGameSettings.WEATHER_ENABLED ? mWeatherCurrentlyVisibleOnMapOrLevel : false);
                }
            }
        }

        cLightManager.syncColor_IfInGame(false);
    }

    public static float getCurrentWeatherDarkness_0IsNone()
    {
        if(mInstance == null || !cGameSettings.WEATHER_ENABLED) 
        {
            return 0;
        }
        // Only rain darkens: severity 1 gives 0.48 and severity 0.5 gives 0.24.
        return mInstance.mWeather_Rain.mCurrentSeverity.mCurrent * 0.48f;
    }

    public static void sizeSync_Apply()
    {
        if(mInstance  == null)
        {
            return;
        }

        for (int a = 0; a < mInstance.mWeatherParticleModule_AsArrayList.Length; a++)
        {
            if (mInstance.mWeatherParticleModule_AsArrayList[a] != null)
            {
                mInstance.mWeatherParticleModule_AsArrayList[a].sizeSync_Apply();
            }
        }
    }

    /// <summary>
    /// Picks only between normal and rain, never snow. With forceDifferentState the result is the
    /// other of the two, so raining or snowing becomes normal and normal becomes rain; otherwise it
    /// is a coin flip. Severity is random in 0.3 to 1 and the countdown is re-randomised.
    /// </summary>
    public static void state_RandomiseNow_NormalOrRainOnly(bool immediately, bool forceDifferentState, bool isFromRegionClosing = false, bool forceDoThis = false)
    {
        // Closing a region releases its lock first, so the call can proceed.
        if (isFromRegionClosing)
        {
            mCurrentState_WasSetByRegion = false;
        }
        if (mCurrentState_WasSetByRegion && !forceDoThis)
        {
            return;
        }

        int oppositeState = STATE_RAINING;
        if(mCurrentState_Static != STATE_NORMAL)
        {
            oppositeState = STATE_NORMAL;
        }

        int randomState = oppositeState;

        if (!forceDifferentState)
        {
            randomState = cUtil.randomBool() ? STATE_NORMAL : STATE_RAINING;
        }

        state_SetWeather(randomState, cUtil.randomFloat(0.3f, 1f), true, immediately, false, true);
    }
         
    public static void state_SyncFromMapOrLevelLoad(bool weatherVisibleOnThisMapOrLevel)
    {
        mWeatherCurrentlyVisibleOnMapOrLevel = weatherVisibleOnThisMapOrLevel;

        if (cGameSettings.WEATHER_ENABLED && mInstance != null)
        {
            //Dis/en the particle emission, the deeper logic is in the dis/en method
            for (int a = 0; a < mInstance.mWeatherParticleModule_AsArrayList.Length; a++)
            {
                if (mInstance.mWeatherParticleModule_AsArrayList[a] != null)
                {
                    mInstance.mWeatherParticleModule_AsArrayList[a].setVisible(mWeatherCurrentlyVisibleOnMapOrLevel);
                }
            }

            //Other logic
            if (mWeatherCurrentlyVisibleOnMapOrLevel)
            {
                cUtil.log("STOP SNNOWING!");
                // Snow emission is cut at once, then the state is re-randomised even if a region
                // set it, so after loading the state is normal or rain.
                mInstance.mWeatherParticleModule_Snow.particle_SetEmission(0, true);
                state_RandomiseNow_NormalOrRainOnly(true, false, false, true);
            }
        }

        // Runs even when weather is disabled or hidden, so item severities always match the state.
        state_Sync_Sub(true);
    }

    public static void state_SetWeather(int stateIn, float severityIn_0to1, bool changeGraphicsNow, bool transitionImmediately, bool wasSetByRegion, bool randomiseTimeLeftNow)
    {
        cUtil.log("state_SetWeather, state=" + stateIn.ToString() + ", from region=" + wasSetByRegion.ToString());
        mCurrentState_Static = stateIn;
        // Severity is clamped, so 1.4 becomes 1 and -0.2 becomes 0.
        mCurrentState_TargetSeverity = Mathf.Clamp(severityIn_0to1, 0, 1);
        mCurrentState_WasSetByRegion = wasSetByRegion;
        if (mCurrentState_WasSetByRegion)
        {
            // Region weather holds until released; this value only matters once the lock is
            // cleared.
            mCurrentState_TimeLeft_Seconds = 1;
        }
        else if (randomiseTimeLeftNow)
        {
            // Without either flag, the previous time left is kept.
            mCurrentState_TimeLeft_Seconds = cUtil.randomFloat(60f, 360f);
        }
        if (changeGraphicsNow)
        {
            state_Sync_Sub(transitionImmediately);
        }
    }
    
    private static void state_Sync_Sub(bool transitionImmediately)
    {
        if (mInstance == null)
        {
            return;
        }

        // Normal clears both items; raining and snowing give the target to their own item and zero
        // to the other. An unknown state changes nothing.
        if(mCurrentState_Static == STATE_NORMAL)
        {
            //Rain
            mInstance.mWeather_Rain.setSeverity(0, transitionImmediately);
            //Snow
            mInstance.mWeather_Snow.setSeverity(0, transitionImmediately);
            return;
        }

        if(mCurrentState_Static == STATE_RAINING)
        {
            //Rain
            mInstance.mWeather_Rain.setSeverity(mCurrentState_TargetSeverity, transitionImmediately);
            //Snow
            mInstance.mWeather_Snow.setSeverity(0, transitionImmediately);
            return;
        }

        if (mCurrentState_Static == STATE_SNOWING)
        {
            //Rain
            mInstance.mWeather_Rain.setSeverity(0, transitionImmediately);
            //Snow
            mInstance.mWeather_Snow.setSeverity(mCurrentState_TargetSeverity, transitionImmediately);
            return;
        }
    }

    public void Update()
    {
        mWeather_Rain.updateManual(mWeatherCurrentlyVisibleOnMapOrLevel);
        mWeather_Snow.updateManual(mWeatherCurrentlyVisibleOnMapOrLevel);

        if (!mCurrentState_WasSetByRegion)
        {
            // Counts once per universal 1000 ms tick, so the count is in seconds; at zero the
            // weather switches to the other of normal and rain.
            if (cUtil.isUniversalTimeActiveThisFrame_1000ms())
            {
                mCurrentState_TimeLeft_Seconds--;

                if (mCurrentState_TimeLeft_Seconds <= 0)
                {
                    state_RandomiseNow_NormalOrRainOnly(false, true);
                }
            }
        }
    }
}
