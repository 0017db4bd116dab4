/*
 * Pools cQuickEffect_TeleportNPC_Appear instances cloned from mStatic_Prefab in a static array
 * that every caller shares. request logs and gives null while no prefab is assigned. Otherwise it
 * picks the first instance whose mIsActive is false, or instantiates one and appends it. It places
 * that instance at posIn, sets its SortingGroup order to sortOrderIn and activates it.
 * resetToEmpty_ForNewGame deactivates every pooled instance.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;

public class cQuickEffect_TeleportNPC_Appear : cQuickEffect
{
    public static GameObject mStatic_Prefab;
    private static cQuickEffect_TeleportNPC_Appear[] mStatic_Container;
    private static int mStatic_Container_Total;
    public static void resetToEmpty_ForNewGame()
    {
        for (int i = 0; i < mStatic_Container_Total; i++)
        {
            mStatic_Container[i].setActive(false);
        }
    }
    public static cQuickEffect_TeleportNPC_Appear request(Vector3 posIn, int sortOrderIn)
    {
        if (mStatic_Prefab == null)
        {
            cUtil.log(cTextCol.red("Cannot create cQuickEffect_TeleportNPC_Appear - prefab is null"));
            return null;
        }
        cQuickEffect_TeleportNPC_Appear __quickEffect = null;
        if (mStatic_Container == null)
        {
            // The pool begins with 5 slots and grows by 10 past the current count once full, e.g.
            // 5 to 15.
            mStatic_Container = new cQuickEffect_TeleportNPC_Appear[5];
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

            // A failed instantiation returns null without touching the pool.
            GameObject __new = cUtil.gameObject_InstantiateFromPrefab(mStatic_Prefab);
            if (__new == null)
            {
                return null;
            }
            __quickEffect = __new.GetComponent<cQuickEffect_TeleportNPC_Appear>();

            // Push to pool
            mStatic_Container[mStatic_Container_Total] = __quickEffect;
            // Only new instances are parented, under the map's ambience node; reused ones stay
            // where they were put.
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
            // Cached on the instance after the first lookup.
            __quickEffect.mSortingGroup = __quickEffect.GetComponent<SortingGroup>();
        }
        __quickEffect.mSortingGroup.sortingOrder = sortOrderIn;
        __quickEffect.setActive(true);
        return __quickEffect;
    }
}
