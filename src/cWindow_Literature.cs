using System;
using TMPro;
using UnityEngine;

/// <summary>
/// Sign and book reader. Context 0 is a wooden sign with a single text; context 1 is a book showing
/// two text entries per page pair.
/// </summary>
public class cWindow_Literature : cWindow
{
	public cWindow_Literature_Context mContext_Sign_Wood;
	public cWindow_Literature_Context mContext_Book;
	cWindow_Literature_Context mCurrentContext;
	public static cWindow_Literature mSpecificClassInstance;



	[NonSerialized]
	public int mPage_Current;
	[NonSerialized]
	public int mPage_Max;

	void Awake()
	{
		this.mOriginalLocalScale = this.transform.localScale;
		mSpecificClassInstance = this;
		mWindowType = cWindow.WINDOWTYPE_CRITICAL;
	}

	void Start()
	{
		this.gameObject.SetActive(false);
	}

	public cGUIButton mButton_Close;
	cLiteratureData mLiteratureData;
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

		this.backdrop_Create(this.transform.Find("backdrop")); //NOTE: it will just delete another instance of GUIinput backdrop if it already exists

		this.mButton_Close = this.button_CreateFromUIImageTransform(this.transform.Find("buttonClose"), null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_BACK);

		if (this.mContext_Sign_Wood)
        {
			this.mContext_Sign_Wood.fullyInit(this);
		}

		if (this.mContext_Book)
        {
			this.mContext_Book.fullyInit(this);
		}

		this.buttons_RecalcAllPixelSizes();

		joypad_SetupMapping();
	}

	public void setCurrent(cPlayer p, 
						cLiteratureData lit, 
						bool skipToLastPage = false //used for scrolls, starts you on the second page containing the images
						)
	{
		if (lit == null)
        {
			cUtil.log("ERROR! Literature is null!");
			return; //lit is bugged somehow?
        }

		// The player is stored directly instead of calling setPlayer, because that path calls back
		// into this window.
		this.mLinkedPlayer = p; //we cant call setPlayer, because that will cause an infinite loop since that calls us (somehow)
		this.mLiteratureData = lit;

		// Gives a short grace period so the input that opened the window does not immediately
		// close it.
		this.mDelaySinceActiveBeforeAcceptingClicks = 0.6f;

		//CRITICAL FIX! WE DO NEED FULLY INIT BEFORE TEXT SETTINGS!
		this.fullyInit();

		if (skipToLastPage && lit.mText_Array != null) {
			//math below just forces it down to just 0 and 1...
            //assumes that we have an odd number, such as 5, then we'd get 3 for 2 pages...making it just do the last page...
			//just replace textArray.Length with textArray.Length-1 if odd, that's all, then plus 1 to make it even number...
			this.mPage_Current = (lit.mText_Array.Length + 1) / 2; 
		}
		else
        {
			this.mPage_Current = 0;
        }

		//force mIsActive=true,
        this.setActive(true, true); 

		this.sync(true); //our job is to set the text, but we are linking up to the player so they add context

	}

	void OnDestroy()
    {
		if (mSpecificClassInstance == this)
		{
			mSpecificClassInstance = null;
		}
    }

	public override void onActivated()
	{
		cGameTimer.setPauseCondition(cGameTimer.PAUSECONDITION_GUI_LITERATUREOPEN, true);
	}

	public override void onDeactivated()
	{
		cGameTimer.setPauseCondition(cGameTimer.PAUSECONDITION_GUI_LITERATUREOPEN, false);
	}

	public override cGUIButton joypad_GetDefaultButtonFromJoypadComeIntoScope(bool isFromADifferentWindow = false, bool forceFromJoypadReEnterGame = false)
	{
		if (this.mContext_Book != null && this.mContext_Book.mButton_PageNext != null && this.mContext_Book.mButton_PageNext.isActive())
        {
			return this.mContext_Book.mButton_PageNext;
        }
		return this.mButton_Close;
	}

	void joypad_SetupMapping()
	{
		this.joypad_CreateExtension(cJoypadExtension_Window.NAVIGATIONTYPE_PREBAKED);

		cGUIButton bPrev = this.mContext_Book != null ? this.mContext_Book.mButton_PagePrev : null;
		cGUIButton bNext = this.mContext_Book != null ? this.mContext_Book.mButton_PageNext : null;
		this.mButton_Close.joypad_CreateExtension(0.8f, 0.6f).setU(bNext, bPrev).setD(bNext, bPrev).setL(bPrev).setR(bNext);
		
		if (bPrev != null)
			bPrev.joypad_CreateExtension(0.3f, 0.88f).setU(this.mButton_Close).setD(this.mButton_Close).setL(bNext, this.mButton_Close).setR( bNext, this.mButton_Close);
		
		if (bNext != null)
			bNext.joypad_CreateExtension(0.7f, 0.88f).setU(this.mButton_Close).setD(this.mButton_Close).setL(bPrev, this.mButton_Close).setR(bPrev, this.mButton_Close);
	}

	public void page_Change(int modIn)
    {
		int oldPage = mPage_Current;
		// Pages run from 0 to mPage_Max-1; the page-turn sound plays only if the clamp actually
		// moved the page.
		mPage_Current = Mathf.Clamp(mPage_Current + modIn,0,mPage_Max-1);
		
		if (oldPage != mPage_Current)
        {
			cAudioSFX.play(DBAudioSFX_SO.enumGUI.Button_PageTurn); //it rustles a bit too I think...LOL
        }

		this.sync(false);
	}
	
	public void sync(bool isFirstTime)
	{
		//needed for smart box handling...
		if (this.mLinkedPlayer != null && 
			this.mLinkedPlayer.mPlayerWindow != null && 
			this.mLinkedPlayer.mPlayerWindow.mWindow_SmartBoxMain != null)
        {
			this.mLinkedPlayer.mPlayerWindow.mWindow_SmartBoxMain.setSomethingChanged_ForceSyncSmartBoxes_();
		}

		this.fullyInit();
		if (this.mLiteratureData == null)
        {
			return;
        }

		this.sync_SetGUIContext(this.mLiteratureData.mGUIContext);

		if (this.mCurrentContext == null)
        {
			cUtil.log(cTextCol.red("FATAL ERROR! GUI CONTEXT FOR LITERATURE DOESNT EXIST! GUIContext ID = " + this.mLiteratureData.mGUIContext.ToString()));
			return;
        }

		///----when set gui context, we also need to do this, but only if first set context...

		if (this.mLiteratureData.mGUIContext == DBLiterature.GUI_CONTEXT_SIGN_WOOD)
		{
			if (this.mCurrentContext.mText_Title != null)
			{
				this.mCurrentContext.mText_Title.text = this.mLiteratureData.mTitle;
			}
			if (this.mCurrentContext.mText_Main != null)
			{
				this.mCurrentContext.mText_Main.text = DBLiterature.replaceAnyCodeInLiteratureString(this.mLinkedPlayer, this.mLiteratureData.mText_Main);
			}
			if (this.mCurrentContext.mText_Other != null)
			{
				this.mCurrentContext.enabled = false; //we dont use it..safety...shouldnt be set up that way...
			}

			//This is not used in this context...
			if (this.mCurrentContext.mButton_PagePrev != null)
				this.mCurrentContext.mButton_PagePrev.setActive(false);

			if (this.mCurrentContext.mButton_PageNext != null)
				this.mCurrentContext.mButton_PageNext.setActive(false);
		}
		else if (this.mLiteratureData.mGUIContext == DBLiterature.GUI_CONTEXT_BOOK)
        {
			if (this.mCurrentContext.mText_Title != null)
			{
				this.mCurrentContext.mText_Title.text = this.mLiteratureData.mTitle;
			}

			if (this.mLiteratureData.mText_Array == null)
            {
				cUtil.log(cTextCol.red("FATAL ERROR! book is not set up correctly! " + this.mLiteratureData.mIndexInDatabase + ", title=" + this.mLiteratureData.mTitle));
			}
			else
			{
				//calc mPage_Max...each page LR has 2 so 5/2=0.5 (0) should still be 1 page...(name1, name2, prophecyBegin)
				this.mPage_Max = ((this.mLiteratureData.mText_Array.Length + 1) / 2);

				//Clamp current page within bounds...
				this.mPage_Current = Mathf.Clamp(this.mPage_Current, 0, this.mPage_Max - 1);

				if (this.mCurrentContext.mText_Main != null)
				{
					// Page n shows entries 2n and 2n+1; getTextArraySafe is used because the right
					// side of the last page may be past the end.
					this.mCurrentContext.mText_Main.text = DBLiterature.replaceAnyCodeInLiteratureString(this.mLinkedPlayer, this.mLiteratureData.getTextArraySafe(this.mPage_Current * 2));

					if (mCurrentContext.mCanvasFader_Main != null)
						mCurrentContext.mCanvasFader_Main.requestFade();
				}
				if (this.mCurrentContext.mText_Other != null)
				{
					this.mCurrentContext.mText_Other.text = DBLiterature.replaceAnyCodeInLiteratureString(this.mLinkedPlayer, this.mLiteratureData.getTextArraySafe((this.mPage_Current*2)+1));

					if (mCurrentContext.mCanvasFader_Other != null)
						mCurrentContext.mCanvasFader_Other.requestFade();
				}

				if (this.mCurrentContext.mButton_PagePrev != null)
					this.mCurrentContext.mButton_PagePrev.setActive(mPage_Max > 1 && mPage_Current > 0);

				if (this.mCurrentContext.mButton_PageNext != null)
					this.mCurrentContext.mButton_PageNext.setActive(mPage_Max > 1 && mPage_Current + 1 < mPage_Max);
			}
		}

		if (isFirstTime)
        {
			//we are opening for first time
			if (mLinkedPlayer.mInputManager_Mem.mJoypadWrapper.mIsUsingJoypad && 
				mLinkedPlayer.mInputManager_Mem.mJoypadWrapper.mGUINav_CurrentWindow == this)
			{
				mLinkedPlayer.mInputManager_Mem.mJoypadWrapper.guiNav_SetCurrentButton(this.joypad_GetDefaultButtonFromJoypadComeIntoScope(false, false));
			}
		}
		else if (mLinkedPlayer.mInputManager_Mem.mJoypadWrapper.mIsUsingJoypad)
		{
	        mLinkedPlayer.mInputManager_Mem.mJoypadWrapper.guiNav_LookForNewOnSameWindow_IfCurrentButtonIsNoLongerActive(false);
		}
	}

	private void sync_SetGUIContext(int contextIn)
    {
		if (contextIn == DBLiterature.GUI_CONTEXT_SIGN_WOOD)
        {
			this.mCurrentContext = this.mContext_Sign_Wood;
        }
		else if (contextIn == DBLiterature.GUI_CONTEXT_BOOK)
        {
			this.mCurrentContext = this.mContext_Book;
        }

		//set the current to FALSE to its not just invisible, but inactive (otherwise button nav for joypad doesnt get reloaded/reassigned properly

		this.sync_SetGUIContextInactiveIfNotCurrentContext(this.mContext_Sign_Wood);
		this.sync_SetGUIContextInactiveIfNotCurrentContext(this.mContext_Book);

		if (this.mCurrentContext)
        {
			this.mCurrentContext.gameObject.SetActive(true);
			this.mButton_Close.mRectTransform.position = this.mCurrentContext.mCloseButtonPosition.transform.position;
		}
    }

	void sync_SetGUIContextInactiveIfNotCurrentContext(cWindow_Literature_Context l)
    {
		if (l != null && l != this.mCurrentContext)
        {
			l.gameObject.SetActive(false);
		}
	}

	public override void onBackdropClicked(cClickInfo clickInfoIn)
	{
		if (this.mDelaySinceActiveBeforeAcceptingClicks > 0)
		{
			return;
		}

		//book doesnt have a backdrop...
		if (this.mCurrentContext != this.mContext_Book)
		{
			this.processClose();
		}
	}

	public override bool button_HandleClick(cGUIButton bIn, cClickInfo clickInfoIn)
    {
		// Shoulder buttons turn pages even during the click delay and return true so the same
		// press cannot also close the window.
		if (clickInfoIn.mJoypad != null)
		{
			if (clickInfoIn.mJoypad_L1)
			{
				this.page_Change(-1);
				return true; //dont let player close on this keypress
			}
			if (clickInfoIn.mJoypad_R1)
			{
				this.page_Change(+1);
				return true; //dont let player close on this keypress
			}
		}

		if (this.mDelaySinceActiveBeforeAcceptingClicks > 0)
		{
			return true; //didnt do anything but didnt click either...?
		}

		if (bIn == this.mButton_Close)
		{
			this.processClose();
			return true;
		}

		if (this.mContext_Book)
        {
			if (bIn == this.mContext_Book.mButton_PageNext)
			{
				this.page_Change(1);
				return true;
			}
			if (bIn == this.mContext_Book.mButton_PagePrev)
			{
				this.page_Change(-1);
				return true;
			}
		}
		
		return false;
	}

    public override void button_HandleCancelOrBackRequest(cClickInfo clickInfoIn)
	{
		if (clickInfoIn.mJoypad_Cancel)
        {
			this.processClose();
        }
	}

	void processClose()
    {
		this.sfx_PlayGenericBack();
		this.setActive(false, true);
	}

	[NonSerialized]
	public float mDelaySinceActiveBeforeAcceptingClicks = 0.5f;
	
	public void Update()
	{
		base.Update();

		if (!this.mIsActive)
		{
			return;
		}
		if (this.mDelaySinceActiveBeforeAcceptingClicks > 0)
        {
			this.mDelaySinceActiveBeforeAcceptingClicks -= Time.deltaTime;
        }
	}
}
