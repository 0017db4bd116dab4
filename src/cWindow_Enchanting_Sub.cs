/*
 * Binds one enchanting gem slot's button, canvas group and linked item, and setItem keeps the
 * stored item and the button display in step.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class cWindow_Enchanting_Sub
{
	public void setItem(cItem itemIn)
	{
		this.mLinkedItem = itemIn;
		this.mButtonInvSlot.setFromItem_Enchanting(itemIn);
	}

	public void setEnabled(bool valIn, bool resetItemIfFalse)
	{
		this.mEnabled = valIn;
		if (this.mCanvasGroup)
		{
			this.mCanvasGroup.alpha = (this.mEnabled ? 1f : 0.3f);
		}
		// resetItemIfFalse clears only the button's display; mLinkedItem keeps its item.
		if (!this.mEnabled && resetItemIfFalse)
		{
			this.mButtonInvSlot.setFromItem_Enchanting(null);
		}
	}

	public void setCompatible(bool valIn)
	{
		if (valIn)
		{
			this.mButtonInvSlot.setCooldown(0f, 1f, false);
			return;
		}
		// An incompatible gem is shown with a full cooldown overlay.
		this.mButtonInvSlot.setCooldown_AsFull_DontUpdate();
	}

	public int mIndexInArray;

	public cGUIButton_InvSlot mButtonInvSlot;

	public CanvasGroup mCanvasGroup;

	public cItem mLinkedItem;

	public bool mEnabled;
}
