/*
 * Represents one kind of weather whose severity eases toward a target and drives the emission of
 * its linked particle modules, optionally re-syncing scene lighting when it changes. It can also
 * play an occasional ambient sound while the weather is severe enough and visible. The manager
 * sets the target through setSeverity and calls updateManual every frame.
 */
using UnityEngine;

public class cWeatherItem
{
    public cWeatherParticleSystemModule[] mLinkedWeatherParticleSystemModules;
    public string mDebugName;
    public bool mSyncLightingIfUpdated;

    private cAudioClipGroup mAudio_AmbienceToPlayEveryNowAndthen;
    private float mAudio_AmbienceToPlayEveryNowAndthen_OnlyIfSeverityAbove = 0.5f;

    public cPercChanger mCurrentSeverity = new cPercChanger(0f, 0.1f, 0);

	public cWeatherItem(bool syncLightingIfUpdated, string debugNameIn)
	{
        mSyncLightingIfUpdated = syncLightingIfUpdated;
        mDebugName = debugNameIn;        
    }
    
    /// <summary>
    /// Immediate changes set current and target together and push emission at once; otherwise only
    /// the target moves, and updateManual carries the change over later frames.
    /// </summary>
    public void setSeverity(float valIn, bool transitionImmediately)
    {
        if (transitionImmediately)
        {
            mCurrentSeverity.setCurrentAndTarget_AsSame(valIn);
            syncToLinkedParticleSystemModules(true);
        }
        else
        {
            mCurrentSeverity.setTarget(valIn);
        }
    }

    public void syncToLinkedParticleSystemModules(bool transitionImmediately)
    {
        if(mLinkedWeatherParticleSystemModules != null)
        {
            for (int a = 0; a < mLinkedWeatherParticleSystemModules.Length; a++)
            {
                if(mLinkedWeatherParticleSystemModules[a] != null)
                {
                    mLinkedWeatherParticleSystemModules[a].particle_SetEmission(mCurrentSeverity.mCurrent, transitionImmediately);
                }
            }
        }
    }
        
    public void setAudioAmbienceToPlayEveryNowAndThen(cAudioClipGroup audioIn, float onlyIfSeverityAbove = 0.5f)
    {
        mAudio_AmbienceToPlayEveryNowAndthen = audioIn;
        mAudio_AmbienceToPlayEveryNowAndthen_OnlyIfSeverityAbove = onlyIfSeverityAbove;
    }

    public void updateManual(bool isCurrentlyVisibleOnMapOrLevel)
    {
        // Particles and lighting are re-synced only on frames where updateLinear returns true, and
        // only when weather is visible and enabled; the step is scaled by the game timer
        // multiplier.
        if (mCurrentSeverity.updateLinear(Time.deltaTime * cGameTimer.mTimerMult_Generic))
        {
            if(isCurrentlyVisibleOnMapOrLevel && cGameSettings.WEATHER_ENABLED)
            {
                syncToLinkedParticleSystemModules(false);

                if (cGameSettings.WEATHER_ENABLED && mSyncLightingIfUpdated)
                {
                    cLightManager.syncColor_IfInGame(false);
                }
            }
        }


        // The check runs every frame but passes only on frames where the 5000 ms universal tick
        // fires, and then with a 10 percent chance, so the sound plays at most once per tick.
        if (isCurrentlyVisibleOnMapOrLevel && cGameSettings.WEATHER_ENABLED && mAudio_AmbienceToPlayEveryNowAndthen != null &&
            mCurrentSeverity.mCurrent >= mAudio_AmbienceToPlayEveryNowAndthen_OnlyIfSeverityAbove &&
            cUtil.isUniversalTimeActiveThisFrame_5000ms() && cUtil.randomChance(0.1f) )
        {
            if (!cGameTimer.mIsPausedOverall)
	        {
                if (!cCardGameManager.isActive())
                {
                    cAudioClip clip = mAudio_AmbienceToPlayEveryNowAndthen.getClip();
                    // Plays through the group's SFX source at the clip's volume, scaled by the SFX
                    // setting and a further 0.7.
                    mAudio_AmbienceToPlayEveryNowAndthen.mAudioSource_SFXOnly.PlayOneShot(clip.getUnityAudioClip_Store(), clip.mVolumeMult * cGameSettings.AUDIO_VOLUMEMULT_SFX * 0.7f);
                }
	        }
        }
    }
}
