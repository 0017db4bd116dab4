/*
 * Shows one cursor on the map, linked to a point of interest or a fishing area, with a settable
 * sprite, scale and animation. All cursors share one base scale, captured from whichever cursor is
 * built first, and setScale multiplies that base.
 */
using UnityEngine;
using UnityEngine.UI;

//helper class to interface between gui and map points
public class cGUIButton_MapCursor : cGUIButton
{
    //relative gameobjects
    public cUnityAnimationHelper mAnimtion;

    //auxTQ_Map_FishingArea
    public cPOIData mLinkedPOIData;
    public cFishingAreaData mLinkedFishingArea;

    //scale
    public static bool mInitialScaleBeenSetYet;
    public static Vector3 mInitialScale;

        //=== constructor
    public cGUIButton_MapCursor(cWindow parentWindowIn, GameObject gameObjectIn) :
        base(parentWindowIn, gameObjectIn)
    {

        //init vars
        mChildImage = gameObjectIn.transform.GetComponent<Image>();

        // The first cursor constructed fixes the base scale for every cursor, because these two
        // fields are static.
        if(!mInitialScaleBeenSetYet)
        {
            mInitialScale = gameObjectIn.transform.localScale;
            mInitialScaleBeenSetYet = true;
        }

    }

    //reset
    public void reset()
    {
        mLinkedPOIData = null;

        mLinkedFishingArea = null;
    }

    //sprite
    public void setSprite(Sprite spriteIn)
    {
        if (mChildImage)
        {
            mChildImage.sprite = spriteIn;
        }
    }

    //scale
    public void setScale(float scaleIn)
    {
        // Scales from the shared base rather than the current scale, for example 2 always gives
        // twice the first cursor's scale, however often it is called.
        mGameObject.transform.localScale = mInitialScale * scaleIn;
    }

    //animation (abstract)
    public void setAnimation(ref string animNameIn)
    {
        if (mAnimtion != null)
        {
            mAnimtion.play(animNameIn, false);
        }
    }
}
