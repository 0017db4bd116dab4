
/// <summary>
/// Reserves room for six fishing areas but creates none. crF turns a top-left tile and a full size
/// into a centre tile and half extents for the base cr.
/// </summary>
public class DBFishingAreaTQ : DBFishingArea{


	// ---------------------------------------------- CONSTANTS ----------------------------------------------
	public DBFishingAreaTQ(){ mInstance=this; }


	// ---------------------------------------------- DATABASE ----------------------------------------------
	public override void loadDatabase(){// Must match slot size.

		setArraySize (6);



		cUtil.log("Database Fishing Area TQ loaded! Total="+mTotal);
	}

	public static cFishingAreaData crF( int indexIn, int mapIndexIn, int tileX_LEFT, int tileY_TOP, float widthTotal, float heightTotal, cPOIData nearbyPOIData, cItemData[] fishItemDataArray) {

		// For example, tileX_LEFT 10 and widthTotal 5 give centre (int)12.5 = 12 and half width
		// 2.5.
		return DBFishingArea.cr (mapIndexIn, (int)(tileX_LEFT+(widthTotal*0.5f)), (int)(tileY_TOP+(heightTotal*0.5f)), (widthTotal*0.5f),(heightTotal*0.5f),nearbyPOIData,fishItemDataArray);
	}
}
