/*
 * Aims a turret part and slides its barrel child along an ellipse. updateManual does nothing until
 * setActive(true). After that, each call takes a rotation target from player aim, or from the
 * setRotation methods for AI, and eases the angle toward it. When a width multiplier is set, it
 * also eases the barrel's distance from the pivot to fit that angle. Awake captures the first
 * child as the barrel and its starting height, and starts in the hidden pose. Spine animations
 * show, hide and shoot the turret when a skeleton is assigned; without one, activation toggles the
 * GameObject.
 */
using System;
using UnityEngine;
using Spine;
using Spine.Unity;

public class c2DSideScroller_Turret : MonoBehaviour {
    public bool mIsActive = false;
    public float mUseElipse_WidthMult = 0.0f;
    private float mUseElipse_W = 0.0f;
    private float mUseElipse_H = 0.0f;

    public cPercChanger_Rotation mPercChanger_Rotation = new cPercChanger_Rotation(0.0f, 300.0f, 0.2f);
    public cPercChanger mPercChanger_TurretRadius = new cPercChanger(0.0f, 10.0f, 0.0f);
    public Transform mTransform_SpineObject = null;
    private cSpineHelper mSpineHelper_Turret = null;
    [NonSerialized] 
    public Transform mTransform_Turret_Actual = null;
    public Transform mTransform_Turret_Face = null;

    /// <summary>
    /// Everything here needs at least one child. Without one, the barrel transform stays null and
    /// both ellipse sizes stay 0.
    /// </summary>
    void Awake() {
        if (transform.childCount > 0) {
            mTransform_Turret_Actual = transform.GetChild(0);
            if (mTransform_SpineObject != null) {
                mSpineHelper_Turret = new cSpineHelper(mTransform_SpineObject.GetComponent<SkeletonAnimation>(), new Spine.AnimationState.TrackEntryEventDelegate(anim_HandleEvent));
            }

            mUseElipse_H = (mTransform_Turret_Actual).transform.localPosition.y;
            // The barrel's starting local y is the ellipse height, and the width scales from it: a
            // y of 2 with a multiplier of 1.5 gives a width of 3.
            mUseElipse_W = mUseElipse_H * mUseElipse_WidthMult;
            mPercChanger_TurretRadius.setCurrentAndTarget_AsSame(mUseElipse_H);
            anim_PlayHide(true);
        }
        
    }

    public void setActive(bool valIn, bool immediately = false) {
        // Leaving early on an unchanged value keeps a repeated call from restarting the show or
        // hide animation.
        if (mIsActive == valIn) {
            return;
        }

        mIsActive = valIn;
        // Without a Spine helper, the active flag maps directly onto the GameObject, and the
        // animation calls below do nothing.
        if (mSpineHelper_Turret == null) {
            gameObject.SetActive(mIsActive);
        }

        if (valIn) {
            anim_PlayShow(immediately);
        } else {
            anim_PlayHide(immediately);
        }
    }

    public void setRotation_AngleDegrees_ForAI(float angleIn) {
        mPercChanger_Rotation.setTarget(angleIn);
    }

    public void setRotation_AngleDegrees_ForAI_AimAt(Vector3 from, Vector3 to) {
        float angleObjectTargeted = cUtil.angleBetweenTwoPoints(from, to);
        // Subtracting 90 degrees puts the angle in the same convention as the player path, where
        // the barrel lies along local +y.
        angleObjectTargeted -= 90.0f;
        mPercChanger_Rotation.setTarget(angleObjectTargeted);
    }

    public void anim_PlayHide(bool skipToEnd) {
        if (mSpineHelper_Turret != null) {
            mSpineHelper_Turret.play("hide", false, 0, true, skipToEnd);
        }
    }

    public void anim_PlayShow(bool skipToEnd) {
        if (mSpineHelper_Turret != null) {
            mSpineHelper_Turret.play("show", false, 0, true, skipToEnd);
        }
    }

    public void anim_PlayIdle() {
        if (mSpineHelper_Turret != null) {
            mSpineHelper_Turret.play("idle", true, 0, true);
        }
    }

    public void anim_PlayShoot() {
        if (mSpineHelper_Turret != null) {
            // The shot plays once, and idle is queued behind it so the turret loops idle
            // afterward.
            mSpineHelper_Turret.play("shoot", false, 0, false, false, true, 3f, false, 0.1f);
            mSpineHelper_Turret.queue("idle", true, 0);
        }
    }
    public void anim_HandleEvent(TrackEntry trackEntry, Spine.Event e) {
    }

    public void updateManual(cEntity e) {
        if ((mIsActive == false) || (e == null)) {
            return;
        }

        if (e.mControlledByPlayer != null) {
            updateManual_AsPlayerControlled(e, e.mControlledByPlayer);
        } else {
            updateManual_AsAI(e);
        }

        if (mPercChanger_Rotation.updateLinear(Time.deltaTime)) {
            transform.rotation = Quaternion.AngleAxis(mPercChanger_Rotation.mCurrent, Vector3.forward);
            if (mTransform_Turret_Face) {
                // Resets the face to world rotation 0 so it stays upright while its parent turns.
                mTransform_Turret_Face.rotation = Quaternion.AngleAxis(0.0f, Vector3.forward);
            }
            if (mUseElipse_WidthMult != 0.0f) {
                // Polar form of an ellipse: r = W·H / sqrt((W cos θ)² + (H sin θ)²). With W = 3
                // and H = 2, 0 degrees gives 6/3 = 2, which is H, the starting height, and 90
                // degrees gives 6/2 = 3, which is W.
                float radians = Mathf.Deg2Rad * mPercChanger_Rotation.mCurrent;
                float num_x = mUseElipse_W * Mathf.Cos(radians);
                num_x *= num_x;
                float num_y = mUseElipse_H * Mathf.Sin(radians);
                num_y *= num_y;
                mPercChanger_TurretRadius.setTarget((mUseElipse_H * mUseElipse_W) / Mathf.Sqrt(num_x + num_y));
            }
        }

        // The radius eases on its own changer, and the barrel is placed along the turret's local y
        // axis at that distance.
        if (mPercChanger_TurretRadius.updateLinear(Time.deltaTime)) {
            mTransform_Turret_Actual.localPosition = new Vector2(0.0f, mPercChanger_TurretRadius.mCurrent);
        }
    }

    private void updateManual_AsPlayerControlled(cEntity e, cPlayer p) {
        // player controls rotation here
        float aimAngle = Mathf.Rad2Deg * Mathf.Atan2(p.mInputManager_Mem.mCombatVector_Preview.y, p.mInputManager_Mem.mCombatVector_Preview.x);
        mPercChanger_Rotation.setTarget(-90.0f + aimAngle);
    }

    /// <summary>
    /// This path sets nothing, so AI aiming comes only from the setRotation_AngleDegrees_ForAI
    /// calls.
    /// </summary>
    private void updateManual_AsAI(cEntity e) {
    }
}
