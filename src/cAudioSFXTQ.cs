/*
 * Hides the base SFX init with a guarded version that only sets mHasBeenInit.
 */
using UnityEngine;

public class cAudioSFXTQ : cAudioSFX
{


	public static new void init()
	{

		//guard
		if ( mHasBeenInit )
			return;
		mHasBeenInit = true;



	}

}
