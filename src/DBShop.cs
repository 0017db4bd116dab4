/*
 * Keeps shop entries in a static array that setArraySize allocates once, cr fills in order, and
 * get or getSafe read by index.
 */
using UnityEngine;

public class DBShop {

    public static cShopData[] mData;
    public static int mTotal;

    public static DBShop mInstance;

    public virtual void loadDatabase() {

    }

    public static void setArraySize(int sizeIn) {
        // Only the first call allocates; later calls keep the existing array whatever size they
        // pass.
        if (mData == null)
            mData = new cShopData[sizeIn];
    }

    public static cShopData get(int indexIn) {
        return mData[indexIn];
    }

    //Returns null if the index is out of range
    public static cShopData getSafe(int indexIn) {
        if (indexIn >= 0 && indexIn < mData.Length) {
            return mData[indexIn];
        }
        else {
            return null;
        }
    }

    public cShopData cr(ref cShopData currShop, int arraySizeIn = 5) {
        // Needs setArraySize first. The new entry takes slot mTotal, records that index, and is
        // handed back through both the ref argument and the return value.
        mData[mTotal] = new cShopData(arraySizeIn);
        mData[mTotal].mIndexInDatabase = mTotal;
        currShop = mData[mTotal];
        mTotal++;
        return (currShop);
    }




}
