/*
 * Describes a screen rectangle in relative terms (a size fraction, an aspect ratio, an anchor and
 * a position) and turns it into pixels for a given screen size. setToRect writes the result into a
 * cRect and reports a scale measured against mOriginalWindowSize. All fields are stored and
 * restored as one separated string.
 */
using UnityEngine;

public class cDynamicRect {
	
	public float	mSizeComparedToScreen;
	public float	mSizeAspectRatio;	//Ex: 2 = the find size will be twice as wide as it is high

	/// <summary>
	/// Divisor for the scale that setToRect reports; a value of 0 makes that scale infinite or NaN.
	/// </summary>
	public int      mOriginalWindowSize;

	public bool		mIsSizeCalculatedFromWidth;
	public float 	mPositionAnchorX;
	public float 	mPositionAnchorY;
	public float	mPositionOnScreenX;
	public float	mPositionOnScreenY;
	
	public string toString() {
		string stringToReturn = "";
		cUtil.subDataFloat(ref stringToReturn, mSizeComparedToScreen, 'ï');
		cUtil.subDataFloat(ref stringToReturn, mSizeAspectRatio, 'ï');
		cUtil.subData(ref stringToReturn, mIsSizeCalculatedFromWidth, 'ï');
		cUtil.subDataFloat(ref stringToReturn, mPositionAnchorX, 'ï');
		cUtil.subDataFloat(ref stringToReturn, mPositionAnchorY, 'ï');
		cUtil.subDataFloat(ref stringToReturn, mPositionOnScreenX, 'ï');
		cUtil.subDataFloat(ref stringToReturn, mPositionOnScreenY, 'ï');
		cUtil.subData(ref stringToReturn, mOriginalWindowSize, 'ï');
		return stringToReturn;
	}
	/// <summary>
	/// Must read the fields in exactly the order toString writes them, ending with
	/// mOriginalWindowSize.
	/// </summary>
	public void parseFromString(ref string stringIn) {
		mSizeComparedToScreen	= cUtil.parseSubFloat(ref stringIn, "ï");
		mSizeAspectRatio	    = cUtil.parseSubFloat(ref stringIn, "ï");
		mIsSizeCalculatedFromWidth = cUtil.parseSubBool(ref stringIn, "ï");
		mPositionAnchorX 		= cUtil.parseSubFloat(ref stringIn, "ï");
		mPositionAnchorY 		= cUtil.parseSubFloat(ref stringIn, "ï");
		mPositionOnScreenX 		= cUtil.parseSubFloat(ref stringIn, "ï");
		mPositionOnScreenY 		= cUtil.parseSubFloat(ref stringIn, "ï");
		mOriginalWindowSize     = cUtil.parseSubInt(ref stringIn, "ï");
	}

	//we need to set in pixels here
	public void setToRect(cRect rectIn, float screenWFloatIn, float screenHFloatIn, ref float sizeComparedToOriginalIn, int xOffsetIn=0, int yOffsetIn=0, bool addExtraPixelIfEdgeOfScreen=false) {
		float widthToSet = 0;
		float heightToSet = 0;
        // Example: width-based, with screen width 800, size 0.25, aspect 2 and original size 400,
        // this gives width 200, height 100 and scale 0.5.
        if (mIsSizeCalculatedFromWidth) {
			widthToSet = screenWFloatIn * mSizeComparedToScreen;
			heightToSet = widthToSet / mSizeAspectRatio;
			sizeComparedToOriginalIn = widthToSet / mOriginalWindowSize;
        } else {
			heightToSet = screenHFloatIn * mSizeComparedToScreen;
			widthToSet = heightToSet * mSizeAspectRatio;
			sizeComparedToOriginalIn = heightToSet / mOriginalWindowSize;
		}

		// The anchor is a fraction of the rect's own size subtracted from the screen point.
		// Position 1 with anchor 1 on an 800-wide screen and width 200 gives x 600, which puts the
		// right edge on the screen edge.
		float xFinal = (mPositionOnScreenX * screenWFloatIn) - (mPositionAnchorX * widthToSet);
		float yFinal = (mPositionOnScreenY * screenHFloatIn) - (mPositionAnchorY * heightToSet);
        if (addExtraPixelIfEdgeOfScreen) {
            if (mPositionAnchorX == 1f && mPositionOnScreenX == 1f) {
                xFinal += 1;
            }
            if (mPositionAnchorY == 1f && mPositionOnScreenY == 1f) {
                yFinal += 1;
            }
        }

		//Finally set the rect:
		rectIn.set((int)xFinal + xOffsetIn, (int)yFinal + yOffsetIn, (int)widthToSet, (int)heightToSet);
	}
}
