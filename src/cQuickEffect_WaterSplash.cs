/*
 * Keeps a static pool of cQuickEffect_WaterSplash instances cloned from mStatic_Prefab; request
 * logs and returns null while the prefab is unset. A request reuses the first instance whose
 * mIsActive is false, or creates and registers one. The instance is then moved to posIn, given
 * sortOrderIn on its SortingGroup and activated. resetToEmpty_ForNewGame deactivates all pooled
 * instances.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;

public class cQuickEffect_WaterSplash : cQuickEffect
{
    public static GameObject mStatic_Prefab;
    private static cQuickEffect_WaterSplash[] mStatic_Container;
    private static int mStatic_Container_Total;
    public static void resetToEmpty_ForNewGame()
    {
        for (int i = 0; i < mStatic_Container_Total; i++)
        {
            mStatic_Container[i].setActive(false);
        }
    }
    public static cQuickEffect_WaterSplash request(Vector3 posIn, Transform parentIn, int sortOrderIn)
    {
        if (mStatic_Prefab == null)
        {
            cUtil.log(cTextCol.red("Cannot create cQuickEffect_DebrisBurst - prefab is null"));
            return null;
        }
        cQuickEffect_WaterSplash __quickEffect = null;
        if (mStatic_Container == null)
        {
            // Starts with 5 slots; when every slot is used it is resized to count + 10, e.g. 5 to
            // 15.
            mStatic_Container = new cQuickEffect_WaterSplash[5];
        }

        // Get existing item from pool.
        for (int i = 0; i < mStatic_Container_Total; i++)
        {
            // Linear scan for a free instance, so instantiation happens only when all are in use.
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
            __quickEffect = __new.GetComponent<cQuickEffect_WaterSplash>();

            // Push to pool
            mStatic_Container[mStatic_Container_Total] = __quickEffect;
            // Only new instances receive parentIn; reused ones keep the parent given when they
            // were created.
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
            // Cached on first use so later reuses skip GetComponent.
            __quickEffect.mSortingGroup = __quickEffect.GetComponent<SortingGroup>();
        }
        __quickEffect.mSortingGroup.sortingOrder = sortOrderIn;
        __quickEffect.setActive(true);
        return __quickEffect;
    }
}
