/*
 * Drives the 2D lighting system's darkness colour from the game's lighting colour. setColor either
 * applies a colour at once or sets it as a target, and updateManual then steps the colour changer
 * each frame and writes the result to the light manager. A cheat setting overrides everything with
 * fully transparent darkness.
 */
using System;
using UnityEngine;

public class cLightManager
{
    public static bool mIsActive = true;

    public static cColorChanger mColorChanger = new cColorChanger(0.5f);
    static cColor mWorkingColor = new cColor(1, 1, 1); //for doing a hackish unity color conversion for the light library

    public static void init() {
        // Keeps the light manager alive across scene loads.
        GameObject.DontDestroyOnLoad(LightingManager2D.instance);
    }

    public static void syncColor_IfInGame(bool immediatelyIn) {
        if (!cCore.mAppState_QuickBool_IsInGame) {
            return;
        }
        if (cAppState_Game.mSpecificClassInstance != null) {
            // The colour is pushed only when it differs; immediatelyIn is inverted into
            // doSoftTransition.
            if (!cLightManager.mColorChanger.mColor.Equals(cAppState_Game.mSpecificClassInstance.mLightingColor)) {
                cLightManager.setColor(cAppState_Game.mSpecificClassInstance.mLightingColor, !immediatelyIn);
            }
        }
    }

    //Returns if it is possible to shade the current room(if not, returns false)
    public static bool setColor(Color colIn, bool doSoftTransition = true)
    {
        // Converts through one shared cColor, so the value passed on is overwritten on the next
        // call.
        mWorkingColor.set(colIn);
        return setColor(mWorkingColor, doSoftTransition);
    }
    public static bool setColor(cColor colIn, bool doSoftTransition)
    {
        // Returns false when no light manager exists, so the caller knows the room can't be
        // shaded.
        if (LightingManager2D.instance == null) {
            return false;
        }

        if (cGameSettings.CHEAT_HIDE_LIGHTING)
        {
            LightingManager2D.instance.darknessColor = new Color(0, 0, 0, 0);
            return true;
        }

        //Force immediately if it's the first time we're setting the color
        if (!mColorChanger.mHasBeenSetYet)
        {
            doSoftTransition = false;
        }

        if (doSoftTransition)
        {
            // A soft transition only sets the target; the darkness colour follows later as
            // updateManual steps the changer.
            mColorChanger.setTarget(colIn);
        }
        else
        {
            mColorChanger.setImmediate(colIn);
            LightingManager2D.instance.darknessColor = mColorChanger.mColor;
        }
        return true;
    }

    public static void setSpeed(float valIn)
    {
        mColorChanger.setSpeed(valIn);
    }

    public static void updateManual() {
        // Passes false, so in-game colour changes picked up here fade in softly.
        syncColor_IfInGame(false);
        if (cGameSettings.CHEAT_HIDE_LIGHTING) {
            LightingManager2D.instance.darknessColor = new Color(0, 0, 0, 0);
            return;
        }

        // Writes the colour only when the changer's update returns true.
        if (mColorChanger.updateManual(Time.deltaTime)) {
            LightingManager2D.instance.darknessColor = mColorChanger.mColor;
        }
    }

}
