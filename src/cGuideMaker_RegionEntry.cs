/// <summary>
/// Builds one entity entry per DBEntity.mData element for a region. reset clears the HTML-written
/// flag, entity total and average, returns lowest and highest level to -1, and zeroes every entity
/// entry's count.
/// </summary>
public class cGuideMaker_RegionEntry
{
	public cGuideMaker_RegionEntry(cPOIData regionIn)
	{
		this.mRegion = regionIn;
		this.mEntityDataArray = new cGuideMaker_EntityEntry[DBEntity.mTotal];
		for (int i = 0; i < this.mEntityDataArray.Length; i++)
		{
			this.mEntityDataArray[i] = new cGuideMaker_EntityEntry(DBEntity.mData[i]);
		}
	}

	public void reset()
	{
		this.mHasWrittenToHTML = false;
		this.mEntity_LevelLowest = -1;
		this.mEntity_LevelHighest = -1;
		this.mEntity_Total = 0;
		this.mEntity_LevelAverage = 0f;
		for (int i = 0; i < this.mEntityDataArray.Length; i++)
		{
			this.mEntityDataArray[i].reset();
		}
	}

	public cPOIData mRegion;

	public bool mHasWrittenToHTML;

	public cGuideMaker_EntityEntry[] mEntityDataArray;

	public int mEntity_Total;

	public int mEntity_LevelLowest = -1;

	public int mEntity_LevelHighest = -1;

	public float mEntity_LevelAverage;
}
