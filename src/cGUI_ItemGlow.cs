/*
 * Tints an item's glow image with a given color and, while active, ties its alpha to a shared
 * flicker color every frame. setActive with a color turns the glow on; with no color it
 * deactivates the object.
 */
using UnityEngine;

public class cGUI_ItemGlow : MonoBehaviour
{
	public cColor mColor = new cColor(1.0f, 1.0f, 1.0f, 0.0f);
	UnityEngine.UI.Image mImage;
	public bool mIsActive;
	bool mIsActive_HasBeenSetYet;


	private void Awake()
	{
		mImage = GetComponent<UnityEngine.UI.Image>();
		mImage.color = mColor.mColor; 
		// Awake calls setActive with no color. Because mIsActive_HasBeenSetYet is still false, the
		// early return is skipped and the glow starts hidden.
		setActive();
	}
	public void setActive( cColor colIn = null )
	{
		// After the first call, turning off a glow that is already inactive is skipped, which
		// avoids repeated SetActive(false) calls.
		if ( ( colIn == null ) && ( !mIsActive ) && mIsActive_HasBeenSetYet )
		{
			return;
		}
		mIsActive_HasBeenSetYet = true; 

		if (colIn != null)
		{
			mIsActive = true;
			gameObject.SetActive( true );
			// The RGB comes from the given color, and the alpha comes from the shared flicker
			// color.
			mColor.set(colIn.mColor.r, colIn.mColor.g, colIn.mColor.b, cColor.mFlickerColor_ItemGlow.mColor.a);
			
			if ( mImage )
			{
				mImage.color = mColor.mColor;
			}
		}
		else
		{
			mIsActive = false;

			gameObject.SetActive( false );
		}
	}


	private void Update()
	{
		if (mIsActive)
		{
			mColor.setA(cColor.mFlickerColor_ItemGlow.mColor.a);

			if ( mImage )
			{
				mImage.color = mColor.mColor;
			}
		}
	}
}
