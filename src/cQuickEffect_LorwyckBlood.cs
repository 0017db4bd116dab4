/*
 * Pools cQuickEffect_LorwyckBlood instances cloned from mStatic_Prefab in a static array shared by
 * all callers. request logs and returns null while the prefab is unset. Otherwise it reuses the
 * first instance whose mIsActive is false or creates a new one, then positions it, sets its
 * SortingGroup order and activates it. resetToEmpty_ForNewGame deactivates all pooled instances.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;

public class cQuickEffect_LorwyckBlood : cQuickEffect
{
    public static GameObject mStatic_Prefab;
    private static cQuickEffect_LorwyckBlood[] mStatic_Container;
    private static int mStatic_Container_Total;
    public static void resetToEmpty_ForNewGame()
    {
        for (int i = 0; i < mStatic_Container_Total; i++)
        {
            mStatic_Container[i].setActive(false);
        }
    }
    public static cQuickEffect_LorwyckBlood request(Vector3 posIn, int sortOrderIn)
    {
        if (mStatic_Prefab == null)
        {
            cUtil.log(cTextCol.red("Cannot create cQuickEffect_LorwyckBlood - prefab is null"));
            return null;
        }
        cQuickEffect_LorwyckBlood __quickEffect = null;
        if (mStatic_Container == null)
        {
            // Starts with 5 slots and, once all are filled, grows to count + 10, e.g. 5 to 15 on
            // the sixth live instance.
            mStatic_Container = new cQuickEffect_LorwyckBlood[5];
        }

        // Get existing item from pool.
        for (int i = 0; i < mStatic_Container_Total; i++)
        {
            if (mStatic_Container[i].mIsActive == false)
            {
                __quickEffect = mStatic_Container[i];
                break;
            }
        }

        // Create item and push to pool.
        if (__quickEffect == null)
        {
            if (mStatic_Container_Total >= mStatic_Container.Length)
            {
                Array.Resize(ref mStatic_Container, mStatic_Container_Total + 10);
            }

            GameObject __new = cUtil.gameObject_InstantiateFromPrefab(mStatic_Prefab);
            // If instantiation fails nothing is added to the pool and null is returned.
            if (__new == null)
            {
                return null;
            }
            __quickEffect = __new.GetComponent<cQuickEffect_LorwyckBlood>();

            // Push to pool
            mStatic_Container[mStatic_Container_Total] = __quickEffect;
            // New instances are parented once under the map's ambience node; reuse does not
            // reparent them.
            __quickEffect.transform.SetParent(cMapPresenter.mParentNode_Ambience);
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
            // The SortingGroup is fetched on first use and cached for later reuses.
            __quickEffect.mSortingGroup = __quickEffect.GetComponent<SortingGroup>();
        }
        __quickEffect.mSortingGroup.sortingOrder = sortOrderIn;
        __quickEffect.setActive(true);
        return __quickEffect;
    }
}
