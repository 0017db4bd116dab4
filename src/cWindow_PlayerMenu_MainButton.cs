/*
 * Wraps one player-menu button and its label with visibility and a greyed-out state. setActive
 * records both flags, shows or hides the button and, when shown, either disables clicks with a
 * dimmed tint and 0.4 text alpha or restores full white and 0.9 alpha.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class cWindow_PlayerMenu_MainButton
{
	public static Color mColor_White = Color.white;
	/// <summary>
	/// White scaled to 45 percent with 66 percent alpha, i.e. (0.45, 0.45, 0.45, 0.66).
	/// </summary>
	public static Color mColor_GreyedOut = new Color(Color.white.r * 0.45f, Color.white.g * 0.45f, Color.white.b * 0.45f, Color.white.a * 0.66f);

	public TextMeshProUGUI mText;
	public cGUIButton mButton;
	public int mIndexInArray;
	public int mCurrentRelatedContext;

	public bool mActive; public bool mGreyedOut;
	public void setActive(bool valIn, bool greyedOut =false)
	{
		// The flags are stored even when mButton is null, and a hidden button keeps its last
		// colour and click state.
		mActive = valIn;
		mGreyedOut = greyedOut;

		if (mButton != null)
		{
			mButton.setActive(valIn);

			if (valIn)
			{
				if (greyedOut)
				{
					mButton.mClickEnabled = false;
					mButton.mImage.color = mColor_GreyedOut;
					if (mText != null)
					{
						mText.alpha = 0.4f;
					}
				}
				else
				{
					mButton.mClickEnabled = true;
					mButton.mImage.color = mColor_White;
					if (mText != null)
					{
						mText.alpha = 0.9f;
					}
				}
			}
		}
	}

	public cWindow_PlayerMenu_MainButton(int indexIn)
	{
		mIndexInArray = indexIn;
	}
}
