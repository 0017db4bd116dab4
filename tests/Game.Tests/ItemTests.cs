using UnityEngine;
using Xunit;
using Item = DBItemTQ.item;

// Items, inventory, equipment, shops and crafting, behind the Steam gate. Player 1's entity and its
// inventory carry over from test to test (as the game's statics do), so counts are compared with
// what was held before. The shop and recipe tables are empty in this partial program: each test
// that needs one makes it through the table's own cr.
[Collection("engine")]
public class ItemTests
{
    static cEntity Player() { return cGameSaveManager.playerEntity_Get(0); }
    static long Held(Item i) { return Player().mInventory.getQuantity(DBItem.get(i)); }
    static long Money() { return Player().mInventory.getQuantity(DBItem.mCurrencyItemData); }

    [Fact]
    public void GiveAndTakeActions_ChangeTheInventory()
    {
        GameStart.ToMainMenu();
        long before = Held(Item.ufo_Body_04);

        // As the dialogues give a reward, then as an action takes items back.
        Assert.True(cActionManager.processAction(cAction.crItemGive(Item.ufo_Body_04, 3, true), Player()));
        Assert.Equal(before + 3, Held(Item.ufo_Body_04));
        Assert.True(cActionManager.processAction(cAction.crItemTake(Item.ufo_Body_04, 2), Player()));
        Assert.Equal(before + 1, Held(Item.ufo_Body_04));
        GameStart.Frames(3);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void Inventory_StacksGrowsAndNeverGoesNegative()
    {
        GameStart.ToMainMenu();
        cInventory inv = Player().mInventory;

        // A second gift joins the first stack rather than taking a new slot.
        long before = Held(Item.ufo_Body_10);
        cActionManager.processAction(cAction.crItemGive(Item.ufo_Body_10, 2), Player());
        cActionManager.processAction(cAction.crItemGive(Item.ufo_Body_10, 5), Player());
        Assert.Equal(before + 7, Held(Item.ufo_Body_10));
        Assert.Equal(before + 7, inv.findFirstItemWithItemData(DBItem.get(Item.ufo_Body_10)).mQuantity);

        // Taking more than is held leaves none, not a debt.
        cActionManager.processAction(cAction.crItemTake(Item.ufo_Body_10, (int)before + 50), Player());
        Assert.Equal(0, Held(Item.ufo_Body_10));

        // Ids that name no item give and take nothing.
        int used = inv.mTotalInArray;
        cActionManager.processAction(new cAction(cActionManager.GAME_ITEM_GIVE, 5000, 0, null, 1), Player());
        cActionManager.processAction(new cAction(cActionManager.GAME_ITEM_TAKE, -1, 0, null, 1), Player());
        Assert.Equal(used, inv.mTotalInArray);

        // The inventory is never full: twelve new kinds, past its first ten slots, are all kept.
        for (Item i = Item.flewfie_Hat_01; i <= Item.flewfie_Hat_12; i++)
        {
            long had = Held(i);
            cActionManager.processAction(cAction.crItemGive(i, 1), Player());
            Assert.Equal(had + 1, Held(i));
        }
    }

    [Fact]
    public void UsingAnItem_WithNoUseEffect_KeepsIt()
    {
        GameStart.ToMainMenu();
        cEntity e = Player();
        cItem item = e.mInventory.addItem(DBItem.get(Item.ufo_Glass_03), 2);
        long held = Held(Item.ufo_Glass_03);

        // The table's items carry no use action: the use is refused, nothing is spent and no
        // cooldown starts.
        cGameChanger.item_RequestUseItem(item, e);
        Assert.Equal(held, Held(Item.ufo_Glass_03));
        Assert.True(e.mPlayerData.cooldown_IsReady(item.mItemData.mIndexInDatabase));

        // An item that is not held cannot be used.
        e.mInventory.removeQuantity(DBItem.get(Item.ufo_Glass_04), 1000);
        Assert.False(cGameChanger.item_RequestUseItem(DBItem.get(Item.ufo_Glass_04), e));
    }

    [Fact]
    public void EquipAndUnequip_ThroughTheCustomizersRequest()
    {
        GameStart.ToMainMenu();
        cEntity e = Player();
        int body = (int)DBEquipSlotTQ.enumEquipSlot.ufo_Body;
        cItem part = e.mInventory.addItem(DBItem.get(Item.ufo_Body_05), 1);

        Assert.True(cGameChanger.equip_RequestEquipItem_NEW(part, e, body));
        Assert.Same(part, e.mPlayerData.mEquipSlot[body].mItem);
        Assert.Equal(body, part.mEquippedToSlot);

        // No item for the slot takes the part off.
        Assert.True(cGameChanger.equip_RequestEquipItem_NEW(null, e, body));
        Assert.Null(e.mPlayerData.mEquipSlot[body].mItem);
        Assert.Equal(-1, part.mEquippedToSlot);
    }

    [Fact]
    public void Equip_OneItemASlot_AndOnlyEquipmentByDragOrUse()
    {
        GameStart.ToMainMenu();
        cEntity e = Player();
        int antenna = (int)DBEquipSlotTQ.enumEquipSlot.ufo_Antenna, glass = (int)DBEquipSlotTQ.enumEquipSlot.ufo_Glass;
        cItem first = e.mInventory.addItem(DBItem.get(Item.ufo_Antenna_03), 1);
        cItem second = e.mInventory.addItem(DBItem.get(Item.ufo_Antenna_04), 1);

        // A new part in a taken slot takes the old one off.
        cGameChanger.equip_RequestEquipItem_NEW(first, e, antenna);
        cGameChanger.equip_RequestEquipItem_NEW(second, e, antenna);
        Assert.Same(second, e.mPlayerData.mEquipSlot[antenna].mItem);
        Assert.Equal(-1, first.mEquippedToSlot);

        // An equipped part moved to another slot leaves the first one empty.
        cGameChanger.equip_RequestEquipItem_NEW(second, e, glass);
        Assert.Null(e.mPlayerData.mEquipSlot[antenna].mItem);
        Assert.Same(second, e.mPlayerData.mEquipSlot[glass].mItem);
        cGameChanger.equip_RequestEquipItem_NEW(null, e, glass);

        // Dragging or using equips equipment only; the table's consumables are refused.
        Assert.False(cGameChanger.equip_RequestEquipItem(first, e));
        Assert.Equal(-1, first.mEquippedToSlot);
    }

    [Fact]
    public void Shop_BuyAndSell_MoveMoneyAndItems()
    {
        GameStart.ToMainMenu();
        cEntity e = Player();
        cShopData shop = null;
        DBShop.mInstance.cr(ref shop);
        shop.addItem(DBItem.get(Item.ufo_Bullet_02));
        e.mInventory.addItem(DBItem.mCurrencyItemData, 10);
        long money = Money(), held = Held(Item.ufo_Bullet_02);

        // What the confirm window's submit sends. The table's prices are 0: a purchase costs at
        // least 1 each, and a sale pays at least 1 in all.
        cGameChanger.shop_Request_Confirm_Buy(e, shop, shop.getSafe(0), 3, -1, null);
        Assert.Equal(held + 3, Held(Item.ufo_Bullet_02));
        Assert.Equal(money - 3, Money());

        cGameChanger.shop_Request_Confirm_Sell(e, e.mInventory.findFirstItemWithItemData(DBItem.get(Item.ufo_Bullet_02)), 2, null);
        Assert.Equal(held + 1, Held(Item.ufo_Bullet_02));
        Assert.Equal(money - 2, Money());
    }

    [Fact]
    public void Shop_RefusesWhatCannotBePaidOrIsWorn()
    {
        GameStart.ToMainMenu();
        cEntity e = GameStart.EnterGame();
        cShopData shop = null;
        DBShop.mInstance.cr(ref shop);
        shop.addItem(DBItem.get(Item.ufo_Bullet_03));
        cWindow_ShopConfirm confirm = new GameObject("ShopConfirm").AddComponent<cWindow_ShopConfirm>();

        // The confirm window, as the shop window counts the money first: with no money it refuses,
        // and the quantity that can be bought is what the money pays for, at most 999.
        e.mInventory.removeQuantity(DBItem.mCurrencyItemData, long.MaxValue);
        e.mInventory.forceCountCurrency();
        Assert.False(confirm.setData_Buy(e, shop, shop.getSafe(0), -1, null));
        e.mInventory.addItem(DBItem.mCurrencyItemData, 1500);
        e.mInventory.forceCountCurrency();
        Assert.True(confirm.setData_Buy(e, shop, shop.getSafe(0), -1, null));
        Assert.Equal(999, confirm.mCurrentMaxQuantity);

        // A worn part is not offered for sale: the player is told, and keeps it.
        int body = (int)DBEquipSlotTQ.enumEquipSlot.ufo_Body;
        cItem part = e.mInventory.addItem(DBItem.get(Item.ufo_Body_07), 1);
        cGameChanger.equip_RequestEquipItem_NEW(part, e, body);
        cGameChanger.shop_Request_Preconfirm_Sell(e, part, null);
        Assert.Equal(cLanguage.GUI_SHOP_SELL_CANNOTSELLEQUIPPED, GameStart.Message().mDescription);
        Assert.True(part.mPooled_IsActive);
        cGameChanger.equip_RequestEquipItem_NEW(null, e, body);
    }

    [Fact]
    public void Storage_TakesItemsAndGivesThemBack()
    {
        GameStart.ToMainMenu();
        cEntity e = Player();
        cInventory bank = e.mPlayerData.mInventoryBank;
        long held = Held(Item.ufo_Antenna_05);
        cItem item = e.mInventory.addItem(DBItem.get(Item.ufo_Antenna_05), 4);

        // What the other-inventory window does when items are put in and taken out.
        cGameChanger.item_RequestGiveToOtherInventoryGUI(bank, item, e);
        Assert.Equal(held, Held(Item.ufo_Antenna_05));
        Assert.Equal(4, bank.getQuantity(DBItem.get(Item.ufo_Antenna_05)));

        cGameChanger.item_RequestTakeFromOtherInventoryGUI(bank.findFirstItemWithItemData(DBItem.get(Item.ufo_Antenna_05)), e);
        Assert.Equal(held + 4, Held(Item.ufo_Antenna_05));
        Assert.Equal(0, bank.getQuantity(DBItem.get(Item.ufo_Antenna_05)));
    }

    [Fact]
    public void Crafting_WithoutTheIngredients_IsRefusedAndTakesNothing()
    {
        GameStart.ToMainMenu();
        cEntity e = GameStart.EnterGame();
        cRecipeData recipe = null;
        DBRecipe.cr(ref recipe, DBSkillTQ.rMelee, 0, null, false, true, 0f, DBItem.get(Item.ufo_Glass_09),
            new[] { DBItem.get(Item.ufo_Glass_07), DBItem.get(Item.ufo_Glass_08) }, new[] { 2, 1 }, null, 0, 0f);
        e.mInventory.removeQuantity(DBItem.get(Item.ufo_Glass_07), long.MaxValue);
        e.mInventory.addItem(DBItem.get(Item.ufo_Glass_07), 1);
        long result = Held(Item.ufo_Glass_09);

        // The crafting window's confirm, with the recipe chosen and one of the two needed held.
        cWindow_Crafting window = new GameObject("Crafting").AddComponent<cWindow_Crafting>();
        window.setPlayer(e.mControlledByPlayer);
        window.setRecipe_DoesntAutoSync(recipe, false);
        cGameChanger.craft_StartCrafting(window);

        Assert.StartsWith(cLanguage.GUI_CRAFT_NOTENOUGHINGREDIENTS, GameStart.Message().mDescription);
        Assert.Equal(1, Held(Item.ufo_Glass_07));
        Assert.Equal(result, Held(Item.ufo_Glass_09));
    }
}
