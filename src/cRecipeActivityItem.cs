/// <summary>
/// Holds one item and its current quantity for a crafting activity, plus per-item points data. set
/// keeps the previous crafting-window slot when given a negative index.
/// </summary>
public class cRecipeActivityItem
{
    public cItemData mItemData;
    public long mQuantityCurrent;
    public long mQuantity_NeededPerEach1RecipeItem;
    public int mIndexInCraftingWindow;

    public float mPointsPerItem_AtTimeOfStartActivity;
    public bool mPointsBased_WeakestFoundCheck = false;

    public void set(cItemData itemDataIn, long quantityIn, int itemSlotIndexIn = -1)
    {
        mItemData = itemDataIn;
        mQuantityCurrent = quantityIn;

        if (itemSlotIndexIn >= 0)
        {
            mIndexInCraftingWindow = itemSlotIndexIn;
        }
    }
    public void reset()
    {
        mItemData = null;
        mQuantityCurrent = 0;
        mIndexInCraftingWindow = 0;
    }
}
