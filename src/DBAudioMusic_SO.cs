/*
 * Plays one music track at a time on a single persistent AudioSource and swaps tracks with a fade.
 * Each frame UpdateManual first picks the wanted track from the app, zone, battle and fade state
 * in MusicType_Update. It then advances a three-state machine in Play_UpdateState and writes the
 * volume in Volume_SyncFinal. A change requested while something plays is stored in
 * m_MusicTrack_Queued and the volume fades to zero; only then does Play_Final load and start the
 * queued clip. Init must run first, since it sets the static instance and creates the AudioSource
 * the other methods use.
 */
using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(menuName = "ScriptableObjects/Database/Audio_Music")]
public class DBAudioMusic_SO : ScriptableObject
{
    public bool clickToValidate;

    [Space]
    public static DBAudioMusic_SO mInstance = null;
    /// <summary>
    /// Instantiated once in Init, and its AudioSource component plays every track.
    /// </summary>
    public GameObject m_Prefab_AudioSource;
    [System.NonSerialized]
    private AudioSource m_AudioSource;

    [Space]
    public cMusicHandle m_Music_MainMenu;
    public cMusicHandle m_Music_GameOver;

    public cMusicHandle m_Music_BattleDefault;

    //level overiddes are in levels

    [System.NonSerialized]
    public enumMusicType m_MusicState_FadingFrom;

    [System.NonSerialized]
    public enumMusicType m_MusicState_Current;

    [System.NonSerialized]
    public enumPlayState m_PlayState;

    [Space]
    public string m_ResourcePath = "";

    /// <summary>
    /// Waiting: a request plays at once. Playing: a request is queued and a fade to silence starts.
    /// FadingToSilent: requests only replace the queued track until the fade reaches zero.
    /// </summary>
    public enum enumPlayState
    {
        Waiting,
        Playing,
        FadingToSilent
    }

    public DBAudioMusic_SO()
    {
    }

    /// <summary>
    /// Value type, so the fields of the two track members are assigned in place. m_Active marks
    /// whether the queued track still has to be played.
    /// </summary>
    private struct sMusicTrack
    {
        public AudioClip m_CurrentAudioClip;
        public string m_FileName;
        public float m_VolumeMult;
        public bool m_Looped;
        public bool m_Active; //if queued then active
    }

    [System.NonSerialized]
    private sMusicTrack m_MusicTrack_Current;

    /// <summary>
    /// Holds only the latest request made while playing or fading, because a later request
    /// overwrites it.
    /// </summary>
    [System.NonSerialized]
    private sMusicTrack m_MusicTrack_Queued;

    /// <summary>
    /// MusicType_Update compares its chosen value with m_MusicState_Current to decide whether to
    /// request a track.
    /// </summary>
    public enum enumMusicType
    {
        NONE,

        MainMenu,
        GameOver,

        Level,
        Level_Battle_Generic,
        Level_ZoneOverride,

        CharacterTheme,
    };

    private class cMusic_AssetBundle_Entry
    {
        public string m_FileName;
        public AssetBundle m_AssetBundle;
        public AssetBundleCreateRequest m_AssetBundleCreateRequest;

        public static cMusic_AssetBundle_Entry ResolveFromFileName(List<cMusic_AssetBundle_Entry> listIn, string filenameIn)
        {
            for (int m = 0; m < listIn.Count; m++)
            {
                if (listIn[m].m_FileName == filenameIn)
                {
                    return listIn[m];
                }
            }

            cMusic_AssetBundle_Entry newEntry = new cMusic_AssetBundle_Entry();

            newEntry.m_FileName = filenameIn;
            newEntry.m_AssetBundleCreateRequest = AssetBundle.LoadFromMemoryAsync(cSpawnManager.LoadFromFileWithWWW(Path.Combine(Application.streamingAssetsPath, "mus" + filenameIn.ToLower())));
            listIn.Add(newEntry);

            return newEntry;
        }
    };

    [System.NonSerialized]
    private static List<cMusic_AssetBundle_Entry> m_AssetBundle_List = new List<cMusic_AssetBundle_Entry>();

    [System.NonSerialized]
    private cPercChanger m_Volume_PercChanger = new cPercChanger(1, 1.5f, 0);//super high val for quick fade

    [System.NonSerialized]
    private static bool m_AssetBundle_Loading = false;
    [System.NonSerialized]
    private static cMusic_AssetBundle_Entry m_AssetBundleEntry_Current = null;

    [System.NonSerialized]
    private float m_PreviousVolume = -300;

    public bool mLogErrors = true;
    public void Init()
    {
        mInstance = this;
        m_AudioSource = Instantiate(m_Prefab_AudioSource).GetComponent<AudioSource>();
        // Keeps the AudioSource's object across scene loads so music continues through level
        // changes.
        DontDestroyOnLoad(m_AudioSource);
    }

    /// <summary>
    /// m_ResourcePath is passed by reference, so the loader may read or change it.
    /// </summary>
    public AudioClip AudioClip_ResolveFromFilename(ref string fileNameIn)
    {
        return cSpawnManager.loadAudioClip(fileNameIn, null, ref m_ResourcePath);
    }

    /// <summary>
    /// The type is recorded before the request, so the next MusicType_Update sees no change and
    /// does not request again unless the state is Waiting.
    /// </summary>
    public void MusicType_Set(enumMusicType stateIn, cMusicHandle musicHandle)
    {
        m_MusicState_Current = stateIn;

        Play_Rquest(musicHandle);
    }

    public void MusicType_Update()
    {
        // While there is no app state or the screen is very dark, nothing is requested, and the
        // current track or fade carries on.
        if (cCore.mAppState_Current == null
            || cFadeManager.isVeryDark()
            )
        {
            return;
        }

        enumMusicType tryingMusicType = enumMusicType.NONE;
        cMusicHandle tryingMusicHandle = null;

        // Set when a fade to black is under way in the menu, a music zone or normal level play.
        // Battle music is not faded this way.
        bool surpassOtherMusicLogicFromBlack = false;

        if (cCore.isInMainMenu())
        {
            tryingMusicType = enumMusicType.MainMenu;
            tryingMusicHandle = m_Music_MainMenu;

            if (cFadeManager.isCurrentlyFadingToBlack())
            {
                surpassOtherMusicLogicFromBlack = true;
            }
        }
        else if (cCore.isInGame()
            && cCore.mAppState_Current != null
            && cCore.mAppState_Current is cAppState_Game
            )
        {
            // A zone override wins over battle music, and battle music wins over the level's own
            // track.
            if (cMusicOverrideZone.m_CurrentOverrideInstance != null)
            {
                tryingMusicType = enumMusicType.Level_ZoneOverride;
                tryingMusicHandle = cMusicOverrideZone.m_CurrentOverrideInstance.m_MusicHandle;

                if (cFadeManager.isCurrentlyFadingToBlack())
                {
                    surpassOtherMusicLogicFromBlack = true;
                }
            }
            else if (cBattleManager.mIsActive)
            {
                tryingMusicType = enumMusicType.Level_Battle_Generic;
                tryingMusicHandle = cBattleManager.GetMusic();
            }
            else//normal play
            {
                tryingMusicType = enumMusicType.Level;
                tryingMusicHandle = (cCore.mAppState_Current as cAppState_Game).m_Music;

                if (cFadeManager.isCurrentlyFadingToBlack())
                {
                    surpassOtherMusicLogicFromBlack = true;
                }
            }
        }

        // While fading to black this method only fades out and requests no new track. A track
        // queued earlier still starts when the fade reaches zero.
        if (surpassOtherMusicLogicFromBlack)
        {
            Play_RquestFadeToSilent();
            return;
        }
        else//normal song swapping otherwise
        {
            // Waiting also triggers a request, so after a fade ends with nothing queued the wanted
            // track is requested again on the next frame. Example: leaving the game for the splash
            // gives NONE with a null handle; while playing, this queues a null track, and once
            // faded Play_Final stops the source and stays Waiting.
            if (tryingMusicType != m_MusicState_Current || m_PlayState == enumPlayState.Waiting)
            {
                MusicType_Set(tryingMusicType, tryingMusicHandle);
            }
        }
    }

    private void Play_Rquest(cMusicHandle mh, bool looped = true)
    {
        // A null handle in Waiting does nothing and leaves the source as it is.
        if (m_PlayState == enumPlayState.Waiting)//if waiting, can just set and play
        {
            if (mh != null)
            {
                Play_Final(ref mh.m_Filename, looped, mh.m_VolMult);
            }
            return;
        }

        //otherwise, queue it up for a transition
        {
            // A null handle is still queued with a null file name, so the fade ends in silence.
            m_MusicTrack_Queued.m_Active = true;
            m_MusicTrack_Queued.m_Looped = looped;
            m_MusicTrack_Queued.m_FileName = mh != null ? mh.m_Filename : null;
            m_MusicTrack_Queued.m_VolumeMult = mh != null ? mh.m_VolMult : 1f;
        }

        // In FadingToSilent the running fade is kept, and the newly queued track plays when it
        // finishes.
        if (m_PlayState == enumPlayState.Playing)
        {
            Play_RquestFadeToSilent();
        }
    }

    private void Play_RquestFadeToSilent()
    {
        if (m_PlayState == enumPlayState.FadingToSilent)
        { //can't both be called, ignore if already fading out
            return;
        }
        Play_SetState(enumPlayState.FadingToSilent);
        // Only the target is set, so Play_UpdateState lowers the volume over several frames
        // instead of cutting it.
        Volume_Request(0, false);
    }

    private void Play_RquestPlayQueued()
    {
        // m_Active is cleared before playing so the same queued track cannot start twice.
        if (m_MusicTrack_Queued.m_Active)
        {
            m_MusicTrack_Queued.m_Active = false;
            Play_Final(ref m_MusicTrack_Queued.m_FileName, m_MusicTrack_Queued.m_Looped, m_MusicTrack_Queued.m_VolumeMult);
        }
    }

    /// <summary>
    /// Resolves and starts the clip, then resets the fade to full at once. The track's volume
    /// multiplier applies through Volume_SyncFinal.
    /// </summary>
    private void Play_Final(ref string fileNameIn, bool looped = true, float volMult = 1f)
    {
        cUtil.log(cTextCol.gold("Play_Final FINALLLL = filename=" + fileNameIn));
        m_MusicTrack_Current.m_FileName = fileNameIn;
        m_MusicTrack_Current.m_VolumeMult = volMult;
        m_AudioSource.loop = looped;

        // A null or empty name skips loading and yields a null clip, which stops the source and
        // leaves the state Waiting.
        m_MusicTrack_Current.m_CurrentAudioClip = string.IsNullOrEmpty(fileNameIn) ? null : AudioClip_ResolveFromFilename(ref fileNameIn);

        m_AudioSource.clip = m_MusicTrack_Current.m_CurrentAudioClip;

        if (m_AudioSource.clip == null)
        {
            m_AudioSource.Stop();
            Play_SetState(enumPlayState.Waiting);
        }
        else
        {
            m_AudioSource.Play();
            Play_SetState(enumPlayState.Playing);
        }

        Volume_Request(1, true);
    }

    private void Play_SetState(enumPlayState stateIn)
    {
        m_PlayState = stateIn;
    }

    private void Play_UpdateState()
    {
        if (m_PlayState == enumPlayState.FadingToSilent)
        {
            // The fade counts as finished only once both the current and the target fade values
            // are zero.
            if (m_Volume_PercChanger.mCurrent == 0
                && m_Volume_PercChanger.mTarget == 0)
            {
                // Waiting is set before the queue is played. Play_Final then sets Playing or
                // Waiting itself, and with nothing queued the state stays Waiting so the next
                // MusicType_Update requests again.
                Play_SetState(enumPlayState.Waiting);
                Play_RquestPlayQueued();
            }
        }
        else if (m_PlayState == enumPlayState.Playing
            && m_AssetBundle_Loading
            )
        {
            if (m_AssetBundleEntry_Current != null)
            {
                if (m_AssetBundleEntry_Current.m_AssetBundle != null
                    || m_AssetBundleEntry_Current.m_AssetBundleCreateRequest.isDone
                    )
                {
                    if (m_AssetBundleEntry_Current.m_AssetBundle == null)
                    {
                        m_AssetBundleEntry_Current.m_AssetBundle = m_AssetBundleEntry_Current.m_AssetBundleCreateRequest.assetBundle;
                    }

                    m_AssetBundle_Loading = false;
                    string mockPath = "";

                    m_AudioSource.clip = cSpawnManager.loadAudioClip(
                        m_AssetBundleEntry_Current.m_FileName,
                        m_AssetBundleEntry_Current.m_AssetBundle, ref mockPath);

                    m_AudioSource.Play();
                    Volume_Request(1, true);
                }
            }
            else
            {
                m_AssetBundle_Loading = false;
            }
        }

        // Advances the fade by the frame time, and the volume is rewritten when updateLinear
        // returns true.
        if (m_Volume_PercChanger.updateLinear(Time.deltaTime))
        {
            Volume_SyncFinal();
        }
    }

    /// <summary>
    /// With immediately set, current and target jump together and the volume is written now.
    /// Otherwise only the target moves, and Play_UpdateState fades toward it.
    /// </summary>
    public void Volume_Request(float generalMultIn, bool immediately)
    {
        if (immediately)
        {
            m_Volume_PercChanger.setCurrentAndTarget_AsSame(generalMultIn);
            Volume_SyncFinal();
        }
        else
        {
            m_Volume_PercChanger.setTarget(generalMultIn);
        }
    }


    public void Volume_SyncFinal()
    {
        // The final volume is the music setting times the fade value times the track multiplier,
        // for example 0.8 × 0.5 × 1.2 = 0.48.
        float newVol = cGameSettings.AUDIO_VOLUMEMULT_MUSIC
            * m_Volume_PercChanger.mCurrent * m_MusicTrack_Current.m_VolumeMult;

        // The last written value is cached so the AudioSource is touched only when the product
        // changes.
        if (newVol != m_PreviousVolume)
        {
            m_AudioSource.volume = newVol;
            m_PreviousVolume = newVol;
        }
    }

    /// <summary>
    /// Called once per frame by cCore.Update. The track is chosen before the state is advanced, so
    /// a fade started this frame takes its first step in the same frame, and the final sync applies
    /// any volume change.
    /// </summary>
    public void UpdateManual()
    {
        MusicType_Update();
        Play_UpdateState();
        Volume_SyncFinal();
    }

}
