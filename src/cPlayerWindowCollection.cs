/*
 * Holds one player's set of UI windows, opens them as pairs of a feature window plus the player
 * inventory, and scales the whole set for split screen. The first instance becomes the static
 * player-1 container in Awake. staticContainer_GetForPlayer spawns and wires the player-2
 * container on demand. Before opening a pair, the request methods close the rest of the
 * player-menu group while a flag is set, so closeNotify ignores those closes; a user close that is
 * not suppressed brings the player menu back. Each frame, Update eases the container between full
 * and small scale and, when asked, recounts which windows are open, which decides full or small
 * scale for every active player.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class cPlayerWindowCollection : MonoBehaviour
{
    public cWindow_Ability mWindow_Ability;
    public cWindow_Attributes mWindow_Attributes;
    public cWindow_CreatureManage mWindow_CreatureManage;
    public cWindow_CreatureParty mWindow_CreatureParty;
    public cWindow_Crafting mWindow_Crafting;
    public cWindow_Drop mWindow_Drop;
    public cWindow_Enchanting mWindow_Enchanting;
    public cWindow_Equipment mWindow_Equipment;
    public cWindow_Hotbar mWindow_Hotbar;
    public cWindow_InteractionDescription mWindow_Interaction;
    public cWindow_Inventory_Other mWindow_Inventory_Other;
    public cWindow_Inventory_Player mWindow_Inventory_Player;
    public cWindow_Journal mWindow_Journal;
    public cWindow_PlayerMenu mWindow_PlayerMenu;
    public cWindow_PlayerStats mWindow_PlayerStats;
    public cWindow_Shop mWindow_Shop;
    public cWindow_FullStats mWindow_FullStats;
    public cWindow_ShopConfirm mWindow_ShopConfirm;
    public cWindow_Skills mWindow_Skills;
    public cWindow_SmartBoxModular_Main mWindow_SmartBoxMain;
    public cWindow_Fishing_WaitingForBite mWindow_Fishing_WaitingForBite;
    public cWindow_Fishing_Casting mWindow_Fishing_Casting;
    public cWindow_Fishing_Catching mWindow_Fishing_Catching;
    public cWindow_QuestLog mWindow_QuestLog;
    /// <summary>
    /// Every window field, captured by value when fullyInit_ first runs. Used to close everything
    /// and to hand each window its player.
    /// </summary>
    private cWindow[] mWindowArray_All;
    /// <summary>
    /// The 19 windows treated as the player menu group. It leaves out drop, hotbar, interaction,
    /// player stats and smart box. Only these windows are closed by the request methods,
    /// repositioned by scaling and counted in the open-window recount.
    /// </summary>
    private cWindow[] mWindowArray_PlayerMenuType;
    /// <summary>
    /// Filled in fullyInit_ with 18 windows. These are all but hotbar, interaction, player
    /// inventory, player stats, full stats and smart box.
    /// </summary>
    public cWindow[] mWindowArray_PossibleGUINavToLeft;
    /// <summary>
    /// Filled in fullyInit_ with drop, player inventory and full stats. Drop is also in the
    /// left-side list.
    /// </summary>
    public cWindow[] mWindowArray_PossibleGUINavToRight;

    /// <summary>
    /// Set only by staticContainer_GetForPlayer. splitScreenScaling_Update, the sync methods and
    /// the movement check dereference it, so these need that call to have run first.
    /// </summary>
    private cPlayer mLinkedPlayer;
    /// <summary>
    /// The 16:9 aspect ratio that the scaling maths divides the screen's real ratio by.
    /// </summary>
    public const float SPLITSCREENSCALING_ASPECTRATIO_DESIGNEDFOR = (16.0f / 9.0f);
    /// <summary>
    /// At full small state the container is scaled to 66% of normal, before the widescreen factor
    /// is applied.
    /// </summary>
    public const float SPLITSCREENSCALING_TARGETSIZEWHENSMALL = 0.66f;
    public const float SPLITSCREENSCALING_TARGETSIZEHOTBAR = 0.66f;
    /// <summary>
    /// Base scales for the smart box and its comparison window in small mode, before the widescreen
    /// factor.
    /// </summary>
    public const float SPLITSCREENSCALING_TARGETSIZESMARTBOX = 0.795f;
    public const float SPLITSCREENSCALING_TARGETSIZESMARTBOX_COMP = 0.695f;
    /// <summary>
    /// Records the last request: true after splitScreenScaling_RequestFullscreen, false after
    /// splitScreenScaling_RequestSmall.
    /// </summary>
    public bool mMSplitScreenScaling_IsFullscreen = true;
    /// <summary>
    /// Recomputed in splitScreenScaling_Update as 1 for the main player and -1 for any other.
    /// </summary>
    public float mMSplitScreenScaling_OffsetMultForPlayer = 1.0f;
    /// <summary>
    /// Its mCurrent runs from 0 (fullscreen) to 1 (small), moving toward the target set by the two
    /// request methods. Each call to splitScreenScaling_Update advances it.
    /// </summary>
    public cPercChanger mSplitScreenScaling_ScalePercChanger = new cPercChanger(0.0f, 5.0f, 0.0f);
    /// <summary>
    /// Derived in splitScreenScaling_Update. Example: at 16:9 with a fully small state (current 1,
    /// scale 0.66), it is (1/0.66)*0.5, about 0.758; fully fullscreen at 16:9 gives 1.
    /// </summary>
    public float mMSplitScreenScaling_CalculatedScreenWToUseMult = 1.0f;

    /// <summary>
    /// While true, closeNotify returns at once. Closes made on purpose inside this class set it, so
    /// they don't start the reopen-player-menu logic.
    /// </summary>
    private bool mControl_TemporarilyIgnoreAllCloseNotifications;

    private static cPlayerWindowCollection mInstance_Player1;
    private static cPlayerWindowCollection mInstance_Player2;

    /// <summary>
    /// Open-window state. Update rebuilds it when mAreAnyPlayerWindowsOpen_NeedToRecalcNextFrame is
    /// set, and setWindowsAreOpenFromWindowJustSetActive sets it when going from nothing open.
    /// </summary>
    public bool mAreAnyPlayerWindowsOpen;
    public bool mAreAnyPlayerWindowsOpen_OnlyPassiveOnesAreOpen;
    public bool mAreAnyPlayerWindowsOpen_NeedToRecalcNextFrame;

    /// <summary>
    /// Ensures the window arrays are built only once per container.
    /// </summary>
    private bool mHasFullyInit;

    /// <summary>
    /// Only the first container to wake claims the player-1 slot and initialises at once. A later
    /// one, such as the spawned player-2 container, waits for staticContainer_GetForPlayer to wire
    /// its own windows and then call fullyInit_.
    /// </summary>
    private void Awake()
    {
        if (cPlayerWindowCollection.mInstance_Player1 == null)
        {
            cPlayerWindowCollection.mInstance_Player1 = this;

            fullyInit_();
        }
    }

    public void fullyInit_()
    {
        // The arrays copy the window fields at this moment. A field reassigned after the first
        // call is not picked up, because later calls skip this block.
        if (mHasFullyInit == false)
        {
            // Starts the container at its parent's origin and unscaled. The split-screen update
            // later takes over localScale.
            transform.localPosition = Vector2.zero;
            transform.localScale = Vector3.one;

            mWindowArray_All = new cWindow[]
            {
                this.mWindow_Ability,
                this.mWindow_Attributes,
                this.mWindow_CreatureManage,
                this.mWindow_CreatureParty,
                this.mWindow_Crafting,
                this.mWindow_Drop,
                this.mWindow_Enchanting,
                this.mWindow_Equipment,
                this.mWindow_Hotbar,
                this.mWindow_Interaction,
                this.mWindow_Inventory_Other,
                this.mWindow_Inventory_Player,
                this.mWindow_Journal,
                this.mWindow_PlayerMenu,
                this.mWindow_PlayerStats,
                this.mWindow_FullStats,
                this.mWindow_Shop,
                this.mWindow_ShopConfirm,
                this.mWindow_Skills,
                this.mWindow_SmartBoxMain,
                this.mWindow_Fishing_WaitingForBite,
                this.mWindow_Fishing_Casting,
                this.mWindow_Fishing_Catching,
                this.mWindow_QuestLog,
            };

            mWindowArray_PlayerMenuType = new cWindow[]
            {
                this.mWindow_Ability,
                this.mWindow_Attributes,
                this.mWindow_CreatureManage,
                this.mWindow_CreatureParty,
                this.mWindow_Crafting,
                this.mWindow_Enchanting,
                this.mWindow_Equipment,
                this.mWindow_Inventory_Other,
                this.mWindow_Inventory_Player,
                this.mWindow_Journal,
                this.mWindow_PlayerMenu,
                this.mWindow_FullStats,
                this.mWindow_Shop,
                this.mWindow_ShopConfirm,
                this.mWindow_Skills,
                this.mWindow_Fishing_WaitingForBite,
                this.mWindow_Fishing_Casting,
                this.mWindow_Fishing_Catching,
                this.mWindow_QuestLog,
            };

            mWindowArray_PossibleGUINavToLeft = new cWindow[]
            {
                this.mWindow_Ability,
                this.mWindow_Attributes,
                this.mWindow_CreatureManage,
                this.mWindow_CreatureParty,
                this.mWindow_Crafting,
                this.mWindow_Drop,
                this.mWindow_Enchanting,
                this.mWindow_Equipment,
                this.mWindow_Inventory_Other,
                this.mWindow_Journal,
                this.mWindow_PlayerMenu,
                this.mWindow_Shop,
                this.mWindow_ShopConfirm,
                this.mWindow_Skills,
                this.mWindow_Fishing_WaitingForBite,
                this.mWindow_Fishing_Casting,
                this.mWindow_Fishing_Catching,
                this.mWindow_QuestLog,
            };

            mWindowArray_PossibleGUINavToRight = new cWindow[]
            {
                this.mWindow_Drop,
                this.mWindow_Inventory_Player,
                this.mWindow_FullStats,
            };
        }
 
        // Runs on every call, even when already initialised. It points each menu-group window, and
        // the drop window below, at this container for scaling.
        for (int i = 0; i < mWindowArray_PlayerMenuType.Length; i++)
        {
            if (mWindowArray_PlayerMenuType[i] != null)
            {
                mWindowArray_PlayerMenuType[i].mUsePlayerWindowCollectionScaling = this;
            }
        }

        if (mWindow_Drop != null)
        {
            mWindow_Drop.mUsePlayerWindowCollectionScaling = this;
        }

        mAreAnyPlayerWindowsOpen = false;
        mAreAnyPlayerWindowsOpen_OnlyPassiveOnesAreOpen = false;

        mHasFullyInit = true;
    }

    /// <summary>
    /// Empties the static slot this container held, so player 2 can be spawned again later, or a
    /// new container can claim player 1 in Awake.
    /// </summary>
    private void OnDestroy()
    {
        if (cPlayerWindowCollection.mInstance_Player1 == this)
        {
            cPlayerWindowCollection.mInstance_Player1 = null;
        }
        else if (cPlayerWindowCollection.mInstance_Player2 == this)
        {
            cPlayerWindowCollection.mInstance_Player2 = null;
        }
    }

    /// <summary>
    /// Closes only the player-menu group, leaving hotbar, stats, interaction, drop and smart box as
    /// they are. Unlike closeAll_PlayerMenuType_Windows, it does not set the suppression flag
    /// around the loop.
    /// </summary>
    public void closeAllFromMapChange()
    {
        for (int i = 0; i < mWindowArray_PlayerMenuType.Length; i++)
        {
            if (mWindowArray_PlayerMenuType[i] != null)
            {
                mWindowArray_PlayerMenuType[i].setActive(false, true);
            }
        }
    }

    /// <summary>
    /// Closes every window in mWindowArray_All, HUD-style ones included, but leaves the container's
    /// GameObject active.
    /// </summary>
    public void closeAll___EVERYTHING()
    {
        for (int i = 0; i < mWindowArray_All.Length; i++)
        {
            if (mWindowArray_All[i] != null)
            {
                mWindowArray_All[i].setActive(false, true);
            }
        }
    }

    /// <summary>
    /// Activating shows only the container; its windows stay closed until requested. Deactivating
    /// first closes every window, then hides the GameObject.
    /// </summary>
    public void setActive_(bool valIn)
    {
        if (valIn == true)
        {
            this.gameObject.SetActive(true);
        }
        else
        {
            for (int i = 0; i < this.mWindowArray_All.Length; i++)
            {
                if (this.mWindowArray_All[i] != null)
                {
                    this.mWindowArray_All[i].setActive(false, true);
                }
            }
            this.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Acts only on the change from nothing open to something open, and takes the passive flag from
    /// the window that just opened. Later opens leave both flags alone until Update re-derives them
    /// from every open window.
    /// </summary>
    public void setWindowsAreOpenFromWindowJustSetActive(cWindow w)
    {
        if (this.mAreAnyPlayerWindowsOpen == false)
        {
            this.mAreAnyPlayerWindowsOpen = true;

            if (w.mWindowType == cWindow.WINDOWTYPE_PASSIVE)
            {
                this.mAreAnyPlayerWindowsOpen_OnlyPassiveOnesAreOpen = true;
            }
            else
            {
                this.mAreAnyPlayerWindowsOpen_OnlyPassiveOnesAreOpen = false;
            }
        }
    }


    /// <summary>
    /// Reads the flags through mLinkedPlayer.mPlayerWindow rather than this. It returns true when
    /// nothing is open or only passive windows are open, so a linked player is required.
    /// </summary>
    public bool getCanDoMovementAndCombatFromOpenWindows()
    {
        if
        (
            mLinkedPlayer.mPlayerWindow.mAreAnyPlayerWindowsOpen == false ||
            mLinkedPlayer.mPlayerWindow.mAreAnyPlayerWindowsOpen_OnlyPassiveOnesAreOpen
        )
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Returns the character behind an active shop window, checking the shop before the shop
    /// confirm window. It returns null when neither is active.
    /// </summary>
    public cCharacterData getShopSourceCharacter()
    {
        if (this.mWindow_Shop != null && this.mWindow_Shop.mIsActive == true)
        {
            return this.mWindow_Shop.mSourcedFromCharacter;
        }

        if (this.mWindow_ShopConfirm != null && this.mWindow_ShopConfirm.mIsActive == true)
        {
            return this.mWindow_ShopConfirm.mSourceShopCharacter;
        }

        return null;
    }

    /// <summary>
    /// Opens the confirm window on top of what is already open, without closing anything.
    /// </summary>
    public void requestWindow_ShopConfirm()
    {
        mWindow_ShopConfirm.setActive(true, true);
    }

    public void requestWindow_Rewards()
    {
        // Uses the single global rewards window. Nothing happens when no instance exists.
        if (cWindow_Rewards.mSpecificClassInstance != null)
        {
            cWindow_Rewards.mSpecificClassInstance.setActive_OnlyIfHasRewards(mLinkedPlayer, true);
        }
    }
    
    /// <summary>
    /// The same pattern is used by most requests below: close the menu group except the pair to
    /// open, then open both. Keeping the pair in the exception list means a window already open is
    /// not closed and reopened.
    /// </summary>
    public void requestWindow_Enchantment()
    {
        this.closeAll_PlayerMenuType_Windows(new cWindow[]
        {
            this.mWindow_Enchanting,
            this.mWindow_Inventory_Player,
        });

        this.mWindow_Enchanting.setActive(true, true);
        this.mWindow_Inventory_Player.setActive(true, true);
    }

    public void requestWindow_Shop()
    {
        this.closeAll_PlayerMenuType_Windows(new cWindow[]
        {
            this.mWindow_Shop,
            this.mWindow_Inventory_Player,
        });

        this.mWindow_Shop.setActive(true, true);
        this.mWindow_Inventory_Player.setActive(true, true);
    }

    public void requestWindow_Attributes()
    {
        this.closeAll_PlayerMenuType_Windows(new cWindow[]
        {
            this.mWindow_Attributes,
            this.mWindow_Inventory_Player,
        });

        this.mWindow_Attributes.setActive(true, true);
        this.mWindow_Inventory_Player.setActive(true, true);
    }

    public void requestWindow_Equipment()
    {
        this.closeAll_PlayerMenuType_Windows(new cWindow[]
        {
            this.mWindow_Equipment,
            this.mWindow_Inventory_Player,
        });

        this.mWindow_Equipment.setActive(true, true);
        this.mWindow_Inventory_Player.setActive(true, true);
    }

    /// <summary>
    /// includeWindowIn may be null. The null entry in the exception list matches no window, so only
    /// the inventory is kept and opened.
    /// </summary>
    public void requestWindow_Inventory(cWindow includeWindowIn = null)
    {
        this.closeAll_PlayerMenuType_Windows(new cWindow[]
        {
            includeWindowIn,
            this.mWindow_Inventory_Player,
        });

        if (includeWindowIn != null)
        {
            includeWindowIn.setActive(true, true);
        }

        this.mWindow_Inventory_Player.setActive(true, true);
    }
    
    public void requestWindow_PlayerMenu()
    {
    }
    
    public void requestWindow_Skills()
    {
        this.closeAll_PlayerMenuType_Windows(new cWindow[]
        {
            this.mWindow_Skills,
            this.mWindow_Inventory_Player,
        });

        this.mWindow_Skills.setActive(true, true);
        this.mWindow_Inventory_Player.setActive(true, true);
    }

    public void requestWindow_Abilities()
    {
        this.closeAll_PlayerMenuType_Windows(new cWindow[]
        {
            this.mWindow_Ability,
            this.mWindow_Inventory_Player,
        });

        this.mWindow_Ability.setActive(true, true);
        this.mWindow_Inventory_Player.setActive(true, true);
    }

    public void requestWindow_CreatureParty()
    {
        this.closeAll_PlayerMenuType_Windows(new cWindow[]
        {
            this.mWindow_CreatureParty,
            this.mWindow_Inventory_Player,
        });

        this.mWindow_CreatureParty.setActive(true, true);
        this.mWindow_Inventory_Player.setActive(true, true);
    }

    public void requestWindow_CreatureManage()
    {
        this.closeAll_PlayerMenuType_Windows(new cWindow[]
        {
            this.mWindow_CreatureManage,
            this.mWindow_Inventory_Player,
        });

        this.mWindow_CreatureManage.setActive(true, true);
        this.mWindow_Inventory_Player.setActive(true, true);
    }
    /// <summary>
    /// Keeps the player inventory if it is already open, but unlike the other requests does not
    /// open it.
    /// </summary>
    public void requestWindow_QuestLog()
    {
        this.closeAll_PlayerMenuType_Windows(new cWindow[]
        {
            this.mWindow_QuestLog,
            this.mWindow_Inventory_Player,
        });

        this.mWindow_QuestLog.setActive(true, true);
    }

    public void requestWindow_Journal_Hunting()
    {
        this.closeAll_PlayerMenuType_Windows(new cWindow[]
        {
            this.mWindow_Journal,
            this.mWindow_Inventory_Player,
        });

        // The journal requests differ only in the context value passed: 1 here, then 5, 4 and 3
        // below, and 2 for recipe choice.
        this.mWindow_Journal.setContextAndSetActive(1, null);
        this.mWindow_Inventory_Player.setActive(true, true);
    }

    public void requestWindow_Achievements()
    {
        this.closeAll_PlayerMenuType_Windows(new cWindow[]
        {
            this.mWindow_Journal,
            this.mWindow_Inventory_Player,
        });

        this.mWindow_Journal.setContextAndSetActive(5, null);
        this.mWindow_Inventory_Player.setActive(true, true);
    }

    public void requestWindow_Journal_ItemCollecting()
    {
        this.closeAll_PlayerMenuType_Windows(new cWindow[]
        {
            this.mWindow_Journal,
            this.mWindow_Inventory_Player,
        });

        this.mWindow_Journal.setContextAndSetActive(4, null);
        this.mWindow_Inventory_Player.setActive(true, true);
    }

    public void requestWindow_Journal_Fishing()
    {
        this.closeAll_PlayerMenuType_Windows(new cWindow[]
        {
            this.mWindow_Journal,
            this.mWindow_Inventory_Player,
        });

        this.mWindow_Journal.setContextAndSetActive(3, null);
        this.mWindow_Inventory_Player.setActive(true, true);
    }
    
    /// <summary>
    /// craftWindowIn is dereferenced, so it must not be null.
    /// </summary>
    public void requestWindow_CraftWindow(cWindow craftWindowIn)
    {
        this.closeAll_PlayerMenuType_Windows(new cWindow[]
        {
            craftWindowIn,
            this.mWindow_Inventory_Player,
        });

        craftWindowIn.setActive(true, true);
        this.mWindow_Inventory_Player.setActive(true, true);
    }

    /// <summary>
    /// Switches from crafting to the journal's recipe list. The crafting window is closed under
    /// suppression, so closeNotify doesn't reopen the player menu. Its mRelatedSkillData is then
    /// passed to the journal as context 2.
    /// </summary>
    public void request_Recipe_Choose()
    {
        this.mControl_TemporarilyIgnoreAllCloseNotifications = true;
        this.mWindow_Crafting.setActive(false, true);
        this.mControl_TemporarilyIgnoreAllCloseNotifications = false;

        this.mWindow_Journal.setContextAndSetActive(2, this.mWindow_Crafting.mRelatedSkillData);
    }

    /// <summary>
    /// Reverses request_Recipe_Choose: closes the journal under suppression and resumes the
    /// crafting window.
    /// </summary>
    public void request_Recipe_CancelChoose()
    {
        this.mControl_TemporarilyIgnoreAllCloseNotifications = true;
        this.mWindow_Journal.setActive(false, true);
        this.mControl_TemporarilyIgnoreAllCloseNotifications = false;

        this.mWindow_Crafting.setActive_AsResumeCrafting();
    }

    /// <summary>
    /// A locked recipe shows an error to this player and changes nothing. Otherwise the journal
    /// closes and the recipe is set on the crafting window. Items are then auto-picked from the
    /// controlled entity's inventory, and crafting resumes with both in place.
    /// </summary>
    public void request_Recipe_SetChosen(cRecipeData recipeIn)
    {
        if (recipeIn.isLocked() == true)
        {
            cWindow_Message.mSpecificClassInstance.reqNew_OK_Error(this.mLinkedPlayer, cLanguage.CRAFT_CANNOTSELECTRECIPE_DONTKNOWITYET, null);
            return;
        }

        this.mControl_TemporarilyIgnoreAllCloseNotifications = true;
        this.mWindow_Journal.setActive(false, true);
        this.mControl_TemporarilyIgnoreAllCloseNotifications = false;

        this.mWindow_Crafting.setRecipe_DoesntAutoSync(recipeIn, true);

        cRecipeHelper.autoPickItems_FromRecipe(this.mLinkedPlayer.mCurrentlyControllingEntity.mInventory, this.mWindow_Crafting, recipeIn);

        this.mWindow_Crafting.setActive_AsResumeCrafting();
    }

    /// <summary>
    /// Adds the equipment window next to an open player inventory. This only happens when equipment
    /// is closed, the player menu exists, and none of shop, other inventory, crafting or enchanting
    /// is open. All other menu windows, the player menu included, are closed first.
    /// </summary>
    public void request_ShowEquipWindow_IfPossible(bool putGUINavHere = false)
    {
        if (this.mWindow_Inventory_Player != null)
        {
            if
            (
                this.mWindow_Inventory_Player.mIsActive == true &&
                this.mWindow_Equipment != null &&
                this.mWindow_Equipment.mIsActive == false &&
                this.mWindow_PlayerMenu != null
            )
            {
                bool okToExpandEquipment_1 = true;

                if (mWindow_Shop != null && mWindow_Shop.mIsActive == true)
                {
                    okToExpandEquipment_1 = false;
                }

                if (mWindow_Inventory_Other != null && mWindow_Inventory_Other.mIsActive == true)
                {
                    okToExpandEquipment_1 = false;
                }

                if (mWindow_Crafting != null && mWindow_Crafting.mIsActive == true)
                {
                    okToExpandEquipment_1 = false;
                }

                if (mWindow_Enchanting != null && mWindow_Enchanting.mIsActive == true)
                {
                    okToExpandEquipment_1 = false;
                }

                if (okToExpandEquipment_1 == true)
                {
                    this.closeAll_PlayerMenuType_Windows(new cWindow[]
                        {
                            this.mWindow_Inventory_Player,
                        });

                    this.mWindow_Equipment.setActive(true, putGUINavHere);

                    // With the GUI focus not moved to equipment, the joypad wrapper is asked to
                    // find a new button on the same window in case the focused one was closed.
                    if (putGUINavHere == false)
                    {
                        mLinkedPlayer.mInputManager_Mem.mJoypadWrapper.guiNav_LookForNewOnSameWindow_IfCurrentButtonIsNoLongerActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// A null exception list closes the whole group. Each window is checked against every exception
    /// by reference. The flag is set to false at the end rather than restored, so any suppression a
    /// caller had set is cleared after this call.
    /// </summary>
    public void closeAll_PlayerMenuType_Windows(cWindow[] exceptThese = null)
    {
        this.mControl_TemporarilyIgnoreAllCloseNotifications = true;

        for (int i = 0; i < mWindowArray_PlayerMenuType.Length; i++)
        {
            if (this.mWindowArray_PlayerMenuType[i] != null)
            {
                if (exceptThese != null)
                {
                    bool setInactive = true;
                    for (int k = 0; k < exceptThese.Length; k++)
                    {
                        if (this.mWindowArray_PlayerMenuType[i] == exceptThese[k])
                        {
                            setInactive = false;
                            break;
                        }
                    }

                    if (setInactive == true)
                    {
                        this.mWindowArray_PlayerMenuType[i].setActive(false, true);
                    }
                }
                else
                {
                    this.mWindowArray_PlayerMenuType[i].setActive(false, true);
                }
            }
        }

        this.mControl_TemporarilyIgnoreAllCloseNotifications = false;
    }

    /// <summary>
    /// Besides the menu group, closes the global options and full-map windows if they are open.
    /// Both singletons are dereferenced without a null check, so they must exist.
    /// </summary>
    public void closeAll_FromPlayerHit()
    {
        this.mControl_TemporarilyIgnoreAllCloseNotifications = true;

        for (int i = 0; i < mWindowArray_PlayerMenuType.Length; i++)
        {
            if (this.mWindowArray_PlayerMenuType[i] != null)
            {
                this.mWindowArray_PlayerMenuType[i].setActive(false, true);
            }
        }

        if (cWindow_Options.mSpecificClassInstance.mIsActive == true)
        {
            cWindow_Options.mSpecificClassInstance.setActive(false, true);
        }

        if (cWindow_Fullmap.mSpecificClassInstance.mIsActive == true)
        {
            cWindow_Fullmap.mSpecificClassInstance.setActive(false, true);
        }

        this.mControl_TemporarilyIgnoreAllCloseNotifications = false;
    }
    
    /// <summary>
    /// Same steps as closeAll_FromPlayerHit: the menu group, then options and full map, all under
    /// suppression.
    /// </summary>
    public void closeAll_FromCardGameEnter()
    {
        this.mControl_TemporarilyIgnoreAllCloseNotifications = true;

        for (int i = 0; i < mWindowArray_PlayerMenuType.Length; i++)
        {
            if (this.mWindowArray_PlayerMenuType[i] != null)
            {
                this.mWindowArray_PlayerMenuType[i].setActive(false, true);
            }
        }

        if (cWindow_Options.mSpecificClassInstance.mIsActive == true)
        {
            cWindow_Options.mSpecificClassInstance.setActive(false, true);
        }

        if (cWindow_Fullmap.mSpecificClassInstance.mIsActive == true)
        {
            cWindow_Fullmap.mSpecificClassInstance.setActive(false, true);
        }

        this.mControl_TemporarilyIgnoreAllCloseNotifications = false;
    }
    
    /// <summary>
    /// Ignored for null or while suppressed. Closing the player menu also closes the inventory.
    /// Closing any other window returns to the player menu. Example: a Skills close not suppressed
    /// closes the inventory and other menu windows, then opens the player menu.
    /// </summary>
    public void closeNotify(cWindow wIn)
    {
        if (wIn == null || this.mControl_TemporarilyIgnoreAllCloseNotifications == true)
        {
            return;
        }

        if (wIn == mWindow_PlayerMenu)
        {
            // Suppression here stops the inventory's close from re-entering the branch below and
            // reopening the player menu.
            this.mControl_TemporarilyIgnoreAllCloseNotifications = true;

            if (mWindow_Inventory_Player != null)
            {
                mWindow_Inventory_Player.setActive(false, true);
            }

            this.mControl_TemporarilyIgnoreAllCloseNotifications = false;

            return;
        }

        this.closeAll_PlayerMenuType_Windows(new cWindow[]
        {
            this.mWindow_PlayerMenu,
        });

        if (mWindow_PlayerMenu != null)
        {
            mWindow_PlayerMenu.setActive(true, true);
        }
    }

    public void setup_AsKeybMouse()
    {
        if (this.mWindow_Hotbar != null)
        {
            this.mWindow_Hotbar.joypad_NotifyHasStartedUsing(false);
        }
    }

    /// <summary>
    /// On Nintendo Switch touch setup leaves the hotbar alone; elsewhere it is told, as for
    /// keyboard and mouse, that joypad use has stopped.
    /// </summary>
    public void setup_AsTouch()
    {
        if (cUtil.isNintendoSwitch() == true) { return; }

        if (this.mWindow_Hotbar != null)
        {
            this.mWindow_Hotbar.joypad_NotifyHasStartedUsing(false);
        }
    }

    public void setup_AsJoypad()
    {
        if (this.mWindow_Hotbar != null)
        {
            this.mWindow_Hotbar.joypad_NotifyHasStartedUsing(true);
        }
    }

    /// <summary>
    /// Sets the scale target to 0; with immediately, the container snaps there in the same call.
    /// The smart box and its comparison window go straight to scale 1 either way, and the smart
    /// boxes are forced to resync.
    /// </summary>
    public void splitScreenScaling_RequestFullscreen(bool immediately)
    {
        this.mMSplitScreenScaling_IsFullscreen = true;
        mSplitScreenScaling_ScalePercChanger.setTarget(0.0f);

        if (immediately == true)
        {
            // Jumping the changer to its target makes the next update see no change, so the
            // update is forced to set the scales anyway.
            this.mSplitScreenScaling_ScalePercChanger.setCurrent(mSplitScreenScaling_ScalePercChanger.mTarget);
            this.splitScreenScaling_Update(true);
        }

        if (this.mWindow_SmartBoxMain != null)
        {
            this.mWindow_SmartBoxMain.setScale(1.0f);

            if (this.mWindow_SmartBoxMain.mLinkedComparisonWindow != null)
            {
                this.mWindow_SmartBoxMain.mLinkedComparisonWindow.setScale(1.0f);
            }

            this.mWindow_SmartBoxMain.setSomethingChanged_ForceSyncSmartBoxes_();
        }
    }

    /// <summary>
    /// Sets the scale target to 1 and sizes the smart boxes for the current aspect ratio.
    /// </summary>
    public void splitScreenScaling_RequestSmall(bool immediately)
    {
        this.mMSplitScreenScaling_IsFullscreen = false;
        mSplitScreenScaling_ScalePercChanger.setTarget(1.0f);

        if (immediately == true)
        {
            this.mSplitScreenScaling_ScalePercChanger.setCurrent(mSplitScreenScaling_ScalePercChanger.mTarget);
            this.splitScreenScaling_Update(true);
        }

        if (this.mWindow_SmartBoxMain != null)
        {
            // Equal to GUI_SUBSCALE / GUI_SUBSCALE_ORIGINAL; it is 1 when the two match.
            float originalToDesignedMult_1 = (1.0f / (cGameSettings.GUI_SUBSCALE_ORIGINAL / cGameSettings.GUI_SUBSCALE));
            float aspectRatio = (float)cUtil.screen_GetW() / (float)cUtil.screen_GetH();
            // The caps keep the final scales at or below 1, because 0.795*1.2578616 and
            // 0.695*1.438849 are both about 1.0. Example with equal subscales on a 21:9 screen:
            // the ratio is 2.333/1.778 = 1.3125. The smart box is capped to 1.0; the comparison
            // window gets 0.695*1.3125, about 0.912.
            float wideScreenMult_Designed_1 = Mathf.Min(aspectRatio / (cPlayerWindowCollection.SPLITSCREENSCALING_ASPECTRATIO_DESIGNEDFOR * originalToDesignedMult_1), 1.2578616f);
            float wideScreenMult_Designed_2 = Mathf.Min(aspectRatio / (cPlayerWindowCollection.SPLITSCREENSCALING_ASPECTRATIO_DESIGNEDFOR * originalToDesignedMult_1), 1.438849f);

            this.mWindow_SmartBoxMain.setScale(SPLITSCREENSCALING_TARGETSIZESMARTBOX * wideScreenMult_Designed_1);

            if (this.mWindow_SmartBoxMain.mLinkedComparisonWindow != null)
            {
                this.mWindow_SmartBoxMain.mLinkedComparisonWindow.setScale(SPLITSCREENSCALING_TARGETSIZESMARTBOX_COMP * wideScreenMult_Designed_2);
            }

            this.mWindow_SmartBoxMain.setSomethingChanged_ForceSyncSmartBoxes_();
        }
    }

    public void splitScreenScaling_Update(bool forceSetScales = false)
    {
        // updateLinear returns true only while the scale is still moving, so positions and scale
        // are recomputed only during a transition, or when forceSetScales is true.
        if (mSplitScreenScaling_ScalePercChanger.updateLinear(Time.deltaTime) == true || forceSetScales == true)
        {
            float originalToDesignedMult_1 = (1.0f / (cGameSettings.GUI_SUBSCALE_ORIGINAL / cGameSettings.GUI_SUBSCALE));
            // Widescreen factor, capped at 1300/858 (about 1.515). At 16:9 with equal subscales it
            // is exactly 1.
            float widescreenMult_1 = Mathf.Min((float)cUtil.screen_GetW() / (float)cUtil.screen_GetH() / (cPlayerWindowCollection.SPLITSCREENSCALING_ASPECTRATIO_DESIGNEDFOR * originalToDesignedMult_1), 1300f / 858f);
            // Blends from 1 toward 0.66 as the changer goes from 0 to 1, widens it, and never lets
            // it exceed 1. Example at 16:9: current 0.5 gives 1-0.34*0.5 = 0.83. At 21:9 fully
            // small, 0.66*1.3125 gives about 0.866.
            float smallMult_1 = Mathf.Min(1.0f, (1.0f - ((1.0f - SPLITSCREENSCALING_TARGETSIZEWHENSMALL) * mSplitScreenScaling_ScalePercChanger.mCurrent)) * widescreenMult_1);

            this.mMSplitScreenScaling_CalculatedScreenWToUseMult = ((1.0f / smallMult_1) * (1.0f - (this.mSplitScreenScaling_ScalePercChanger.mCurrent * 0.5f)));

            // Needs mLinkedPlayer, so forced or moving updates before a player is linked would
            // fail here.
            this.mMSplitScreenScaling_OffsetMultForPlayer = ((this.mLinkedPlayer.isMainPlayer()) ? (1.0f) : (-1.0f));

            transform.localScale = new Vector2(smallMult_1, smallMult_1);

            // Only open menu-group windows are repositioned for the new scale; closed ones are
            // left as they are.
            for (int i = 0; i < mWindowArray_PlayerMenuType.Length; i++)
            {
                if
                (
                    this.mWindowArray_PlayerMenuType[i] != null &&
                    this.mWindowArray_PlayerMenuType[i].mIsActive == true
                )
                {
                    this.mWindowArray_PlayerMenuType[i].windowPosition_Set();
                }
            }
        }
    }

    /// <summary>
    /// Does nothing while no entity is controlled. Otherwise it points the inventory window at that
    /// entity's inventory and the hotbar at its main hotbar.
    /// </summary>
    public void sync_FromSetControllingEntity()
    {
        if (this.mLinkedPlayer.mCurrentlyControllingEntity == null)
        {
            return;
        }

        if (this.mWindow_Inventory_Player != null)
        {
            this.mWindow_Inventory_Player.mCurrentSyncedInventory = this.mLinkedPlayer.mCurrentlyControllingEntity.mInventory;
        }

        if (this.mWindow_Hotbar != null)
        {
            this.mWindow_Hotbar.setHotbar(this.mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData.mHotbarMain);
        }
    }
    /// <summary>
    /// Refreshes the player menu and the stats window against the currently controlled entity.
    /// </summary>
    public void sync_FromCompanionStateChanged(bool immediately = false)
    {
        if (this.mWindow_PlayerMenu != null)
        {
            this.mWindow_PlayerMenu.sync();
        }

        if (this.mWindow_PlayerStats != null)
        {
            this.mWindow_PlayerStats.syncAllToEntity(this.mLinkedPlayer.mCurrentlyControllingEntity, immediately, true);
        }
    }
    /// <summary>
    /// Refreshes only those of skills, attributes and equipment that are open.
    /// </summary>
    public void sync_FromEntityRecalc()
    {
        if (this.mWindow_Skills != null && this.mWindow_Skills.mIsActive == true)
        {
            this.mWindow_Skills.sync();
        }

        if (this.mWindow_Attributes != null && this.mWindow_Attributes.mIsActive == true)
        {
            this.mWindow_Attributes.syncToPlayer();
        }

        if (this.mWindow_Equipment != null && this.mWindow_Equipment.mIsActive == true)
        {
            this.mWindow_Equipment.syncToPlayer();
        }
    }
    /// <summary>
    /// Syncs the item windows first, then the menu and stats, then the companion-state sync with
    /// the same immediately flag.
    /// </summary>
    public void sync_SyncAllPlayerWindows_Everything(bool immediately = false)
    {
        if (mLinkedPlayer == null) { return; }
        this.sync_SyncAllPlayerWindows_JustThoseRelatedToItems();

        if (this.mWindow_PlayerMenu != null)
        {
            this.mWindow_PlayerMenu.sync();
        }

        if (this.mWindow_PlayerStats != null)
        {
            this.mWindow_PlayerStats.syncAllToEntity(this.mLinkedPlayer.mCurrentlyControllingEntity, immediately, true);
        }

        this.sync_FromCompanionStateChanged(immediately);
    }
    /// <summary>
    /// Currency is recounted before any window syncs, so the windows read the fresh count. The
    /// other-inventory window is synced only when open and when an inventory exists. The remaining
    /// item windows are synced whether open or not.
    /// </summary>
    public void sync_SyncAllPlayerWindows_JustThoseRelatedToItems()
    {
        if (mLinkedPlayer == null) { return; }

        if (this.mLinkedPlayer.mCurrentlyControllingEntity != null && this.mLinkedPlayer.mCurrentlyControllingEntity.mInventory != null)
        {
            this.mLinkedPlayer.mCurrentlyControllingEntity.mInventory.forceCountCurrency();

            if (this.mWindow_Inventory_Other != null && this.mWindow_Inventory_Other.mIsActive == true)
            {
                this.mWindow_Inventory_Other.syncToInventory();
            }
        }

        if (this.mWindow_Inventory_Player != null)
        {
            this.mWindow_Inventory_Player.syncToInventory();
        }

        if (this.mWindow_Equipment != null)
        {
            this.mWindow_Equipment.syncToPlayer();
        }

        if (this.mWindow_Shop != null)
        {
            this.mWindow_Shop.syncToShop();
        }

        if (this.mWindow_Hotbar != null)
        {
            this.mWindow_Hotbar.sync();
        }

        if (this.mWindow_Crafting != null)
        {
            this.mWindow_Crafting.syncFull(false, false);
        }
    }

    /// <summary>
    /// Returns null for a null player, and player 1's container for the main player. Any other
    /// player gets the player-2 container, spawned on first use. That container is linked to player
    /// 2's own stats, hotbar and smart box before fullyInit_ builds its arrays. Both paths then
    /// link the player, activate the container and hand the player to every window.
    /// </summary>
    public static cPlayerWindowCollection staticContainer_GetForPlayer(cPlayer playerIn)
    {
        if (playerIn == null)
        {
            return null;
        }

        cPlayerWindowCollection returnVal = null;

        if (playerIn.isMainPlayer())
        {
            returnVal = cPlayerWindowCollection.mInstance_Player1;
        }
        else
        {
            if (cPlayerWindowCollection.mInstance_Player2 == null)
            {
                // Placed under player 1's parent as the first child, so it sits before its
                // siblings in draw order. mInstance_Player1 must exist at this point.
                cPlayerWindowCollection.mInstance_Player2 = cSpawnManager.spawnPlayerWindowCollection().GetComponent<cPlayerWindowCollection>();
                cPlayerWindowCollection.mInstance_Player2.transform.SetParent(cPlayerWindowCollection.mInstance_Player1.transform.parent);
                cPlayerWindowCollection.mInstance_Player2.transform.SetSiblingIndex(0);
            }

            returnVal = cPlayerWindowCollection.mInstance_Player2;
            returnVal.mLinkedPlayer = playerIn;

            // The player-2 stats window is dereferenced without a null check, so it must exist.
            // Hotbar and smart box are optional.
            returnVal.mWindow_PlayerStats = cWindow_PlayerStats.mSpecificClassInstance_Player2;
            returnVal.mWindow_PlayerStats.mLinkedPlayer = playerIn;
            returnVal.mWindow_PlayerStats.fullyInit();

            returnVal.mWindow_Hotbar = cWindow_Hotbar.mSpecificClassInstance_Player2;
            if (returnVal.mWindow_Hotbar != null)
            {
                returnVal.mWindow_Hotbar.mLinkedPlayer = playerIn;
            }

            if (cSmartBoxContainer.mInstance_Player2 != null)
            {
                returnVal.mWindow_SmartBoxMain = cSmartBoxContainer.mInstance_Player2.mWindow_SBMain;

                if (returnVal.mWindow_SmartBoxMain != null)
                {
                    returnVal.mWindow_SmartBoxMain.mLinkedPlayer = playerIn;
                }
            }

            returnVal.fullyInit_();

            // The wiring, sync and showing of stats and hotbar run on every call for player 2, not
            // only when it is first spawned.
            returnVal.sync_FromSetControllingEntity();

            returnVal.mWindow_PlayerStats.setActive(true, true);

            if (returnVal.mWindow_Hotbar != null)
            {
                returnVal.mWindow_Hotbar.setActive(true, true);
                returnVal.mWindow_Hotbar.sync();
            }
        }

        returnVal.mLinkedPlayer = playerIn;

        returnVal.setActive_(true);

        for (int i = 0; i < returnVal.mWindowArray_All.Length; i++)
        {
            if (returnVal.mWindowArray_All[i] != null)
            {
                returnVal.mWindowArray_All[i].setPlayer(playerIn);
            }
        }
        
        return returnVal;
    }

    /// <summary>
    /// For each active player with a container: a full immediate sync, then the hotbar and
    /// interaction windows are told whether their player is the main one.
    /// </summary>
    public static void staticContainer_FinalSyncEverythingNeeded_After2PlayerModeFullyChanged()
    {
        cPlayer currentPlayer_1 = null;

        for (int z = 0; z < cPlayer.mStaticContainer_TotalPlayers; z++)
        {
            currentPlayer_1 = cPlayer.mStaticContainer_Array[z];

            if
            (
                currentPlayer_1 != null &&
                currentPlayer_1.mIsActive_ == true &&
                currentPlayer_1.mPlayerWindow != null
            )
            {
                currentPlayer_1.mPlayerWindow.sync_SyncAllPlayerWindows_Everything(true);

                if (currentPlayer_1.mPlayerWindow.mWindow_Hotbar != null)
                {
                    currentPlayer_1.mPlayerWindow.mWindow_Hotbar.syncFor2PlayerModeChange(currentPlayer_1.isMainPlayer());
                }

                if (currentPlayer_1.mPlayerWindow.mWindow_Interaction != null)
                {
                    currentPlayer_1.mPlayerWindow.mWindow_Interaction.syncFor2PlayerModeChange(currentPlayer_1.isMainPlayer());
                }
            }
        }
    }

    /// <summary>
    /// Small mode is chosen only in two-player mode, and only when every active player with a
    /// container has some window open. Example: player 1 in the inventory while player 2 has
    /// nothing open sends both back to fullscreen. Requests are not immediate, so the scale eases
    /// over frames.
    /// </summary>
    public static void staticContainer_SetFullscreenOrSmall()
    {
        bool setSmall_1 = (cPlayer.m2PlayerModeActive);

        if (cPlayer.m2PlayerModeActive == true)
        {
            for (int i = 0; i < cPlayer.mStaticContainer_TotalPlayers; i++)
            {
                if
                (
                    cPlayer.mStaticContainer_Array[i] != null && 
                    cPlayer.mStaticContainer_Array[i].mIsActive_ == true &&
                    cPlayer.mStaticContainer_Array[i].mPlayerWindow != null &&
                    cPlayer.mStaticContainer_Array[i].mPlayerWindow.mAreAnyPlayerWindowsOpen == false
                )
                {
                    setSmall_1 = false;
                    break;
                }
            }
        }

        if (setSmall_1 == true)
        {
            for (int i = 0; i < cPlayer.mStaticContainer_TotalPlayers; i++)
            {
                if (cPlayer.mStaticContainer_Array[i] != null && cPlayer.mStaticContainer_Array[i].mIsActive_ == true)
                {
                    if (cPlayer.mStaticContainer_Array[i].mPlayerWindow != null)
                    {
                        cPlayer.mStaticContainer_Array[i].mPlayerWindow.splitScreenScaling_RequestSmall(false);
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < cPlayer.mStaticContainer_TotalPlayers; i++)
            {
                if (cPlayer.mStaticContainer_Array[i] != null && cPlayer.mStaticContainer_Array[i].mIsActive_ == true)
                {
                    if (cPlayer.mStaticContainer_Array[i].mPlayerWindow != null)
                    {
                        cPlayer.mStaticContainer_Array[i].mPlayerWindow.splitScreenScaling_RequestFullscreen(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Asks each active player's journal to resync, passing the context to check.
    /// </summary>
    public static void staticContainer_SyncAllJournals_IfHasContext(int windowJournal_ContextIn)
    {
        for (int i = 0; i < cPlayer.mStaticContainer_TotalPlayers; i++)
        {
            if (cPlayer.mStaticContainer_Array[i] != null && cPlayer.mStaticContainer_Array[i].mIsActive_ == true)
            {
                if
                (
                    cPlayer.mStaticContainer_Array[i].mPlayerWindow != null &&
                    cPlayer.mStaticContainer_Array[i].mPlayerWindow.mWindow_Journal != null
                )
                {
                    cPlayer.mStaticContainer_Array[i].mPlayerWindow.mWindow_Journal.syncIfActiveAndHasContext(windowJournal_ContextIn);
                }
            }
        }
    }

    /// <summary>
    /// Runs the scaling step every frame; only while the changer moves does it rescale and
    /// reposition.
    /// </summary>
    public void Update()
    {
        this.splitScreenScaling_Update();

        if (this.mAreAnyPlayerWindowsOpen_NeedToRecalcNextFrame == true)
        {
            this.mAreAnyPlayerWindowsOpen_NeedToRecalcNextFrame = false;

            // Starts from "none open, only passive" and scans the menu group. A passive window
            // marks something open. The first non-passive window marks both flags and stops the
            // scan. With nothing open, only-passive stays true while open is false.
            this.mAreAnyPlayerWindowsOpen = false;
            this.mAreAnyPlayerWindowsOpen_OnlyPassiveOnesAreOpen = true;
            for (int i = 0; i < mWindowArray_PlayerMenuType.Length; i++)
            {
                if (this.mWindowArray_PlayerMenuType[i] != null && this.mWindowArray_PlayerMenuType[i].mIsActive == true)
                {
                    if (this.mWindowArray_PlayerMenuType[i].mWindowType == cWindow.WINDOWTYPE_PASSIVE)
                    {
                        this.mAreAnyPlayerWindowsOpen = true;
                    }
                    else
                    {
                        this.mAreAnyPlayerWindowsOpen_OnlyPassiveOnesAreOpen = false;
                        this.mAreAnyPlayerWindowsOpen = true;
                        break;
                    }
                }
            }

            // After a recount, full or small scale is re-decided for all players, since one
            // player's windows change the result for both.
            cPlayerWindowCollection.staticContainer_SetFullscreenOrSmall();
        }
    }
}
