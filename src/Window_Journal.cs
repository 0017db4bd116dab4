/*
 * Shows a paged journal of ten reusable rows listing hunting, recipe, fishing, item-collecting or
 * achievement entries for the linked player. cWindow_Journal stores a context number; sync, run on
 * activation and after each page change, builds the rows once, sets the title and hands the
 * current page's entries to one cWindow_Journal_Sub per row. Each row's setValue variant either
 * reveals its entry or shows ??? and fills name, percentage, bar, sprite and completion marker.
 * Shoulder buttons and page buttons turn pages, and in the recipe context a row click reports the
 * recipe to the player window.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// One row of the journal, holding references to its UI pieces (filled in by
/// cWindow_Journal.fullyInit) and the entry it currently shows. The sync methods call
/// setActive(true) before a setValue variant, and setActive clears every link, so after a sync only
/// the link for the current context is non-null.
/// </summary>
public class cWindow_Journal_Sub
{
    /// <summary>
    /// Position of this row in mJournalData, 0 to 9, which is also its row on the page.
    /// </summary>
    public int mIndexInArray;
    public GameObject mMainGameObject;
    /// <summary>
    /// Completion marker; optional, stays null when the row has no child named complete, so every
    /// use is null-checked.
    /// </summary>
    public GameObject mGameObject_100PercentCompleted;
    public cGUIButton mButton_Main;
    public TextMeshProUGUI mText_Name;
    public TextMeshProUGUI mText_Progress;
    public cGUIProgressBar mProgressBar;
    public Image mSprite;
    /// <summary>
    /// Sprite the Image had in the prefab, captured in fullyInit; the hunting view resets to it
    /// before SetNativeSize.
    /// </summary>
    public Sprite mSprite_OriginalSprite;
    public cEntityData mLinkedEntityData;
    public cRecipeData mLinkedRecipeData;
    public cItemData mLinkedFishingData;
    public cItemData mLinkedItemCollectingData;
    public cAchievementData mLinkedAchievementData;
    /// <summary>
    /// Progress last written by a setValue variant, 0 to 1; for items and achievements it is only
    /// ever 0 or 1.
    /// </summary>
    public float mLastSyncedProgress;
    public bool mIsActive;
    /// <summary>
    /// True when the last setValue showed the ??? placeholder instead of real details.
    /// </summary>
    public bool mIsEntryHidden;

    public cWindow_Journal_Sub(int indexIn)
    {
        mIndexInArray = indexIn;
    }

    /// <summary>
    /// Shows or hides the row and always drops every linked entry, so a hidden row keeps no stale
    /// link. mIsEntryHidden and mLastSyncedProgress are left as they were.
    /// </summary>
    public void setActive(bool valIn)
    {
        mMainGameObject.SetActive(valIn);
        mLinkedEntityData = null;
        mLinkedRecipeData = null;
        mLinkedFishingData = null;
        mLinkedItemCollectingData = null;
        mLinkedAchievementData = null;
        mIsActive = valIn;
    }

    /// <summary>
    /// Fills the row for a hunting entity. The entity decides through huntingJournal_CanShowDetails
    /// whether the player may see it; if not, the row shows ??? with an empty bar, no sprite and no
    /// marker.
    /// </summary>
    public void setValue(cPlayerData playerData, cEntityData e, float calculatedProgressIn)
    {
        mLinkedEntityData = e;
        mLastSyncedProgress = calculatedProgressIn;
        if (e.huntingJournal_CanShowDetails(playerData) == false)
        {
            mIsEntryHidden = true;
            if (mText_Progress) { mText_Progress.text = "0%"; }
            if (mProgressBar) { mProgressBar.setImmediate(0f, 1f); }
            if (mText_Name) { mText_Name.text = "???"; }
            if (mSprite != null) { mSprite.enabled = false; }
            if (mGameObject_100PercentCompleted)
            {
                mGameObject_100PercentCompleted.SetActive(false);
            }
        }
        else
        {
            mIsEntryHidden = false;
            // Percentage is truncated, not rounded: 0.456 gives (int)45.6 = 45 and reads 45%, and
            // 0.999 still reads 99%; any value of 1 or more reads exactly 100%.
            if (mText_Progress) { mText_Progress.text = calculatedProgressIn < 1f ? ((int)(calculatedProgressIn * 100f)) + "%" : "100%"; }
            if (mProgressBar) { mProgressBar.setImmediate(calculatedProgressIn, 1f); }
            if (mText_Name) { mText_Name.text = e.mName; }
            // The Image is first set to the prefab sprite and sized natively, then scaled, and
            // only then swapped to the entity's GUI sprite without another SetNativeSize, so the
            // rect size comes from the prefab sprite rather than the entity sprite.
            if (mSprite != null) { mSprite.sprite = mSprite_OriginalSprite; mSprite.SetNativeSize(); mSprite.transform.localScale = cGameSettings.GUI_JOURNAL_SPRITESCALE_ENTITY_HUNTING;  mSprite.sprite = e.mSprite_GUIOnly; mSprite.enabled = true; }
            if (mGameObject_100PercentCompleted)
            {
                // Marker appears only at full completion, so 0.999 shows 99% with no marker.
                mGameObject_100PercentCompleted.SetActive(calculatedProgressIn >= 1f ? true : false);
            }
        }
    }

    /// <summary>
    /// Fills the row for a recipe; a locked recipe is shown as ???. syncCraft makes an unlock
    /// attempt on a locked recipe just before calling this, so isLocked here reflects that attempt.
    /// </summary>
    public void setValue(cRecipeData r, float calculatedProgressIn)
    {
        mLinkedRecipeData = r;
        mLastSyncedProgress = calculatedProgressIn;
        if (r.isLocked())
        {
            mIsEntryHidden = true;  
            if (mText_Progress) { mText_Progress.text = "0%"; }
            if (mProgressBar) { mProgressBar.setImmediate(0f, 1f); }
            if (mText_Name) { mText_Name.text = "???"; }
            if (mSprite != null) { mSprite.enabled = false; }
            if (mGameObject_100PercentCompleted)
            {
                mGameObject_100PercentCompleted.SetActive(false);
            }
        }
        else
        {
            mIsEntryHidden = false;
            if (mText_Progress) { mText_Progress.text = calculatedProgressIn < 1f ? ((int)(calculatedProgressIn * 100f)) + "%" : "100%"; }
            if (mProgressBar) { mProgressBar.setImmediate(calculatedProgressIn, 1f); }
            if (mText_Name) { mText_Name.text = r.getName_ForJournal(); }
            if (mSprite != null)
            {
                // The icon is the sprite of the recipe's result item; a recipe with no result gets
                // a null sprite, and the Image is then disabled on the next line.
                mSprite.sprite = r.mResult != null ? r.mResult.mItemNewData.mSprite : null;
                // SetNativeSize runs after the new sprite is set, so recipe icons are sized to
                // their own sprite, unlike the hunting view.
                mSprite.transform.localScale = cGameSettings.GUI_JOURNAL_SPRITESCALE_CRAFTING;  mSprite.enabled = mSprite.sprite != null; mSprite.SetNativeSize();
            }
            if (mGameObject_100PercentCompleted)
            {
                mGameObject_100PercentCompleted.SetActive(calculatedProgressIn >= 1f ? true : false);
            }
        }
    }

    /// <summary>
    /// Fills the row for a fish item; it stays ??? until at least one of that fish has been caught,
    /// whatever the computed progress.
    /// </summary>
    public void setValue_Fishing(cItemData f, float calculatedProgressIn)
    {
        mLinkedFishingData = f;
        mLastSyncedProgress = calculatedProgressIn;
        if (f.mFishingData.hasCaughtOne() == false)
        {
            mIsEntryHidden = true;
            if (mText_Progress) { mText_Progress.text = "0%"; }
            if (mProgressBar) { mProgressBar.setImmediate(0f, 1f); }
            if (mText_Name) { mText_Name.text = "???"; }
            if (mSprite != null) { mSprite.enabled = false; }
            if (mGameObject_100PercentCompleted)
            {
                mGameObject_100PercentCompleted.SetActive(false);
            }
        }
        else
        {
            mIsEntryHidden = false;
            if (mText_Progress) { mText_Progress.text = calculatedProgressIn < 1f ? ((int)(calculatedProgressIn * 100f)) + "%" : "100%"; }
            if (mProgressBar) { mProgressBar.setImmediate(calculatedProgressIn, 1f); }
            if (mText_Name) { mText_Name.text = f.getName_NoQuotes_NoColor(); }
            if (mSprite != null) { mSprite.sprite = f.mItemNewData.mSprite; mSprite.transform.localScale = cGameSettings.GUI_JOURNAL_SPRITESCALE_FISHING; mSprite.enabled = true; mSprite.SetNativeSize(); }
            if (mGameObject_100PercentCompleted)
            {
                mGameObject_100PercentCompleted.SetActive(calculatedProgressIn >= 1f ? true : false);
            }
        }
    }

    /// <summary>
    /// Fills the row for a collectable item, which has no partial progress: it is found or not.
    /// Details are revealed by any of three rules checked in order: the item was found in the
    /// current game, the player's level is above the item's scaled equipment level, or the player's
    /// intelligence total is high.
    /// </summary>
    public void setValue_ItemCollecting(cItemData itemTemp, cPlayerData playerDataIn)
    {
        mLinkedItemCollectingData = itemTemp;

        bool comBase = itemTemp.mCurrentGame_HasFoundOne;

        // Without player data the level counts as 0 and the intelligence rule is skipped, so an
        // unfound item is then revealed only if its scaled equipment level is below 0.
        int level = playerDataIn != null ? playerDataIn.mLevel : 0;

        // Level rule for unfound equipment: the item's database equipment level is scaled by 0.9
        // and capped at 95, and the player level must be strictly above it. Example: level 50
        // gives 45, so player level 46 reveals it and 45 does not; level 200 gives min(95, 180) =
        // 95, needing player level 96.
        bool comByStat = !comBase && itemTemp.isEquipment() && Mathf.Min(95f, itemTemp.mDatabase_EquipmentLevel_NOTUSEDFORGAME_JUSTDATABASECALC * 0.9f) < level;    // note: does not check strength requirement and weight

        // An intelligence total of at least 200 reveals every remaining item. It is only
        // evaluated when neither earlier rule applied.
        bool comByQuicmenu = !comBase && !comByStat && playerDataIn != null && playerDataIn.mAttribute_Total[cGameSettings.ATTRIBUTE_ITL] >= 200;

        // Being found is the only progress state: 1 when found, 0 otherwise, even when the entry
        // is revealed by level or intelligence.
        mLastSyncedProgress = itemTemp.mCurrentGame_HasFoundOne ? 1f : 0f;

        if (comBase || comByStat || comByQuicmenu)
        {
            mIsEntryHidden = false;
            // A revealed but unfound item reads Not found with an empty bar and no marker.
            if (mText_Progress) { mText_Progress.text = itemTemp.mCurrentGame_HasFoundOne ? "Found" : "Not found"; }
            if (mProgressBar) { mProgressBar.setImmediate(mLastSyncedProgress, 1f); }
            if (mText_Name) { mText_Name.text = itemTemp.getName_NoQuotes_NoColor(); }
            // Items reuse the fishing sprite scale.
            if (mSprite != null) { mSprite.sprite = itemTemp.mItemNewData.mSprite; mSprite.transform.localScale = cGameSettings.GUI_JOURNAL_SPRITESCALE_FISHING;  mSprite.enabled = true; mSprite.SetNativeSize(); }
            if (mGameObject_100PercentCompleted)
            {
                mGameObject_100PercentCompleted.SetActive(itemTemp.mCurrentGame_HasFoundOne ? true : false);
            }
        }
        else
        {
            mIsEntryHidden = true;
            if (mText_Progress) { mText_Progress.text = "0%"; }
            if (mProgressBar) { mProgressBar.setImmediate(0f, 1f); }
            if (mText_Name) { mText_Name.text = "???"; }
            if (mSprite != null) { mSprite.enabled = false; }
            if (mGameObject_100PercentCompleted)
            {
                mGameObject_100PercentCompleted.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Fills the row for an achievement. Achievements are never hidden and show no percentage text;
    /// the bar and the marker are either empty or full, depending on whether the achievement has
    /// been saved as achieved.
    /// </summary>
    public void setValue_Achievement(cAchievementData a)
    {
        mLinkedAchievementData = a;
        mLastSyncedProgress = a.mHasBeenAchieved_OnceAndSaved ? 1f : 0f;
        
        mIsEntryHidden = false;
        if (mText_Progress) { mText_Progress.text = ""; }
        if (mProgressBar) { mProgressBar.setImmediate(mLastSyncedProgress, 1f); }
        if (mText_Name) { mText_Name.text = a.mName; }
        if (mSprite != null) { mSprite.enabled = false; }
        if (mGameObject_100PercentCompleted)
        {
            mGameObject_100PercentCompleted.SetActive(a.mHasBeenAchieved_OnceAndSaved ? true : false);
        }        
    }
}

/// <summary>
/// Journal window for one player. It reuses the same ten rows for every context and every page, so
/// everything shown comes from the last sync; mContext selects which data source and which setValue
/// variant sync uses.
/// </summary>
public class cWindow_Journal : cWindow
{
    /// <summary>
    /// Context numbers stored in mContext; sync, setTitle and calcOverallCompletionString_Slow
    /// switch on them, and any other value leaves rows and title untouched.
    /// </summary>
    public const int CONTEXT_ENTITY_HUNTING = 1;
    public const int CONTEXT_CRAFT_CHOOSINGRECIPE = 2;
    public const int CONTEXT_FISHING = 3;
    public const int CONTEXT_ITEMCOLLECTING = 4;
    public const int CONTEXT_ACHIEVEMENTS = 5;

    private TextMeshProUGUI mText_Title;
    private cGUIButton mButton_Close;
    [System.NonSerialized]
    public int mContext;
    /// <summary>
    /// Skill used by syncCraft to pick which recipes are listed; may be null.
    /// </summary>
    public cSkillData mContext_RelatedSkillFilter;
    public cGUIModule_CanvasGroupFader mCanvasFaderOnPageTurn;
    /// <summary>
    /// The ten rows, built once in fullyInit; null until then, which getJournalSub_FromGUIButton
    /// checks.
    /// </summary>
    public cWindow_Journal_Sub[] mJournalData;
    public Image mKeySprite_PageL;
    public Image mKeySprite_PageR;
    /// <summary>
    /// Tracks the current page and holds the previous and next page buttons; each sync filler sets
    /// its page count and reads its current page.
    /// </summary>
    private cGUIPageSystem mPageSystem = new cGUIPageSystem();

    /// <summary>
    /// Records the starting scale and marks the window as noncritical.
    /// </summary>
    void Awake()
    {
        mOriginalLocalScale = transform.localScale;
        mWindowType = cWindow.WINDOWTYPE_NONCRITICAL;
    }

    /// <summary>
    /// The window starts hidden.
    /// </summary>
    void Start()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Builds the window's buttons and rows once; later calls return at once because of
    /// mHasFullyInit. sync calls it each time, so the build happens lazily on the first sync.
    /// </summary>
    public override void fullyInit()
    {
        if (mHasFullyInit){ return;}
        mHasFullyInit = true;

        // Anchors the window at the left edge, vertically centred, before windowPosition_Set
        // places it.
        mPositionAnchorX = 0f;
        mPositionAnchorY = 0.5f;
        windowPosition_Set();
        
        {
            backdrop_Create(transform.Find("backdrop"));
            mButton_Close = button_CreateFromUIImageTransform(transform.Find("buttonClose"), null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_BACK);
            mPageSystem.initFromWindowFullyInit(this, mCanvasFaderOnPageTurn);
            mPageSystem.setKeySprites(mKeySprite_PageL, mKeySprite_PageR);
            Transform t = transform.Find("imgNamebar/text");
            if (t){ mText_Title = t.GetComponent<TextMeshProUGUI>(); }

            cWindow_Journal_Sub s = null;
            // The row count is fixed at 10 here, and the container must have at least ten children
            // because GetChild is called for 0 to 9. Each child must contain mainBox, barMask/bar,
            // sprite and name; progressValue and complete are optional.
            mJournalData = new cWindow_Journal_Sub[10];
            Transform holder = transform.Find("container");
            for (int i = 0; i < 10; i++)
            {
                t = holder.GetChild(i);
                s = new cWindow_Journal_Sub(i);
                mJournalData[i] = s;

                s.mButton_Main = button_CreateFromUIImageTransform(t.Find("mainBox"), null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_NORMALCLICK);
                s.mMainGameObject = t.gameObject;
                s.mProgressBar = (t.Find("barMask/bar")).GetComponent<cGUIProgressBar>();
                s.mSprite = (t.Find("sprite")).GetComponent<Image>();
                // Keeps the prefab sprite so the hunting setValue can restore it before sizing.
                s.mSprite_OriginalSprite = s.mSprite.sprite;
                s.mText_Name = (t.Find("name")).GetComponent<TextMeshProUGUI>();
                Transform t2 = t.Find("progressValue");
                if (t2) { s.mText_Progress = (t2).GetComponent<TextMeshProUGUI>(); }
                
                t2 = t.Find("complete");
                if (t2)
                {
                    s.mGameObject_100PercentCompleted = t2.gameObject;
                }
            }
        }

        // Runs after all buttons exist so every one of them, rows included, gets its pixel size.
        buttons_RecalcAllPixelSizes();

        // Joypad links are wired last because they refer to the row buttons, the close button and
        // the page buttons created above.
        joypad_SetupMapping();
    }

    /// <summary>
    /// Opens the journal: context and skill filter are stored before activation because sync picks
    /// its data from mContext and syncCraft reads the filter.
    /// </summary>
    public void setContextAndSetActive(int contextIn, cSkillData relatedSkillIn = null)
    {
        mContext = contextIn;
        mContext_RelatedSkillFilter = relatedSkillIn;
        setActive(true);
    }

    /// <summary>
    /// Sets the title for the current context; every context except recipe choosing appends an
    /// overall completion figure, recomputed by a full scan on each call. Does nothing when the
    /// title text was not found in fullyInit.
    /// </summary>
    public void setTitle()
    {
        if (mText_Title == null){ return;}

        switch (mContext)
        {
            case CONTEXT_ACHIEVEMENTS: { mText_Title.text = "Goals - " + calcOverallCompletionString_Slow(mContext, mLinkedPlayer.mCurrentlyControllingEntity); }  break;
            case CONTEXT_ENTITY_HUNTING: { mText_Title.text = "Hunting Journal - " + calcOverallCompletionString_Slow(mContext, mLinkedPlayer.mCurrentlyControllingEntity); }  break;
            case CONTEXT_CRAFT_CHOOSINGRECIPE: { mText_Title.text = "Choose Recipe"; }  break;
            case CONTEXT_FISHING: { mText_Title.text = "Fishing Journal - " + calcOverallCompletionString_Slow(mContext, mLinkedPlayer.mCurrentlyControllingEntity); }  break;
            case CONTEXT_ITEMCOLLECTING: { mText_Title.text = "Item Journal - " + calcOverallCompletionString_Slow(mContext, mLinkedPlayer.mCurrentlyControllingEntity);}  break;
        }       
    }
    
    /// <summary>
    /// Maps a clicked button back to its row by a linear search over the ten rows; returns null
    /// before fullyInit or when the button is not a row button.
    /// </summary>
    public cWindow_Journal_Sub getJournalSub_FromGUIButton(cGUIButton b)
    {
        if (mJournalData == null){ return null;}
        for (int i = 0; i < mJournalData.Length; i++)
        {
            if (mJournalData[i].mButton_Main == b)
            {
                return mJournalData[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Counts fully completed entries over the whole list of a context, not just the current page,
    /// and formats them as a percentage. When every entry is complete, including an empty list
    /// since 0 &gt;= 0, it returns a gold 100% and never divides by the total. Example: 7 of 20
    /// complete passes 0.35 to cUtil.floatToPercentInt and appends %. Recipe choosing and unknown
    /// contexts get an empty string.
    /// </summary>
    public static string calcOverallCompletionString_Slow(int contextIn, cEntity eIn)
    {
        if (contextIn == CONTEXT_ENTITY_HUNTING)
        {
            int completed = 0;
            int total = DBEntity.mHuntingJournal_OrderedEntityData_Total;
            for (int i = 0; i < total; i++)
            {
                cEntityData e = DBEntity.getSafe_HuntingJournal(i);
                // An entity counts only when its completion reaches 1; partial progress adds
                // nothing.
                completed += (cFormulaManagerTQ.journal_EntityHunting_CalcCompletion(e) >= 1f ? 1 : 0);
            }
            if (completed >= total)
            {
                return cTextCol.gold("100%");
            }
            return (cUtil.floatToPercentInt(((float)completed / total))) + "%";
        }
        else if (contextIn == CONTEXT_FISHING)
        {
            int completed = 0;
            int total = cFishingGameManager.mFishingJournal_TotalFish_ItemDataArray_Total;
            for (int i = 0; i < total; i++)
            {
                completed += (cFormulaManagerTQ.journal_Fishing_CalcCompletion(cFishingGameManager.mFishingJournal_TotalFish_ItemDataArray[i].mFishingData) >= 1f ? 1 : 0);
            }
            if (completed >= total)
            {
                return cTextCol.gold("100%");
            }
            return (cUtil.floatToPercentInt(((float)completed / total))) + "%";
        } 
        else if (contextIn == CONTEXT_ITEMCOLLECTING)
        {
            int completed = 0;
            int total = DBItem.mItemArray_ItemCollecting_Journal_TotalCount;
            for (int i = 0; i < total; i++)
            {
                // Items have no partial completion; each found item counts as one.
                completed += DBItem.mItemArray_ItemCollecting_Journal[i].mCurrentGame_HasFoundOne ? 1 : 0;
            }
            if (completed >= total)
            {
                return cTextCol.gold("100%");
            }
            return (cUtil.floatToPercentInt(((float)completed / total))) + "%";
        }
        else if (contextIn == cWindow_Journal.CONTEXT_ACHIEVEMENTS)
        {
            int completed = 0;
            int total = DBAchievement.mTotal;
            for (int i = 0; i < total; i++)
            {
                completed += DBAchievement.mData[i].mHasBeenAchieved_OnceAndSaved ? 1 : 0;
            }
            if (completed >= total)
            {
                return cTextCol.gold("100%");
            }
            return (cUtil.floatToPercentInt(((float)completed / total))) + "%";
        }

        return "";
    }

    /// <summary>
    /// On activation the content is refreshed with firstTime set, and the window slides in from
    /// offscreen.
    /// </summary>
    public override void onActivated()
    {
        sync(true);
        windowPosition_SetAutoMove_FromOffscreenToOnScreen();
    }

    /// <summary>
    /// Tells the player window this journal closed, when both exist.
    /// </summary>
    public override void onDeactivated()
    {
        if (mLinkedPlayer != null && mLinkedPlayer.mPlayerWindow != null){mLinkedPlayer.mPlayerWindow.closeNotify(this);}
    }

    /// <summary>
    /// Joypad focus enters on the first row when it is active; on a page with no entries it falls
    /// back to the next-page button.
    /// </summary>
    public override cGUIButton joypad_GetDefaultButtonFromJoypadComeIntoScope(bool isFromADifferentWindow = false, bool forceFromJoypadReEnterGame = false)
    {
        if (mJournalData != null && mJournalData[0].mButton_Main != null && mJournalData[0].mButton_Main.isActive())
        {
            return mJournalData[0].mButton_Main;
        }
        return mPageSystem.mButton_PageNext;
    }

    /// <summary>
    /// Wires joypad navigation between rows, page buttons and close button. Rows form a vertical
    /// chain: row 0 goes up to close, each row goes down to the next with next page as the
    /// alternative, and the last row goes down to next page. Right from a row or from next page
    /// leads to the player window's neighbouring windows. It reads mLinkedPlayer.mPlayerWindow, so
    /// the player window must exist when fullyInit runs.
    /// </summary>
    void joypad_SetupMapping()
    {
        joypad_CreateExtension(cJoypadExtension_Window.NAVIGATIONTYPE_PREBAKED);
        for (int i = 0; i < mJournalData.Length; i++)
        {
            mJournalData[i].mButton_Main.joypad_CreateExtension(0.95f, 0.6f).setU(i == 0 ? mButton_Close : mJournalData[i - 1].mButton_Main).setR(mLinkedPlayer.mPlayerWindow.mWindowArray_PossibleGUINavToRight);
            if (i + 1 < mJournalData.Length)
            {
                mJournalData[i].mButton_Main.mExtension_Joypad.setD(mJournalData[i + 1].mButton_Main, mPageSystem.mButton_PageNext);
            }
            else
            {
                mJournalData[i].mButton_Main.mExtension_Joypad.setD(mPageSystem.mButton_PageNext);
            }
        }        
        mPageSystem.mButton_PageNext.joypad_CreateExtension(0.8f, 0.6f).setD(mButton_Close).setL(mPageSystem.mButton_PagePrev).setR(mLinkedPlayer.mPlayerWindow.mWindowArray_PossibleGUINavToRight);
        mPageSystem.mButton_PagePrev.joypad_CreateExtension(0.8f, 0.6f).setD(mButton_Close).setL(mPageSystem.mButton_PageNext).setR(mPageSystem.mButton_PageNext);        
        // Both page buttons get a list of up targets filled bottom-first: index 0 holds row 9 and
        // index 9 holds row 0.
        mPageSystem.mButton_PageNext.mExtension_Joypad.setU_ArraySize(mJournalData.Length);
        mPageSystem.mButton_PagePrev.mExtension_Joypad.setU_ArraySize(mJournalData.Length);
        int arrayPos = 0;
        for (int i = mJournalData.Length - 1; i >= 0; i--)
        {
            mPageSystem.mButton_PageNext.mExtension_Joypad.mButtonU[arrayPos] = mJournalData[i].mButton_Main;
            mPageSystem.mButton_PagePrev.mExtension_Joypad.mButtonU[arrayPos] = mJournalData[i].mButton_Main;
            arrayPos++;
        }
        // Close goes up to the previous-page button and down to row 0, with previous page as the
        // alternative.
        mButton_Close.joypad_CreateExtension(0.8f, 0.6f).setU(mPageSystem.mButton_PagePrev).setD(mJournalData[0].mButton_Main, mPageSystem.mButton_PagePrev).setR(mPageSystem.mButton_PageNext);
    }

    /// <summary>
    /// Lets other code request a refresh only when the journal is open on the context whose data
    /// changed.
    /// </summary>
    public void syncIfActiveAndHasContext(int contextIn)
    {
        if (mIsActive && mContext == contextIn)
        {
            sync(false);
        }
    }

    /// <summary>
    /// Rebuilds the whole visible page for the current context. It returns while inactive or
    /// without a linked player; otherwise it flags the smart boxes for a resync, makes sure the
    /// rows exist, sets the title and calls the filler for mContext. The firstTime argument is not
    /// read here.
    /// </summary>
    public void sync(bool firstTime)
    {
        if (mIsActive == false){return;}
        if (mLinkedPlayer == null) { return;}
        if (mLinkedPlayer != null && mLinkedPlayer.mPlayerWindow != null && mLinkedPlayer.mPlayerWindow.mWindow_SmartBoxMain != null)
        {
            mLinkedPlayer.mPlayerWindow.mWindow_SmartBoxMain.setSomethingChanged_ForceSyncSmartBoxes_();
        }
        fullyInit();
        setTitle();
        switch (mContext)
        {
            case CONTEXT_ENTITY_HUNTING: { syncEntityHunting(); }
                break;
            case CONTEXT_CRAFT_CHOOSINGRECIPE: { syncCraft(); }
                break;
            case CONTEXT_FISHING: { syncFishing(); }
                break;
            case CONTEXT_ITEMCOLLECTING: { syncItemCollecting(); }
                break;
            case CONTEXT_ACHIEVEMENTS: { syncAchievements(); }
                break;
        }
    }

    /// <summary>
    /// Hunting page: the page count is 1 plus total divided by ten, so 23 entities give 1 + 2 = 3
    /// pages. The page's first index is page times ten, so page 2 starts at entity 20, and rows
    /// past the end of the list are hidden.
    /// </summary>
    void syncEntityHunting()
    {
        mPageSystem.setMaxPages(1 + (DBEntity.mHuntingJournal_OrderedEntityData_Total / mJournalData.Length));
        mPageSystem.setText();
        int i2 = mPageSystem.getCurrentPage() * mJournalData.Length;
        // Needs a player with a controlled entity; each row uses this to decide whether to show
        // details.
        cPlayerData playerData = mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData;
        cEntityData e = null;
        for (int i = 0; i < mJournalData.Length; i++)
        {
            e = DBEntity.getSafe_HuntingJournal(i2 + i);
            if (e != null)
            {
                mJournalData[i].setActive(true);
                mJournalData[i].setValue(playerData, e, cFormulaManagerTQ.journal_EntityHunting_CalcCompletion(e));
            }
            else
            {
                mJournalData[i].setActive(false);
            }
        }
    }

    /// <summary>
    /// Recipe page: the database fills sortedArray with the recipes tied to
    /// mContext_RelatedSkillFilter and returns their count. A null array leaves every row hidden.
    /// </summary>
    void syncCraft()
    {
        cRecipeData[] sortedArray = null;
        int total = DBRecipe.calcTotalRecipesRelatedToSkill(mContext_RelatedSkillFilter, ref sortedArray);
        mPageSystem.setMaxPages(1 + (total / mJournalData.Length));
        mPageSystem.setText();
        int i2 = mPageSystem.getCurrentPage() * mJournalData.Length;
        for (int i = 0; i < mJournalData.Length; i++)
        {
            cRecipeData r = null;
            if (sortedArray != null)
            {
                r = i2 + i < sortedArray.Length ? sortedArray[i2 + i] : null;
            }
            if (r != null)
            {
                // An unlock attempt is made for each locked recipe on the page before its row is
                // filled, so a recipe whose lock can now be opened appears with its details in the
                // same sync.
                if (r.isLocked())
                {
                    cGameChanger.lock_RequestUnlock_ReturnTrueForUnlocked(r.mLock, mLinkedPlayer.mCurrentlyControllingEntity, false, false);
                }
                mJournalData[i].setActive(true);
                mJournalData[i].setValue(r, cFormulaManagerTQ.journal_Crafting_CalcCompletion(r));
            }
            else
            {
                mJournalData[i].setActive(false);
            }
        }
    }

    /// <summary>
    /// Fishing page over the fishing journal's fish list; the bounds check uses the array length,
    /// while the page count uses the stored total.
    /// </summary>
    void syncFishing()
    {
        cItemData[] sortedArray = cFishingGameManager.mFishingJournal_TotalFish_ItemDataArray;
        mPageSystem.setMaxPages(1 + (cFishingGameManager.mFishingJournal_TotalFish_ItemDataArray_Total / mJournalData.Length));
        mPageSystem.setText();
        int i2 = mPageSystem.getCurrentPage() * mJournalData.Length;
        for (int i = 0; i < mJournalData.Length; i++)
        {
            cItemData item = i2 + i < sortedArray.Length ? sortedArray[i2 + i] : null;
            if (item != null)
            {
                mJournalData[i].setActive(true);
                mJournalData[i].setValue_Fishing(item, cFormulaManagerTQ.journal_Fishing_CalcCompletion(item.mFishingData));
            }
            else
            {
                mJournalData[i].setActive(false);
            }
        }
    }

    void syncItemCollecting()
    {
        cItemData[] sortedArray = DBItem.mItemArray_ItemCollecting_Journal;
        // Same paging as hunting, over the item-collecting list. Unlike the other fillers, a
        // missing player or controlled entity is tolerated and passed on as null player data.
        mPageSystem.setMaxPages((1 + DBItem.mItemArray_ItemCollecting_Journal_TotalCount / mJournalData.Length));
        mPageSystem.setText();
        int i2 = mPageSystem.getCurrentPage() * mJournalData.Length;
        cPlayerData playerData = mLinkedPlayer != null && mLinkedPlayer.mCurrentlyControllingEntity != null ? mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData : null;
        for (int i = 0; i < mJournalData.Length; i++)
        {
            cItemData item = i2 + i < sortedArray.Length ? sortedArray[i2 + i] : null;
            if (item != null)
            {
                mJournalData[i].setActive(true);
                mJournalData[i].setValue_ItemCollecting(item, playerData);
            }
            else
            {
                mJournalData[i].setActive(false);
            }
        }
    }

    void syncAchievements()
    {
        // Achievements use a rounded-up page count: 23 achievements give 2 + 1 = 3 pages, and 20
        // give exactly 2.
        mPageSystem.setMaxPages((DBAchievement.mTotal / mJournalData.Length) + (DBAchievement.mTotal % mJournalData.Length == 0 ? 0 : 1));
        mPageSystem.setText();
        int i2 = mPageSystem.getCurrentPage() * mJournalData.Length;

        cPlayerData playerData = mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData;

        cAchievementData a = null;
        for (int i = 0; i < mJournalData.Length; i++)
        {
            a = DBAchievement.getSafe(i2 + i);
            if (a != null)
            {
                mJournalData[i].setActive(true);
                mJournalData[i].setValue_Achievement(a);
            }
            else
            {
                mJournalData[i].setActive(false);
            }
        }
    }

    /// <summary>
    /// Handles clicks in priority order: joypad shoulder buttons, then the close button, then the
    /// page buttons, then the row buttons. Returns true when the click was consumed.
    /// </summary>
    public override bool button_HandleClick(cGUIButton bIn, cClickInfo clickInfoIn)
    {
        if (clickInfoIn.mJoypad != null)
        {
            // L1 goes back a page and R1 forward; after the resync the joypad is asked to find a
            // new button on this window if its current one is no longer active, as when the new
            // page has fewer entries.
            if (clickInfoIn.mJoypad_L1){ mPageSystem.page_Change(-1, true); sync(false); clickInfoIn.mJoypad.guiNav_LookForNewOnSameWindow_IfCurrentButtonIsNoLongerActive(); return true; }
            else if (clickInfoIn.mJoypad_R1) { mPageSystem.page_Change(1, true); sync(false); clickInfoIn.mJoypad.guiNav_LookForNewOnSameWindow_IfCurrentButtonIsNoLongerActive(); return true; }
        }
        if (bIn == mButton_Close)
        {
            setActive(false);
            sfx_PlayGenericBack();
            return true;
        }
        // The page system handles its own buttons and reports whether one was hit; the rows are
        // then refilled for the new page.
        if (mPageSystem.button_HandleClick(bIn))
        {
            sync(false);
            return true;
        }
        for (int i = 0; i < mJournalData.Length; i++)
        {
            if (mJournalData[i].mButton_Main == bIn)
            {
                // Only recipe choosing acts on a row click, passing the row's recipe from the last
                // syncCraft to the player window; in other contexts the click is consumed with no
                // effect.
                if (mContext == CONTEXT_CRAFT_CHOOSINGRECIPE)
                {
                    mLinkedPlayer.mPlayerWindow.request_Recipe_SetChosen(mJournalData[i].mLinkedRecipeData);
                }
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Cancel or back closes the window with the same sound as the close button.
    /// </summary>
    public override void button_HandleCancelOrBackRequest(cClickInfo clickInfoIn)
    {
        setActive(false);
        sfx_PlayGenericBack();
        return;
    }

    public override void button_HandleNewHoverFromJoypad(cGUIButton bIn, Vector2 positionIn)
    {
    }
}
