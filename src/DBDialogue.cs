/*
 * Holds a static registry of dialogue objects. setArraySize allocates once, and cr appends a
 * dialogue, attaches optional shop data and links it to its source character.
 * resetToEmpty_ForNewGame calls the reset on each of the first mTotal entries for a new game.
 */
using UnityEngine;

public class DBDialogue
{
    public static cDia[] mData;
    public static int mTotal = 0;
    public static DBDialogue mInstance;

    public virtual void loadDatabase()
    {

    }
    public static void setArraySize(int sizeIn)
    {
        if (mData == null)
        {
            mData = new cDia[sizeIn];
        }
    }
    public static cDia get(int indexIn)
    {
        return mData[indexIn];
    }
    public static cDia getSafe(int indexIn)
    {
        if (indexIn >= 0 && indexIn < mData.Length)
        {
            return mData[indexIn];
        }
        return null;
    }
    //
    //
    public static cCharacterData cr(cDia d, cCharacterData sourceCharacter, cShopData shopDataIn = null)
    {
        mData[mTotal] = d;
        d.mShopRelated = shopDataIn;

        if( sourceCharacter != null )
        {
            sourceCharacter.mDialogue = d;
        }

        mTotal++;
        // Returns the character passed in, null or not, so registration calls can be chained.
        return sourceCharacter;
    }
    public static void resetToEmpty_ForNewGame()
    {
        for (int i = 0; i < mTotal; i++)
        {
            DBDialogue.mData[i].reset_FromNewGame();
        }
    }
}
