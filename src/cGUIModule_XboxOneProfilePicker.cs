/*
 * Shows or hides a profile-name panel, either at once by toggling the GameObject or by fading a
 * canvas group. Fading out leaves the GameObject active; only the immediate path deactivates it.
 */
using System;
using UnityEngine;
using TMPro;

public class cGUIModule_XboxOneProfilePicker : MonoBehaviour
{
	public cGUIModule_CanvasGroupFader mCanvasFader;
	public TextMeshProUGUI mText;

	[NonSerialized]
	public bool mIsActive = false; 

	public void setActive( bool valIn, bool immediately )
	{
		mIsActive = valIn; 

		if ( immediately )
		{
			gameObject.SetActive( valIn ); 
			return; 
		}

		
		if ( valIn )
		{
			// The object is activated before the fade-in target is set, so the fade starts from a
			// visible object.
			gameObject.SetActive( valIn );

			mCanvasFader.setTarget( 1.0f, 1.0f ); 
		}
		else
		{
			mCanvasFader.setTarget( 0.0f, 1.0f ); 
		}
		
	}
	public void sync( string nameIn )
	{
		mText.text = nameIn; 
	}
}
