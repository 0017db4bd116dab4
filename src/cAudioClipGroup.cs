/*
 * Holds a set of interchangeable clips for one sound and picks among them without repeating the
 * last variation. It also keeps the group's settings for ambience, music gap filling and overlap
 * limits. Arrays are sized up front by sfx_Set or music_SetSize and filled in order through
 * mTotal, so adding past that size throws an index exception. SFX groups also spawn their own
 * audio source, which ambience playback uses.
 */
using UnityEngine;

public class cAudioClipGroup
{
    public cAudioClip[] mClip;
    public int mTotal;
    public int mLastPlayedVariation = -1;
    public int mWorkingInt;
    public AudioSource mAudioSource_SFXOnly;
    public bool mAmbienceSpecific_JustBeenSynced;
    public float mAmbienceSpecific_VolumePoints;
    public float mAmbienceSpecific_VolumePoints_MultFromAudioClip = 1;
    public bool mAmbienceOnly_IsLooped;
    public float mAmbienceOnly_VolumePointsMult = 1;
    public int mAssetBundle_SFXFORTHISGROUP = 0;

    public cAudioClipGroup mMusic_GapFiller;
    public int mMusicGapFiller_NumberOfTimesToPlay_CurrentLeft = 1;
    public int mMusicGapFiller_NumberOfTimesToPlay_Max = 1;
    
    public bool mSFX_CanPlayAgain_ProtectionEnabled = true;
    public int mSFXCanPlayAgain_ProtectionEnabled_NumberSimult_Current;
    public int mSFXCanPlayAgain_ProtectionEnabled_NumberSimult_Max;

    public cAudioClipGroup()
    {

    }
    public cAudioClip getClip()
    {
        // An empty group returns null, and a single clip is returned without drawing a random
        // number.
        if (mTotal == 0) return null;
        if (mTotal == 1) return mClip[0];
        mWorkingInt = cUtil.randomInt(0, mTotal);
        // A repeat of the last variation moves to the next index, wrapping to 0: with three clips
        // and 2 played last, drawing 2 returns clip 0.
        if (mLastPlayedVariation == mWorkingInt)
        {
            mWorkingInt++;
            if (mWorkingInt >= mTotal) mWorkingInt = 0;
        }
        mLastPlayedVariation = mWorkingInt;
        return mClip[mWorkingInt];
    }
    /// <summary>
    /// Empty slots in mClip are skipped; the loop walks the full array length and not
    /// mTotal.
    /// </summary>
    public void setAssetBundle(int indexIn)
    {
        mAssetBundle_SFXFORTHISGROUP = indexIn;
        for (int n = 0; n < mClip.Length;n++)
        {
            if (mClip[n] != null) mClip[n].mAssetBundleIndex_SFX = indexIn;
        }
    }
    public cAudioClipGroup music_SetSize(int sizeIn)
    {
        // Replaces any existing clips; music_Add then fills from index 0.
        mClip = new cAudioClip[sizeIn];
        mTotal = 0;
        return this;
    }
    public cAudioClipGroup music_SetGapFillerMusic(cAudioClipGroup gapFillerMusic, int numberOfTimesToPlayGapFiller = 1)
    {
        mMusic_GapFiller = gapFillerMusic;
        mMusicGapFiller_NumberOfTimesToPlay_CurrentLeft = numberOfTimesToPlayGapFiller;
        mMusicGapFiller_NumberOfTimesToPlay_Max = numberOfTimesToPlayGapFiller;
        return this;
    }
    public void music_Add(string fileNameIn, float volumeMultIn = 1)
    {
        mClip[mTotal++] = new cAudioClip(new cAudioSFX_NewData(), fileNameIn, volumeMultIn);
    }
    public cAudioClipGroup sfx_Set(string fileNameIn, float volumeMultIn = 1, int sizeIn = 1, int surplusSizeIn_UsedWhenWantToAddMoreLater = -1, 
        bool ambienceOnly_IsLooped = false, float ambienceOnly_VolumePointsMult = 1, int sfx_CanPlayAgain_ProtectionEnabled_NumberSimult = 1)
    {
        // A surplus size above zero leaves room for later sfx_AddMore calls; otherwise the array
        // holds exactly the clips added here.
        mClip = new cAudioClip[surplusSizeIn_UsedWhenWantToAddMoreLater > 0 ? surplusSizeIn_UsedWhenWantToAddMoreLater : sizeIn];
        mTotal = 0;

        mAudioSource_SFXOnly = DBAudioSFX_SO.mInstance.SpawnAudioSource();
        // The spawned source survives scene loads along with the group.
        Object.DontDestroyOnLoad(mAudioSource_SFXOnly);

        mAmbienceOnly_IsLooped = ambienceOnly_IsLooped;
        mAmbienceOnly_VolumePointsMult = ambienceOnly_VolumePointsMult;


        // A count of zero or less disables the overlap protection. The count is stored as both the
        // current and the maximum value.
        mSFX_CanPlayAgain_ProtectionEnabled = sfx_CanPlayAgain_ProtectionEnabled_NumberSimult > 0;
        mSFXCanPlayAgain_ProtectionEnabled_NumberSimult_Current = sfx_CanPlayAgain_ProtectionEnabled_NumberSimult;
        mSFXCanPlayAgain_ProtectionEnabled_NumberSimult_Max = sfx_CanPlayAgain_ProtectionEnabled_NumberSimult;

        sfx_AddMore(fileNameIn, volumeMultIn, sizeIn);
        return this;
    }
    /// <summary>
    /// Adds sizeIn clips of the file; more than one are its variations, numbered as the SFX table
    /// numbers them ("name00", "name01"...).
    /// </summary>
    public void sfx_AddMore(string fileNameIn, float volumeMultIn = 1, int sizeIn = 1)
    {
        for (int n = 0; n < sizeIn; n++)
        {
            // A single clip keeps the bare name, while sizeIn 3 with "hit" gives hit00, hit01 and
            // hit02.
            mClip[mTotal++] = new cAudioClip(new cAudioSFX_NewData(), sizeIn > 1 ? fileNameIn + n.ToString("00") : fileNameIn, volumeMultIn);
        }
    }
}
