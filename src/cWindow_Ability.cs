/*
 * Shows ability data as a paged grid of rows and items, built once from the children of
 * "container" the first time fullyInit runs. sync asks DBAbility which category page matches the
 * page system's current page, then fills items in order and hides any rows or items the page does
 * not use. Clicks go through button_HandleClick: shoulder buttons turn pages, close hides the
 * window, and item buttons go to button_ProcessItem, which unlocks, uses or drags the ability.
 * Joypad links are wired once in joypad_SetupMapping, after the grid exists.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using TMPro;

public class cWindow_Ability : cWindow
{

	public const int CONTEXT_ABILITIES = 0;
	public const int CONTEXT_SPELLS = 1;

	/// <summary>
	/// Owns the paging state and the previous and next page buttons; its current page index decides
	/// which category page sync shows.
	/// </summary>
	cGUIPageSystem mPageSystem = new cGUIPageSystem();

	private TextMeshProUGUI mText_Title;
	private TextMeshProUGUI mText_CoinsAvailable;
	private cGUIButton mButton_Close;
	[NonSerialized] public int mContext;
	/// <summary>
	/// Filled in fullyInit with one row per child of "container", in child order; the joypad
	/// default and close button both point at row 0, item 0.
	/// </summary>
	public cWindow_Ability_Sub_Row[] mAbilityRowArray;
	public cGUIModule_CanvasGroupFader mCanvasFaderOnPageTurn;
	public Image mKeySprite_PageL, mKeySprite_PageR;



	void Awake()
	{
		mOriginalLocalScale = this.transform.localScale;
		mWindowType = cWindow.WINDOWTYPE_NONCRITICAL;
	}



	void Start()
	{
		this.gameObject.SetActive(false);
	}


	public override void fullyInit()
	{
		// sync and sync_CooldownsOnly call this on every pass, so the guard keeps rows and buttons
		// from being rebuilt.
		if (mHasFullyInit == true)
		{
			return;
		}

		mHasFullyInit = true;
		mPositionAnchorX = 0f;
		mPositionAnchorY = 0.5f;
		windowPosition_Set();

		backdrop_Create((RectTransform)this.transform.Find("backdrop"));
		mButton_Close = button_CreateFromUIImageTransform(this.transform.Find("buttonClose"), null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_BACK);

		mPageSystem.initFromWindowFullyInit(this, mCanvasFaderOnPageTurn, null, this.sync);
		mPageSystem.setKeySprites(mKeySprite_PageL, mKeySprite_PageR);

		Transform t = this.transform.Find("imgNamebar/text");
		if (t != null)
		{
			mText_Title = t.GetComponent<TextMeshProUGUI>();
		}

		t = this.transform.Find("coinsAvailable/text");
		if (t != null)
		{
			mText_CoinsAvailable = t.GetComponent<TextMeshProUGUI>();
		}

		cWindow_Ability_Sub_Row rowT = null;
		Transform container = this.transform.Find("container");
		// The row count comes from the scene hierarchy, not from ability data; sync hides any
		// surplus rows.
		mAbilityRowArray = new cWindow_Ability_Sub_Row[container.childCount];
		for (int count = 0; count < container.childCount; count++)
		{
			Transform child = container.GetChild(count);
			rowT = new cWindow_Ability_Sub_Row(child.gameObject, count);
			mAbilityRowArray[count] = rowT;

			for (int count2 = 0; count2 < rowT.mItems.Length; count2++)
			{
				Transform t2 = rowT.mItems[count2].mMainGameObject.transform;
				rowT.mItems[count2].mButton = button_CreateFromUIImageTransform(t2, null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_NORMALCLICK);

				t = t2.Find("icon");
				if (t != null)
				{
					rowT.mItems[count2].mAbilityIcon = t.GetComponent<Image>();
				}

				t = t2.Find("nextArrow");
				if (t != null)
				{
					rowT.mItems[count2].mNextImage = t.GetComponent<Image>();
				}

				t = t2.Find("lock");
				if (t != null)
				{
					rowT.mItems[count2].mLockedImage_Locked = t.GetComponent<Image>();
				}

				t = t2.Find("pointsNeeded");
				if (t != null)
				{
					rowT.mItems[count2].mText_AbilityPointsNeeded = t.GetComponent<TextMeshProUGUI>();
				}

				t = t2.Find("cooldown");
				if (t != null)
				{
					rowT.mItems[count2].mCooldown = t.GetComponent<cGUIItemCooldown>();
				}

				Animator anim = t2.GetComponent<Animator>();
				if (anim != null)
				{
					rowT.mItems[count2].mUnityAnimationHelper = new cUnityAnimationHelper(anim);
				}
			}
		}

		setTitle("Abilities");

		// Must follow row and page button creation, since the mapping links those buttons; it also
		// reads mLinkedPlayer.mPlayerWindow, so a linked player is needed by now.
		buttons_RecalcAllPixelSizes();
		joypad_SetupMapping();
	}



	public void setContextAndSetActive(int contextIn)
	{
		mContext = contextIn;
		setActive(true, true);
	}



	public void setTitle(String titleIn)
	{
		if (mText_Title == null)
		{
			return;
		}

		mText_Title.text = titleIn;
	}


	public cWindow_Ability_Sub_Item getAbilitySubItem_FromGUIButton(cGUIButton b)
	{
		if (mAbilityRowArray == null)
		{
			return null;
		}

		for (int count = 0; count < mAbilityRowArray.Length; count++)
		{
			for (int count2 = 0; count2 < mAbilityRowArray[count].mItems.Length; count2++)
			{
				if (mAbilityRowArray[count].mItems[count2].mButton == b)
				{
					return mAbilityRowArray[count].mItems[count2];
				}
			}
		}

		return null;
	}



	/// <summary>
	/// Fills the grid before sliding in from off screen, then reports the opening to the tutorial
	/// system.
	/// </summary>
	public override void onActivated()
	{
		sync();
		windowPosition_SetAutoMove_FromOffscreenToOnScreen();
		DBTutorialTQ.notify_Ability_OpenedAbilityMenu(mLinkedPlayer.mCurrentlyControllingEntity);
	}
	public override void onDeactivated()
	{
		if (mLinkedPlayer != null)
		{
			if (mLinkedPlayer.mPlayerWindow != null)
			{
				mLinkedPlayer.mPlayerWindow.closeNotify(this);
			}
		}
	}


	/// <summary>
	/// Focus starts on the first item of the first row, falling back to close when no rows were
	/// built.
	/// </summary>
	public override cGUIButton joypad_GetDefaultButtonFromJoypadComeIntoScope(bool isFromADifferentWindow = false, bool forceFromJoypadReEnterGame = false)
	{
		if (mAbilityRowArray != null)
		{ 
			if (mAbilityRowArray[0] != null)
			{
				if (mAbilityRowArray[0].mItems != null)
				{
					if (mAbilityRowArray[0].mItems[0] != null)
					{
						return mAbilityRowArray[0].mItems[0].mButton;
					}
				}
			}
		}

		return mButton_Close;
	}
	/// <summary>
	/// Each item's up, down, left and right targets are filled as ordered arrays: the same column
	/// first, then columns to its left, then page or close buttons.
	/// </summary>
	private void joypad_SetupMapping()
	{
		joypad_CreateExtension(cJoypadExtension_Window.NAVIGATIONTYPE_PREBAKED);

		int idArray;
		cGUIButton b;

		cWindow_Ability_Sub_Row rowT;

		for (int count = 0; count < mAbilityRowArray.Length; count++)
		{
			rowT = mAbilityRowArray[count];
			for (int count2 = 0; count2 < rowT.mItems.Length; count2++)
			{
				b = rowT.mItems[count2].mButton;
				b.joypad_CreateExtension();
				if (count == 0)
				{
					b.mExtension_Joypad.setU(mButton_Close);
				}
				else
				{
					// Holds the row above from this column back to column 0, then close: for
					// count2 = 2 the array has 4 entries, items 2, 1, 0 and close. Row 0 goes
					// straight to close instead.
					b.mExtension_Joypad.setU_ArraySize(count2 + 2);
					idArray = 0;
					for (int count3 = count2; count3 >= 0; count3--)
					{
						b.mExtension_Joypad.mButtonU[idArray] = mAbilityRowArray[count - 1].mItems[count3].mButton;
						idArray++;
					}
					b.mExtension_Joypad.mButtonU[idArray] = mButton_Close;
				}
				if (count >= mAbilityRowArray.Length - 1)
				{
					// Items with count2 <= Length / 2 lead down to previous-page, the rest to
					// next-page; with 5 items, columns 0 to 2 go to previous and 3 and 4 to next.
					b.mExtension_Joypad.setD(count2 <= rowT.mItems.Length / 2 ? mPageSystem.mButton_PagePrev : mPageSystem.mButton_PageNext, mButton_Close);
				}
				else
				{
					b.mExtension_Joypad.setD_ArraySize(count2 + 3);
					idArray = 0;
					for (int count3 = count2; count3 >= 0; count3--)
					{
						b.mExtension_Joypad.mButtonD[idArray] = mAbilityRowArray[count + 1].mItems[count3].mButton;
						idArray++;
					}
					b.mExtension_Joypad.mButtonD[idArray] = (count2 <= rowT.mItems.Length / 2 ? mPageSystem.mButton_PagePrev : mPageSystem.mButton_PageNext);
					idArray++;
					b.mExtension_Joypad.mButtonD[idArray] = mButton_Close;
				}
				if (count2 == 0)
				{
					// Column 0 lists the whole row from last item to first, so left from the first
					// item reaches the far end of the row; the item itself is the final entry.
					b.mExtension_Joypad.setL_ArraySize(rowT.mItems.Length);
					idArray = 0;
					for (int count3 = (rowT.mItems.Length - 1); count3 >= 0; count3--)
					{
						b.mExtension_Joypad.mButtonL[idArray] = rowT.mItems[count3].mButton;
						idArray++;
					}
				}
				else
				{
					b.mExtension_Joypad.setL(rowT.mItems[count2 - 1].mButton);
				}
				if (count2 >= rowT.mItems.Length - 1)
				{
					// The last item leads right out of this window to the player window's
					// neighbouring windows.
					b.mExtension_Joypad.setR(mLinkedPlayer.mPlayerWindow.mWindowArray_PossibleGUINavToRight);
				}
				else
				{
					// Holds every later item in the row, in order: 5 items at count2 = 1 give 3
					// entries (items 2, 3, 4). The window to the right stays as an extra target,
					// with buttons preferred.
					b.mExtension_Joypad.setR_ArraySize(rowT.mItems.Length - count2 - 1);
					idArray = 0;
					for (int count3 = (count2 + 1); count3 < rowT.mItems.Length; count3++)
					{
						b.mExtension_Joypad.mButtonR[idArray] = rowT.mItems[count3].mButton;
						idArray++;
					}
					
					b.mExtension_Joypad.mTravelToWindowR = mLinkedPlayer.mPlayerWindow.mWindowArray_PossibleGUINavToRight;
					b.mExtension_Joypad.mPrioritiseButtonsOverWindows = true;
				}
			}
		}

		// The last row's item count is used as the width for every row, so each row needs at least
		// item + 1 items when the page button lists are filled.
		int maxItemsPerRowPossible = mAbilityRowArray[mAbilityRowArray.Length - 1].mItems.Length;

		mPageSystem.mButton_PageNext.joypad_CreateExtension().setD(mButton_Close).setL(mPageSystem.mButton_PagePrev).setR(mLinkedPlayer.mPlayerWindow.mWindowArray_PossibleGUINavToRight);
		// Next-page goes up through the column at 80% of the width: with 5 items, item = (int)4.0
		// = 4, so the list has rows * 5 + 1 entries, last row first, columns 4 down to 0 in each
		// row, then close.
		int item = Mathf.Clamp(((int)(maxItemsPerRowPossible * 0.8f)), 0, maxItemsPerRowPossible - 1);
		mPageSystem.mButton_PageNext.mExtension_Joypad.setU_ArraySize((mAbilityRowArray.Length * (item + 1)) + 1);
		idArray = 0;
		for (int count = (mAbilityRowArray.Length - 1); count >= 0; count--)
		{
			for (int count2 = item; count2 >= 0; count2--)
			{
				mPageSystem.mButton_PageNext.mExtension_Joypad.mButtonU[idArray] = mAbilityRowArray[count].mItems[count2].mButton;
				idArray++;
			}
		}
		mPageSystem.mButton_PageNext.mExtension_Joypad.mButtonU[idArray] = mButton_Close;

		mPageSystem.mButton_PagePrev.joypad_CreateExtension().setD(mButton_Close).setL(mPageSystem.mButton_PageNext).setR(mPageSystem.mButton_PageNext);
		// Previous-page uses the 20% column instead: with 5 items, item = (int)1.0 = 1, giving
		// rows * 2 + 1 entries.
		item = Mathf.Clamp(((int)(maxItemsPerRowPossible * 0.2f)), 0, maxItemsPerRowPossible - 1);
		mPageSystem.mButton_PagePrev.mExtension_Joypad.setU_ArraySize((mAbilityRowArray.Length * (item + 1)) + 1);
		idArray = 0;
		for (int count = (mAbilityRowArray.Length - 1); count >= 0; count--)
		{
			for (int count2 = item; count2 >= 0; count2--)
			{
				mPageSystem.mButton_PagePrev.mExtension_Joypad.mButtonU[idArray] = mAbilityRowArray[count].mItems[count2].mButton;
				idArray++;
			}
		}
		mPageSystem.mButton_PagePrev.mExtension_Joypad.mButtonU[idArray] = mButton_Close;

		mButton_Close.joypad_CreateExtension().setU(mPageSystem.mButton_PagePrev).setD(mAbilityRowArray[0].mItems[0].mButton);
	}


	public void syncIfActiveAndHasContext(int contextIn)
	{
		if (mIsActive == true && mContext == contextIn)
		{
			sync();
		}
	}
	public void sync()
	{
		if (mIsActive == false)
		{
			return;
		}
		if (mLinkedPlayer == null)
		{
			return;
		}
		// The guards come before fullyInit, so rows are only built once a player is linked, which
		// joypad_SetupMapping needs.
		fullyInit();
		if (DBAbility.mCategoryData == null)
		{
			return;
		}

		if (mLinkedPlayer != null)
		{
			if (mLinkedPlayer.mPlayerWindow != null)
			{
				if (mLinkedPlayer.mPlayerWindow.mWindow_SmartBoxMain != null)
				{
					mLinkedPlayer.mPlayerWindow.mWindow_SmartBoxMain.setSomethingChanged_ForceSyncSmartBoxes_();
				}
			}
		}

		cAbilityCategory ab_Category = null;
		cAbilityCategoryPage ab_Category_Page = null;
		int totalPages = 0;
		// Maps the page system's flat page index to a category and one of its pages, and returns
		// the total page count the page system should allow.
		DBAbility.resolveAbilityCategoryFromPageIndex_AndGetMaxPagesToo(mPageSystem.getCurrentPage(), ref ab_Category, ref ab_Category_Page, ref totalPages);

		if (ab_Category_Page == null)
		{
			return;
		}
		mPageSystem.setMaxPages(totalPages);

		if (ab_Category.mTotalPages <= 1)
		{
			setTitle(ab_Category.mName);
		}
		else
		{
			// Categories with more than one page get a Roman numeral suffix of the page index plus
			// one, so page index 1 shows the category name followed by II.
			setTitle(ab_Category.mName + " " + cUtil.intToRomanNumberalString_UpTo10(ab_Category_Page.mPageIndex + 1));
		}
		cPlayerData lPlayerData = mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData;
		if (mText_CoinsAvailable)
		{
			mText_CoinsAvailable.text = "" + lPlayerData.mAbilityCoins_;
		}

		cAbilityData[] abilityDataArray = ab_Category_Page.mData;
		mPageSystem.setText();
		int i_AbilityData = 0;
		// One ability per item, in array order; a row ends early after an ability with no child
		// ability. With rows of 3 and data A, B, C where only A has a child, row 0 shows A and B
		// and hides its third item, row 1 shows C and hides the rest, and row 2 is hidden.
		for (int count = 0; count < mAbilityRowArray.Length; count++)
		{
			if (i_AbilityData >= abilityDataArray.Length)
			{
				mAbilityRowArray[count].setActive(false);
				continue;
			}

			mAbilityRowArray[count].setActive(true);
			bool continueToNextRow = false;
			for (int count2 = 0; count2 < mAbilityRowArray[count].mItems.Length; count2++)
			{
				if (i_AbilityData >= abilityDataArray.Length || continueToNextRow)
				{
					mAbilityRowArray[count].mItems[count2].setActive(false);
					continue;
				}

				mAbilityRowArray[count].mItems[count2].setActive(true);
				mAbilityRowArray[count].mItems[count2].setValue(lPlayerData, abilityDataArray[i_AbilityData]);
				if (abilityDataArray[i_AbilityData].mChildAbility == null)
				{
					continueToNextRow = true;
				}
				i_AbilityData++;
			}
		}
	}



	/// <summary>
	/// A lighter refresh than sync: it touches only rows and items the last sync left visible and
	/// linked to an ability, updating their cooldowns from the given player data.
	/// </summary>
	public void sync_CooldownsOnly(cPlayerData p)
	{
		if (mIsActive == false)
		{
			return;
		}
		if (mLinkedPlayer == null)
		{
			return;
		}
		fullyInit();
		if (DBAbility.mCategoryData == null)
		{
			return;
		}

		cWindow_Ability_Sub_Row rr;
		for (int count = 0; count < mAbilityRowArray.Length; count++)
		{
			rr = mAbilityRowArray[count];
			if (rr.mMainGameObject.activeSelf == false)
			{
				continue;
			}

			for (int count2 = 0; count2 < mAbilityRowArray[count].mItems.Length; count2++)
			{
				if (mAbilityRowArray[count].mItems[count2].mMainGameObject.activeSelf == false)
				{
					continue;
				}
				if (mAbilityRowArray[count].mItems[count2].mLinkedAbility == null)
				{
					continue;
				}

				mAbilityRowArray[count].mItems[count2].syncCooldown(p);
			}
		}
	}



	public void button_ProcessItem(cWindow_Ability_Sub_Item abilityItem, cGUIButton sourceButtonIn, cClickInfo clickInfoIn)
	{
		if (abilityItem == null)
		{
			return;
		}
		if (abilityItem.mLinkedAbility == null)
		{
			return;
		}
		if (clickInfoIn.mJoypad_Drag == true)
		{
			return;
		}

		// A locked ability is only sent for unlock from mouse or joypad input; touch input returns
		// without acting.
		if (abilityItem.mLinkedAbility.isLocked(mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData) == true)
		{
			if (clickInfoIn.mTouch == null)
			{
				cGameChanger.ability_RequestUnlock(mLinkedPlayer.mCurrentlyControllingEntity, abilityItem.mLinkedAbility);
			}
			return;
		}

		// Right-click or joypad submit uses the ability at once; left-click or touch starts a drag
		// instead. Other input does nothing.
		if (clickInfoIn.mMouse_RightClick == true ||
			clickInfoIn.mJoypad_Submit == true

			)
		{
			cGameChanger.ability_ProcessUse(abilityItem.mLinkedAbility, mLinkedPlayer.mCurrentlyControllingEntity, true);
			return;
		}
		else
		if (clickInfoIn.mMouse_LeftClick == true ||
			clickInfoIn.mTouch != null)
		{
			mLinkedPlayer.mDragAndDropManager.setDrag_FromAbility(clickInfoIn, abilityItem.mLinkedAbility);
			return;
		}
	}





	public override bool button_HandleClick(cGUIButton bIn, cClickInfo clickInfoIn)
	{
		// L1 and R1 turn the page whatever button is focused; the joypad then looks for a new
		// button if the new page hid the focused one.
		if (clickInfoIn.mJoypad != null)
		{
			if (clickInfoIn.mJoypad_L1 == true)
			{
				mPageSystem.page_Change(-1, true);
				clickInfoIn.mJoypad.guiNav_LookForNewOnSameWindow_IfCurrentButtonIsNoLongerActive();
				return true;
			}
			else
			if (clickInfoIn.mJoypad_R1 == true)
			{
				mPageSystem.page_Change(1, true);
				clickInfoIn.mJoypad.guiNav_LookForNewOnSameWindow_IfCurrentButtonIsNoLongerActive();
				return true;
			}
		}

		if (bIn == mButton_Close)
		{
			//Click closed
			setActive(false, true);
			sfx_PlayGenericBack();
			return true;
		}

		// Page buttons are checked before item buttons; a button that matches nothing returns
		// false.
		if (mPageSystem.button_HandleClick(bIn) == true)
		{
			return true;
		}
		
		if (mAbilityRowArray != null)
		{
			for (int count = 0; count < mAbilityRowArray.Length; count++)
			{
				for (int count2 = 0; count2 < mAbilityRowArray[count].mItems.Length; count2++)
				{
					if (mAbilityRowArray[count].mItems[count2].mButton == bIn)
					{
						button_ProcessItem(mAbilityRowArray[count].mItems[count2], bIn, clickInfoIn);
						return true;
					}
				}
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
}
