/*
 * Holds an extra offset or follow target that the camera reads. set(x, y) stores a clamped
 * direction and clears the follow object, set(GameObject) stores an object to follow, and
 * setActive(false) also clears that object.
 */
using UnityEngine;

public class cCamera_FollowTargetExtra {
    private Vector2 mVector;


    //---------------------------
    public bool mIsActive = false;
    public GameObject mFollowGameObject;

    public float mSpeedMult = 1.0f;


    //---------------------------
    public cCamera_FollowTargetExtra( float speedMultIn = 1.0f) {
        mSpeedMult = speedMultIn;
    }


    //---------------------------
    //setValuesManually
    //---------------------------
    public void setActive(bool valIn) {
        // Activating keeps whatever follow object is already set.
        mIsActive = valIn;
        if ( valIn == false  ) {
            mFollowGameObject = null;
        }
    }
    //---------------------------
    public void set( float valX, float valY) {
        // The input is boosted by 1.5, then clamped. For example, 0.5 becomes 0.75, and 0.8
        // becomes 1.2, which clamps to 1. After getX's 0.3 factor, the camera receives values
        // between -0.3 and 0.3.
        valX *= 1.5f;
        valY *= 1.5f;

        mVector.x = Mathf.Clamp(valX, -1, 1);
        mVector.y = Mathf.Clamp(valY, -1, 1);
        mFollowGameObject = null;
    }
    //---------------------------
    public void set( GameObject followGameObjectIn, bool setActiveNow = true ) {
        mFollowGameObject = followGameObjectIn;
        if ( setActiveNow ) {
            setActive( true );
        }
    }


    
    //---------------------------
    //getting values for cCamera.cs
    //---------------------------
    public float getX() { return mVector.x * 0.3f; }
    public float getY() { return mVector.y * 0.3f; }
    //---------------------------



}
