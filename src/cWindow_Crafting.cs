/*
 * Drives a crafting window where a player places ingredients in slots, a recipe is resolved from
 * them, a quantity is picked, a timing minigame runs while a cRecipeActivity crafts, and the
 * result is then offered for collection. Everything branches on the activity's state: no activity
 * or an inactive one means waiting, then crafting, then finished. craftState_SetFromRecipeActivity
 * and syncFull both use this same three-way test. fullyInit must run before the buttons are
 * touched, and most entry points call it first since it only acts once. Slot edits go through
 * setItemSlot_Final and usually end in syncFull, Update redraws the minigame each frame while
 * crafting, and starting, cancelling and collecting are handed to cGameChanger.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// The seven per-type module fields are not assigned in this class, and only the one held in
/// mCurrentCraftType_Module is kept active.
/// </summary>
public class cWindow_Crafting : cWindow {
	
	/// <summary>
	/// Closes the window without touching the craft in progress.
	/// </summary>
	private cGUIButton mButton_Close;
	/// <summary>
	/// Clears the slots while waiting, requests a cancel while crafting, and is greyed out once the
	/// job has finished.
	/// </summary>
	protected cGUIButton mButton_Cancel;
	/// <summary>
	/// Starts crafting while waiting and collects the result when finished; it is hidden during
	/// crafting.
	/// </summary>
	public cGUIButton mButton_Confirm;
	/// <summary>
	/// Opens the recipe chooser; it is active only in the waiting state, which also makes it the
	/// default joypad button then.
	/// </summary>
	protected cGUIButton mButton_Recipes;
	
	private TextMeshProUGUI mText_Title;
	/// <summary>
	/// Skill the window crafts for. Items whose crafting skills don't include it are refused from
	/// slots, and its mSkillType selects the player's cSkill.
	/// </summary>
	public cSkillData mRelatedSkillData;
	protected TextMeshProUGUI mText_Skill;
	protected cGUIProgressBar mBar_Skill;
	/// <summary>
	/// Each quantity button carries its signed step, from -100 to +100, in mQuantityMod, which
	/// button_HandleClick reads.
	/// </summary>
	protected cWindow_Crafting_QuantityButton mMinus100;
	protected cWindow_Crafting_QuantityButton mMinus10;
	protected cWindow_Crafting_QuantityButton mMinus1;
	protected cWindow_Crafting_QuantityButton mPlus100;
	protected cWindow_Crafting_QuantityButton mPlus10;
	protected cWindow_Crafting_QuantityButton mPlus1;

	/// <summary>
	/// Updated through set() by craftState_SetFromRecipeActivity whenever it receives a map
	/// position; a null position leaves the last one in place.
	/// </summary>
	public cMapPosition mMapPosition_Source_Mem = new cMapPosition(0f, 0f, 0);

	// Type specific modules
	public cWindow_CraftingModule_Alchemy mModule_Alchemy;
	public cWindow_CraftingModule_ArmourSmith mModule_ArmourSmith;
	public cWindow_CraftingModule_Cooking mModule_Cooking;
	public cWindow_CraftingModule_JewelCraft mModule_JewelCraft;
	public cWindow_CraftingModule_Smelting mModule_Smelting;
	public cWindow_CraftingModule_WeaponSmith mModule_WeaponSmith;
	public cWindow_CraftingModule_MagicWeaving mModule_MagicWeaving;
	/// <summary>
	/// Points at one of the modules above and is set by setModuleAndSkill. The state and sync
	/// methods use it without null checks, so it must be assigned before they run.
	/// </summary>
	[NonSerialized]
	public cWindow_CraftingModule mCurrentCraftType_Module;
	
	// Common
	public cWindow_Crafting_ItemDataSlots mItemDataSlots = new cWindow_Crafting_ItemDataSlots();
	/// <summary>
	/// One button per child of itemSlotContainer. Index i shows mItemDataSlots.mItemDataSlot[i],
	/// and mItemDataSlots holds parallel per-slot quantity arrays sized in fullyInit.
	/// </summary>
	public cGUIButton_InvSlot[] mInvSlots;
	public cGUIButton_InvSlot mInvSlot_Result;
	/// <summary>
	/// Recipe matched to the slots or chosen from the journal; null shows the question mark and
	/// "Nothing" as the result.
	/// </summary>
	public cRecipeData mRecipeResolvedCurrent;
	[NonSerialized]
	public bool mRecipeResolvedCurrent_WasManuallyChosen = false;
	/// <summary>
	/// Kept between 1 and mCurrentRequestedQuantity_MAX by setQuantity_Modify and the waiting sync,
	/// and reset to 1 whenever the resolved recipe changes.
	/// </summary>
	[NonSerialized]
	public int mCurrentRequestedQuantity = 1; //This may be lower or higher than what mRecipeActivity has queued up.
	/// <summary>
	/// Recomputed in the waiting sync from the recipe and inventory, falling back to 1 when there
	/// is no recipe; the 1000 only holds before the first such sync.
	/// </summary>
	[NonSerialized]
	public int mCurrentRequestedQuantity_MAX = 1000;
	
	public TextMeshProUGUI mText_Success;
	[NonSerialized]
	public GameObject mGameObject_Result_QuestionMark;
	/// <summary>
	/// Current craft job. Null or STATE_INACTIVE means waiting, and its state decides which branch
	/// every sync and click handler takes.
	/// </summary>
	public cRecipeActivity mRecipeActivity;
	
	// Minigame
	[NonSerialized]
	public GameObject mCrafting_MainGameObject;
	[NonSerialized]
	public Image mCrafting_MinigameBar;
	[NonSerialized]
	public Transform mCrafting_Cursor;
	/// <summary>
	/// Local x of cursorMin, the zero point of the cursor in syncMinigame.
	/// </summary>
	[NonSerialized]
	public float mCrafting_Cursor_OriginalPositionX;
	/// <summary>
	/// Local x distance from cursorMin to cursorMax, which the cursor travels as the minigame value
	/// goes from 0 to 1.
	/// </summary>
	[NonSerialized]
	public float mCrafting_Cursor_MaxW;
	public cGUIButton mCrafting_Action;
	protected TextMeshProUGUI mCrafting_ProgressText;
	protected cGUIProgressBar mCrafting_ProgressBar;
	[NonSerialized]
	public TextMeshProUGUI mCrafting_Minigame_Text_Low;
	[NonSerialized]
	public TextMeshProUGUI mCrafting_Minigame_Text_Mid;
	[NonSerialized]
	public TextMeshProUGUI mCrafting_Minigame_Text_High;
	
	/// <summary>
	/// Keeps the authored scale and marks the window non-critical before any other setup.
	/// </summary>
	void Awake() {
		this.mOriginalLocalScale = this.transform.localScale;
		this.mWindowType = cWindow.WINDOWTYPE_NONCRITICAL;
	}
	
	// Use this for initialization
	void Start () {
		// The window starts hidden and is later shown through setActive, for example by
		// setActive_AsResumeCrafting.
		this.gameObject.SetActive (false);
	}
	
	/// <summary>
	/// Looks up children by path and wraps them as buttons, guarded by mHasFullyInit so repeated
	/// calls from the sync and state methods do nothing. Optional labels are null-checked, but
	/// itemSlotContainer, Crafting, Crafting/Minigame and, when cursorMin exists, cursorMax are
	/// dereferenced directly and must be present. The joypad mapping at the end also needs
	/// mLinkedPlayer and its mPlayerWindow to be set.
	/// </summary>
	public override void fullyInit () {
		if (this.mHasFullyInit) {
			return;
		}
		this.mHasFullyInit = true;
		// Anchored at the left edge and centred vertically before the position is applied.
		this.mPositionAnchorX = 0.0f;
		this.mPositionAnchorY = 0.5f;
		this.windowPosition_Set();
		this.backdrop_Create (this.transform.Find("backdrop"));
		this.mButton_Close = this.button_CreateFromUIImageTransform(this.transform.Find("buttonClose"), null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_BACK);
		this.mButton_Cancel = this.button_CreateFromUIImageTransform(this.transform.Find("buttonCancel"), null, BUTTONTYPE_EXTERNAL, cWindow.AUDIOTYPE_BACK);
		this.mButton_Confirm = this.button_CreateFromUIImageTransform(this.transform.Find("buttonConfirm"), null, BUTTONTYPE_EXTERNAL, cWindow.AUDIOTYPE_CONFIRM);
		this.mButton_Recipes = this.button_CreateFromUIImageTransform(this.transform.Find("buttonRecipes"), null, BUTTONTYPE_EXTERNAL, cWindow.AUDIOTYPE_NORMALCLICK);
		
		Transform t = this.transform.Find ("imgNamebar/text");
		if (t) {
			this.mText_Title = t.GetComponent<TextMeshProUGUI>();
		}
		
		t = this.transform.Find ("Result/result/text");
		if (t) {
			this.mGameObject_Result_QuestionMark = t.gameObject;
		}
		
		t = this.transform.Find ("Skill/text");
		if (t) {
			this.mText_Skill = t.GetComponent<TextMeshProUGUI>();
		}
		
		t = this.transform.Find ("Skill/bar");
		if (t) {
			this.mBar_Skill = t.GetComponent<cGUIProgressBar>();
		}
		
		t = this.transform.Find ("minus100");
		if (t) {
			// Each quantity button is only created when its child exists, yet the joypad mapping
			// and state code later use all six without checks.
			this.mMinus100 = new cWindow_Crafting_QuantityButton (this, t, -100);
		}
		
		t = this.transform.Find ("minus10");
		if (t) {
			this.mMinus10 = new cWindow_Crafting_QuantityButton (this, t, -10);
		}
		
		t = this.transform.Find ("minus1");
		if (t) {
			this.mMinus1 = new cWindow_Crafting_QuantityButton (this, t, -1);
		}
		
		t = this.transform.Find ("plus100");
		if (t) {
			this.mPlus100 = new cWindow_Crafting_QuantityButton (this, t, 100);
		}
		
		t = this.transform.Find ("plus10");
		if (t) {
			this.mPlus10 = new cWindow_Crafting_QuantityButton (this, t, 10);
		}
		
		t = this.transform.Find ("plus1");
		if (t) {
			this.mPlus1 = new cWindow_Crafting_QuantityButton (this, t, 1);
		}
		
		// Slots.
		Transform slot_container = this.transform.Find ("itemSlotContainer");
		// The slot count comes from the prefab's children, so adding a child slot enlarges both
		// arrays with no code change.
		int ccInventorySlotsToUse = slot_container.childCount;
		this.mItemDataSlots.createArrays (ccInventorySlotsToUse);
		this.mInvSlots = new cGUIButton_InvSlot[ccInventorySlotsToUse];
		for (int i = 0; i < ccInventorySlotsToUse; i += 1) {
			this.mInvSlots[i] = this.button_CreateFromUIImageTransform_AsInvSlot(slot_container.GetChild(i), null, cWindow.AUDIOTYPE_NORMALCLICK);
			// Every slot starts empty.
			this.mInvSlots[i].setFromItem(null, null, false);
		}
		
		//Result
		this.mInvSlot_Result = this.button_CreateFromUIImageTransform_AsInvSlot(this.transform.Find ("Result/buttonItemSlot"), null, cWindow.AUDIOTYPE_NORMALCLICK);
		
		// Crafting.
		Transform tCrafting = this.transform.Find ("Crafting");
		if (tCrafting) {
			this.mCrafting_MainGameObject = tCrafting.gameObject;
		}
		Transform tMinigame = tCrafting.Find ("Minigame");
		t = tMinigame.Find ("cursorMin");
		if (t) {
			this.mCrafting_Cursor = t;
			// cursorMax only supplies the far end of the track and is hidden afterwards.
			this.mCrafting_Cursor_OriginalPositionX = t.localPosition.x;
			t = tMinigame.Find ("cursorMax");
			this.mCrafting_Cursor_MaxW = t.localPosition.x - this.mCrafting_Cursor_OriginalPositionX;
			t.gameObject.SetActive(false);
		}
		t = tMinigame.Find ("button");
		if (t) {
			this.mCrafting_Action = this.button_CreateFromUIImageTransform(t, null, BUTTONTYPE_EXTERNAL, cWindow.AUDIOTYPE_NONE);
		}
		t = tMinigame.Find ("textLow");
		if (t) {
			this.mCrafting_Minigame_Text_Low = t.GetComponent<TextMeshProUGUI>();
		}
		t = tMinigame.Find ("textMid");
		if (t) {
			this.mCrafting_Minigame_Text_Mid = t.GetComponent<TextMeshProUGUI>();
		}
		t = tMinigame.Find ("textHigh");
		if (t) {
			this.mCrafting_Minigame_Text_High = t.GetComponent<TextMeshProUGUI>();
		}
		t = tMinigame.Find ("bar");
		if (t) {
			this.mCrafting_MinigameBar = t.GetComponent<Image>();
		}
		// The progress bar and its label sit under Crafting/Progress, outside the Minigame child.
		t = this.transform.Find ("Crafting/Progress/bar/bar");
		if (t) {
			this.mCrafting_ProgressBar = t.GetComponent<cGUIProgressBar>();
		}		
		t = this.transform.Find ("Crafting/Progress");
		if (t) {
			this.mCrafting_ProgressText = t.GetComponent<TextMeshProUGUI>();
		}		
		
		// Sort out pixel size.
		this.buttons_RecalcAllPixelSizes ();
		
		// Joypad.
		this.joypad_SetupMapping();
	}
	
	/// <summary>
	/// Shows the window and redraws it without the first-time path, so the placed slots and the
	/// chosen recipe survive.
	/// </summary>
	public void setActive_AsResumeCrafting () {
		this.setActive(true, notifyJoypad: true);
		this.syncFull(false);
	}
	
	/// <summary>
	/// Calls setAsInactive_IfNot on each assigned module with the one to keep; unassigned module
	/// fields are skipped.
	/// </summary>
	public void setModule_AllInactive_Except (cWindow_CraftingModule exceptionIn) {
		if (this.mModule_Alchemy) {
			this.mModule_Alchemy.setAsInactive_IfNot(exceptionIn);
		}
		
		if (this.mModule_ArmourSmith) {
			this.mModule_ArmourSmith.setAsInactive_IfNot(exceptionIn);
		}
		
		if (this.mModule_Cooking) {
			this.mModule_Cooking.setAsInactive_IfNot(exceptionIn);
		}
		
		if (this.mModule_JewelCraft) {
			this.mModule_JewelCraft.setAsInactive_IfNot(exceptionIn);
		}
		
		if (this.mModule_Smelting) {
			this.mModule_Smelting.setAsInactive_IfNot(exceptionIn);
		}
		
		if (this.mModule_WeaponSmith) {
			this.mModule_WeaponSmith.setAsInactive_IfNot(exceptionIn);
		}
		
		if (this.mModule_MagicWeaving) {
			this.mModule_MagicWeaving.setAsInactive_IfNot(exceptionIn);
		}
	}
	
	/// <summary>
	/// Only stores both values. Nothing redraws until syncFull, which activates the module on its
	/// first-time or changed-state path.
	/// </summary>
	public void setModuleAndSkill (cWindow_CraftingModule m, cSkillData skillDataIn) {
		this.mCurrentCraftType_Module = m;
		this.mRelatedSkillData = skillDataIn;
	}
	
	/// <summary>
	/// No sync happens here, so callers follow with syncFull. A non-null recipe makes the waiting
	/// sync recalculate points for it instead of searching the recipe database.
	/// </summary>
	public void setRecipe_DoesntAutoSync (cRecipeData r, bool wasChosenFromRecipeJournal) {
		this.mRecipeResolvedCurrent = r;
		this.mRecipeResolvedCurrent_WasManuallyChosen = wasChosenFromRecipeJournal;
	}
	
	/// <summary>
	/// Compares by reference over the used slots only, and returns -1 when that same cItemData
	/// object isn't placed.
	/// </summary>
	public int getInvSlotButtonIndex_FromItemData(cItemData itemDataIn) {
		for (int i = 0; i < this.mItemDataSlots.mCurrentTotalSlots; i += 1) {
			if (this.mItemDataSlots.mItemDataSlot[i] == itemDataIn) {
				return i;
			}
		}
		return -1;
	}
	
	/// <summary>
	/// Range-checked lookup for indices that come from the recipe activity; an out-of-range index
	/// gives null so callers can skip it.
	/// </summary>
	public cGUIButton_InvSlot getInvSlotButtonSafe (int indexIn) {
		if (indexIn < 0 || indexIn >= this.mInvSlots.Length) {
			return null;
		}
		
		return this.mInvSlots[indexIn];
	}
	
	/// <summary>
	/// fullyInit runs first so the slot arrays exist before they are cleared.
	/// </summary>
	public void resetAllItemData () {
		this.fullyInit ();
		this.mItemDataSlots.resetAll ();
	}
	
	public void setTitle (string s) {
		if (this.mText_Title) {
			this.mText_Title.text = s;
		}
	}
	
	/// <summary>
	/// Adds the step, then clamps to at least 1 and at most MAX. For example, 5 with -10 gives -5,
	/// which is clamped to 1, and 950 with +100 against a MAX of 1000 gives 1000. The lower clamp
	/// runs first, so a MAX below 1 wins.
	/// </summary>
	public void setQuantity_Modify (int modValueIn, bool syncNow = true) {
		this.mCurrentRequestedQuantity += modValueIn;
		if (this.mCurrentRequestedQuantity < 1) {
			this.mCurrentRequestedQuantity = 1;
		}
		
		if (this.mCurrentRequestedQuantity >= this.mCurrentRequestedQuantity_MAX) {
			this.mCurrentRequestedQuantity = this.mCurrentRequestedQuantity_MAX;
		}
		
		if (syncNow) {
			this.syncFull();
		}
	}
	
	public void setResultText_Chance (float chanceIn) {
		if (this.mText_Success) {
			// The chance is a fraction from 0 to 1, and the cast truncates, so 0.756 shows as 75%.
			this.mText_Success.text = "Result: " + ((int)((chanceIn * 100.0f))).ToString() + "% Success";
		}
	}
	
	public void setResultText_Nothing () {
		if (this.mText_Success) {
			this.mText_Success.text = "Result: Nothing";
		}
	}
	
	/// <summary>
	/// This check can change other slots. It refuses null items and items whose crafting skills
	/// lack mRelatedSkillData. When the item is a required flexible extra ingredient and the
	/// current recipe needs at least one, every other slot holding that kind is emptied, so only
	/// one remains.
	/// </summary>
	public bool canPutItemInSlot (int indexIn, cItemData itemDataIn) {
		if (itemDataIn == null) {
			return false;
		}
		
		if (itemDataIn.skill_Crafting_Contains(this.mRelatedSkillData) == false) {
			return false;
		}
		
		//Remove existing flexi-ingredients?
		if (this.mRecipeResolvedCurrent != null && itemDataIn.mCraftData_CanBeNull != null && itemDataIn.mCraftData_CanBeNull.mCraftBuff == DBRecipe.CRAFTBUFF_EXTRAINGREDIENTTHATISREQUIRED && this.mRecipeResolvedCurrent.mExtraIngredientsThatsFlexible_AtLeastOneIsRequired) {
			for (int i = 0; i < this.mItemDataSlots.mCurrentTotalSlots; i += 1) {
				if (indexIn != i) {
					if (this.mItemDataSlots.mItemDataSlot[i] != null && this.mItemDataSlots.mItemDataSlot[i].mCraftData_CanBeNull != null && this.mItemDataSlots.mItemDataSlot[i].mCraftData_CanBeNull.mCraftBuff == DBRecipe.CRAFTBUFF_EXTRAINGREDIENTTHATISREQUIRED) {
						// Written with doChecks off and no sync, so it doesn't re-enter this check
						// or redraw mid-loop; the caller's sync covers it.
						this.setItemSlot_Final(i, null, false, false);
					}
				}
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Picks the first slot whose button shows no linked item and overwrites slot 0 when all are
	/// taken. A null item clears the chosen slot.
	/// </summary>
	public void addToAvailableItemSlot (cItem itemIn, bool syncNow = true) {
		int iThisSlotToUse = -1;
		for (int i = 0; i < this.mItemDataSlots.mCurrentTotalSlots; i += 1) {
			// Reads the button's mLinkedItem rather than mItemDataSlot to decide whether the slot
			// is free.
			if (this.mInvSlots[i].mLinkedItem == null) {
				iThisSlotToUse = i;
				break;
			}
		}
		
		if (iThisSlotToUse < 0) {
			iThisSlotToUse = 0;
		}
		
		this.setItemSlot_Final(iThisSlotToUse, itemIn != null ? itemIn.mItemData : null, syncNow);
	}
	
	/// <summary>
	/// Finds the slot by button identity; a button that isn't one of the used slots is ignored.
	/// </summary>
	public void setItemSlot (cGUIButton_InvSlot buttonIn, cItem itemIn, bool syncNow = true) {
		for (int i = 0; i < this.mItemDataSlots.mCurrentTotalSlots; i += 1) {
			if (buttonIn == this.mInvSlots[i]) {
				this.setItemSlot_Final(i, itemIn != null ? itemIn.mItemData : null, syncNow);
				return;
			}
		}
	}
	
	/// <summary>
	/// Both writes skip the sync and still pass through the checks in setItemSlot_Final, then one
	/// syncFull follows. A button not among the used slots keeps index -1, so only the other write
	/// takes effect, and a refused item leaves its target slot empty.
	/// </summary>
	public void setItemSlot_Swap (cGUIButton_InvSlot buttonIn1, cGUIButton_InvSlot buttonIn2) {
		if (buttonIn1 == buttonIn2) {
			return;
		}
		
		cItemData dataTemp1 = null;
		cItemData dataTemp2 = null;
		int tempIndex1 = -1;
		int tempIndex2 = -1;
		
		for (int i = 0; i < this.mItemDataSlots.mCurrentTotalSlots; i += 1) {
			if (buttonIn1 == this.mInvSlots[i]) {
				dataTemp1 = this.mItemDataSlots.mItemDataSlot[i];
				tempIndex1 = i;
			}
			
			if (buttonIn2 == this.mInvSlots[i]) {
				dataTemp2 = this.mItemDataSlots.mItemDataSlot[i];
				tempIndex2 = i;
			}
		}
		
		this.setItemSlot_Final(tempIndex1, dataTemp2, false);
		this.setItemSlot_Final(tempIndex2, dataTemp1, false);
		
		this.syncFull();
	}
	
	
	
	
	/// <summary>
	/// The one place slot data is written with checks. An out-of-range index does nothing, and a
	/// refused item becomes a clear of that slot. For example, putting item A in slot 2 while slot
	/// 0 already holds A leaves A only in slot 2.
	/// </summary>
	public void setItemSlot_Final (int indexIn, cItemData itemDataIn, bool syncNow = true, bool doChecks = true) {
		if (indexIn < 0 || indexIn >= this.mItemDataSlots.mCurrentTotalSlots) {
			return;
		}
		
		//Can do it? First we have to apply this item data to verify its requirements.
		if (doChecks && this.canPutItemInSlot(indexIn, itemDataIn) == false) {
			itemDataIn = null;
		}
		
		this.mItemDataSlots.mItemDataSlot[indexIn] = itemDataIn;
		if (itemDataIn != null) {
			//Some recipes wont allow the same item in multiple slots, therefore clear wherever its located if its already present.
			for (int i = 0; i < this.mItemDataSlots.mCurrentTotalSlots; i += 1) {
				// Matches the same cItemData object by reference, not an equal item.
				if (i != indexIn && this.mItemDataSlots.mItemDataSlot[i] == itemDataIn) {
					this.mItemDataSlots.mItemDataSlot[i] = null;
				}
			}
		}
		
		if (syncNow) {
			this.syncFull();
		}
	}
	
	/// <summary>
	/// Slides the window in from offscreen each time it is shown.
	/// </summary>
	public override void onActivated () {
		this.windowPosition_SetAutoMove_FromOffscreenToOnScreen ();
	}
	
	/// <summary>
	/// Lets the owning player window know this window has closed.
	/// </summary>
	public override void onDeactivated () {
		if (this.mLinkedPlayer != null && this.mLinkedPlayer.mPlayerWindow != null) {
			this.mLinkedPlayer.mPlayerWindow.closeNotify(this);
		}
	}
	
	/// <summary>
	/// Recipes is active only while waiting, so the joypad lands there in that state and on Confirm
	/// in the other states.
	/// </summary>
	public override cGUIButton joypad_GetDefaultButtonFromJoypadComeIntoScope (bool isFromADifferentWindow = false, bool forceFromJoypadReEnterGame = false) {
		if (this.mButton_Recipes.isActive()) {
			return this.mButton_Recipes;
		} else {
			return this.mButton_Confirm;
		}
	}
	
	/// <summary>
	/// Builds prebaked joypad navigation, where each setU/setD/setL/setR call lists one or more
	/// targets for that direction. mWindowArray_PossibleGUINavToRight links out to neighbouring
	/// windows, so this needs mLinkedPlayer.mPlayerWindow set.
	/// </summary>
	private void joypad_SetupMapping () {
		// Joypad mapping.
		this.joypad_CreateExtension (cJoypadExtension_Window.NAVIGATIONTYPE_PREBAKED);
		
		//From: Close.
		this.mButton_Close.joypad_CreateExtension ().setU (this.mButton_Cancel)
		.setD (this.mButton_Recipes, this.mCrafting_Action)
		.setR (this.mButton_Confirm, this.mButton_Cancel, this.mInvSlot_Result);
		
		//From: Cancel.
		this.mButton_Cancel.joypad_CreateExtension ().setU (this.mMinus10.mButton, this.mInvSlot_Result, this.mButton_Recipes, this.mCrafting_Action)
		.setD (this.mButton_Close)
		.setL (this.mButton_Confirm)
		.setR (this.mButton_Confirm, this.mInvSlot_Result);
		
		//From: Confirm
		this.mButton_Confirm.joypad_CreateExtension ().setU (this.mPlus10.mButton, this.mInvSlot_Result, this.mCrafting_Action, this.mButton_Recipes)
		.setD (this.mButton_Close)
		.setL (this.mButton_Cancel)
		.setR (this.mLinkedPlayer.mPlayerWindow.mWindowArray_PossibleGUINavToRight);
		
		//From: Recipes
		this.mButton_Recipes.joypad_CreateExtension ().setU_AsCalcNearest ()
		.setD (this.mInvSlot_Result)
		.setL (this.mCrafting_Action)
		.setR (this.mLinkedPlayer.mPlayerWindow.mWindowArray_PossibleGUINavToRight, this.mCrafting_Action);
		this.mButton_Recipes.mExtension_Joypad.mPrioritiseButtonsOverWindows = true;
		
		//From: Action
		this.mCrafting_Action.joypad_CreateExtension ().setU_AsCalcNearest ()
		.setD (this.mPlus100.mButton, this.mPlus10.mButton, this.mInvSlot_Result)
		.setL (this.mButton_Recipes, this.mInvSlot_Result)
		.setR (this.mLinkedPlayer.mPlayerWindow.mWindowArray_PossibleGUINavToRight);
		
		//From: mInvSlot_Result.
		this.mInvSlot_Result.joypad_CreateExtension ().setU (this.mButton_Recipes, this.mCrafting_Action)
		.setD (this.mButton_Confirm, this.mButton_Cancel)
		.setL (this.mMinus1.mButton)
		.setR (this.mLinkedPlayer.mPlayerWindow.mWindowArray_PossibleGUINavToRight, this.mPlus1.mButton);
		this.mInvSlot_Result.mExtension_Joypad.mPrioritiseButtonsOverWindows = true;
		
		
		//From: Minus100.
		this.mMinus100.mButton.joypad_CreateExtension ().setU (this.mButton_Recipes, this.mCrafting_Action)
		.setD (this.mButton_Cancel)
		.setL (this.mPlus100.mButton)
		.setR (this.mMinus10.mButton);
		
		//From: Minus10.
		this.mMinus10.mButton.joypad_CreateExtension ().setU (this.mButton_Recipes, this.mCrafting_Action)
		.setD (this.mButton_Cancel)
		.setL (this.mMinus100.mButton)
		.setR (this.mMinus1.mButton);
		
		//From: Minus1.
		this.mMinus1.mButton.joypad_CreateExtension ().setU (this.mButton_Recipes, this.mCrafting_Action)
		.setD (this.mButton_Cancel)
		.setL (this.mMinus10.mButton)
		.setR (this.mInvSlot_Result);
		
		//From: Plus1.
		this.mPlus1.mButton.joypad_CreateExtension ().setU (this.mButton_Recipes, this.mCrafting_Action)
		.setD (this.mButton_Confirm, this.mButton_Cancel)
		.setL (this.mInvSlot_Result)
		.setR (this.mPlus10.mButton);
		
		//From: Plus10.
		this.mPlus10.mButton.joypad_CreateExtension ().setU (this.mButton_Recipes, this.mCrafting_Action)
		.setD (this.mButton_Confirm, this.mButton_Cancel)
		.setL (this.mPlus1.mButton)
		.setR (this.mPlus100.mButton);
		
		//From: Plus100.
		this.mPlus100.mButton.joypad_CreateExtension ().setU (this.mButton_Recipes, this.mCrafting_Action)
		.setD (this.mButton_Confirm, this.mButton_Cancel)
		.setL (this.mPlus10.mButton)
		.setR (this.mLinkedPlayer.mPlayerWindow.mWindowArray_PossibleGUINavToRight);
		
		//From: Slots.
		cJoypadExtension_Button tExt = null;
		// Slots chain left and right in index order, and up and down are found by nearest
		// position. Right from the last slot leads out to the neighbouring windows.
		for (int i = 0; i < this.mInvSlots.Length; i += 1) {
			tExt = this.mInvSlots[i].joypad_CreateExtension ();
			tExt.setU_AsCalcNearest ();
			tExt.setD_AsCalcNearest ();
			if (i == 0) {
				// Slot 0 gets a left list of the other slots from last down to 1. With four slots
				// that list is [3, 2, 1], so left from the first slot wraps toward the end.
				tExt.setL_ArraySize(this.mInvSlots.Length - 1);
				int j = 0;
				for (int k = this.mInvSlots.Length - 1; k > 0; k -= 1) {
					tExt.mButtonL[j] = this.mInvSlots[k];
					j += 1;
				}
			} else {
				tExt.setL (this.mInvSlots[i-1]);
			}
			
			if (i + 1 >= this.mInvSlots.Length) {
				tExt.setR (this.mLinkedPlayer.mPlayerWindow.mWindowArray_PossibleGUINavToRight);
			} else {
				tExt.setR (this.mInvSlots[i+1]);
			}
		}
	}
	
	//
	// Craft State.
	//
	public bool craftState_IsWaiting () {
		// A null activity counts as waiting, so a window with no job behaves as idle.
		return (this.mRecipeActivity == null
			|| this.mRecipeActivity.mState == cRecipeActivity.STATE_INACTIVE);
	}
	
	public bool craftState_IsCrafting() {
		return (this.mRecipeActivity != null && this.mRecipeActivity.mState == cRecipeActivity.STATE_CRAFTING);
	}
	
	public bool craftState_IsComplete () {
		return (this.mRecipeActivity != null && this.mRecipeActivity.mState == cRecipeActivity.STATE_FINISHED);
	}
	
	/// <summary>
	/// Adopts the given activity, reconfigures buttons and the minigame for its state, then calls
	/// syncFull with the same flags. isFirstTime feeds the module's idle animation and the
	/// first-time reset in syncFull, while hasChangedCraftState gates the joypad focus moves.
	/// </summary>
	public void craftState_SetFromRecipeActivity (cMapPosition mapPositionIn, cRecipeActivity recipeActivityIn, bool isFirstTime = false, bool hasChangedCraftState = false) {
		this.fullyInit ();
		this.mRecipeActivity = recipeActivityIn;
		if (mapPositionIn != null) {
			this.mMapPosition_Source_Mem.set(mapPositionIn);
		}
		
		// Waiting sets the quantity to 1, empties the slots and drops the recipe, so the next sync
		// searches afresh.
		if (this.craftState_IsWaiting ()) {
			//Quantity.
			this.mCurrentRequestedQuantity = 1;
			
			//Reset all data.
			this.resetAllItemData ();
			
			//Recipe.
			this.mRecipeResolvedCurrent = null;
			
			//Module.
			this.mCurrentCraftType_Module.animation_SetIdle(isFirstTime);
			
			//Buttons.
			this.mButton_Recipes.setActive(true);
			// Confirm and the quantity buttons are brought back because the crafting and complete
			// branches hide them.
			this.mButton_Confirm.setActive(true);
			this.mMinus100.setActive (true);
			this.mMinus10.setActive (true);
			this.mMinus1.setActive (true);
			this.mPlus100.setActive (true);
			this.mPlus10.setActive (true);
			this.mPlus1.setActive (true);
			
			//Crafting minigame.
			if (this.mCrafting_MainGameObject) {
				this.mCrafting_MainGameObject.SetActive(false);
			}
		} else if (this.craftState_IsCrafting ()) {
			//Module.
			this.mCurrentCraftType_Module.animation_SetActive (true);
			
			//Buttons.
			this.mButton_Recipes.setActive(false);
			this.mButton_Confirm.setActive(false);
			// Cancel stays clickable during crafting so the job can be cancelled.
			this.mButton_Cancel.setClickEnabled(true, Color.white, false);
			this.mMinus100.setActive (false);
			this.mMinus10.setActive (false);
			this.mMinus1.setActive (false);
			this.mPlus100.setActive (false);
			this.mPlus10.setActive (false);
			this.mPlus1.setActive (false);

			//Crafting minigame.
			if (this.mCrafting_MainGameObject) {
				this.mCrafting_MainGameObject.SetActive(true);
			}
			if (this.mCrafting_ProgressBar) {
				// Restarts the bar at 0 of 1 until syncMinigame writes real values.
				this.mCrafting_ProgressBar.setImmediate(0.0f, 1.0f);
			}
			
			//Joypad
			if (hasChangedCraftState && this.mLinkedPlayer.mInputManager_Mem.mJoypadWrapper.mIsUsingJoypad && this.mLinkedPlayer.mInputManager_Mem.mJoypadWrapper.mGUINav_CurrentWindow == this) {
				// Focus only moves when the state has just changed and the player is steering this
				// window with a joypad, so an ordinary redraw doesn't steal focus.
				this.mLinkedPlayer.mInputManager_Mem.mJoypadWrapper.guiNav_SetCurrentButton(this.mCrafting_Action);
			}
			
		} else if (this.craftState_IsComplete ()) {
			//Module.
			this.mCurrentCraftType_Module.animation_SetIdle(isFirstTime);
			
			//Reset has been synced.
			this.mRecipeActivity.mIsCompleteAndNotBeenGUISyncedYet = false;
			
			//Buttons.
			this.mButton_Recipes.setActive(false);
			// Clearing mIsCompleteAndNotBeenGUISyncedYet above stops Update from re-entering this
			// method every frame. Cancel is greyed because a finished job can only be collected.
			this.mButton_Cancel.setClickEnabled(false, cColor.mColor_ButtonGreyedOut, false);
			
			this.mMinus100.setActive (false);
			this.mMinus10.setActive (false);
			this.mMinus1.setActive (false);
			this.mPlus100.setActive (false);
			this.mPlus10.setActive (false);
			this.mPlus1.setActive (false);

			//Crafting minigame.
			if (this.mCrafting_MainGameObject) {
				this.mCrafting_MainGameObject.SetActive(false);
			}
			if (this.mCrafting_ProgressBar) {
				this.mCrafting_ProgressBar.setImmediate(0.0f, 1.0f);
			}
			
			//Joypad
			if (hasChangedCraftState && this.mLinkedPlayer.mInputManager_Mem.mJoypadWrapper.mIsUsingJoypad && this.mLinkedPlayer.mInputManager_Mem.mJoypadWrapper.mGUINav_CurrentWindow == this) {
				// Focus goes to Confirm, which the complete sync relabels as the collect action.
				this.mLinkedPlayer.mInputManager_Mem.mJoypadWrapper.guiNav_SetCurrentButton(this.mButton_Confirm);
			}
			
		}
		
		//Sync
		this.syncFull (isFirstTime, hasChangedCraftState);
	}
	
	/// <summary>
	/// Starting, cancelling and collecting each defer the real work to cGameChanger, passing this
	/// window.
	/// </summary>
	public void craftState_RequestStartCrafting () {
		cGameChanger.craft_StartCrafting (this);
	}
	
	public void craftState_RequestCancelCrafting () {
		cGameChanger.craft_CancelCrafting (this);
	}
	
	/// <summary>
	/// Collecting only happens once the activity has finished; otherwise the call is ignored.
	/// </summary>
	public void craftSate_CollectItemsAndReset () {
		if (this.craftState_IsComplete ()) {
			cGameChanger.craft_CollectItemsAndReset (this);
		}
	}
	
	/// <summary>
	/// Forwards the minigame press to the activity when there is one, and always plays the module's
	/// action animation.
	/// </summary>
	public void craftState_ProcessUserAction () {
		if (this.mRecipeActivity != null) {
			this.mRecipeActivity.activityProcessAction ();
		}
		this.mCurrentCraftType_Module.animation_DoAction ();
	}
	
	public void SFX_PlayComplete () {
		cUtil.log ("TODO: SFX_PlayComplete Play sfx");
	}
	
	//
	// Sync
	//
	public void syncFull (bool isFirstTimeFromActivated = false, bool hasChangedCraftState = false) {
		// Central redraw, skipped while hidden or without a linked player. It first forces the
		// smart boxes to refresh, then on the first-time or changed-state path activates the
		// current module, hides the others, repositions the slot buttons and empties every slot.
		// The first-time path also drops the recipe, and the work then passes to the current
		// state's sync.
		if (this.mIsActive == false) {
			return;
		}
		if (this.mLinkedPlayer == null) {
			return;
		}

		if (this.mLinkedPlayer != null && this.mLinkedPlayer.mPlayerWindow != null && this.mLinkedPlayer.mPlayerWindow.mWindow_SmartBoxMain != null) {
			//Small extension to syncFull for there to be an up to date view on ingredients available in crafting window.
			this.mLinkedPlayer.mPlayerWindow.mWindow_SmartBoxMain.setSomethingChanged_ForceSyncSmartBoxes_ ();
		}
		
		this.fullyInit ();
		if (this.mText_Skill) {
			this.mText_Skill.text = this.mRelatedSkillData.getName_AsCraftingWindowFormat(this.mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData, this.mBar_Skill, isFirstTimeFromActivated);
		}
		
		// A non-short-circuit OR of two bools, which gives the same result as ||.
		if (isFirstTimeFromActivated | hasChangedCraftState) {
			if (isFirstTimeFromActivated) {
				this.setRecipe_DoesntAutoSync (null, false);
			}
			
			this.mCurrentCraftType_Module.gameObject.SetActive(true);
			this.mCurrentCraftType_Module.setAsActive(this);
			this.setModule_AllInactive_Except(this.mCurrentCraftType_Module);
			this.mCurrentCraftType_Module.setWindowItemSlotButtonsAtCorrectPositions (this);
			// Data and button are emptied together so they stay in step.
			for (int i = 0; i < this.mItemDataSlots.mCurrentTotalSlots; i += 1) { 
				this.mItemDataSlots.mItemDataSlot[i] = null;
				this.mInvSlots[i].setFromItemData_Crafting(null, 0, true);
			}
		}
		
		if (this.craftState_IsWaiting()) {
			this.syncFull_CraftState_IsWaiting ();
		} else if (this.craftState_IsCrafting()) {
			this.syncFull_CraftState_IsCrafting (isFirstTimeFromActivated, hasChangedCraftState);
		} else if (this.craftState_IsComplete()) {
			this.syncFull_CraftState_IsComplete ();
		}
	}
	
	/// <summary>
	/// Counts usable stock per slot, resolves the recipe, clamps the quantity, fills the result
	/// slot and decides which buttons work.
	/// </summary>
	private void syncFull_CraftState_IsWaiting () {
		//Variables to prepare.
		float storedRecipeBonusForPointBasedOnly = 1.0f;
		
		//Figure out how many ingredients we already have.
		for (int i = 0; i < this.mItemDataSlots.mCurrentTotalSlots; i += 1) {
			// Occupied slots feed both the max-quantity calculation and the slot display.
			if (this.mItemDataSlots.mItemDataSlot[i] != null) {
				//Only for flexible ingredients.
				if (this.mItemDataSlots.mItemDataSlot[i].mCraftData_CanBeNull != null && this.mItemDataSlots.mItemDataSlot[i].mCraftData_CanBeNull.isBuff ()) {
					// A buff ingredient counts as one in both the max-quantity and the baked
					// quantities, whatever the inventory holds.
					this.mItemDataSlots.mCalculatedQuantitiesTemp_UseForCalculatingMaxQuantityOnly[i] = 1;
					this.mItemDataSlots.mJustBeforeCraft_BakedQuantitiesToUseForCrafting[i] = 1;
					// Success-rate buffs add their potency to a base of 1.0, so two with 0.1 each
					// give 1.2, which is passed to the chance formula below.
					if (this.mItemDataSlots.mItemDataSlot [i].mCraftData_CanBeNull.mCraftBuff == DBRecipe.CRAFTBUFF_SUCCESSRATE) {
						storedRecipeBonusForPointBasedOnly += this.mItemDataSlots.mItemDataSlot[i].mCraftData_CanBeNull.mPotency;
					}
				} else {
					// Plain ingredients count what the inventory holds, which caps how many crafts
					// are possible.
					this.mItemDataSlots.mCalculatedQuantitiesTemp_UseForCalculatingMaxQuantityOnly[i] = this.mLinkedPlayer.mCurrentlyControllingEntity.mInventory.getQuantity(this.mItemDataSlots.mItemDataSlot[i]);
				}
				
				//Visual
				if (this.mItemDataSlots.mCalculatedQuantitiesTemp_UseForCalculatingMaxQuantityOnly [i] <= 0) {
					this.mItemDataSlots.mCalculatedQuantitiesTemp_UseForCalculatingMaxQuantityOnly [i] = 0;
					this.mInvSlots[i].setFromItemData_Crafting(this.mItemDataSlots.mItemDataSlot[i], 0, false, false);
				} else {
					this.mInvSlots[i].setFromItemData_Crafting(this.mItemDataSlots.mItemDataSlot[i], 0, true);
				}
			} else {
				this.mItemDataSlots.mCalculatedQuantitiesTemp_UseForCalculatingMaxQuantityOnly[i] = 0;
				this.mInvSlots[i].setFromItemData_Crafting(this.mItemDataSlots.mItemDataSlot[i], 0, true);
			}
		}
		
		//Find the recipe that corresponds with our current ingredients.
		cRecipeData tOriginal = this.mRecipeResolvedCurrent;
		float recipePoints = 0.0f;
		cSkill tSkillData = this.mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData.mSkill [this.mRelatedSkillData.mSkillType];
		// A recipe already set, for example from the journal, is kept and only its points are
		// recalculated. Otherwise one is looked up from the slot contents, which also fills
		// recipePoints.
		if (this.mRecipeResolvedCurrent != null) {
			//Recalculate craft points.
			bool wasCraftUsingAnyRegardlessWizardStaff = false;
			recipePoints = cFormulaManagerTQ.craft_CalculateCraftPointsBasedOnItem_Total (this.mItemDataSlots, this.mRecipeResolvedCurrent.mIngredients_PointsBased_ItemCraftType_Priority, tSkillData, ref wasCraftUsingAnyRegardlessWizardStaff);
		} else {
			//Find a new one.
			this.mRecipeResolvedCurrent = DBRecipe.findFromItemArrayData (this.mItemDataSlots, this.mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData, this.mRelatedSkillData,  tSkillData, ref recipePoints);
		}

		// Any change of recipe, or having none, resets the request to 1.
		if ((tOriginal != this.mRecipeResolvedCurrent) || this.mRecipeResolvedCurrent == null) {
			this.mCurrentRequestedQuantity = 1;
		}
		
		//Quantity.
		if (this.mRecipeResolvedCurrent != null) {
			// MAX comes from the recipe, the inventory and the points, and is 1 with no recipe.
			this.mCurrentRequestedQuantity_MAX = cRecipeHelper.calcMaxQuantityCraftable(this.mRecipeResolvedCurrent, this.mLinkedPlayer.mCurrentlyControllingEntity.mInventory, recipePoints, this);
		} else {
			this.mCurrentRequestedQuantity_MAX = 1;
		}
		
		cUtil.log ("mCurrentRequestedQuantity_MAX=" + this.mCurrentRequestedQuantity_MAX.ToString());
		// Earlier clicks may have raised the request past a new, lower MAX.
		if (this.mCurrentRequestedQuantity > this.mCurrentRequestedQuantity_MAX) {
			this.mCurrentRequestedQuantity = this.mCurrentRequestedQuantity_MAX;
		}
		
		//Result.
		bool doHasEnoughIngredients = false;
		float chanceOfSuccess = 0.0f;
		// Confirm becomes usable only with a recipe, a chance above 0 and a MAX of at least 1.
		if (this.mRecipeResolvedCurrent != null) {
			//Message - Chance.
			chanceOfSuccess = cFormulaManagerTQ.craft_GetChanceOfSuccess (this.mRecipeResolvedCurrent, this.mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData, storedRecipeBonusForPointBasedOnly);
			this.setResultText_Chance(chanceOfSuccess);
			
			//Item button - Item, quantity, skill requirement.
			if (this.mGameObject_Result_QuestionMark) {
				this.mGameObject_Result_QuestionMark.SetActive(false);
			}
			// The shown quantity is the request times the recipe's multiplier, so 5 crafts of a 2x
			// recipe show 10.
			this.mInvSlot_Result.setFromItemData_Crafting(this.mRecipeResolvedCurrent.mResult, this.mCurrentRequestedQuantity * this.mRecipeResolvedCurrent.mQuantityProducedMult, false);
			
			//Confirm button, active? Check what quantity we have of stuff.
			doHasEnoughIngredients = (chanceOfSuccess > 0) && this.mCurrentRequestedQuantity_MAX >= 1;
		} else {
			//Else nothing.
			this.setResultText_Nothing ();
			if (this.mGameObject_Result_QuestionMark) {
				this.mGameObject_Result_QuestionMark.SetActive(true);
			}
			this.mInvSlot_Result.setFromItemData_Crafting(null, 0, false);
		}
		
		//Ingredients.
		bool doAnyIngredientsExist = false;
		// The helper receives the recipe and the affordability result and sets
		// doAnyIngredientsExist, which decides whether Cancel is clickable.
		cRecipeHelper.sync_EnsureHasRightAmountOfIngredients (this, this.mRecipeResolvedCurrent, doHasEnoughIngredients, ref doAnyIngredientsExist);
		
		//Buttons.
		cUtil.log("Can do it=" + doHasEnoughIngredients.ToString() + ", chanceOfSuccess =" + chanceOfSuccess.ToString ());
		// Minus buttons work above 1 and plus buttons below MAX; without enough ingredients all
		// are off and Confirm is greyed.
		if (doHasEnoughIngredients) {
			this.mMinus100.setEnabled (this.mCurrentRequestedQuantity > 1);
			this.mMinus10.setEnabled (this.mCurrentRequestedQuantity > 1);
			this.mMinus1.setEnabled (this.mCurrentRequestedQuantity > 1);
			this.mPlus100.setEnabled (this.mCurrentRequestedQuantity < this.mCurrentRequestedQuantity_MAX);
			this.mPlus10.setEnabled (this.mCurrentRequestedQuantity < this.mCurrentRequestedQuantity_MAX);
			this.mPlus1.setEnabled (this.mCurrentRequestedQuantity < this.mCurrentRequestedQuantity_MAX);
			this.mButton_Confirm.setClickEnabled (true, Color.white, false);
		} else {
			this.mMinus100.setEnabled (false);
			this.mMinus10.setEnabled (false);
			this.mMinus1.setEnabled (false);
			this.mPlus100.setEnabled (false);
			this.mPlus10.setEnabled (false);
			this.mPlus1.setEnabled (false);
			this.mButton_Confirm.setClickEnabled (false, cColor.mUnityColor_GUI_GreyedOut, false);
		}
		this.mButton_Cancel.setClickEnabled (doAnyIngredientsExist, doAnyIngredientsExist ? Color.white : cColor.mUnityColor_GUI_GreyedOut, false);
	}
	
	/// <summary>
	/// The result and slots are only rewritten on the first-time or changed-state path, but each
	/// call still refreshes the minigame.
	/// </summary>
	private void syncFull_CraftState_IsCrafting (bool isFirstTimeFromActivated, bool hasChangedCraftState) {
		if (this.mGameObject_Result_QuestionMark) {
			this.mGameObject_Result_QuestionMark.SetActive(false);
		}
		
		if (isFirstTimeFromActivated | hasChangedCraftState) {
			//Result.
			this.mInvSlot_Result.setFromItemData_Crafting(this.mRecipeActivity.mRecipeItem_Result.mItemData, this.mRecipeActivity.mRecipeItem_Result.mQuantityCurrent * this.mRecipeActivity.mRecipe.mQuantityProducedMult, false);
			
			//Ingredients.
			for (int i = 0; i < this.mItemDataSlots.mCurrentTotalSlots; i += 1) {
				if (this.mRecipeActivity.mRecipeItem_Ingredients[i] != null) {
					this.mInvSlots[i].setFromItemData_Crafting(this.mRecipeActivity.mRecipeItem_Ingredients[i].mItemData, this.mRecipeActivity.mRecipeItem_Ingredients[i].mQuantityCurrent, false);
				}
			}
		}
		
		//Button.
		this.mButton_Cancel.setClickEnabled (true);
		
		//Hookup.
		this.syncMinigame();
	}
	
	/// <summary>
	/// Relabels Confirm as the collect action and shows the finished result and the ingredient
	/// counts left in the activity.
	/// </summary>
	private void syncFull_CraftState_IsComplete () {
		//Button.
		this.mButton_Confirm.mTMP.text = cLanguage.GUI_CRAFT_COLLECT;
		this.mButton_Confirm.setActive(true);
		this.mButton_Confirm.setClickEnabled(true, Color.white, false);
		
		//Result.
		this.mInvSlot_Result.setFromItemData_Crafting(this.mRecipeActivity.mRecipeItem_Result.mItemData, this.mRecipeActivity.mRecipeItem_Result.mQuantityCurrent * this.mRecipeActivity.mRecipe.mQuantityProducedMult, false);
		if (this.mGameObject_Result_QuestionMark) {
			// The question mark shows only when the activity produced no item data.
			this.mGameObject_Result_QuestionMark.SetActive(this.mRecipeActivity.mRecipeItem_Result.mItemData == null);
		}
		if (this.mText_Success) {
			this.mText_Success.text = cTextCol.green(cLanguage.GUI_CRAFT_COLLECT_HELP);
		}
		
		//Ingredients.
		cGUIButton_InvSlot b;
		for (int i = 0; i < this.mRecipeActivity.mTotalIngredientCount; i += 1) {
			// Maps each activity ingredient back to its slot by mIndexInCraftingWindow, and skips
			// bad indices through getInvSlotButtonSafe.
			b = this.getInvSlotButtonSafe(this.mRecipeActivity.mRecipeItem_Ingredients[i].mIndexInCraftingWindow);
			if (b != null) {
				b.setFromItemData_Crafting(this.mRecipeActivity.mRecipeItem_Ingredients[i].mItemData, this.mRecipeActivity.mRecipeItem_Ingredients[i].mQuantityCurrent, false);
			}
		}
	}
	
	/// <summary>
	/// Redraw run every frame while crafting. It reads mRecipeActivity and the progress and cursor
	/// widgets without null checks, so it needs an activity and a complete prefab.
	/// </summary>
	public void syncMinigame () {
		//Progress.
		this.mCrafting_ProgressText.text = cLanguage.CRAFT_MINIGAME_PROGRESS + ": " + this.mRecipeActivity.mQuantitySoFar_Int.ToString () + "/" + this.mRecipeActivity.mQuantityMax.ToString ();
		// The bar value is finished crafts plus the fraction of the current one, so 3 done and 0.4
		// through with 10 queued fills 3.4 of 10. The next line places the cursor at origin plus
		// current times MaxW, so an origin of -100, a width of 200 and 0.25 give -50.
		this.mCrafting_ProgressBar.set(this.mRecipeActivity.mQuantitySoFar_Int + this.mRecipeActivity.mCurrentOne_Progress, this.mRecipeActivity.mQuantityMax);
		
		//Cursor X position.
		this.mCrafting_Cursor.transform.localPosition = new Vector2 (this.mCrafting_Cursor_OriginalPositionX + (this.mRecipeActivity.mMinigamePercChanger.mCurrent * this.mCrafting_Cursor_MaxW), this.mCrafting_Cursor.transform.localPosition.y);
		
		//Quantity.
		this.mInvSlot_Result.setQuantity(this.mRecipeActivity.mRecipeItem_Result.mQuantityCurrent * this.mRecipeActivity.mRecipe.mQuantityProducedMult);
		
		//Chance.
		this.setResultText_Chance(this.mRecipeActivity.mMinigame_CurrentOneChanceOfSuccessMult);
		
		//Consumed ingredient quantities. Only for normal recipes as non-normal will describe how much they are having in a variety of ways themselves.
		cGUIButton_InvSlot tButtonTemp;
		// Generic recipes map ingredients through mIndexInCraftingWindow, while points-based
		// recipes index activity ingredients by slot number. Other recipe types leave the slots
		// untouched here.
		if (this.mRecipeActivity.mRecipe.mType == DBRecipe.BASETYPE_GENERIC) {
			for (int i = 0; i < this.mRecipeActivity.mTotalIngredientCount; i += 1) {
				tButtonTemp = this.getInvSlotButtonSafe(this.mRecipeActivity.mRecipeItem_Ingredients[i].mIndexInCraftingWindow);
				if (tButtonTemp != null) {
					tButtonTemp.setFromItemData_Crafting(this.mRecipeActivity.mRecipeItem_Ingredients[i].mItemData, this.mRecipeActivity.mRecipeItem_Ingredients[i].mQuantityCurrent, false);
				}
			}
		} else if (this.mRecipeActivity.mRecipe.mType == DBRecipe.BASETYPE_POINTSBASED) {
			//Ingredients.
			for (int i = 0; i < this.mItemDataSlots.mCurrentTotalSlots; i += 1) {
				if (this.mRecipeActivity.mRecipeItem_Ingredients[i] != null) {
					this.mInvSlots[i].setFromItemData_Crafting(this.mRecipeActivity.mRecipeItem_Ingredients[i].mItemData, this.mRecipeActivity.mRecipeItem_Ingredients[i].mQuantityCurrent, false);
				}
			}
		}
		
		//Module.
		this.mCurrentCraftType_Module.animation_SyncMinigame (this.mRecipeActivity);
		
		//Skill label.
		if (this.mText_Skill) {
			// Rebuilt each frame with the first-time flag false, so skill progress during crafting
			// shows on the label and bar.
			this.mText_Skill.text = this.mRelatedSkillData.getName_AsCraftingWindowFormat(this.mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData, this.mBar_Skill, false);
		}
	}
	
	//
	// Input.
	//
	public override bool button_HandleClick (cGUIButton bIn, cClickInfo clickInfoIn) {
		//Ignore joypad GUI Navigation button presses.
		if (clickInfoIn.mJoypad_L1 || clickInfoIn.mJoypad_R1) {
			// Returns true when the click is handled here. Shoulder-button presses are not handled
			// and return false.
			return false;
		}
		
		//Continue.
		if (bIn == this.mButton_Close) {
			this.setActive (false, notifyJoypad: true);
			this.sfx_PlayGenericBack();
			return true;
		} else if (bIn == this.mButton_Confirm) {
			// Confirm follows the state: it starts the craft while waiting, collects when complete
			// and does nothing while crafting.
			if (this.craftState_IsWaiting()) {
				this.craftState_RequestStartCrafting ();
			} else if (this.craftState_IsComplete ()) {
				this.craftSate_CollectItemsAndReset ();
			}
			return true;
		} else if (bIn == this.mButton_Cancel) {
			// While waiting, Cancel clears the slots and redraws through the first-time path,
			// which also drops the recipe; while crafting it requests a cancel.
			if (this.craftState_IsWaiting()) {
				//Reset all item data.
				this.resetAllItemData();
				this.syncFull(true);
			} else if (this.craftState_IsCrafting()) {
				this.craftState_RequestCancelCrafting ();
			}
			
			return true;
		} else if ( bIn == this.mButton_Recipes) {
			// The recipe chooser only opens while waiting.
			if (this.craftState_IsWaiting() && this.mLinkedPlayer != null) {
				this.mLinkedPlayer.mPlayerWindow.request_Recipe_Choose ();
			}
			return true;
		} else if (bIn == this.mCrafting_Action) {
			this.craftState_ProcessUserAction();
			return true;
		}
		
		//Minusses.
		else if (bIn == this.mMinus100.mButton) {
			// Each step comes from the button's stored mQuantityMod, and setQuantity_Modify then
			// runs a full sync.
			this.setQuantity_Modify(this.mMinus100.mQuantityMod);
			return true;
		} else if (bIn == this.mMinus10.mButton) {
			this.setQuantity_Modify(this.mMinus10.mQuantityMod);
			return true;
		} else if (bIn == this.mMinus1.mButton) {
			this.setQuantity_Modify(this.mMinus1.mQuantityMod);
			return true;
		}
		
		//Pluses.
		else if (bIn == this.mPlus100.mButton) {
			this.setQuantity_Modify(this.mPlus100.mQuantityMod);
			return true;
		} else if (bIn == this.mPlus10.mButton) {
			this.setQuantity_Modify(this.mPlus10.mQuantityMod);
			return true;
		} else if (bIn == this.mPlus1.mButton) {
			this.setQuantity_Modify(this.mPlus1.mQuantityMod);
			return true;
		}
		
		//If in waiting mode then you can drag from the slots.
		else if (this.craftState_IsWaiting()) {
			// A drag starts only from a filled slot and only while waiting. Input that is neither
			// a left mouse click, a touch nor a joypad press breaks out and falls through to
			// false.
			for (int i = 0; i < this.mItemDataSlots.mCurrentTotalSlots; i += 1) {
				if (this.mInvSlots[i] == bIn && this.mItemDataSlots.mItemDataSlot[i] != null) {
					if (clickInfoIn.mMouse_LeftClick || clickInfoIn.mTouch != null) {
						this.mLinkedPlayer.mDragAndDropManager.setDrag_FromCrafting(clickInfoIn, this.mInvSlots[i]);
					} else if (clickInfoIn.mJoypad != null) {
						this.mLinkedPlayer.mDragAndDropManager.setDrag_FromCrafting(clickInfoIn, this.mInvSlots[i]);
					} else {
						break;
					}
					return true;
				}
			}
		}
		
		//Done.
		return false;
	}
	
	/// <summary>
	/// Back or cancel closes the window in any craft state.
	/// </summary>
	public override void button_HandleCancelOrBackRequest (cClickInfo clickInfoIn) {
		this.setActive (false, notifyJoypad: true);
		this.sfx_PlayGenericBack();
	}

	//
	// Update.
	//
	void Update () {
		//Anim.
		base.Update ();
		
		//Refresh minigame?
		if (this.mIsActive == false) {
			// Nothing refreshes while the window is hidden.
			return;
		}
		if (this.mRecipeActivity != null) {
			if (this.craftState_IsCrafting ()) {
				this.syncMinigame();
			} else if (this.craftState_IsComplete () && this.mRecipeActivity.mIsCompleteAndNotBeenGUISyncedYet) {
				//Bolster the already set complete state.
				SFX_PlayComplete();
				// This call clears mIsCompleteAndNotBeenGUISyncedYet, so the branch runs once per
				// finish. Passing true for the changed state redraws the module and slots and
				// moves joypad focus to Confirm.
				this.craftState_SetFromRecipeActivity (null, this.mRecipeActivity, false, true);
			}
		}
	}
}
