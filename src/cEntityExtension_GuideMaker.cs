using UnityEngine;

//To collect item guide information.
public class cEntityExtension_GuideMaker
{
    /// <summary>
    /// A running count that reset() sets back to zero.
    /// </summary>
    public int mTotalInGame;

    public void reset()
    {
        mTotalInGame = 0;
    }
}
