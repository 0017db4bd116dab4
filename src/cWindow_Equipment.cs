/*
 * Runs the equipment window. fullyInit builds one cGUIButtonCollection_EquipSlot per child of
 * m_EquipSlotParent, up to DBEquipSlot.mTotal, and gives the page system a fader and syncToPlayer
 * as its sync callback. Activation resets to the first page, syncs and slides the window in from
 * offscreen. Clicks turn pages through the page buttons or the joypad shoulder buttons, close the
 * window, or start a drag of an equipped item through the player's drag-and-drop manager. Joypad
 * navigation is a fixed loop over the first two slots, Close and the page buttons.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class cWindow_Equipment : cWindow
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
		this.mPositionAnchorX = 0f;
		this.mPositionAnchorY = 0.5f;
		this.windowPosition_Set();
		this.backdrop_Create(base.transform.Find("backdrop"), null);
		this.mButton_Close = this.button_CreateFromUIImageTransform(base.transform.Find("buttonClose"), null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_BACK);
		if (this.m_EquipSlotParent)
		{
			// Uses the smaller of the slot total and the child count: with 8 slot types but 6
			// children, 6 slots are made.
			int slotCount = Mathf.Min(DBEquipSlot.mTotal, this.m_EquipSlotParent.childCount);
			this.mButton_EquipSlot = new cGUIButtonCollection_EquipSlot[slotCount];
			for (int i = 0; i < slotCount; i++)
			{
				Transform child = this.m_EquipSlotParent.GetChild(i);
				if (child)
				{
					this.mButton_EquipSlot[i] = new cGUIButtonCollection_EquipSlot(child.gameObject, this, i);
				}
			}
		}
		// The parameterless syncToPlayer overload is the one that matches the page system's sync
		// delegate.
		this.m_PageSystem.initFromWindowFullyInit(this, this.m_FaderOnPageTurn, null, new cGUIPageSystem.Delegate_SyncFunction(this.syncToPlayer));
		this.m_PageSystem.setKeySprites(this.mKeySprite_PageL, this.mKeySprite_PageR);
		this.buttons_RecalcAllPixelSizes();
		this.joypad_SetupMapping();
	}

	public void setTitle(string s)
	{
		if (this.m_Title)
		{
			this.m_Title.text = s;
		}
	}

	public override void onActivated()
	{
		// Starts at page 0 each time the window opens, before syncing.
		this.m_PageSystem.setCurrentPage(0, false);
		this.syncToPlayer();
		this.windowPosition_SetAutoMove_FromOffscreenToOnScreen();
	}

	public override void onDeactivated()
	{
		if (this.mLinkedPlayer != null && this.mLinkedPlayer.mPlayerWindow != null)
		{
			this.mLinkedPlayer.mPlayerWindow.closeNotify(this);
		}
	}

	public override cGUIButton joypad_GetDefaultButtonFromJoypadComeIntoScope(bool isFromADifferentWindow = false, bool forceFromJoypadReEnterGame = false)
	{
		return this.mButton_EquipSlot[0].mInvSlotButton;
	}

	private void joypad_SetupMapping()
	{
		this.joypad_CreateExtension(cJoypadExtension_Window.NAVIGATIONTYPE_PREBAKED);
		// The mapping reads slots 0 and 1, so at least two equip slot children are needed.
		cGUIButton firstSlotButton = this.mButton_EquipSlot[0].mInvSlotButton;
		cGUIButton secondSlotButton = this.mButton_EquipSlot[1].mInvSlotButton;
		cWindow[] navToRight = this.mLinkedPlayer.mPlayerWindow.mWindowArray_PossibleGUINavToRight;
		// Up and down cycle through slot 0, slot 1, Close, Next page and back to slot 0. Left goes
		// to Previous page from every button but Previous itself, whose left leads to the player
		// window's neighbours and whose right leads to Next.
		firstSlotButton.joypad_CreateExtension(0.8f, 0.6f).setU(this.m_PageSystem.mButton_PageNext).setD(secondSlotButton).setL(this.m_PageSystem.mButton_PagePrev).setR(navToRight);
		secondSlotButton.joypad_CreateExtension(0.8f, 0.6f).setU(firstSlotButton).setD(this.mButton_Close).setL(this.m_PageSystem.mButton_PagePrev).setR(navToRight);
		this.mButton_Close.joypad_CreateExtension(0.8f, 0.6f).setU(secondSlotButton).setD(this.m_PageSystem.mButton_PageNext).setL(this.m_PageSystem.mButton_PagePrev).setR(navToRight);
		this.m_PageSystem.mButton_PageNext.joypad_CreateExtension(0.8f, 0.6f).setU(this.mButton_Close).setD(firstSlotButton).setL(this.m_PageSystem.mButton_PagePrev).setR(navToRight);
		this.m_PageSystem.mButton_PagePrev.joypad_CreateExtension(0.8f, 0.6f).setU(this.mButton_Close).setD(firstSlotButton).setL(navToRight).setR(this.m_PageSystem.mButton_PageNext);
	}

	public void syncToPlayer()
	{
		// Forwards with firstTime set to true.
		this.syncToPlayer(true);
	}

	public void syncToPlayer(bool firstTime)
	{
		if (!this.mIsActive)
		{
			return;
		}
	}

	public override bool button_HandleClick(cGUIButton bIn, cClickInfo clickInfoIn)
	{
		if (clickInfoIn.mJoypad != null)
		{
			// On a joypad, L1 turns back one page and R1 turns forward one, whatever button is
			// hovered.
			if (clickInfoIn.mJoypad_L1)
			{
				this.m_PageSystem.page_Change(-1, true);
				return true;
			}
			if (clickInfoIn.mJoypad_R1)
			{
				this.m_PageSystem.page_Change(1, true);
				return true;
			}
		}
		if (bIn == this.mButton_Close)
		{
			this.setActive(false, true);
			this.sfx_PlayGenericBack();
			return true;
		}
		// Page buttons are checked after Close and before the equip slots.
		if (this.m_PageSystem.button_HandleClick(bIn))
		{
			return true;
		}
		for (int i = 0; i < this.mButton_EquipSlot.Length; i++)
		{
			if (this.mButton_EquipSlot[i].mInvSlotButton == bIn)
			{
				// A mouse left-click or touch starts a drag of the slot's item and returns true. A
				// joypad press starts the same drag but then leaves with false, and any other
				// click stops the search.
				if (clickInfoIn.mMouse_LeftClick || clickInfoIn.mTouch != null)
				{
					this.mLinkedPlayer.mDragAndDropManager.setDrag_FromEquipment(clickInfoIn, this.mButton_EquipSlot[i].mInvSlotButton.mLinkedItem, this.mButton_EquipSlot[i].mInvSlotButton);
					return true;
				}
				if (clickInfoIn.mJoypad == null)
				{
					break;
				}
				this.mLinkedPlayer.mDragAndDropManager.setDrag_FromEquipment(clickInfoIn, this.mButton_EquipSlot[i].mInvSlotButton.mLinkedItem, this.mButton_EquipSlot[i].mInvSlotButton);
				break;
			}
		}
		return false;
	}

	public override void button_HandleCancelOrBackRequest(cClickInfo clickInfoIn)
	{
		this.setActive(false, true);
		this.sfx_PlayGenericBack();
	}

	public override void button_HandleNewHoverFromJoypad(cGUIButton bIn, Vector2 positionIn)
	{
	}

	private cGUIButton mButton_Close;

	public Transform m_EquipSlotParent;

	/// <summary>
	/// Built in fullyInit and sized by the smaller of DBEquipSlot.mTotal and the child count.
	/// </summary>
	[NonSerialized]
	public cGUIButtonCollection_EquipSlot[] mButton_EquipSlot;

	public TextMeshProUGUI[] mEquip_ItemName;

	public TextMeshProUGUI[] mStat_Attack;

	public TextMeshProUGUI[] mStat_Defence;

	public TextMeshProUGUI m_Title;

	public TextMeshProUGUI mStat_MaxHP;

	public TextMeshProUGUI mStat_MaxMP;

	public TextMeshProUGUI mStat_CurrentHP;

	public TextMeshProUGUI mStat_CurrentMP;

	public TextMeshProUGUI mStat_Level;

	public Image m_ProfilePic;

	public Image m_ProfilePic_ExtraPlayerOnly;

	public cGUIModule_CanvasGroupFader m_FaderOnPageTurn;

	public cGUIModule_ProgressBar_Juiced m_Bar_HP;

	public cGUIModule_ProgressBar_Juiced m_Bar_MP;

	public cGUIModule_ProgressBar_Juiced m_Bar_EXP;

	public Image mKeySprite_PageL;

	public Image mKeySprite_PageR;

	[NonSerialized]
	public cEntity m_ResolvedTargetEntity;

	/// <summary>
	/// Created with the window; fullyInit binds it to this window and its page-turn fader.
	/// </summary>
	public cGUIPageSystem m_PageSystem = new cGUIPageSystem();
}
