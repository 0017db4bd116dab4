/*
 * Shows one queued message entry at a time in a modal window. The supported kinds are OK, yes/no
 * (optionally with on-screen keyboard string input), wait (optional progress bar), item identify
 * and item enchant animations, and a console-specific notice. Callers fill a pooled
 * cWindow_Message_Entry through reqNew_*, and request dispatches on its mMessageType to a
 * request_* method. That method sets mType, the text, the image, the buttons and the widgets, then
 * calls requestComplete to position and activate the window and setJoypadGUINav to choose focus. A
 * Yes, OK or No click saves the pending action and calls closeCurrentAndGetNext, which shows the
 * next queued entry or hides the window, and only then runs the saved action. The static
 * mSpecificClassInstance lets static queries read the current type, and the game timer stays
 * paused while the window is active.
 */
using System;
using System.Runtime.CompilerServices;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class cWindow_Message : cWindow
{
	/// <summary>
	/// Type codes shared with cWindow_Message_Entry.mMessageType; request compares the entry's type
	/// against them, and mType keeps the code of the message on screen.
	/// </summary>
	private const int TYPE_YESNO = 1;

	private const int TYPE_OK = 2;

	private const int TYPE_WAIT = 3;

	private const int TYPE_SPECIAL_IDENTIFYITEM = 4;

	private const int TYPE_SPECIAL_ENCHANTITEM = 5;

	private const int TYPE_XBOXONESPECIAL = 6;

	/// <summary>
	/// Set by every request_* method; the static queries and button_HandleClick read it to tell
	/// which kind of message is showing.
	/// </summary>
	private int mType;

	public cGUIModule_OnScreenKeyboard mOnScreenKeyboardModule;

	public GameObject mXboxOneWidget;

	public cGUIProgressBar mProgressBarWAIT;

	public GameObject mProgressBarWAIT_ShadowAndExtras;

	/// <summary>
	/// Assigned in Awake and cleared in OnDestroy only while it still refers to this window; both
	/// static queries return false while it is null.
	/// </summary>
	public static cWindow_Message mSpecificClassInstance;

	public cGUIButton mButton_No;

	public cGUIButton mButton_Yes;

	private cGUIButton mButton_OK;

	private Image mImage_Context;

	private Text mText_Context;

	private TextMeshProUGUI mTMP_Title;

	private TextMeshProUGUI mTMP_Context;

	private TextMeshProUGUI mTMP_Context_TalkingAboutItem;

	private cGUIButton mButton_StringInput;

	/// <summary>
	/// One slot button per child of "buttonItemContainer", built in fullyInit; stays null when that
	/// child is absent, which setItemButtons, setJoypadGUINav and joypad_SetupMapping check before
	/// use.
	/// </summary>
	public cGUIButton_InvSlot[] mButton_InvSlot;

	/// <summary>
	/// Actions run after a Yes/OK or No click; each request_* overwrites both, which is why the
	/// click handlers copy them before closing the current entry.
	/// </summary>
	public cAction mAction_Yes;

	public cAction mAction_No;

	public GameObject mItemIdentify_GameObject;

	public cGUIProgressBar mItemIdentify_ProgressBar;

	public GameObject mItemEnchant_GameObject;

	public cGUIProgressBar mItemEnchant_ProgressBar;

	/// <summary>
	/// Entry now on screen: set by request, cleared by closeCurrentAndGetNext; the click handlers
	/// take the source entity and item from it, and updateManual2 reads its message type.
	/// </summary>
	public cWindow_Message_Entry mWindowMessageEntry_Current;

	/// <summary>
	/// True only between itemNotification_Begin and itemNotification_End, and only when the item
	/// buffer exists; itemNotification_Add ignores calls while it is false.
	/// </summary>
	private bool mItemReceivedNotification_Active;

	private int mItemReceivedNotification_Total;

	/// <summary>
	/// Created in fullyInit with one element per slot and grown five at a time by
	/// itemNotification_Add; its cItem objects are reused from one notification to the next.
	/// </summary>
	private cItem[] mItemReceivedNotification_Items;

	public DBAudioSFX_SO.enumMapObject m_SFX_OnItemGot;

	/// <summary>
	/// Description last shown by the OK, yes/no, wait, identify and enchant requests;
	/// request_SpecialXBOXONE leaves it unchanged. setActiveFalseIfCurrentTextIs compares against
	/// it.
	/// </summary>
	private string mCurrentText = "";

	private void Awake()
	{
		// Keeps the starting scale, registers this window as the static instance and marks it
		// critical before any request can run.
		mOriginalLocalScale = base.transform.localScale;
		mSpecificClassInstance = this;
		mWindowType = cWindow.WINDOWTYPE_CRITICAL;
	}

	private void Start()
	{
		// The window starts hidden and is only shown by a request_* call activating it.
		base.gameObject.SetActive(value: false);
	}

	/// <summary>
	/// Builds the window once, guarded by mHasFullyInit; each request_* calls it, so the first
	/// message shown does the setup. Children are located by fixed names, and a child that is
	/// missing leaves its field null for later null checks.
	/// </summary>
	public override void fullyInit()
	{
		if (mHasFullyInit)
		{
			return;
		}
		mHasFullyInit = true;
		mPositionAnchorX = 0.5f;
		mPositionAnchorY = 0.45f;
		windowPosition_Set();
		backdrop_Create(base.transform.Find("backdrop"));
		// buttonClose becomes the No button, buttonSubmit the Yes button and buttonOK the OK
		// button; later code treats them in that role.
		mButton_No = button_CreateFromUIImageTransform(base.transform.Find("buttonClose"), null, BUTTONTYPE_EXTERNAL, cWindow.AUDIOTYPE_BACK);
		mButton_Yes = button_CreateFromUIImageTransform(base.transform.Find("buttonSubmit"), null, BUTTONTYPE_EXTERNAL, cWindow.AUDIOTYPE_CONFIRM);
		mButton_OK = button_CreateFromUIImageTransform(base.transform.Find("buttonOK"), null, BUTTONTYPE_EXTERNAL, cWindow.AUDIOTYPE_CONFIRM);
		Transform child = base.transform.Find("imageContext");
		if (child != null)
		{
			mImage_Context = child.GetComponent<Image>();
		}
		child = base.transform.Find("stringInputField");
		if (child != null)
		{
			mButton_StringInput = button_CreateFromUIImageTransform(child, null, BUTTONTYPE_EXTERNAL, cWindow.AUDIOTYPE_NORMALCLICK);
		}
		child = base.transform.Find("imgNamebar/text");
		if (child != null)
		{
			mTMP_Title = child.GetComponent<TextMeshProUGUI>();
		}
		child = base.transform.Find("text_Normal");
		if (child != null)
		{
			mTMP_Context = child.GetComponent<TextMeshProUGUI>();
		}
		child = base.transform.Find("text_TalkingAboutItem");
		if (child != null)
		{
			mTMP_Context_TalkingAboutItem = child.GetComponent<TextMeshProUGUI>();
		}
		// The widget is always hidden here; on that platform its "profile" and "mainmenu" images
		// switch to the platform's triangle and cross button sprites.
		child = base.transform.Find("console_xbo");
		if (child != null)
		{
			mXboxOneWidget = child.gameObject;
			mXboxOneWidget.SetActive(value: false);
			if (cUtil.isXboxOne())
			{
				child = mXboxOneWidget.transform.Find("profile");
				if (child != null)
				{
					child.GetComponent<Image>().sprite = cPlatform.mSprite_Button_Triangle;
				}
				child = mXboxOneWidget.transform.Find("mainmenu");
				if (child != null)
				{
					child.GetComponent<Image>().sprite = cPlatform.mSprite_Button_Cross;
				}
			}
		}
		child = base.transform.Find("buttonItemContainer");
		if (child != null)
		{
			// The notification buffer starts at the slot count, so one page of items fits before
			// any resize.
			mButton_InvSlot = new cGUIButton_InvSlot[child.childCount];
			mItemReceivedNotification_Items = new cItem[child.childCount];
			for (int i = 0; i < mButton_InvSlot.Length; i++)
			{
				mButton_InvSlot[i] = button_CreateFromUIImageTransform_AsInvSlot(child.GetChild(i), null, cWindow.AUDIOTYPE_NORMALCLICK);
			}
		}
		// Whenever a keyboard module is assigned, stringInputField must exist, because
		// mButton_StringInput.mTMP is read here without a check.
		if (mOnScreenKeyboardModule != null)
		{
			mOnScreenKeyboardModule.fullyInit(this, mButton_StringInput.mTMP);
		}
		// Pixel sizes are recalculated and the joypad mapping is built only after every button
		// above exists, since the mapping links them together.
		buttons_RecalcAllPixelSizes();
		joypad_SetupMapping();
	}

	/// <summary>
	/// True only when the instance exists, is active and its type is wait or the console-specific
	/// type.
	/// </summary>
	public static bool isWaiting_OrWaitingForXBOXOneSpecial()
	{
		if (mSpecificClassInstance != null)
		{
			if (mSpecificClassInstance.mIsActive)
			{
				if (mSpecificClassInstance.mType != TYPE_WAIT)
				{
					return mSpecificClassInstance.mType == TYPE_XBOXONESPECIAL;
				}
				return true;
			}
			return false;
		}
		return false;
	}

	/// <summary>
	/// Same checks as above, but true only for the console-specific type.
	/// </summary>
	public static bool isOnXBOXOneSpecial()
	{
		if (mSpecificClassInstance != null)
		{
			if (mSpecificClassInstance.mIsActive)
			{
				return mSpecificClassInstance.mType == TYPE_XBOXONESPECIAL;
			}
			return false;
		}
		return false;
	}

	/// <summary>
	/// Does nothing when no wait bar is attached; immediate goes through setImmediate, otherwise
	/// through set, whose pace setProgressBar_Speed changes via mPercChanger.mSpeed.
	/// </summary>
	public void setProgressBar(float val, float max, bool immediate = false)
	{
		if (mProgressBarWAIT == null)
		{
			return;
		}
		if (immediate)
		{
			mProgressBarWAIT.setImmediate(val, max);
			return;
		}
		mProgressBarWAIT.set(val, max);
	}

	public void setProgressBar_Speed(float linearSpeedIn)
	{
		if (mProgressBarWAIT != null)
		{
			mProgressBarWAIT.mPercChanger.mSpeed = linearSpeedIn;
		}
	}

	/// <summary>
	/// Closes only while active and when textIn equals the shown description by string equality;
	/// closing moves on to the next queued entry, and true is returned only in that case.
	/// </summary>
	public bool setActiveFalseIfCurrentTextIs(string textIn)
	{
		if (mIsActive && mCurrentText == textIn)
		{
			closeCurrentAndGetNext();
			return true;
		}
		return false;
	}

	public bool isShowingXboxOneSpecial()
	{
		if (mIsActive)
		{
			return mType == TYPE_XBOXONESPECIAL;
		}
		return false;
	}

	/// <summary>
	/// Two modes. Item text goes to the item text field and blanks the other two, while normal text
	/// goes to both normal fields and blanks the item field. When the item field is absent, item
	/// text falls through to the normal fields.
	/// </summary>
	private void setText(ref string stringIn, bool itemBasedText = false)
	{
		if (itemBasedText && mTMP_Context_TalkingAboutItem != null)
		{
			if (mText_Context != null)
			{
				mText_Context.text = "";
			}
			if (mTMP_Context != null)
			{
				mTMP_Context.text = "";
			}
			mTMP_Context_TalkingAboutItem.text = stringIn;
			return;
		}
		if (mText_Context != null)
		{
			mText_Context.text = stringIn;
		}
		if (mTMP_Context != null)
		{
			mTMP_Context.text = stringIn;
		}
		if (mTMP_Context_TalkingAboutItem != null)
		{
			mTMP_Context_TalkingAboutItem.text = "";
		}
	}

	private void setTitle(ref string stringIn)
	{
		if (mTMP_Title != null)
		{
			mTMP_Title.text = stringIn;
		}
	}

	/// <summary>
	/// Scans the first mStaticContainer_Total_WME pooled entries and deactivates each active one
	/// from p. p's queued entries are inactive before the current entry is closed, so the next
	/// entry is chosen afterwards.
	/// </summary>
	public void removeAllEntriesForPlayer(cPlayer p)
	{
		for (int i = 0; i < cWindow_Message_Entry.mStaticContainer_Total_WME; i++)
		{
			if (cWindow_Message_Entry.mStaticContainer[i] != null && cWindow_Message_Entry.mStaticContainer[i].mIsActive && cWindow_Message_Entry.mStaticContainer[i].mSourcePlayer == p)
			{
				cWindow_Message_Entry.mStaticContainer[i].setActive(valIn: false);
			}
		}
		if (mWindowMessageEntry_Current != null && mWindowMessageEntry_Current.mSourcePlayer == p)
		{
			closeCurrentAndGetNext();
		}
	}

	/// <summary>
	/// Falls back to the main player when setPlayer left no linked player.
	/// </summary>
	public void resolveLinkedPlayer_WarnIfError()
	{
		if (mLinkedPlayer == null)
		{
			mLinkedPlayer = cPlayer.getMainPlayer();
		}
	}

	private void OnDestroy()
	{
		if (mSpecificClassInstance == this)
		{
			mSpecificClassInstance = null;
		}
	}

	/// <summary>
	/// Hides the keyboard, deactivates and forgets the current entry, then either requests the next
	/// queued entry or hides the window. When another entry follows, the window stays open and its
	/// actions are replaced.
	/// </summary>
	public void closeCurrentAndGetNext()
	{
		if (mWindowMessageEntry_Current != null)
		{
			if (mOnScreenKeyboardModule != null && mOnScreenKeyboardModule.isActive())
			{
				mOnScreenKeyboardModule.setActive(valIn: false);
			}
			mWindowMessageEntry_Current.setActive(valIn: false);
			mWindowMessageEntry_Current = null;
		}
		cWindow_Message_Entry entry = cWindow_Message_Entry.findNextInQueue();
		if (entry != null)
		{
			request(entry);
		}
		else
		{
			setActive(valIn: false, notifyJoypad: true);
		}
	}

	/// <summary>
	/// Without slot buttons, it clears the nearest-calculation override on OK, Yes and No. With no
	/// items, it hides every slot. Otherwise it shows the first items centred side by side and sets
	/// that override on all three buttons, so joypad navigation can move between them and the
	/// slots.
	/// </summary>
	private void setItemButtons(int itemTotalIn = 0, cItem[] itemArrayIn = null)
	{
		if (mButton_InvSlot == null)
		{
			if (mButton_OK != null)
			{
				mButton_OK.mExtension_Joypad.mOverride_CalculateNearest = false;
			}
			if (mButton_Yes != null)
			{
				mButton_Yes.mExtension_Joypad.mOverride_CalculateNearest = false;
			}
			if (mButton_No != null)
			{
				mButton_No.mExtension_Joypad.mOverride_CalculateNearest = false;
			}
			return;
		}
		if (itemArrayIn == null || itemTotalIn <= 0)
		{
			for (int i = 0; i < mButton_InvSlot.Length; i++)
			{
				mButton_InvSlot[i].setActive(valIn: false);
			}
			return;
		}
		// At most one item per slot is shown; itemNotification_End pages larger sets so that none
		// are dropped.
		itemTotalIn = Mathf.Min(itemTotalIn, mButton_InvSlot.Length);
		// Spacing is 1.1 times slot 0's scaled width. With width 100 and scale 1 the spacing is
		// 110; for 3 items gapCount is 2, startX is -110, and the slots land at -110, 0 and 110.
		float slotSpacing = 1.1f * mButton_InvSlot[0].mRectTransform.sizeDelta.x * mButton_InvSlot[0].mRectTransform.localScale.x;
		float gapCount = (float)(itemTotalIn - 1);
		float startX = 0f - gapCount * slotSpacing * 0.5f;
		for (int j = 0; j < mButton_InvSlot.Length; j++)
		{
			if (j < itemTotalIn)
			{
				mButton_InvSlot[j].setActive(valIn: true);
				mButton_InvSlot[j].mLinkedItem = itemArrayIn[j];
				mButton_InvSlot[j].setFromItem(itemArrayIn[j], null, true);
				mButton_InvSlot[j].mRectTransform.localPosition = new Vector2(startX + j * slotSpacing, mButton_InvSlot[j].mRectTransform.localPosition.y);
			}
			else
			{
				mButton_InvSlot[j].setActive(valIn: false);
			}
		}
		if (mButton_OK != null)
		{
			mButton_OK.mExtension_Joypad.mOverride_CalculateNearest = true;
		}
		if (mButton_Yes != null)
		{
			mButton_Yes.mExtension_Joypad.mOverride_CalculateNearest = true;
		}
		if (mButton_No != null)
		{
			mButton_No.mExtension_Joypad.mOverride_CalculateNearest = true;
		}
	}

	/// <summary>
	/// setPlayer, resolveLinkedPlayer_WarnIfError and fullyInit come first, so the linked player
	/// and the UI fields exist before use. Yes and No are shown with localized labels, and OK, the
	/// wait bar, the console widget, the identify and enchant widgets and all item slots are
	/// hidden. The string input field shows only when allowStringInput is true.
	/// </summary>
	private void request_YESNO(cPlayer p, string descriptionIn, Sprite spriteIn, cAction actionOnYesPressedIn = null, cAction actionOnNoPressedIn = null, string titleIn = null, bool allowStringInput = false, string stringInput_StartingString = null, int stringInputType = -1, int stringInputMaxChars = -1)
	{
		setPlayer(p);
		resolveLinkedPlayer_WarnIfError();
		fullyInit();
		mType = TYPE_YESNO;
		mCurrentText = descriptionIn;
		setText(ref descriptionIn);
		if (mImage_Context != null)
		{
			mImage_Context.enabled = spriteIn != null;
			mImage_Context.sprite = spriteIn;
		}
		mAction_Yes = actionOnYesPressedIn;
		mAction_No = actionOnNoPressedIn;
		if (mButton_OK != null)
		{
			mButton_OK.setActive(valIn: false);
		}
		if (mButton_Yes != null)
		{
			mButton_Yes.setActive(valIn: true);
			mButton_Yes.setText(ref cLanguage.GUI_MESSAGE_YES_NO_YESBUTTONTITLE);
		}
		if (mButton_No != null)
		{
			mButton_No.setActive(valIn: true);
			mButton_No.setText(ref cLanguage.GUI_MESSAGE_YES_NO_NOBUTTONTITLE);
		}
		if (mProgressBarWAIT != null)
		{
			mProgressBarWAIT.setActive(valIn: false);
		}
		if (mProgressBarWAIT_ShadowAndExtras != null)
		{
			mProgressBarWAIT_ShadowAndExtras.SetActive(value: false);
		}
		if (mXboxOneWidget != null)
		{
			mXboxOneWidget.SetActive(value: false);
		}
		if (mButton_StringInput != null)
		{
			mButton_StringInput.setActive(allowStringInput);
		}
		if (mItemIdentify_GameObject != null)
		{
			mItemIdentify_GameObject.SetActive(value: false);
		}
		if (mItemEnchant_GameObject != null)
		{
			mItemEnchant_GameObject.SetActive(value: false);
		}
		// Called with no arguments, so every item slot is hidden.
		setItemButtons();
		if (titleIn != null)
		{
			setTitle(ref titleIn);
		}
		// The window is active before the keyboard is prepared; requestComplete then repositions
		// it and activates it again.
		setActive(valIn: true, notifyJoypad: true);
		if (mOnScreenKeyboardModule != null && allowStringInput)
		{
			// Hands over the starting string, input type and character limit; -1 values are passed
			// through unchanged.
			mOnScreenKeyboardModule.setAboutToUse(stringInput_StartingString, stringInputType, stringInputMaxChars);
			mOnScreenKeyboardModule.setActive(valIn: true);
			// Raises the window by 10% of its y, where the other requests use 5%.
			requestComplete(0.1f);
			setJoypadGUINav(p);
			mOnScreenKeyboardModule.syncKeySprites(mLinkedPlayer);
		}
		else
		{
			if (mOnScreenKeyboardModule != null)
			{
				mOnScreenKeyboardModule.setActive(valIn: false);
			}
			requestComplete(0.05f);
			setJoypadGUINav(p);
		}
	}

	/// <summary>
	/// The title is set after request_OK, which passes no title, so titleIn is the one shown; no
	/// sprite is used.
	/// </summary>
	private void request_OK_Titled(cPlayer p, string titleIn, string descriptionIn, cAction actionOnYesPressedIn = null)
	{
		request_OK(p, descriptionIn, null, actionOnYesPressedIn);
		setTitle(ref titleIn);
	}

	/// <summary>
	/// Item text mode is picked by whether an array is given, and the item-received sound plays
	/// when itemTotalIn is above zero. OK is preferred over Yes, and the No action is cleared.
	/// requestComplete does the activation, with no earlier setActive call.
	/// </summary>
	private void request_OK(cPlayer p, string descriptionIn, Sprite spriteIn, cAction actionOnYesPressedIn = null, string titleIn = null, int itemTotalIn = 0, cItem[] itemArrayIn = null)
	{
		setPlayer(p);
		resolveLinkedPlayer_WarnIfError();
		fullyInit();
		mType = TYPE_OK;
		mCurrentText = descriptionIn;
		setText(ref descriptionIn, itemArrayIn != null);
		setItemButtons(itemTotalIn, itemArrayIn);
		if (itemTotalIn > 0)
		{
			cAudioSFX.play(m_SFX_OnItemGot, 1f, null, null);
		}
		if (mImage_Context != null)
		{
			mImage_Context.enabled = spriteIn != null;
			mImage_Context.sprite = spriteIn;
		}
		mAction_Yes = actionOnYesPressedIn;
		mAction_No = null;
		// Without an OK button, Yes stands in for it with the OK label, so button_OKClicked still
		// runs the Yes action.
		if (mButton_OK != null)
		{
			mButton_OK.setActive(valIn: true);
			mButton_OK.setText(ref cLanguage.GUI_MESSAGE_OK_YESBUTTONTITLE);
			if (mButton_Yes != null)
			{
				mButton_Yes.setActive(valIn: false);
			}
		}
		else if (mButton_Yes != null)
		{
			mButton_Yes.setActive(valIn: true);
			mButton_Yes.setText(ref cLanguage.GUI_MESSAGE_OK_YESBUTTONTITLE);
		}
		if (mButton_No != null)
		{
			mButton_No.setActive(valIn: false);
		}
		if (mProgressBarWAIT != null)
		{
			mProgressBarWAIT.setActive(valIn: false);
		}
		if (mProgressBarWAIT_ShadowAndExtras != null)
		{
			mProgressBarWAIT_ShadowAndExtras.SetActive(value: false);
		}
		if (mXboxOneWidget != null)
		{
			mXboxOneWidget.SetActive(value: false);
		}
		if (mButton_StringInput != null)
		{
			mButton_StringInput.setActive(valIn: false);
		}
		if (mOnScreenKeyboardModule != null)
		{
			mOnScreenKeyboardModule.setActive(valIn: false);
		}
		if (mItemIdentify_GameObject != null)
		{
			mItemIdentify_GameObject.SetActive(value: false);
		}
		if (mItemEnchant_GameObject != null)
		{
			mItemEnchant_GameObject.SetActive(value: false);
		}
		if (titleIn != null)
		{
			setTitle(ref titleIn);
		}
		requestComplete(0.05f);
		setJoypadGUINav(p);
	}

	/// <summary>
	/// Shows no Yes, OK or No button and clears both actions; the wait bar and its extras are
	/// visible only when useProgressBar is true.
	/// </summary>
	private void request_WAIT(cPlayer p, string descriptionIn, string titleIn, Sprite spriteIn = null, bool useProgressBar = false, int itemTotalIn = 0, cItem[] itemArrayIn = null)
	{
		setPlayer(p);
		resolveLinkedPlayer_WarnIfError();
		fullyInit();
		mType = TYPE_WAIT;
		mCurrentText = descriptionIn;
		setText(ref descriptionIn, itemArrayIn != null);
		setItemButtons(itemTotalIn, itemArrayIn);
		if (mImage_Context != null)
		{
			mImage_Context.enabled = spriteIn != null;
			mImage_Context.sprite = spriteIn;
		}
		mAction_Yes = null;
		mAction_No = null;
		if (mButton_OK != null)
		{
			mButton_OK.setActive(valIn: false);
			if (mButton_Yes != null)
			{
				mButton_Yes.setActive(valIn: false);
			}
		}
		else if (mButton_Yes != null)
		{
			mButton_Yes.setActive(valIn: false);
		}
		if (mButton_No != null)
		{
			mButton_No.setActive(valIn: false);
		}
		if (mProgressBarWAIT != null)
		{
			mProgressBarWAIT.setActive(useProgressBar);
		}
		if (mProgressBarWAIT_ShadowAndExtras != null)
		{
			mProgressBarWAIT_ShadowAndExtras.SetActive(useProgressBar);
		}
		if (mXboxOneWidget != null)
		{
			mXboxOneWidget.SetActive(value: false);
		}
		if (mButton_StringInput != null)
		{
			mButton_StringInput.setActive(valIn: false);
		}
		if (mOnScreenKeyboardModule != null)
		{
			mOnScreenKeyboardModule.setActive(valIn: false);
		}
		if (mItemIdentify_GameObject != null)
		{
			mItemIdentify_GameObject.SetActive(value: false);
		}
		if (mItemEnchant_GameObject != null)
		{
			mItemEnchant_GameObject.SetActive(value: false);
		}
		// Each wait message starts its bar empty, jumping to 0 of 1 rather than animating down
		// from the last value.
		if (useProgressBar)
		{
			setProgressBar(0f, 1f, immediate: true);
		}
		if (titleIn != null)
		{
			setTitle(ref titleIn);
		}
		requestComplete(0.05f);
		setJoypadGUINav(p);
	}

	/// <summary>
	/// Shows the description with every button hidden and the image off, then shows the console
	/// widget. mText_Context is written a second time after setText, and mCurrentText is left as it
	/// was.
	/// </summary>
	private void request_SpecialXBOXONE(cPlayer p, string descriptionIn)
	{
		setPlayer(p);
		resolveLinkedPlayer_WarnIfError();
		fullyInit();
		mType = TYPE_XBOXONESPECIAL;
		setText(ref descriptionIn);
		if (mText_Context != null)
		{
			mText_Context.text = descriptionIn;
		}
		if (mImage_Context != null)
		{
			mImage_Context.enabled = false;
		}
		mAction_Yes = null;
		mAction_No = null;
		if (mButton_OK != null)
		{
			mButton_OK.setActive(valIn: false);
		}
		if (mButton_Yes != null)
		{
			mButton_Yes.setActive(valIn: false);
		}
		if (mButton_No != null)
		{
			mButton_No.setActive(valIn: false);
		}
		if (mProgressBarWAIT != null)
		{
			mProgressBarWAIT.setActive(valIn: false);
		}
		if (mProgressBarWAIT_ShadowAndExtras != null)
		{
			mProgressBarWAIT_ShadowAndExtras.SetActive(value: false);
		}
		if (mButton_StringInput != null)
		{
			mButton_StringInput.setActive(valIn: false);
		}
		if (mOnScreenKeyboardModule != null)
		{
			mOnScreenKeyboardModule.setActive(valIn: false);
		}
		if (mItemIdentify_GameObject != null)
		{
			mItemIdentify_GameObject.SetActive(value: false);
		}
		if (mItemEnchant_GameObject != null)
		{
			mItemEnchant_GameObject.SetActive(value: false);
		}
		// Used without a null check, so this request needs the "console_xbo" child to exist.
		mXboxOneWidget.SetActive(value: true);
		requestComplete(0.05f);
		setJoypadGUINav(p);
	}

	/// <summary>
	/// No buttons are shown, though Yes and No still get their yes/no labels, and the identify
	/// widget is shown. The wait bar is reset even though it stays hidden.
	/// </summary>
	private void request_SPECIAL_IDENTIFYITEM(cPlayer p, string descriptionIn, string titleIn = null)
	{
		setPlayer(p);
		resolveLinkedPlayer_WarnIfError();
		fullyInit();
		mType = TYPE_SPECIAL_IDENTIFYITEM;
		mCurrentText = descriptionIn;
		setText(ref descriptionIn);
		if (mImage_Context != null)
		{
			mImage_Context.enabled = false;
		}
		mAction_Yes = null;
		mAction_No = null;
		setProgressBar(0f, 1f, immediate: true);
		if (mButton_OK != null)
		{
			mButton_OK.setActive(valIn: false);
		}
		if (mButton_Yes != null)
		{
			mButton_Yes.setActive(valIn: false);
			mButton_Yes.setText(ref cLanguage.GUI_MESSAGE_YES_NO_YESBUTTONTITLE);
		}
		if (mButton_No != null)
		{
			mButton_No.setActive(valIn: false);
			mButton_No.setText(ref cLanguage.GUI_MESSAGE_YES_NO_NOBUTTONTITLE);
		}
		if (mProgressBarWAIT != null)
		{
			mProgressBarWAIT.setActive(valIn: false);
		}
		if (mProgressBarWAIT_ShadowAndExtras != null)
		{
			mProgressBarWAIT_ShadowAndExtras.SetActive(value: false);
		}
		if (mXboxOneWidget != null)
		{
			mXboxOneWidget.SetActive(value: false);
		}
		if (mButton_StringInput != null)
		{
			mButton_StringInput.setActive(valIn: false);
		}
		if (mItemEnchant_GameObject != null)
		{
			mItemEnchant_GameObject.SetActive(value: false);
		}
		if (mItemIdentify_GameObject != null)
		{
			mItemIdentify_GameObject.SetActive(value: true);
		}
		// Jumps to empty and then targets full, so the bar fills; updateManual2 waits for it to
		// reach 1. The field must be assigned, as it is used without a check.
		mItemIdentify_ProgressBar.setImmediate(0f, 1f);
		mItemIdentify_ProgressBar.set(1f, 1f);
		setItemButtons();
		if (titleIn != null)
		{
			setTitle(ref titleIn);
		}
		setActive(valIn: true, notifyJoypad: true);
		if (mOnScreenKeyboardModule != null)
		{
			mOnScreenKeyboardModule.setActive(valIn: false);
		}
		requestComplete(0.05f);
		setJoypadGUINav(p);
	}

	/// <summary>
	/// Works like the identify request, using the enchant widget and bar; updateManual2 watches
	/// that bar instead.
	/// </summary>
	private void request_SPECIAL_ENCHANTITEM(cPlayer p, string descriptionIn, string titleIn = null)
	{
		setPlayer(p);
		resolveLinkedPlayer_WarnIfError();
		fullyInit();
		mType = TYPE_SPECIAL_ENCHANTITEM;
		mCurrentText = descriptionIn;
		setText(ref descriptionIn);
		if (mImage_Context != null)
		{
			mImage_Context.enabled = false;
		}
		mAction_Yes = null;
		mAction_No = null;
		setProgressBar(0f, 1f, immediate: true);
		if (mButton_OK != null)
		{
			mButton_OK.setActive(valIn: false);
		}
		if (mButton_Yes != null)
		{
			mButton_Yes.setActive(valIn: false);
			mButton_Yes.setText(ref cLanguage.GUI_MESSAGE_YES_NO_YESBUTTONTITLE);
		}
		if (mButton_No != null)
		{
			mButton_No.setActive(valIn: false);
			mButton_No.setText(ref cLanguage.GUI_MESSAGE_YES_NO_NOBUTTONTITLE);
		}
		if (mProgressBarWAIT != null)
		{
			mProgressBarWAIT.setActive(valIn: false);
		}
		if (mProgressBarWAIT_ShadowAndExtras != null)
		{
			mProgressBarWAIT_ShadowAndExtras.SetActive(value: false);
		}
		if (mXboxOneWidget != null)
		{
			mXboxOneWidget.SetActive(value: false);
		}
		if (mButton_StringInput != null)
		{
			mButton_StringInput.setActive(valIn: false);
		}
		if (mItemIdentify_GameObject != null)
		{
			mItemIdentify_GameObject.SetActive(value: false);
		}
		if (mItemEnchant_GameObject != null)
		{
			mItemEnchant_GameObject.SetActive(value: true);
		}
		// Same empty-to-full reset as the identify bar; the field must be assigned.
		mItemEnchant_ProgressBar.setImmediate(0f, 1f);
		mItemEnchant_ProgressBar.set(1f, 1f);
		setItemButtons();
		if (titleIn != null)
		{
			setTitle(ref titleIn);
		}
		setActive(valIn: true, notifyJoypad: true);
		if (mOnScreenKeyboardModule != null)
		{
			mOnScreenKeyboardModule.setActive(valIn: false);
		}
		requestComplete(0.05f);
		setJoypadGUINav(p);
	}

	/// <summary>
	/// Recomputes the on-screen position, raises the target y by a fraction of itself and starts
	/// the auto-move. With y = 400, 0.05 targets 420 and 0.1 targets 440.
	/// </summary>
	private void requestComplete(float autoMoveUpPercentage = 0.05f)
	{
		windowPosition_Set();
		Vector2 targetPosition = mOnScreenPosition_FromWindowPositionSet;
		targetPosition.y += mOnScreenPosition_FromWindowPositionSet.y * autoMoveUpPercentage;
		windowPosition_SetAutoMove(targetPosition);
		setActive(valIn: true, notifyJoypad: true);
	}

	/// <summary>
	/// A null entry is ignored. The entry is recorded as current before dispatch, and every branch
	/// passes a null sprite. Only the five listed types have a branch; any other type becomes
	/// current without a request_* running.
	/// </summary>
	public void request(cWindow_Message_Entry m)
	{
		if (m != null)
		{
			mWindowMessageEntry_Current = m;
			if (m.mMessageType == TYPE_OK)
			{
				// Only OK and wait messages take their item count and array from the entry; the
				// identify and enchant requests get no items, so their slots stay hidden.
				request_OK(m.mSourcePlayer, m.mDescription, null, m.mActionOnYesPressed, m.mTitle, m.mItemTotal, m.mItemArray);
			}
			else if (m.mMessageType == TYPE_YESNO)
			{
				request_YESNO(m.mSourcePlayer, m.mDescription, null, m.mActionOnYesPressed, m.mActionOnNoPressed, m.mTitle, m.mStringInput_Enabled, m.mStringInput_StartingString, m.mStringInput_Type, m.mStringInput_MaxCharacters);
			}
			else if (m.mMessageType == TYPE_SPECIAL_IDENTIFYITEM)
			{
				request_SPECIAL_IDENTIFYITEM(m.mSourcePlayer, m.mDescription, m.mTitle);
			}
			else if (m.mMessageType == TYPE_SPECIAL_ENCHANTITEM)
			{
				request_SPECIAL_ENCHANTITEM(m.mSourcePlayer, m.mDescription, m.mTitle);
			}
			else if (m.mMessageType == TYPE_WAIT)
			{
				request_WAIT(m.mSourcePlayer, m.mDescription, m.mTitle, null, m.mUseProgressBar, m.mItemTotal, m.mItemArray);
			}
		}
	}

	/// <summary>
	/// Takes a pooled entry, defaults the title to the info title, and shows it at once; the entry
	/// on screen is replaced as mWindowMessageEntry_Current.
	/// </summary>
	public void reqNew_OK(cPlayer p, string descriptionIn, cAction actionOnYesPressedIn = null, string titleIn = null)
	{
		cWindow_Message_Entry entry = cWindow_Message_Entry.findFree();
		entry.mMessageType = TYPE_OK;
		entry.mTitle = ((titleIn == null) ? cLanguage.GUI_MESSAGE_TITLE_INFO : titleIn);
		entry.mDescription = descriptionIn;
		entry.mActionOnYesPressed = actionOnYesPressedIn;
		entry.mSourcePlayer = p;
		request(entry);
	}

	/// <summary>
	/// Same as reqNew_OK, but with the error title and no title parameter.
	/// </summary>
	public void reqNew_OK_Error(cPlayer p, string descriptionIn, cAction actionOnYesPressedIn = null)
	{
		cWindow_Message_Entry entry = cWindow_Message_Entry.findFree();
		entry.mMessageType = TYPE_OK;
		entry.mTitle = cLanguage.GUI_MESSAGE_TITLE_ERROR;
		entry.mDescription = descriptionIn;
		entry.mActionOnYesPressed = actionOnYesPressedIn;
		entry.mSourcePlayer = p;
		request(entry);
	}

	/// <summary>
	/// Fills an error entry but does not show it; the caller decides when, as itemNotification_End
	/// does with requestShowNow.
	/// </summary>
	public cWindow_Message_Entry reqNew_OK_Error_NotYet(cPlayer p, string descriptionIn, cAction actionOnYesPressedIn = null)
	{
		cWindow_Message_Entry entry = cWindow_Message_Entry.findFree();
		entry.mMessageType = TYPE_OK;
		entry.mTitle = cLanguage.GUI_MESSAGE_TITLE_ERROR;
		entry.mDescription = descriptionIn;
		entry.mActionOnYesPressed = actionOnYesPressedIn;
		entry.mSourcePlayer = p;
		return entry;
	}

	/// <summary>
	/// Unshown OK entry with a title exactly as given; a null titleIn is not replaced by a default.
	/// </summary>
	public cWindow_Message_Entry reqNew_OK_NotYet(cPlayer p, string titleIn, string descriptionIn, cAction actionOnYesPressedIn = null)
	{
		cWindow_Message_Entry entry = cWindow_Message_Entry.findFree();
		entry.mMessageType = TYPE_OK;
		entry.mTitle = titleIn;
		entry.mDescription = descriptionIn;
		entry.mActionOnYesPressed = actionOnYesPressedIn;
		entry.mSourcePlayer = p;
		return entry;
	}

	/// <summary>
	/// The item is attached to the entry with addItem; request_SPECIAL_IDENTIFYITEM does not read
	/// it back.
	/// </summary>
	public void reqNew_IdentifyItem(cPlayer p, cItem itemIn, string titleIn, string descriptionIn, cAction actionOnYesPressedIn = null)
	{
		cWindow_Message_Entry entry = cWindow_Message_Entry.findFree();
		entry.mMessageType = TYPE_SPECIAL_IDENTIFYITEM;
		entry.mTitle = titleIn;
		entry.mDescription = descriptionIn;
		entry.mActionOnYesPressed = actionOnYesPressedIn;
		entry.addItem(itemIn, 0L);
		entry.mSourcePlayer = p;
		request(entry);
	}

	public void reqNew_EnchantingItem(cPlayer p, cItem itemIn, string titleIn, string descriptionIn, cAction actionOnYesPressedIn = null)
	{
		cWindow_Message_Entry entry = cWindow_Message_Entry.findFree();
		entry.mMessageType = TYPE_SPECIAL_ENCHANTITEM;
		entry.mTitle = titleIn;
		entry.mDescription = descriptionIn;
		entry.mActionOnYesPressed = actionOnYesPressedIn;
		entry.addItem(itemIn, 0L);
		entry.mSourcePlayer = p;
		request(entry);
	}

	/// <summary>
	/// Wait entries carry no items and no actions, only the progress bar flag.
	/// </summary>
	public void reqNew_WAIT(cPlayer p, string descriptionIn, bool useProgressBar, string titleIn = null)
	{
		cWindow_Message_Entry entry = cWindow_Message_Entry.findFree();
		entry.mMessageType = TYPE_WAIT;
		entry.mTitle = ((titleIn == null) ? cLanguage.GUI_MESSAGE_TITLE_INFO : titleIn);
		entry.mDescription = descriptionIn;
		entry.mUseProgressBar = useProgressBar;
		entry.mSourcePlayer = p;
		request(entry);
	}

	/// <summary>
	/// sourceItemIn is stored on the entry and handed to cActionManager.processAction by whichever
	/// button closes the message.
	/// </summary>
	public void reqNew_YES_NO(cPlayer p, string descriptionIn, cAction actionOnYesPressedIn = null, cAction actionOnNoPressedIn = null, string titleIn = null, cItem sourceItemIn = null)
	{
		cWindow_Message_Entry entry = cWindow_Message_Entry.findFree();
		entry.mMessageType = TYPE_YESNO;
		entry.mTitle = ((titleIn == null) ? cLanguage.GUI_MESSAGE_TITLE_INFO : titleIn);
		entry.mDescription = descriptionIn;
		entry.mActionOnYesPressed = actionOnYesPressedIn;
		entry.mActionOnNoPressed = actionOnNoPressedIn;
		entry.mSourcePlayer = p;
		entry.mSourceItem = sourceItemIn;
		request(entry);
	}

	public cWindow_Message_Entry reqNew_YES_NO_NotYet(cPlayer p, string descriptionIn, cAction actionOnYesPressedIn = null, cAction actionOnNoPressedIn = null, string titleIn = null, cItem sourceItemIn = null)
	{
		cWindow_Message_Entry entry = cWindow_Message_Entry.findFree();
		entry.mMessageType = TYPE_YESNO;
		entry.mTitle = ((titleIn == null) ? cLanguage.GUI_MESSAGE_TITLE_INFO : titleIn);
		entry.mDescription = descriptionIn;
		entry.mActionOnYesPressed = actionOnYesPressedIn;
		entry.mActionOnNoPressed = actionOnNoPressedIn;
		entry.mSourcePlayer = p;
		entry.mSourceItem = sourceItemIn;
		return entry;
	}

	/// <summary>
	/// A string request is a yes/no entry with string input turned on; the type defaults to 1 and
	/// the limit to -1, both passed to the keyboard's setAboutToUse.
	/// </summary>
	public void reqNew_STRING_INPUT(cPlayer p, string descriptionIn, cAction actionOnYesPressedIn = null, cAction actionOnNoPressedIn = null, string titleIn = null, string startingStringIn = null, int stringInputTypeIn = 1, int maxCharactersIn = -1)
	{
		cWindow_Message_Entry entry = cWindow_Message_Entry.findFree();
		entry.mMessageType = TYPE_YESNO;
		entry.mTitle = ((titleIn == null) ? cLanguage.GUI_MESSAGE_TITLE_INFO : titleIn);
		entry.mDescription = descriptionIn;
		entry.mActionOnYesPressed = actionOnYesPressedIn;
		entry.mActionOnNoPressed = actionOnNoPressedIn;
		entry.mStringInput_Enabled = true;
		entry.mStringInput_StartingString = startingStringIn;
		entry.mStringInput_Type = stringInputTypeIn;
		entry.mStringInput_MaxCharacters = maxCharactersIn;
		entry.mSourcePlayer = p;
		request(entry);
	}

	/// <summary>
	/// The game timer stays paused under the message-open condition while this window is active.
	/// </summary>
	public override void onActivated()
	{
		cGameTimer.setPauseCondition(cGameTimer.PAUSECONDITION_GUI_MESSAGEOPEN, valIn: true);
	}

	/// <summary>
	/// Lifts the pause and forces every pooled entry inactive, so no entry stays pending once the
	/// window is gone.
	/// </summary>
	public override void onDeactivated()
	{
		cGameTimer.setPauseCondition(cGameTimer.PAUSECONDITION_GUI_MESSAGEOPEN, valIn: false);
		cWindow_Message_Entry.ensureAllSetInactive();
	}

	/// <summary>
	/// fullyInit must run first, since the buffer is created there; without a slot container
	/// nothing is armed, and later Add calls are ignored.
	/// </summary>
	public void itemNotification_Begin()
	{
		fullyInit();
		if (mItemReceivedNotification_Items != null)
		{
			mItemReceivedNotification_Active = true;
			mItemReceivedNotification_Total = 0;
		}
	}

	/// <summary>
	/// Grows the buffer by 5 when full; with 6 slots, the 7th item resizes it to 11. Slot objects
	/// are created only once, then filled from i with set, and quantityOverrideIn replaces the
	/// copied quantity.
	/// </summary>
	public void itemNotification_Add(cItem i, long quantityOverrideIn)
	{
		if (mItemReceivedNotification_Active)
		{
			if (mItemReceivedNotification_Total >= mItemReceivedNotification_Items.Length)
			{
				Array.Resize(ref mItemReceivedNotification_Items, mItemReceivedNotification_Items.Length + 5);
			}
			if (mItemReceivedNotification_Items[mItemReceivedNotification_Total] == null)
			{
				mItemReceivedNotification_Items[mItemReceivedNotification_Total] = new cItem(null, 0);
			}
			mItemReceivedNotification_Items[mItemReceivedNotification_Total].set(i, false);
			mItemReceivedNotification_Items[mItemReceivedNotification_Total].mQuantity = quantityOverrideIn;
			mItemReceivedNotification_Total++;
		}
	}

	public void itemNotification_End(cPlayer playerIn)
	{
		if (mItemReceivedNotification_Items == null)
		{
			return;
		}
		// Collection stops here, even when no items were added.
		mItemReceivedNotification_Active = false;
		if (mItemReceivedNotification_Total <= 0)
		{
			return;
		}
		// Items are split into pages of one window each, as many items a page as there are slots
		// (the buffer may have grown past that). With 6 slots and 13 items: 3 entries. With 6
		// slots and 12 items: 2 entries.
		int entryTotal = (mItemReceivedNotification_Total + mButton_InvSlot.Length - 1) / mButton_InvSlot.Length;
		int itemIndex = 0;
		cWindow_Message_Entry[] entries = new cWindow_Message_Entry[entryTotal];
		// All pages are taken from the pool before any are filled.
		for (int i = 0; i < entryTotal; i++)
		{
			entries[i] = reqNew_OK_NotYet(mLinkedPlayer, "Received items", "New items added to your inventory");
		}
		// Page k receives items k*slots up to k*slots+slots-1. With 6 slots and 13 items, page 2
		// gets item 12, page 1 gets items 6 to 11 and page 0 gets items 0 to 5.
		for (int entryIndex = entryTotal - 1; entryIndex >= 0; entryIndex--)
		{
			cWindow_Message_Entry entry = entries[entryIndex];
			for (int j = 0; j < mButton_InvSlot.Length; j++)
			{
				itemIndex = entryIndex * mButton_InvSlot.Length + j;
				if (itemIndex < mItemReceivedNotification_Total)
				{
					entry.addItem(mItemReceivedNotification_Items[itemIndex], 0L);
				}
			}
			// Entries were created with mLinkedPlayer, and their source player is replaced here by
			// playerIn.
			entry.mSourcePlayer = playerIn;
			// Only the last page is shown now; the earlier pages are left filled but not shown by
			// this method.
			if (entryIndex == entryTotal - 1)
			{
				entry.requestShowNow();
			}
		}
	}

	/// <summary>
	/// Nothing happens when p is null. Focus goes first to the keyboard's default button (or Yes
	/// when it has none), then to the first item slot if it is active, and otherwise to Yes.
	/// </summary>
	private void setJoypadGUINav(cPlayer p)
	{
		if (p != null)
		{
			if (mOnScreenKeyboardModule != null && mOnScreenKeyboardModule.isActive())
			{
				cGUIButton keyboardButton = mOnScreenKeyboardModule.joypad_GetDefaultButtonFromJoypadComeIntoScope();
				p.mInputManager_Mem.mJoypadWrapper.guiNav_SetCurrentButton((keyboardButton != null) ? keyboardButton : mButton_Yes);
			}
			else if (mButton_InvSlot != null && mButton_InvSlot[0].isActive())
			{
				p.mInputManager_Mem.mJoypadWrapper.guiNav_SetCurrentButton(mButton_InvSlot[0]);
			}
			else
			{
				p.mInputManager_Mem.mJoypadWrapper.guiNav_SetCurrentButton(mButton_Yes);
			}
		}
	}

	/// <summary>
	/// Answers only when the joypad re-enters the game, using the same priority as setJoypadGUINav;
	/// in every other case it returns null.
	/// </summary>
	public override cGUIButton joypad_GetDefaultButtonFromJoypadComeIntoScope(bool isFromADifferentWindow = false, bool forceFromJoypadReEnterGame = false)
	{
		if (forceFromJoypadReEnterGame)
		{
			if (mOnScreenKeyboardModule != null && mOnScreenKeyboardModule.isActive())
			{
				cGUIButton keyboardButton = mOnScreenKeyboardModule.joypad_GetDefaultButtonFromJoypadComeIntoScope();
				if (keyboardButton == null)
				{
					return mButton_Yes;
				}
				return keyboardButton;
			}
			if (mButton_InvSlot != null && mButton_InvSlot[0].isActive())
			{
				return mButton_InvSlot[0];
			}
			return mButton_Yes;
		}
		return null;
	}

	/// <summary>
	/// Uses prebaked navigation. No and Yes point left and right at each other, and No's mapping
	/// also names OK. With a keyboard, their up and down links lead into keys supplied by the
	/// module, which then maps its own buttons. Item slots navigate by nearest button.
	/// </summary>
	private void joypad_SetupMapping()
	{
		joypad_CreateExtension(cJoypadExtension_Window.NAVIGATIONTYPE_PREBAKED);
		if (mButton_OK != null)
		{
			mButton_OK.joypad_CreateExtension(0.8f, 0.6f);
		}
		if (mOnScreenKeyboardModule == null)
		{
			// Without a keyboard, No and Yes must both exist, since their extensions are created
			// with no null check.
			mButton_No.joypad_CreateExtension(0.8f, 0.6f).setL(mButton_Yes, mButton_OK).setR(mButton_Yes, mButton_OK);
			mButton_Yes.joypad_CreateExtension(0.8f, 0.6f).setL(mButton_No).setR(mButton_No);
		}
		else
		{
			cGUIModule_OnScreenKeyboard keyboard = mOnScreenKeyboardModule;
			mButton_No.joypad_CreateExtension(0.8f, 0.6f).setL(mButton_Yes, mButton_OK).setR(mButton_Yes, mButton_OK)
				.setD(keyboard.joypad_SetupMapping_GetButton_FromNO_D())
				.setU(keyboard.joypad_SetupMapping_GetButton_FromNO_U());
			mButton_Yes.joypad_CreateExtension(0.8f, 0.6f).setL(mButton_No).setR(mButton_No)
				.setD(keyboard.joypad_SetupMapping_GetButton_FromYES_D())
				.setU(keyboard.joypad_SetupMapping_GetButton_FromYES_U());
			mOnScreenKeyboardModule.joypad_SetupMapping();
		}
		if (mButton_InvSlot != null)
		{
			for (int i = 0; i < mButton_InvSlot.Length; i++)
			{
				mButton_InvSlot[i].joypad_CreateExtension(0.8f, 0.6f).mOverride_CalculateNearest = true;
			}
		}
	}

	public void syncKeySprites(cPlayer p = null)
	{
		if (mOnScreenKeyboardModule != null)
		{
			mOnScreenKeyboardModule.syncKeySprites(p);
		}
	}

	/// <summary>
	/// Enter always acts as the OK path, whatever kind of message is showing.
	/// </summary>
	public override bool button_HandleEnterPressedOn()
	{
		button_OKClicked();
		return true;
	}

	/// <summary>
	/// Checked in this order: L1 and R1 move the keyboard cursor by -1 and +1 while it is open,
	/// submit is consumed on the console-specific type, then No, then Yes, OK or keyboard submit.
	/// Any other click goes to the keyboard, and false means it was not handled.
	/// </summary>
	public override bool button_HandleClick(cGUIButton bIn, cClickInfo clickInfoIn)
	{
		if (clickInfoIn.mJoypad_L1 && mOnScreenKeyboardModule != null && mOnScreenKeyboardModule.isActive())
		{
			mOnScreenKeyboardModule.modify_CursorPosition(-1);
			mOnScreenKeyboardModule.setButtonAlphaFromKeypress(mOnScreenKeyboardModule.mButton_ArrowL);
			return true;
		}
		if (clickInfoIn.mJoypad_R1 && mOnScreenKeyboardModule != null && mOnScreenKeyboardModule.isActive())
		{
			mOnScreenKeyboardModule.modify_CursorPosition(1);
			mOnScreenKeyboardModule.setButtonAlphaFromKeypress(mOnScreenKeyboardModule.mButton_ArrowR);
			return true;
		}
		// Swallowing submit keeps this message from being closed by the submit input.
		if (mType == TYPE_XBOXONESPECIAL && clickInfoIn.mJoypad_Submit)
		{
			return true;
		}
		if (bIn == mButton_No)
		{
			sfx_PlayGenericBack();
			// Read before closeCurrentAndGetNext, which sets mWindowMessageEntry_Current to null;
			// with no entity on the entry, the linked player's controlled entity is used.
			cEntity sourceEntity = ((mWindowMessageEntry_Current != null) ? mWindowMessageEntry_Current.getSourceEntity() : null);
			cItem sourceItem = ((mWindowMessageEntry_Current != null) ? mWindowMessageEntry_Current.mSourceItem : null);
			if (sourceEntity == null)
			{
				sourceEntity = ((mLinkedPlayer != null) ? mLinkedPlayer.mCurrentlyControllingEntity : null);
			}
			// The entry is closed before the action runs, so the action sees the next queued
			// message already requested. That request replaces mAction_No, so it is kept first.
			cAction actionNo = mAction_No;
			closeCurrentAndGetNext();
			cActionManager.processAction(actionNo, sourceEntity, mLinkedPlayer, null, 1f, sourceEntity, sourceItem);
			return true;
		}
		// Keyboard submit confirms just as Yes and OK do.
		if (bIn == mButton_Yes || bIn == mButton_OK || (mOnScreenKeyboardModule != null && bIn == mOnScreenKeyboardModule.mButton_Submit))
		{
			button_OKClicked();
			return true;
		}
		if (mOnScreenKeyboardModule != null && mOnScreenKeyboardModule.button_HandleClick(bIn, clickInfoIn))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Closes the keyboard, works out the source entity and item, closes the entry, then runs the
	/// Yes action with them.
	/// </summary>
	public void button_OKClicked()
	{
		if (mOnScreenKeyboardModule != null && mOnScreenKeyboardModule.isActive())
		{
			mOnScreenKeyboardModule.setActive(valIn: false);
		}
		// Must be read before closeCurrentAndGetNext clears mWindowMessageEntry_Current.
		cEntity sourceEntity = ((mWindowMessageEntry_Current != null) ? mWindowMessageEntry_Current.getSourceEntity() : null);
		cItem sourceItem = ((mWindowMessageEntry_Current != null) ? mWindowMessageEntry_Current.mSourceItem : null);
		if (sourceEntity == null)
		{
			sourceEntity = ((mLinkedPlayer != null) ? mLinkedPlayer.mCurrentlyControllingEntity : null);
		}
		// The action is kept too: closeCurrentAndGetNext requests the next queued entry, whose
		// request_* replaces mAction_Yes.
		cAction actionYes = mAction_Yes;
		closeCurrentAndGetNext();
		cActionManager.processAction(actionYes, sourceEntity, mLinkedPlayer, null, 1f, sourceEntity, sourceItem);
	}

	/// <summary>
	/// A joypad back press with the keyboard open deletes one character; any other back request
	/// leaves the window open.
	/// </summary>
	public override void button_HandleCancelOrBackRequest(cClickInfo clickInfoIn)
	{
		if (clickInfoIn.mJoypad != null && mOnScreenKeyboardModule != null && mOnScreenKeyboardModule.isActive())
		{
			mOnScreenKeyboardModule.modify_Backspace();
			mOnScreenKeyboardModule.setButtonAlphaFromKeypress(mOnScreenKeyboardModule.mButton_Backspace);
		}
	}

	/// <summary>
	/// The keyboard is updated on every call. While an identify or enchant entry is current and its
	/// bar has reached 1, the matching cGameChanger call runs, and it repeats on each update until
	/// the entry changes or the window closes.
	/// </summary>
	public override void updateManual2()
	{
		if (mOnScreenKeyboardModule != null)
		{
			mOnScreenKeyboardModule.updateManual();
		}
		if (mIsActive && mWindowMessageEntry_Current != null)
		{
			if (mWindowMessageEntry_Current.mMessageType == TYPE_SPECIAL_IDENTIFYITEM)
			{
				if (mItemIdentify_ProgressBar.mPercChanger.mCurrent >= 1f)
				{
					cGameChanger.item_Identify_Fulfil(mLinkedPlayer);
				}
			}
			else if (mWindowMessageEntry_Current.mMessageType == TYPE_SPECIAL_ENCHANTITEM && mItemEnchant_ProgressBar.mPercChanger.mCurrent >= 1f)
			{
				cGameChanger.enchant_RequestFinallyPerform_ShowConfirmation(mLinkedPlayer);
			}
		}
	}
}
