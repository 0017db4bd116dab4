/*
 * Keeps a static pool of cQuickEffect_LevelUp instances cloned from mStatic_Prefab, which must be
 * set before request is used. request takes the first pooled instance whose mIsActive is false, or
 * instantiates and registers a new one. It then moves the instance to posIn, applies sortOrderIn
 * through its SortingGroup and activates it. resetToEmpty_ForNewGame deactivates every pooled
 * instance.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;

public class cQuickEffect_LevelUp : cQuickEffect
{
    public static GameObject mStatic_Prefab;
    private static cQuickEffect_LevelUp[] mStatic_Container;
    private static int mStatic_Container_Total;
    public static void resetToEmpty_ForNewGame()
    {
        for (int i = 0; i < mStatic_Container_Total; i++)
        {
            mStatic_Container[i].setActive(false);
        }
    }
    public static cQuickEffect_LevelUp request(Vector3 posIn, Transform parentIn, int sortOrderIn)
    {
        if (mStatic_Prefab == null)
        {
            cUtil.log(cTextCol.red("Cannot create cQuickEffect_LevelUp - prefab is null"));
            return null;
        }
        cQuickEffect_LevelUp __quickEffect = null;
        if (mStatic_Container == null)
        {
            // Created lazily with room for 5; when full it grows to the current count plus 10,
            // e.g. from 5 to 15 when a sixth instance is needed.
            mStatic_Container = new cQuickEffect_LevelUp[5];
        }

        // Get existing item from pool.
        for (int i = 0; i < mStatic_Container_Total; i++)
        {
            // Linear scan, so the pool only grows when every instance is in use.
            if (mStatic_Container[i].mIsActive == false)
            {
                __quickEffect = mStatic_Container[i];
                break;
            }
        }

        // Create item and push to pool.
        if (__quickEffect == null )
        {
            if (mStatic_Container_Total >= mStatic_Container.Length)
            {
                Array.Resize(ref mStatic_Container, mStatic_Container_Total + 10);
            }

            GameObject __new = cUtil.gameObject_InstantiateFromPrefab(mStatic_Prefab);
            if (__new == null)
            {
                return null;
            }
            __quickEffect = __new.GetComponent<cQuickEffect_LevelUp>();

            // Push to pool
            mStatic_Container[mStatic_Container_Total] = __quickEffect;
            // The parent is set only when an instance is created; a reused instance keeps the
            // parent from its first request and ignores parentIn.
            __quickEffect.transform.SetParent(parentIn);
            mStatic_Container_Total++;

        }

        // Found nothing and was unable to create.
        if (__quickEffect == null)
        {
            return null;
        }

        __quickEffect.transform.position = posIn;
        if (__quickEffect.mSortingGroup == null)
        {
            // Looked up once and cached on the instance so later reuses skip GetComponent.
            __quickEffect.mSortingGroup = __quickEffect.GetComponent<SortingGroup>();
        }
        __quickEffect.mSortingGroup.sortingOrder = sortOrderIn;
        __quickEffect.setActive(true);
        return __quickEffect;
    }
}
