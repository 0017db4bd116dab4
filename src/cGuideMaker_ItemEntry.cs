/// <summary>
/// Records one item's data and where it is found. Treasure chests, entity drops and shops are
/// stored in fixed arrays of 8. Each _Total counter keeps rising past 8 while the array keeps only
/// the first 8; for example, 10 shops leave 8 stored and a total of 10, so readers must limit reads
/// to the array length. Recipe and fishing area keep only the last value set. Manual strings are
/// joined with ", ", so "a" then "b" gives "a, b". reset clears only mTotalFound and the chest
/// total, so new chests overwrite from index 0.
/// </summary>
public class cGuideMaker_ItemEntry
{
	public cItemData mItemData;

	public long mTotalFound;

	public cTreasureData[] mFoundInTreasureChests = new cTreasureData[8];

	public int mFoundInTreasureChests_Total;

	public cEntityData[] mFoundFromEntityDrop = new cEntityData[8];

	public int mFoundFromEntityDrop_Total;

	public cShopData[] mFoundFromShop = new cShopData[8];

	public int mFoundFromShop_Total;

	public cRecipeData mFoundFromRecipe;

	public cFishingAreaData mFoundFromFishingArea;

	public string mFoundFromManualString = "";

	public static int mTotalItemsInJournal;

	public cGuideMaker_ItemEntry(cItemData iTemp)
	{
		this.mItemData = iTemp;
	}

	public void reset()
	{
		this.mTotalFound = 0L;
		this.mFoundInTreasureChests_Total = 0;
	}

	public void addFoundInTreasureChest(cTreasureData t)
	{
		if (this.mFoundInTreasureChests_Total >= this.mFoundInTreasureChests.Length)
		{
			this.mFoundInTreasureChests_Total++;
			return;
		}
		this.mFoundInTreasureChests[this.mFoundInTreasureChests_Total] = t;
		this.mFoundInTreasureChests_Total++;
	}

	public void addFoundFromEntityDrop(cEntityData e)
	{
		if (this.mFoundFromEntityDrop_Total >= this.mFoundFromEntityDrop.Length)
		{
			this.mFoundFromEntityDrop_Total++;
			return;
		}
		this.mFoundFromEntityDrop[this.mFoundFromEntityDrop_Total] = e;
		this.mFoundFromEntityDrop_Total++;
	}

	public void addFoundFromShop(cShopData s)
	{
		if (this.mFoundFromShop_Total >= this.mFoundFromShop.Length)
		{
			this.mFoundFromShop_Total++;
			return;
		}
		this.mFoundFromShop[this.mFoundFromShop_Total] = s;
		this.mFoundFromShop_Total++;
	}

	public void addFoundFromRecipe(cRecipeData r)
	{
		this.mFoundFromRecipe = r;
	}

	public void addFoundFromFishingArea(cFishingAreaData f)
	{
		this.mFoundFromFishingArea = f;
	}

	public void addFoundFrom_ManualString(string s)
	{
		this.mFoundFromManualString += ((this.mFoundFromManualString != "") ? (", " + s) : s);
	}
}
