/*
 * Sets the volume of ambient sounds from per-frame volume points. Callers add points for each
 * source of a sound, weighted by its distance from the camera, and LateUpdate turns each group's
 * total into a volume on its own audio source. A per-group flag links the two halves: the first
 * add after a sync starts the total from zero, and a sync with no adds since the last one silences
 * the group. Looped groups are started and stopped here, while one-shot groups only have their
 * volume raised. Only the first instance is kept, and it survives scene loads.
 */
using UnityEngine;

public class cAudioAmbienceManager : MonoBehaviour
{
    public static cAudioAmbienceManager mInstance;
    public static bool mHasBeenInit;

    public const int AMBIENCE_MAXCONTINUOUSSOUNDS = 5;
    /// <summary>
    /// Index constants into mContinuousSFX; the position form of volumePoints_Add ignores indices
    /// outside the array.
    /// </summary>
    public const int AMBIENCE_FIRELOOP = 0;
    public const int AMBIENCE_NONLOOPED_FLOORSPIKES_UP = 1;
    public const int AMBIENCE_NONLOOPED_FLOORSPIKES_DOWN = 2;
    public const int AMBIENCE_NONLOOPED_ROTATINGSPINNERS = 3;
    public const int AMBIENCE_RAINLOOP = 4;

    public static cAudioClipGroup[] mContinuousSFX;
    
    static cAudioClipGroup mWorkingAudioClipGroup;
    static cAudioClip mWorkingAudioClip;

    static bool mEveryOtherFrame;

    public void Awake()
    {
        // A later copy destroys its own object, leaving the first as the single instance that
        // DontDestroyOnLoad keeps across scenes.
        if (mInstance != null)
        {
            Destroy(gameObject);
            return;
        }
        mInstance = this;
        DontDestroyOnLoad(gameObject);
    }
    public virtual void init()
    {

    }
    public static void resetAllFromGameExit()
    {
        if (mContinuousSFX != null)
        {
            for (int n = 0; n < mContinuousSFX.Length; n++)
            {
                if (mContinuousSFX[n] != null)
                {
                    // Marking each group as just synced makes syncVolume take its reset branch, so
                    // points drop to zero and looped sounds are silenced and stopped.
                    mContinuousSFX[n].mAmbienceSpecific_JustBeenSynced = true;
                    syncVolume(mContinuousSFX[n]);
                }
            }
        }
    }
    public static void syncVolume(cAudioClipGroup audioIn, bool log = false)
    {
        if (audioIn == null) return;
        if (audioIn.mAudioSource_SFXOnly == null) return;

        // A group still flagged from the last sync has had no points added since, so its sound
        // falls silent instead of holding its old volume.
        if (audioIn.mAmbienceSpecific_JustBeenSynced)
        {
            audioIn.mAmbienceSpecific_VolumePoints = 0;
            audioIn.mAmbienceSpecific_JustBeenSynced = true;
            if (audioIn.mAmbienceOnly_IsLooped)
            {
                audioIn.mAudioSource_SFXOnly.volume = 0;
                audioIn.mAudioSource_SFXOnly.Stop();
            }
            return;
        }
        audioIn.mAmbienceSpecific_JustBeenSynced = true;

        // every other frame
        mEveryOtherFrame = (Time.frameCount % 2) == 0;
        if (!mEveryOtherFrame) return;

        if (audioIn.mAmbienceOnly_IsLooped) // continuous in the background, like fire or rain
        {
            if (!audioIn.mAudioSource_SFXOnly.isPlaying)
            {
                // mWorkingAudioClip is shared by all groups, but within this call it is only read
                // further down when the source is still not playing, which is the case that set
                // it.
                mWorkingAudioClip = audioIn.getClip();
                audioIn.mAudioSource_SFXOnly.loop = true;
                audioIn.mAmbienceSpecific_VolumePoints_MultFromAudioClip = mWorkingAudioClip.mVolumeMult;
            }
            // Volume is the SFX setting times the clip's own multiplier times the points clamped
            // to 0..1, so 1 × 0.8 × 0.5 gives 0.4.
            audioIn.mAudioSource_SFXOnly.volume = cGameSettings.AUDIO_VOLUMEMULT_SFX * audioIn.mAmbienceSpecific_VolumePoints_MultFromAudioClip * Mathf.Clamp(audioIn.mAmbienceSpecific_VolumePoints, 0, 1);
            if (audioIn.mAudioSource_SFXOnly.volume <= 0)
            {
                audioIn.mAudioSource_SFXOnly.Stop();
            }
            else
            {
                if (!audioIn.mAudioSource_SFXOnly.isPlaying)
                {
                    audioIn.mAudioSource_SFXOnly.clip = mWorkingAudioClip.getUnityAudioClip_Store();
                    audioIn.mAudioSource_SFXOnly.Play();
                }
            }
        }
        else // normal one shot sound, like a click or thud.. only set volume
        {
            // One-shot sounds are not played here; any points above zero set full volume for their
            // next play.
            if (audioIn.mAmbienceSpecific_VolumePoints > 0)
            {
                if (log)
                {
                    if (audioIn.mAmbienceSpecific_VolumePoints > 0) cUtil.log("FLOOR SPIK is looped=" + audioIn.mAmbienceOnly_IsLooped + ", volpts=" + audioIn.mAmbienceSpecific_VolumePoints, true);
                }

                audioIn.mAudioSource_SFXOnly.volume = 1;
            }
        }
    }
    public static void volumePoints_Add(int ambienceType, cMapPosition mapPositionIn, float multIn = 1)
    {
        if (ambienceType < 0 || ambienceType >= mContinuousSFX.Length) return;

        if (!cCore.mWindowHasFocus) return;

        mWorkingAudioClipGroup = mContinuousSFX[ambienceType];
        if (mWorkingAudioClipGroup == null) return;

        if (mWorkingAudioClipGroup.mAmbienceSpecific_JustBeenSynced)
        {
            mWorkingAudioClipGroup.mAmbienceSpecific_JustBeenSynced = false;
            
            mWorkingAudioClipGroup.mAmbienceSpecific_VolumePoints = 0;
        }
        if (mWorkingAudioClipGroup.mAmbienceSpecific_VolumePoints >= 1) return; // going to break early, so no point adding more

        // Each source adds its closeness to the camera, which fades linearly to nothing at 1.6
        // units. At 0.8 units it adds 0.5 times the base and group multipliers, so with both at 1,
        // two such sources reach the cap of 1.
        mWorkingAudioClipGroup.mAmbienceSpecific_VolumePoints += (1 - Mathf.Min((cCamera.mCurrentTransformPosition_AsVector2 - mapPositionIn.getUnityPosition()).magnitude / 1.6f, 1f)) * 
            cGameSettings.AUDIO_AMBIENCE_VOLUMEMUTBASE * mWorkingAudioClipGroup.mAmbienceOnly_VolumePointsMult * multIn;
        if (mWorkingAudioClipGroup.mAmbienceSpecific_VolumePoints > 1) mWorkingAudioClipGroup.mAmbienceSpecific_VolumePoints = 1;
    }
    /// <summary>
    /// Takes a direct amount instead of a camera distance, and unlike the position form it does not
    /// check window focus.
    /// </summary>
    public static void volumePoints_Add(int ambienceType, float manualAmount, float multIn = 1)
    {
        mWorkingAudioClipGroup = mContinuousSFX[ambienceType];
        if (mWorkingAudioClipGroup == null) return;

        if (mWorkingAudioClipGroup.mAmbienceSpecific_JustBeenSynced)
        {
            mWorkingAudioClipGroup.mAmbienceSpecific_JustBeenSynced = false;
            mWorkingAudioClipGroup.mAmbienceSpecific_VolumePoints = 0;
        }
        if (mWorkingAudioClipGroup.mAmbienceSpecific_VolumePoints >= 1) return; // going to break early, so no point adding more

        mWorkingAudioClipGroup.mAmbienceSpecific_VolumePoints += manualAmount * multIn;
        if (mWorkingAudioClipGroup.mAmbienceSpecific_VolumePoints > 1) mWorkingAudioClipGroup.mAmbienceSpecific_VolumePoints = 1;
    }
    public void LateUpdate()
    {
        // LateUpdate runs after every Update in the frame, so points added during Update are
        // totalled before the volumes are set.
        if (mContinuousSFX != null)
        {
            for (int n = 0; n < mContinuousSFX.Length; n++)
            {
                syncVolume(mContinuousSFX[n]);
            }
        }
    }
}
