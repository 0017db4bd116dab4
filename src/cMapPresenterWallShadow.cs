/*
 * Pools wall shadow sprites the same way as line-of-sight shadows. Before a map sync every claimed
 * entry is marked free but left visible, during the sync container_SpawnNew reuses a free entry or
 * spawns a new one, and afterwards the unclaimed entries are hidden. A reused shadow therefore
 * keeps its GameObject active throughout.
 */
using UnityEngine;

public class cMapPresenterWallShadow : MonoBehaviour
{
    /// <summary>
    /// Tracks the GameObject's real active state; the pooling flag below only records whether the
    /// current sync has claimed the entry.
    /// </summary>
    public bool mIsActive = true;

    public bool mIsActive_ForStreamlinedPooling = true;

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

    public static cMapPresenterWallShadow[] mStaticArray = new cMapPresenterWallShadow[100];

    public static int mStaticArrayTotal = 0;
    /// <summary>
    /// Count of created entries and, separately, highest claimed slot plus one since the last
    /// pre-sync clear.
    /// </summary>
    public static int mStaticArrayTotalInUse = 0;

    public static cMapPresenterWallShadow container_SpawnNew()
    {
        cMapPresenterWallShadow result = container_FindFree();
        result.setAtctive(true);
        return result;
    }

    /// <summary>
    /// Hands back the first free entry unclaimed, leaving the claim to container_SpawnNew; with no
    /// free entry it spawns one and grows the array by 50 when full.
    /// </summary>
    public static cMapPresenterWallShadow container_FindFree()
    {
        cMapPresenterWallShadow result;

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

        result = cSpawnManager.spawnMapWallTile().GetComponent<cMapPresenterWallShadow>();
        result.transform.parent = cMapPresenter.mParentNode_WallShadows;

        // Newly spawned shadows get the sorting order configured for wall shadows when predefined
        // render groups are enabled; reused ones keep the order they already have.
        if (cGameSettings.MAPPING_TERRAINRENDERORDER_USEPREDEFINEDGROUPS)
        {
            result.GetComponent<SpriteRenderer>().sortingOrder = cGameSettings.MAPPING_TERRAINRENDERORDER_USEPREDEFINEDGROUPS_RESOLVEDWALLSHADOWINDEX_SETINTERRAINDATABASE;
        }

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
