/*
 * Keeps a static, growable pool of personal portals, each joining a source and a target map
 * position and optionally tied to an entity. staticContainer_FindFree hands out an inactive
 * instance or appends a new one. create activates it and spawns portal placeholders for whichever
 * ends lie on the current map, and a map change respawns placeholders for every active portal.
 * When a position is used, staticContainer_FindFromPosition_AboutToUse returns the opposite end;
 * entering from the target end marks the portal, which is deactivated later. Pool entries are
 * reused and never removed.
 */
using UnityEngine;

//This is a client side, visual portal between two map positions.

public class cEntityExtension_PortalPersonal {

    private cEntity mLinkedEntity;
    public bool mIsActive_;
    public bool mMarkedForDeletion;
    public cMapPosition mMapPosition_Source = new cMapPosition(0, 0, 0);
    public cMapPosition mMapPosition_Target = new cMapPosition(0, 0, 0);

    //Static Container
    public static cEntityExtension_PortalPersonal[] mStaticContainer = new cEntityExtension_PortalPersonal[5];
    public static int mStaticContainer_Total = 0;

    private void setActive(bool valIn)
    {
        mIsActive_ = valIn;

        // Deactivating clears the entity's back reference only if it still points here, then drops
        // the link, so a recycled instance no longer refers to its old owner.
        if (!valIn && mLinkedEntity != null)
        {
            if (mLinkedEntity.mExtension_PortalPersonal == this)
                mLinkedEntity.mExtension_PortalPersonal = null;
            mLinkedEntity = null;
        }
    }

    public void create(cMapPosition source, cMapPosition target, float sourceOffsetXIn = 0, float sourceOffsetYIn = 0, float targetOffsetXIn = 0, float targetOffsetYIn = 0, bool mapSyncNow = true)
    {
        // Any earlier portal on this instance is deactivated first; the entity that owns it keeps
        // its link, so moving a portal does not orphan it.
        cEntity linkedEntity = mLinkedEntity;
        bool wasLinked = linkedEntity != null && linkedEntity.mExtension_PortalPersonal == this;
        delete(true);
        mLinkedEntity = linkedEntity;
        if (wasLinked)
            linkedEntity.mExtension_PortalPersonal = this;

        // This runs after delete has cleared the active flag and after the link has been restored,
        // so the portal ends up active and still owned.
        setActive(true);
        mMarkedForDeletion = false;
        mMapPosition_Source.set(source, sourceOffsetXIn, sourceOffsetYIn);
        mMapPosition_Target.set(target, targetOffsetXIn, targetOffsetYIn);

        spawnMapObjectPlaceholders(mapSyncNow);
    }

    public void spawnMapObjectPlaceholders(bool mapSyncNow=false)
    {
        // A portal marked for deletion is deactivated here instead of respawned, which is how a
        // used portal disappears on the next map change.
        if (mMarkedForDeletion)
        {
            delete(false);
            return;
        }

        cMapObjectPlaceholder sourcePlaceholder = null;
        cMapObjectPlaceholder targetPlaceholder = null;
        // Only ends on the current map get a placeholder. The other end is spawned through
        // staticContainer_SpawnAllFromMapChange when its map loads.
        if (mMapPosition_Source.mMapIndex == cMapManager.mCurrentMapIndex)
            sourcePlaceholder = cMapManager.spawnMapObjectPlaceholder_Manual(DBMapObject.mDefaultPortalPersonal, mMapPosition_Source);
        if (mMapPosition_Target.mMapIndex == cMapManager.mCurrentMapIndex)
            targetPlaceholder = cMapManager.spawnMapObjectPlaceholder_Manual(DBMapObject.mDefaultPortalPersonal, mMapPosition_Target);

        if (mapSyncNow)
        {
            // Syncing first gives the new placeholders their linked map objects. Without
            // mapSyncNow the creation animation calls are skipped.
            cMapPresenter.sync_Main();

            if (sourcePlaceholder != null && sourcePlaceholder.mLinkedMapObject != null)
            {
                // The creation clip plays once, and idle is queued to follow it.
                sourcePlaceholder.mLinkedMapObject.mSpineHelper.play("justCreatedManually", false);
                sourcePlaceholder.mLinkedMapObject.mSpineHelper.queue("idle");
            }

            if (targetPlaceholder != null && targetPlaceholder.mLinkedMapObject != null)
            {
                targetPlaceholder.mLinkedMapObject.mSpineHelper.play("justCreatedManually", false);
                targetPlaceholder.mLinkedMapObject.mSpineHelper.queue("idle");
            }
        }
    }

    public void delete(bool removeMapObjectPlaceholdersNow)
    {
        // An already inactive portal is left untouched; otherwise the portal is only deactivated
        // and unlinked.
        if (!mIsActive_)
            return;

        setActive(false);
    }

    #region "MiscStatic"
    /// <summary>
    /// Scans the used part of the pool and reuses the first inactive entry, relinking it to e. If
    /// every entry is active, a new one is appended; for example, five active entries in a
    /// five-slot array grow it to ten, with the new portal at index 5.
    /// </summary>
    public static cEntityExtension_PortalPersonal staticContainer_FindFree(cEntity e)
    {
        for (int i = 0; i < mStaticContainer_Total; i++)
        {
            if (!mStaticContainer[i].mIsActive_)
            {
                cUtil.log("Portal create returning i = " + i);
                mStaticContainer[i].mLinkedEntity = e;
                return mStaticContainer[i];
            }
        }

        if (mStaticContainer_Total >= mStaticContainer.Length)
            System.Array.Resize(ref mStaticContainer, mStaticContainer.Length + 5);

        cEntityExtension_PortalPersonal newOne = new cEntityExtension_PortalPersonal();
        newOne.mLinkedEntity = e;
        mStaticContainer[mStaticContainer_Total] = newOne;
        mStaticContainer_Total++;
        return newOne;
    }

    //When changing maps, this is called to spawn the placeholders of all active portals.
    public static void staticContainer_SpawnAllFromMapChange()
    {
        for (int i = 0; i < mStaticContainer_Total; i++)
        {
            if (mStaticContainer[i].mIsActive_)
                mStaticContainer[i].spawnMapObjectPlaceholders(false);
        }
    }

    public static void staticContainer_RemoveAllMarkedForDeletion()
    {
        for (int i = 0; i < mStaticContainer_Total; i++)
        {
            if (mStaticContainer[i].mIsActive_ && mStaticContainer[i].mMarkedForDeletion)
                mStaticContainer[i].delete(true);
        }
    }

    public static void staticContainer_ResetAll()
    {
        for (int i = 0; i < mStaticContainer_Total; i++)
        {
            // Entity back references are cleared first. delete(false) then deactivates only the
            // active entries, and all of them stay in the pool for reuse.
            if (mStaticContainer[i].mLinkedEntity != null && mStaticContainer[i].mLinkedEntity.mExtension_PortalPersonal== mStaticContainer[i])
                mStaticContainer[i].mLinkedEntity.mExtension_PortalPersonal = null;
            mStaticContainer[i].delete(false);
        }
    }

    /// <summary>
    /// GETS the target position 'mapPositionTargetRefIn', and if the target is 'mTarget' it will mark the portal for 
    /// deletion.  
    /// 
    /// The marked one can still be returned, but the target position will be corrected to the correct position, and the
    /// the marked portal will be removed after teleport.
    /// </summary>
    public static cEntityExtension_PortalPersonal staticContainer_FindFromPosition_AboutToUse(cMapPosition requestedMapPositionIn, ref cMapPosition mapPositionTargetRefIn)
    {
        // The first active portal in pool order wins, and its source end is checked before its
        // target end. If nothing matches, the method returns null and leaves the ref untouched.
        for (int i = 0; i < mStaticContainer_Total; i++)
        {
            if (mStaticContainer[i].mIsActive_)
            {
                if (mStaticContainer[i].mMapPosition_Source.isInRange(requestedMapPositionIn))
                {
                    mapPositionTargetRefIn = mStaticContainer[i].mMapPosition_Target;
                    return mStaticContainer[i];
                }
                else if (mStaticContainer[i].mMapPosition_Target.isInRange(requestedMapPositionIn))
                {
                    mapPositionTargetRefIn = mStaticContainer[i].mMapPosition_Source;

                    // Only travel that starts from the target end marks the portal for deletion;
                    // travel from the source keeps it.
                    mStaticContainer[i].mMarkedForDeletion = true;
                    return mStaticContainer[i];
                }
            }
        }
        return null;
    }
    #endregion
}
