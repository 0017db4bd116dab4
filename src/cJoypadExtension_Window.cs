/*
 * Stores a window's joypad navigation mode, which each button extension reads to choose between
 * stored targets and nearest-button search.
 */
using UnityEngine;
using UnityEngine.UI;

public class cJoypadExtension_Window {
	public cWindow mParentWindow;
	
	public const int NAVIGATIONTYPE_PREBAKED = 0;
	public const int NAVIGATIONTYPE_CALCULATENEAREST = 1;
	
	public int mNavigationType;
	
	public cJoypadExtension_Window(cWindow parentWindowIn, int navigationType = NAVIGATIONTYPE_PREBAKED) {
		mParentWindow = parentWindowIn;
		mNavigationType = navigationType;
	}
}
