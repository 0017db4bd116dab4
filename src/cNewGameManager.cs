/*
 * This is a base new-game hook whose newGame_Create ignores its inputs and reports success.
 */
using UnityEngine;

public class cNewGameManager
{

    public static cNewGameManager mInstance;
    
    public virtual bool newGame_Create(cGameSaveData saveDataIn, bool saveAfter = true)
    {

        return true;

    }

}
