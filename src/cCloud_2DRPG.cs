/*
 * Pools ambient sprites that drift around the camera as either clouds with shadows or dungeon fog.
 * initFromMapLoad loads the sprite sets once, sets the shared behaviour, wind and wrap size, and
 * takes ten objects from the pool. container_UpdateAll then moves each active object, and an
 * object that wraps past an edge is re-rolled on the other axis. Behaviour, wind, bounds, sprite
 * sets and working colours are static and shared by every instance, so one map load changes them
 * all.
 */
using UnityEngine;

public class cCloud_2DRPG : MonoBehaviour {
    public const int BEHAVIOUR_CLOUDS = 1;
    public const int BEHAVIOUR_DUNGEONFOG = 2;
    public static int mCurrentBehaviour = 0;
    public bool mIsActive;
    public Vector2	mBasePos;
    public Vector2	mVelocity;
    public SpriteRenderer	mSpriteRenderer_Cloud;
    public SpriteRenderer	mSpriteRenderer_Shadow;

    public const string SPRITE_FILENAME_CLOUD = "ambience_Cloud";
    public const string SPRITE_FILENAME_FOG = "ambience_Fog";
    public const float BOUNDARY_X_CLOUDS = 1.55f;
    public const float BOUNDARY_Y_CLOUDS = 2.30f;
    public const float BOUNDARY_X_DUNGEONFOG = 2f;
    public const float BOUNDARY_Y_DUNGEONFOG = 2f;

    /// <summary>
    /// Slots below mStaticArrayTotal hold spawned objects. mStaticArrayTotalInUse marks the end of
    /// the range that updates and clearing walk, and that range may include inactive slots.
    /// </summary>
    public static cCloud_2DRPG[] mStaticArray = null;
    public static int mStaticArrayTotal = 0;
    public static int mStaticArrayTotalInUse = 0;

    public static Sprite[] mSpriteData_Cloud = null;
    public static Sprite[] mSpriteData_Fog = null;
    public static Vector2 mScale_Cloud = new Vector2(1f, 0.7f);
    public static Vector2 mWindVelocity;
    public static Vector2 mBoundariesHalf;

    /// <summary>
    /// Scratch colours whose alpha is set on each randomise call and then assigned to the
    /// renderers; Color is a struct, so each renderer keeps its own copy.
    /// </summary>
    public static Color mWorkingColor_Cloud = Color.white;
    public static Color mWorkingColor_Shadow = Color.black;
    public static bool mHasBeenInit = false;
    public cPercChanger mPercChanger_Scale = new cPercChanger(1f, 0.2f, 0.04f);
    public void initFromJustSpawned() {
        mSpriteRenderer_Shadow = GetComponent<SpriteRenderer>();
        mSpriteRenderer_Cloud = transform.GetChild(0).GetComponent<SpriteRenderer>();
    }
    public static void initFromMapLoad(int behaviourIn) {
        if (mHasBeenInit == false) {
            // Sprite sets are resolved only on the first call; later map loads reuse them.
            mSpriteData_Cloud = DBMapObject.resolveSprites_External(cGameSettings.mSpriteAtlas_GameAmbience, SPRITE_FILENAME_CLOUD);
            mSpriteData_Fog = DBMapObject.resolveSprites_External(cGameSettings.mSpriteAtlas_GameAmbience, SPRITE_FILENAME_FOG);
            mHasBeenInit = true;
        }
        mCurrentBehaviour = behaviourIn;
        switch (mCurrentBehaviour) {
            case BEHAVIOUR_CLOUDS: {
                    // Each half-size is view size times the factor times 0.5. For example, a view
                    // 16 wide gives 16 × 1.55 × 0.5 = 12.4 for clouds.
                    mBoundariesHalf.x = cUtil.mUnityW * BOUNDARY_X_CLOUDS * 0.5f;
                    mBoundariesHalf.y = cUtil.mUnityH * BOUNDARY_Y_CLOUDS * 0.5f;
                    // Bounds are set even when the sprite set is missing, but no objects are
                    // spawned in that case.
                    if (mSpriteData_Cloud == null) {
                        return;
                    }

                    // Each wind axis is 0.3 to 1.0 with a random sign, so the drift heads into one
                    // of the four diagonal quadrants.
                    mWindVelocity.x = (cUtil.randomFloat(0.3f, 1.0f)) * cUtil.randomFloat1orMinus1();
                    mWindVelocity.y = (cUtil.randomFloat(0.3f, 1.0f)) * cUtil.randomFloat1orMinus1();
                    // Takes ten objects from the pool. Any other behaviour value sets nothing and
                    // spawns nothing.
                    for (int i = 0; i < 10; i += 1) {
                        cCloud_2DRPG TempCloud = container_SpawnNew();
                        TempCloud.randomise(true, true);
                    }
                    break;
                }

            case BEHAVIOUR_DUNGEONFOG: {
                    mBoundariesHalf.x = cUtil.mUnityW * BOUNDARY_X_DUNGEONFOG * 0.5f;
                    mBoundariesHalf.y = cUtil.mUnityH * BOUNDARY_Y_DUNGEONFOG * 0.5f;
                    if (mSpriteData_Fog == null) {
                        return;
                    }

                    mWindVelocity.x	= (cUtil.randomFloat(0.7f, 1.2f)) * cUtil.randomFloat1orMinus1();
                    mWindVelocity.y = (cUtil.randomFloat(0.7f, 1.2f)) * cUtil.randomFloat1orMinus1();
                    for (int i = 0; i < 10; i += 1) {
                        cCloud_2DRPG TempCloud = container_SpawnNew();
                        TempCloud.randomise(true, true);
                    }
                    break;
                }
        }
    }
    public void	setActive(bool valIn) {
        if (valIn) {
            mIsActive = true;
            this.gameObject.SetActive(true);
        } else {
            mIsActive = false;
            this.gameObject.SetActive(false);
            transform.position = new Vector2(0, 0);
        }
    }
    /// <summary>
    /// Re-rolls, according to the current behaviour, the position on the chosen axes within the
    /// bounds around the camera, plus speed, opacity, sprite and scale. With behaviour 0 it changes
    /// nothing.
    /// </summary>
    private void	randomise(bool doX, bool doY) {
        switch (mCurrentBehaviour) {
            case BEHAVIOUR_CLOUDS:
                if (doX) {
                    mBasePos.x = cCamera.mCameraComponent.transform.position.x + cUtil.randomFloat(-mBoundariesHalf.x, mBoundariesHalf.x);
                }
                if (doY) {
                    mBasePos.y = cCamera.mCameraComponent.transform.position.y + cUtil.randomFloat(-mBoundariesHalf.y, mBoundariesHalf.y);
                }
                mVelocity.x = cUtil.randomFloat(0.1f, 0.6f);
                mVelocity.y = cUtil.randomFloat(0.1f, 0.6f);

                mWorkingColor_Cloud.a = (cUtil.randomFloat(0.1f, 0.4f));
                // The shadow takes the cloud's alpha and sprite and uses the cloud sorting layer.
                // Its scale is mScale_Cloud times 0.9 to 1.1, so it is flattened vertically.
                mWorkingColor_Shadow.a = mWorkingColor_Cloud.a;
                mSpriteRenderer_Cloud.enabled = true; mSpriteRenderer_Cloud.color = mWorkingColor_Cloud;
                mSpriteRenderer_Shadow.color = mWorkingColor_Shadow;

                mSpriteRenderer_Cloud.sprite = mSpriteData_Cloud[cUtil.randomInt(0, mSpriteData_Cloud.Length)];
                mSpriteRenderer_Shadow.sprite = mSpriteRenderer_Cloud.sprite;
                mSpriteRenderer_Shadow.sortingLayerID = cGameSettings.SORTINGORDER_ID_CLOUD;
                mSpriteRenderer_Shadow.transform.localScale = (mScale_Cloud * cUtil.randomFloat(0.9f, 1.1f));
                break;
            case BEHAVIOUR_DUNGEONFOG:
                if (doX) {
                    mBasePos.x = cCamera.mCameraComponent.transform.position.x + cUtil.randomFloat(-mBoundariesHalf.x, mBoundariesHalf.x);
                }
                if (doY) {
                    mBasePos.y = cCamera.mCameraComponent.transform.position.y + cUtil.randomFloat(-mBoundariesHalf.y, mBoundariesHalf.y);
                }
                mVelocity.x = cUtil.randomFloat(0.1f, 0.6f);
                mVelocity.y = cUtil.randomFloat(0.1f, 0.6f);
                mWorkingColor_Cloud.a = (cUtil.randomFloat(0.1f, 0.4f));
                // Fog hides the child cloud renderer and draws only through the shadow renderer,
                // tinted with the cloud working colour.
                mSpriteRenderer_Cloud.enabled = false; 
                mSpriteRenderer_Shadow.color = mWorkingColor_Cloud;
                               

                mSpriteRenderer_Shadow.sprite = mSpriteData_Fog[cUtil.randomInt(0, mSpriteData_Fog.Length)];
                mSpriteRenderer_Shadow.sortingLayerID = cGameSettings.SORTINGORDER_ID_DUNGEONFOG;
                // Gives the scale changer a current value and a target, each drawn separately from
                // 0.8 to 2.5. The current value is applied now, and updateManual_ reapplies it
                // whenever updateDampening returns true.
                mPercChanger_Scale.setCurrentAndTarget(cUtil.randomFloat(0.8f, 2.5f), cUtil.randomFloat(0.8f, 2.5f));
                mSpriteRenderer_Shadow.transform.localScale = (new Vector2(mPercChanger_Scale.mCurrent, mPercChanger_Scale.mCurrent));

                break;
        }
    }
    
    public static cCloud_2DRPG container_SpawnNew() {
        cCloud_2DRPG TempResult = container_FindFree();
        // Reused slots are reactivated here, because container_FindFree returns them still
        // inactive.
        TempResult.setActive(true);
        return TempResult;
    }
    private static cCloud_2DRPG container_FindFree() {
        if (mStaticArray == null) {
            mStaticArray = new cCloud_2DRPG[10];
        }
        // The first inactive slot among all spawned objects is reused, and the in-use end is moved
        // past it. For example, after container_ClearAll sets the end to 0, reusing slot 0 makes
        // it 1.
        for (int i = 0; i < mStaticArrayTotal; i += 1) {
            if (mStaticArray[i].mIsActive == false) {
                if (i >= mStaticArrayTotalInUse) {
                    mStaticArrayTotalInUse = i + 1;
                }
                return mStaticArray[i];
            }
        }
        // With no free slot, the array grows by five when it is full (it starts at ten), and a new
        // object is spawned under the ambience node.
        if (mStaticArrayTotal >= mStaticArray.Length) {
            System.Array.Resize(ref mStaticArray, mStaticArray.Length + 5);
        }

        cCloud_2DRPG TempResult = cSpawnManager.spawnCloud_2DRPG().GetComponent<cCloud_2DRPG>();
        TempResult.transform.parent = cMapPresenter.mParentNode_Ambience;
        TempResult.initFromJustSpawned();

        mStaticArray[mStaticArrayTotal] = TempResult;
        mStaticArrayTotal += 1;
        mStaticArrayTotalInUse = mStaticArrayTotal;
        return TempResult;
    }
    public static void container_ClearAll() {
        // Only the in-use range is deactivated; the objects stay in the array for reuse.
        for (int i = 0; i < mStaticArrayTotalInUse; i += 1) {
            mStaticArray[i].setActive(false);
        }
        mStaticArrayTotalInUse = 0;
    }


    public static void container_UpdateAll() {
        if (mStaticArray == null) {
            return;
        }
        // Does nothing when the core is not in game or when nothing has been pooled yet.
        if (!cCore.isInGame()) {
            return;
        }

        for (int i = 0; i < mStaticArrayTotalInUse; i += 1) {
            if (mStaticArray[i].mIsActive) {
                mStaticArray[i].updateManual_();
            }
        }
    }

    public void	updateManual_() {
        const float TIMER_SPEED_ADJUST = 0.6f;
        // Vector2 multiplication works per component, so each axis moves by velocity squared ×
        // wind × 0.6 per second. For example, a velocity of 0.5 and a wind of 1.0 give 0.15 units
        // per second.
        this.mBasePos	+= (this.mVelocity * mWindVelocity) * Time.deltaTime * TIMER_SPEED_ADJUST * this.mVelocity;
        bool HasRandomedX = false;
        // Each wrap shifts the object by a full width. Only the first wrap on an axis re-rolls,
        // and it re-rolls the other axis, so an object leaving sideways returns on the far side at
        // a new height with fresh speed, opacity and sprite.
        while (this.mBasePos.x - cCamera.mCameraComponent.transform.position.x > mBoundariesHalf.x) {
            this.mBasePos.x -= mBoundariesHalf.x * 2.0f;
            if (!HasRandomedX) {
                this.randomise(false, true);
            }
            HasRandomedX = true;
        }
        while (this.mBasePos.x - cCamera.mCameraComponent.transform.position.x < -mBoundariesHalf.x) {
            this.mBasePos.x += mBoundariesHalf.x * 2.0f;
            if (!HasRandomedX) {
                this.randomise(false, true);
            }
            HasRandomedX = true;
        }

        // The same flag is reset and reused for the vertical wraps, which re-roll the horizontal
        // position.
        HasRandomedX = false;
        while (this.mBasePos.y - cCamera.mCameraComponent.transform.position.y > mBoundariesHalf.y) {
            this.mBasePos.y -= mBoundariesHalf.y * 2.0f;
            if (!HasRandomedX) {
                this.randomise(true, false);
            }
            HasRandomedX = true;
        }
        while (this.mBasePos.y - cCamera.mCameraComponent.transform.position.y < -mBoundariesHalf.y) {
            this.mBasePos.y += mBoundariesHalf.y * 2.0f;
            if (!HasRandomedX) {
                this.randomise(true, false);
            }
            HasRandomedX = true;
        }
        this.transform.position = mBasePos;
        
        if (mCurrentBehaviour == BEHAVIOUR_DUNGEONFOG) {
            
            // Fog scale is reapplied only when updateDampening reports true; clouds keep the
            // shadow scale set in randomise.
            if (mPercChanger_Scale.updateDampening()) {
                mSpriteRenderer_Shadow.transform.localScale = (new Vector2(mPercChanger_Scale.mCurrent, mPercChanger_Scale.mCurrent));
            }
        }
    }


}
