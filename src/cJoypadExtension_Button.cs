/*
 * Works out which button should get joypad focus when a direction is pressed while one button is
 * focused. getNewButtonFromDir reads the parent window's navigation type and this object's
 * override flags, then either returns targets stored per direction by the chained setters or runs
 * a geometric search over the other buttons in the same window. The geometric search keeps buttons
 * inside an angle sector, picks the lowest weighted distance, and if nothing qualifies, moves the
 * origin one screen length and tries once more. Both paths use isButtonValid to skip inactive or
 * nav-disabled buttons, and buttons whose alpha target is zero or less.
 */
using UnityEngine;

/// <summary>
/// One instance belongs to one button and keeps a back reference to it, through which it reaches
/// the sibling buttons and the navigation type of that button's window.
/// </summary>
public class cJoypadExtension_Button {
	public cGUIButton mParentButton;
	
	public float mAnchorX;
	public float mAnchorY;
	
	/// <summary>
	/// Buttons tried in array order by getButton, where the first valid entry wins; entries may be
	/// null, for example from the two-button setters or the ArraySize setters, and are then
	/// skipped.
	/// </summary>
	public cGUIButton[] mButtonU;
	public cGUIButton[] mButtonD;
	public cGUIButton[] mButtonL;
	public cGUIButton[] mButtonR;
	
	/// <summary>
	/// Windows tried in array order; a window counts only if it is non-null, is not this button's
	/// own window, is active, has a joypad extension and returns a default button.
	/// </summary>
	public cWindow[] mTravelToWindowU;
	public cWindow[] mTravelToWindowD;
	public cWindow[] mTravelToWindowL;
	public cWindow[] mTravelToWindowR;
	
	/// <summary>
	/// Chooses which of the direction's two sources getButton tries first; the other is still tried
	/// as a fallback.
	/// </summary>
	public bool mPrioritiseButtonsOverWindows = false; //For U, D, L and R.
	
	/// <summary>
	/// Read on the destination's extension by isButtonValid, so false stops other buttons from
	/// moving onto this one but still lets navigation start from it.
	/// </summary>
	public bool mGUINavEnabled = true;
	/// <summary>
	/// When true, the nearest search is used for every direction whatever navigation type the
	/// window has.
	/// </summary>
	public bool mOverride_CalculateNearest = false;
	/// <summary>
	/// These four are consulted only when the window is prebaked, and each switches just its own
	/// direction to the nearest search.
	/// </summary>
	public bool mOverride_CalculateNearest_U = false;
	public bool mOverride_CalculateNearest_D = false;
	public bool mOverride_CalculateNearest_L = false;
	public bool mOverride_CalculateNearest_R = false;
	
	public cJoypadExtension_Button(cGUIButton parentButtonIn, float anchorX, float anchorY) {
		mAnchorX = anchorX;
		mAnchorY = anchorY;
		mParentButton = parentButtonIn;
	}
	
	/// <summary>
	/// Vertical input is checked before horizontal, so a diagonal such as xDir 1, yDir -1 is
	/// handled as the U direction. Zero input, or a navigation type that is neither constant while
	/// no override is set, returns null. The parent window must have a joypad extension, since it
	/// is read without a null check.
	/// </summary>
	public cGUIButton getNewButtonFromDir(float xDir, float yDir) {
		if (mOverride_CalculateNearest == false && mParentButton.mParentWindow.mExtension_Joypad.mNavigationType == cJoypadExtension_Window.NAVIGATIONTYPE_PREBAKED) {
			if (yDir < 0) {
				if (mOverride_CalculateNearest_U) {
					return this.getNewButtonFromDir_CalcNearest(xDir, yDir);
				} else {
					return getButton(mTravelToWindowU, mButtonU);
				}
			} else if (yDir > 0) {
				if (mOverride_CalculateNearest_D) {
					return this.getNewButtonFromDir_CalcNearest(xDir, yDir);
				} else {
					return getButton(mTravelToWindowD, mButtonD);
				}
			} else if (xDir < 0) {
				if (mOverride_CalculateNearest_L) {
					return this.getNewButtonFromDir_CalcNearest(xDir, yDir);
				} else {
					return getButton(mTravelToWindowL, mButtonL);
				}
			} else if (xDir > 0) {
				if (mOverride_CalculateNearest_R) {
					return this.getNewButtonFromDir_CalcNearest(xDir, yDir);
				} else {
					return getButton(mTravelToWindowR, mButtonR);
				}
			}
		} else if (mOverride_CalculateNearest || mParentButton.mParentWindow.mExtension_Joypad.mNavigationType == cJoypadExtension_Window.NAVIGATIONTYPE_CALCULATENEAREST) {
			return this.getNewButtonFromDir_CalcNearest(xDir, yDir);
		}
		
		return null;
	}
	
	/// <summary>
	/// Runs at most two searches. Example: pressing right with nothing to the right shifts the
	/// origin left by one screen width, so buttons near the left edge now fall inside the
	/// right-hand sector and the closest of them is chosen. If the second search also fails, null
	/// is returned.
	/// </summary>
	private cGUIButton getNewButtonFromDir_CalcNearest(float xDir, float yDir) {
		//Will miss a button if the other button isn't the nearest BUT is in a valid direction to nav to
		
		Vector2 vButtonOriginal = mParentButton.mGameObject.transform.position;
		
		cGUIButton vButton = this.getNewButtonFromDir_DotCheck(xDir, yDir, vButtonOriginal);
		
		if (vButton == null) {
			//Nothing was found in the requested direction
			//So move the origin past the opposite screen edge and search again, wrapping around
			//This won't affect other successful lookups since they won't wrap if they have a valid option
			
			getNewButtonFromDir_WrapOriginalPoint(xDir, yDir, ref vButtonOriginal);
			vButton = this.getNewButtonFromDir_DotCheck(xDir, yDir, vButtonOriginal);
		}
		
		return vButton;
	}
	
	/// <summary>
	/// Scans the parent window's button container from index 0 to mTotal, skipping this button and
	/// invalid ones. The angle uses the candidate's RectTransform position and the distance uses
	/// its GameObject transform position.
	/// </summary>
	private cGUIButton getNewButtonFromDir_DotCheck(float xDir, float yDir, Vector2 originalPosition) {
		cGUIButton vButtonFound = null;
		float distanceFound = 0;
		
		// The axis of the pressed direction gets weight 2.4 and the other axis 1; diagonal input
		// weights both axes with 2.4.
		float vYWeight = yDir == 0 ? 1 : 2.4f;
		float vXWeight = xDir == 0 ? 1 : 2.4f;
		
		for (int i = 0; i < mParentButton.mParentWindow.mContainer_Buttons.mTotal; i++) {
			cGUIButton vButton = mParentButton.mParentWindow.mContainer_Buttons.mData[i] as cGUIButton;
			
			if (vButton != mParentButton && this.isButtonValid(vButton)) {
				float vAngleWithButton = cUtil.angleBetweenTwoPoints(originalPosition, vButton.mRectTransform.position);
				
				if (this.getNewButtonFromDir_DotCheck_AngleCheck(xDir, yDir, vAngleWithButton)) {
					float vDistance = cUtil.distanceBetweenTwoPoints_NOSQUAREROOT_ADDWEIGHT(originalPosition, vButton.mGameObject.transform.position, vYWeight, vXWeight);
					
					// The strict comparison means that when two buttons have the same distance,
					// the one earlier in the container wins; the null test keeps the initial zero
					// distance from blocking the first match.
					if (vButtonFound == null || vDistance < distanceFound) {
						vButtonFound = vButton;
						distanceFound = vDistance;
					}
				}
			}
		}
		
		return vButtonFound;
	}
	
	/// <summary>
	/// Each sector spans 140 degrees. The sectors overlap: a button at 45 degrees passes for yDir
	/// below zero and also for xDir above zero. The checks only cover angles from -180 to 180, so a
	/// value outside that range matches no direction, and zero input on both axes matches nothing.
	/// </summary>
	private bool getNewButtonFromDir_DotCheck_AngleCheck(float xDir, float yDir, float angleDegrees) {
		if (yDir < 0) {
			return (angleDegrees >= 20 && angleDegrees <= 160);
		} else if (yDir > 0) {
			return (angleDegrees <= -20 && angleDegrees >= -160);
		} else if (xDir < 0) {
			return (angleDegrees >= 110 && angleDegrees <= 180) || (angleDegrees <= -110 && angleDegrees >= -180);
		} else if (xDir > 0) {
			return (angleDegrees >= 0 && angleDegrees <= 70) || (angleDegrees <= 0 && angleDegrees >= -70);
		} else {
			return false;
		}
	}
	
	/// <summary>
	/// The shift goes one full screen height or width away from the searched side, so the second
	/// angle check faces the far edge. The origin is passed by ref so that the caller's copy is
	/// moved.
	/// </summary>
	private void getNewButtonFromDir_WrapOriginalPoint(float xDir, float yDir, ref Vector2 vIn) {
		if (yDir < 0) {
			vIn.y -= cUtil.screen_GetH();
		} else if (yDir > 0) {
			vIn.y += cUtil.screen_GetH();
		} else if (xDir < 0) {
			vIn.x += cUtil.screen_GetW();
		} else if (xDir > 0) {
			vIn.x -= cUtil.screen_GetW();
		}
	}
	
	/// <summary>
	/// Stored targets only: a null result here is returned as is, with no fallback to the nearest
	/// search. A target window supplies its button through
	/// joypad_GetDefaultButtonFromJoypadComeIntoScope, called with true and false. Both loops keep
	/// array order and stop at the first success.
	/// </summary>
	private cGUIButton getButton(cWindow[] travelToWindowIn, cGUIButton[] containerIn) {
		if (mPrioritiseButtonsOverWindows) {
			if (containerIn != null) {
				foreach (cGUIButton b in containerIn) {
					if (this.isButtonValid(b)) {
						return b;
					}
				}
			}
			
			if (travelToWindowIn != null) {
				foreach (cWindow vWindow in travelToWindowIn) {
					if (vWindow != null && vWindow != mParentButton.mParentWindow && vWindow.mIsActive && vWindow.mExtension_Joypad != null) {
						cGUIButton vButton = vWindow.joypad_GetDefaultButtonFromJoypadComeIntoScope(true, false);
						
						if (vButton != null) {
							return vButton;
						}
					}
				}
			}
		} else {
			if (travelToWindowIn != null) {
				foreach (cWindow vWindow in travelToWindowIn) {
					if (vWindow != null && vWindow != mParentButton.mParentWindow && vWindow.mIsActive && vWindow.mExtension_Joypad != null) {
						cGUIButton vButton = vWindow.joypad_GetDefaultButtonFromJoypadComeIntoScope(true, false);
						
						if (vButton != null) {
							return vButton;
						}
					}
				}
			}
			
			if (containerIn != null) {
				foreach (cGUIButton b in containerIn) {
					if (this.isButtonValid(b)) {
						return b;
					}
				}
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// All four conditions must hold; the button's GameObject is read without a null check, so a
	/// button that is present in a list is expected to have one.
	/// </summary>
	private bool isButtonValid(cGUIButton bIn) {
		if (bIn == null) return false;
		if (!bIn.mGameObject.activeInHierarchy) return false;
		if (bIn.mExtension_Joypad == null || !bIn.mExtension_Joypad.mGUINavEnabled) return false;
		if (bIn.mPercChanger_AlphaChanger != null && bIn.mPercChanger_AlphaChanger.mTarget <= 0) return false;
		return true;
	}
	
	
	
	
	
	
	
	//------------------------------------------------
	//----------------- SETTER HELPERS ---------------
	//------------------------------------------------
	public cJoypadExtension_Button setButtons(cGUIButton U, cGUIButton D, cGUIButton L, cGUIButton R) {
		mButtonU = U != null ? new cGUIButton[]{U} : null;
		mButtonD = D != null ? new cGUIButton[]{D} : null;
		mButtonL = L != null ? new cGUIButton[]{L} : null;
		mButtonR = R != null ? new cGUIButton[]{R} : null;
		return this;
	}
	
	/// <summary>
	/// These setters only switch an override on; none of the shown setters switches one back off.
	/// </summary>
	public cJoypadExtension_Button setU_AsCalcNearest() { mOverride_CalculateNearest_U = true; return this; }
	public cJoypadExtension_Button setD_AsCalcNearest() { mOverride_CalculateNearest_D = true; return this; }
	public cJoypadExtension_Button setL_AsCalcNearest() { mOverride_CalculateNearest_L = true; return this; }
	public cJoypadExtension_Button setR_AsCalcNearest() { mOverride_CalculateNearest_R = true; return this; }
	
	public cJoypadExtension_Button setU(cGUIButton b) { mButtonU = b != null ? new cGUIButton[]{b} : null; return this; }
	public cJoypadExtension_Button setD(cGUIButton b) { mButtonD = b != null ? new cGUIButton[]{b} : null; return this; }
	public cJoypadExtension_Button setL(cGUIButton b) { mButtonL = b != null ? new cGUIButton[]{b} : null; return this; }
	public cJoypadExtension_Button setR(cGUIButton b) { mButtonR = b != null ? new cGUIButton[]{b} : null; return this; }
	
	/// <summary>
	/// Creates an array of nulls meant to be filled by index afterwards; entries left unfilled are
	/// skipped by getButton.
	/// </summary>
	public cJoypadExtension_Button setU_ArraySize(int sizeIn) { mButtonU = new cGUIButton[sizeIn]; return this; }
	public cJoypadExtension_Button setD_ArraySize(int sizeIn) { mButtonD = new cGUIButton[sizeIn]; return this; }
	public cJoypadExtension_Button setL_ArraySize(int sizeIn) { mButtonL = new cGUIButton[sizeIn]; return this; }
	public cJoypadExtension_Button setR_ArraySize(int sizeIn) { mButtonR = new cGUIButton[sizeIn]; return this; }
	
	/// <summary>
	/// Replaces both the window and the button array for the direction, so leaving b out clears any
	/// buttons set earlier.
	/// </summary>
	public cJoypadExtension_Button setU(cWindow w, cGUIButton b = null) { mTravelToWindowU = w != null ? new cWindow[]{w} : null; mButtonU = b != null ? new cGUIButton[]{b} : null; return this; }
	public cJoypadExtension_Button setD(cWindow w, cGUIButton b = null) { mTravelToWindowD = w != null ? new cWindow[]{w} : null; mButtonD = b != null ? new cGUIButton[]{b} : null; return this; }
	public cJoypadExtension_Button setL(cWindow w, cGUIButton b = null) { mTravelToWindowL = w != null ? new cWindow[]{w} : null; mButtonL = b != null ? new cGUIButton[]{b} : null; return this; }
	public cJoypadExtension_Button setR(cWindow w, cGUIButton b = null) { mTravelToWindowR = w != null ? new cWindow[]{w} : null; mButtonR = b != null ? new cGUIButton[]{b} : null; return this; }
	
	/// <summary>
	/// Changes only the window targets and leaves that direction's buttons as they were.
	/// </summary>
	public cJoypadExtension_Button setL(cWindow[] w) { mTravelToWindowL = w; return this; }
	public cJoypadExtension_Button setR(cWindow[] w) { mTravelToWindowR = w; return this; }
	
	public cJoypadExtension_Button setL(cWindow[] w, cGUIButton b = null) { mTravelToWindowL = w; mButtonL = b != null ? new cGUIButton[]{b} : null; return this; }
	public cJoypadExtension_Button setR(cWindow[] w, cGUIButton b = null) { mTravelToWindowR = w; mButtonR = b != null ? new cGUIButton[]{b} : null; return this; }
	/// <summary>
	/// The second button is stored even when it is null, but the array is built only if the first
	/// button is non-null.
	/// </summary>
	public cJoypadExtension_Button setL(cWindow[] w, cGUIButton b = null, cGUIButton b2 = null) { mTravelToWindowL = w; mButtonL = b != null ? new cGUIButton[]{b, b2} : null; return this; }
	public cJoypadExtension_Button setR(cWindow[] w, cGUIButton b = null, cGUIButton b2 = null) { mTravelToWindowR = w; mButtonR = b != null ? new cGUIButton[]{b, b2} : null; return this; }
	
	/// <summary>
	/// Both windows are stored as given, even if null; getButton skips null entries.
	/// </summary>
	public cJoypadExtension_Button setU(cWindow w, cWindow w2, cGUIButton b = null) { mTravelToWindowU = new cWindow[]{w, w2}; mButtonU = b != null ? new cGUIButton[]{b} : null; return this; }
	public cJoypadExtension_Button setD(cWindow w, cWindow w2, cGUIButton b = null) { mTravelToWindowD = new cWindow[]{w, w2}; mButtonD = b != null ? new cGUIButton[]{b} : null; return this; }
	public cJoypadExtension_Button setL(cWindow w, cWindow w2, cGUIButton b = null) { mTravelToWindowL = new cWindow[]{w, w2}; mButtonL = b != null ? new cGUIButton[]{b} : null; return this; }
	public cJoypadExtension_Button setR(cWindow w, cWindow w2, cGUIButton b = null) { mTravelToWindowR = new cWindow[]{w, w2}; mButtonR = b != null ? new cGUIButton[]{b} : null; return this; }
	
	public cJoypadExtension_Button setU(cWindow w, cWindow w2, cWindow w3, cGUIButton b = null) { mTravelToWindowU = new cWindow[]{w, w2, w3}; mButtonU = b != null ? new cGUIButton[]{b} : null; return this; }
	public cJoypadExtension_Button setD(cWindow w, cWindow w2, cWindow w3, cGUIButton b = null) { mTravelToWindowD = new cWindow[]{w, w2, w3}; mButtonD = b != null ? new cGUIButton[]{b} : null; return this; }
	public cJoypadExtension_Button setL(cWindow w, cWindow w2, cWindow w3, cGUIButton b = null) { mTravelToWindowL = new cWindow[]{w, w2, w3}; mButtonL = b != null ? new cGUIButton[]{b} : null; return this; }
	public cJoypadExtension_Button setR(cWindow w, cWindow w2, cWindow w3, cGUIButton b = null) { mTravelToWindowR = new cWindow[]{w, w2, w3}; mButtonR = b != null ? new cGUIButton[]{b} : null; return this; }
	
	public cJoypadExtension_Button setL(cWindow w, cWindow w2, cWindow w3, cWindow w4, cGUIButton b = null) { mTravelToWindowL = new cWindow[]{w, w2, w3, w4}; mButtonL = b != null ? new cGUIButton[]{b} : null; return this; }
	public cJoypadExtension_Button setR(cWindow w, cWindow w2, cWindow w3, cWindow w4, cGUIButton b = null) { mTravelToWindowR = new cWindow[]{w, w2, w3, w4}; mButtonR = b != null ? new cGUIButton[]{b} : null; return this; }
	
	/// <summary>
	/// The two-button array is always built, even if both buttons are null, while the window is
	/// wrapped only when non-null.
	/// </summary>
	public cJoypadExtension_Button setU(cWindow w, cGUIButton b, cGUIButton b2) { mTravelToWindowU = w != null ? new cWindow[]{w} : null; mButtonU = new cGUIButton[]{b, b2}; return this; }
	public cJoypadExtension_Button setD(cWindow w, cGUIButton b, cGUIButton b2) { mTravelToWindowD = w != null ? new cWindow[]{w} : null; mButtonD = new cGUIButton[]{b, b2}; return this; }
	public cJoypadExtension_Button setL(cWindow w, cGUIButton b, cGUIButton b2) { mTravelToWindowL = w != null ? new cWindow[]{w} : null; mButtonL = new cGUIButton[]{b, b2}; return this; }
	public cJoypadExtension_Button setR(cWindow w, cGUIButton b, cGUIButton b2) { mTravelToWindowR = w != null ? new cWindow[]{w} : null; mButtonR = new cGUIButton[]{b, b2}; return this; }
	
	public cJoypadExtension_Button setU(cGUIButton b, cGUIButton b2) { mButtonU = new cGUIButton[]{b, b2}; return this; }
	public cJoypadExtension_Button setD(cGUIButton b, cGUIButton b2) { mButtonD = new cGUIButton[]{b, b2}; return this; }
	public cJoypadExtension_Button setL(cGUIButton b, cGUIButton b2) { mButtonL = new cGUIButton[]{b, b2}; return this; }
	public cJoypadExtension_Button setR(cGUIButton b, cGUIButton b2) { mButtonR = new cGUIButton[]{b, b2}; return this; }
	
	public cJoypadExtension_Button setU(cGUIButton b, cGUIButton b2, cGUIButton b3) { mButtonU = new cGUIButton[]{b, b2, b3}; return this; }
	public cJoypadExtension_Button setD(cGUIButton b, cGUIButton b2, cGUIButton b3) { mButtonD = new cGUIButton[]{b, b2, b3}; return this; }
	public cJoypadExtension_Button setL(cGUIButton b, cGUIButton b2, cGUIButton b3) { mButtonL = new cGUIButton[]{b, b2, b3}; return this; }
	public cJoypadExtension_Button setR(cGUIButton b, cGUIButton b2, cGUIButton b3) { mButtonR = new cGUIButton[]{b, b2, b3}; return this; }
	
	public cJoypadExtension_Button setU(cGUIButton b, cGUIButton b2, cGUIButton b3, cGUIButton b4) { mButtonU = new cGUIButton[]{b, b2, b3, b4}; return this; }
	public cJoypadExtension_Button setD(cGUIButton b, cGUIButton b2, cGUIButton b3, cGUIButton b4) { mButtonD = new cGUIButton[]{b, b2, b3, b4}; return this; }
	public cJoypadExtension_Button setL(cGUIButton b, cGUIButton b2, cGUIButton b3, cGUIButton b4) { mButtonL = new cGUIButton[]{b, b2, b3, b4}; return this; }
	public cJoypadExtension_Button setR(cGUIButton b, cGUIButton b2, cGUIButton b3, cGUIButton b4) { mButtonR = new cGUIButton[]{b, b2, b3, b4}; return this; }
	
	/// <summary>
	/// An array passed in directly is kept by reference, so later changes the caller makes to it
	/// affect navigation.
	/// </summary>
	public cJoypadExtension_Button setU(params cGUIButton[] b) { mButtonU = b; return this; }
	public cJoypadExtension_Button setD(params cGUIButton[] b) { mButtonD = b; return this; }
	public cJoypadExtension_Button setL(params cGUIButton[] b) { mButtonL = b; return this; }
	public cJoypadExtension_Button setR(params cGUIButton[] b) { mButtonR = b; return this; }
	
	/// <summary>
	/// Both arrays are replaced with the references passed, and a null b clears that direction's
	/// buttons.
	/// </summary>
	public cJoypadExtension_Button setU(cWindow[] w, cGUIButton[] b = null) { mTravelToWindowU = w; mButtonU = b; return this; }
	public cJoypadExtension_Button setD(cWindow[] w, cGUIButton[] b = null) { mTravelToWindowD = w; mButtonD = b; return this; }
	public cJoypadExtension_Button setL(cWindow[] w, cGUIButton[] b = null) { mTravelToWindowL = w; mButtonL = b; return this; }
	public cJoypadExtension_Button setR(cWindow[] w, cGUIButton[] b = null) { mTravelToWindowR = w; mButtonR = b; return this; }
}
