/*
 * Tracks paging for a window's list: the current page index, the page count, next/prev buttons, a
 * page label and optional controller-button hints. initFromWindowFullyInit finds the buttons and
 * the label under a transform. The owning window sends clicks to button_HandleClick, and
 * page_Change wraps the index, requests a fade and calls the sync delegate so the owner can
 * redraw. The page-count setters and setCurrentPage clamp the index into 0..max-1.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class cGUIPageSystem
{
	public const int PAGE_INDEX_MAIN = 0; //The first page, where a menu shows its main content
	private cWindow mParentWindow;

	public TextMeshProUGUI mText_Page;

	public cGUIButton mButton_PageNext; 
	public cGUIButton mButton_PagePrev;
	private int mPage_Max = 1;
	private int mPage_Current;
	public Image mKeySprite_PageL;
	public Image mKeySprite_PageR;
	public Delegate_SyncFunction mSyncFunction;
	public cGUIModule_CanvasGroupFader mCanvasFaderOnPageTurn;



	public void initFromWindowFullyInit( cWindow w, cGUIModule_CanvasGroupFader canvasFaderOnPageTurn, Transform overrideParentTransformIn = null, Delegate_SyncFunction syncFunctionIn = null)
	{
		mParentWindow = w;
		if (overrideParentTransformIn == null)
		{
			overrideParentTransformIn = w.transform;
		}

		// The child names are fixed: buttonPageNext, buttonPagePrev and buttonPageMiddle/text. The
		// label is optional and stays null if its path is not found.
		mButton_PageNext = w.button_CreateFromUIImageTransform( overrideParentTransformIn.Find("buttonPageNext"));
		mButton_PagePrev = w.button_CreateFromUIImageTransform( overrideParentTransformIn.Find("buttonPagePrev")); 
		
		Transform t = overrideParentTransformIn.Find("buttonPageMiddle/text"); 
		if (t)
		{
			mText_Page = t.GetComponent<TextMeshProUGUI>();
		}

		mSyncFunction = syncFunctionIn; 

		mCanvasFaderOnPageTurn = canvasFaderOnPageTurn;
	}

	public void setKeySprites(Image ksL, Image ksR)
	{
		mKeySprite_PageL = ksL;
		mKeySprite_PageR = ksR;

		if ((mKeySprite_PageL == null) && (mKeySprite_PageR == null))
			return; 

		// On consoles the shoulder-button sprites are shown, each one only if the platform
		// supplies it. On other platforms both hints are hidden.
		if (cUtil.isConsole())
		{
			mKeySprite_PageL.sprite = cPlatform.mSprite_Button_L1;
			mKeySprite_PageR.sprite = cPlatform.mSprite_Button_R1;
			mKeySprite_PageL.enabled = (mKeySprite_PageL.sprite != null);
			mKeySprite_PageR.enabled = (mKeySprite_PageR.sprite != null);
		}
		else
		{
			mKeySprite_PageL.enabled = false;
			mKeySprite_PageR.enabled = false;
		}
	}


	public void setText()
	{
		if (mText_Page != null)
		{
			// Pages are shown one-based, so index 0 of 3 reads as 1/3.
			mText_Page.text = cLanguage.GUI_PAGE + (mPage_Current + 1).ToString() + "/" + mPage_Max.ToString();
		}
	}

	public void setText( string stringIn, bool addPageCountToThis = false )
	{
		if (mText_Page != null)
		{
			if (addPageCountToThis)
			{
				mText_Page.text = stringIn + " " + (mPage_Current + 1).ToString() + "/" + mPage_Max.ToString();
			}
			else
			{
				mText_Page.text = stringIn; 
			}
		}
	}

	public int getCurrentPage()
	{
		if (mPage_Current >= mPage_Max)
		{
			mPage_Current = mPage_Max - 1;
		}
		return mPage_Current;
	}
	public void setCurrentPage( int pageIn, bool flickerNow = false )
	{
		mPage_Current = pageIn;

		if (mPage_Current >= mPage_Max)
		{
			mPage_Current = mPage_Max - 1;
		}
		if (mPage_Current < 0)
		{
			mPage_Current = 0;
		}

		if (flickerNow && ( mCanvasFaderOnPageTurn != null))
		{
			mCanvasFaderOnPageTurn.requestFade();
		}
	}



	public int getMaxPage()
	{
		return mPage_Max;
	}
	public void setMaxPages( int valIn )
	{
		mPage_Max = valIn;
		if (mPage_Current >= mPage_Max)
		{
			mPage_Current = mPage_Max - 1;
		}
		// This check comes after the upper clamp, so a max of 0 leaves the index at 0 rather than
		// -1.
		if (mPage_Current < 0)
		{
			mPage_Current = 0;
		}
	}
	public void setMaxPages( int totalInArray, int totalDisplayed )
	{
		// Ceiling division: 25 items at 10 per page gives 2 + 1 = 3 pages, and 20 items gives
		// exactly 2. totalDisplayed must be nonzero. 0 items gives 0 pages, and the index then
		// clamps to 0.
		mPage_Max = (totalInArray % totalDisplayed == 0 ? 0 : 1) + (totalInArray / totalDisplayed);
		if (mPage_Current >= mPage_Max)
		{
			mPage_Current = mPage_Max - 1;
		}
		if (mPage_Current < 0)
		{
			mPage_Current = 0;
		}
	}


	public void page_Change( int modifyValIn, bool playSound = true)
	{
		// Steps past either end wrap around: +1 from the last page goes to page 0, and -1 from
		// page 0 goes to the last page. An overshoot of any size lands on page 0 or the last page
		// rather than wrapping by the remainder.
		mPage_Current += modifyValIn;
		if (mPage_Current >= mPage_Max)
		{
			//wrap
			mPage_Current = 0;
		}
		else if (mPage_Current < 0)
		{
			mPage_Current = mPage_Max - 1;
		}

		if (mCanvasFaderOnPageTurn != null)
		{
			mCanvasFaderOnPageTurn.requestFade();
		}

		// The label text is not refreshed here; it changes only when setText is called.
		if (mSyncFunction != null)
		{
			mSyncFunction(); 
		}
	}


	public bool button_HandleClick( cGUIButton bIn )
	{
		// A page system that was never initialised returns false, as it does for any unrelated
		// button.
		if (mParentWindow == null)
		{
			return false;
		}

		// Returns true when the click was on a paging button, which tells the caller the click has
		// been handled.
		if (bIn == mButton_PageNext)
		{
			page_Change(1);
			return true;
		}
		else if (bIn == mButton_PagePrev)
		{
			page_Change(-1);
			return true;
		}
		return false; 
	}


	public delegate void Delegate_SyncFunction();
}
