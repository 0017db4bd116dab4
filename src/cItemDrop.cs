/// <summary>
/// One entry in a drop table: an item, a drop chance and a quantity range that getRandomQuantity
/// rolls, plus a hunting journal flag cleared for each new game.
/// </summary>
public class cItemDrop {
	public cItemData mItemData;
	public float     mChance;
	public int       mQuantityMin;
	public int       mQuantityMax;
	public bool mHuntingJournal_HasBeenFound                     = false;







	//CONSTRUCTOR
	public cItemDrop(cItemData itemDataIn, float chanceIn, int maxIn = 1, int minIn = 1) {
		mItemData                              = itemDataIn;
		mChance                                = chanceIn;
		mQuantityMin                           = minIn;
		mQuantityMax                           = maxIn;
	}

	public long getRandomQuantity() {
		if( mQuantityMax <= 1 && mQuantityMin == 1) {
			return 1;
		} else if ( mQuantityMax <= mQuantityMin) {
			return 1;
		} else {
			return cUtil.randomInt(mQuantityMin, mQuantityMax);
		}
	}

	public void resetToEmpty_ForNewGame() {
		mHuntingJournal_HasBeenFound = false;
	}
}
