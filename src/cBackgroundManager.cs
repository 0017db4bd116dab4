/*
 * Tracks which background is shown and puts its sprite on a scene renderer that it finds by name
 * and caches. When a background is already shown and fading is asked for, requestBackground only
 * stores the file name in mQueuedBackgroundRequest; otherwise it applies the background at once.
 * Both reset methods drop the cached renderer and the current entry, so the next set looks the
 * renderer up again.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class cBackgroundManager
{
    public static cBackgroundData mCurrentBackground = null;
    public static SpriteRenderer mSpriteRenderer = null;
    public static string mQueuedBackgroundRequest = "";

    public static void resetAllFromGameExit()
    {
        mSpriteRenderer = null;
        mCurrentBackground = null;
    }

    public static void resetAllFromLevelChange()
    {
        mSpriteRenderer = null;
        mCurrentBackground = null;
    }


    public static void requestBackground(string fileNameIn, bool unloadAndScreenFadeIfNotCurrent = true, bool isFromDiaScriptNow = false)
    {

        if (unloadAndScreenFadeIfNotCurrent && mCurrentBackground != null)
        {
            mQueuedBackgroundRequest = fileNameIn;
            return;
        }

        // An unknown file name yields null, which clears mCurrentBackground but leaves the old
        // sprite on screen.
        setBackground(DBBackground.getByFileName(fileNameIn), isFromDiaScriptNow);
    }

    private static void setBackground(cBackgroundData backgroundDataIn, bool isFromDiaScriptNow = false)
    {

        // Any set, even to null, discards a queued request.
        mQueuedBackgroundRequest = "";
        mCurrentBackground = backgroundDataIn;

        if (backgroundDataIn == null) return;

        if (mSpriteRenderer == null)
        {
            mSpriteRenderer = GameObject.Find("BackgroundSpriteRenderer").GetComponent<SpriteRenderer>();
        }

        // Sprites load from the Backgrounds resources folder, by entry file name.
        mSpriteRenderer.sprite = cUtil.gameObject_LoadSpriteFromResourcesFolder("Backgrounds/" + mCurrentBackground.mFileName);
        if (mSpriteRenderer.sprite == null)
        {
            cUtil.log("BACKGROUND FILE NOT FOUND! Path=Backgrounds/" + mCurrentBackground.mFileName);
        }

        cUtil.sprite_SetScaleToFillScreen(mSpriteRenderer, true, 1.0f, false);
    }

    public static void updateManual()
    {
    }

}
