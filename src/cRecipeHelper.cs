/*
 * Fills a crafting window's slots from a player's inventory for a recipe, computes how many times
 * the recipe can be crafted, and bakes the per-slot quantities that a craft will consume. Generic
 * recipes list fixed ingredients with per-craft quantities, while points-based recipes accept
 * items of a priority craft type and sum their points against a per-craft requirement. Each method
 * branches on the recipe's mType in the same way. The window's mItemDataSlots holds what sits in
 * each slot; the sync step writes mInvSlots for display and
 * mJustBeforeCraft_BakedQuantitiesToUseForCrafting for the craft itself. Flexible extras and buff
 * items follow their own rules in each branch.
 */
using UnityEngine;

public class cRecipeHelper {

    //OVERRIDES ITEMS THAT WERE NOT CHANGED INTO ALREADY******
    public static void autoPickItems_FromRecipe(cInventory playerInv, cWindow_Crafting craftingWindowIn, cRecipeData recipeIn) {
        // A null recipe leaves the window untouched.
        if (recipeIn == null) {
            return;
        }

        //=NORMAL CRAFTING = JUST PICK WHATEVER IS IN THE INGREDIENTS LIST
        if (recipeIn.mType == DBRecipe.BASETYPE_GENERIC) {
            //BUFF
            cItemData buff_cd = null;

            // Every slot is cleared here. If several slots hold a buff, the last one scanned is
            // the one remembered for re-adding at the end.
            for (int i = 0; i < craftingWindowIn.mItemDataSlots.mCurrentTotalSlots; i++) {
                if (craftingWindowIn.mItemDataSlots.mItemDataSlot[i] != null && craftingWindowIn.mItemDataSlots.mItemDataSlot[i].isCraftingItem_IsBuff() == true) {
                    buff_cd = craftingWindowIn.mItemDataSlots.mItemDataSlot[i];
                }
                craftingWindowIn.setItemSlot_Final(i, null);
            }

            int data_slot_index = 0;

            //Add Ingredients
            for (int i = 0; i < recipeIn.mIngredients.Length; i++) {
                playerInv.findFirstItemWithItemData(recipeIn.mIngredients[i].mItemData);
                craftingWindowIn.setItemSlot_Final(data_slot_index, recipeIn.mIngredients[i].mItemData);
                data_slot_index++;
            }

            //Add Extras, ONLY if prev was not found/
            if (recipeIn.mIngredients_ExtraThatsFlexible != null) {
                // The first extra the player owns takes the next slot and ends the loop. If the
                // first listed extra is not owned it is placed as a placeholder without advancing
                // the index, so a later owned extra writes over that same slot.
                for (int i = 0; i < recipeIn.mIngredients_ExtraThatsFlexible.Length; i++) {
                    if (playerInv.findFirstItemWithItemData(recipeIn.mIngredients_ExtraThatsFlexible[i].mItemData) != null) {
                        //if I found any, then set it into the craft data.
                        craftingWindowIn.setItemSlot_Final(data_slot_index, recipeIn.mIngredients_ExtraThatsFlexible[i].mItemData);
                        data_slot_index++;
                        break;
                    }
                    //Else, IF IT DIDNT FIND ANY, then just use the place holder, show the player the user that he also needs it.
                    else if(i == 0) {
                        craftingWindowIn.setItemSlot_Final(data_slot_index, recipeIn.mIngredients_ExtraThatsFlexible[i].mItemData);
                    }
                }
            }

            // The remembered buff is put back only if the inventory still holds one.
            if (buff_cd != null) {
                if (playerInv.findFirstItemWithItemData(buff_cd) != null) {
                    craftingWindowIn.setItemSlot_Final(data_slot_index, buff_cd);
                }
            }
        }
        //=POINTS BASED = PICK WHATEVER AN ITEM THATS COMPATIBLE BASED ON CRAFT TYPE
        else if (recipeIn.mType == DBRecipe.BASETYPE_POINTSBASED) {
            cItemData itemToAlwaysIgnore_FromExtrasList_Priority = null;

            cItem itemInSlot;

            //COMPUTE WHAT TO DO WITH EXTRAS
            if (recipeIn.mExtraIngredientsThatsFlexible_AtLeastOneIsRequired == true && recipeIn.mIngredients_ExtraThatsFlexible != null) {
                bool _belowSlotFound_for_ExtraIng = false;
                //CHECK FOR IF THE CURRENT SLOTS ALREADY HAS A COMPATIBLE PRIORITY EXTRAS, SAVE THAT AS IT WILL PRIORITIZE WHAT WE ALREADY HAVE
                for (int i=0;i< craftingWindowIn.mItemDataSlots.mCurrentTotalSlots;i++) {
                    if(craftingWindowIn.mItemDataSlots.mItemDataSlot[i] != null) {
                        if(recipeIn.isItemInsideExtraIngredients(craftingWindowIn.mItemDataSlots.mItemDataSlot[i]) == true) {
                            if(_belowSlotFound_for_ExtraIng == false) {
                                itemToAlwaysIgnore_FromExtrasList_Priority = craftingWindowIn.mItemDataSlots.mItemDataSlot[i];
                                _belowSlotFound_for_ExtraIng = true;
                            }
                            else {
                                craftingWindowIn.setItemSlot_Final(i, null); //not first = put null
                            }
                        }
                    }
                }

                //Select the Extra to put in the crafting table now.
                if (itemToAlwaysIgnore_FromExtrasList_Priority == null) {
                    // With no extra already slotted, the list is scanned from its last entry
                    // backwards, so later entries win. The first owned one goes into the next
                    // empty slot, or into slot 0 if the window is full.
                    for (int i = recipeIn.mIngredients_ExtraThatsFlexible.Length - 1; i >= 0; i--) {
                        cItem _itemFound = playerInv.findFirstItemWithItemData(recipeIn.mIngredients_ExtraThatsFlexible[i].mItemData);
                        if (_itemFound != null) {
                            itemToAlwaysIgnore_FromExtrasList_Priority = _itemFound.mItemData;
                            //Apply to slot now - priortize putting it in the first prio slot that is inactive
                            int _slotIndex = craftingWindowIn.mItemDataSlots.getNextEmptySlotIndex();
                            if(_slotIndex < 0) {
                                _slotIndex = 0;
                            }
                            craftingWindowIn.setItemSlot_Final(_slotIndex, _itemFound.mItemData);
                            break;
                        }
                    }
                }

            }

            //Check for incompatible, remove anything current slot that is NOT the craft type needed
            for (int i = 0; i < craftingWindowIn.mItemDataSlots.mCurrentTotalSlots; i++) {
                // The kept extra is compared by reference and spared. Any other item is cleared
                // only if it has no craft data, or if it is both of another craft type and without
                // the recipe's related skill; either match is enough to stay.
                if (craftingWindowIn.mItemDataSlots.mItemDataSlot[i] != null && craftingWindowIn.mItemDataSlots.mItemDataSlot[i] != itemToAlwaysIgnore_FromExtrasList_Priority) {
                    if (craftingWindowIn.mItemDataSlots.mItemDataSlot[i].mCraftData_CanBeNull == null || craftingWindowIn.mItemDataSlots.mItemDataSlot[i].mCraftData_CanBeNull.mCraftTypeIndex != recipeIn.mIngredients_PointsBased_ItemCraftType_Priority) { //not the right type
                        if (craftingWindowIn.mItemDataSlots.mItemDataSlot[i].mCraftData_CanBeNull == null || craftingWindowIn.mItemDataSlots.mItemDataSlot[i].mCraftData_CanBeNull.hasSkill(recipeIn.mRelatedSkill) == false) { //not relevant also
                            //ok this is not what we need, clear it
                            craftingWindowIn.setItemSlot_Final(i, null);
                        }
                    }
                }
            }

            //Find Next available slot 
            int _nextFreeSlotIndex = craftingWindowIn.mItemDataSlots.getNextEmptySlotIndex();

            //Finally, find matching items from inventory and fill the crafting, 
            for (int i = 0; i < playerInv.mTotalInArray; i++) {
                if (_nextFreeSlotIndex < 0) {
                    break;
                }

                itemInSlot = playerInv.mItem[i];

                if (itemInSlot != null && itemInSlot.mPooled_IsActive == true && itemInSlot.mItemData != null && itemInSlot.mItemData.mCraftData_CanBeNull != null) {
                    if (itemInSlot.mItemData.mCraftData_CanBeNull.mCraftTypeIndex == recipeIn.mIngredients_PointsBased_ItemCraftType_Priority) {
                        craftingWindowIn.setItemSlot_Final(_nextFreeSlotIndex, itemInSlot.mItemData);
                        _nextFreeSlotIndex = craftingWindowIn.mItemDataSlots.getNextEmptySlotIndex();
                    }
                }
            }
        }

    }

    //called on sync
    public static int calcMaxQuantityCraftable(cRecipeData r, cInventory inv, float pointsCalculatedTotalIn, cWindow_Crafting w) {
        // Returns 0 for a null inventory. For generic recipes the result is the smallest count
        // across fixed ingredients of inventory quantity divided by quantity needed: 7 owned at 2
        // each gives 3 and 10 owned at 5 each gives 2, so the result is 2. Each fixed ingredient
        // must already be in a window slot or the result is 0. Points-based recipes divide
        // pointsCalculatedTotalIn by the per-craft points required.
        if (inv == null) {
            return 0;
        }

        // -1 means no cap. It is only ever set to 1, by the points-based branch when an unneeded
        // elemental buff sits in a slot.
        int _maxQuantityCraftablePossible_0is999 = -1;

        //-NORMAL ELEMENTS
        if (r.mType == DBRecipe.BASETYPE_GENERIC) {
            // -100 marks that no count has been taken yet, so the first ingredient's count is
            // accepted whatever it is.
            long _maxQuantityCraftable_0is999 = -100;
            long _tempQuantityCraftable_0is999 = 0;

            for (int i = 0; i < r.mIngredients.Length; i++) {

                //Check first if we have required normal ingredients in crafting table at all.
                if (w.mItemDataSlots.getSlotIndexFromItemData(r.mIngredients[i].mItemData) < 0) {
                    return 0;
                }

                // Integer division drops the remainder, so 5 owned at 2 per craft counts as 2.
                _tempQuantityCraftable_0is999 = inv.getQuantity(r.mIngredients[i].mItemData) / r.mIngredients[i].mQuantityNeeded;
                if (_tempQuantityCraftable_0is999 < _maxQuantityCraftable_0is999 || _maxQuantityCraftable_0is999 == -100) {
                    _maxQuantityCraftable_0is999 = _tempQuantityCraftable_0is999;
                }
            }

            if (r.mIngredients_ExtraThatsFlexible != null) {
                //-Fetch the Extras, there needs to be at least one in the inventory
                bool _atLeastOneFoundInInv = false;

                // Only extras already in a window slot count. The first one with a positive count
                // both lowers the running minimum and ends the search, so extras further down the
                // list are not checked.
                for (int i = 0; i < r.mIngredients_ExtraThatsFlexible.Length; i++) {

                    if (w.mItemDataSlots.getSlotIndexFromItemData(r.mIngredients_ExtraThatsFlexible[i].mItemData) >= 0) {
                        _tempQuantityCraftable_0is999 = inv.getQuantity(r.mIngredients_ExtraThatsFlexible[i].mItemData) / r.mIngredients_ExtraThatsFlexible[i].mQuantityNeeded;
                        if (_tempQuantityCraftable_0is999 > 0) {
                            if (_tempQuantityCraftable_0is999 < _maxQuantityCraftable_0is999 || _maxQuantityCraftable_0is999 == -100) {
                                _maxQuantityCraftable_0is999 = _tempQuantityCraftable_0is999;
                            }
                            _atLeastOneFoundInInv = true;
                            break;
                        }
                    }
                }

                // When the recipe lists extras, at least one must be both slotted and owned, or
                // nothing can be crafted.
                if (_atLeastOneFoundInInv == false) {
                    return 0;
                }
            }

            // An elemental buff in a slot that is not one of the recipe's necessary ingredients
            // limits the result to a single craft.
            if (_maxQuantityCraftable_0is999 > 0) { //SPECIAL CASE
                for (int i = 0; i < w.mItemDataSlots.mItemDataSlot.Length; i++) {
                    if (w.mItemDataSlots.mItemDataSlot[i] != null && w.mItemDataSlots.mItemDataSlot[i].mCraftData_CanBeNull != null) {
                        if (w.mItemDataSlots.mItemDataSlot[i].mCraftData_CanBeNull.mCraftBuff == DBRecipe.CRAFTBUFF_ELEMENTALBUFF) { //protective is not relevant to ingredients
                            if (r.isNecessaryIngredient(w.mItemDataSlots.mItemDataSlot[i]) == false) {
                                return 1;
                            }
                            //otherwise IS relevant in this case, so continue as normal
                        }
                    }
                }
            }


            // Counts at or above 999 are reported as 999.
            if (_maxQuantityCraftable_0is999 >= 999) { //USE 999 AS CAP
                return 999;
            }
            else { //ELSE USE WHATEVER IS CALCULATED
                return (int) _maxQuantityCraftable_0is999;
            }
        }
        //-POINTS BASED
        else if (r.mType == DBRecipe.BASETYPE_POINTSBASED) {
            //Check if any of the items used in the stuffs
            bool _craftItemMatchIsPresent_phase1 = false;

            //Need to check if the extra ingredient is even found - IF NOT FOUND, SET MAX QUANTITY TO ZERO.
            bool _ingredientsMustIncludeExtra = r.mExtraIngredientsThatsFlexible_AtLeastOneIsRequired;
            // Sums the inventory quantity of every slotted item flagged as the required extra
            // kind, counted only when the recipe requires an extra.
            long _extraIngredientsQuantityFound = 0;

            // Scans the whole slot array rather than stopping at mCurrentTotalSlots.
            for (int i = 0; i < w.mItemDataSlots.mItemDataSlot.Length; i++) {
                if (w.mItemDataSlots.mItemDataSlot[i] != null && w.mItemDataSlots.mItemDataSlot[i].mCraftData_CanBeNull != null) {
                    //PROTECTIVE NOT RELEVANT HERE
                    if (w.mItemDataSlots.mItemDataSlot[i].mCraftData_CanBeNull.mCraftBuff == DBRecipe.CRAFTBUFF_EXTRAINGREDIENTTHATISREQUIRED) {
                        if (_ingredientsMustIncludeExtra) {
                            _extraIngredientsQuantityFound += inv.getQuantity(w.mItemDataSlots.mItemDataSlot[i]);
                        }
                    }
                    else {
                        if (w.mItemDataSlots.mItemDataSlot[i].mCraftData_CanBeNull.mCraftBuff == DBRecipe.CRAFTBUFF_ELEMENTALBUFF) { //protective is not relevant to ingredients
                            if (r.isNecessaryIngredient(w.mItemDataSlots.mItemDataSlot[i]) == false) {
                                _maxQuantityCraftablePossible_0is999 = 1;
                            }
                            //otherwise IS relevant in this case, so continue as normal
                        }

                        // At least one slotted item of the recipe's priority craft type is needed;
                        // without one the result is 0.
                        if (w.mItemDataSlots.mItemDataSlot[i].mCraftData_CanBeNull.mCraftTypeIndex == r.mIngredients_PointsBased_ItemCraftType_Priority) {
                            _craftItemMatchIsPresent_phase1 = true;
                        }
                    }
                }
            }

            if (_craftItemMatchIsPresent_phase1 == true) {
                //Buffs will just be 1 point max
                if (_maxQuantityCraftablePossible_0is999 >= 0) {
                    int _pointsCount = (int) (pointsCalculatedTotalIn / r.mIngredients_PointsBased_PointsRequired);
                    if (_ingredientsMustIncludeExtra == true && _extraIngredientsQuantityFound < 1) {
                        _pointsCount = 0;
                    }
                    return Mathf.Min(_maxQuantityCraftablePossible_0is999, _pointsCount);
                }

                // With a required extra, the points count is limited by the total extra quantity,
                // which is capped at 9999 before the int cast. For example, 35 points at 10 per
                // craft gives 3, and 2 extras owned gives 2.
                if (_ingredientsMustIncludeExtra == true) {
                    int _normalCount = (int) (pointsCalculatedTotalIn / r.mIngredients_PointsBased_PointsRequired);
                    int _extraIngCount = (_extraIngredientsQuantityFound > 9999 ? 9999 : (int) _extraIngredientsQuantityFound);

                    cUtil.log("NormalQuan = " + _normalCount.ToString() + ", quanByExtraIngredients=" + _extraIngCount.ToString());

                    return Mathf.Min(_normalCount, _extraIngCount);
                }
                else {
                    return (int) (pointsCalculatedTotalIn / r.mIngredients_PointsBased_PointsRequired);
                }
            }
            return 0;
        }

        return 0;
    }

    //called on SYNC
    public static void sync_EnsureHasRightAmountOfIngredients(cWindow_Crafting w, cRecipeData r, bool canDoTheRecipe, ref bool hasAtLeastOneItem) {
        // hasAtLeastOneItem is only ever set to true here, so the caller decides its starting
        // value. With no recipe the slots are left as they are and only that flag is updated.
        if (r == null) {
            for (int i = 0; i < w.mItemDataSlots.mCurrentTotalSlots; i++) {
                if (w.mItemDataSlots.mItemDataSlot[i] != null) {
                    hasAtLeastOneItem = true;
                    break;
                }
            }
            return;
        }

        cRecipeData_Ingredient _foundIng;
        _foundIng = null;

        if (r.mType == DBRecipe.BASETYPE_GENERIC) {
            for (int i = 0; i < w.mItemDataSlots.mCurrentTotalSlots; i++) {
                if (canDoTheRecipe && w.mItemDataSlots.mItemDataSlot[i] != null) {
                    // Ingredients are looked up in the window's mRecipeResolvedCurrent rather than
                    // in r. The need is the per-craft quantity times the requested quantity, so 3
                    // per craft at 4 requested gives 12. The slot is marked sufficient when the
                    // controlled entity's inventory holds at least that many.
                    _foundIng = w.mRecipeResolvedCurrent.findIngredient(w.mItemDataSlots.mItemDataSlot[i]);
                    if (_foundIng != null) {
                        int _quanNeeded = _foundIng.mQuantityNeeded * w.mCurrentRequestedQuantity;
                        bool _quanIsSufficient = w.mLinkedPlayer.mCurrentlyControllingEntity.mInventory.getQuantity(_foundIng.mItemData) >= _quanNeeded;

                        w.mInvSlots[i].setFromItemData_Crafting(w.mItemDataSlots.mItemDataSlot[i], _quanNeeded, false, _quanIsSufficient);
                        w.mItemDataSlots.mJustBeforeCraft_BakedQuantitiesToUseForCrafting[i] = _quanNeeded;
                    }
                    //Special rule = IF ITS A BUFF, BE THAT IS IS ALWAYS ONE
                    else if (w.mItemDataSlots.mItemDataSlot[i].isCraftingItem_IsBuff() == true) {
                        // A buff that is not a listed ingredient always uses exactly one, whatever
                        // quantity is requested.
                        bool _quanIsSufficient = w.mLinkedPlayer.mCurrentlyControllingEntity.mInventory.getQuantity(w.mItemDataSlots.mItemDataSlot[i]) >= 1;
                        w.mInvSlots[i].setFromItemData_Crafting(w.mItemDataSlots.mItemDataSlot[i], 1, false, _quanIsSufficient);
                        w.mItemDataSlots.mJustBeforeCraft_BakedQuantitiesToUseForCrafting[i] = 1;
                    }
                    else {
                        // A slotted item that is neither an ingredient nor a buff is shown as
                        // empty, and no baked quantity is written for it.
                        w.mInvSlots[i].setFromItemData_Crafting(null, 0, false, true);
                    }
                }
                else {
                    // When the recipe cannot be done or the slot is empty, the item is shown with
                    // quantity 0 and the baked quantity is left as it was.
                    w.mInvSlots[i].setFromItemData_Crafting(w.mItemDataSlots.mItemDataSlot[i], 0, true, true);
                }

                if (w.mItemDataSlots.mItemDataSlot[i] != null) {
                    hasAtLeastOneItem = true;
                }

            }
        }
        else if (r.mType == DBRecipe.BASETYPE_POINTSBASED) {
            // Points needed for the whole request: 10 per craft at 3 requested is 30. This running
            // total is reduced slot by slot, so earlier slots are drawn on first.
            float _pointsRequired = r.mIngredients_PointsBased_PointsRequired * w.mCurrentRequestedQuantity;
            cUtil.log("required points = " + _pointsRequired.ToString());
            for (int i = 0; i < w.mItemDataSlots.mCurrentTotalSlots; i++) {

                // The baked quantity starts at 0, so slots that are skipped or cleared below
                // contribute nothing.
                w.mItemDataSlots.mJustBeforeCraft_BakedQuantitiesToUseForCrafting[i] = 0;

                if (w.mItemDataSlots.mItemDataSlot[i] == null) { //if doesnt exist, just hide it, no point for this crafting theme
                    w.mInvSlots[i].setFromItemData_Crafting(null, 0, true, true);
                }
                else {//if exist
                    if (canDoTheRecipe) {
                        if (w.mItemDataSlots.mItemDataSlot[i] != null) {
                            // Buffs take one each and skip the points accounting.
                            if (w.mItemDataSlots.mItemDataSlot[i].mCraftData_CanBeNull != null && w.mItemDataSlots.mItemDataSlot[i].mCraftData_CanBeNull.isBuff() == true) {
                                w.mItemDataSlots.mJustBeforeCraft_BakedQuantitiesToUseForCrafting[i] = 1;
                                w.mInvSlots[i].setFromItemData_Crafting(w.mItemDataSlots.mItemDataSlot[i], 1, false, true);
                                hasAtLeastOneItem = true;
                                continue;
                            }
                        }

                        // Once earlier slots have covered the points, later items stay shown but
                        // consume 0.
                        if (_pointsRequired <= 0) {
                            w.mInvSlots[i].setFromItemData_Crafting(w.mItemDataSlots.mItemDataSlot[i], 0, false, true);
                            hasAtLeastOneItem = true;
                            continue;
                        }

                        bool _isValidType = false;
                        // Points for a single item come from the craft formula, using the item's
                        // craft data, the recipe's priority craft type and the controlled entity's
                        // mSkill entry for the window's related skill.
                        float _pointsProvided = cFormulaManagerTQ.craft_CalculateCraftPointsBasedOnItem(w.mItemDataSlots.mItemDataSlot[i].mCraftData_CanBeNull, 1, r.mIngredients_PointsBased_ItemCraftType_Priority, w.mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData.mSkill[w.mRelatedSkillData.mIndexInDatabase], ref _isValidType);
                        // A negative value removes the item from the slot and zeroes its temporary
                        // quantity. The continue also skips the hasAtLeastOneItem check for it.
                        if (_pointsProvided < 0) {
                            w.mItemDataSlots.mItemDataSlot[i] = null;
                            w.mItemDataSlots.mCalculatedQuantitiesTemp_UseForCalculatingMaxQuantityOnly[i] = 0;
                            w.mInvSlots[i].setFromItemData_Crafting(w.mItemDataSlots.mItemDataSlot[i], 0, true, true);
                            continue;
                        }

                        // The quantity available in this slot, as gathered for the max-quantity
                        // calculation.
                        long _quantityToKeep = w.mItemDataSlots.mCalculatedQuantitiesTemp_UseForCalculatingMaxQuantityOnly[i];
                        if ((_quantityToKeep * _pointsProvided) > _pointsRequired) { //we will need to chop it
                            // The number needed is rounded up to cover any remainder. For
                            // example, 25 points still needed at 10 per item keeps 3. It is never
                            // more than the quantity available.
                            long _quantityKept = (long) Mathf.Ceil(_pointsRequired / _pointsProvided);
                            if (_quantityKept > _quantityToKeep) {
                                _quantityKept = _quantityToKeep;
                            }

                            w.mInvSlots[i].setFromItemData_Crafting(w.mItemDataSlots.mItemDataSlot[i], _quantityKept, false, true);
                            w.mItemDataSlots.mJustBeforeCraft_BakedQuantitiesToUseForCrafting[i] = _quantityKept;
                            _pointsRequired -= _quantityKept * _pointsProvided;
                        }
                        else { //not more than the points required, just keep it all without compare
                            // Everything in the slot is used when it does not exceed what is still
                            // needed; the remaining points can then drop to exactly 0, which the
                            // check above treats as covered.
                            w.mInvSlots[i].setFromItemData_Crafting(w.mItemDataSlots.mItemDataSlot[i], _quantityToKeep, false, true);
                            w.mItemDataSlots.mJustBeforeCraft_BakedQuantitiesToUseForCrafting[i] = _quantityToKeep;
                            _pointsRequired -= _quantityToKeep * _pointsProvided;
                        }

                    }
                    else {
                        // When the recipe cannot be done, the item is shown with quantity 0 and
                        // nothing is baked.
                        w.mInvSlots[i].setFromItemData_Crafting(w.mItemDataSlots.mItemDataSlot[i], 0, true, true);
                    }
                }

                if (w.mItemDataSlots.mItemDataSlot[i] != null) {
                    hasAtLeastOneItem = true;
                }

            }
        }
    }

}
