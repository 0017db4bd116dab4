/*
 * Drives a test scene by wrapping every Spine skeleton animation found on wake in a cSpineHelper,
 * then reading keys each frame. F1 to F4 switch all wrapped skeletons together to one animation
 * state, and WASD or the arrow keys pan the camera held in cCamera.mCameraComponent.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using Spine;
using Spine.Unity;

/// <summary>
/// this is a scene script for TestingScene in the editor.
/// </summary>
public class cDevOps_Testing_AnimationTesterScene : MonoBehaviour
{
    private const int ANIMATIONSTATE_IDLE = 0;
    private const int ANIMATIONSTATE_WALK = 1;
    private const int ANIMATIONSTATE_RUN = 2;
    private const int ANIMATIONSTATE_DIE = 3;
    /// <summary>
    /// Last state passed to animation_SetState; Awake sets it to idle so every skeleton starts on
    /// the same animation.
    /// </summary>
    private int mAnimationState_Current = ANIMATIONSTATE_IDLE;

    /// <summary>
    /// World units per second, scaled by Time.deltaTime so panning speed does not depend on frame
    /// rate.
    /// </summary>
    private const float CAMERA_SPEED = 6f;

    /// <summary>
    /// Stays null when no skeleton is found, which animation_SetState checks before looping.
    /// </summary>
    cSpineHelper[] mSpineHelpers;

    private void Awake()
    {
        var skeletonAnimationArray = FindObjectsOfType<SkeletonAnimation>();
        if (skeletonAnimationArray.Length > 0)
        {
            mSpineHelpers = new cSpineHelper[skeletonAnimationArray.Length];
            for (int i = 0; i < skeletonAnimationArray.Length; i++)
            {
                mSpineHelpers[i] = new cSpineHelper(skeletonAnimationArray[i], anim_HandleEvent);
            }
        }
        cUtil.log("Testing - skeletons found = " + skeletonAnimationArray.Length);

        animation_SetState(ANIMATIONSTATE_IDLE);
    }

    private void animation_SetState(int stateIn)
    {
        mAnimationState_Current = stateIn;
        cUtil.log("Animation state=" + stateIn);

        // With no skeletons the state is still stored and logged, but no animation is played.
        if (mSpineHelpers != null)
        {
            for (int i = 0; i < mSpineHelpers.Length; i++)
            {
                // The animation name comes from the state; a value outside 0 to 3 matches no case
                // and plays nothing.
                switch (this.mAnimationState_Current)
                {
                    case ANIMATIONSTATE_IDLE:
                        mSpineHelpers[i].play("idle");
                        break;
                    case ANIMATIONSTATE_WALK:
                        mSpineHelpers[i].play("walk");
                        break;
                    case ANIMATIONSTATE_RUN:
                        mSpineHelpers[i].play("run");
                        break;
                    case ANIMATIONSTATE_DIE:
                        mSpineHelpers[i].play("die");
                        break;
                }
            }
        }
    }
    public void anim_HandleEvent(TrackEntry trackEntry, Spine.Event e)
    {
        
    }


    private void camera_MovementUpdate(Vector3 input)
    {
        cCamera.mCameraComponent.transform.position += input *CAMERA_SPEED * Time.deltaTime;
    }
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.F1))
        {
            animation_SetState(ANIMATIONSTATE_IDLE);
        }
        if (Input.GetKeyDown(KeyCode.F2))
        {
            animation_SetState(ANIMATIONSTATE_WALK);
        }
        if (Input.GetKeyDown(KeyCode.F3))
        {
            animation_SetState(ANIMATIONSTATE_RUN);
        }
        if (Input.GetKeyDown(KeyCode.F4))
        {
            animation_SetState(ANIMATIONSTATE_DIE);
        }

        // Each axis is set, not added, so when opposite keys are held the later check wins: S
        // beats W and D beats A.
        Vector3 moveInput_Directional = Vector3.zero;
        if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
        {
            moveInput_Directional.y = 1;
        }
        if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
        {
            moveInput_Directional.x = -1;
        }
        if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
        {
            moveInput_Directional.y = -1;
        }
        if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
        {
            moveInput_Directional.x = 1;
        }
        // The vector is not normalized, so a diagonal pans about 1.41 times faster; at 60 fps one
        // axis moves 6 × 1/60 = 0.1 units per frame.
        this.camera_MovementUpdate(moveInput_Directional);
    }
}
