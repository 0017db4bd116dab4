/*
 * Static game-rule helpers in the shared cGameChanger class, covering four areas: hotbar slots,
 * item clicks and use, inventory transfers, and a few unrelated events (creature EXP, faction
 * change, falling, fast travel and fishing catches). Hotbar slots hold an item instance, item data
 * or an ability, and activating one routes into the same item-use pipeline that inventory clicks
 * use. Item use runs through layered checks (death, pooling, fishing, identification, cooldown)
 * into item_RequestUseItem_Sub, which picks a behaviour by base type. Removal from an inventory
 * fans out through item_NotifyAboutToBeRemoved to the hotbar, equipment and the enchanting window
 * before the item leaves. The GUI-facing methods take an autoSyncNow or syncGUI flag, so batch
 * callers can defer the window refresh and sync once at the end.
 */
using UnityEngine;

public partial class cGameChanger {
  /// <summary>
  /// Binds an ability or item to the hotbar slot under button b. An ability wins over an item when
  /// both are given. If both are null, the slot is left as is, though the window still syncs.
  /// </summary>
  public static void hotbar_RequestSet(cWindow_Hotbar w, cGUIButton b, cItem itemIn, cAbilityData abilityIn = null, bool autoSyncNow = true) {
		if (w == null || b == null) { return; }
		// Locked abilities and passive abilities cannot be bound. Each case shows an
		// error to the player.
		if (abilityIn != null) { if (abilityIn.isLocked(w.mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData) == true) { cWindow_Message.mSpecificClassInstance.reqNew_OK_Error(w.mLinkedPlayer, cLanguage.ABILITY_CANTBIND_ITSLOCKED(abilityIn), null); return; } }
		if (abilityIn != null) { if (abilityIn.mBaseType == DBAbility.BASETYPE_PASSIVE) { cWindow_Message.mSpecificClassInstance.reqNew_OK_Error(w.mLinkedPlayer, cLanguage.ABILITY_CANTBIND_ITSPASSIVE(abilityIn), null); return; } }
		// The button's index in its container is the slot index. getHotbarSlotSafe returns null
		// for an index it cannot resolve, which ends the request.
		cHotbarSlot h = w.mCurrentlySyncedHotbar.getHotbarSlotSafe(b.mIndexInContainer);
		if (h == null) { return; }
    if (abilityIn != null) {
      h.set(null, abilityIn);
    } else if (itemIn != null) {
      // Unique items are bound as the exact instance. Other items are bound only by their item
      // data, so activation later finds the first matching stack in the inventory (see the
      // cItemData overload of item_RequestUseItem).
      if (itemIn.mItemData.shouldBeStoredInHotbarAsUniqueItem() == true) {
        h.set(itemIn, null);
      } else {
        h.set(itemIn.mItemData);
      }
    }
    if (autoSyncNow == true) { w.sync(); }
  }

  /// <summary>
  /// Swaps the contents of two slots, which may sit on the same hotbar window or on two different
  /// ones. Every window, hotbar and slot must resolve, or nothing happens.
  /// </summary>
  public static void hotbar_SwapSlots(cWindow_Hotbar w1, cGUIButton b1, cWindow_Hotbar w2, cGUIButton b2, bool autoSyncNow = true) {
		if (w1 == null) { return; }
		if (b1 == null) { return; }
		if (w2 == null) { return; }
		if (b2 == null) { return; }
		if (w1.mCurrentlySyncedHotbar == null) { return; }
		if (w2.mCurrentlySyncedHotbar == null) { return; }
		cHotbarSlot h1 = w1.mCurrentlySyncedHotbar.getHotbarSlotSafe(b1.mIndexInContainer);
		if (h1 == null) { return; }
		cHotbarSlot h2 = w2.mCurrentlySyncedHotbar.getHotbarSlotSafe(b2.mIndexInContainer);
		if (h2 == null) { return; }
    h1.swapWith(h2);
    // w2 is synced only when it is a different window, so a swap within one hotbar refreshes it
    // once.
    if (autoSyncNow == true) { w1.sync(); if (w1 != w2) { w2.sync(); } }
  }

  /// <summary>
  /// Clears the slot under button b through the window, so the GUI can be refreshed right after.
  /// </summary>
  public static void hotbar_ResetSlot(cWindow_Hotbar w, cGUIButton b, bool autoSyncNow = true) {
		if (w == null) { return; }
		if (b == null) { return; }
		cHotbarSlot h = w.mCurrentlySyncedHotbar.getHotbarSlotSafe(b.mIndexInContainer);
		if (h == null) { return; }
    h.reset();
    if (autoSyncNow == true) { w.sync(); }
  }

  /// <summary>
  /// Shortcut that activates a slot on the entity's main hotbar.
  /// </summary>
  public static void hotbar_RequestProcess(cEntity eIn, int slotIndexIn) {
		if (eIn == null || eIn.mPlayerData.mHotbarMain == null) { return; }
    hotbar_RequestProcess(eIn, eIn.mPlayerData.mHotbarMain, slotIndexIn);
  }

  public static void hotbar_RequestProcess(cEntity eIn, cHotbar hotbarIn, int slotIndexIn) {
		if (eIn == null || hotbarIn == null) { return; }
    hotbar_RequestProcess(eIn, hotbarIn.getHotbarSlotSafe(slotIndexIn));
  }

  /// <summary>
  /// Final overload of the chain. It does nothing while the game is paused or while a dialogue or
  /// card game is active. A slot's contents are tried in a fixed order: linked item instance, then
  /// item data, then ability. Only the first one present is used.
  /// </summary>
  public static void hotbar_RequestProcess(cEntity eIn, cHotbarSlot hotbarSlotIn) {
    if (cGameTimer.mIsPausedOverall == true || cDialogueManager.isActive() == true || cCardGameManager.isActive() == true) { return; }
		if (hotbarSlotIn == null || eIn == null) { return; }
    if (hotbarSlotIn.mLinkedItem != null) {
      item_RequestUseItem(hotbarSlotIn.mLinkedItem, eIn);
    } else if (hotbarSlotIn.mLinkedItemData != null) {
      item_RequestUseItem(hotbarSlotIn.mLinkedItemData, eIn);
		} else if (hotbarSlotIn.mAbilityData != null) {
      ability_ProcessUse(hotbarSlotIn.mAbilityData, eIn);
    }
  }

  /// <summary>
  /// Clears every main-hotbar slot that holds this exact item instance; several slots may match and
  /// each is reset. Player-controlled entities go through hotbar_ResetSlot on their hotbar window
  /// so the GUI syncs, and the slot button index is assumed to match the slot index. Other entities
  /// have the slot data reset directly.
  /// </summary>
  public static void hotbar_RemoveEquipmentItem_AboutToBeRemovedFromInventory(cItem itemIn, cEntity eIn) {
    if (eIn.mPlayerData == null) { return; }
    for (int i = 0; i < eIn.mPlayerData.mHotbarMain.mHotbarSlot.Length; i++) {
      if (eIn.mPlayerData.mHotbarMain.mHotbarSlot[i].mLinkedItem == itemIn) {
        if (eIn.mControlledByPlayer != null) {
          hotbar_ResetSlot(eIn.mControlledByPlayer.mPlayerWindow.mWindow_Hotbar, eIn.mControlledByPlayer.mPlayerWindow.mWindow_Hotbar.mButton_Slot[i]);
        } else {
          eIn.mPlayerData.mHotbarMain.mHotbarSlot[i].reset();
        }
      }
    }
  }

  /// <summary>
  /// Click on an item in the equipment window. An equipped item with a secondary function runs that
  /// action instead of the normal use. Nothing happens when w is null.
  /// </summary>
  public static void item_ClickContext_FromInventoryOnly_RequestProcess(cWindow_Equipment w, cItem itemIn, cPlayer p, bool keyPress_WasJoypad = false) {
    if (itemIn == null) { return; }
    // Empty stacks and pooled instances that are no longer active are ignored.
    if (itemIn.mQuantity <= 0L || itemIn.mPooled_IsActive == false) { return; }
    if (w != null) {
      if (itemIn != null && itemIn.mEquippedToSlot >= 0 && itemIn.mItemData.mEquipmentOnly_SecondaryFunction != null) {
        cActionManager.processAction( itemIn.mItemData.mEquipmentOnly_SecondaryFunction, p.mCurrentlyControllingEntity, p, null, 1f, p.mCurrentlyControllingEntity, null, null);
        return;
      }
      item_RequestUseItem(itemIn, p.mCurrentlyControllingEntity);
    }
  }

  /// <summary>
  /// Click on an item in an inventory window. In the player's own inventory, the first open context
  /// window decides the action, in this order: shop sells, other inventory receives it, crafting
  /// takes it into a slot, enchanting takes it. If none is open, an equipped item runs its
  /// secondary function, and any other item is used. Any inventory that is not the player's takes
  /// the item instead.
  /// </summary>
  public static void item_ClickContext_FromInventoryOnly_RequestProcess(cWindow_Inventory w, cItem itemIn, cPlayer p, bool keyPress_WasJoypad = false) {
    if (itemIn == null) { return; }
    if (itemIn.mQuantity <= 0L || itemIn.mPooled_IsActive == false) { return; }
    if (w.isPlayerWindow() == true) {
      if (p.mPlayerWindow.mWindow_Shop != null && p.mPlayerWindow.mWindow_Shop.mIsActive == true) {
        shop_Request_Preconfirm_Sell(p.mCurrentlyControllingEntity, itemIn, p.mPlayerWindow.mWindow_Shop.mSourcedFromCharacter);
        return;
      }
      cWindow_Inventory_Other w2 = p.mPlayerWindow.mWindow_Inventory_Other;
      if (w2 != null && w2.mIsActive == true) {
        item_RequestGiveToOtherInventoryGUI(w2.mCurrentSyncedInventory, itemIn, p.mCurrentlyControllingEntity, true);
        return;
      }

      cWindow_Crafting w3 = p.mPlayerWindow.mWindow_Crafting;
      if (w3 != null) {
        if (w3.mIsActive == true) {
          w3.addToAvailableItemSlot(itemIn, true);
          return;
        }
      }

      cWindow_Enchanting w4 = p.mPlayerWindow.mWindow_Enchanting;
      if (w4 != null) {
        if (w4.mIsActive == true) {
          w4.addGeneralItemToWindow(itemIn, null);
          return;
        }
      }

		  if (itemIn != null && itemIn.mEquippedToSlot >= 0 && itemIn.mItemData.mEquipmentOnly_SecondaryFunction != null ) {
        cActionManager.processAction( itemIn.mItemData.mEquipmentOnly_SecondaryFunction, p.mCurrentlyControllingEntity, p, null, 1f, p.mCurrentlyControllingEntity, null, null);
				return;
			}

      //Otherwise, use item.
      item_RequestUseItem(itemIn, p.mCurrentlyControllingEntity);
    } else {
      //Otherwise, take item.
      item_RequestTakeFromOtherInventoryGUI(itemIn, p.mCurrentlyControllingEntity);
    }
  }


  /// <summary>
  /// Returns the action label shown for a click, and through canDrag whether the item may be
  /// dragged. The branch order mirrors the inventory click dispatch above, so a change to one
  /// usually needs the same change in the other. Drag is allowed only from the inventory,
  /// equipment, crafting and enchanting windows.
  /// </summary>
  public static string item_ClickContext_PreviewString(cWindow w, cItem itemIn, cItemData itemDataIn, cPlayer p, out bool canDrag) {
    canDrag = false;
    if (itemDataIn == null) { return ""; }
    if (w is cWindow_Inventory) {
      canDrag = true;
      cWindow_Inventory w2 = (w as cWindow_Inventory);
      //Player inventory window.
      if (w2.isPlayerWindow() == true) {
        if (p.mPlayerWindow.mWindow_Shop != null && p.mPlayerWindow.mWindow_Shop.mIsActive == true) { return "Sell item"; }
        if (p.mPlayerWindow.mWindow_Inventory_Other != null && p.mPlayerWindow.mWindow_Inventory_Other.mIsActive == true) { return "Give item"; }
        if (p.mPlayerWindow.mWindow_Crafting != null && p.mPlayerWindow.mWindow_Crafting.mIsActive == true) { return "Place item"; }
                        // With enchanting open, only power gems and equipment get a label.
                        // Everything else shows a grey "Incompatible".
                        if (p.mPlayerWindow.mWindow_Enchanting != null && p.mPlayerWindow.mWindow_Enchanting.mIsActive == true) {
                          if (itemDataIn.mBaseType == DBItem.BASETYPE_POWERGEM) {
                            return "Use Gem";
                          } else if (itemDataIn.isEquipment() == true) {
                            return "Enchant item";
          } else { return cTextCol.grey("Incompatible"); }
        }
        if (itemDataIn.mBaseType == DBItem.BASETYPE_POWERGEM) { return "Enchant"; }
				if (itemIn != null && itemIn.mNeedsToBeIdentified == true) { return "Identify"; }
        if (itemDataIn.isEquipment() == true) {
          if (itemIn != null && itemIn.mEquippedToSlot >= 0) {
			      if (itemDataIn.mEquipmentOnly_SecondaryFunction != null) {
							return cLanguage.action_GetDescription(itemDataIn.mEquipmentOnly_SecondaryFunction, false);
			      }
            return "Un-equip item";
          } else {
            return "Equip item";
          }
        } else {
          // Non-equipment gets "Use item" only when its battle item has targeting usable outside
          // battle; otherwise the label is empty. Consumables without that data also get an empty
          // label here, even though item_RequestUseItem_Sub can still use them.
          if (itemDataIn.mItemNewData.mBattle_UseBattleItem != null && itemDataIn.mItemNewData.mBattle_UseBattleItem.mTargetting != null && itemDataIn.mItemNewData.mBattle_UseBattleItem.mTargetting.m_CanUseOutsideOfBattle == true) {
            return "Use item";
          } else {
            return "";
          }
        }
      } else {
        return "Take item";
      }
    } else if (w is cWindow_Shop) {
      return "Buy item";
    } else if (w is cWindow_Rewards) {
      return "Select reward";
    } else if (w is cWindow_Equipment) {
      canDrag = true;
      return "Un-equip item";
    } else if (w is cWindow_Crafting) {
      canDrag = true;
      return "";
    } else if (w is cWindow_Enchanting) {
      canDrag = true;
      return "";
    }
    return "";
  }

  /// <summary>
  /// Announces a newly received item. Quest-type items also run their on-receive action for the
  /// owning entity. Inventories with no owning entity are skipped entirely.
  /// </summary>
  public static void item_NotifyJustReceived(cInventory inv, cItem itemIn, long quantityOverrideIn, int contextIn = 0) {
    if (itemIn == null || inv == null || inv.mBelongTo_Entity == null) { return; }
    //Add to quest log - if applicable.
    if (itemIn.mItemData.mBaseType == DBItem.BASETYPE_QUEST) {
      cActionManager.processAction(itemIn.mItemData.mOnReceiveAction, inv.mBelongTo_Entity, null, null);
    }
    //Add to message log.
    if (cWindow_Message.mSpecificClassInstance != null) { cWindow_Message.mSpecificClassInstance.itemNotification_Add(itemIn, quantityOverrideIn); }
    // A context of 1 selects the picked-up wording for the visual log; any other value uses the
    // generic "got" wording.
    if (contextIn == 1) {
      cVisualLogManager.addGeneric(cLanguage.item_Got_PickedUp(itemIn, quantityOverrideIn, true));
    } else {
      cVisualLogManager.addGeneric(cLanguage.item_Got(itemIn, quantityOverrideIn, true));
    }
  }

  /// <summary>
  /// Called before an item leaves an inventory owned by an entity. It notifies, in order, the main
  /// hotbar, equipment (unequip), the unique-item hotbar slots, and an active enchanting window.
  /// Ownerless inventories need no notice and are skipped.
  /// </summary>
  public static void item_NotifyAboutToBeRemoved(cInventory inv, cItem itemIn) {
    if (itemIn == null) { return; }
    if (inv.mBelongTo_Entity != null) {
      //Hotbar.
      if (inv.mBelongTo_Entity.mPlayerData != null && inv.mBelongTo_Entity.mPlayerData.mHotbarMain != null) {
        inv.mBelongTo_Entity.mPlayerData.mHotbarMain.notifyItemAboutToBeRemoved(itemIn);
      }
      //Equipment.
      if (itemIn.mItemData.isEquipment() == true) {
        equip_RequestUnequipItem_FromItemRemovedFromInv(itemIn, inv.mBelongTo_Entity);
      }
      //Hotbar ability slots.
      if (itemIn.mItemData.shouldBeStoredInHotbarAsUniqueItem() == true) {
        hotbar_RemoveEquipmentItem_AboutToBeRemovedFromInventory(itemIn, inv.mBelongTo_Entity);
      }
      //Enchanting window.
      if (inv.mBelongTo_Entity.mControlledByPlayer != null) {
        if (inv.mBelongTo_Entity.mControlledByPlayer.mPlayerWindow != null) {
          if (inv.mBelongTo_Entity.mControlledByPlayer.mPlayerWindow.mWindow_Enchanting != null) {
            if (inv.mBelongTo_Entity.mControlledByPlayer.mPlayerWindow.mWindow_Enchanting.mIsActive == true) {
              inv.mBelongTo_Entity.mControlledByPlayer.mPlayerWindow.mWindow_Enchanting.notifyAboutToBeRemoved(itemIn, true);
            }
          }
        }
      }
    }
  }

  /// <summary>
  /// Uses an item by its data. System buttons and ammo skip the inventory and go straight to
  /// item_RequestUseItem_Sub with no instance. Other types resolve the first inventory stack with
  /// this data and go through the instance overload, so cooldown and depletion apply. For example,
  /// a hotbar slot bound to potion data uses whichever potion stack comes first.
  /// </summary>
  public static bool item_RequestUseItem(cItemData itemDataIn, cEntity eIn, bool checkCooldownIn = true) {
		if (eIn.mIsDead == true) { return false; }
		if (itemDataIn == null) { return false; }
    if (itemDataIn.mBaseType == DBItem.BASETYPE_SYSTEMBUTTON || itemDataIn.mBaseType == DBItem.BASETYPE_AMMO) {
      return item_RequestUseItem_Sub(null, itemDataIn, eIn);
    } else {
      if (eIn.mInventory == null) { return false; }
      cItem itemFoundInInv = eIn.mInventory.findFirstItemWithItemData(itemDataIn);
      if (itemFoundInInv == null) { return false; }
      return item_RequestUseItem(itemFoundInInv, eIn, checkCooldownIn);
    }
  }

  /// <summary>
  /// Uses a specific item instance. Identification takes priority over use and counts as success.
  /// The return value is true once the request reaches item_RequestUseItem_Sub, whatever that call
  /// reports; itemWasUsed only decides depletion and the GUI refresh.
  /// </summary>
  public static bool item_RequestUseItem(cItem itemIn, cEntity eIn, bool checkCooldownIn = true) {
		if (eIn.mIsDead == true) { return false; }
		if (itemIn == null || itemIn.mPooled_IsActive == false) { cAudioSFX.play(DBAudioSFX_SO.enumItem.Item_CannotUse); return false; }
		if (eIn.isFishing() == true) { cAudioSFX.play(DBAudioSFX_SO.enumItem.Item_CannotUse); cVisualLogManager.addGeneric(cLanguage.FISHING_CANT_USE_ITEMS_WHILST_FISHING); return false; }
    //Identify - if item needs to be.
    if (itemIn.mNeedsToBeIdentified == true) { item_Identify_Request(itemIn, eIn.mControlledByPlayer); return true; }
    //Check Cooldown.
    if (checkCooldownIn == true) {
      // Cooldowns are keyed by the item data's database index, so all stacks of the same item
      // share one cooldown. This reads eIn.mPlayerData, so the entity needs player data when
      // checkCooldownIn is true.
      if (eIn.mPlayerData.cooldown_IsReady(itemIn.mItemData.mIndexInDatabase) == false) { cAudioSFX.play(DBAudioSFX_SO.enumItem.Item_CannotUse); return false; }
		}
		//Attempt to process action.
    bool itemWasUsed = item_RequestUseItem_Sub(itemIn, itemIn.mItemData, eIn);
    if (itemWasUsed == true) {
      // Depleting items lose one unit on each successful use. For non-depleting items the
      // inventory GUI is still resynced so the cooldown display updates.
      if (itemIn.mItemData.mItemNewData.m_DepleteOnUse == true) {
        itemIn.mInventory_Linked.removeQuantity(itemIn, 1L);
      } else {
        itemIn.mInventory_Linked.guiSyncWithAll();
      }
    }
    return true;
  }

  /// <summary>
  /// Applies a battle item outside battle. It runs the on-hit actions of the missile prefab's
  /// action container directly against the target chosen in the equipment window. If that window is
  /// closed, it is opened and the player is told to retry, and nothing happens this time.
  /// </summary>
  public static bool item_RequestUseItem_Sub___NewFromMS(cItem itemIn, cItemData itemDataIn, cMissleSpawner ms, cEntity eIn) {
    if (ms == null || ms.mPrefab == null) { return false; }
    cMissle missle = ms.mPrefab.GetComponent<cMissle>();
    if (missle == null || missle.mActions_OnHit_Container == null) { return false; }
		if (eIn.mControlledByPlayer == null || eIn.mControlledByPlayer.mPlayerWindow.mWindow_Equipment == null) { return false; }
    if (eIn.mControlledByPlayer.mPlayerWindow.mWindow_Equipment.mIsActive == false) {
      eIn.mControlledByPlayer.mPlayerWindow.requestWindow_Equipment();
			cWindow_QuickMessage.request("Select character first and try to use the item again.");
      return false;
		}
    cEntity targetEntity = eIn.mControlledByPlayer.mPlayerWindow.mWindow_Equipment.m_ResolvedTargetEntity;
    if (targetEntity == null) { return false; }

    // All scriptable action components on the container are considered together.
    cScriptableAction[] components = missle.mActions_OnHit_Container.transform.GetComponents<cScriptableAction>();
    
    if (components == null || components.Length == 0) { return false; }

    cScriptableAction currentAction;
    string failureText = "";
    bool actionWasProcessed = false;

    // Each action is prechecked on its own. Passing actions run, and each failing one shows its
    // own "Cannot use item" message. The result is true if at least one action ran. For example,
    // with two actions where only the second passes, the player sees one failure message and the
    // method returns true.
    for (int i = 0; i < components.Length; i++) {
      currentAction = components[i];
      if (currentAction == null) { continue; }
      if (currentAction.process_CanProcess_FromInvMenu_Precheck(ref failureText, targetEntity, eIn.mControlledByPlayer, targetEntity) == true) {
        currentAction.process(targetEntity, eIn.mControlledByPlayer, targetEntity);
        actionWasProcessed = true;
			} else {
        if (string.IsNullOrEmpty(failureText) == true) {
          cWindow_QuickMessage.request("Cannot use item!");
        } else {
          cWindow_QuickMessage.request("Cannot use item!\n" + failureText);
        }
      }
    }
    return actionWasProcessed;
  }

  /// <summary>
  /// Performs the type-specific effect and returns whether it happened. The branches are tried in
  /// this order: system button or ammo, battle item usable outside battle, consumable, power gem,
  /// equipment, then trap.
  /// </summary>
  public static bool item_RequestUseItem_Sub(cItem itemIn, cItemData itemDataIn, cEntity eIn) {
		// While fishing, ammo falls through and is used normally. A system button cancels the
		// fishing game. Anything else is refused with a log message. The cannot-use sound plays in
		// every one of these cases, ammo included.
		if (eIn.isFishing() == true) { 
			cAudioSFX.play(DBAudioSFX_SO.enumItem.Item_CannotUse);
			if (itemDataIn.mBaseType != DBItem.BASETYPE_AMMO) {
				if (itemDataIn.mBaseType == DBItem.BASETYPE_SYSTEMBUTTON) {
					cFishingGameManager.deactivate_Now(eIn.mPlayerData.mFishingGameData, cLanguage.FISHING_FAILED_CANCELLED); 
				} else {
					cVisualLogManager.addGeneric(cLanguage.FISHING_CANT_USE_ITEMS_WHILST_FISHING);
				}
				return false; 
			}
		}
    //Other, more generic item types.
    if (itemDataIn.mBaseType == DBItem.BASETYPE_SYSTEMBUTTON || itemDataIn.mBaseType == DBItem.BASETYPE_AMMO) {
			// The null check on eIn here sits after eIn.isFishing() has already dereferenced it,
			// so eIn is non-null at this point.
			return cActionManager.processAction(itemDataIn.mOnUseAction, eIn, eIn != null ? eIn.mControlledByPlayer : null, null);
    } else if (itemDataIn.mItemNewData.mBattle_UseBattleItem != null && itemDataIn.mItemNewData.mBattle_UseBattleItem.mTargetting != null && itemDataIn.mItemNewData.mBattle_UseBattleItem.mTargetting.m_CanUseOutsideOfBattle == true) {
      return item_RequestUseItem_Sub___NewFromMS(itemIn, itemDataIn, itemDataIn.mItemNewData.mBattle_UseBattleItem, eIn);
    } else if (itemDataIn.mBaseType == DBItem.BASETYPE_CONSUMABLE) {
			// The cooldown is started and the use sound played only when the consumable's action
			// reports success.
			if (itemDataIn.mOnUseAction == null) { cAudioSFX.play(DBAudioSFX_SO.enumItem.Item_CannotUse); return false; }
			if (cActionManager.processAction(itemDataIn.mOnUseAction, eIn, eIn != null ? eIn.mControlledByPlayer : null, null, 1f, eIn, itemIn, itemDataIn) == true) {
				item_ResetCooldown(itemDataIn, eIn);
				cAudioSFX.play(itemDataIn.mItemNewData.m_SFX_OnUse);
				return true;
			} else {
				cAudioSFX.play(DBAudioSFX_SO.enumItem.Item_CannotUse);
				return false;
			}
    } else if (itemIn != null && itemDataIn.mBaseType == DBItem.BASETYPE_POWERGEM) {
      enchant_RequestWindow(itemIn, eIn);
      return true;
    } else if (itemDataIn.isEquipment() == true) {
      // Equipped items are unequipped. Control then continues past this block to the trap check,
      // and unless the item is also a trap the method returns false. Equipping returns true on
      // success and otherwise plays the cannot-use sound.
      if (itemIn != null && itemIn.mEquippedToSlot >= 0) {
        equip_RequestUnequipItem(itemIn, eIn);
      } else {
				if (equip_RequestEquipItem(itemIn, eIn) == true) { return true; }
        cAudioSFX.play(DBAudioSFX_SO.enumItem.Item_CannotUse);
        return false;
      }
    }
    // Trap items are dropped as one unit onto the ground at the user's map position, which starts
    // the cooldown and logs the placement.
    if (itemDataIn.mBaseType == DBItem.BASETYPE_ITEMTRAP) {
      itemMap_SpawnOntoGround(eIn.mMapPosition, itemDataIn, 1, true, true, true, true, eIn);
      item_ResetCooldown(itemDataIn, eIn);
      cAudioSFX.play(itemDataIn.mItemNewData.m_SFX_OnUse);
      cVisualLogManager.addGeneric(cLanguage.item_PlacedAsTrap(itemDataIn));
      return true;
    }
    return false;
  }

  /// <summary>
  /// Starts the item's cooldown, in milliseconds, on the entity's player data, keyed by the
  /// database index that cooldown_IsReady checks.
  /// </summary>
  public static void item_ResetCooldown(cItemData itemDataIn, cEntity eIn) {
    eIn.mPlayerData.cooldown_Set(itemDataIn.mIndexInDatabase, itemDataIn.mCooldown_DelayMS);
  }

  /// <summary>
  /// Moves a whole stack from another inventory into the entity's inventory. Non-unique items are
  /// added by data and quantity. Unique items are added as the instance itself. Either way the full
  /// quantity is removed from the source stack's own inventory.
  /// </summary>
  public static void item_RequestTakeFromOtherInventoryGUI(cItem itemIn, cEntity entity, bool syncGUI = true) {
    if (itemIn == null || itemIn.mQuantity <= 0L || itemIn.mPooled_IsActive == false) { return; }
    if (entity == null || entity.mInventory == null) { return; }
    // The quantity is read before removeQuantity runs on the source stack, so the notification
    // reports the amount that was moved.
    long totalOriginallyGiven = itemIn.mQuantity;
    cItem transferredItem = null;
    //Locate first available slot and transfer.
    if (itemIn.isUnique() == false) {
      transferredItem = entity.mInventory.addItem(itemIn.mItemData, itemIn.mQuantity);
      itemIn.mInventory_Linked.removeQuantity(itemIn, itemIn.mQuantity, syncGUI);
    } else {
      transferredItem = entity.mInventory.addItem(itemIn, true);
      itemIn.mInventory_Linked.removeQuantity(itemIn, itemIn.mQuantity, syncGUI);
    }
    // No receive notification is sent when addItem returns null.
    if (transferredItem != null) {
      item_NotifyJustReceived(entity.mInventory, transferredItem, totalOriginallyGiven); 
    }
  }

  /// <summary>
  /// Moves a whole stack from the entity's inventory into targetInventory. Unlike the take
  /// direction, the removal goes through entity_.mInventory rather than the item's linked
  /// inventory.
  /// </summary>
  public static void item_RequestGiveToOtherInventoryGUI(cInventory targetInventory, cItem itemIn, cEntity entity_, bool syncGUI = true) {
    if (itemIn == null || itemIn.mPooled_IsActive == false || entity_ == null || entity_.mInventory == null) { return; }
		//Quest items cannot be returned to world.
    if (itemIn.mItemData.isQuestItem() == true) {
      // Quest items may go only to an inventory owned by an entity that is not a bank. Ownerless
      // or bank targets are refused with an error message.
      if (targetInventory.mBelongTo_Entity == null || targetInventory.mIsBank == true) {
        if (cWindow_Message.mSpecificClassInstance != null) { cWindow_Message.mSpecificClassInstance.reqNew_OK_Error(entity_.mControlledByPlayer, cLanguage.GUI_CANNOTTRANSFERQUESTITEMS); }
        return; 
      }
    }
    if (itemIn.isUnique() == false) {
      targetInventory.addItem(itemIn.mItemData, itemIn.mQuantity, false, syncGUI);
      entity_.mInventory.removeQuantity(itemIn, itemIn.mQuantity, syncGUI);
    } else {
      targetInventory.addItem(itemIn, true, syncGUI);
      entity_.mInventory.removeQuantity(itemIn, itemIn.mQuantity, syncGUI);
    }
  }

  /// <summary>
  /// Takes every entry of inv. The per-item GUI sync is suppressed and a single sync is done at the
  /// end. Null or empty entries are skipped by the guard in item_RequestTakeFromOtherInventoryGUI.
  /// </summary>
  public static void item_RequestTakeFromOtherInventoryGUI_ALLITEMS(cInventory inv, cEntity entity) {
    if (inv == null || entity == null || entity.mInventory == null) { return; }
    for (int i = 0; i < inv.mTotalInArray; i++) {
      item_RequestTakeFromOtherInventoryGUI(inv.mItem[i], entity, false);
    }
    inv.guiSyncWithAll();
  }

	/// <summary>
	/// Grants EXP to a party creature and returns the amount granted, or 0 when the creature cannot
	/// receive EXP. The granted amount is amountIn times multIn times the creature's EXP buff. For
	/// example, 100 times 1 times 1.5 gives 150.
	/// </summary>
	private static float exp_GiveCreature_Final(cCreatureParty cIn, float amountIn, float multIn = 1f) {
		if (exp_Give_CanRecieveEXP(cIn.mLinkedEntity, true) == false) { return 0f; }
		float expToGive = (amountIn * multIn * cIn.mBuff_EXPGainMult);
		cIn.mEXP += expToGive;
		if (cIn.mLoyalty < 1f) {
			// Loyalty rises by 0.005 percent of the EXP granted, capped at 0.005 per call, and
			// never above 1. For example, 50 EXP adds 0.0025, and any grant of 100 or more adds
			// the full 0.005.
			cIn.mLoyalty += Mathf.Clamp((expToGive * 0.00005f), 0f, 0.005f);
			if (cIn.mLoyalty > 1f) { cIn.mLoyalty = 1f; }
		}
		if (cIn.mEXP < 0f) { cIn.mEXP = 0f; }
		bool leveledUp = false;
		float petPointsGained = 0f;
		// Levels up while EXP exceeds the amount needed to level, carrying over the surplus each
		// time. For example, EXP 250 with 100 needed levels once and leaves 150, and the next
		// threshold then comes from calcEXPTNL_CreatureParty. At the level cap, EXP is zeroed and
		// the threshold set to 100, so the loop stops there.
		while (cIn.mEXP > cIn.mEXPTNL) {
      cGameChangerTQ.level_HandleLevelUp(cIn);
			leveledUp = true;
	    if (cIn.mLevel >= cGameSettings.CREATURE_MAXLEVEL) {
        cIn.mEXP = 0f;
        cIn.mEXPTNL = 100f;
        break;
      } else {
				cIn.mEXP -= cIn.mEXPTNL;
				cIn.mEXPTNL = cFormulaManagerTQ.calcEXPTNL_CreatureParty(cIn);
				// The level-up handler runs first, so the points use the new level. Reaching level
				// 4 adds 20 pet points.
				petPointsGained += cIn.mLevel * 5f;
			}
		}

		//If leveled up - various things to check.
		if (leveledUp == true) {
      // All level-up follow-ups run once per call, however many levels were gained: stat
      // recalculation, log entry, level-up status, the pet trainer's Monster Rearing skill EXP
      // (scaled randomly by 0.9 to 1.1), and the achievement notice.
      cIn.mLinkedEntity.recalc_Entity(true);
			cVisualLogManager.addGeneric(cLanguage.creature_LeveledUp(cIn));
			bool valueTrue = false;
			status_Add(cIn.mLinkedEntity, DBStatus.mStatusDataDefault_CreatureLeveledUp, ref valueTrue);
			//Grant pet trainer PET points.
			if (petPointsGained > 0f) {
				skill_GiveExp(cIn.mCreatureParty_BelongToPartyLeader, DBSkillTQ.rMonster_Rearing, petPointsGained, cUtil.randomFloat(0.9f, 1.1f));
			}
			DBAchievementTQ.notify_CreatureLeveledUp(cIn);
		}
		return expToGive;
	}

	/// <summary>
	/// Changes the faction of an entity's backing record. A placeholder takes precedence over an
	/// entity type. If neither is linked, nothing changes. When resetCombatAINow is true, the
	/// combat target is cleared and recomputed straight away, so hostility takes effect this call
	/// rather than on the next AI pass.
	/// </summary>
	public static void faction_ChangeEnemy(cEntity e, cFactionData f, bool resetCombatAINow) {
		if (e.mLinkedPlaceholder != null) {
			e.mLinkedPlaceholder.mCurrentFaction = f;
			if (resetCombatAINow == true) { e.mAI_CombatTarget = null; cAIManagerTQ.aiMacro_UpdateCombatTarget(e, false); }
			return;
		}
		if (e.mLinkedEntityType != null) {
			e.mLinkedEntityType.mCurrentFaction = f;
			// For the entity-type case, the combat reset targets the type's generated entity
			// rather than e itself.
			if (resetCombatAINow == true) { e.mLinkedEntityType.mGeneratedEntity.mAI_CombatTarget = null; cAIManagerTQ.aiMacro_UpdateCombatTarget(e.mLinkedEntityType.mGeneratedEntity, false); }
			return;
		}
	}

	/// <summary>
	/// Only marks the entity as falling. Landing is handled by fall_HandleFinishedFalling.
	/// </summary>
	public static void fall_RequestFall(cEntity e) {
		e.mIsFalling = true;
	}

	/// <summary>
	/// Ends a fall. Entities with player data have their input state reset and are returned to
	/// their last known safe position with a -0.32 HP percent change. Entities without player data
	/// are force-killed, with the kill flagged as not legitimate.
	/// </summary>
	public static void fall_HandleFinishedFalling(cEntity e) {
		if (e.mPlayerData != null) {
			e.mIsFalling = false;
			//Reset movement.
			if (e.mControlledByPlayer != null) {
				e.mControlledByPlayer.mInputManager_Mem.reset_Everything(true, false);
			}
			//Handle map state.
			if (e.mPlayerData.mLastKnownSafePosition.mMapIndex < 0) {
				modifyHP_Percent(e, -1);
				return;
			}
			teleport_SendEntityTo(e, e.mPlayerData.mLastKnownSafePosition.mX, e.mPlayerData.mLastKnownSafePosition.mY, -1, true);
			modifyHP_Percent(e, -0.32f);
			return;
		} else {
			//Else, kill enemy.
			e.setLegitimateKill_False();
			e.mIsFalling = false;
			death_ForceKill_UsuallyForEnemyOnly(e, false);
		}
	}

  /// <summary>
  /// Opens the full map in fast-travel mode for the player, or for the main player when none is
  /// given. The POI array passed is null, so no POI list is supplied.
  /// </summary>
  public static void fastTravel_Setup(cPlayer p) {
		if (p == null) { p = cPlayer.getMainPlayer(); }
		//Optional passed in POIs?
		cPOIData[] poiArrIn = null;
		cWindow_Fullmap.mSpecificClassInstance.setActive_Context_FastTravel(p, poiArrIn);
  }

  /// <summary>
  /// Asks for confirmation with a yes/no message. The yes action carries the POI's database index
  /// and leads to fastTravel_DoubleCheckIfWantToGoToPOI_Fulfil.
  /// </summary>
  public static void fastTravel_DoubleCheckIfWantToGoToPOI(cPlayer player, cPOIData p) {
    cWindow_Message.mSpecificClassInstance.reqNew_YES_NO(player, cLanguage.fastTravel_Prompt(p), cAction.crFastTravel_PromptFulfil(p.mIndexInDatabase, null), null, "Fast Travel");
  }

  public static void fastTravel_DoubleCheckIfWantToGoToPOI_Fulfil(cPlayer player, int poiIndexIn) {
		//Close GUI.
		cWindow_Fullmap.mSpecificClassInstance.setActive(false, true);
    cPOIData d = DBPOI.getSafe(poiIndexIn);
    if (d == null) { return; }
    if (player == null) { player = cPlayer.getMainPlayer(); }
    if (player == null) { return; }
    cGUIManager.closeAllFromMapChange();
    // Every player entity is sent to the POI's map position, shifted by the configured arrival
    // tile offset.
    teleport_SendAllPlayerEntitiesTo(d.mMapPosition_NonDiscovery.mX + cGameSettings.MAPOBJECT_FASTTRAVEL_ARRIVAL_TILEOFFSET_X, d.mMapPosition_NonDiscovery.mY + cGameSettings.MAPOBJECT_FASTTRAVEL_ARRIVAL_TILEOFFSET_Y, d.mMapPosition_NonDiscovery.mMapIndex, null);
    // The fare of 2000 currency is taken from the confirming player's controlled entity only, and
    // is logged with the destination.
    player.mCurrentlyControllingEntity.mInventory.removeQuantity(DBItem.mCurrencyItemData, 2000L, true);
    cLanguage.fastTravel_Spent_VisualLog(DBItem.mCurrencyItemData, 2000L, d);
  }

  /// <summary>
  /// Records a caught fish in the fishing journal. It bumps the catch count, tracks the largest
  /// size and huge catches, and reports both through the out flags. The completion reward goes to
  /// all players only on the catch that takes the journal entry from below full to full.
  /// </summary>
  public static void fishing_NotifyCaught(cPlayer player, cFishingAreaData fishingAreaIn, cItemData fishItemData, float cmSizeIn, float fishScaleIn_0To1, out bool newRecordSet, out bool hasCaughtHugeOne) {
    cFishingGameManager.fullyInit();
    if (fishingAreaIn != null) {
      fishingAreaIn.mHasCaughtFishHere = true;
		}

    float preCompletion = cFormulaManagerTQ.journal_Fishing_CalcCompletion(fishItemData.mFishingData);
    //Update item stats. Done before add exp too.
    fishItemData.mFishingData.mNumberCaught = Mathf.Min(fishItemData.mFishingData.mNumberCaught + 1, fishItemData.mFishingData.mTotalNeededForJournalCompletion);
    if (cmSizeIn > fishItemData.mFishingData.mLargestFoundCM) {
      fishItemData.mFishingData.mLargestFoundCM = cmSizeIn;
      newRecordSet = true;
    } else {
      newRecordSet = false;
    }
    // A size scale of 0.91 or more counts as a huge catch. This is compared against the scale, not
    // the centimetre size.
    if (fishScaleIn_0To1 >= 0.91f) {
      fishItemData.mFishingData.mHasCaughtHugeOne = true;
      hasCaughtHugeOne = true;
    } else {
      hasCaughtHugeOne = false;
    }
    if (preCompletion < 1f && cFormulaManagerTQ.journal_Fishing_CalcCompletion(fishItemData.mFishingData) >= 1f) {
      cFishingGameManager.fishingJournal_HaveAllEntriesBeenComplete_Slow();
      reward_Give_AllPlayers(fishItemData.mFishingData.mRewardForCompletion, true);
    }
  }
}
