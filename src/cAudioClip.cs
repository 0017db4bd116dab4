/*
 * Describes one sound file with its volume multiplier and loads its Unity clip from one of two SFX
 * asset bundles chosen by mAssetBundleIndex_SFX. Index 0 uses the original bundle and any other
 * value uses the new one. getUnityAudioClip_Store keeps the loaded clip so later calls skip the
 * load.
 */
using UnityEngine;

public class cAudioClip
{
    public string mFileName;
    public float mVolumeMult = 1;
    public AudioClip mStoredAudioClip;
    public cAudioSFX_NewData mParentAudioData;
    public int mAssetBundleIndex_SFX = 0;
    public AssetBundle mMusic_AssetBundle;
    public AssetBundleCreateRequest mMusic_AssetBundle_CreateRequest;

    public cAudioClip(cAudioSFX_NewData parentGroupIn, string fileNameIn, float volumeMultIn = 1)
    {
        mParentAudioData = parentGroupIn;
        mFileName = fileNameIn;
        mVolumeMult = volumeMultIn;
    }
    public AudioClip getUnityAudioClip_DontStore()
    {
        // The parent data's resource path is passed by reference, so the loader can change it on
        // that parent object.
        return cSpawnManager.loadAudioClip(mFileName, mAssetBundleIndex_SFX == 0 ? cSpawnManager.mAssetBundleAudioSFX_ : cSpawnManager.mAssetBundleAudioSFX_New, ref mParentAudioData.mResourcePath);
    }
    public AudioClip getUnityAudioClip_DontStore(AssetBundle assetBundle)
    {
        return cSpawnManager.loadAudioClip(mFileName, assetBundle, ref mParentAudioData.mResourcePath);
    }
    public AudioClip getUnityAudioClip_Store()
    {
        // Loads only while nothing is stored, so the clip is loaded from its bundle once and then
        // reused.
        if (mStoredAudioClip == null)
        {
            mStoredAudioClip = cSpawnManager.loadAudioClip(mFileName, mAssetBundleIndex_SFX == 0 ? cSpawnManager.mAssetBundleAudioSFX_ : cSpawnManager.mAssetBundleAudioSFX_New, ref mParentAudioData.mResourcePath);
        }
        return mStoredAudioClip;
    }
}
