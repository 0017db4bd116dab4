/*
 * Registers the two backgrounds, at ids 0 and 1, and logs the total.
 */
using UnityEngine;

public class DBBackgroundTQ : DBBackground
{
	override public void loadDatabase()
	{
		setArraySize( 50 );
		
		cr( 0, "outside_000", null, "", "" );
		cr( 1, "stairway_000", null, "", "" );
		
		
		cUtil.log( "Databse Background TQ loaded! Total=" + mTotal );
	}

	public DBBackgroundTQ() : base()
	{
		mInstance = this;
	}
}
