/*
 * Builds a pop-up information box on demand for items, abilities, map points, fishing areas,
 * journal entries, attributes or plain text, by stacking reusable UI modules from the top down.
 * Each setFrom… builder calls resetLinked and module_Reset, then a sequence of module_* calls,
 * then module_Complete. module_Reset runs fullyInit once, shows the window, hides every module and
 * rewinds the vertical cursor mModularResize_CurrentY to the starting offset. Each module method
 * places its element at minus that cursor and advances it by the element's scaled height, usually
 * plus padding. Repeatable modules are pooled: the prefab child at index 0 is the template, clones
 * are made with Instantiate as needed, arrays grow by four, and counters track how many exist and
 * how many are in use. The item and ability builders skip rebuilding when asked to show the same
 * thing again, unless mPreviouslySynced_IGNORE_SOMETHINGHASCHANGED is set.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Child objects are found by exact names such as "use", "joypadHelp" and "module_Text". Any that
/// are absent leave their fields null, and most module methods then return without drawing that
/// kind of element.
/// </summary>
public class cWindow_SmartBoxModular : cWindow
{
    /// <summary>
    /// Runs before Start and before any builder. It caches the prefab scale, marks the window
    /// passive and registers it with the GUI manager.
    /// </summary>
    public void Awake()
    {
        // setScale multiplies from this cached value, so repeated calls do not compound. For
        // example, with an original scale of 1, calling setScale(0.8) and then setScale(1.2)
        // leaves a scale of 1.2, not 0.96.
        mOriginalLocalScale = transform.localScale;
        mWindowType = cWindow.WINDOWTYPE_PASSIVE;
        mResetPositionEverytimeSetActive = false; // Because I never want the Smart Box following the cursor

        // mIsMainSmartBox is read here, so it must already hold its final value when Awake runs.
        cGUIManager.smartBox_AddWindow(this, mIsMainSmartBox);
    }

    /// <summary>
    /// Hides the box on its first frame. It becomes visible again only when a builder reaches
    /// module_Reset, which calls setActive(true).
    /// </summary>
    void Start()
    {
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Caches every module template and computes the layout constants. module_Reset calls it before
    /// each build, so the first build triggers it lazily.
    /// </summary>
    public override void fullyInit()
    {
        // The guard matters because the body destroys m_StartingHeight and scales the padding in
        // place. A second run would read a destroyed object and would multiply the padding again.
        if (mHasFullyInit)
            return;
        mHasFullyInit = true;

        mPositionAnchorX = 0.5f; //Center
        mPositionAnchorY = 0.5f; //Center

        // windowPosition_Set runs with the centre anchors just set, and the absolute position is
        // then forced to the middle of the screen in pixels.
        windowPosition_Set();
        transform.position = new Vector2(cUtil.screen_GetHalfW(), cUtil.screen_GetHalfH());

        backdrop_Create(transform.Find("backdrop"));

        Transform t;

        // In touch mode the on-screen "use" button is kept and its arrow, consume and equip icons
        // are cached for setUseButton. Otherwise the child is destroyed and mButtonUse stays null,
        // which setUseButton checks before touching it.
        if (cGameSettings.INPUT_TOUCH_USETOUCHINSTEADOFMOUSE)
        {
            mButtonUse = button_CreateFromUIImageTransform(transform.Find("use"), null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_NORMALCLICK);

            t = mButtonUse.mGameObject.transform.Find("arrow");
            if (t) mButtonUse_ContextImage_Arrow = t.GetComponent<Image>();

            // Each icon is looked up separately, so any one of them may be missing and its field
            // then stays null.
            t = mButtonUse.mGameObject.transform.Find("consume");
            if (t) mButtonUse_ContextImage_Consume = t.GetComponent<Image>();

            t = mButtonUse.mGameObject.transform.Find("equip");
            if (t) mButtonUse_ContextImage_Equip = t.GetComponent<Image>();
        }
        else
        {
            t = transform.Find("use");
            if (t) Destroy(t.gameObject);
        }

        // The joypad help panel has a "use" prompt and a "move" prompt. Each has its label Text at
        // child 0 and, optionally, a description without words at child 1.
        t = transform.Find("joypadHelp");
        if (t)
        {
            mGameObject_JoypadHelp = t.gameObject;
            mGameObject_JoypadHelp_Image_Use = mGameObject_JoypadHelp.transform.Find("use").GetComponent<Image>();
            // The use prompt shows the platform-defined Use button sprite, and the move prompt
            // shows the square-button sprite.
            mGameObject_JoypadHelp_Image_Use.sprite = cPlatform.mSprite_ButtonDefined_Use;
            mGameObject_JoypadHelp_Text_Use = mGameObject_JoypadHelp_Image_Use.transform.GetChild(0).GetComponent<Text>();
            
            // The word-free description exists only when the prompt has more than one child. Its
            // own children 1, 2 and 3 are the equip icon, the consume icon and the buy object. It
            // starts hidden, and setFromItem turns it on for the Switch when input is not touch.
            if(mGameObject_JoypadHelp_Image_Use.transform.childCount > 1)
            {
                mGameObject_JoypadHelp_Use_Description_Languageless = mGameObject_JoypadHelp_Image_Use.transform.GetChild(1).gameObject;
                mGameObject_JoypadHelp_Use_Description_Languageless_Icon_Equip = mGameObject_JoypadHelp_Use_Description_Languageless.transform.GetChild(1).GetComponent<Image>();
                mGameObject_JoypadHelp_Use_Description_Languageless_Icon_Consume = mGameObject_JoypadHelp_Use_Description_Languageless.transform.GetChild(2).GetComponent<Image>();
                mGameObject_JoypadHelp_Use_Description_Languageless_Icon_Buy = mGameObject_JoypadHelp_Use_Description_Languageless.transform.GetChild(3).gameObject;

                mGameObject_JoypadHelp_Use_Description_Languageless.SetActive(false);
            }

            mGameObject_JoypadHelp_Image_Move = mGameObject_JoypadHelp.transform.Find("move").GetComponent<Image>();
            mGameObject_JoypadHelp_Image_Move.sprite = cPlatform.mSprite_Button_Square;
            mGameObject_JoypadHelp_Text_Move = mGameObject_JoypadHelp_Image_Move.transform.GetChild(0).GetComponent<Text>();

            if (mGameObject_JoypadHelp_Image_Move.transform.childCount > 1)
            {
                mGameObject_JoypadHelp_Move_Description_Languageless = mGameObject_JoypadHelp_Image_Move.transform.GetChild(1).gameObject;
                mGameObject_JoypadHelp_Move_Description_Languageless.SetActive(false);
            }

            // The panel starts visible only on consoles. On other platforms it stays hidden,
            // because setFromItem changes it only inside its console branch.
            mGameObject_JoypadHelp.SetActive(cUtil.isConsole());
        }

        /* Get our modules */

        t = transform.Find("module_ItemMain");
        // The main item slot is a single instance. Its inventory-slot button is built from the
        // "buttonItemSlot" child, and module_ItemMain fills it.
        if (t)
        {
            mModule_ItemMain_RectTransform = t.GetComponent<RectTransform>();
            mModule_ItemMain_ButtonInvSlot = button_CreateFromUIImageTransform_AsInvSlot(t.Find("buttonItemSlot"));
        }

        t = transform.Find("module_EntitySprite");
        // The entity sprite is a single instance. The picture is in its "image" child, and the
        // root RectTransform's height is what moves the cursor.
        if (t)
        {
            mModule_EntitySprite_RectTransform = t.GetComponent<RectTransform>();
            mModule_EntitySprite_Image = t.Find("image").GetComponent<Image>();
        }

        t = transform.Find("module_Header_Image");
        // Headers start the pooling pattern used by the other repeatable modules. The prefab
        // instance fills slot 0 and is also the template for clones. Three more slots are reserved
        // as null, and TotalCreated starts at 1. The text for each header is child 0 of its image.
        if (t)
        {
            mModule_Header_Image = new Image[]
            {
                t.GetComponent<Image>(),
                null,
                null,
                null,
            };
            mModule_Header_Text = new TextMeshProUGUI[]
            {
                t.GetChild(0).GetComponent<TextMeshProUGUI>(),
                null,
                null,
                null,
            };
            mModule_Header_TotalCreated = 1;
        }

        t = transform.Find("module_Text");
        // Text blocks are pooled the same way. Slot 0 is the prefab's TextMeshProUGUI, and clones
        // are made by module_AddText.
        if(t)
        {
            mModule_Text = new TextMeshProUGUI[]
            {
                t.GetComponent<TextMeshProUGUI>(),
                null,
                null,
                null,
            };
            mModule_Text_TotalCreated = 1;
        }

        t = transform.Find("module_BigImage");
        // The big image is a single instance: a border image whose first child is the actual
        // picture. Both are enabled or disabled together.
        if(t)
        {
            mModule_BigImage_Border = t.GetComponent<Image>();
            mModule_BigImage_ActualAsChild = mModule_BigImage_Border.transform.GetChild(0).GetComponent<Image>();
        }

        t = transform.Find("module_Spacer_Image");
        // Full-size spacers are pooled, and module_AddSpacer reuses or clones them.
        if (t)
        {
            mModule_Spacer_Image = new Image[]
            {
                t.GetComponent<Image>(),
                null,
                null,
                null,
            };
            mModule_Spacer_TotalCreated = 1;
        }

        t = transform.Find("module_Spacer_Small_Image");
        // Small spacers have their own separate pool and counters, so they never share instances
        // with the full-size spacers.
        if (t)
        {
            mModule_Spacer_Image_Small = new Image[]
            {
                t.GetComponent<Image>(),
                null,
                null,
                null,
            };
            mModule_Spacer_TotalCreated_Small = 1;
        }

        t = transform.Find("module_InputHelp");
        // For input help, the text is the root object and the button icon is its child 0.
        // module_AddInputHelp clones the text object and then finds the icon inside the clone.
        if(t)
        {
            mModule_InputHelp = new Image[]
            {
                t.GetChild(0).GetComponent<Image>(),
                null,
                null,
                null,
            };
            mModule_InputHelp_Text = new TextMeshProUGUI[]
            {
                t.GetComponent<TextMeshProUGUI>(),
                null,
                null,
                null,
            };
            mModule_InputHelp_TotalCreated = 1;
        }

        t = transform.Find("module_InputMobile");
        // The mobile button is a single instance. Its pressed action is not set here;
        // module_AddInputHelp_MobileButton assigns it each time the button is shown.
        if(t)
        {
            mModule_InputMobileButton = t.GetComponent<Image>();
            mModule_InputMobileButton_GUIButton = button_CreateFromUIImageTransform(t, null, BUTTONTYPE_EXTERNAL, cWindow.AUDIOTYPE_NORMALCLICK);
        }

        t = transform.Find("module_ItemSub");
        // Each item row is a RectTransform with its label at child 0 and its icon at child 1. The
        // three arrays are kept parallel by index.
        if(t)
        {
            mModule_ItemSub_RectTransform = new RectTransform[]
            {
                t.GetComponent<RectTransform>(),
                null,
                null,
                null,
            };
            mModule_ItemSub_Text = new TextMeshProUGUI[]
            {
                t.GetChild(0).GetComponent<TextMeshProUGUI>(),
                null,
                null,
                null,
            };
            mModule_ItemSub_Image = new Image[]
            {
                t.GetChild(1).GetComponent<Image>(),
                null,
                null,
                null,
            };
            mModule_ItemSub_TotalCreated = 1;
        }

        t = transform.Find("module_Unidentified");
        // The unidentified notice is a single text shown by module_AddUnidentified.
        if(t)
        {
            mModule_Unidentified = t.GetComponent<TextMeshProUGUI>();
        }



        /* This one has to be set afterwards, and by asset */
        mModularResize_BackdropOriginalScaleY = 1;
        // The reciprocal of the vertical scale factor. With the factor fixed at 1, this is 1 as
        // well.
        mModularResize_BackdropOriginalScaleY_1OVER = 1f / mModularResize_BackdropOriginalScaleY;
        // The starting cursor is the negated local y of the m_StartingHeight marker, because
        // layout grows downward. For example, a marker at y = -120 gives a starting cursor of 120,
        // so the first module sits at local y -120.
        mModularResize_BackdropOriginalRectTransform_SizeY_Scaled = -m_StartingHeight.localPosition.y * mModularResize_BackdropOriginalScaleY ;
        // The marker is needed only for the value read above, so it is destroyed immediately
        // after.
        Destroy(m_StartingHeight.gameObject);
        // The padding is multiplied in place. With the factor at 1 it stays unchanged, for example
        // 20 stays 20.
        mModularResize_PaddingBetweenModules *= mModularResize_BackdropOriginalScaleY;

        // Runs after all buttons have been created in this method, so their pixel sizes are
        // computed with the final set of buttons.
        buttons_RecalcAllPixelSizes();
    }

    /// <summary>
    /// Scales the x and y of the cached original scale by the same factor. For example, an original
    /// of 2 with scaleIn 0.5 gives 1. It then reapplies the window placement for the new size.
    /// </summary>
    public void setScale(float scaleIn)
    {
        transform.localScale = mOriginalLocalScale * (new Vector2(scaleIn, scaleIn));
        windowPosition_Set();
    }
    /// <summary>
    /// The width comes from the backdrop button's half pixel size, doubled. For example, a half
    /// size of 150 gives 300.
    /// </summary>
    public float getW()
    {
        return mButton_Backdrop.mPixelSizeHalf.x * 2;
    }
    public float getHalfW()
    {
        return mButton_Backdrop.mPixelSizeHalf.x;
    }
    /// <summary>
    /// Unlike the width, the height comes from the layout cursor of the last build times the
    /// vertical scale. For example, a cursor of 300 at scale 0.5 gives 150. It is only meaningful
    /// after modules have been added.
    /// </summary>
    public float getH()
    {
        return mModularResize_CurrentY * transform.localScale.y;
    }

    /// <summary>
    /// Clears both the current links and the last-synced memory, including the force-refresh flag.
    /// As a result, the next setFromItem or setFromAbility call always rebuilds, and a forced
    /// refresh lasts for one build only.
    /// </summary>
    public void resetLinked()
    {
        mPreviouslySynced_IGNORE_SOMETHINGHASCHANGED = false;
        mPreviouslySynced_Item = null;
        mPreviouslySynced_ItemData = null;
        mPreviouslySynced_AbilityData = null;

        mCurrentlyLinked_FishingArea = null;
        mCurrentlyLinked_Ability = null;
        mCurrentlyLinked_Item = null;
        mCurrentlyLinked_ItemData = null;
        mResolvedComparisonItem = null;
        mCurrentlyLinked_POI = null;
    }

    /// <summary>
    /// Only records the value; this method does not move the window.
    /// </summary>
    protected void setTargetPosition(Vector2 positionIn)
    {
        mTargetPosition = positionIn;
    }

    /// <summary>
    /// Clearing the links on hide matters for reopening. Without it, showing the same item again
    /// would hit the sync early return before module_Reset, and the box would stay hidden.
    /// </summary>
    public override void setActive(bool valIn, bool notifyJoypad = true)
    {
        if (!valIn)
            resetLinked();

        base.setActive(valIn, notifyJoypad);
    }

    /// <summary>
    /// Shows a map point. Discovered points, or any point while CHEAT_IMMORTAL is set, show the
    /// name, preview, type and prosperity. Otherwise a generic unknown title and preview are shown.
    /// A fast-travel prompt is added when the full map is in fast-travel mode.
    /// </summary>
    protected void setFromPOI(cPOIData p)
    {
        resetLinked();
        module_Reset();

        // module_Reset has already shown the box, so a null point hides it again through the
        // override, which also clears the links once more.
        if (p == null)
        {
            setActive(false);
            return;
        }

        mCurrentlyLinked_POI = p;

        if (p.mDiscovery_HasDiscovered || cGameSettings.CHEAT_IMMORTAL)
        {
            // A point without language data gets the generic unknown name instead.
            if (p.mLanguage != null)
                module_Title(p.mLanguage.getName());
            else
                module_Title(cLanguage.GUI_UNKNOWN);

            module_POIPrev(p.mSprite_POIPreview);
            module_AddSpacer();

            // The text module is filled with the type line, and the prosperity line is appended
            // before the single module_AddText_CompleteIt call. Height is measured from the final
            // text, so it covers both lines.
            TextMeshProUGUI text = module_AddText();
            text.text = cLanguage.poi_TypeString(p.mType);
            
            if(p.mProsperityData != null)
            {
                // Settlements label the value as completion and other types label it as
                // prosperity. Both show the same prosperity value through floatToPercentInt
                // followed by "%".
                if(p.mType == DBPOI.BASETYPE_SETTLEMENT)
                    text.text += "\n" + cLanguage.GUI_MINIMAP_COMPLETE + ": " + cUtil.floatToPercentInt(p.mProsperityData.getProsperityValue()).ToString() + "%";
                else
                    text.text += "\n" + cLanguage.GUI_MINIMAP_PROSPERITY + ": " + cUtil.floatToPercentInt(p.mProsperityData.getProsperityValue()).ToString() + "%";

            }

            module_AddText_CompleteIt(text);
        }
        else
        {
            module_Title(cLanguage.GUI_UNKNOWN);
            module_POIPrev(DBPOI.mSprite_POIPreview_Undiscovered);
        }

        // Touch on mobile gets a tappable button bound to the fast-travel confirm action. Every
        // other case gets a submit-button icon with the same label.
        if (cWindow_Fullmap.mSpecificClassInstance != null && cWindow_Fullmap.mSpecificClassInstance.isContext_FastTravel())
        {
            if(cUtil.isMobile() && mLinkedPlayer.mInputManager_Mem.mMostRecentlyUsedInputMethod == cInputManager.MOSTRECENTLYUSEDINPUTMETHOD_TOUCH)
                module_AddInputHelp_MobileButton(cLanguage.GUI_POIMAP_FASTTRAVEL_TO, new cAction(cActionManager.GAME_MOBILE_SMARTBOX_FASTTRAVELCONFIRM));
            else
                module_AddInputHelp(mLinkedPlayer.mInputManager_Mem.buttonWrapper_GetSprite_GUI_Submit(), cLanguage.GUI_POIMAP_FASTTRAVEL_TO);
        }

        module_Complete();
    }
    /// <summary>
    /// Shows a fishing area. Once a fish has been caught here, the title comes from the nearby
    /// point or a generic label, and one row is shown per fish. Rows for fish not yet caught have
    /// no icon and the text "???".
    /// </summary>
    protected void setFromFishingArea(cFishingAreaData f)
    {
        resetLinked();
        module_Reset();

        if (f == null)
        {
            setActive(false);
            return;
        }

        if (f.mHasCaughtFishHere)
        {
            if (f.mNearbyPOIData != null)
                module_Title(f.mNearbyPOIData.mLanguage.getName());
            else
                module_Title(cLanguage.FISHING_AREA);

            for (int i = 0; i < f.mFishItemDataArray.Length; i++)
            {
                if (f.mFishItemDataArray[i].mFishingData.hasCaughtOne())
                    module_ItemSub(f.mFishItemDataArray[i].mItemNewData.mSprite, f.mFishItemDataArray[i].getName());
                else
                    module_ItemSub(null, "???");
            }
        }
        else
            module_Title("???");

        module_Complete();
    }

    /// <summary>
    /// Shows a title, a spacer and one block of text. An empty body hides the box instead of
    /// showing a title alone.
    /// </summary>
    protected void setAsText(string titleIn, string textIn)
    {
        if(textIn == "")
        {
            resetLinked();
            module_Reset();
            setActive(false);
            return;
        }

        resetLinked();
        module_Reset();

        module_Title(titleIn);
        module_AddSpacer();

        module_AddTextQuick(textIn);

        module_Complete();
    }

    /// <summary>
    /// Shows an item or item data. The flags select which sections appear. priceOverrideIn of -1
    /// lets module_ItemMain compute the displayed price. The two hidden flags mask the name; the
    /// completely-hidden flag also masks the icon and skips every detail section. windowIn, when
    /// given, adds input prompts for the window the item sits in.
    /// </summary>
    public void setFromItem(cWindow windowIn,
                            cItem itemActualIn,
                            cItemData itemData_IfNotItem_In,
                            bool fromInventory,
                            bool fromEquipment,
                            bool fromShop,
                            bool fromMessage = false,
                            string extraTextIn = null,
                            bool showAsHiddenDetails = false,
                            bool showAs_COMPLETELY_HiddenDetails = false,
                            int priceOverrideIn = -1)
    {
        // With nothing to show, the box is cleared and hidden.
        if(itemActualIn == null && itemData_IfNotItem_In == null)
        {
            resetLinked();
            module_Reset();
            setActive(false);
            return;
        }
 
        #region sync
        /* Set the stuff that is linked to our item if there is an item, or just our item data if not */
        if (itemActualIn == null)
            mCurrentlyLinked_ItemData = itemData_IfNotItem_In;
        else
        {
            // For a real item, the data argument is replaced by the item's own data. This makes
            // the sync check and every later section use that data.
            mCurrentlyLinked_Item = itemActualIn;
            itemData_IfNotItem_In = itemActualIn.mItemData;
        }

        /* sync or not? */
        if (!mPreviouslySynced_IGNORE_SOMETHINGHASCHANGED && mPreviouslySynced_Item == itemActualIn && mPreviouslySynced_ItemData == itemData_IfNotItem_In)
            return;
        #endregion

        // Reached only when the target differs from the last build or a refresh was forced.
        // resetLinked also clears the force flag, so the refresh applies once.
        resetLinked();
        module_Reset();

        #region sync
        /* Sync the two */
        mPreviouslySynced_Item = itemActualIn;
        // Recording the pair here makes an identical call next frame return early, without
        // rebuilding or re-measuring text.
        mPreviouslySynced_ItemData = itemData_IfNotItem_In;
        #endregion

        // Either hidden flag replaces the name with "???".
        module_Title(showAsHiddenDetails | showAs_COMPLETELY_HiddenDetails ? "???" : itemData_IfNotItem_In.getName_NoQuotes_NoColor());

        // The override 0 would suppress the price line, because module_ItemMain prints a price
        // only when the value is above 0. The default -1 falls through to the shop's computed
        // price.
        module_ItemMain(itemActualIn, itemData_IfNotItem_In, priceOverrideIn, fromMessage, false, showAsHiddenDetails, showAs_COMPLETELY_HiddenDetails);

        // Extra text, such as the journal's found message, goes directly under the main slot,
        // followed by a small spacer.
        if (extraTextIn != null)
        {
            module_AddTextQuick(extraTextIn);
            module_AddSpacer_Small();
        }
        
        if(!showAs_COMPLETELY_HiddenDetails)
        {
            // A locked item is checked against the entity the player currently controls. If it
            // cannot be unlocked, a red header and the returned reason are shown, with the reason
            // wrapped by cTextCol.size_Custom with 3f.
            if(itemData_IfNotItem_In.mEquipment_Lock != null && itemData_IfNotItem_In.mEquipment_Lock.mIsLocked)
            {
                string reason = "";
                if (!cGameChanger.lock_RequestUnlock_ReturnTrueForUnlocked(itemData_IfNotItem_In.mEquipment_Lock, mLinkedPlayer.mCurrentlyControllingEntity, false, false, ref reason))
                {
                    module_Header(cTextCol.red(cLanguage.EQUIP_CANTEQUIP_LOCKED_SHORT), cColor.mColor_Text_Red);
                    module_AddTextQuick(cTextCol.size_Custom(cTextCol.red(reason), 3f));
                }
            }

            // Console joypad help. The use prompt appears only for items from an inventory or a
            // shop. Its label is equip or use for inventory items, depending on isEquipment, and
            // buy otherwise.
            if (cUtil.isConsole() && mGameObject_JoypadHelp != null)
            {
                if (mGameObject_JoypadHelp_Image_Use)
                    mGameObject_JoypadHelp_Image_Use.gameObject.SetActive(fromInventory || fromShop);
                if (mGameObject_JoypadHelp_Text_Use)
                    mGameObject_JoypadHelp_Text_Use.text = fromInventory ? (itemData_IfNotItem_In.isEquipment() ? cLanguage.GUI_EQUIP : cLanguage.GUI_USE) : cLanguage.GUI_BUY;

                if (mLinkedPlayer != null)
                {
                    // On the Switch, touch input shows the on-screen use button and hides the
                    // joypad panel. Other input shows the panel with its text labels hidden and
                    // the word-free icons set instead: consume for non-equipment and equip for
                    // equipment outside a shop, or buy in a shop.
                    if (cUtil.isNintendoSwitch())
                    {
                        if (mLinkedPlayer.mInputManager_Mem.mMostRecentlyUsedInputMethod == cInputManager.MOSTRECENTLYUSEDINPUTMETHOD_TOUCH)
                        {
                            mButtonUse.setActive(true);
                            mGameObject_JoypadHelp.SetActive(false);
                        }
                        else
                        {
                            mGameObject_JoypadHelp.SetActive(true);
                            mButtonUse.setActive(false);

                            if (mGameObject_JoypadHelp_Text_Use != null)
                                mGameObject_JoypadHelp_Text_Use.gameObject.SetActive(false);
                            if (mGameObject_JoypadHelp_Text_Move != null)
                                mGameObject_JoypadHelp_Text_Move.gameObject.SetActive(false);

                            if (mGameObject_JoypadHelp_Use_Description_Languageless != null)
                            {
                                // activeInHierarchy is tested, so the object is switched on
                                // whenever it or a parent is inactive.
                                if (mGameObject_JoypadHelp_Use_Description_Languageless.gameObject.activeInHierarchy == false)
                                    mGameObject_JoypadHelp_Use_Description_Languageless.gameObject.SetActive(true);

                                if (mGameObject_JoypadHelp_Use_Description_Languageless_Icon_Consume)
                                    mGameObject_JoypadHelp_Use_Description_Languageless_Icon_Consume.enabled = (!fromShop && !itemData_IfNotItem_In.isEquipment());
                                if (mGameObject_JoypadHelp_Use_Description_Languageless_Icon_Equip)
                                    mGameObject_JoypadHelp_Use_Description_Languageless_Icon_Equip.enabled = (!fromShop && itemData_IfNotItem_In.isEquipment());
                                if (mGameObject_JoypadHelp_Use_Description_Languageless_Icon_Buy)
                                    mGameObject_JoypadHelp_Use_Description_Languageless_Icon_Buy.SetActive(fromShop);
                            }

                            if (mGameObject_JoypadHelp_Move_Description_Languageless != null)
                            {
                                if (mGameObject_JoypadHelp_Move_Description_Languageless.gameObject.activeInHierarchy == false)
                                    mGameObject_JoypadHelp_Move_Description_Languageless.gameObject.SetActive(true);
                            }
                        }
                    }
                }
            }

            // A comparison item is looked up only for items not shown from the equipment window
            // that have an equipment slot of 0 or more, and only while a controlled entity with
            // player data exists. The slot to compare comes from
            // cGameChangerTQ.equip_GetComparisonEquipSlot, and whatever item sits there becomes
            // mResolvedComparisonItem.
            if(!fromEquipment && itemData_IfNotItem_In.mEquipmentSlot >= 0 && mLinkedPlayer.mCurrentlyControllingEntity != null && mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData != null)
            {
                mResolvedComparisonItem = null;
                if(itemData_IfNotItem_In.isEquipment())
                {
                    mResolvedComparisonItem = mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData.mEquipSlot[cGameChangerTQ.equip_GetComparisonEquipSlot(mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData, itemData_IfNotItem_In, itemData_IfNotItem_In.mEquipmentSlot)].mItem;

                    /* Can be equal if the item is currently equipped, just set it to null */
                    if (mResolvedComparisonItem == itemActualIn)
                        mResolvedComparisonItem = null;
                }
            }

            // Type, description, soul-bind, power-gem and unique-buff sections are added here,
            // still inside the not-completely-hidden branch.
            setFromItem_LastDetailsOnly(itemActualIn, itemData_IfNotItem_In, showAsHiddenDetails, fromShop);
        }

        // Input prompts for the source window. BREAKPOINTUSING ensures a single spacer goes before
        // the first prompt only. For example, a submit prompt followed by a move prompt produces
        // one spacer and two input helps.
        if(windowIn != null)
        {
            bool BREAKPOINTUSING = false;
            if (cUtil.isMobile() && mLinkedPlayer.mInputManager_Mem.mMostRecentlyUsedInputMethod == cInputManager.MOSTRECENTLYUSEDINPUTMETHOD_TOUCH)
            {
                // With touch on mobile, a non-empty preview string becomes the label of a tappable
                // button bound to the use-item action. The movement flag is discarded.
                string s = cGameChanger.item_ClickContext_PreviewString(windowIn, itemActualIn, itemData_IfNotItem_In, mLinkedPlayer, out _);
                if (s != "")
                {
                    if (!BREAKPOINTUSING)
                    {
                        module_AddSpacer();
                        BREAKPOINTUSING = true;
                    }

                    module_AddInputHelp_MobileButton(s, new cAction(cActionManager.GAME_MOBILE_SMARTBOX_USEITEM));
                }
            }
            else
            {
                // The movement flag is independent of the string. An item can get a Move prompt
                // even when the submit label is empty.
                string s = cGameChanger.item_ClickContext_PreviewString(windowIn, itemActualIn, itemData_IfNotItem_In, mLinkedPlayer, out bool allowsMovement);
                if (s != "")
                {
                    if (!BREAKPOINTUSING)
                    {
                        module_AddSpacer();
                        BREAKPOINTUSING = true;
                    }

                    module_AddInputHelp(mLinkedPlayer.mInputManager_Mem.buttonWrapper_GetSprite_GUI_Submit(), s);
                }
                if(allowsMovement)
                {
                    if (!BREAKPOINTUSING)
                    {
                        module_AddSpacer();
                        BREAKPOINTUSING = true;
                    }

                    module_AddInputHelp(mLinkedPlayer.mInputManager_Mem.buttonWrapper_GetSprite_GUI_Move(), "Move");
                }

                // Take All is advertised only in another inventory whose Take All button is
                // visible, and only when the latest input method is not mouse and keyboard.
                if(fromInventory && windowIn is cWindow_Inventory_Other && ((cWindow_Inventory_Other)windowIn).mButton_TakeAll != null && ((cWindow_Inventory_Other)windowIn).mButton_TakeAll.mGameObject.activeSelf && mLinkedPlayer.mInputManager_Mem.mMostRecentlyUsedInputMethod != cInputManager.MOSTRECENTLYUSEDINPUTMETHOD_MOUSEKB)
                {
                    // The same one-spacer rule applies when Take All is the first prompt added.
                    if (!BREAKPOINTUSING)
                    {
                        module_AddSpacer();
                        BREAKPOINTUSING = true;
                    }

                    module_AddInputHelp(mLinkedPlayer.mInputManager_Mem.buttonWrapper_GetSprite_TakeAll(), "Take All");
                }
            }
        }

        // The builder always ends here, so module_Complete sees the final cursor.
        module_Complete();
    }

    /// <summary>
    /// Adds the lower detail sections for an item. It is shared by setFromItem and by the recipe
    /// journal page. The item's own data is preferred over the data argument. Nothing is added when
    /// both are null.
    /// </summary>
    public void setFromItem_LastDetailsOnly(cItem itemActualIn, cItemData itemData_IfNotItem_In, bool showAsHiddenDetails = false, bool fromShop = false)
    {
        /* Do these things: */
        cItemData iD = itemActualIn != null ? itemActualIn.mItemData : itemData_IfNotItem_In;

        if (iD == null)
            return;

        // The type header is built from the data argument. setFromItem has already replaced that
        // argument with the item's data, so both agree on that path.
        module_ItemType(itemData_IfNotItem_In);

        if (!showAsHiddenDetails)
        {
            module_AddDescription(itemActualIn, itemData_IfNotItem_In);

            // The soul-bind section needs the full chain from linked player to soul-bind array.
            // The item data supplies the index into that array.
            if (iD.mSoulBound_Reward != null && mLinkedPlayer != null && mLinkedPlayer.mCurrentlyControllingEntity != null && mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData != null && mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData.mSoulBindData != null)
            {
                cSoulBindData sD = mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData.mSoulBindData[iD.mSoulBound_IndexInArray];
                if (sD != null)
                {
                    module_AddSpacer();

                    // A given reward shows a full green bar. Otherwise the stored progress is
                    // passed in and clamped to the 0 to 1 range by module_AddProgressBar, so for
                    // example 0.4 fills two fifths.
                    if (sD.mHasGivenReward)
                    {
                        module_AddTextQuick(cLanguage.SOUL_BIND_SMARTBOXPROGRESS_COMPLETE_DESC(iD));
                        module_AddProgressBar(1, cColor.mColor_Text_Green);
                    }
                    else
                    {
                        module_AddTextQuick(cLanguage.SOUL_BIND_SMARTBOXPROGRESS_DESC(iD));
                        module_AddProgressBar(sD.mProgress, cColor.mColor_SoulBind_Progress);
                    }
                }
            }

            // For a power gem, one header names each allowed target. The "any" case adds two
            // headers, one for weapons and one for armour.
            if(iD.mCraftData_CanBeNull != null && iD.mCraftData_CanBeNull.mPowerGem_EquipmentApplicationType != DBRecipe.POWERUPGEM__APPLICATION_NONE)
            {
                module_AddSpacer();
                module_AddTextQuick(cLanguage.CRAFT_RECIPE_POWERUPGEM_CANBEAPPLIEDTO);
                if(iD.mCraftData_CanBeNull.mPowerGem_EquipmentApplicationType == DBRecipe.POWERUPGEM__APPLICATION_WEAPONONLY)
                    module_Header(cLanguage.CRAFT_RECIPE_POWERUPGEM_APPLYTO_WEAPON_ONLY);
                else if (iD.mCraftData_CanBeNull.mPowerGem_EquipmentApplicationType == DBRecipe.POWERUPGEM__APPLICATION_ARMOURONLY)
                    module_Header(cLanguage.CRAFT_RECIPE_POWERUPGEM_APPLYTO_ARMOUR_ONLY);
                else if (iD.mCraftData_CanBeNull.mPowerGem_EquipmentApplicationType == DBRecipe.POWERUPGEM__APPLICATION_ANY)
                {
                    module_Header(cLanguage.CRAFT_RECIPE_POWERUPGEM_APPLYTO_WEAPON);
                    module_Header(cLanguage.CRAFT_RECIPE_POWERUPGEM_APPLYTO_ARMOUR);
                }
            }

            // Unique buffs belong to a specific item instance, so plain item data gets none.
            if (itemActualIn != null)
                module_AddUniqueBuffs(itemActualIn);
        }
    }

    /// <summary>
    /// Sets the touch use button to one of three states. Owned equipment shows the equip icon.
    /// Owned items with an on-use action show the consume icon. Anything else is greyed out with
    /// all icons off. It returns early when the button was destroyed in fullyInit. When the button
    /// exists, it expects all three context icons to have been found.
    /// </summary>
    protected void setUseButton(cItemData itemDataIn, bool belongsToEntity)
    {
        /* Use button */
        if (mButtonUse == null)
            return;

        if (itemDataIn.mBaseType == DBItem.BASETYPE_EQUIPMENT && belongsToEntity)
        {
            mButtonUse.mImage.color = cColor.mUnityColor_GUI_White;
            mButtonUse_ContextImage_Arrow.gameObject.SetActive(true);
            mButtonUse_ContextImage_Consume.gameObject.SetActive(false);
            mButtonUse_ContextImage_Equip.gameObject.SetActive(true);
        }
        else if (itemDataIn.mOnUseAction != null && belongsToEntity)
        {
            mButtonUse.mImage.color = cColor.mUnityColor_GUI_White;
            mButtonUse_ContextImage_Arrow.gameObject.SetActive(true);
            mButtonUse_ContextImage_Consume.gameObject.SetActive(true);
            mButtonUse_ContextImage_Equip.gameObject.SetActive(false);
        }
        else
        {
            mButtonUse.mImage.color = cColor.mUnityColor_GUI_GreyedOut;
            mButtonUse_ContextImage_Arrow.gameObject.SetActive(false);
            mButtonUse_ContextImage_Consume.gameObject.SetActive(false);
            mButtonUse_ContextImage_Equip.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Resets the box, then hands the entry to the first matching builder in this order: entity,
    /// recipe, fishing, item collecting, achievement. The entity, recipe, fishing and achievement
    /// builders do not reset the box themselves and rely on this reset having run first.
    /// </summary>
    protected void setFromJournal(cWindow_Journal_Sub journalEntryIn, cWindow_Journal_Sub huntingJournalWindowSubData)
    {
        resetLinked();
        module_Reset();

        if(journalEntryIn == null)
        {
            setActive(false);
            return;
        }

        if (journalEntryIn.mLinkedEntityData != null)
        {
            setFromJournal_Entity(journalEntryIn.mLinkedEntityData, huntingJournalWindowSubData);
            return;
        }
        else if (journalEntryIn.mLinkedRecipeData != null)
        {
            setFromJournal_Recipe(journalEntryIn.mLinkedRecipeData, huntingJournalWindowSubData);
            return;
        }
        else if (journalEntryIn.mLinkedFishingData != null)
        {
            setFromJournal_Fishing(journalEntryIn.mLinkedFishingData.mFishingData, huntingJournalWindowSubData);
            return;
        }
        else if (journalEntryIn.mLinkedItemCollectingData != null)
        {
            // Collected items go through setFromItem with no window and so no prompts. The found
            // message is passed as extra text, and the entry's hidden flag becomes the
            // completely-hidden flag, so a hidden entry shows only "???".
            setFromItem(null, null, journalEntryIn.mLinkedItemCollectingData, false, false, false, false, cLanguage.JOURNAL_HASFOUNDITEM(journalEntryIn.mLinkedItemCollectingData), false, journalEntryIn.mIsEntryHidden);
            return;
        }
        else if(journalEntryIn.mLinkedAchievementData != null)
        {
            setFromJournal_AChievement(journalEntryIn.mLinkedAchievementData);
            return;
        }

        // An entry linked to nothing hides the box.
        setActive(false);
    }

    /// <summary>
    /// Shows a creature page. The hidden flag and progress are read from the hunting sub-entry, not
    /// from the creature data.
    /// </summary>
    protected void setFromJournal_Entity(cEntityData e, cWindow_Journal_Sub huntingJournalWindowSubData)
    {
        if(!huntingJournalWindowSubData.mIsEntryHidden)
        {
            module_Title(e.mName);

            module_EntitySprite(e.mSprite_GUIOnly);

            // Progress at or above 1 shows a green 100%. Lower values are truncated, not rounded.
            // For example, 0.876 becomes 87.
            if (huntingJournalWindowSubData.mLastSyncedProgress >= 1)
                module_Header("100% Complete", cColor.mColor_Text_Green);
            else
            {
                int percent = (int)(huntingJournalWindowSubData.mLastSyncedProgress * 100);
                module_Header(percent.ToString() + "% Complete");
            }

            TextMeshProUGUI t = module_AddText();

            // Kills use three tiers. At 10000 or more, the text is ">" plus 9999 formatted. From
            // 100 upward, the count is shown in green. Below 100, it is shown in red as a fraction
            // of 100, for example 37/100.
            if (e.mHuntingJournal_NumberKilled >= 10000)
                t.text = cTextCol.green(">" + cUtil.intToFormattedString(9999) + " Killed");
            else if (e.mHuntingJournal_NumberKilled >= 100)
                t.text = cTextCol.green(cUtil.intToFormattedString(e.mHuntingJournal_NumberKilled) + " Killed");
            else
                t.text = cTextCol.red(cUtil.intToFormattedString(e.mHuntingJournal_NumberKilled) + "/" + 100) + " Killed";


            if (e.mDropData != null)
            {
                // Counts drops already seen. When all are found, the found count is printed on
                // both sides. The count cannot exceed the array length, so this equals the total,
                // for example 4/4.
                int totalDropsFound = 0;
                for (int i = 0; i < e.mDropData.Length; i++)
                {
                    if (e.mDropData[i].mHuntingJournal_HasBeenFound)
                        totalDropsFound++;
                }

                if (totalDropsFound >= e.mDropData.Length)
                    t.text += "<br>" + cTextCol.green(totalDropsFound.ToString() + "/" + totalDropsFound.ToString()) + " Items found";
                else
                    t.text += "<br>" + cTextCol.red(totalDropsFound.ToString() + "/" + e.mDropData.Length) + " Items found";

            }

            // The capture line appears only for creatures that can be captured.
            if(e.captureDefence_CanBeCaptured())
            {
                if (e.mHuntingJournal_HasBeenCaptured)
                    t.text += "<br>" + cTextCol.green("Captured");
                else
                    t.text += "<br>" + cTextCol.red("Not captured");
            }

            // All kill, drop and capture lines are in one text block, measured once after the last
            // append.
            module_AddText_CompleteIt(t);

            if (e.mDropData != null)
            {
                module_Header("Item drops");

                // A small spacer separates consecutive rows, but none goes before the first.
                for (int i = 0; i < e.mDropData.Length; i++)
                {
                    if(i != 0)
                        module_AddSpacer_Small();

                    if(e.mDropData[i].mHuntingJournal_HasBeenFound)
                    {
                        // The shown chance is the drop chance times the global entity drop
                        // multiplier. For example, 0.05 times 2 gives 0.1, which is then formatted
                        // by floatTo2DecPlace_ThenPercent.
                        float chance = e.mDropData[i].mChance * cGameSettings.ITEM_DROPS_PROBABILITYMULT_ENTITY;
                        module_ItemSub(e.mDropData[i].mItemData.mItemNewData.mSprite, e.mDropData[i].mItemData.getName_NoQuotes() + "<br>" + cUtil.floatTo2DecPlace_ThenPercent(chance).ToString() + "%");
                    }
                    else
                        module_ItemSub(null, "Undiscovered<br>? %");
                }
            }
        }
        else
        {
            module_Title("Undiscovered");
            // A negative empty space pulls the cursor up by 0.2 before the spacer.
            module_AddEmptySpace(-0.2f);
            module_AddSpacer();

            TextMeshProUGUI text = module_AddText();
            text.text = "Kill or capture this creature to unlock information";

            module_AddText_CompleteIt(text);
        }

        module_Complete();
    }
    /// <summary>
    /// Shows a recipe page. A locked recipe shows only its lock text. Otherwise it shows the result
    /// item, power-gem targets, mastery, the creation count, the result's details and, for generic
    /// recipes, the ingredients.
    /// </summary>
    protected void setFromJournal_Recipe(cRecipeData r, cWindow_Journal_Sub huntingJournalWindowSubData)
    {
        if(r.isLocked())
        {
            module_Title("Undiscovered");
            module_AddEmptySpace(-0.2f);
            module_AddSpacer();

            TextMeshProUGUI text = module_AddText();
            text.text = cLanguage.lock_GetLockString(r.mLock);

            module_AddText_CompleteIt(text);
        }
        else
        {
            module_Title(r.getName()); // No need to worry about Lang lock, we did that first

            // The price override 0 with fromCraft set means no price line appears, and the slot is
            // filled from item data.
            if (r.mResult != null)
                module_ItemMain(null, r.mResult, 0, false, true);

            if(DBRecipeTQ.isPowerUpGem(r, out int applicationType))
            {
                module_AddTextQuick(cLanguage.CRAFT_RECIPE_POWERUPGEM_CANBEAPPLIEDTO);
                if (applicationType == DBRecipe.POWERUPGEM__APPLICATION_WEAPONONLY)
                    module_Header(cLanguage.CRAFT_RECIPE_POWERUPGEM_APPLYTO_WEAPON_ONLY);
                else if (applicationType == DBRecipe.POWERUPGEM__APPLICATION_ARMOURONLY)
                    module_Header(cLanguage.CRAFT_RECIPE_POWERUPGEM_APPLYTO_ARMOUR_ONLY);
                else if (applicationType == DBRecipe.POWERUPGEM__APPLICATION_ANY)
                {
                    module_Header(cLanguage.CRAFT_RECIPE_POWERUPGEM_APPLYTO_WEAPON);
                    module_Header(cLanguage.CRAFT_RECIPE_POWERUPGEM_APPLYTO_ARMOUR);
                }

                module_AddSpacer();
            }

            if (huntingJournalWindowSubData.mLastSyncedProgress >= 1)
                module_Header("100% Mastered", cColor.mColor_Text_Green);
            else
            {
                int percent = (int)(huntingJournalWindowSubData.mLastSyncedProgress * 100);
                module_Header(percent.ToString() + "% Mastered");
            }

            TextMeshProUGUI t = module_AddText();
            // Counts past the target are capped in the display. For example, 15 created with 10
            // needed shows a green 10/10.
            if (r.mNumberSuccessfullyCreated >= r.mTotalNeededForMastery)
                t.text = cTextCol.green(r.mTotalNeededForMastery.ToString() + "/" + r.mTotalNeededForMastery.ToString()) + " Created";
            else
                t.text = cTextCol.red(r.mNumberSuccessfullyCreated.ToString() + "/" + r.mTotalNeededForMastery.ToString()) + " Created";

            module_AddText_CompleteIt(t);
            module_AddSpacer();

            // The result's type, description and extra sections follow the mastery block. The item
            // argument is null, so no unique buffs are shown.
            if (r.mResult != null)
                setFromItem_LastDetailsOnly(null, r.mResult);

            if(r.mType == DBRecipe.BASETYPE_GENERIC)
            {
                module_Header("Ingredients");
                for (int i = 0; i < r.mIngredients.Length; i++)
                {
                    module_ItemSub(r.mIngredients[i].mItemData.mItemNewData.mSprite, r.mIngredients[i].mItemData.getName_WithQuantity(r.mIngredients[i].mQuantityNeeded));
                }

                // Only the first flexible ingredient is listed.
                if(r.mIngredients_ExtraThatsFlexible != null)
                {
                    module_ItemSub(r.mIngredients_ExtraThatsFlexible[0].mItemData.mItemNewData.mSprite, r.mIngredients_ExtraThatsFlexible[0].mItemData.getName_WithQuantity(r.mIngredients_ExtraThatsFlexible[0].mQuantityNeeded));
                }
            }

        }

        module_Complete();
    }
    /// <summary>
    /// Shows a fish page. An uncaught fish gets only the undiscovered title and the negative nudge.
    /// A caught fish shows its slot, completion, record size, catch count and whether a huge one
    /// was caught.
    /// </summary>
    protected void setFromJournal_Fishing(cItemData_FishingData f, cWindow_Journal_Sub huntingJournalWindowSubData)
    {
        if(!f.hasCaughtOne())
        {
            module_Title("Undiscovered");
            module_AddEmptySpace(-0.2f);
        }
        else
        {
            module_Title(f.mLinkedItemData.getName_NoQuotes());
            module_ItemMain(null, f.mLinkedItemData, 0, false, true);

            if (huntingJournalWindowSubData.mLastSyncedProgress >= 1)
                module_Header("100% Complete", cColor.mColor_Text_Green);
            else
            {
                int percent = (int)(huntingJournalWindowSubData.mLastSyncedProgress * 100);
                module_Header(percent.ToString() + "% Complete");
            }

            TextMeshProUGUI t = module_AddText();
            // The record line, the catch count and the huge-fish line are separated by blank
            // lines, all within one text block.
            t.text = cLanguage.FISHINGJOURNAL_RECORD(f.mLargestFoundCM);

            if (f.mNumberCaught >= f.mTotalNeededForJournalCompletion)
                t.text += "\n\n" + cTextCol.green(f.mNumberCaught.ToString() + "/" + f.mTotalNeededForJournalCompletion.ToString()) + " Caught";
            else
                t.text += "\n\n" + cTextCol.red(f.mNumberCaught.ToString() + "/" + f.mTotalNeededForJournalCompletion.ToString()) + " Caught";

            t.text += "\n\n" + (f.mHasCaughtHugeOne ? cLanguage.FISHINGJOURNAL_BIGONEFOUND_YES : cLanguage.FISHINGJOURNAL_BIGONEFOUND_NO);

            module_AddText_CompleteIt(t);
        }

        module_Complete();
    }
    /// <summary>
    /// Shows an achievement's name and description. A reward line is added once the achievement is
    /// marked achieved.
    /// </summary>
    protected void setFromJournal_AChievement(cAchievementData a)
    {
        module_Title(a.mName);
        module_AddSpacer();
        module_AddTextQuick(a.mDescription);
        if (a.mHasBeenAchieved_OnceAndSaved)
        {
            module_AddSpacer();
            module_AddTextQuick(cLanguage.REWARD_GIVEN);
        }
        module_Complete();
    }

    /// <summary>
    /// Shows an ability. A null entry hides the box without resetting, so the previous modules stay
    /// built but hidden.
    /// </summary>
    protected void setFromAbility(cWindow_Ability_Sub_Item abilityItemIn)
    {
        if(abilityItemIn == null || abilityItemIn.mLinkedAbility == null)
        {
            setActive(false);
            return;
        }

        cAbilityData d = abilityItemIn.mLinkedAbility;
        // The current link is set before the sync check, so it holds even when the build is
        // skipped.
        mCurrentlyLinked_Ability = d;

        // Sync check
        if (!mPreviouslySynced_IGNORE_SOMETHINGHASCHANGED && mPreviouslySynced_AbilityData == d)
            return;

        // This reset clears mCurrentlyLinked_Ability as well. After a rebuild, only the
        // last-synced ability holds the link.
        resetLinked();
        module_Reset();
        mPreviouslySynced_AbilityData = d;

        module_Title(d.getName());
        module_EntitySprite(d.mSprite);

        // The two output strings are shown only when the cast type is non-null: the targeting
        // label as text, then the type as a green header.
        cLanguage.ability_CastType(d.mTargetingData, out string type, out string targType);
        if (type != null)
        {
            module_AddTextQuick(targType + ":");
            module_Header(type, cColor.mColor_Green);
        }

        if(d.mBaseType != DBAbility.BASETYPE_PASSIVE)
        {
            // Costs are truncated to whole numbers by integer division. For example, 12.75 becomes
            // 1275, and 1275 / 100 gives 12.
            if(d.mCost_Mana > 0)
                module_Header(cLanguage.ABILITY_COST + ": " + ((int)((d.mCost_Mana * 100)) / 100) + " " + cLanguage.STAT_MP_SHORT, cColor.mColor_Blue_Light);
            if(d.mCost_Stamina > 0)
                module_Header(cLanguage.ABILITY_COST + ": " + ((int)((d.mCost_Stamina * 100)) / 100) + " " + cLanguage.STAT_SP_SHORT, cColor.mColor_Stamina);

            // The cooldown is truncated to one decimal place. For example, 2.37 becomes 23, and 23
            // divided by 10 gives 2.3, shown with an "s" suffix.
            if (d.mCooldown_DelayMS > 0)
                module_Header(cLanguage.ABILITY_COOLDOWN + ": " + ((float)(int)(d.mCooldown_DelayMS * 10) / 10).ToString() + "s", cColor.mColor_Gold);
        }

        bool isLocked = false;
        // Locked?
        if (d.isLocked(mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData))
        {
            isLocked = true;
            module_Header(cTextCol.red(cLanguage.ABILITY_LOCKED), cColor.mColor_Text_Red);

            string reason = "";
            if(DBAbility.canUnlockAbility(mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData, d, ref reason))
            {
                module_AddTextQuick(cTextCol.green(cLanguage.ABILITY_LOCK_CHECKING__YOU_CAN_UNLOCK_THIS));
            }
            else
            {
                if (string.IsNullOrEmpty(reason))
                    reason = "Locked!";

                module_AddTextQuick(cTextCol.size_Custom(cTextCol.red(reason), 3f));
            }
        }

        else if (d.mBaseType == DBAbility.BASETYPE_PASSIVE)
            module_Header(cTextCol.green(cLanguage.ABILITY_ACTIVE), cColor.mColor_Text_Green);

        // Desc
        if (d.mLanguage.mDescription != "")
        {
            module_AddSpacer();
            TextMeshProUGUI t = module_AddText();
            t.text = d.mLanguage.mDescription;
            module_AddText_CompleteIt(t);
        }

        module_AddSpacer();

        if(d.mSkillData != null)
        {
            module_AddTextQuick(cLanguage.SKILL_JUST_THE_WORD_SKILL + ":");
            module_Header(d.mSkillData.getName_NoQuotes_KeepColor(), cColor.mColor_White);
        }

        // A locked ability offers a tappable unlock button only for touch input on mobile.
        if(isLocked && cUtil.isMobile() && mLinkedPlayer.mInputManager_Mem.mMostRecentlyUsedInputMethod == cInputManager.MOSTRECENTLYUSEDINPUTMETHOD_TOUCH)
        {
            module_AddSpacer();
            module_AddInputHelp_MobileButton("Unlock", new cAction(cActionManager.GAME_MOBILE_SMARTBOX_UNLOCKABILITY));
        }

        module_Complete();
    }

    /// <summary>
    /// Shows an attribute. Its index selects entries in parallel language arrays. The second
    /// description part is optional and may be null as a whole array or per entry.
    /// </summary>
    protected void setFromAttribute(cWindow_Attributes_Sub attributeSubIn)
    {
        resetLinked();
        module_Reset();

        if(attributeSubIn == null)
        {
            setActive(false);
            return;
        }

        int index = attributeSubIn.mIndexInArray;
        module_Title(cLanguage.ATTRIBUTE_NAME_LONG_COL[index]);

        if (cLanguage.ATTRIBUTE_DESCRIPTION[index] != "")
            module_AddTextQuick(cLanguage.ATTRIBUTE_DESCRIPTION[index]);

        if(cLanguage.ATTRIBUTE_DESCRIPTION_PART2_CANBENULL != null && cLanguage.ATTRIBUTE_DESCRIPTION_PART2_CANBENULL[index] != null && cLanguage.ATTRIBUTE_DESCRIPTION_PART2_CANBENULL[index] != "")
        {
            module_AddSpacer();
            module_AddTextQuick(cLanguage.ATTRIBUTE_DESCRIPTION_PART2_CANBENULL[index]);
        }
            
        module_Complete();
    }

    #region Smartbox Modular Functions
    /// <summary>
    /// Starts a new build. It makes sure the templates exist, shows the window and rewinds the
    /// cursor. It then hides every pooled instance created so far and sets each in-use counter to
    /// 0; pooled instances are kept for reuse, not destroyed. Headers, texts, spacers and input
    /// helps are hidden by disabling components. Item rows and the single-instance modules are
    /// hidden by deactivating GameObjects. Each show path mirrors that choice.
    /// </summary>
    public void module_Reset()
    {
        fullyInit();
        setActive(true);
        mModularResize_CurrentY = mModularResize_BackdropOriginalRectTransform_SizeY_Scaled;

        if (mModule_ItemMain_RectTransform)
            mModule_ItemMain_RectTransform.gameObject.SetActive(false);
        if (mModule_EntitySprite_RectTransform)
            mModule_EntitySprite_RectTransform.gameObject.SetActive(false);
        if(mModule_Header_Image != null)
        {
            mModule_Header_CurrentCount = 0;
            for (int i = 0; i < mModule_Header_TotalCreated; i++)
            {
                mModule_Header_Image[i].enabled = false;
                mModule_Header_Text[i].enabled = false;
            }
        }
        if(mModule_Text != null)
        {
            mModule_Text_CurrentCount = 0;
            for (int i = 0; i < mModule_Text_TotalCreated; i++)
            {
                mModule_Text[i].enabled = false;
            }
        }
        if(mModule_BigImage_Border)
        {
            mModule_BigImage_Border.enabled = false;
            mModule_BigImage_ActualAsChild.enabled = false;
        }
        if(mModule_Spacer_Image != null)
        {
            mModule_Spacer_CurrentCount = 0;
            for (int i = 0; i < mModule_Spacer_TotalCreated; i++)
            {
                mModule_Spacer_Image[i].enabled = false;
            }
        }
        if (mModule_Spacer_Image_Small != null)
        {
            mModule_Spacer_CurrentCount_Small = 0;
            for (int i = 0; i < mModule_Spacer_TotalCreated_Small; i++)
            {
                mModule_Spacer_Image_Small[i].enabled = false;
            }
        }
        if(mModule_InputHelp != null)
        {
            mModule_InputHelp_CurrentCount = 0;
            for (int i = 0; i < mModule_InputHelp_TotalCreated; i++)
            {
                mModule_InputHelp[i].enabled = false;
                mModule_InputHelp_Text[i].enabled = false;
            }
        }
        if(mModule_ItemSub_RectTransform != null)
        {
            mModule_ItemSub_CurrentCount = 0;
            for (int i = 0; i < mModule_ItemSub_TotalCreated; i++)
            {
                mModule_ItemSub_RectTransform[i].gameObject.SetActive(false);
            }
        }
        if (mModule_Unidentified)
            mModule_Unidentified.gameObject.SetActive(false);
    
        if (mModule_ProgressBar_RectTransform)
            mModule_ProgressBar_RectTransform.gameObject.SetActive(false);

        if (mModule_InputMobileButton)
            mModule_InputMobileButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hook called at the end of every builder, after all modules are placed. It is empty in this
    /// class.
    /// </summary>
    public virtual void module_Complete()
    {

    }

    /// <summary>
    /// The title is a fixed text field and does not move the layout cursor.
    /// </summary>
    public void module_Title(string titleIn)
    {
        if (mText_Name_)
            mText_Name_.text = titleIn;
    }
    /// <summary>
    /// Places the main item slot at the cursor. Plain data fills a crafting-style slot, with the
    /// icon removed when completely hidden. A real item fills an inventory slot using the
    /// controlled entity's player data. Under the slot come price, equipped state, quantity and the
    /// data's own description text.
    /// </summary>
    public void module_ItemMain(cItem itemIn, cItemData itemDataIn, long valueOverrideIn = 0, bool fromMessage = false, bool fromCraft = false, bool showAsHiddenDetails = false, bool showAs_COMPLETELY_HiddenDetails = false)
    {
        if (itemIn == null && itemDataIn == null)
            return;

        if (itemIn == null && itemDataIn != null)
        {
            mModule_ItemMain_ButtonInvSlot.setFromItemData_Crafting(itemDataIn);
            if (showAs_COMPLETELY_HiddenDetails)
                mModule_ItemMain_ButtonInvSlot.setItemSprite(null);
        }
        else
        {
            mModule_ItemMain_ButtonInvSlot.setFromItem(itemIn, mLinkedPlayer.mCurrentlyControllingEntity != null ? mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData : null, fromMessage || fromCraft);
        }
        mModule_ItemMain_RectTransform.gameObject.SetActive(true);
        mModule_ItemMain_RectTransform.localPosition = new Vector2(mModule_ItemMain_RectTransform.localPosition.x, -mModularResize_CurrentY); // Just to make sure!

        // The slot advances the cursor by its scaled image height plus two paddings. For example,
        // height 64 at scale 1 with padding 20 gives 104.
        mModularResize_CurrentY += (mModule_ItemMain_ButtonInvSlot.mImage.rectTransform.sizeDelta.y * mModule_ItemMain_ButtonInvSlot.mImage.rectTransform.localScale.y) + mModularResize_PaddingBetweenModules + mModularResize_PaddingBetweenModules;

        // An override of 0 or more is used as is; a negative one asks the shop helper for the
        // displayed price. The price line appears only for values above 0.
        long value = valueOverrideIn >= 0 ? valueOverrideIn : cGameChanger.shop_GetGenericDisplayedValuePrice_ForSmartbox(itemDataIn);
        if(value > 0)
            module_AddTextQuick("£: " + cUtil.longToFormattedString(value));

        // An item whose mEquippedToSlot is 0 or more gets a green equipped line.
        if ((itemIn != null || itemDataIn == null) && itemIn.mEquippedToSlot >= 0)
            module_AddTextQuick(cTextCol.green(cLanguage.GUI_EQUIPPED));

        if (itemIn != null)
            module_AddQuantity(itemIn.mQuantity);

        if(!string.IsNullOrEmpty(itemDataIn.mItemNewData.m_Description))
            module_AddTextQuick(itemDataIn.mItemNewData.m_Description);
    }

    /// <summary>
    /// Adds one icon-and-text row. When every created row is in use, a clone of row 0 is made under
    /// the same parent. The three parallel arrays grow by four only once the created count reaches
    /// capacity. For example, with a capacity of 4, the fifth row resizes the arrays to 8.
    /// </summary>
    public void module_ItemSub(Sprite sprIn, string textIn)
    {
        if (mModule_ItemSub_RectTransform == null)
            return;

        if (mModule_ItemSub_CurrentCount >= mModule_ItemSub_TotalCreated)
        {
            //Create a new one
            if (mModule_ItemSub_TotalCreated >= mModule_ItemSub_RectTransform.Length)
            {
                System.Array.Resize<RectTransform>(ref mModule_ItemSub_RectTransform, mModule_ItemSub_TotalCreated + 4);
                System.Array.Resize<TextMeshProUGUI>(ref mModule_ItemSub_Text, mModule_ItemSub_TotalCreated + 4);
                System.Array.Resize<Image>(ref mModule_ItemSub_Image, mModule_ItemSub_TotalCreated + 4);
            }

            mModule_ItemSub_RectTransform[mModule_ItemSub_TotalCreated] = Instantiate<RectTransform>(mModule_ItemSub_RectTransform[0], mModule_ItemSub_RectTransform[0].transform.parent);
            mModule_ItemSub_Text[mModule_ItemSub_TotalCreated] = mModule_ItemSub_RectTransform[mModule_ItemSub_TotalCreated].transform.GetChild(0).GetComponent<TextMeshProUGUI>();
            mModule_ItemSub_Image[mModule_ItemSub_TotalCreated] = mModule_ItemSub_RectTransform[mModule_ItemSub_TotalCreated].transform.GetChild(1).GetComponent<Image>();

            mModule_ItemSub_TotalCreated++;
        }

        // The icon is disabled for a null sprite, which gives a text-only row.
        mModule_ItemSub_Image[mModule_ItemSub_CurrentCount].enabled = (sprIn != null);
        mModule_ItemSub_Image[mModule_ItemSub_CurrentCount].sprite = sprIn;
        mModule_ItemSub_Text[mModule_ItemSub_CurrentCount].text = textIn;

        mModule_ItemSub_RectTransform[mModule_ItemSub_CurrentCount].gameObject.SetActive(true);
        mModule_ItemSub_RectTransform[mModule_ItemSub_CurrentCount].localPosition = new Vector2(mModule_ItemSub_RectTransform[mModule_ItemSub_CurrentCount].localPosition.x, -mModularResize_CurrentY); // Just to make sure!
        
        // Rows add their scaled height plus one padding, so consecutive rows stack directly
        // beneath each other.
        mModularResize_CurrentY += (mModule_ItemSub_RectTransform[mModule_ItemSub_CurrentCount].sizeDelta.y * mModule_ItemSub_RectTransform[mModule_ItemSub_CurrentCount].localScale.y) + mModularResize_PaddingBetweenModules;

        mModule_ItemSub_CurrentCount++;
    }

    /// <summary>
    /// A null sprite adds nothing and leaves the cursor unchanged. Otherwise the sprite is advanced
    /// past with two paddings, like the main item slot.
    /// </summary>
    public void module_EntitySprite(Sprite spr)
    {
        if (spr == null)
            return;

        mModule_EntitySprite_Image.sprite = spr;

        mModule_EntitySprite_RectTransform.gameObject.SetActive(true);
        mModule_EntitySprite_RectTransform.localPosition = new Vector2(mModule_EntitySprite_RectTransform.localPosition.x, -mModularResize_CurrentY); // Just to make sure!

        mModularResize_CurrentY += (mModule_EntitySprite_RectTransform.sizeDelta.y * mModule_EntitySprite_RectTransform.localScale.y) + mModularResize_PaddingBetweenModules + mModularResize_PaddingBetweenModules;
    }

    public void module_AddQuantity(long quantityIn)
    {
        module_AddTextQuick(cLanguage.GUI_QUANTITY + ": " + cUtil.longToFormattedString(quantityIn));
    }

    /// <summary>
    /// cLanguage.item_GetType returns the header text and fills the colour through ref. If no
    /// colour is set, module_Header falls back to white.
    /// </summary>
    public void module_ItemType(cItemData itemDataIn)
    {
        cColor colOut = null;
        string headerOut = cLanguage.item_GetType(itemDataIn, ref colOut);
        module_Header(headerOut, colOut);
    }

    /// <summary>
    /// Adds a tinted header bar from the header pool. It grows the arrays and clones template 0 the
    /// same way as module_ItemSub, then positions the header and advances by its scaled height plus
    /// padding.
    /// </summary>
    public void module_Header(string textIn, cColor headerImageColorIn = null)
    {
        if (mModule_Header_Image == null)
            return;

        if (mModule_Header_CurrentCount >= mModule_Header_TotalCreated)
        {
            //Create a new one
            if (mModule_Header_TotalCreated >= mModule_Header_Image.Length)
            {
                System.Array.Resize<Image>(ref mModule_Header_Image, mModule_Header_Image.Length + 4);
                System.Array.Resize<TextMeshProUGUI>(ref mModule_Header_Text, mModule_Header_Text.Length + 4);
            }

            mModule_Header_Image[mModule_Header_TotalCreated] = Instantiate<Image>(mModule_Header_Image[0], mModule_Header_Image[0].transform.parent);
            mModule_Header_Text[mModule_Header_TotalCreated] = mModule_Header_Image[mModule_Header_TotalCreated].transform.GetChild(0).GetComponent<TextMeshProUGUI>();

            mModule_Header_TotalCreated++;
        }

        mModule_Header_Image[mModule_Header_CurrentCount].enabled = true;
        mModule_Header_Text[mModule_Header_CurrentCount].enabled = true;

        // A null colour leaves the bar white.
        mModule_Header_Image[mModule_Header_CurrentCount].color = ((headerImageColorIn != null) ? headerImageColorIn.mColor : Color.white);
        mModule_Header_Text[mModule_Header_CurrentCount].text = textIn;

        mModule_Header_Image[mModule_Header_CurrentCount].rectTransform.localPosition = new Vector2(mModule_Header_Image[mModule_Header_CurrentCount].rectTransform.localPosition.x, -mModularResize_CurrentY); // Just to make sure!

        mModularResize_CurrentY += (mModule_Header_Image[mModule_Header_CurrentCount].rectTransform.sizeDelta.y * mModule_Header_Image[mModule_Header_CurrentCount].rectTransform.localScale.y) + mModularResize_PaddingBetweenModules;

        mModule_Header_CurrentCount++;
    }

    /// <summary>
    /// Builds the description block for item data by base type, usually in one text module whose
    /// lines are appended before it is measured. Power gems add nothing here. Unlisted types return
    /// at once. Whatever text is still open at the end is completed in a single measurement.
    /// </summary>
    public void module_AddDescription(cItem itemIn, cItemData itemDataIn)
    {
        if (mModule_Text == null)
            return;

        TextMeshProUGUI text = null;

        // For consumables, the use-action description and buff lines share one block. Only when
        // neither exists is the list of crafting skills shown under "Ingredient:".
        if (itemDataIn.mBaseType == DBItem.BASETYPE_CONSUMABLE)
        {
            if (itemDataIn.mOnUseAction != null)
            {
                module_AddSpacer();
                text = module_AddText();
                text.text = cLanguage.action_GetDescription(itemDataIn.mOnUseAction);
            }
            if (itemDataIn.mBuffTotal > 0)
            {
                if (text == null)
                {
                    module_AddSpacer();
                    text = module_AddText();
                }

                for (int i = 0; i < itemDataIn.mBuffTotal; i++)
                    text.text += cLanguage.buff_GetDescription(itemDataIn.mBuff[i]) + "\n";
            }

            if(text == null)
            {
                if (itemDataIn.mCraftData_CanBeNull != null && itemDataIn.mCraftData_CanBeNull.mRelevantCraftSkill != null)
                {
                    module_AddSpacer();
                    text = module_AddText();
                    text.text = "Ingredient:";

                    for (int i = 0; i < itemDataIn.mCraftData_CanBeNull.mRelevantCraftSkill.Length; i++)
                    {
                        text.text += "\n" + itemDataIn.mCraftData_CanBeNull.mRelevantCraftSkill[i].mLanguage.getName_WithColor();
                    }
                }
            }

        }
        else if (itemDataIn.mBaseType == DBItem.BASETYPE_EQUIPMENT || itemDataIn.mBaseType == DBItem.BASETYPE_AMMO)
        {
            // Weapons always get a block, starting with the speed descriptor. Other equipment and
            // ammo get a block only once a buff line exists.
            if (itemDataIn.isWeapon())
            {
                module_AddSpacer();
                text = module_AddText();

                // Weapon speed
                if (itemDataIn.mWeaponSpeed_Descriptor != null)
                    text.text += itemDataIn.mWeaponSpeed_Descriptor.getDescription() + "\n";

                // Buffs
                for (int i = 0; i < itemDataIn.mBuffTotal; i++)
                    text.text += cLanguage.buff_GetDescription(itemDataIn.mBuff[i]) + "\n";
            }
            else
            {
                for (int i = 0; i < itemDataIn.mBuffTotal; i++)
                {
                    if(text == null)
                    {
                        module_AddSpacer();
                        text = module_AddText();
                    }

                    text.text += cLanguage.buff_GetDescription(itemDataIn.mBuff[i]) + "\n";
                }
            }

            // Items with no subtype also get the last-resort description: as a new block if none
            // exists yet, or appended to the existing one.
            if(itemDataIn.mSubType == DBItem.SUBTYPE_NONE)
            {
                if (text == null)
                {
                    module_AddSpacer();
                    text = module_AddText();

                    text.text = itemDataIn.mLastResortDescription;
                }
                else
                    text.text += itemDataIn.mLastResortDescription + "\n";
            }
        }
        else if(itemDataIn.mBaseType == DBItem.BASETYPE_ITEMTRAP)
        {
            module_AddSpacer();
            text = module_AddText();
            text.text = itemDataIn.mLastResortDescription;
        }
        else if(itemDataIn.mBaseType == DBItem.BASETYPE_MONSTERDROP)
        {
            // For a monster drop, the type text is completed right away. The hints below then
            // stack beneath it, and the potency text is left open for the final measurement.
            if(itemDataIn.mCraftData_CanBeNull != null)
            {
                module_AddSpacer();
                text = module_AddText();
                text.text = cLanguage.craft_GetItemCraftDataType(itemDataIn.mCraftData_CanBeNull);
                module_AddText_CompleteIt(text);

                // Do extra Craft Logic
                module_AddSpacer_Small();

                // The crafting hints appear only while the crafting window is active with a recipe
                // chosen. Items unrelated to the recipe's skill get a red note. For points-based
                // recipes, matching the priority craft type earns a green note, and any other type
                // gets an orange one.
                cWindow_Crafting wc = mLinkedPlayer != null && mLinkedPlayer.mPlayerWindow != null ? mLinkedPlayer.mPlayerWindow.mWindow_Crafting : null;
                if (wc != null && wc.mIsActive && wc.mRecipeResolvedCurrent != null && itemDataIn.mCraftData_CanBeNull != null)
                {
                    if (itemDataIn.skill_Crafting_Contains(wc.mRecipeResolvedCurrent.mRelatedSkill) == false)
                    {
                        module_AddTextQuick(cTextCol.red(cLanguage.CRAFT_SMARTBOX_ITEM_INCOMPATIBLEFORRECIPE));
                        module_AddSpacer_Small();
                    }
                    else
                    {
                        if (wc.mRecipeResolvedCurrent.mType == DBRecipe.BASETYPE_POINTSBASED)
                        {
                            if (itemDataIn.mCraftData_CanBeNull.mCraftTypeIndex == wc.mRecipeResolvedCurrent.mIngredients_PointsBased_ItemCraftType_Priority)
                            {
                                module_AddTextQuick(cTextCol.green(cLanguage.CRAFT_SMARTBOX_ITEM_EFFECTIVEFORRECIPE));
                                module_AddSpacer_Small();
                            }
                            else
                            {
                                module_AddTextQuick(cTextCol.orange(cLanguage.CRAFT_SMARTBOX_ITEM_INEFFECTIVEFORRECIPE));
                                module_AddSpacer_Small();
                            }
                        }
                    }
                }


                text = module_AddText();
                text.text = cLanguage.craft_GetItemCraftDataPotency(itemDataIn.mCraftData_CanBeNull);
            }
        }
        else if(itemDataIn.mBaseType == DBItem.BASETYPE_CRAFTBUFF)
        {
            // Craft buffs show their type, then a small spacer, then the buff description, which
            // is completed at the end.
            if (itemDataIn.mCraftData_CanBeNull != null)
            {
                module_AddSpacer();
                text = module_AddText();
                text.text = cLanguage.craft_GetItemCraftDataType(itemDataIn.mCraftData_CanBeNull);
                module_AddText_CompleteIt(text);

                // Do extra Craft Logic
                module_AddSpacer_Small();

                text = module_AddText();
                text.text = cLanguage.craft_GetItemCraftBuffDescription(itemDataIn.mCraftData_CanBeNull);
            }
        }
        else if (itemDataIn.mBaseType == DBItem.BASETYPE_POWERGEM)
        { }
        else
            return;

        // Many branches can finish without creating a text module, for example equipment with no
        // buffs and a subtype.
        if (text == null)
            return;

        module_AddText_CompleteIt(text);

    }

    /// <summary>
    /// Adds unique-buff lines under a gold header. An item that still needs identifying shows only
    /// the notice, and the free-slot line is skipped as well. Null entries in the buff array are
    /// skipped.
    /// </summary>
    public void module_AddUniqueBuffs(cItem itemIn)
    {
        if (mModule_Text == null)
            return;

        if (itemIn == null)
            return;

        /* Uniques first */
        if (itemIn.mUnique_Buffs != null)
        {
            module_Header(cLanguage.BUFF_UNIQUEBUFFS, cColor.mColor_Gold);
            if (itemIn.mNeedsToBeIdentified)
            {
                module_AddUnidentified();
                return;
            }

            for (int i = 0; i < itemIn.mUnique_Buffs.Length; i++)
            {
                if (itemIn.mUnique_Buffs[i] != null)
                {
                    module_AddSpacer_Small();
                    module_AddTextQuick(cLanguage.buff_GetDescription(itemIn.mUnique_Buffs[i]) + "\n");
                }
            }
        }

        // The free-slot line appears only for items with buff slots that still have at least one
        // free.
        if(itemIn.mUnique_Buffs_MaxSlots > 0)
        {
            int freeSlotsLeft = itemIn.calcFreeBuffSlotsLeft();
            if(freeSlotsLeft > 0)
            {
                module_AddSpacer();
                module_AddTextQuick(cLanguage.item_TotalFreeBuffSlotsLeft(freeSlotsLeft));
            }
        }

    }

    /// <summary>
    /// Shorthand for take a text module, set its string and measure it at once.
    /// </summary>
    public void module_AddTextQuick(string stringIn)
    {
        TextMeshProUGUI t = module_AddText();
        t.text = stringIn;

        module_AddText_CompleteIt(t);
    }

    /// <summary>
    /// Returns a pooled text module, enabled and emptied, without positioning it or moving the
    /// cursor. Placement happens only in module_AddText_CompleteIt, so blocks stack in the order
    /// they are completed, not the order they are taken. Callers must complete every block they
    /// take, or it stays visible with no space reserved for it.
    /// </summary>
    public TextMeshProUGUI module_AddText()
    {
        if (mModule_Text == null)
            return null;

        if (mModule_Text_CurrentCount >= mModule_Text_TotalCreated)
        {
            //Create a new one
            if (mModule_Text_TotalCreated >= mModule_Text.Length)
            {
                // The array grows by four once it is full, and the new clone copies template slot
                // 0.
                System.Array.Resize<TextMeshProUGUI>(ref mModule_Text, mModule_Text.Length + 4);
            }

            mModule_Text[mModule_Text_TotalCreated] = Instantiate<TextMeshProUGUI>(mModule_Text[0], mModule_Text[0].transform.parent);

            mModule_Text_TotalCreated++;
        }

        mModule_Text[mModule_Text_CurrentCount].enabled = true;
        mModule_Text[mModule_Text_CurrentCount].text = "";

        mModule_Text_CurrentCount++;

        return mModule_Text[mModule_Text_CurrentCount - 1];
    }
    /// <summary>
    /// Places a filled text block at the cursor and advances by its measured height.
    /// </summary>
    public void module_AddText_CompleteIt(TextMeshProUGUI text)
    {
        text.rectTransform.localPosition = new Vector2(text.rectTransform.localPosition.x, -mModularResize_CurrentY); // Just to make sure!

        // Forcing the mesh update rebuilds the text layout at once, so textBounds reflects the
        // string just set rather than the previous one.
        text.ForceMeshUpdate(true);
        // Text height comes from the rendered bounds, not the rect. For example, three lines
        // measuring 48 units at scale 1 with padding 20 add 68.
        mModularResize_CurrentY += (text.textBounds.size.y * text.rectTransform.localScale.y) + mModularResize_PaddingBetweenModules;
    }

    /// <summary>
    /// The notice is a single instance. It is placed at the cursor and measured like a text block.
    /// </summary>
    public void module_AddUnidentified()
    { 
        if (mModule_Unidentified == null)
            return;

        mModule_Unidentified.gameObject.SetActive(true);
        mModule_Unidentified.text = cLanguage.BUFF_NEEDSIDENTIFYING;

        mModule_Unidentified.rectTransform.localPosition = new Vector2(mModule_Unidentified.rectTransform.localPosition.x, -mModularResize_CurrentY); // Just to make sure!

        mModule_Unidentified.ForceMeshUpdate(true);
        mModularResize_CurrentY += (mModule_Unidentified.textBounds.size.y * mModule_Unidentified.rectTransform.localScale.y) + mModularResize_PaddingBetweenModules;
    }

    /// <summary>
    /// Does nothing unless the rect, the bar and the bar's image all exist. These are public
    /// inspector fields that fullyInit does not look up. The fill is clamped to 0 to 1, and a null
    /// colour gives white.
    /// </summary>
    public void module_AddProgressBar(float percentIn, cColor colIn = null)
    {
        if (mModule_ProgressBar_RectTransform == null || mModule_ProgressBar_ProgressBar == null || mModule_ProgressBar_ProgressBar.mImage == null)
            return;

        mModule_ProgressBar_RectTransform.gameObject.SetActive(true);
        mModule_ProgressBar_ProgressBar.set(Mathf.Clamp(percentIn, 0, 1), 1);

        mModule_ProgressBar_RectTransform.localPosition = new Vector2(mModule_ProgressBar_RectTransform.localPosition.x, -mModularResize_CurrentY); // Just to make sure!
        mModule_ProgressBar_ProgressBar.mImage.color = (colIn != null ? colIn.mColor : Color.white);

        mModularResize_CurrentY += (mModule_ProgressBar_RectTransform.sizeDelta.y * mModule_ProgressBar_RectTransform.localScale.y) + mModularResize_PaddingBetweenModules;
    }

    /// <summary>
    /// Moves the cursor by a raw local amount with no padding. Negative values pull later modules
    /// upward.
    /// </summary>
    public void module_AddEmptySpace(float amountIn)
    {
        mModularResize_CurrentY += amountIn;
    }

    /// <summary>
    /// Adds a full-size divider from its pool, advancing by its scaled height plus padding.
    /// </summary>
    public void module_AddSpacer()
    {
        if (mModule_Spacer_Image == null)
            return;

        if (mModule_Spacer_CurrentCount >= mModule_Spacer_TotalCreated)
        {
            //Create a new one
            if (mModule_Spacer_TotalCreated >= mModule_Spacer_Image.Length)
            {
                System.Array.Resize<Image>(ref mModule_Spacer_Image, mModule_Spacer_Image.Length + 4);
            }

            mModule_Spacer_Image[mModule_Spacer_TotalCreated] = Instantiate<Image>(mModule_Spacer_Image[0], mModule_Spacer_Image[0].transform.parent);

            mModule_Spacer_TotalCreated++;
        }

        mModule_Spacer_Image[mModule_Spacer_CurrentCount].enabled = true;
        mModule_Spacer_Image[mModule_Spacer_CurrentCount].rectTransform.localPosition = new Vector2(mModule_Spacer_Image[mModule_Spacer_CurrentCount].rectTransform.localPosition.x, -mModularResize_CurrentY); // Just to make sure!

        mModularResize_CurrentY += (mModule_Spacer_Image[mModule_Spacer_CurrentCount].rectTransform.sizeDelta.y * mModule_Spacer_Image[mModule_Spacer_CurrentCount].rectTransform.localScale.y) + mModularResize_PaddingBetweenModules;

        mModule_Spacer_CurrentCount++;
    }
    /// <summary>
    /// The small divider uses its own pool and adds no padding. It advances by only 70 percent of
    /// its scaled height, so for example a height of 10 adds 7.
    /// </summary>
    public void module_AddSpacer_Small()
    {
        if (mModule_Spacer_Image_Small == null)
            return;

        if (mModule_Spacer_CurrentCount_Small >= mModule_Spacer_TotalCreated_Small)
        {
            //Create a new one
            if (mModule_Spacer_TotalCreated_Small >= mModule_Spacer_Image_Small.Length)
            {
                System.Array.Resize<Image>(ref mModule_Spacer_Image_Small, mModule_Spacer_Image_Small.Length + 4);
            }

            mModule_Spacer_Image_Small[mModule_Spacer_TotalCreated_Small] = Instantiate<Image>(mModule_Spacer_Image_Small[0], mModule_Spacer_Image_Small[0].transform.parent);

            mModule_Spacer_TotalCreated_Small++;
        }

        mModule_Spacer_Image_Small[mModule_Spacer_CurrentCount_Small].enabled = true;
        mModule_Spacer_Image_Small[mModule_Spacer_CurrentCount_Small].rectTransform.localPosition = new Vector2(mModule_Spacer_Image_Small[mModule_Spacer_CurrentCount_Small].rectTransform.localPosition.x, -mModularResize_CurrentY); // Just to make sure!

        mModularResize_CurrentY += (mModule_Spacer_Image_Small[mModule_Spacer_CurrentCount_Small].rectTransform.sizeDelta.y * mModule_Spacer_Image_Small[mModule_Spacer_CurrentCount_Small].rectTransform.localScale.y) * 0.7f;

        mModule_Spacer_CurrentCount_Small++;
    }

    /// <summary>
    /// Adds a button icon with a label from the input-help pool. Clones copy text template 0 and
    /// then locate their icon at child 0. A null sprite hides the icon but keeps the label.
    /// </summary>
    public void module_AddInputHelp(Sprite buttonSprite, string description)
    {
        if (mModule_InputHelp == null)
            return;

        if (mModule_InputHelp_CurrentCount >= mModule_InputHelp_TotalCreated)
        {
            //Create a new one
            if (mModule_InputHelp_TotalCreated >= mModule_InputHelp.Length)
            {
                System.Array.Resize<Image>(ref mModule_InputHelp, mModule_InputHelp.Length + 4);
                System.Array.Resize<TextMeshProUGUI>(ref mModule_InputHelp_Text, mModule_InputHelp_Text.Length + 4);
            }

            mModule_InputHelp_Text[mModule_InputHelp_TotalCreated] = Instantiate<TextMeshProUGUI>(mModule_InputHelp_Text[0], mModule_InputHelp_Text[0].transform.parent);
            mModule_InputHelp[mModule_InputHelp_TotalCreated] = mModule_InputHelp_Text[mModule_InputHelp_TotalCreated].transform.GetChild(0).GetComponent<Image>();

            mModule_InputHelp_TotalCreated++;
        }

        mModule_InputHelp[mModule_InputHelp_CurrentCount].sprite = buttonSprite;
        mModule_InputHelp[mModule_InputHelp_CurrentCount].enabled = (mModule_InputHelp[mModule_InputHelp_CurrentCount].sprite != null);
        mModule_InputHelp_Text[mModule_InputHelp_CurrentCount].text = description;

        mModule_InputHelp[mModule_InputHelp_CurrentCount].enabled = (mModule_InputHelp[mModule_InputHelp_CurrentCount].sprite != null);
        mModule_InputHelp_Text[mModule_InputHelp_CurrentCount].enabled = true;
        
        mModule_InputHelp_Text[mModule_InputHelp_CurrentCount].rectTransform.localPosition = new Vector2(mModule_InputHelp_Text[mModule_InputHelp_CurrentCount].rectTransform.localPosition.x, -mModularResize_CurrentY); // Just to make sure!

        // The mesh is rebuilt so that the height measured from textBounds is for the new label.
        mModule_InputHelp_Text[mModule_InputHelp_CurrentCount].ForceMeshUpdate();
        mModularResize_CurrentY += ((mModule_InputHelp_Text[mModule_InputHelp_CurrentCount].textBounds.size.y) * mModule_InputHelp_Text[mModule_InputHelp_CurrentCount].rectTransform.localScale.y) + mModularResize_PaddingBetweenModules;

        mModule_InputHelp_CurrentCount++;
    }

    /// <summary>
    /// Shows the single tappable button with a label and the action run on press. A second call in
    /// the same build relabels it, moves it lower and adds its height again.
    /// </summary>
    public void module_AddInputHelp_MobileButton(string description, cAction actionIn)
    {
        if (mModule_InputMobileButton == null)
            return;

        mModule_InputMobileButton_GUIButton.setText(description);
        mModule_InputMobileButton_GUIButton.mAction_OnPressed = actionIn;
        mModule_InputMobileButton.gameObject.SetActive(true);

        mModule_InputMobileButton.rectTransform.localPosition = new Vector2(mModule_InputMobileButton.rectTransform.localPosition.x, -mModularResize_CurrentY); // Just to make sure!
        mModularResize_CurrentY += (mModule_InputMobileButton.rectTransform.sizeDelta.y * mModule_InputMobileButton.rectTransform.localScale.y) + mModularResize_PaddingBetweenModules;
    }

    /// <summary>
    /// Shows the large preview picture inside its border at the cursor, then advances by the
    /// border's scaled height plus padding.
    /// </summary>
    public void module_POIPrev(Sprite s)
    {
        if (mModule_BigImage_Border == null)
            return;

        mModule_BigImage_ActualAsChild.sprite = s;
        mModule_BigImage_Border.enabled = true;
        mModule_BigImage_ActualAsChild.enabled = true;
        mModule_BigImage_Border.rectTransform.localPosition = new Vector2(mModule_BigImage_Border.rectTransform.localPosition.x, -mModularResize_CurrentY); // Just to make sure!

        mModularResize_CurrentY += (mModule_BigImage_Border.rectTransform.sizeDelta.y * mModule_BigImage_Border.rectTransform.localScale.y) + mModularResize_PaddingBetweenModules;
    }
    #endregion

    // Private / Protected
    // Buttons
    protected cGUIButton mButtonUse;
    /// <summary>
    /// The touch use button's context icons. setUseButton switches them according to equip or use.
    /// </summary>
    private Image mButtonUse_ContextImage_Arrow;
    private Image mButtonUse_ContextImage_Consume;
    private Image mButtonUse_ContextImage_Equip;

    /// <summary>
    /// Root of the console prompt panel. It stays null when the prefab has no "joypadHelp" child,
    /// and setFromItem checks for that.
    /// </summary>
    private GameObject mGameObject_JoypadHelp;

    private Image mGameObject_JoypadHelp_Image_Use;
    /// <summary>
    /// Present only when the use prompt has a second child. It holds the word-free equip, consume
    /// and buy icons.
    /// </summary>
    private GameObject mGameObject_JoypadHelp_Use_Description_Languageless;
    private Image mGameObject_JoypadHelp_Use_Description_Languageless_Icon_Consume;
    private Image mGameObject_JoypadHelp_Use_Description_Languageless_Icon_Equip;
    private GameObject mGameObject_JoypadHelp_Use_Description_Languageless_Icon_Buy;
    private Text mGameObject_JoypadHelp_Text_Use;

    private Image mGameObject_JoypadHelp_Image_Move;
    private GameObject mGameObject_JoypadHelp_Move_Description_Languageless;
    private Text mGameObject_JoypadHelp_Text_Move;

    /// <summary>
    /// The title text set by module_Title. It is outside the stacked modules and does not affect
    /// the cursor.
    /// </summary>
    public TextMeshProUGUI mText_Name_;

    public float m_HeightOffset = 40;
    /// <summary>
    /// Set to 1 in fullyInit before the starting offset and padding are derived from it.
    /// </summary>
    protected float mModularResize_BackdropOriginalScaleY = 1;
    protected float mModularResize_BackdropOriginalScaleY_1OVER = 1;
    /// <summary>
    /// The cursor value every build starts from, in local units below the top.
    /// </summary>
    protected float mModularResize_BackdropOriginalRectTransform_SizeY_Scaled = 1;

    /// <summary>
    /// The gap added after most modules. Small spacers and raw empty space do not use it.
    /// </summary>
    public float mModularResize_PaddingBetweenModules = 20;

    /// <summary>
    /// The objects the box currently describes. resetLinked clears them all.
    /// </summary>
    public cAbilityData mCurrentlyLinked_Ability = null;
    public cItem mCurrentlyLinked_Item = null;
    public cItemData mCurrentlyLinked_ItemData = null;
    public cPOIData mCurrentlyLinked_POI = null;
    public cFishingAreaData mCurrentlyLinked_FishingArea = null;

    [NonSerialized]
    public Vector2 mTargetPosition;
    /// <summary>
    /// Layout marker. Its negated local y becomes the starting cursor, and the marker is destroyed
    /// in fullyInit.
    /// </summary>
    public Transform m_StartingHeight;
    protected RectTransform mModule_ItemMain_RectTransform;
    protected cGUIButton_InvSlot mModule_ItemMain_ButtonInvSlot;

    protected RectTransform mModule_EntitySprite_RectTransform;
    protected Image mModule_EntitySprite_Image;

    /// <summary>
    /// Public, so these are set in the inspector; the progress bar is skipped unless both are
    /// assigned.
    /// </summary>
    public RectTransform mModule_ProgressBar_RectTransform;
    public cGUIProgressBar mModule_ProgressBar_ProgressBar;

    /// <summary>
    /// Pool layout shared by the repeatable modules. Slots 0 up to TotalCreated hold live
    /// instances, with slot 0 as the template. CurrentCount is how many are shown in the current
    /// build. CurrentCount never exceeds TotalCreated, which never exceeds the array length.
    /// </summary>
    protected Image[] mModule_Header_Image;
    protected TextMeshProUGUI[] mModule_Header_Text;
    protected int mModule_Header_TotalCreated;
    protected int mModule_Header_CurrentCount;

    protected TextMeshProUGUI[] mModule_Text;
    protected int mModule_Text_TotalCreated;
    protected int mModule_Text_CurrentCount;

    protected Image mModule_BigImage_Border;
    protected Image mModule_BigImage_ActualAsChild;

    protected Image[] mModule_Spacer_Image;
    protected int mModule_Spacer_TotalCreated;
    protected int mModule_Spacer_CurrentCount;

    protected Image[] mModule_Spacer_Image_Small;
    protected int mModule_Spacer_TotalCreated_Small;
    protected int mModule_Spacer_CurrentCount_Small;

    protected Image[] mModule_InputHelp;
    protected TextMeshProUGUI[] mModule_InputHelp_Text;
    protected int mModule_InputHelp_TotalCreated;
    protected int mModule_InputHelp_CurrentCount;

    protected Image mModule_InputMobileButton;
    protected cGUIButton mModule_InputMobileButton_GUIButton;

    protected RectTransform[] mModule_ItemSub_RectTransform;
    protected TextMeshProUGUI[] mModule_ItemSub_Text;
    protected Image[] mModule_ItemSub_Image;
    protected int mModule_ItemSub_TotalCreated;
    protected int mModule_ItemSub_CurrentCount;

    protected TextMeshProUGUI mModule_Unidentified;

    /// <summary>
    /// The vertical layout cursor in local units, growing downward. Each module sits at its
    /// negative value. getH reads it after a build.
    /// </summary>
    [NonSerialized]
    public float mModularResize_CurrentY = 0;
    /// <summary>
    /// When true, the next item or ability build runs even for the same target. resetLinked turns
    /// it back off.
    /// </summary>
    [NonSerialized]
    public bool mPreviouslySynced_IGNORE_SOMETHINGHASCHANGED = false;
    /// <summary>
    /// What the last item or ability build showed, compared by reference to skip identical
    /// rebuilds.
    /// </summary>
    cItem mPreviouslySynced_Item = null;
    cItemData mPreviouslySynced_ItemData = null;
    cAbilityData mPreviouslySynced_AbilityData = null;

    /// <summary>
    /// The equipped item to compare against, set by setFromItem. It is null when the shown item is
    /// that same equipped item.
    /// </summary>
    public cItem mResolvedComparisonItem = null;

    /// <summary>
    /// Passed to the GUI manager at registration in Awake.
    /// </summary>
    protected bool mIsMainSmartBox;
}
