/*
 * Animates an RGBA colour toward a target by giving each channel its own cPercChanger, all stepped
 * linearly at one shared speed. setTarget only records the targets. The visible mColor changes
 * when updateManual is called each frame, or at once through setImmediate, which also sets
 * mHasBeenSetYet.
 */
using UnityEngine;

public class cColorChanger : cColor {
    /// <summary>
    /// The base colour and every channel changer start at 1, so a new changer is opaque white with
    /// nothing to animate until a target is set.
    /// </summary>
    public cColorChanger(float speedIn) : base(1, 1, 1, 1) {
        cPercChanger_R.mSpeed = speedIn;
        cPercChanger_G.mSpeed = speedIn;
        cPercChanger_B.mSpeed = speedIn;
        cPercChanger_A.mSpeed = speedIn;
    }

    public void setTarget(cColor colIn) {
        cPercChanger_R.setTarget(colIn.mColor.r);
        cPercChanger_G.setTarget(colIn.mColor.g);
        cPercChanger_B.setTarget(colIn.mColor.b);
        cPercChanger_A.setTarget(colIn.mColor.a);
    }

    public void setImmediate(cColor colIn) {
        mHasBeenSetYet = true;
        cPercChanger_R.setCurrentAndTarget_AsSame(colIn.mColor.r);
        cPercChanger_G.setCurrentAndTarget_AsSame(colIn.mColor.g);
        cPercChanger_B.setCurrentAndTarget_AsSame(colIn.mColor.b);
        cPercChanger_A.setCurrentAndTarget_AsSame(colIn.mColor.a);
        mColor.r = cPercChanger_R.mCurrent;
        mColor.g = cPercChanger_G.mCurrent;
        mColor.b = cPercChanger_B.mCurrent;
        mColor.a = cPercChanger_A.mCurrent;
    }

    public void setSpeed(float speedIn) {
        cPercChanger_R.mSpeed = speedIn;
        cPercChanger_G.mSpeed = speedIn;
        cPercChanger_B.mSpeed = speedIn;
        cPercChanger_A.mSpeed = speedIn;
    }

    /// <summary>
    /// Every channel is stepped on each call, not only until the first one changes, and mColor is
    /// copied only when some channel moved. With speed 2 and deltaTime 0.1, a channel goes from 1
    /// to 0 in five calls; the fifth lands exactly on 0 and still returns true.
    /// </summary>
    public bool updateManual(float deltaTime) {
        bool changedOccurred = false;
        if (cPercChanger_R.updateLinear(deltaTime)) {
            changedOccurred = true;
        }
        if (cPercChanger_G.updateLinear(deltaTime)) {
            changedOccurred = true;
        }
        if (cPercChanger_B.updateLinear(deltaTime)) {
            changedOccurred = true;
        }
        if (cPercChanger_A.updateLinear(deltaTime)) {
            changedOccurred = true;
        }
        if (changedOccurred) {
            mColor.r = cPercChanger_R.mCurrent;
            mColor.g = cPercChanger_G.mCurrent;
            mColor.b = cPercChanger_B.mCurrent;
            mColor.a = cPercChanger_A.mCurrent;
        }
        return changedOccurred;
    }

    //----------------------------------------------------------------

    public bool mHasBeenSetYet;
    cPercChanger cPercChanger_R = new cPercChanger(1, 1, 0);
    cPercChanger cPercChanger_G = new cPercChanger(1, 1, 0);
    cPercChanger cPercChanger_B = new cPercChanger(1, 1, 0);
    cPercChanger cPercChanger_A = new cPercChanger(1, 1, 0);
}
