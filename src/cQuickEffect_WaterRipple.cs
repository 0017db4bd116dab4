/*
 * Keeps a static pool of cQuickEffect_WaterRipple instances built from mStatic_Prefab, which must
 * be assigned before request is called. request reuses the first instance whose mIsActive is
 * false, or creates one and appends it to the pool. It then positions the instance, applies
 * sortOrderIn through its SortingGroup and activates it. resetToEmpty_ForNewGame deactivates every
 * instance in the pool.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;

public class cQuickEffect_WaterRipple : cQuickEffect
{
    public static GameObject mStatic_Prefab;
    private static cQuickEffect_WaterRipple[] mStatic_Container;
    private static int mStatic_Container_Total;
    public static void resetToEmpty_ForNewGame()
    {
        for (int i = 0; i < mStatic_Container_Total; i++)
        {
            mStatic_Container[i].setActive(false);
        }
    }
    public static cQuickEffect_WaterRipple request(Vector3 posIn, Transform parentIn, int sortOrderIn)
    {
        if (mStatic_Prefab == null)
        {
            cUtil.log(cTextCol.red("Cannot create cQuickEffect_WaterRipple - prefab is null"));
            return null;
        }
        cQuickEffect_WaterRipple __quickEffect = null;
        if (mStatic_Container == null)
        {
            // Sized for 5 at first; once full it grows to count + 10, e.g. 5 becomes 15 on the
            // sixth concurrent ripple.
            mStatic_Container = new cQuickEffect_WaterRipple[5];
        }

        // Get existing item from pool.
        for (int i = 0; i < mStatic_Container_Total; i++)
        {
            // First inactive instance wins, so the pool grows only when all are active.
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
            __quickEffect = __new.GetComponent<cQuickEffect_WaterRipple>();

            // Push to pool
            mStatic_Container[mStatic_Container_Total] = __quickEffect;
            // parentIn takes effect only for newly created instances; a reused instance keeps the
            // parent from the request that created it.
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
            // Looked up once and cached so reuse skips GetComponent.
            __quickEffect.mSortingGroup = __quickEffect.GetComponent<SortingGroup>();
        }
        __quickEffect.mSortingGroup.sortingOrder = sortOrderIn;
        __quickEffect.setActive(true);
        return __quickEffect;
    }
}
