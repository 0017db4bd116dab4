/*
 * Holds the text fields, fader references and page buttons for one literature layout, such as a
 * wooden sign or a book. The parent window calls fullyInit, which builds the two page buttons
 * through that window and looks up a fader on each text object. The faders are filled only at
 * runtime and stay null when the text object or its fader is missing.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
public class cWindow_Literature_Context : MonoBehaviour
{
	public TextMeshProUGUI  mText_Title ;
	public TextMeshProUGUI  mText_Main;
	[NonSerialized]
	public cGUIModule_CanvasGroupFader mCanvasFader_Main; //values are faded up and down upon changing
	public TextMeshProUGUI  mText_Other;
	[NonSerialized]
	public cGUIModule_CanvasGroupFader mCanvasFader_Other; //values are faded up and down upon changing

	public Transform        mCloseButtonPosition;
	public Transform        buttonTransform_PagePrev;
	public Transform        buttonTransform_PageNext;

	public cGUIButton mButton_PagePrev;
	public cGUIButton mButton_PageNext;

	public void fullyInit(cWindow parentWindow)
    {
		this.mButton_PagePrev = parentWindow.button_CreateFromUIImageTransform(this.buttonTransform_PagePrev);
		this.mButton_PageNext = parentWindow.button_CreateFromUIImageTransform(this.buttonTransform_PageNext);

		mCanvasFader_Main = mText_Main != null ? mText_Main.transform.GetComponent<cGUIModule_CanvasGroupFader>() : null;
		mCanvasFader_Other = mText_Other != null ? mText_Other.transform.GetComponent<cGUIModule_CanvasGroupFader>() : null;
	}
}
