/*
 * Makes a light drift between four fixed colours while its alpha and scale wander at random. Each
 * channel has its own changer moving linearly toward a target. Awake picks a starting colour and
 * seeds the changers with it, and Update applies their values or picks new targets when they stop.
 */
using UnityEngine;

public class cLight_Behaviour_FlickerMagical : MonoBehaviour {

    cPercChanger mR = new cPercChanger(1, 1, 0);
    cPercChanger mG = new cPercChanger(1, 1, 0);
    cPercChanger mB = new cPercChanger(1, 1, 0);
    cPercChanger mA = new cPercChanger(1, 0.04f, 0);
    cPercChanger mScale = new cPercChanger(1, 0.2f, 0);
    
    public Vector2 mScaleOrig;

    public static Color[] colList = {
new Color(0.541f, 0.388f, 0.0314f),
new Color(0.055f, 0.530f, 0.000f),
new Color(0.2941f, 0.6784f, 0.000f),
new Color(0.530f, 0.000f, 0.1686f)
};


    LightingSpriteRenderer2D mLightComponent;

	// Use this for initialization
	public void Awake () {
        mLightComponent = GetComponent<LightingSpriteRenderer2D>();
        mScaleOrig = mLightComponent.offsetScale;
        // The random start colour is read back into the changers, so the first fade begins from
        // it.
        mLightComponent.color = colList[cUtil.randomInt(0, colList.Length)];

        mR.setCurrentAndTarget_AsSame(mLightComponent.color.r);
        mG.setCurrentAndTarget_AsSame(mLightComponent.color.g);
        mB.setCurrentAndTarget_AsSame(mLightComponent.color.b);
        mA.setCurrentAndTarget_AsSame(mLightComponent.color.a);
        // Sets the first colour target now, so colour movement begins on the first Update.
        setRandomTarget();
	}

    public void setRandomTarget() {
        Color targetCol = colList[cUtil.randomInt(0, colList.Length)];
        // Redraws until the target differs from the light's current colour, so each new target
        // means an actual change.
        while (targetCol == mLightComponent.color)
        {
            targetCol = colList[cUtil.randomInt(0, colList.Length)];
        }
        mR.setTarget(targetCol.r);
        // Each channel gets its own speed of 0.1 times 0.6 to 1.9, which is 0.06 to 0.19, so the
        // channels arrive at different times and the colour passes through blends.
        mR.mSpeed = SPEED_COL * cUtil.randomFloat(0.6f, 1.9f);
        mG.setTarget(targetCol.g);
        mG.mSpeed = SPEED_COL * cUtil.randomFloat(0.6f, 1.9f);
        mB.setTarget(targetCol.b);
        mB.mSpeed = SPEED_COL * cUtil.randomFloat(0.6f, 1.9f);
    }
	
	// Update is called once per frame
	public void Update () {
        // The && checks run from left to right and stop at the first update that returns true; a
        // new colour target is picked only when all three return false.
        if (!mR.updateLinear(Time.deltaTime) && !mG.updateLinear(Time.deltaTime) && !mB.updateLinear(Time.deltaTime)) {
            setRandomTarget();
        }
        else {
            mLightComponent.color.r = mR.mCurrent;
            mLightComponent.color.g = mG.mCurrent;
            mLightComponent.color.b = mB.mCurrent;
        }

        if (!mA.updateLinear(Time.deltaTime)) {
            // Unlike the fire light, alpha is set directly, so it ranges from 0.4 to 1 rather than
            // scaling the original.
            mA.setTarget(cUtil.randomFloat(0.4f, 1f));
        }
        else {
            mLightComponent.color.a = mA.mCurrent;
        }

        if (!mScale.updateLinear(Time.deltaTime)) {
            // The scale target ranges from half to one and a half times the original offset, with
            // a speed of 0.2 times 0.6 to 1.2.
            mScale.setTarget(cUtil.randomFloat(0.5f, 1.5f));
            mScale.mSpeed = SPEED_SCALE * cUtil.randomFloat(0.6f, 1.2f);
        }
        else {
            mLightComponent.offsetScale = mScaleOrig * mScale.mCurrent;
        }
	}
    public const float SPEED_COL = 0.1f;
    public const float SPEED_ALPHA = 0.04f;
    public const float SPEED_SCALE = 0.2f;

}
