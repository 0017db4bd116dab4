using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Attribute window for one player, opened beside the player's inventory. Plus and minus edit
/// pending points only; Confirm moves them into the player's attributes, and closing the window
/// drops any that were not confirmed.
/// </summary>
public class cWindow_Attributes : cWindow
{
	private TextMeshProUGUI mText_Title;
	private TextMeshProUGUI mText_Level;
	private TextMeshProUGUI mText_PointsToSpend;
	private cGUIButton mButton_Close;
	private cGUIButton mButton_Confirm;

	/// <summary>
	/// One row per attribute, in cGameSettings.ATTRIBUTE_ORDER. Each row's mIndexInArray is the
	/// attribute index, which the smart box reads to describe it.
	/// </summary>
	[System.NonSerialized]
	public cWindow_Attributes_Sub[] mAttributeData;

	void Awake()
	{
		mOriginalLocalScale = transform.localScale;
		mWindowType = cWindow.WINDOWTYPE_NONCRITICAL;
	}
	void Start()
	{
		gameObject.SetActive(false);
	}
	public override void fullyInit()
	{
		Transform l_TempTransform;
		if (mHasFullyInit == true)
		{
			return;
		}
		mHasFullyInit = true;

		mPositionAnchorX = 0;
		mPositionAnchorY = 0.5f;
		windowPosition_Set();

		backdrop_Create(transform.Find("backdrop"));
		mButton_Close = button_CreateFromUIImageTransform(transform.Find("buttonClose"), null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_BACK);
		mButton_Confirm = button_CreateFromUIImageTransform(transform.Find("buttonConfirm"), null, BUTTONTYPE_EXTERNAL, cWindow.AUDIOTYPE_CONFIRM);

		l_TempTransform = transform.Find("imgNamebar/text");
		if (l_TempTransform)
		{
			mText_Title = l_TempTransform.GetComponent<TextMeshProUGUI>();
		}
		l_TempTransform = transform.Find("textLevel");
		if (l_TempTransform)
		{
			mText_Level = l_TempTransform.GetComponent<TextMeshProUGUI>();
		}
		l_TempTransform = transform.Find("textPointsToSpend");
		if (l_TempTransform)
		{
			mText_PointsToSpend = l_TempTransform.GetComponent<TextMeshProUGUI>();
		}

		// The container must hold one child per attribute, each with label (and label/text),
		// minus, plus (with an Animator) and value. Otherwise Find or GetChild fails here.
		mAttributeData = new cWindow_Attributes_Sub[cGameSettings.ATTRIBUTE_MAX];
		Transform l_ContainerTransform = transform.Find("attributeContainer");
		for (int i = 0; i < mAttributeData.Length; i++)
		{
			l_TempTransform = l_ContainerTransform.GetChild(i);
			cWindow_Attributes_Sub l_Attribute = new cWindow_Attributes_Sub(cGameSettings.ATTRIBUTE_ORDER[i]);
			mAttributeData[i] = l_Attribute;

			l_Attribute.mButton_Label = button_CreateFromUIImageTransform(l_TempTransform.Find("label"), null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_NONE);
			l_Attribute.mButton_Minus = button_CreateFromUIImageTransform(l_TempTransform.Find("minus"), null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_NORMALCLICK);
			l_Attribute.mButton_Plus = button_CreateFromUIImageTransform(l_TempTransform.Find("plus"), null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_NORMALCLICK);
			l_Attribute.mText_Label = l_TempTransform.Find("label/text").GetComponent<TextMeshProUGUI>();
			l_Attribute.mText_Value = l_TempTransform.Find("value").GetComponent<TextMeshProUGUI>();
			l_Attribute.mUnityAnimationHelper_Plus = new cUnityAnimationHelper(l_Attribute.mButton_Plus.mGameObject.GetComponent<Animator>());

			l_Attribute.mText_Label.text = cLanguage.ATTRIBUTE_NAME_LONG_COL[l_Attribute.mIndexInArray];
		}
		// The value colour as laid out is the one an unedited value goes back to.
		cWindow_Attributes_Sub.mColor_Original = mAttributeData[0].mText_Value.color;

		setTitle(cLanguage.PLAYERMENU_TITLES_ATTRIBUTES);

		buttons_RecalcAllPixelSizes();
		joypad_SetupMapping();
	}
	public void setTitle(string s)
	{
		if (mText_Title)
		{
			mText_Title.text = s;
		}
	}

	#region onActivated(), onDeactivated()
	public override void onActivated()
	{
		// Every opening starts a fresh edit.
		if (mLinkedPlayer != null && mLinkedPlayer.mCurrentlyControllingEntity != null && mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData != null)
		{
			mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData.attribute_ResetCurrentlyEditingPoints();
		}
		syncToPlayer();
		windowPosition_SetAutoMove_FromOffscreenToOnScreen();
	}
	public override void onDeactivated()
	{
		if (mLinkedPlayer != null)
		{
			// Points still pending are given back to the budget, not spent.
			if (mLinkedPlayer.mCurrentlyControllingEntity != null && mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData != null)
			{
				mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData.attribute_ResetCurrentlyEditingPoints();
			}
			if (mLinkedPlayer.mPlayerWindow != null)
			{
				mLinkedPlayer.mPlayerWindow.closeNotify(this);
			}
		}
	}
	#endregion

	#region JOYPAD
	public override cGUIButton joypad_GetDefaultButtonFromJoypadComeIntoScope(bool isFromADifferentWindow = false, bool forceFromJoypadReEnterGame = false)
	{
		return mAttributeData[0].mButton_Plus;
	}
	/// <summary>
	/// Rows are walked up and down by their plus and minus buttons; left and right swap between a
	/// row's minus and plus. Confirm and Close sit below the last row.
	/// </summary>
	private void joypad_SetupMapping()
	{
		joypad_CreateExtension(cJoypadExtension_Window.NAVIGATIONTYPE_PREBAKED);

		cWindow[] navToRight = mLinkedPlayer.mPlayerWindow.mWindowArray_PossibleGUINavToRight;
		int last = mAttributeData.Length - 1;
		for (int i = 0; i < mAttributeData.Length; i++)
		{
			mAttributeData[i].mButton_Plus.joypad_CreateExtension(0.8f, 0.6f)
				.setU(i == 0 ? mButton_Close : mAttributeData[i - 1].mButton_Plus)
				.setD(i == last ? mButton_Confirm : mAttributeData[i + 1].mButton_Plus)
				.setL(mAttributeData[i].mButton_Minus)
				.setR(navToRight);
			mAttributeData[i].mButton_Minus.joypad_CreateExtension(0.8f, 0.6f)
				.setU(i == 0 ? mButton_Close : mAttributeData[i - 1].mButton_Minus)
				.setD(i == last ? mButton_Confirm : mAttributeData[i + 1].mButton_Minus)
				.setR(mAttributeData[i].mButton_Plus);
		}
		mButton_Confirm.joypad_CreateExtension(0.8f, 0.6f).setU(mAttributeData[last].mButton_Plus).setD(mButton_Close).setR(navToRight);
		mButton_Close.joypad_CreateExtension(0.8f, 0.6f).setU(mButton_Confirm).setD(mAttributeData[0].mButton_Plus).setR(navToRight);
	}
	#endregion

	public void syncToPlayer()
	{
		// sync only runs when the window is active and has a player.
		if (mIsActive == false)
		{
			return;
		}
		if (mLinkedPlayer == null || mLinkedPlayer.mCurrentlyControllingEntity == null)
		{
			return;
		}
		if (mLinkedPlayer.mPlayerWindow != null && mLinkedPlayer.mPlayerWindow.mWindow_SmartBoxMain != null)
		{
			mLinkedPlayer.mPlayerWindow.mWindow_SmartBoxMain.setSomethingChanged_ForceSyncSmartBoxes_();
		}
		fullyInit();

		cPlayerData l_PlayerData = mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData;
		l_PlayerData.attribute_RecalcPointsLeft();

		bool l_HasSpentPoints = false;
		for (int i = 0; i < l_PlayerData.mAttribute_CurrentlyEditing_PendingConfirm.Length; i++)
		{
			if (l_PlayerData.mAttribute_CurrentlyEditing_PendingConfirm[i] > 0)
			{
				l_HasSpentPoints = true;
			}
		}
		bool l_CanSpendAnyMore = l_PlayerData.mAttribute_PointsToSpend > 0;

		if (mText_Level)
		{
			mText_Level.text = cLanguage.GUI_ATTRIBUTES_LEVEL + l_PlayerData.mLevel;
		}
		if (mText_PointsToSpend)
		{
			mText_PointsToSpend.text = cLanguage.GUI_ATTRIBUTES_POINTSTOSPEND + l_PlayerData.mAttribute_PointsToSpend;
		}

		for (int i = 0; i < mAttributeData.Length; i++)
		{
			int attributeIndex = mAttributeData[i].mIndexInArray;
			int pending = l_PlayerData.mAttribute_CurrentlyEditing_PendingConfirm[attributeIndex];
			mAttributeData[i].setValue(l_PlayerData.mAttribute_Total[attributeIndex] + pending, pending > 0, l_CanSpendAnyMore, l_HasSpentPoints);
		}

		// Confirm only has something to do while points are pending.
		mButton_Confirm.setClickEnabled(l_HasSpentPoints, l_HasSpentPoints ? Color.white : cColor.mColor_ButtonGreyedOut);
	}

	/// <summary>
	/// Any of a row's buttons (label, minus or plus) gives that row.
	/// </summary>
	public cWindow_Attributes_Sub getAttributeSubItem_FromGUIButton(cGUIButton b)
	{
		if (mAttributeData == null)
		{
			return null;
		}
		for (int i = 0; i < mAttributeData.Length; i++)
		{
			if (mAttributeData[i].mButton_Label == b || mAttributeData[i].mButton_Minus == b || mAttributeData[i].mButton_Plus == b)
			{
				return mAttributeData[i];
			}
		}
		return null;
	}

	#region CLICK
	public override bool button_HandleClick(cGUIButton bIn, cClickInfo clickInfoIn)
	{
		if (bIn == mButton_Close)
		{
			setActive(false, true);
			sfx_PlayGenericBack();
			return true;
		}
		if (bIn == mButton_Confirm)
		{
			cGameChanger.attributes_ConfirmCurrentlyEditingSpend(mLinkedPlayer);
			syncToPlayer();
			return true;
		}
		for (int i = 0; i < mAttributeData.Length; i++)
		{
			if (mAttributeData[i].mButton_Minus == bIn)
			{
				cGameChanger.attributes_ModifyCurrentlyEditing(mLinkedPlayer, mAttributeData[i].mIndexInArray, -1);
				syncToPlayer();
				return true;
			}
			if (mAttributeData[i].mButton_Plus == bIn)
			{
				cGameChanger.attributes_ModifyCurrentlyEditing(mLinkedPlayer, mAttributeData[i].mIndexInArray, 1);
				syncToPlayer();
				return true;
			}
			if (mAttributeData[i].mButton_Label == bIn)
			{
				// The label only takes the click, so a touch shows its smart box.
				return true;
			}
		}
		return false;
	}
	public override void button_HandleCancelOrBackRequest(cClickInfo clickInfoIn)
	{
		setActive(false, true);
		sfx_PlayGenericBack();
	}
	public override void button_HandleNewHoverFromJoypad(cGUIButton bIn, Vector2 positionIn)
	{
	}
	#endregion
}
