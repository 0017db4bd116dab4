/*
 * Pools instances of a prefab, with one pooler per prefab kept in a static registry. findFree
 * finds or creates the pooler for a spawner's prefab and caches it on the spawner. findFree_ hands
 * out the first object not in use, marks it used, and instantiates a new one when all are busy.
 * Objects can be reused only once their mIsBeingUsed flag is cleared; nothing here clears it.
 */
using System;
using UnityEngine;

public class cObjectPooler
{

    public GameObject mLinkedPrefab;

    private cObjectPooler_Object[] mArray;
    private int mTotalInMemeory;


    public cObjectPooler(GameObject prefabIn)
    {
        // A new pooler starts with room for 20 objects and prewarms 5 inactive instances.
        mArray = new cObjectPooler_Object[20];
        mLinkedPrefab = prefabIn;

        for (int i = 0; i < 5; i++)
        {
            cObjectPooler_Object thisObj = GameObject.Instantiate(mLinkedPrefab).GetComponent<cObjectPooler_Object>();
            thisObj.setGameObjectActive(false);
            GameObject.DontDestroyOnLoad(thisObj);

            mArray[mTotalInMemeory] = thisObj;

            mTotalInMemeory++;
        }
    }



    static public cObjectPooler[] mStatic_ObjectPoolerArray = new cObjectPooler[20];
    static public int mStatic_ObjectPoolerArray_Total = 0;

    public static cObjectPooler_Object findFree(cMissleSpawner spawnerIn)
    {
        // A spawner that already has a cached pooler skips the registry search.
        if (spawnerIn.mObjectPooler != null)
        {
            return spawnerIn.mObjectPooler.findFree_();
        }


        // Loop through object poolers, see if theres any that match the prefab

        for (int i = 0; i < mStatic_ObjectPoolerArray_Total; i++)
        {
            // Matching is by prefab reference, so separate spawners with the same prefab share one
            // pooler.
            if (mStatic_ObjectPoolerArray[i].mLinkedPrefab == spawnerIn.mPrefab)
            {
                spawnerIn.mObjectPooler = mStatic_ObjectPoolerArray[i];
                return spawnerIn.mObjectPooler.findFree_();
            }
        }

        // Didn't find one, make one


        if (mStatic_ObjectPoolerArray_Total >= mStatic_ObjectPoolerArray.Length)
        {
            // The registry grows by 20 slots when full.
            Array.Resize<cObjectPooler>(ref mStatic_ObjectPoolerArray, mStatic_ObjectPoolerArray_Total + 20);
        }

        cObjectPooler thisObj = new cObjectPooler(spawnerIn.mPrefab);
        mStatic_ObjectPoolerArray[mStatic_ObjectPoolerArray_Total] = thisObj;
        spawnerIn.mObjectPooler = thisObj;
        mStatic_ObjectPoolerArray_Total++;

        return spawnerIn.mObjectPooler.findFree_();
    }



    public cObjectPooler_Object findFree_()
    {

        for (int i = 0; i < mTotalInMemeory; i++)
        {
            if (!mArray[i].mIsBeingUsed)
            {
                mArray[i].setIsBeingUsed(true);
                return mArray[i];
            }
        }

        // Storage grows by 20 slots when every existing object is busy.
        if (mTotalInMemeory >= mArray.Length)
        {
            Array.Resize<cObjectPooler_Object>(ref mArray, mTotalInMemeory + 20);
        }


        // Nothing found, create one
        cObjectPooler_Object thisObj = GameObject.Instantiate(mLinkedPrefab).GetComponent<cObjectPooler_Object>();
        // Unlike the prewarmed objects, a new instance is not deactivated here; it is marked in
        // use and returned directly.
        GameObject.DontDestroyOnLoad(thisObj);
        thisObj.setIsBeingUsed(true);

        mArray[mTotalInMemeory] = thisObj;

        mTotalInMemeory++;

        return thisObj;

    }










}
