/// <summary>
/// Pairs one entity's data with a found count that reset() sets to zero.
/// </summary>
public class cGuideMaker_EntityEntry
{
	public cGuideMaker_EntityEntry(cEntityData e)
	{
		this.mEntityData = e;
	}

	public void reset()
	{
		this.mTotalFound = 0;
	}

	public cEntityData mEntityData;

	public int mTotalFound;

	public static int mTotalEntityInHuntingJournal;
}
