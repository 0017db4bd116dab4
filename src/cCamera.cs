/*
 * Drives one orthographic camera through static state. Follow targets are gathered from entities,
 * an optional fixed transform and the extra follow-target components, and LateUpdate averages them
 * into damped X and Y changers, clamps the result to the level bounds and then adds shake. Zoom is
 * the base orthographic size minus the summed throb, slow-motion and timed offsets. Each zoom
 * change recomputes the cached half width and half height that the scope tests and the bounds
 * clamp use. Update waits for an app state, marks the camera inited and starts that state; until
 * then LateUpdate does nothing.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
public class cCamera : MonoBehaviour
{
	public static GameObject mGameObjectInstance = null;
	public static Camera mCameraComponent = null;
	public static Transform mFollowTarget_FixedPosition = null;
	/// <summary>
	/// Weight of the fixed position in the average: it counts as this many targets, so 2 pulls the
	/// camera twice as hard as one entity.
	/// </summary>
	public static int mFollowTarget_FixedPosition_BiasMult = 1;
	private static int mFollowTargetEntity_Total = 0;
	/// <summary>
	/// Only the first mFollowTargetEntity_Total slots are live.
	/// </summary>
	private static cEntity[] mFollowTargetEntity_Array = new cEntity[3]; //grow as needed
	private static GameObject mFollowTarget_TemporaryOverride = null;
	private static cPercChanger mPercChanger_FollowX = new cPercChanger(0f, 0f, cGameSettings.CAMERA_LERPSPEED);
	private static cPercChanger mPercChanger_FollowY = new cPercChanger(0f, 0f, cGameSettings.CAMERA_LERPSPEED);
	private static float mPixelPerfect_FramesSinceAwake = 0;
	private static float mPixelPerfect_OriginalCamH = 0f;
	public static cMapPosition mMapPosition = new cMapPosition();
	private bool mHasFullyInited = false;
	public static Vector2 mCurrentTransformPosition_AsVector2;
    //SHAKE
    private static bool mShake_IsActive = false;
	private static Vector3 mShake_PositionBeforeShakeRequest;
	/// <summary>
	/// Holds the current vertical shake offset; each accepted request gives its target a random
	/// sign.
	/// </summary>
	private static cPercChanger mPercChanger_CameraShake = new cPercChanger(0f, 10f, 0f); 
	//ZOOM
	private const float ZOOM_BASETHROBAMOUNT = 0.1f;
	private const float ZOOM_BASESLOWMOAMOUNT = 0.12f;
	private const float ZOOM_SLOWMO_PERCCHANGERSPEED_IN = 0.82f;
	private const float ZOOM_SLOWMO_PERCCHANGERSPEED_OUT = 0.35f;
	/// <summary>
	/// Size before the zoom offsets are subtracted; LateUpdate moves it along with the base-size
	/// changer.
	/// </summary>
	private static float mBaseOrthographicSize = 1f;
	private static cPercChanger mPercChanger_CameraZoom_Throb = new cPercChanger(0f, 0.35f, 0f);
	private static cPercChanger mPercChanger_CameraZoom_SlowMo = new cPercChanger(0f, 0.35f, 0f);
	private static cPercChanger mPercChanger_CameraZoom_BaseSize = new cPercChanger(1f, 1.45f, 0f);
	private static cPercChanger mPercChanger_CameraZoom_RequestForTime = new cPercChanger(0f, 1.45f, 0f);
	/// <summary>
	/// Seconds left before the timed zoom offset is sent back to zero.
	/// </summary>
	private static float mCameraZoom_RequestForTime = 0f;
	/// <summary>
	/// Cached visible world size, written only by zoom_RecalcSize. The halves feed the scope tests
	/// and the bounds clamp.
	/// </summary>
	private static float mCameraSize_Unity_W = 1f;
	private static float mCameraSize_Unity_H = 1f;
	private static float mCameraSize_Unity_WHalf = 1f*0.5f;
	private static float mCameraSize_Unity_HHalf = 1f*0.5f;

	/// <summary>
	/// Registers this component as the shared camera. It applies the level's base size at once when
	/// level data exists, then caches the view size and pushes it to cUtil.
	/// </summary>
	protected void Awake()
	{
		mGameObjectInstance = transform.gameObject;
		mCameraComponent = mGameObjectInstance.GetComponent<Camera>();
		if(cLevelManager.mCurrentLevelData != null)
		{
			zoom_SetBaseSize(cLevelManager.mCurrentLevelData.mBaseCameraOrthoSize, true);
		}
		// Runs even without level data, so the cached sizes match the camera as set in the scene.
		zoom_RecalcSize(true);
		PostProcessLayer ppLayer = base.GetComponent<PostProcessLayer>();
		if(ppLayer != null)
		{
			ppLayer.enabled = true;
		}
		cUtil.log("Camera AWAKE NOT using PPC, UnityW=" + cUtil.mUnityW + ", UnityH=" + cUtil.mUnityH);
	}
	public static void setBackgroundColor(ref Color colorIn)
	{
		if(mCameraComponent != null)
		{
			mCameraComponent.backgroundColor = colorIn;
		}
	}
	/// <summary>
	/// Compares the distance from the camera centre on each axis with the half view size scaled by
	/// surplus. For example, with a half width of 8 and the default 1.1, a point 8.5 units to the
	/// side is in scope and one 9 units away is not.
	/// </summary>
	public static bool isInCameraScope(Vector3 vIn, float surplus = 1.1f)
	{
		if(cUtil.getPositiveFloat(vIn.x - mGameObjectInstance.transform.position.x) > mCameraSize_Unity_WHalf * surplus)
		{
			return false;
		}
		if(cUtil.getPositiveFloat(vIn.y - mGameObjectInstance.transform.position.y) > mCameraSize_Unity_HHalf * surplus)
		{
			return false;
		}
		return true;
	}
	/// <summary>
	/// Same test, with a separate margin for each axis.
	/// </summary>
	public static bool isInCameraScope(Vector3 vIn, float surplusX, float surplusY)
	{
		if(cUtil.getPositiveFloat(vIn.x - mGameObjectInstance.transform.position.x) > mCameraSize_Unity_WHalf * surplusX)
		{
			return false;
		}
		if(cUtil.getPositiveFloat(vIn.y - mGameObjectInstance.transform.position.y) > mCameraSize_Unity_HHalf * surplusY)
		{
			return false;
		}
		return true;
	}


    // FollowTarget
	public static bool followTargetEntity_AreAnyInisdeLOSBlack_UseLocalMPT()
	{
		int xCheck = 0;
		int yCheck = 0;
		cMapPresenterTile mapPresenterTile;
		int i;
		for(i = 0; i < mFollowTargetEntity_Total; i ++)
		{
			xCheck = (int)mFollowTargetEntity_Array[i].mMapPosition.mX - cMapPresenter.mSync_LastSyncedCameraTileX + cMapPresenter.mTilesOnShowMidpointX;
			yCheck = (int)mFollowTargetEntity_Array[i].mMapPosition.mY - cMapPresenter.mSync_LastSyncedCameraTileY + cMapPresenter.mTilesOnShowMidpointY;
			mapPresenterTile = cMapPresenter.getMapPresenterTileSafe(xCheck, yCheck);
			if(mapPresenterTile && mapPresenterTile.mLOS_IsBlack_Final)
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Rebuilds the entity list from the player container. Before a respawn, entities are kept even
	/// if dead or inactive; otherwise only active, living controlled entities are added.
	/// </summary>
	public static void followTargetEntity_ResyncAllActiveEntities(bool fromAboutToRespawn = false)
	{
		// Resets the count only; stale references past the count get overwritten by
		// followTarget_Add.
		mFollowTargetEntity_Total = 0;
		cPlayer player = null;
		int i;
		if(fromAboutToRespawn)
		{
			cPlayer playerNew = null;
			for(i = 0; i < cPlayer.mStaticContainer_TotalPlayers; i ++)
			{
				playerNew = cPlayer.mStaticContainer_Array[i];
				if(playerNew != null && playerNew.mIsActive_ && playerNew.mCurrentlyControllingEntity != null)
				{
					followTarget_Add(playerNew.mCurrentlyControllingEntity);
				}
			}
			return;
		}
		for(i = 0; i < cPlayer.mStaticContainer_TotalPlayers; i ++)
		{
			player = cPlayer.mStaticContainer_Array[i];
			if(player != null && player.mIsActive_ && player.mCurrentlyControllingEntity != null && player.mCurrentlyControllingEntity.mIsActive && !player.mCurrentlyControllingEntity.mIsDead)
			{
				followTarget_Add(player.mCurrentlyControllingEntity);
			}
		}
	}
	/// <summary>
	/// Nulls the live slots and drops the fixed position, but keeps the array's capacity.
	/// </summary>
	public static void followTargetEntity_ClearAll()
	{
		int i;
		for(i = 0; i < mFollowTargetEntity_Total; i ++)
		{
			mFollowTargetEntity_Array[i] = null;
		}
		mFollowTarget_FixedPosition = null;
		mFollowTargetEntity_Total = 0;
	}
	/// <summary>
	/// Duplicates are matched by reference among the live slots and ignored.
	/// </summary>
	public static void followTarget_Add(cEntity e)
	{
		int i;
		for(i = 0; i < mFollowTargetEntity_Total; i ++)
		{
			if(mFollowTargetEntity_Array[i] == e)
			{
				return;
			}
		}
		//Don't exist already? Add je!:
		if(mFollowTargetEntity_Total >= mFollowTargetEntity_Array.Length)
		{
			System.Array.Resize(ref mFollowTargetEntity_Array, mFollowTargetEntity_Total + 3);
		}
		mFollowTargetEntity_Array[mFollowTargetEntity_Total] = e;
		mFollowTargetEntity_Total ++;
	}
	/// <summary>
	/// Replaces any previous fixed position; only one is held at a time.
	/// </summary>
	public static void followTarget_AddFixedPosition(Transform t, int biasMultIn = 2)
	{
		mFollowTarget_FixedPosition = t;
		mFollowTarget_FixedPosition_BiasMult = biasMultIn;
	}
	/// <summary>
	/// Snaps the camera to the weighted average of all targets without damping. With no entity and
	/// no fixed target, it either leaves the camera where it is or, if asked, puts it at the origin
	/// at z -10.
	/// </summary>
	public static void followTarget_TeleportToInstantly(bool setAtPosition0IfNull = false)
	{
		if(mFollowTargetEntity_Total <= 0 && mFollowTarget_FixedPosition == null)
		{
			if(setAtPosition0IfNull)
			{
				mGameObjectInstance.transform.position = new Vector3(0f, 0f, -10f);
			}
			return;
		}
		// Each entity counts once per axis; the fixed position and the extra targets add their
		// bias to these divisors.
		int targetsX = mFollowTargetEntity_Total;
		int targetsY = mFollowTargetEntity_Total;
		float x = 0f;
		float y = 0f;
		int i;
		for(i = 0; i < mFollowTargetEntity_Total; i ++)
		{
			// Uses the entity's dedicated follow point when it has one, otherwise the entity's own
			// position.
			if(mFollowTargetEntity_Array[i].mCameraFollowTargetPosition != null)
			{
				x += mFollowTargetEntity_Array[i].mCameraFollowTargetPosition.transform.position.x;
				y += mFollowTargetEntity_Array[i].mCameraFollowTargetPosition.transform.position.y;
			}
			else
			{
				x += mFollowTargetEntity_Array[i].transform.position.x;
				y += mFollowTargetEntity_Array[i].transform.position.y;
			}
		}
		if(mFollowTarget_FixedPosition != null)
		{
			x += mFollowTarget_FixedPosition.position.x * mFollowTarget_FixedPosition_BiasMult;
			y += mFollowTarget_FixedPosition.position.y * mFollowTarget_FixedPosition_BiasMult;
			targetsX += mFollowTarget_FixedPosition_BiasMult;
			targetsY += mFollowTarget_FixedPosition_BiasMult;
		}
		cCameraExtraFollowTarget.addAll(ref x, ref y, ref targetsX, ref targetsY);
		// Division is skipped for a single target, since the sum is already the position. For
		// example, entities at x 2 and 6 plus a fixed point at 10 with weight 2 give (2+6+20)/4 =
		// 7.
		if(targetsX > 1)
		{
			x /= targetsX;
		}
		if(targetsY > 1)
		{
			y /= targetsY;
		}

		mPercChanger_FollowX.setCurrentAndTarget_AsSame(x); //don't use the setTarget as we want to immediately apply the speed
		mPercChanger_FollowY.setCurrentAndTarget_AsSame(y);

		mPercChanger_FollowX.mSpeed = 0f;
		mPercChanger_FollowY.mSpeed = 0f;
		Vector3 v3 = new Vector3(mPercChanger_FollowX.mCurrent, mPercChanger_FollowY.mCurrent, -10f);
		// The position is clamped to the level bounds using the current half view size and also
		// cached as a 2D vector.
		cLevelBoundManager.levelBounds_EnsureWithin(ref v3, mCameraSize_Unity_WHalf, mCameraSize_Unity_HHalf);
		mGameObjectInstance.transform.position = v3;
        mCurrentTransformPosition_AsVector2 = v3;
	}
    //Blur
    public static void blur_Request(float multIn)
    {
        if(!cGameSettings.CAMERA_BLUR_ENABLED)
        {
            return;
        }
    }
    public static void blur_Update()
    {
    }
    public static void blur_ResetImmediately()
    {
    }
	//Shake
	public static void shake_Request(float multIn)
	{
		if(!cGameSettings.CAMERA_SHAKE_ENABLED)
		{
			return;
		}
		// The pre-shake position is captured only when a shake starts, not on stacked requests.
		if(!mShake_IsActive)
		{
			mShake_PositionBeforeShakeRequest = mGameObjectInstance.transform.position;
		}
		// If min were 0.5, max 2 and mult 0.1, a request of 3 would become 0.2 and a request of
		// 0.1 would become 0.05.
		float finalAddAmount = Mathf.Min(multIn < cGameSettings.CAMERA_SHAKE_REQUESTMULTMIN ? cGameSettings.CAMERA_SHAKE_REQUESTMULTMIN : multIn, cGameSettings.CAMERA_SHAKE_REQUESTMULTMAX) * cGameSettings.CAMERA_SHAKE_MULT;
		if(finalAddAmount < cUtil.getPositiveFloat(mPercChanger_CameraShake.mTarget))
		{
			return;
		}
		mPercChanger_CameraShake.setTarget(finalAddAmount * cUtil.randomFloat1orMinus1());
		mShake_IsActive = true;
	}
	/// <summary>
	/// On frames where the changer updates, adds its value to the Y of the given position.
	/// Otherwise, the target is cut to 70 percent with the same sign, so the shake decays. A target
	/// that is approximately zero is forced to exactly zero, and a later frame with a zero target
	/// marks the shake inactive.
	/// </summary>
	public static void shake_Update(ref Vector3 positionIn)
	{
        if(mPercChanger_CameraShake.updateLinear(Time.deltaTime))
        {
            positionIn.y += mPercChanger_CameraShake.mCurrent;
        }
        else
        {
			if(mPercChanger_CameraShake.mTarget != 0f)
			{
				if(Mathf.Approximately(mPercChanger_CameraShake.mTarget, 0f))
                {
					mPercChanger_CameraShake.mTarget = 0f;
                    return;
				}
				mPercChanger_CameraShake.mTarget *= 0.7f;
            }
            else
            {
				mShake_IsActive = false;
            }
        }
	}
	/// <summary>
	/// Leaves the active flag for shake_Update to clear once it sees a zero target.
	/// </summary>
	public static void shake_ResetImmediately()
	{
		mPercChanger_CameraShake.setCurrentAndTarget_AsSame(0f);
	}

    public static void pixelPerfect_SetFromAppStateGameInit()
	{
		
	}

	/// <summary>
	/// Zoom offsets are subtracted from the base size, so positive values zoom in; a throb with
	/// mult 2 targets a size 0.2 smaller.
	/// </summary>
	public static void zoom_RequestThrob(float multIn = 1f)
	{
		mPercChanger_CameraZoom_Throb.setTarget(ZOOM_BASETHROBAMOUNT * multIn);
	}
	/// <summary>
	/// Sets the inward speed; LateUpdate switches to the outward speed once slow motion ends.
	/// </summary>
	public static void zoom_RequestSlowMo(float multIn = 1f)
	{
		mPercChanger_CameraZoom_SlowMo.setTarget(ZOOM_BASESLOWMOAMOUNT * multIn);
		mPercChanger_CameraZoom_SlowMo.mSpeed = cCamera.ZOOM_SLOWMO_PERCCHANGERSPEED_IN;
	}
	/// <summary>
	/// The countdown only runs on frames where the changer reports no update, so the zoom holds for
	/// timeIn after it arrives.
	/// </summary>
	public static void zoom_RequestForSeconds(float timeIn = 1f, float amountIn = 0.5f)
	{
		mPercChanger_CameraZoom_RequestForTime.setTarget(amountIn);
		mCameraZoom_RequestForTime = timeIn;
	}
	/// <summary>
	/// Leaves the timed request and the base size untouched.
	/// </summary>
	public static void zoom_ResetImmediately()
	{
		mPercChanger_CameraZoom_Throb.setCurrentAndTarget_AsSame(0f);
		mPercChanger_CameraZoom_SlowMo.setCurrentAndTarget_AsSame(0f);
	}
    /// <summary>
    /// Immediate mode sets both the stored size and the changer and applies them now. Otherwise
    /// only the changer's target moves, and LateUpdate copies its value into mBaseOrthographicSize
    /// each frame.
    /// </summary>
    public static void zoom_SetBaseSize(float sizeIn, bool immediatelyIn = false)
    {
        if(immediatelyIn)
        {
			mBaseOrthographicSize = sizeIn;
			mPercChanger_CameraZoom_BaseSize.setCurrentAndTarget_AsSame(sizeIn);
            zoom_SyncSize();
			return;
        }
        mPercChanger_CameraZoom_BaseSize.setTarget(sizeIn);
    }
	public static void zoom_SyncSize()
	{
		if(mCameraComponent == null)
		{
			return;
		}
		// For example, base 5 with a throb of 0.1 and a slow-mo of 0.12 gives a size of 4.78.
		mCameraComponent.orthographicSize = mBaseOrthographicSize - (mPercChanger_CameraZoom_Throb.mCurrent + mPercChanger_CameraZoom_SlowMo.mCurrent + mPercChanger_CameraZoom_RequestForTime.mCurrent);
		// Updates the cached halves without pushing them to cUtil.
		zoom_RecalcSize(false);
	}
	/// <summary>
	/// Needs mCameraComponent to be set. Height is twice the size and width is height times aspect,
	/// so size 5 at 16:9 gives 10 by about 17.78, with halves of 5 and 8.89.
	/// </summary>
	public static void zoom_RecalcSize(bool setUtilSizeNow)
	{
		mCameraSize_Unity_HHalf = mCameraComponent.orthographicSize; //NOTE: it's already midpoint - not 'full size'
		mCameraSize_Unity_H = mCameraSize_Unity_HHalf * 2f;
		mCameraSize_Unity_W = mCameraSize_Unity_H * mCameraComponent.aspect;
		mCameraSize_Unity_WHalf = mCameraSize_Unity_W * 0.5f;
        if(setUtilSizeNow)
        {
			cUtil.setUnityCameraWH(mCameraSize_Unity_W, mCameraSize_Unity_H);
		}
	}
	/// <summary>
	/// One-shot initialiser that returns early once inited. When an app state exists, it enables
	/// the GUI sub-scale object, takes the camera's present size as the base, and tells the state
	/// to start loading.
	/// </summary>
	public void Update()
	{
		if(mHasFullyInited)
		{
			return;
		}
		if(cCore.mAppState_Current != null)
		{
			if(cGUIManager.mTransform_CurrentSubScaleObject) //Enable it ONW, because two conditions, 1. So it doesn't error on inactive!, but also because in RootGUIReference script, we may want to override the entire aspect of what it contains...
			{
				cGUIManager.mTransform_CurrentSubScaleObject.gameObject.SetActive(true);
			}
			// The present size already includes any level size that Awake applied.
			zoom_SetBaseSize(mCameraComponent.orthographicSize, true);
			mHasFullyInited = true;
			cCore.mAppState_Current.init_StartAndLoadNowEverythingIsReady();
		}
	}
	/// <summary>
	/// Per frame, this chooses the follow targets, advances the damped follow, writes the clamped
	/// and shaken position, then advances the zoom changers and applies them in one sync.
	/// </summary>
	public void LateUpdate()
	{
		if(!mHasFullyInited)
		{
			return;
		}
		if(!cCore.isInGame())
		{
			return;
		}
		// With no targets, the follow changers keep their last targets and only finish their
		// damping.
		if(mFollowTargetEntity_Total > 0 || mFollowTarget_FixedPosition != null)
		{
			mPercChanger_FollowX.mDampeningTime = cGameSettings.CAMERA_LERPSPEED;
			mPercChanger_FollowY.mDampeningTime = cGameSettings.CAMERA_LERPSPEED;

			// During dialogue, the camera follows the dialogue object plus any requested
			// dialogue-only extra target. Damping time is divided by the speed multiplier, so a
			// multiplier of 2 halves it.
			if(cDialogueManager.mDialogue_CameraFollowTarget.mIsActive && cDialogueManager.mDialogue_CameraFollowTarget.mFollowGameObject != null)
			{
				float startFollowX = cDialogueManager.mDialogue_CameraFollowTarget.mFollowGameObject.transform.position.x;
				float startFollowY = cDialogueManager.mDialogue_CameraFollowTarget.mFollowGameObject.transform.position.y;
				int startTargetsX = 1;
				int startTargetsY = 1;
				cCameraExtraFollowTarget.addAll_DialogueOnly(ref startFollowX, ref startFollowY, ref startTargetsX, ref startTargetsY);
				if(startTargetsX > 1)
				{
					startFollowX /= startTargetsX;
				}
				if(startTargetsY > 1)
				{
					startFollowY /= startTargetsY;
				}
				mPercChanger_FollowX.setTarget(startFollowX);
				mPercChanger_FollowY.setTarget(startFollowY);
				mPercChanger_FollowX.mDampeningTime = cGameSettings.CAMERA_LERPSPEED * (1f / cDialogueManager.mDialogue_CameraFollowTarget.mSpeedMult);
				mPercChanger_FollowY.mDampeningTime = cGameSettings.CAMERA_LERPSPEED * (1f / cDialogueManager.mDialogue_CameraFollowTarget.mSpeedMult);
			}
			else //Normal behavior:
			{
				float startFollowX = 0f;
				float startFollowY = 0f;
				int startTargetsX = mFollowTargetEntity_Total;
				int startTargetsY = mFollowTargetEntity_Total;
				cEntity followingEntity = null;
				int i;
				for(i = 0; i < mFollowTargetEntity_Total; i ++)
				{
					followingEntity = mFollowTargetEntity_Array[i];
					if(followingEntity.isInMount())
					{
						if(followingEntity.mExtension_Mount.isReadyToMove() || followingEntity.isInMount_MountCanAutomoveMove()) //Don't keep the followingEntity updated if not ready to move, so someone waiting at the entry of a mount stays there.
						{
							followingEntity.transform.position = followingEntity.mExtension_Mount.mCurrentMount.transform.position;
						}
					}
					if(followingEntity.mCameraFollowTargetPosition != null)
					{
						startFollowX += followingEntity.mCameraFollowTargetPosition.transform.position.x;
						startFollowY += followingEntity.mCameraFollowTargetPosition.transform.position.y;
					}
					else
					{
						startFollowX += followingEntity.transform.position.x;
						startFollowY += followingEntity.transform.position.y;
					}
					// An active fishing lure joins the average as one more target, so the camera
					// frames both the entity and the lure.
					if(followingEntity.isFishing())
					{
						GameObject fishingLureGO;
						if(followingEntity.mPlayerData.mFishingGameData.hasActiveLureGameObject(out fishingLureGO))
						{
							startFollowX += fishingLureGO.transform.position.x;
							startFollowY += fishingLureGO.transform.position.y;
							startTargetsX ++;
							startTargetsY ++;
						}
					}
				}
				if(mFollowTarget_FixedPosition != null)
				{
					startFollowX += mFollowTarget_FixedPosition.position.x * mFollowTarget_FixedPosition_BiasMult;
					startFollowY += mFollowTarget_FixedPosition.position.y * mFollowTarget_FixedPosition_BiasMult;
					startTargetsX += mFollowTarget_FixedPosition_BiasMult;
					startTargetsY += mFollowTarget_FixedPosition_BiasMult;
				}
				// Extra targets add their biased positions after the fixed point, and the division
				// follows the same single-target rule as the instant teleport.
				cCameraExtraFollowTarget.addAll(ref startFollowX, ref startFollowY, ref startTargetsX, ref startTargetsY);
				if(startTargetsX > 1)
				{
					startFollowX /= startTargetsX;
				}
				if(startTargetsY > 1)
				{
					startFollowY /= startTargetsY;
				}

				mPercChanger_FollowX.setTarget(startFollowX);
				mPercChanger_FollowY.setTarget(startFollowY);
			}
		}
		// Set when the damping of either axis moved.
		bool followXUpdated = false;
		if(mPercChanger_FollowX.updateDampening())
		{
			followXUpdated = true;
		}
		if(mPercChanger_FollowY.updateDampening())
		{
			followXUpdated = true;
		}
		// The position is rewritten only when something moved it: follow, shake, a pending map
		// sync or the juice shaker.
		if((followXUpdated) || mShake_IsActive || cMapPresenter.mSync_Requested || cValorJuice_CameraAffector.IsShaking())
		{
			Vector3 positionBeforeFollow = mShake_PositionBeforeShakeRequest;
			Vector3 finalPosition = new Vector3(mPercChanger_FollowX.mCurrent, mPercChanger_FollowY.mCurrent, -10f);
			cLevelBoundManager.levelBounds_EnsureWithin(ref finalPosition, mCameraSize_Unity_WHalf, mCameraSize_Unity_HHalf); //Clamps the finalPosition within the correct minMaxes
			Vector3 positionBeforeShake = finalPosition; //before the shake, but after the bounds
			// Shake is added after clamping, so it can push the view past the bounds.
			shake_Update(ref finalPosition);
			finalPosition += cValorJuice_CameraAffector.Shake_GetOffset();
            transform.position = finalPosition;
            mCurrentTransformPosition_AsVector2 = finalPosition;
			syncFinalPos();
		}



		// Each zoom changer advances once per frame, and any change leads to a single size sync at
		// the end.
		bool zoomChanged = false;
        if(mPercChanger_CameraZoom_BaseSize.updateLinear(Time.deltaTime))
        {
			mBaseOrthographicSize = mPercChanger_CameraZoom_BaseSize.mCurrent;
			zoomChanged = true;
		}
		if(mPercChanger_CameraZoom_Throb.updateLinear(Time.deltaTime))
		{
			zoomChanged = true;
		}
		else
		{
			// A settled non-zero throb is sent back to zero, which gives a pulse in and out.
			if(mPercChanger_CameraZoom_Throb.mCurrent != 0f)
			{
				mPercChanger_CameraZoom_Throb.setTarget(0f);
			}
		}
		if(mPercChanger_CameraZoom_SlowMo.updateLinear(Time.deltaTime))
		{
			zoomChanged = true;
		}
		else
		{
			// The slow-motion zoom holds while the timer's slow motion is active, then returns at
			// the outward speed.
			if(mPercChanger_CameraZoom_SlowMo.mCurrent != 0f && !cGameTimer.isSlowMoActive())
			{
				mPercChanger_CameraZoom_SlowMo.setTarget(0);
				mPercChanger_CameraZoom_SlowMo.mSpeed = cCamera.ZOOM_SLOWMO_PERCCHANGERSPEED_OUT;
			}
		}
		if(mPercChanger_CameraZoom_RequestForTime.updateLinear(Time.deltaTime))
		{
			zoomChanged = true;
		}
		else
		{
			// The timed zoom counts down only while settled at a non-zero target, then heads back
			// to zero.
			if(mPercChanger_CameraZoom_RequestForTime.mTarget != 0f)
			{
				mCameraZoom_RequestForTime -= Time.deltaTime;
                if(mCameraZoom_RequestForTime <= 0f)
                {
					mPercChanger_CameraZoom_RequestForTime.setTarget(0f);
                }
			}
		}
		if(zoomChanged)
		{
			zoom_SyncSize();
		}

		//Final but not in function 'BLUR':
		blur_Update();
	}
	/// <summary>
	/// Empty by default; LateUpdate calls it after each position write.
	/// </summary>
	public virtual void syncFinalPos()
	{

	}
}
