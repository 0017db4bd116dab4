/*
 * Flickers a fire light by moving its alpha and scale toward random targets. When a changer's
 * update returns false, a new target is picked; otherwise the current value scales the values
 * saved in Awake.
 */
using UnityEngine;

public class cLight_Behaviour_Fire : MonoBehaviour {

    cPercChanger mA = new cPercChanger(1, 0.2f, 0);
    cPercChanger mScale = new cPercChanger(1, 0.3f, 0);

    Vector2 mScaleOrig;
    float mAlphaOrig;


    LightingSpriteRenderer2D mLightComponent;

	// Use this for initialization
	public void Awake () {
        mLightComponent = GetComponent<LightingSpriteRenderer2D>();
        mScaleOrig = mLightComponent.offsetScale;
        mAlphaOrig = mLightComponent.alpha;

        // Starts the alpha changer from the light's current alpha.
        mA.setCurrentAndTarget_AsSame(mLightComponent.color.a);
	}
	
	// Update is called once per frame
	public void Update () {
	    if (!mA.updateLinear(Time.deltaTime)) {
            mA.setTarget(cUtil.randomFloat(0.9f, 1f));
        }
        else {
            // Alpha stays at 90-100% of the original; for example, original 0.8 and current 0.95
            // give 0.76.
            mLightComponent.color.a = mAlphaOrig * mA.mCurrent;
        }


        if (!mScale.updateLinear(Time.deltaTime)) {
            mScale.setTarget(cUtil.randomFloat(0.96f, 1.03f));
            // Each new scale target gets a speed of 0.3 times 0.8 to 1.3, which is 0.24 to 0.39.
            mScale.mSpeed = SPEED_SCALE * cUtil.randomFloat(0.8f, 1.3f);
        }
        else {
            // With an original offset of (2,2) and a current value of 1.03, the result is
            // (2.06,2.06).
            mLightComponent.offsetScale = mScaleOrig * mScale.mCurrent;
        }
	}
    public const float SPEED_ALPHA = 0.2f;
    public const float SPEED_SCALE = 0.3f;
}
