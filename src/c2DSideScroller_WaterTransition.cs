/*
 * Pulses a sprite's alpha between 0 and 1 forever, and picks a new random speed for each half
 * cycle. Alongside the fade, sync pulls the sprite's local position toward its parent's origin,
 * using a factor that depends on the alpha and on the fade direction.
 */
using System;
using UnityEngine;

public class c2DSideScroller_WaterTransition : MonoBehaviour {
    private const float PERCCHANGER_SPEED = 0.6f;
    private const float PERCCHANGER_SPEED_RANDOMAMOTUNT = 0.3f;
    private cColor mWorkingColor = new cColor(1f, 1f, 1f, 1f);
    private cPercChanger mPercChanger = new cPercChanger(0.0f, PERCCHANGER_SPEED, 0.0f);
    private SpriteRenderer mSpriteRenderer;
    private Vector2 mOriginalLocalPosition;
    private Byte mState = 0;
    
    private void Awake() {
        mSpriteRenderer = this.GetComponent<SpriteRenderer>();
        mWorkingColor.set ( mSpriteRenderer.color );
        mOriginalLocalPosition = transform.localPosition;
        // Starts fully transparent and heading toward opaque.
        mPercChanger.setCurrentAndTarget(0f, 1f);
        // The speed lands between 0.6 and about 0.9, so neighbouring instances drift out of step.
        mPercChanger.mSpeed = PERCCHANGER_SPEED + cUtil.randomFloat ( 0f, PERCCHANGER_SPEED_RANDOMAMOTUNT );
    }

    public void sync() {
        mWorkingColor.mColor.a = mPercChanger.mCurrent;
        mSpriteRenderer.color = mWorkingColor.mColor;
        if (mPercChanger.mTarget == 0f) {
            // For an original x of 10: while fading out, x runs from 9.5 at alpha 1 to 9.63 at
            // alpha 0. While fading in, it runs from 10 at alpha 0 to 9.5 at alpha 1.
            transform.localPosition = mOriginalLocalPosition * 0.95f + mOriginalLocalPosition * 0.013f * (1f - mPercChanger.mCurrent);
        } else {
            transform.localPosition = mOriginalLocalPosition * 0.95f + mOriginalLocalPosition * 0.05f * (1f - mPercChanger.mCurrent);
        }
    }

    public void Update() {
        // When the fade arrives, it reverses direction and draws a fresh speed.
        if (mPercChanger.updateLinear( Time.deltaTime ) == false) {
            if (mPercChanger.mTarget == 0f) {
                mPercChanger.setTarget(1f);
                mPercChanger.mSpeed = PERCCHANGER_SPEED + cUtil.randomFloat ( 0f, PERCCHANGER_SPEED_RANDOMAMOTUNT );
            } else {
                mPercChanger.setTarget(0f);
                mPercChanger.mSpeed = PERCCHANGER_SPEED + cUtil.randomFloat ( 0f, PERCCHANGER_SPEED_RANDOMAMOTUNT );
            }
        }
        sync();
    }

}
