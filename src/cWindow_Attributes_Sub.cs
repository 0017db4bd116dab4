/*
 * Holds the widgets of one attribute row and restyles them from its value: an edited value turns
 * green and enables minus, and plus is enabled only while points can be spent.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class cWindow_Attributes_Sub
{
	public static Color mColor_Original;

	public int mIndexInArray;
	public cGUIButton mButton_Label;
	public cGUIButton mButton_Minus;
	public cGUIButton mButton_Plus;
	public TextMeshProUGUI mText_Label;
	public TextMeshProUGUI mText_Value;
	public cUnityAnimationHelper mUnityAnimationHelper_Plus;
	

	public cWindow_Attributes_Sub(int indexIn)
	{
		mIndexInArray = indexIn;
	}
	/// <summary>
	/// Plus plays its attention animation only while points can be spent and none have been spent
	/// yet; mColor_Original must be set before the first call.
	/// </summary>
	public void setValue(int valueIn, bool hasBeenEdited, bool canSpendAnyMore, bool hasSpentPointsInGeneral)
	{
		mText_Value.text = "" + valueIn;
		if (hasBeenEdited == true)
		{
			mText_Value.color = cTextCol.mUnityColor_Text_Green;
			mButton_Minus.mImage.color = Color.white;
			mButton_Minus.mClickEnabled = true;
		}
		else
		{
			mText_Value.color = mColor_Original;
			mButton_Minus.mImage.color = cColor.mColor_ButtonGreyedOut;
			mButton_Minus.mClickEnabled = false;
		}
		if (canSpendAnyMore == true && hasSpentPointsInGeneral == false)
		{
			mUnityAnimationHelper_Plus.play("attributes_plusButton_Attention");
		}
		else
		{
			mUnityAnimationHelper_Plus.play("attributes_plusButton_Idle");
		}
		mButton_Plus.mImage.color = (canSpendAnyMore == true ? Color.white : cColor.mColor_ButtonGreyedOut);
		mButton_Plus.mClickEnabled = canSpendAnyMore;
	}
}
