/*
 * Drifts a decorative sprite at a randomised speed, scale and opacity, and keeps it inside a
 * window around the camera by wrapping its position to the opposite side.
 */
using UnityEngine;

public class cCloud : MonoBehaviour {
    private Vector2	mBasePos;
    public Vector2	mVelocity;
    public SpriteRenderer	mSpriteRenderer;

    private Vector2 mBoundariesHalf;

    public float mMovementSpeedMult = 1f;
    public void	Awake () {
        // Starting spots within ±500 units may lie far from the camera; the wrap loops in the
        // first Update pull each one into range.
        this.transform.position = new Vector2(cUtil.randomFloat(-500f, 500f), cUtil.randomFloat(-500f, 500f));
        this.mBasePos = this.transform.position;
        mBoundariesHalf = mSpriteRenderer.bounds.extents;

        mVelocity *= cUtil.randomFloat(0.5f, 1.3f);
        mMovementSpeedMult *= cUtil.randomFloat(0.5f, 1.3f);
        transform.localScale = transform.localScale * cUtil.randomFloat(0.5f, 1.3f);

        Color TempCol = mSpriteRenderer.color;
        // Alpha is scaled by 0.5 to 1.5 and clamped to the 0 to 1 range, so a fully opaque sprite
        // can only get fainter.
        TempCol.a = Mathf.Clamp(TempCol.a * cUtil.randomFloat(0.5f, 1.5f), 0, 1);
        mSpriteRenderer.color = TempCol;
    }
    public void	Update() {
        this.mBasePos	+= this.mVelocity * (mMovementSpeedMult) * Time.deltaTime;
        // The wrap half-size is the sprite's half-extent plus half the view, times 1.3. For
        // example, an extent of 2 and a half-width of 8 give 13, so a cloud 14 to the right of the
        // camera moves by 26 and ends up 12 to its left.
        float Temp_BoundaryX = (mSpriteRenderer.bounds.extents.x + cUtil.mUnityWHalf) * 1.30f;
        float Temp_BoundaryY = (mSpriteRenderer.bounds.extents.y + cUtil.mUnityHHalf) * 1.30f;
        while (this.mBasePos.x	- cCamera.mCameraComponent.transform.position.x > Temp_BoundaryX) {
            this.mBasePos.x -= Temp_BoundaryX * 2.0f;
        }
        while (this.mBasePos.x	- cCamera.mCameraComponent.transform.position.x < -Temp_BoundaryX) {
            this.mBasePos.x += Temp_BoundaryX * 2.0f;
        }
        while (this.mBasePos.y	- cCamera.mCameraComponent.transform.position.y > Temp_BoundaryY) {
            this.mBasePos.y -= Temp_BoundaryY * 2.0f;
        }
        while (this.mBasePos.y	- cCamera.mCameraComponent.transform.position.y < -Temp_BoundaryY) {
            this.mBasePos.y += Temp_BoundaryY * 2.0f;
        }
        this.transform.position = this.mBasePos;
    }
}
