/*
 * Animation-event targets that randomly trigger camera effects: a blur request 70 percent of the
 * time, and a glitch 60 percent of the time.
 */
using UnityEngine;

public class cCameraAffector : MonoBehaviour 
{
	public void eventUnityAnimation_ChanceOfBlur()
	{
		if(!cUtil.randomChance(0.7f)) //Chance to happen:
		{
			return;
		}
		cCamera.blur_Request(cUtil.randomFloat(0.4f, 0.86f));
    }
    public void eventUnityAnimation_ChanceOfGlitch()
    {
        if (!cUtil.randomChance(0.6f)) //Chance to happen:
        {
            return;
        }
        cGlitchManager.requestGlitch(cUtil.randomFloat(0.2f, 0.5f), false);
    }
}
