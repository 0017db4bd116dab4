using UnityEngine;

//genericish audio channel for playing sound effects while the dialogue hud prints text
public class cDiaAudio : MonoBehaviour
{
    public int mMinChars = 3;
    public int mMaxChars = 8;
    public float m_OveralSoundMult = 0.5f;
    public float m_PitchShift = 1.0f;

    public static cDiaAudio m_Instance;
    public AudioSource m_AudioSource;
    public AudioClip[] m_TestAudioClips;
    public int m_CharsLeftTillNext = 0;

    public void Awake()
    {
        m_Instance = this;
        DontDestroyOnLoad(this);
        // Pitch is set once here, so changing m_PitchShift later has no effect; the pitchMult
        // argument to Play is never applied.
        m_AudioSource.pitch = m_PitchShift;
    }
    public static void Reset()
    {
        if (m_Instance != null)
        {
            m_Instance.m_CharsLeftTillNext = 0;
        }
    }

    public static void Play(float pitchMult = 1.0f, bool forcePlay = false)
    {
        if (m_Instance != null)
        {
            m_Instance.Play_Instance(pitchMult, forcePlay);
        }
    }

    private void Play_Instance(float pitchMult, bool forcePlay)
    {
        if (m_TestAudioClips == null || m_TestAudioClips.Length == 0)
            return;

        //let us stop playing per char sometimes so they don't feel like a chainsaw
        if (forcePlay == false && m_CharsLeftTillNext > 0)
        {
            m_CharsLeftTillNext--;
            return;
        }

        //reset next iteration counter.
        m_CharsLeftTillNext = cUtil.randomInt(mMinChars, mMaxChars);

        //get soundclip
        AudioClip ac = m_TestAudioClips[cUtil.randomInt_CheckMax_Use0If1(0, m_TestAudioClips.Length)];

        //low balance vol
        m_AudioSource.PlayOneShot(ac, m_OveralSoundMult * cGameSettings.AUDIO_VOLUMEMULT_SFX * 0.7f);
    }
}
