using UnityEngine;

public class cEntityExtension_Mount {

    public cEntity mLinkedEntity;
    public cMount mCurrentMount;
    public int mState;
    public cMapObject mCurrentMount_MapObject;

    //Used for acceleration
    public Vector2 mMinecart_Direction;
    public int mMinecart_CurrentTileX;
    public int mMinecart_CurrentTileY;

    public const int MOUNTSTATE_INACTIVE = 0;
    public const int MOUNTSTATE_ENTERING = 1;
    public const int MOUNTSTATE_STARTINGUP = 2; //Used for mounts that need to run start up animation
    public const int MOUNTSTATE_ACTIVE = 3;
    public const int MOUNTSTATE_EXITING = 4; //Set when the mount is exiting.
    public const int MOUNTSTATE_EXITING_STOP = 5;

    public cEntityExtension_Mount(cEntity entityIn)
    {
        mLinkedEntity = entityIn;
    }

    /// <summary>
    /// With no creature mount, speed is unchanged (multiplier 1).
    /// </summary>
    public float getMountSpeedMult()
    {
        return mCurrentMount != null ? mCurrentMount.mStat_SpeedMult : 1;
    }

    public bool isReadyToMove()
    {
        return mState == MOUNTSTATE_ACTIVE;
    }

    public bool isEnteringOrExitingOrStartingUp()
    {
        // MOUNTSTATE_EXITING_STOP is left out on purpose by this check.
        return mState == MOUNTSTATE_ENTERING || mState == MOUNTSTATE_STARTINGUP || mState==MOUNTSTATE_EXITING;
    }

    public void setState(int stateIn)
    {
        mState = stateIn;
    }
    
    public bool isRidingMinecart()
    {
        return mCurrentMount_MapObject != null;
    }

    /// <summary>
    /// Sets the mount.  Set to null to remove.
    /// </summary>
    public void setMount (cMount mountIn, bool doResetCheck=true)
    {
        //Set back to false.  used to remove previous if new value overrides it.
        if (mCurrentMount_MapObject != null && doResetCheck)
            setMount_MapObject(null, false);

        // The old mount is released only if it still points at this entity, so a mount already
        // taken by another rider is left alone.
        if (mCurrentMount != mountIn && mCurrentMount != null && mCurrentMount.mEntity == mLinkedEntity)
            mCurrentMount.mEntity = null;

        mCurrentMount = mountIn;

        if (mountIn != null)
            mCurrentMount.mEntity = mLinkedEntity;
    }

    /// <summary>
    /// A creature mount and a minecart are mutually exclusive. Setting one clears the other, and
    /// doResetCheck false stops the two setters from calling each other back and forth.
    /// </summary>
    public void setMount_MapObject(cMapObject mountIn, bool doResetCheck=true)
    {
        //Set back to false.  used to remove previous if new value overrides it.
        if (mCurrentMount != null & doResetCheck)
            setMount(null, false);

        if (mCurrentMount_MapObject != mountIn && mCurrentMount_MapObject != null && mCurrentMount_MapObject.mMount_BeingRiddenByEntity == mLinkedEntity)
            cGameChanger.mount_MinecartHelper_SetMinecartAsAboutToMove(mCurrentMount_MapObject, false);

        mCurrentMount_MapObject = mountIn;

        if (mountIn != null)
        {
            mCurrentMount_MapObject.mMount_BeingRiddenByEntity = mLinkedEntity;
            // The tile is truncated from the cart's map position and gives the minecart's starting
            // tile.
            mMinecart_CurrentTileX = (int)mCurrentMount_MapObject.mMapPosition.mX;
            mMinecart_CurrentTileY = (int)mCurrentMount_MapObject.mMapPosition.mY;

            //Shut off personal collider when entity is in mount.
            mLinkedEntity.mCollider.enabled = false;

            cGameChanger.mount_MinecartHelper_SetMinecartAsAboutToMove(mCurrentMount_MapObject, true);
        }
    }

    public void updateManual()
    {

    }
}
