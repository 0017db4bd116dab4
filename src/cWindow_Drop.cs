/*
 * Holds one button, taken from the child named "arrow", and wires it for joypad navigation toward
 * the player window's neighbouring windows; clicks are not consumed here.
 */
using UnityEngine;

public class cWindow_Drop : cWindow
{
	private void Awake()
	{
		this.mOriginalLocalScale = base.transform.localScale;
		this.mWindowType = cWindow.WINDOWTYPE_NONCRITICAL;
	}

	private void Start()
	{
		base.gameObject.SetActive(false);
	}

	public override void fullyInit()
	{
		if (this.mHasFullyInit)
		{
			return;
		}
		this.mHasFullyInit = true;
		this.mPositionAnchorX = 0.5f;
		this.mPositionAnchorY = 0.5f;
		this.windowPosition_Set();
		Transform arrowTransform = base.transform.Find("arrow");
		// The "arrow" child is used without a check, so it must exist under this window.
		this.mButtonDrop = new cGUIButton(this, arrowTransform.gameObject, cWindow.AUDIOTYPE_NORMALCLICK);
		this.buttons_RecalcAllPixelSizes();
		this.joypad_SetupMapping();
	}

	public override void onActivated()
	{
		this.fullyInit();
	}

	public override void onDeactivated()
	{
	}

	public override cGUIButton joypad_GetDefaultButtonFromJoypadComeIntoScope(bool isFromADifferentWindow = false, bool forceFromJoypadReEnterGame = false)
	{
		return this.mButtonDrop;
	}

	private void joypad_SetupMapping()
	{
		this.joypad_CreateExtension(cJoypadExtension_Window.NAVIGATIONTYPE_PREBAKED);
		// Left and right lead to the player window's navigation arrays, so mLinkedPlayer must be
		// set before onActivated triggers fullyInit.
		this.mButtonDrop.joypad_CreateExtension(0.8f, 0.6f).setL(this.mLinkedPlayer.mPlayerWindow.mWindowArray_PossibleGUINavToLeft).setR(this.mLinkedPlayer.mPlayerWindow.mWindowArray_PossibleGUINavToRight);
	}

	public void sync()
	{
	}

	public override bool button_HandleClick(cGUIButton bIn, cClickInfo clickInfoIn)
	{
		return false;
	}

	private cGUIButton mButtonDrop;
}
