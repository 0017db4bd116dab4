/*
 * Pools cQuickEffect_LorwyckBloodWave instances cloned from mStatic_Prefab in a static array
 * shared by every caller. Each request either reuses the first instance whose mIsActive is false
 * or instantiates and registers a new one. The instance is then moved to posIn, given sortOrderIn
 * on its SortingGroup and activated. resetToEmpty_ForNewGame deactivates all pooled instances;
 * request returns null when the prefab is unset.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;

public class cQuickEffect_LorwyckBloodWave : cQuickEffect
{
    public static GameObject mStatic_Prefab;
    private static cQuickEffect_LorwyckBloodWave[] mStatic_Container;
    private static int mStatic_Container_Total;
    public static void resetToEmpty_ForNewGame()
    {
        for (int i = 0; i < mStatic_Container_Total; i++)
        {
            mStatic_Container[i].setActive(false);
        }
    }
    public static cQuickEffect_LorwyckBloodWave request(Vector3 posIn, int sortOrderIn)
    {
        if (mStatic_Prefab == null)
        {
            cUtil.log(cTextCol.red("Cannot create cQuickEffect_LorwyckBlood - prefab is null"));
            return null;
        }
        cQuickEffect_LorwyckBloodWave __quickEffect = null;
        if (mStatic_Container == null)
        {
            // Lazily created with 5 slots; when full it is resized to count + 10, so the sixth
            // simultaneous instance makes it 15 long.
            mStatic_Container = new cQuickEffect_LorwyckBloodWave[5];
        }

        // Get existing item from pool.
        for (int i = 0; i < mStatic_Container_Total; i++)
        {
            // The scan stops at the first free instance, so new objects are only instantiated when
            // all existing ones are active.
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
            if (__new == null)
            {
                return null;
            }
            __quickEffect = __new.GetComponent<cQuickEffect_LorwyckBloodWave>();

            // Push to pool
            mStatic_Container[mStatic_Container_Total] = __quickEffect;
            // Parenting happens only at creation, under the map's ambience node.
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
            // Cached after the first lookup so reused instances avoid GetComponent.
            __quickEffect.mSortingGroup = __quickEffect.GetComponent<SortingGroup>();
        }
        __quickEffect.mSortingGroup.sortingOrder = sortOrderIn;
        __quickEffect.setActive(true);
        return __quickEffect;
    }
}
