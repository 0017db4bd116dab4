/*
 * Manages the main-menu background. It sizes the background image and four edge gradients to the
 * screen once, then fades the background's alpha between a press-start value and another value. A
 * static instance registered in Awake backs the static fullyInit, setOnPressStart and
 * updateManual, and each of these does nothing when no instance exists. The class has no Update of
 * its own, so the fade advances only while updateManual is called each frame.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Spine;

public class cMainMenu_Background : MonoBehaviour
{
	public Image mImage_Background;
	public Image mImage_GradU;
	public Image mImage_GradD;
	public Image mImage_GradL;
	public Image mImage_GradR;
	
	private cPercChanger mPercChanger_BkgAlpha = new cPercChanger(1.0f, 1.0f, 0);

	private bool mHasBeenInit;
	public static cMainMenu_Background mInstance;



	private void Awake()
	{
		mInstance = this;
	}


	public static void fullyInit()
	{
		if (mInstance)
		{
			mInstance.fullyInit_Instance();
		}
	}
	private void fullyInit_Instance()
	{
		// Makes sure the screen-fill sizing runs only once.
		if (mHasBeenInit)
		{
			return;
		}
		mHasBeenInit = true;

		cUtil.image_SetScaleToFillScreen(mImage_Background, true, 1.05f);
		cUtil.image_SetScaleToFillScreen_MainMenu_SetAsW(mImage_GradU, true, 1.05f);
		cUtil.image_SetScaleToFillScreen_MainMenu_SetAsW(mImage_GradD, false, 1.05f);
		cUtil.image_SetScaleToFillScreen_MainMenu_SetAsH(mImage_GradL, true, 1.05f);
		cUtil.image_SetScaleToFillScreen_MainMenu_SetAsH(mImage_GradR, false, 1.05f);

		// Snaps the alpha to the press-start value, so the first frame shows it without a fade.
		mPercChanger_BkgAlpha.setCurrentAndTarget_AsSame(cGameSettings.MAINMENU_BKGIMAGE_ALPHA_PRESSSTART);
		if (mImage_Background != null)
		{
			mImage_Background.color = new Color(1.0f, 1.0f, 1.0f, mPercChanger_BkgAlpha.mCurrent);
		}
	}


	private void OnDestroy()
	{
		// Clears the static field only if it still points to this object.
		if (mInstance == this)
		{
			mInstance = null;
		}
	}


	public static void setOnPressStart(bool valIn)
	{
		if (mInstance)
		{
			mInstance.setOnPressStart_Instance(valIn);
		}
	}
	private void setOnPressStart_Instance(bool valIn)
	{
		// Only the target changes here; the alpha moves toward it as updateManual runs.
		mPercChanger_BkgAlpha.setTarget( valIn ? cGameSettings.MAINMENU_BKGIMAGE_ALPHA_PRESSSTART : cGameSettings.MAINMENU_BKGIMAGE_ALPHA_OTHERWISE ); 
	}


	public static void updateManual()
	{
		if (mInstance)
		{
			mInstance.updateManual_Instance();
		}
	}
	private void updateManual_Instance()
	{
		// The color is rewritten only when updateLinear returns true. The RGB stays white, and
		// only the alpha changes.
		if (mPercChanger_BkgAlpha.updateLinear(Time.deltaTime))
		{
			if (mImage_Background != null)
			{
				mImage_Background.color = new Color(1.0f, 1.0f, 1.0f, mPercChanger_BkgAlpha.mCurrent);
			}
		}
	}
}
