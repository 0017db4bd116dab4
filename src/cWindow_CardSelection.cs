/*
 * Drives one shared card-selection window. It holds a paged grid of card families, a detail panel
 * for the selected card, a set of deck-preset slots, and a menu panel whose buttons depend on the
 * context. A non-null mLinkedCardPlayer marks in-game mode: picks then go into that player's deck
 * and are limited by deck caps, while from the player menu only owned quantities count and nothing
 * is placed. fullyInit builds the buttons and card slots once, onActivated calls sync(true) to lay
 * out pages and panels, and button_HandleClick routes each click to a helper that changes the deck
 * or presets and then resyncs the panels it affects. Card lookups assume each family takes
 * MAX_RARITY_LEVELS consecutive DBCard entries, starting at its rarity 0 entry.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

// GUI -> menu based window for picking cards.
// Is a single instance in the scene (therefore it's GameObject can't be part of the card game), as it also, allows the player to check out already picked cards, and group them into decks (we never want to destroy any card picked, as other games could still use them).
// Even when in game (ie linked to a card player), also has access to the card inventory, but assigns picked cards to the card player instead.
public class cWindow_CardSelection : cWindow
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy only while it still points at this instance, so a
    /// second window being destroyed cannot clear the live one.
    /// </summary>
    public static cWindow_CardSelection mSpecificClassInstance = null;

    /// <summary>
    /// Built from mMenuPanel_QuitButton in fullyInit; a click on it goes to
    /// button_HandleCancelOrBackRequest, the same path as a back or cancel request.
    /// </summary>
    private cGUIButton mButton_Close;

	// Card Player.
	public cCardGamePlayer mLinkedCardPlayer = null;

	// Titles.
	public GameObject mTitle_GameObject_Top;
	public TMPro.TextMeshProUGUI mTitle_Text_Top;
	public GameObject mTitle_GameObject_Bottom;
	public TMPro.TextMeshProUGUI mTitle_Text_Bottom;

	// Accept Cards Button.
	public Transform mAcceptCards_ButtonTransform_P1;
	/// <summary>
	/// acceptCards_ForceSync shows at most one of the two accept buttons at a time, picked by
	/// whether the linked card player is player 1, and only once the deck is full.
	/// </summary>
	public cGUIButton mAcceptCards_Button_P1 = null;
	public Transform mAcceptCards_ButtonTransform_P2;
	public cGUIButton mAcceptCards_Button_P2 = null;

    // Menu Panel.
    public Transform[] mMenuPanel_ButtonTransforms;
    public Transform   mMenuPanel_QuitButton;
	public TMPro.TextMeshProUGUI mMenuPanel_CardGameStats;
	/// <summary>
	/// Slot buttons are reused: each sync_MenuPanel hides them all and refills them from index 0,
	/// so mMenuPanel_ButtonIDs records which MENUPANEL_BUTTONID each slot holds right now, and
	/// click handling reads the action from it.
	/// </summary>
	[NonSerialized] private cGUIButton[] mMenuPanel_Button = null;
	[NonSerialized] private int[] mMenuPanel_ButtonIDs = null;
	/// <summary>
	/// Next free menu slot; menuPanel_HideAllButtons resets it to 0 and menuPanel_AddButton moves
	/// it forward.
	/// </summary>
	[NonSerialized] private int mMenuPanel_ButtonSyncingIndex = 0;

	/// <summary>
	/// These IDs pick the label text through cLanguage and the action in
	/// button_HandleMenuButtonClicked.
	/// </summary>
	public const int MENUPANEL_BUTTONID_PICKCARDS = 1;
	public const int MENUPANEL_BUTTONID_PICKDECK = 2;
	public const int MENUPANEL_BUTTONID_RANDOMISE = 3;
	public const int MENUPANEL_BUTTONID_FROMPLAYERMENU_2PLAYER = 4;
	public const int MENUPANEL_BUTTONID_TUTORIAL = 5;

	// Card Picker.
	public GameObject mCardPicker_MainGameObject;
	public cGUIModule_CanvasGroupFader mCardPicker_CanvasFader_Main;
	public cGUIModule_CanvasGroupFader mCardPicker_CanvasFader_CardContainer;
	public Transform mCardPicker_CardContainer_Transform;
	/// <summary>
	/// The card shown in the detail panel. Null means no card is selected, and the panel then shows
	/// the pick-a-card prompt; onActivated resets it to null each time the window opens.
	/// </summary>
	[NonSerialized] public cCardData mCardPicker_CurrentCardData = null;
	/// <summary>
	/// One entry per child of mCardPicker_CardContainer_Transform, in child order; slot (x, y) is
	/// index y * mCardPickerGrid_TotalColsX + x.
	/// </summary>
	[NonSerialized] private cCard_GameObject[] mCardPicker_CardContainer = null;

	public TMPro.TextMeshProUGUI mCardPicker_CardInfo_CardName;
	public TMPro.TextMeshProUGUI mCardPicker_CardInfo_CardRarity;
	public TMPro.TextMeshProUGUI mCardPicker_CardInfo_CardStats;
	public Transform mCardPicker_CardInfo_UseCard_ButtonTransform;
	public Transform mCardPicker_CardInfo_Rarity_Prev_ButtonTransform;
	public Transform mCardPicker_CardInfo_Rarity_Next_ButtonTransform;
	/// <summary>
	/// The large card in the detail panel; cardPicker_SyncCurrentCardInfo assigns its data and
	/// fades it in or out.
	/// </summary>
	public cCard_GameObject mCardPicker_CardInfo_Card;
	[NonSerialized] private cGUIButton mCardPicker_CardInfo_Rarity_Prev_Button = null;
	[NonSerialized] private cGUIButton mCardPicker_CardInfo_Rarity_Next_Button = null;
	[NonSerialized] private cGUIButton mCardPicker_CardInfo_UseCard_Button = null;

	/// <summary>
	/// Its maximum page count is set in sync when the window opens; each page turn calls back into
	/// sync_FromPageTurn to refill the grid.
	/// </summary>
	public cGUIPageSystem mCardPicker_PageSystem = new cGUIPageSystem();
	public Transform mCardPicker_PagesystemTransform;

	/// <summary>
	/// Used only for joypad navigation and XY lookup. Columns times rows must not exceed the number
	/// of slot children, because joypad_SetupMapping calls methods on every grid button it looks
	/// up, and an out-of-range lookup returns null.
	/// </summary>
	public int mCardPickerGrid_TotalColsX;
	public int mCardPickerGrid_TotalRowsY;

	// Key Sprites.
	public Image mKeySprite_PageL;
	public Image mKeySprite_PageR;

	// Deck Picker.
	public GameObject mDeckPicker_MainGameObject;
	public cGUIModule_CanvasGroupFader mDeckPicker_CanvasFader;
	public TMPro.TextMeshProUGUI[] mDeckPicker_DeckEmptyText;
	/// <summary>
	/// Indexed [deck, slot]; filled in fullyInit from the children of each deck button transform.
	/// </summary>
	[NonSerialized] private cCard_GameObject[,] mDeckPicker_CardArray;
	[NonSerialized] private cGUIButton[] mDeckPicker_Button;
	[NonSerialized] private cGUIButton[] mDeckPicker_ClearDeck_Button;
	/// <summary>
	/// Each transform is the deck's clickable button and also the parent of that deck's card slot
	/// objects.
	/// </summary>
	public Transform[] mDeckPicker_Card_ButtonTransform_AlsoContainsCardsAsChildren;
	public Transform[] mDeckPicker_ClearDeck_ButtonTransform;
	public cGUIModule_CanvasGroupFader[] mDeckPicker_DeckCanvasFader;
	




	// Setup.
    private void Awake()
    {
        mOriginalLocalScale = transform.localScale;
        mSpecificClassInstance = this;
        // This is only the starting type; each activation path passes its own window type to
        // setActive_OverrideWindowType.
        mWindowType = cWindow.WINDOWTYPE_CRITICAL;
    }

    /// <summary>
    /// The window object starts inactive and appears only through one of the two activation paths.
    /// </summary>
    private void Start()
    { gameObject.SetActive(false); }




    // Generics.
    public override void fullyInit()
    {
        // Guard so the buttons and slot arrays are built once; sync calls fullyInit on every pass
        // and depends on this early return.
        if (mHasFullyInit)
        { return; }
        mHasFullyInit = true;

        // Centres the anchor before the first positioning; sync_Titles changes only the Y anchor
        // later.
        mPositionAnchorX = 0.5f;
        mPositionAnchorY = 0.5f;
        windowPosition_Set();
        backdrop_Create(transform.Find("backdrop"));

		mButton_Close = button_CreateFromUIImageTransform(mMenuPanel_QuitButton, null, BUTTONTYPE_EXTERNAL, cWindow.AUDIOTYPE_BACK);

		mAcceptCards_Button_P1 = button_CreateFromUIImageTransform(mAcceptCards_ButtonTransform_P1, null, BUTTONTYPE_EXTERNAL, cWindow.AUDIOTYPE_CONFIRM);
		mAcceptCards_Button_P2 = button_CreateFromUIImageTransform(mAcceptCards_ButtonTransform_P2, null, BUTTONTYPE_EXTERNAL, cWindow.AUDIOTYPE_CONFIRM);

        // The button array and the ID array are sized to the transforms, so both stay in step with
        // the slot count.
        mMenuPanel_Button = new cGUIButton[mMenuPanel_ButtonTransforms.Length];
		mMenuPanel_ButtonIDs = new int[mMenuPanel_ButtonTransforms.Length];
		for (int i = 0; i < mMenuPanel_ButtonTransforms.Length; i++)
        {
            mMenuPanel_Button[i] = button_CreateFromUIImageTransform(mMenuPanel_ButtonTransforms[i], null, BUTTONTYPE_EXTERNAL);
        }

        // Card Picker.
        mCardPicker_PageSystem.initFromWindowFullyInit(this, mCardPicker_CanvasFader_CardContainer, mCardPicker_PagesystemTransform, sync_FromPageTurn);
        mCardPicker_PageSystem.setKeySprites(mKeySprite_PageL, mKeySprite_PageR);
        // The grid size comes from the scene hierarchy, not from the column and row settings.
        mCardPicker_CardContainer = new cCard_GameObject[mCardPicker_CardContainer_Transform.childCount];
        for (int i = 0; i < mCardPicker_CardContainer.Length; i++)
        {
            mCardPicker_CardContainer[i] = mCardPicker_CardContainer_Transform.GetChild(i).GetComponent<cCard_GameObject>();
            // Each picker card gets its slot index and this window.
            mCardPicker_CardContainer[i].fullyInit(i, null, this);
        }
        mCardPicker_CardInfo_Rarity_Prev_Button = button_CreateFromUIImageTransform(mCardPicker_CardInfo_Rarity_Prev_ButtonTransform);
        mCardPicker_CardInfo_Rarity_Next_Button = button_CreateFromUIImageTransform(mCardPicker_CardInfo_Rarity_Next_ButtonTransform);
        mCardPicker_CardInfo_UseCard_Button = button_CreateFromUIImageTransform(mCardPicker_CardInfo_UseCard_ButtonTransform);

		// Deck Picker.
		int totalDecks = mDeckPicker_Card_ButtonTransform_AlsoContainsCardsAsChildren.Length;
		// Each deck button transform must have at least MAX_CARDS_IN_DECK child card objects; GetChild
		// throws otherwise.
		mDeckPicker_CardArray = new cCard_GameObject[totalDecks, cCardGameManager.MAX_CARDS_IN_DECK];
		mDeckPicker_Button = new cGUIButton[totalDecks];
		mDeckPicker_ClearDeck_Button = new cGUIButton[totalDecks];
		for (int d = 0; d < totalDecks; d++)
		{
			mDeckPicker_ClearDeck_Button[d] = button_CreateFromUIImageTransform(mDeckPicker_ClearDeck_ButtonTransform[d]);
			mDeckPicker_Button[d] = button_CreateFromUIImageTransform(mDeckPicker_Card_ButtonTransform_AlsoContainsCardsAsChildren[d]);
			for (int cardIn = 0; cardIn < cCardGameManager.MAX_CARDS_IN_DECK; cardIn++)
			{
				mDeckPicker_CardArray[d, cardIn] = mDeckPicker_Card_ButtonTransform_AlsoContainsCardsAsChildren[d].GetChild(cardIn).GetComponent<cCard_GameObject>();
				// Deck cards are given their deck index d, whereas grid cards get their slot
				// index.
				mDeckPicker_CardArray[d, cardIn].fullyInit(d, null, this);
			}
		}

		// Runs after every button above exists so that all of them get their pixel sizes.
		buttons_RecalcAllPixelSizes();
        // Must come last: the mapping links menu, grid, page, detail, deck and accept buttons, so
        // all of them must already be created.
        joypad_SetupMapping();
    }

    private void OnDestroy()
    {
        if (mSpecificClassInstance == this)
        { mSpecificClassInstance = null; }
    }




    // Logic.
	public bool isFromPlayingCardGame()
	{ return (mLinkedCardPlayer != null); }

	/// <summary>
	/// In-game entry point. Both links are set before activation, so work done during activation
	/// sees in-game mode, and the window opens as critical.
	/// </summary>
	public void setLinkedCardPlayer_AndSetActive(cCardGamePlayer cardPlayer)
	{
		mLinkedCardPlayer = cardPlayer;
		mLinkedPlayer = cardPlayer.getPlayer();
		setActive_OverrideWindowType(true, true, cWindow.WINDOWTYPE_CRITICAL);

        // Sends the card tutorial notice to the player who controls the card player's entity; the
        // false argument is also used here, whereas the tutorial menu button passes true.
        if (cardPlayer != null && cardPlayer.mBelongTo_Player != null)
        { DBTutorialTQ.notify_CardTutorial(cardPlayer.mBelongTo_Player.mLinkedEntity.mControlledByPlayer, false); }
	}

	/// <summary>
	/// Player-menu entry point. Clearing mLinkedCardPlayer makes isFromPlayingCardGame false, so
	/// picks are never placed into a deck, and the window opens as non-critical.
	/// </summary>
	public void setActive_FromPlayerMenu(cPlayer player)
	{
		mLinkedCardPlayer = null;
		mLinkedPlayer = player;
		setActive_OverrideWindowType(true, true, cWindow.WINDOWTYPE_NONCRITICAL);
	}

	/// <summary>
	/// In game, returns the card player's inventory only when it is a cCardInventory_Player. From
	/// the player menu, reads the inventory from the controlling entity's player data. Returns null
	/// when neither source is available, and most sync methods then return early.
	/// </summary>
	public cCardInventory_Player getCardInventory_Player()
	{
		if (mLinkedCardPlayer != null)
		{
			if (mLinkedCardPlayer.mLinkedCardInventory is cCardInventory_Player)
			{ return mLinkedCardPlayer.mLinkedCardInventory as cCardInventory_Player; }
		}
        else if (mLinkedPlayer != null && mLinkedPlayer.mCurrentlyControllingEntity != null && mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData != null)
        { return mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData.mCardInventory__; }

		return null;
	}

	/// <summary>
	/// Normalises the input to its rarity 0 entry and walks the tiers from highest to lowest,
	/// returning the first one that qualifies. In game, a tier qualifies when
	/// canUseAnotherCardOfThisType allows it for the current deck; otherwise it qualifies when at
	/// least one is owned. Example with 3 tiers and base index 30: checks 32, then 31, then 30.
	/// Returns false with bestFound null if no tier qualifies.
	/// </summary>
	public bool resolveBestTierOfCardAvailable(cCardData cardIn, out cCardData bestFound)
	{
		bestFound = null;
		if (cardIn == null)
		{ return false; }

		cCardInventory_Player cardInventory = getCardInventory_Player();
		// Any tier can be passed in; the search always covers the whole family.
		cardIn = cardIn.getBaseCard_Rarity0();
		if (mLinkedCardPlayer != null)
		{
			// Currently in game.
			for (int t = cCardGameManager.MAX_RARITY_LEVELS - 1; t >= 0; t--)
			{
				if (cardInventory.canUseAnotherCardOfThisType(DBCard.get(cardIn.mIndexInDatabase + t), mLinkedCardPlayer.mDeck))
				{ bestFound = DBCard.get(cardIn.mIndexInDatabase + t); break; }
			}
		}
		else
		{
			// Select via Player Menu.
			for (int t = cCardGameManager.MAX_RARITY_LEVELS - 1; t >= 0; t--)
			{
				if (cardInventory.getQuantityOwned(DBCard.get(cardIn.mIndexInDatabase + t)) > 0)
				{ bestFound = DBCard.get(cardIn.mIndexInDatabase + t); break; }
			}
		}

		return bestFound != null;
	}




	// Picking.
	private cGUIButton getCardPickerButtonFromXY(int xIn, int yIn)
	{
		// Row-major order: with 5 columns, (x=2, y=1) gives index 7. Indexes outside the container
		// give null.
		int index = (yIn * mCardPickerGrid_TotalColsX) + xIn;
		if (index >= 0 && index < mCardPicker_CardContainer.Length)
		{ return mCardPicker_CardContainer[index].mButton; }
		return null;
	}


	// Activation / Deactivation.
	public override void onActivated()
	{
		// A fresh open starts with no selection, so the detail panel shows the prompt until a card
		// is clicked.
		mCardPicker_CurrentCardData = null;
		sync(true);

		// Position.
		windowPosition_SetAutoMove_FromOffscreenToOnScreen();
	}

	public override void onDeactivated()
	{
		// Drops the in-game link on close; isFromPlayingCardGame stays false until a card player
		// is linked again.
		mLinkedCardPlayer = null;
	}


	// Joypad.
	public override cGUIButton joypad_GetDefaultButtonFromJoypadComeIntoScope(bool isFromADifferentWindow = false, bool forceFromJoypadReEnterGame = false)
	{
		if (mCardPicker_MainGameObject.activeInHierarchy)
		{
			if (mCardPicker_CardContainer != null && mCardPicker_CardContainer[0] != null && mCardPicker_CardContainer[0].mButton.isActive())
			{ return mCardPicker_CardContainer[0].mButton; }
		}
		else if (mDeckPicker_MainGameObject.activeInHierarchy)
		{
			if (mDeckPicker_Button != null && mDeckPicker_Button[0] != null && mDeckPicker_Button[0].isActive())
			{ return mDeckPicker_Button[0]; }
		}
        return null;
	}

	/// <summary>
	/// Builds the joypad neighbours for every button. Several directions list more than one target,
	/// for example both accept buttons, of which only one is visible at a time.
	/// </summary>
	private void joypad_SetupMapping()
	{
		// Card Window.
		joypad_CreateExtension();
        for (int i = 0; i < mMenuPanel_Button.Length; i++)
		{
            // Menu buttons go left into the top-right grid slot, and right toward the detail
            // panel, the first grid slot or the first deck button.
            mMenuPanel_Button[i].joypad_CreateExtension(0.8f, 0.6f).setL(getCardPickerButtonFromXY(mCardPickerGrid_TotalColsX - 1, 0)).setR(mCardPicker_CardInfo_Rarity_Prev_Button, mCardPicker_CardInfo_UseCard_Button, getCardPickerButtonFromXY(0, 0), mDeckPicker_Button[0]);
            if (i > 0) { mMenuPanel_Button[i].mExtension_Joypad.setU(mMenuPanel_Button[i - 1], mAcceptCards_Button_P2, mButton_Close); }
            else { mMenuPanel_Button[i].mExtension_Joypad.setD(mAcceptCards_Button_P2, mButton_Close); }

            if (i + 1 < mMenuPanel_Button.Length) { mMenuPanel_Button[i].mExtension_Joypad.setD(mMenuPanel_Button[i + 1], mButton_Close); }
            else { mMenuPanel_Button[i].mExtension_Joypad.setD(mButton_Close); }
		}
        // From the close button, down leads to the accept button or the first menu button, and
        // left and right lead into the page buttons, deck buttons or detail panel.
        mButton_Close.joypad_CreateExtension(0.8f, 0.6f).setD(mAcceptCards_Button_P1, mMenuPanel_Button[0]).setL(mCardPicker_PageSystem.mButton_PageNext, mDeckPicker_ClearDeck_Button[mDeckPicker_ClearDeck_Button.Length - 1]).setR(mCardPicker_CardInfo_UseCard_Button, mDeckPicker_Button[mDeckPicker_Button.Length - 1], mCardPicker_PageSystem.mButton_PagePrev);
		int menuPanelButtonIndex = 0;
		// The close button's up list holds the menu buttons in reverse order, so the last menu
		// button comes first.
		mButton_Close.mExtension_Joypad.setU_ArraySize(mMenuPanel_Button.Length);
        for (int i = mMenuPanel_Button.Length - 1; i >= 0; i--)
		{
			mButton_Close.mExtension_Joypad.mButtonU[menuPanelButtonIndex] = mMenuPanel_Button[i];
			menuPanelButtonIndex++;
		}

		// Card Picker.
		cGUIButton b = null;
		for (int x = 0; x < mCardPickerGrid_TotalColsX; x++)
		{
			for (int y = 0; y < mCardPickerGrid_TotalRowsY; y++)
			{
				b = getCardPickerButtonFromXY(x, y);
				b.joypad_CreateExtension(0.8f, 0.6f);

				// Y.
				if (y + 1 < mCardPickerGrid_TotalRowsY)
				{ b.mExtension_Joypad.setD(getCardPickerButtonFromXY(x, y + 1)); }
				else
				{
					// Splits the bottom row by half the column count. With 5 columns, 5 / 2 = 2,
					// so x 0 and 1 go to the previous-page button and x 2 to 4 go to the next-page
					// button.
					if (x < (mCardPickerGrid_TotalColsX / 2))
					{ b.mExtension_Joypad.setD(mCardPicker_PageSystem.mButton_PagePrev); }
					else
					{ b.mExtension_Joypad.setD(mCardPicker_PageSystem.mButton_PageNext); }
				}

				// X.
				if (x == 0)
				{ b.mExtension_Joypad.setL(mCardPicker_CardInfo_Rarity_Next_Button, mCardPicker_CardInfo_Rarity_Prev_Button, mCardPicker_CardInfo_UseCard_Button, mMenuPanel_Button[0], mButton_Close); }
				else
				{ b.mExtension_Joypad.setL(getCardPickerButtonFromXY(x - 1, y)); }

				// The right edge exits into the menu panel.
				if (x + 1 >= mCardPickerGrid_TotalColsX)
				{ b.mExtension_Joypad.setR(mMenuPanel_Button[0], mButton_Close); }
				else
				{ b.mExtension_Joypad.setR(getCardPickerButtonFromXY(x + 1, y)); }

				// U.
				if (y == 0)
				{ b.mExtension_Joypad.setU(mAcceptCards_Button_P2, mAcceptCards_Button_P1, getCardPickerButtonFromXY(x, mCardPickerGrid_TotalRowsY - 1)); }
				else
				{ b.mExtension_Joypad.setU(getCardPickerButtonFromXY(x, y - 1)); }
			}
		}
		// The rarity buttons are optional scene references, hence the null checks; Next leads
		// right into the middle row of the grid's first column.
		if (mCardPicker_CardInfo_Rarity_Next_Button != null)
		{ mCardPicker_CardInfo_Rarity_Next_Button.joypad_CreateExtension(0.8f, 0.6f).setU(mCardPicker_CardInfo_UseCard_Button, mAcceptCards_Button_P2, mAcceptCards_Button_P1).setD(mCardPicker_CardInfo_UseCard_Button, mAcceptCards_Button_P1, mAcceptCards_Button_P2).setL(mCardPicker_CardInfo_Rarity_Prev_Button).setR(getCardPickerButtonFromXY(0, mCardPickerGrid_TotalRowsY / 2)); }
		if (mCardPicker_CardInfo_Rarity_Prev_Button != null)
		{ mCardPicker_CardInfo_Rarity_Prev_Button.joypad_CreateExtension(0.8f, 0.6f).setU(mCardPicker_CardInfo_UseCard_Button, mAcceptCards_Button_P2, mAcceptCards_Button_P1).setD(mCardPicker_CardInfo_UseCard_Button, mAcceptCards_Button_P1, mAcceptCards_Button_P2).setR(mCardPicker_CardInfo_Rarity_Next_Button).setL(mMenuPanel_Button[0], mButton_Close); }
		// The use-card button sits between the rarity buttons above and the accept buttons below.
		mCardPicker_CardInfo_UseCard_Button.joypad_CreateExtension(0.8f, 0.6f).setU(mCardPicker_CardInfo_Rarity_Next_Button, mAcceptCards_Button_P2, mAcceptCards_Button_P1).setD(mAcceptCards_Button_P1, mAcceptCards_Button_P2, mCardPicker_CardInfo_Rarity_Next_Button).setL(mMenuPanel_Button[0], mButton_Close).setR(mCardPicker_PageSystem.mButton_PagePrev);
		// Up from the page buttons returns to the grid's bottom corners, and down wraps to the top
		// row through the accept buttons.
		mCardPicker_PageSystem.mButton_PagePrev.joypad_CreateExtension(0.1f, 0.6f).setU(getCardPickerButtonFromXY(0, mCardPickerGrid_TotalRowsY - 1)).setD(mAcceptCards_Button_P1, mAcceptCards_Button_P2, getCardPickerButtonFromXY(0, 0)).setL(mCardPicker_CardInfo_UseCard_Button, mButton_Close).setR(mCardPicker_PageSystem.mButton_PageNext);
		mCardPicker_PageSystem.mButton_PageNext.joypad_CreateExtension(0.8f, 0.6f).setU(getCardPickerButtonFromXY(mCardPickerGrid_TotalColsX - 1, mCardPickerGrid_TotalRowsY - 1)).setD(mAcceptCards_Button_P1, mAcceptCards_Button_P2, getCardPickerButtonFromXY(mCardPickerGrid_TotalColsX - 1, 0)).setL(mCardPicker_PageSystem.mButton_PagePrev, mCardPicker_CardInfo_UseCard_Button, mButton_Close).setR(mButton_Close);

		// Deck Picker.
		for (int i = 0; i < mDeckPicker_Button.Length; i++)
		{
			// Deck buttons and clear buttons form two parallel columns; right from a deck button
			// goes to its own clear button.
			mDeckPicker_Button[i].joypad_CreateExtension(0.8f, 0.6f).setU((i == 0 ? mDeckPicker_Button[mDeckPicker_Button.Length - 1] : mDeckPicker_Button[i - 1])).setL(mMenuPanel_Button[0], mButton_Close).setR(mDeckPicker_ClearDeck_Button[i]);
			mDeckPicker_ClearDeck_Button[i].joypad_CreateExtension(0.8f, 0.6f).setU((i == 0 ? mDeckPicker_ClearDeck_Button[mDeckPicker_ClearDeck_Button.Length - 1] : mDeckPicker_ClearDeck_Button[i - 1])).setL(mDeckPicker_Button[i], mButton_Close).setR(mMenuPanel_Button[0], mButton_Close);

			// Rows after the first move up one row. The first row tries the accept buttons before
			// wrapping to the last deck.
			if (i > 0)
			{
				mDeckPicker_Button[i].mExtension_Joypad.setU(mDeckPicker_Button[i - 1]);
				mDeckPicker_ClearDeck_Button[i].mExtension_Joypad.setU(mDeckPicker_ClearDeck_Button[i - 1]);
			}
			else
			{
				mDeckPicker_Button[i].mExtension_Joypad.setU(mAcceptCards_Button_P2, mAcceptCards_Button_P1, mDeckPicker_Button[mDeckPicker_Button.Length - 1]);
				mDeckPicker_ClearDeck_Button[i].mExtension_Joypad.setU(mAcceptCards_Button_P2, mAcceptCards_Button_P1, mDeckPicker_ClearDeck_Button[mDeckPicker_ClearDeck_Button.Length - 1]);
			}
			// The last row moves down to the accept buttons or wraps to the first deck.
			if (i + 1 < mDeckPicker_Button.Length)
			{
				mDeckPicker_Button[i].mExtension_Joypad.setD(mDeckPicker_Button[i + 1]);
				mDeckPicker_ClearDeck_Button[i].mExtension_Joypad.setD(mDeckPicker_ClearDeck_Button[i + 1]);
			}
			else
			{
				mDeckPicker_Button[i].mExtension_Joypad.setD(mAcceptCards_Button_P1, mAcceptCards_Button_P2, mDeckPicker_Button[0]);
				mDeckPicker_ClearDeck_Button[i].mExtension_Joypad.setD(mAcceptCards_Button_P1, mAcceptCards_Button_P2, mDeckPicker_ClearDeck_Button[0]);
			}
		}

		// Accept Cards.
		mAcceptCards_Button_P1.joypad_CreateExtension(0.8f, 0.6f).setU(mCardPicker_PageSystem.mButton_PagePrev, mDeckPicker_Button[mDeckPicker_Button.Length - 1]).setD(getCardPickerButtonFromXY(0, 0), mDeckPicker_Button[0]).setL(mButton_Close).setR(mCardPicker_PageSystem.mButton_PageNext);
		mAcceptCards_Button_P2.joypad_CreateExtension(0.8f, 0.6f).setU(mCardPicker_PageSystem.mButton_PagePrev, mDeckPicker_Button[mDeckPicker_Button.Length - 1]).setD(getCardPickerButtonFromXY(0, 0), mDeckPicker_Button[0]).setL(mMenuPanel_Button[0], mButton_Close).setR(getCardPickerButtonFromXY(3, 0), mDeckPicker_Button[0]);
	}

	/// <summary>
	/// Not in game, both accept buttons stay hidden. In game, one appears only once
	/// mPickingCards_TotalPicked reaches MAX_CARDS_IN_DECK, and which one depends on the player
	/// number. soundFX is true only when the button was hidden before, so the fade and the sound
	/// play once per appearance and not on every resync.
	/// </summary>
	public void acceptCards_ForceSync()
	{
		if (mLinkedCardPlayer == null)
		{
			mAcceptCards_Button_P1.setActive(false);
			mAcceptCards_Button_P2.setActive(false);
			return;
		}

		// Syncs.
		if (mLinkedCardPlayer.mDeck.mPickingCards_TotalPicked >= cCardGameManager.MAX_CARDS_IN_DECK)
		{
			bool soundFX = false;
			if (mLinkedCardPlayer.isCardPlayer1())
			{
				soundFX = !mAcceptCards_Button_P1.mGameObject.activeSelf;
				mAcceptCards_Button_P1.setActive(true);
                mAcceptCards_Button_P2.setActive(false);
				if (soundFX)
				{
					// The fader component is optional on the accept button.
					if (mAcceptCards_Button_P1.mGameObject.GetComponent<cGUIModule_CanvasGroupFader>() != null)
					{ mAcceptCards_Button_P1.mGameObject.GetComponent<cGUIModule_CanvasGroupFader>().requestFade(); }
				}
			}
			else
			{
				soundFX = !mAcceptCards_Button_P2.mGameObject.activeSelf;
                mAcceptCards_Button_P1.setActive(false);
                mAcceptCards_Button_P2.setActive(true);
				if (soundFX)
                {
                    if (mAcceptCards_Button_P2.mGameObject.GetComponent<cGUIModule_CanvasGroupFader>() != null)
                    { mAcceptCards_Button_P2.mGameObject.GetComponent<cGUIModule_CanvasGroupFader>().requestFade(); }
                }
            }
			// Played once for whichever accept button has just appeared.
			if (soundFX)
			{ cCardGameManager.sfx_Card_PickWindowOpen(); }
		}
		else
		{
			mAcceptCards_Button_P1.setActive(false);
			mAcceptCards_Button_P2.setActive(false);
		}
	}




	// Card Picker.
	public void cardPicker_Show()
	{
		// Activates the panel, then asks its fader to fade in rather than show at once.
		mCardPicker_MainGameObject.SetActive(true);
		mCardPicker_CanvasFader_Main.requestVisible(false);
	}

	/// <summary>
	/// Deactivates and hides at once, so switching to the deck picker leaves no half-faded grid
	/// behind.
	/// </summary>
	public void cardPicker_Hide_AlwaysImmediate()
	{
		mCardPicker_MainGameObject.SetActive(false);
		mCardPicker_CanvasFader_Main.requestHidden(true);
	}

	/// <summary>
	/// Rebuilds every grid slot for the current page. Returns without change when no inventory can
	/// be found.
	/// </summary>
	public void cardPicker_SyncGrid(bool flashMainCanvasFader = false, cCard_GameObject flashThisOneOnlyIn = null) // Can be null.
	{
		cCardInventory_Player cardInventory = getCardInventory_Player();
		if (cardInventory == null)
		{ return; }

		// Sync extension.
		int cardsInGrid = mCardPicker_CardContainer.Length;
		int currentPage = mCardPicker_PageSystem.getCurrentPage();
		// Each grid slot shows one card family, counted from currentPage * cardsInGrid, and reads
		// that family's rarity 0 entry at family index * tiers. Page count is derived from
		// families too, so both use the same unit.
		int firstCardIndexInThisPage = currentPage * cardsInGrid;

		// Example: with 12 slots on page 2, the slots show families 24 to 35, read from DBCard
		// indexes (24 to 35) * MAX_RARITY_LEVELS.
		cCard_GameObject pickerCard = null;
		cCardData databaseCard = null;
		for (int i = 0; i < cardsInGrid; i++)
		{
			// When getSafe gives no card the slot is hidden, which is how the last page shows
			// fewer cards.
			databaseCard = DBCard.getSafe((firstCardIndexInThisPage + i) * cCardGameManager.MAX_RARITY_LEVELS);
			pickerCard = mCardPicker_CardContainer[i];
			if (databaseCard != null)
			{
				if (!pickerCard.gameObject.activeSelf)
				{ pickerCard.gameObject.SetActive(true); }

				// Resolve card.
                bool hasAtLeast1_OfSameType = cardInventory.hasAtLeast1_OfAnyTier(databaseCard, out cCardData otherRarity);
                if (resolveBestTierOfCardAvailable(databaseCard, out cCardData bestPossibleCard))
				{
					// The slot keeps the resolved tier, so a click selects that tier rather than
					// rarity 0.
					pickerCard.mCardData = bestPossibleCard;
					pickerCard.syncToCard_FromCardPicker(i, true);
				}
                else if (hasAtLeast1_OfSameType)
                {
                    // Owns another rarity please sync to that and indicate owns 0 of current.
                    pickerCard.mCardData = otherRarity;
                    pickerCard.syncToCard_FromCardPicker(i, true, true);
                }
				else
				{
					// None of the same card family.
					pickerCard.mCardData = databaseCard;
					// The slot still holds the rarity 0 data, so clicking it selects the family,
					// which the detail panel then shows as unknown.
					pickerCard.syncAsHidden();
				}
			}
			else
			{
				if (pickerCard.gameObject.activeSelf)
				{ pickerCard.gameObject.SetActive(false); }
			}
		}
        // Refreshes the page label after the page contents change.
        mCardPicker_PageSystem.setText();

		// The whole-container flash is used on open and on page turns.
		if (flashMainCanvasFader && mCardPicker_CanvasFader_CardContainer != null)
		{ mCardPicker_CanvasFader_CardContainer.requestFade(); }

        // After a single pick, only the clicked slot flashes.
        if (flashThisOneOnlyIn != null)
        { flashThisOneOnlyIn.mCanvasFader.requestFade(); }
	}

	/// <summary>
	/// Steps the selected tier by modValueIn up to MAX_RARITY_LEVELS times and stops at the first
	/// tier with an owned quantity above 0. It checks ownership, not deck caps, in both modes.
	/// Stepping past the top tier wraps to 0. Example with 3 tiers, at tier 1, stepping +1: tries
	/// 2, then 0, then 1. If no tier qualifies, the selection stays as it was.
	/// </summary>
	public void cardPicker_ChangeSelectionTier(int modValueIn)
	{
        cCardInventory_Player cardInventory = getCardInventory_Player();
        if (cardInventory == null)
        { return; }

        if (mCardPicker_CurrentCardData == null)
		{ return; }

		// Next bast tier.
		int baseIndex = mCardPicker_CurrentCardData.getBaseCard_Rarity0().mIndexInDatabase;
		int tierCurrent = mCardPicker_CurrentCardData.mBaseRarity;

		for (int t = 0; t < cCardGameManager.MAX_RARITY_LEVELS; t++)
		{
			tierCurrent += modValueIn;
			if (tierCurrent < 0)
			{ tierCurrent = 0; }
			if (tierCurrent >= cCardGameManager.MAX_RARITY_LEVELS)
			{ tierCurrent = 0; }

			if (cardInventory.getQuantityOwned(DBCard.get(baseIndex + tierCurrent)) > 0)
			{
				mCardPicker_CurrentCardData = DBCard.get(baseIndex + tierCurrent);
				return;
			}
		}
	}

	/// <summary>
	/// Redraws the detail panel from mCardPicker_CurrentCardData. autoFind lets it move to another
	/// usable tier when the current one has run out; forceCanvasFaderFlash flashes the large card.
	/// </summary>
	public void cardPicker_SyncCurrentCardInfo(bool immediately, bool autoFindNextBestOneIfHasNoQuantityOfCurrentLeft = false, bool forceCanvasFaderFlash = false)
	{
		cCardInventory_Player cardInventory = getCardInventory_Player();
		if (cardInventory == null)
		{ return; }

		// Sync.
		if (mCardPicker_CurrentCardData != null)
		{
			// Note: when in game, "quantipy" depends on caps and not what amount is owned.
			bool haveAtLeastOne = (mLinkedCardPlayer != null) ? cardInventory.canUseAnotherCardOfThisType(mCardPicker_CurrentCardData, mLinkedCardPlayer.mDeck) : (cardInventory.getQuantityOwned(mCardPicker_CurrentCardData) > 0);

			// Can't use the one chosen? Auto pick an higher rarity/better one (if there is one).
			cCardData bestPossibleCard = null;
			// The auto-upgrade runs only when the caller asks for it. The send-to-deck path asks,
			// so after the last usable copy of a tier is placed, the panel moves on to a tier that
			// can still be used.
			if (!haveAtLeastOne && autoFindNextBestOneIfHasNoQuantityOfCurrentLeft && resolveBestTierOfCardAvailable(mCardPicker_CurrentCardData, out bestPossibleCard))
            {
				mCardPicker_CurrentCardData = bestPossibleCard;
				haveAtLeastOne = true;
            }

			// Checks the whole family, so a tier with none left still shows full details when
			// another tier is owned.
			bool hasAtLeast1_SameType = cardInventory.hasAtLeast1_OfAnyTier(mCardPicker_CurrentCardData, out cCardData otherRarity);
			mCardPicker_CardInfo_Card.mCanvasFader.requestVisible(immediately);
			if (forceCanvasFaderFlash)
            { mCardPicker_CardInfo_Card.mCanvasFader.requestFade(); }
			mCardPicker_CardInfo_Card.mCardData = mCardPicker_CurrentCardData;
			if (hasAtLeast1_SameType)
			{
				// How many different rarities of the same card do we own?
				int isSameCardDifferentRarity = 0;
                // Counts owned tiers. Owning tiers 0 and 2 gives 2, and the rarity arrows appear
                // only when this is above 1.
                cCardData cardBase = mCardPicker_CurrentCardData.getBaseCard_Rarity0();
                for (int t = 0; t < cCardGameManager.MAX_RARITY_LEVELS; t++)
				{
					if (cardInventory.getQuantityOwned(DBCard.mData[cardBase.mIndexInDatabase + t]) > 0)
                    { isSameCardDifferentRarity++; }
				}
                // Passes !haveAtLeastOne, the same flag the grid passes for a tier with none left.
                mCardPicker_CardInfo_Card.syncToCard_FromCardPicker(0, false, !haveAtLeastOne);

				mCardPicker_CardInfo_CardName.text = mCardPicker_CurrentCardData.getName();
				// The use button appears only in game, and only when the shown tier can still be
				// added to the deck.
				mCardPicker_CardInfo_UseCard_Button.setActive(isFromPlayingCardGame() && haveAtLeastOne);

				// The rarity label is optional in the scene, so it is tested before use.
				if (mCardPicker_CardInfo_CardRarity)
				{ mCardPicker_CardInfo_CardRarity.gameObject.SetActive(true); }
				mCardPicker_CardInfo_CardStats.gameObject.SetActive(true);

				if (mCardPicker_CardInfo_Rarity_Prev_Button != null)
				{ mCardPicker_CardInfo_Rarity_Prev_Button.setActive(isSameCardDifferentRarity > 1); }
				if (mCardPicker_CardInfo_Rarity_Next_Button != null)
				{ mCardPicker_CardInfo_Rarity_Next_Button.setActive(isSameCardDifferentRarity > 1); }

                // How many cards of same type (all rarities) are in our deck?
                int howManyInDeck = (mLinkedCardPlayer != null) ? mLinkedCardPlayer.mDeck.getHowManySameTypeCardCurrentlyInDeck(mCardPicker_CurrentCardData) : -1;

                // howManyInDeck is -1 outside the game, where there is no deck to count.
                mCardPicker_CardInfo_CardStats.text = cLanguage.CARDGAME_CARDSELECTION_CARDINFO_GETSTATS(mCardPicker_CurrentCardData, cardInventory, isSameCardDifferentRarity, howManyInDeck);
				if (mCardPicker_CardInfo_CardRarity)
				{ mCardPicker_CardInfo_CardRarity.text = mCardPicker_CurrentCardData.getName_RarityOnly(); }
			}
			else
			{
				// The family has never been owned, so the card face, name, stats and all action
				// buttons are hidden.
				mCardPicker_CardInfo_Card.syncAsHidden();

				mCardPicker_CardInfo_CardName.text = "???";
				mCardPicker_CardInfo_UseCard_Button.setActive(false);

				if (mCardPicker_CardInfo_CardRarity)
				{ mCardPicker_CardInfo_CardRarity.gameObject.SetActive(false); }
				mCardPicker_CardInfo_CardStats.gameObject.SetActive(false);

				if (mCardPicker_CardInfo_Rarity_Prev_Button != null)
				{ mCardPicker_CardInfo_Rarity_Prev_Button.setActive(false); }
				if (mCardPicker_CardInfo_Rarity_Next_Button != null)
				{ mCardPicker_CardInfo_Rarity_Next_Button.setActive(false); }
			}
		}
		else
		{
			// No selection: the large card fades out and the name field shows the prompt.
			mCardPicker_CardInfo_Card.mCanvasFader.requestHidden(immediately);
            if (mCardPicker_CardInfo_CardRarity)
            { mCardPicker_CardInfo_CardRarity.gameObject.SetActive(false); }
            mCardPicker_CardInfo_CardStats.gameObject.SetActive(false);

			if (mCardPicker_CardInfo_Rarity_Prev_Button != null)
			{ mCardPicker_CardInfo_Rarity_Prev_Button.setActive(false); }
			if (mCardPicker_CardInfo_Rarity_Next_Button != null)
			{ mCardPicker_CardInfo_Rarity_Next_Button.setActive(false); }

			mCardPicker_CardInfo_CardName.text = cLanguage.CARDGAME_CARDSELECTION_PICKACARD;
			mCardPicker_CardInfo_UseCard_Button.setActive(false);
		}
	}




	// Deck Picker.
	public void deckPicker_Show(bool syncNow)
	{
		// syncNow lets a caller show the panel without refilling it.
		mDeckPicker_MainGameObject.SetActive(true);
		mDeckPicker_CanvasFader.requestVisible(false);
		if (syncNow)
		{ deckPicker_Sync(); }
	}

	public void deckPicker_Hide_AlwaysImmediate()
	{
		mDeckPicker_MainGameObject.SetActive(false);
		mDeckPicker_CanvasFader.requestHidden(true);
	}

	/// <summary>
	/// For each deck transform, reads the inventory preset at the same index, so the inventory
	/// needs at least that many presets. A preset with data shows its first mCardsInDeck cards,
	/// enables its clear button and draws a white button. An empty preset hides its cards, shows
	/// the assign prompt and is drawn greyed out.
	/// </summary>
	public void deckPicker_Sync()
	{
		cCardInventory_Player cardInventory = getCardInventory_Player();
		if (cardInventory == null)
		{ return; }
		cDeckPlayerPreset lnkDeck = null;
		cCard_GameObject pickerCard = null;

        int totalDecks = mDeckPicker_Card_ButtonTransform_AlsoContainsCardsAsChildren.Length;
        for (int deckIndex = 0; deckIndex < totalDecks; deckIndex++)
		{
			lnkDeck = cardInventory.mDeckPreset[deckIndex];
			if (lnkDeck != null && lnkDeck.mHasData)
			{
				for (int cardIndex = 0; cardIndex < cCardGameManager.MAX_CARDS_IN_DECK; cardIndex++)
				{
					pickerCard = mDeckPicker_CardArray[deckIndex, cardIndex];
					// Slots past mCardsInDeck get null data and are then deactivated.
					pickerCard.mCardData = (cardIndex < lnkDeck.mCardsInDeck ? lnkDeck.mCardData[cardIndex] : null);
					mDeckPicker_CardArray[deckIndex, cardIndex].gameObject.SetActive(pickerCard.mCardData != null);
					pickerCard.syncToCard_FromCardPicker(cardIndex, true, false);
				}
				mDeckPicker_ClearDeck_Button[deckIndex].setActive(true);
				mDeckPicker_DeckEmptyText[deckIndex].enabled = false;
				mDeckPicker_Button[deckIndex].mImage.color = Color.white;
			}
			else
			{
				for (int cardIndex = 0; cardIndex < cCardGameManager.MAX_CARDS_IN_DECK; cardIndex++)
				{ mDeckPicker_CardArray[deckIndex, cardIndex].gameObject.SetActive(false); }
				mDeckPicker_ClearDeck_Button[deckIndex].setActive(false);
				mDeckPicker_DeckEmptyText[deckIndex].enabled = true;
				mDeckPicker_DeckEmptyText[deckIndex].text = cLanguage.CARDGAME_DECKSELECTION_CLICKTOASSIGN;
				mDeckPicker_Button[deckIndex].mImage.color = cColor.mColor_ButtonGreyedOut;
			}
		}
	}




	// Menu Panel.
	public void menuPanel_HideAllButtons()
	{
		for (int i = 0; i < mMenuPanel_Button.Length; i++)
		{ mMenuPanel_Button[i].setActive(false); }
		mMenuPanel_ButtonSyncingIndex = 0;
	}

	/// <summary>
	/// Fills the next free slot with a label, an ID and an enabled click. No more buttons may be
	/// added between hides than there are slots.
	/// </summary>
	public cGUIButton menuPanel_AddButton(int menuPanel_ButtonIDIn)
	{
		mMenuPanel_Button[mMenuPanel_ButtonSyncingIndex].setText(cLanguage.CARDGAME_CARDSELECTION_MENUPANEL_BUTTONNAME(menuPanel_ButtonIDIn));
		mMenuPanel_ButtonIDs[mMenuPanel_ButtonSyncingIndex] = menuPanel_ButtonIDIn;
		mMenuPanel_Button[mMenuPanel_ButtonSyncingIndex].setActive(true);
		mMenuPanel_Button[mMenuPanel_ButtonSyncingIndex].setClickEnabled(true, Color.white, false);
		mMenuPanel_ButtonSyncingIndex++;

		// Returns the button just filled, so the caller can disable it, as the 2-player entry
		// does.
		return mMenuPanel_Button[mMenuPanel_ButtonSyncingIndex - 1];
	}




	// Sync.
	public void sync(bool hasJustOpened)
	{
		// Syncs while inactive are ignored.
		if (!mIsActive)
		{ return; }

		// SmartBoxMain sync.
		if (mLinkedPlayer != null && mLinkedPlayer.mPlayerWindow != null && mLinkedPlayer.mPlayerWindow.mWindow_SmartBoxMain != null)
		{ mLinkedPlayer.mPlayerWindow.mWindow_SmartBoxMain.setSomethingChanged_ForceSyncSmartBoxes_(); }

		// Guarded inside, so it is cheap on every sync, and it makes sure the arrays exist before
		// the steps below.
		fullyInit();
		if (hasJustOpened)
		{
			acceptCards_ForceSync();

			// Sync grid layout (ie set pages).
			int cardPages = ((DBCard.mTotal / cCardGameManager.MAX_RARITY_LEVELS) / mCardPicker_CardContainer.Length);
			if ((DBCard.mTotal / cCardGameManager.MAX_RARITY_LEVELS) % mCardPicker_CardContainer.Length != 0)
			{ cardPages += 1; }
			mCardPicker_PageSystem.setMaxPages(cardPages);

			// A fresh open always starts on the card picker with the deck picker hidden.
			deckPicker_Hide_AlwaysImmediate();

			sync_Titles();
			cardPicker_Show();
			cardPicker_SyncGrid(true);
			cardPicker_SyncCurrentCardInfo(true);

			if (mMenuPanel_CardGameStats)
			{ mMenuPanel_CardGameStats.text = cLanguage.CARDGAME_CARDSELECTION_MENUPANEL_GETPLAYERSTATS(getCardInventory_Player()); }
		}

		// The menu panel is rebuilt on every sync, not only on open.
		sync_MenuPanel();
	}

	/// <summary>
	/// In game, player 1 uses the top title with Y anchor 0.44 and player 2 uses the bottom title
	/// with 0.56. From the player menu, the top title is shown with anchor 0.45. With neither, both
	/// titles are hidden.
	/// </summary>
	private void sync_Titles()
	{
		if (isFromPlayingCardGame())
		{
			if (mLinkedCardPlayer.isCardPlayer1())
			{
				mTitle_Text_Top.text = cLanguage.CARDGAME_CARDSELECTION_MAINTITLE(mLinkedCardPlayer);
				mTitle_GameObject_Top.SetActive(true);
				mTitle_GameObject_Bottom.SetActive(false);

				mPositionAnchorY = 0.44f;
				windowPosition_Set();
			}
			else
			{
				mTitle_Text_Bottom.text = cLanguage.CARDGAME_CARDSELECTION_MAINTITLE(mLinkedCardPlayer);
				mTitle_GameObject_Bottom.SetActive(true);
				mTitle_GameObject_Top.SetActive(false);

				mPositionAnchorY = 0.56f;
				windowPosition_Set();
			}
		}
        else if (mLinkedPlayer.mCurrentlyControllingEntity != null && mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData != null)
        {
            mTitle_Text_Top.text = cLanguage.CARDGAME_CARDSELECTION_MAINTITLE_FROMPLAYERMENU(mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData);
			mTitle_GameObject_Top.SetActive(true);
			mTitle_GameObject_Bottom.SetActive(false);

			mPositionAnchorY = 0.45f;
			windowPosition_Set();
		}
        else
		{
			mTitle_GameObject_Top.SetActive(false);
			mTitle_GameObject_Bottom.SetActive(false);
		}
	}

    /// <summary>
    /// In game, the menu lists pick cards, pick deck, randomise and tutorial. From the player menu,
    /// it lists a 2-player entry on non-mobile platforms, greyed out unless 2-player mode is
    /// active, then the tutorial. The close label differs between the two modes.
    /// </summary>
    private void sync_MenuPanel()
    {
		// Buttons.
		menuPanel_HideAllButtons();
		if (isFromPlayingCardGame())
		{
			// Pick Card.
			menuPanel_AddButton(MENUPANEL_BUTTONID_PICKCARDS);

			// Pick Deck.
			menuPanel_AddButton(MENUPANEL_BUTTONID_PICKDECK);

			// Randomise Deck.
			menuPanel_AddButton(MENUPANEL_BUTTONID_RANDOMISE);

			// Tutorial.
			menuPanel_AddButton(MENUPANEL_BUTTONID_TUTORIAL);

			mButton_Close.setText(cLanguage.CARDGAME_CLOSEBUTTON_INGAME);
		}
		else
		{
			// PC / Console only.
			if (!cUtil.isMobile())
			{
				// 2 player mode.
				cGUIButton btnLastCreated = menuPanel_AddButton(MENUPANEL_BUTTONID_FROMPLAYERMENU_2PLAYER);
				// The button stays in the list but cannot be clicked while 2-player mode is
				// inactive.
				if (!cPlayer.m2PlayerModeActive)
				{ btnLastCreated.setClickEnabled(false, cColor.mColor_ButtonGreyedOut_SolidAlpha, true); }
			}

			// Show tutorial entry regardless of player count.
			menuPanel_AddButton(MENUPANEL_BUTTONID_TUTORIAL);

			mButton_Close.setText(cLanguage.CARDGAME_CLOSEBUTTON_FROMPLAYERMENU);
		}
    }




	// Page Controller.
	private void sync_FromPageTurn()
	{ cardPicker_SyncGrid(true); }





	#region Buttons and Callbacks.
	/// <summary>
	/// While the card picker is active, joypad L1 and R1 turn pages whatever button is focused.
	/// After that, clicks are matched in this order: close, menu, rarity arrows, accept, page
	/// system, grid slots, use card, then deck buttons. Returns false when nothing matched.
	/// </summary>
	public override bool button_HandleClick(cGUIButton bIn, cClickInfo clickInfoIn)
	{
		// R1/L1.
		if (clickInfoIn.mJoypad != null)
		{
			if (mCardPicker_MainGameObject.activeInHierarchy)
			{
				if (clickInfoIn.mJoypad_L1)
				{
					mCardPicker_PageSystem.page_Change(-1);
					// A page turn can hide the focused slot on a short last page, so focus is
					// moved to a button that is still active.
					clickInfoIn.mJoypad.guiNav_LookForNewOnSameWindow_IfCurrentButtonIsNoLongerActive();
					return true;
				}
				else if (clickInfoIn.mJoypad_R1)
				{
					mCardPicker_PageSystem.page_Change(1);
					clickInfoIn.mJoypad.guiNav_LookForNewOnSameWindow_IfCurrentButtonIsNoLongerActive();
					return true;
				}
			}
		}

		// Close button.
		if (bIn == mButton_Close)
		{
			button_HandleCancelOrBackRequest(clickInfoIn);
			return true;
		}

		// Menu Panel buttons.
		for (int i = 0; i < mMenuPanel_Button.Length; i++)
		{
			// The slot index gives the ID currently stored for that slot, and the ID gives the
			// action.
			if (bIn == mMenuPanel_Button[i])
			{ return button_HandleMenuButtonClicked(mMenuPanel_ButtonIDs[i], bIn, clickInfoIn); }
		}

		// Card Info buttons.
		if (bIn == mCardPicker_CardInfo_Rarity_Next_Button)
		{
			cCardGameManager.sfx_Card_Move(0.5f);
			// Steps the tier, then redraws the detail panel with a flash and no auto-upgrade.
			cardPicker_ChangeSelectionTier(1);
			cardPicker_SyncCurrentCardInfo(false, false, true);
			return true;
		}
		if (bIn == mCardPicker_CardInfo_Rarity_Prev_Button)
		{
			cCardGameManager.sfx_Card_Move(0.5f);
			cardPicker_ChangeSelectionTier(-1);
			cardPicker_SyncCurrentCardInfo(false, false, true);
			return true;
		}

		// Accept Cards.
		if (bIn == mAcceptCards_Button_P1 || bIn == mAcceptCards_Button_P2)
		{
			// Only sets the deck's finished flag; the card game acts on it.
			if (mLinkedCardPlayer != null)
			{ mLinkedCardPlayer.mDeck.mPickingCards_FinishedPickingCards = true; }

			return true;
		}

		// Card Picker buttons.
		if (mCardPicker_PageSystem.button_HandleClick(bIn))
		{ return true; }
		for (int i = 0; i < mCardPicker_CardContainer.Length; i++)
		{
			if (mCardPicker_CardContainer[i].mButton == bIn)
			{
				// A mouse left click only shows details, and any other mouse button sends the card
				// straight to the deck. Other input does both in that order, so the detail panel
				// is filled before the pick.
				if (clickInfoIn.mIsMouse)
                {
                    if (clickInfoIn.mMouse_LeftClick)
                    { button_HandleCardButtonClicked_SetAsCardInfo(mCardPicker_CardContainer[i], bIn, clickInfoIn); }
                    else
                    { button_HandleCardButtonClicked_SendStraightToDeck(mCardPicker_CardContainer[i], bIn, clickInfoIn); }
                }
                else
                {
                    // Anything but mouse should also select. This way we followup on pressing down joypad facebutton to view card in huge sprite and then awe it further before selecting it after.
                    button_HandleCardButtonClicked_SetAsCardInfo(mCardPicker_CardContainer[i], bIn, clickInfoIn);
                    button_HandleCardButtonClicked_SendStraightToDeck(mCardPicker_CardContainer[i], bIn, clickInfoIn);
                }
                return true;
			}
		}
        // Sends the card currently shown in the detail panel, not a grid slot's card.
        if (bIn == mCardPicker_CardInfo_UseCard_Button)
        { button_HandleCardButtonClicked_SendStraightToDeck(null, bIn, clickInfoIn, mCardPicker_CurrentCardData); }

		// Deck Picker buttons.
		for (int i = 0; i < mDeckPicker_Button.Length; i++)
		{
			if (mDeckPicker_Button[i] == bIn)
			{ return button_HandleDeckPresetButtonClicked(i, bIn, clickInfoIn); }
			else if (mDeckPicker_ClearDeck_Button[i] == bIn)
			{ return button_HandleDeckPreset_CLEAR_ButtonClicked(i, bIn, clickInfoIn); }
		}

		return false;
	}

	/// <summary>
	/// In game, a joypad cancel with at least one card picked puts back the most recent pick, at
	/// index TotalPicked - 1. Any other back request in game asks for confirmation before quitting.
	/// From the player menu the window simply closes.
	/// </summary>
	public override void button_HandleCancelOrBackRequest(cClickInfo clickInfoIn)
	{
		sfx_PlayGenericBack();

		// Close the window.
		if (isFromPlayingCardGame())
		{
			// Dispatch request to card game.
			if (clickInfoIn.mJoypad != null && clickInfoIn.mJoypad_Cancel && mLinkedCardPlayer != null && mLinkedCardPlayer.mDeck.mPickingCards_TotalPicked > 0)
			{
                cCardGameManager.game_RequestPickCard_CardPicking_PutCardBack(mLinkedCardPlayer.mDeck.getCard(mLinkedCardPlayer.mDeck.mPickingCards_TotalPicked - 1), mLinkedPlayer);
                clickInfoIn.mJoypad.guiNav_LookForNewOnSameWindow_IfCurrentButtonIsNoLongerActive();
			}
			else
			{ cWindow_Message.mSpecificClassInstance.reqNew_YES_NO(mLinkedPlayer, cLanguage.CARDGAME_QUIT_FROMPREGAME, cAction.crCardGame_QuitRequest(), null, cLanguage.CARDGAME_QUIT_TITLE); }
		}
		else
		{ setActive(false); }
	}

	/// <summary>
	/// Joypad hover has no extra handling in this window.
	/// </summary>
	public override void button_HandleNewHoverFromJoypad(cGUIButton bIn, Vector2 positionIn)
	{ }




	#region Helpers.
	/// <summary>
	/// Returns false for an ID it does not know, so the click counts as unhandled.
	/// </summary>
	private bool button_HandleMenuButtonClicked(int menuButtonIDIn, cGUIButton bIn, cClickInfo clickInfoIn)
	{
		if (menuButtonIDIn == MENUPANEL_BUTTONID_PICKCARDS)
		{
			// The card picker's selection is kept when switching back; only its info is redrawn.
			deckPicker_Hide_AlwaysImmediate();
			cardPicker_Show();
			cardPicker_SyncCurrentCardInfo(false);
			return true;
		}

		if (menuButtonIDIn == MENUPANEL_BUTTONID_PICKDECK)
		{
			cardPicker_Hide_AlwaysImmediate();
            deckPicker_Show(true);
			return true;
		}

        if (menuButtonIDIn == MENUPANEL_BUTTONID_RANDOMISE)
        {
            // Asks the deck to auto-pick at random and closes the window.
            mLinkedCardPlayer.mDeck.mPickingCards_RandomiseAutoPick = true;
            setActive(false);
            return true;
        }

        if (menuButtonIDIn == MENUPANEL_BUTTONID_FROMPLAYERMENU_2PLAYER)
        {
			// The greyed button still arrives here through a joypad or other path, so the mode is
			// checked again and an error shown.
			if (cPlayer.m2PlayerModeActive)
			{
				cGameChanger.cardGame_Request2Player();
				setActive(false);
			}
			else
			{ cWindow_Message.mSpecificClassInstance.reqNew_OK_Error(mLinkedPlayer, cLanguage.CARDGAME_CANNOT_PLAY2PLAYERMODE); }
            return true;
        }

		if (menuButtonIDIn == MENUPANEL_BUTTONID_TUTORIAL)
		{
			// Passing true here separates the menu request from the automatic notice sent on
			// in-game open.
			DBTutorialTQ.notify_CardTutorial(mLinkedPlayer, true);
			return true;
		}

		return false;
	}

	/// <summary>
	/// Selects the slot's card and redraws the detail panel without auto-upgrade.
	/// </summary>
	private void button_HandleCardButtonClicked_SetAsCardInfo(cCard_GameObject cardObject, cGUIButton bIn, cClickInfo clickInfoIn)
	{
		mCardPicker_CurrentCardData = cardObject.mCardData;
		cardPicker_SyncCurrentCardInfo(false);
		cCardGameManager.sfx_Card_Selected(0.4f);
	}

	/// <summary>
	/// Works only in game. cardDaraOverride takes priority over the slot's data. The pick happens
	/// only when deck caps allow it. Afterwards the detail panel is redrawn with auto-upgrade, only
	/// the clicked slot flashes, and the accept buttons are rechecked in case the deck just filled
	/// up.
	/// </summary>
	private void button_HandleCardButtonClicked_SendStraightToDeck(cCard_GameObject cardObject, cGUIButton bIn, cClickInfo clickInfoIn, cCardData cardDaraOverride = null)
	{
        if (mLinkedCardPlayer == null)
        { return; }

        cardDaraOverride = (cardDaraOverride != null ? cardDaraOverride : (cardObject != null) ? cardObject.mCardData : null);
		if (cardDaraOverride == null)
		{ return; }

		if (getCardInventory_Player().canUseAnotherCardOfThisType(cardDaraOverride, mLinkedCardPlayer.mDeck))
		{
			mLinkedCardPlayer.mDeck.cardPicking_ProcessPickedCard(cardDaraOverride);
			cardPicker_SyncCurrentCardInfo(false, true);
			cardPicker_SyncGrid(false, cardObject);
			acceptCards_ForceSync();
		}
	}

	/// <summary>
	/// A preset with data loads into the deck, skipping cards whose owned quantity in the card
	/// player's inventory is 0, and packs the rest from slot 0. Example: 5 preset cards where the
	/// second has quantity 0 puts cards 1, 3, 4 and 5 in slots 0 to 3, with TotalPicked set to 4.
	/// An empty preset instead stores the current deck, but only when at least one card is picked.
	/// </summary>
	private bool button_HandleDeckPresetButtonClicked(int deckIndexIn, cGUIButton bIn, cClickInfo clickInfoIn)
    {
        if (mLinkedCardPlayer == null)
		{ return false; }

		cCardInventory_Player cardInventory = getCardInventory_Player();
		if (cardInventory.mDeckPreset[deckIndexIn].mHasData)
		{
			// Load into player.
			cCardData cardForThisSlot = null;
			int j = 0;
			for (int i = 0; i < cardInventory.mDeckPreset[deckIndexIn].mCardsInDeck; i++)
			{
				cardForThisSlot = cardInventory.mDeckPreset[deckIndexIn].mCardData[i];
				// This check uses owned quantity only, not the in-game caps applied when picking.
				if ((mLinkedCardPlayer.mLinkedCardInventory as cCardInventory_Player).mCardQuantities[cardForThisSlot.mIndexInDatabase] > 0)
				{
					mLinkedCardPlayer.mDeck.mCards[j].mCardData = cardForThisSlot;
					mLinkedCardPlayer.mDeck.mCards[j].state_SetInDeck();
					j++;
				}
			}
			// The picked count becomes the number of loaded cards, so acceptCards_ForceSync right
			// after shows an accept button only if the loaded deck is full.
			mLinkedCardPlayer.mDeck.mPickingCards_TotalPicked = j;
			mLinkedCardPlayer.mDeck.animation_PutAllBackInDeckFromDeckPresetUsed();
			acceptCards_ForceSync();
			if (mLinkedCardPlayer.mDeck.mCanvasFader != null)
			{ mLinkedCardPlayer.mDeck.mCanvasFader.requestFade(); }
			cCardGameManager.sfx_Card_PlaceMultiple();
		}
		else
		{
			// Store from deck.
			if (mLinkedCardPlayer.mDeck.mPickingCards_TotalPicked <= 0)
			{
				cWindow_Message.mSpecificClassInstance.reqNew_OK_Error(mLinkedPlayer, cLanguage.CARDGAME_DECKSELECTION_CANNOTASSIGNDECK);
				return true;
			}

            if (cardInventory != null)
            { cardInventory.mDeckPreset[deckIndexIn].copyFrom(mLinkedCardPlayer.mDeck, true); }
			// Redrawing the presets shows the newly stored deck and enables its clear button.
			deckPicker_Sync();
			cCardGameManager.sfx_Card_ChooseSlot();
		}
		return true;
	}

	/// <summary>
	/// Empties the preset and redraws the deck picker. No card player is required, so this works
	/// from the player menu too.
	/// </summary>
	private bool button_HandleDeckPreset_CLEAR_ButtonClicked(int deckIndexIn, cGUIButton bIn, cClickInfo clickInfoIn)
	{
		cCardInventory_Player cardInventory = getCardInventory_Player();
		if (cardInventory != null)
		{ cardInventory.mDeckPreset[deckIndexIn].resetForNewGame(); }
		deckPicker_Sync();
		cCardGameManager.sfx_Card_ChooseSlot_Error(0.65f);
		return true;
	}
	#endregion
	#endregion
}
