/*
 * Pools the line-of-sight shadow sprites of the map presenter, reusing their GameObjects across
 * map syncs. A sync first marks every claimed shadow free without hiding it, then claims one per
 * needed shadow through container_SpawnNew, and finally hides the ones left unclaimed. Shadows
 * reused in place therefore keep their GameObject active throughout.
 */
using UnityEngine;

public class cMapPresenterLOSShadow : MonoBehaviour
{
    /// <summary>
    /// Mirrors the GameObject's active state, so setAtctive calls SetActive only on a real change.
    /// </summary>
    public bool mIsActive = true;

    /// <summary>
    /// Claim flag for the pool; it can be false while the object is still visible, between the two
    /// clear calls.
    /// </summary>
    public bool mIsActive_ForStreamlinedPooling = true;

    public SpriteRenderer mSpriteRenderer;

    public void Awake()
    {
        mSpriteRenderer = GetComponent<SpriteRenderer>();
    }

    public void setAtctive(bool valIn)
    {
        mIsActive_ForStreamlinedPooling = valIn;

        if (mIsActive == valIn)
        {
            return;
        }

        mIsActive = valIn;

        this.gameObject.SetActive(valIn);
    }

    public static cMapPresenterLOSShadow[] mStaticArray = new cMapPresenterLOSShadow[100];

    public static int mStaticArrayTotal = 0;
    /// <summary>
    /// Highest claimed slot plus one since the last pre-sync clear, which bounds that clear's loop.
    /// </summary>
    public static int mStaticArrayTotalInUse = 0;

    public static cMapPresenterLOSShadow container_SpawnNew()
    {
        cMapPresenterLOSShadow result = container_FindFree();
        result.setAtctive(true);
        return result;
    }

    /// <summary>
    /// Returns the first unclaimed entry without claiming it, so two calls with no setAtctive(true)
    /// between them give the same object. When none is free it spawns one, growing the array by 50
    /// if full.
    /// </summary>
    public static cMapPresenterLOSShadow container_FindFree()
    {
        cMapPresenterLOSShadow result;

        for (int i = 0; i < mStaticArrayTotal; i++)
        {
            if (!mStaticArray[i].mIsActive_ForStreamlinedPooling)
            {
                if (i >= mStaticArrayTotalInUse)
                {
                    mStaticArrayTotalInUse = i + 1;
                }

                return mStaticArray[i];
            }
        }

        if (mStaticArrayTotal >= mStaticArray.Length)
        {
            System.Array.Resize(ref mStaticArray, mStaticArray.Length + 50);
        }

        result = cSpawnManager.spawnMapLOSTile().GetComponent<cMapPresenterLOSShadow>();
        result.transform.parent = cMapPresenter.mParentNode_LOSShadows;

        mStaticArray[mStaticArrayTotal] = result;
        mStaticArrayTotal++;
        mStaticArrayTotalInUse = mStaticArrayTotal;

        return result;
    }

    public static void container_ClearAll_PreMapSync()
    {
        //rather than destroying, just disable whatever is active.
        for (int i = 0; i < mStaticArrayTotalInUse; i++)
        {
            mStaticArray[i].mIsActive_ForStreamlinedPooling = false;
        }

        mStaticArrayTotalInUse = 0;
    }

    public static void container_ClearAll_AfterMapSync()
    {
        //rather than destroying, just disable whatever is active.
        for (int i = 0; i < mStaticArrayTotal; i++)
        {
            if (!mStaticArray[i].mIsActive_ForStreamlinedPooling && mStaticArray[i].mIsActive)
            {
                mStaticArray[i].setAtctive(false);
            }
        }
    }
}
