/*
 * Keeps a static, fixed-size table of literature entries. setArraySize allocates the table once,
 * and cr then fills it in creation order, telling each entry its own slot. get and getSafe read
 * entries back, and replaceAnyCodeInLiteratureString fills in the player's name when text is
 * shown.
 */
using System;
using UnityEngine;

public class DBLiterature
{

    public const int GUI_CONTEXT_SIGN_WOOD = 0;
    public const int GUI_CONTEXT_BOOK = 1;

    public static cLiteratureData[] mData;
    public static int mTotal;
    public static DBLiterature mInstance;

    public virtual void loadDatabase() { }

    public static void resetToEmpty_ForNewGame() {
        //Nothing so far
    }

    /// <summary>
    /// Allocates only on the first call; any later call keeps the existing array and its size.
    /// </summary>
    public static void setArraySize(int sizeIn)
    {
        if (mData == null)
        {
            mData = new cLiteratureData[sizeIn];
        }
    }

    public static cLiteratureData get(int indexIn) {
        return mData[indexIn];
    }

    /// <summary>
    /// Returns null for an out-of-range index instead of throwing, but mData must already be
    /// allocated.
    /// </summary>
    public static cLiteratureData getSafe(int indexIn) {
        if (indexIn >= 0 && indexIn < mData.Length)
        {
            return mData[indexIn];
        }
        return null;
    }

    public static string replaceAnyCodeInLiteratureString(cPlayer sourcePlayer, string s) {
        if (s.Contains("<PLAYERNAME>")) {
            string newName = "";
            // A null source falls back to the main player. If there is still no player or no
            // controlling entity, the token becomes empty, so "Hi <PLAYERNAME>" turns into "Hi ".
            if (sourcePlayer == null) {
                sourcePlayer = cPlayer.getMainPlayer();
            }
            if (sourcePlayer != null) {
                if (sourcePlayer.mCurrentlyControllingEntity != null) {
                    newName = sourcePlayer.mCurrentlyControllingEntity.getName_CharacterNameIfPossible();
                }
            }
            s = s.Replace("<PLAYERNAME>", newName);
        }
        return s;
    }

    
    public static cLiteratureData cr(int indexIn, int baseTypeIn, int guiContextIn, string titleIn, string textMain, string[] textArrayIn = null)
    {
        

        cLiteratureData literatureData = new cLiteratureData();
        // Fills the next free slot, so with an array of size 2 a third call throws
        // IndexOutOfRangeException.
        mData[mTotal] = literatureData;

        literatureData.mIndexInDatabase = mTotal;
        literatureData.mBaseType = baseTypeIn;
        literatureData.mGUIContext = guiContextIn;
        literatureData.mTitle = titleIn;
        literatureData.mText_Main = textMain;
        literatureData.mText_Array = textArrayIn;

        mTotal++;   

        return literatureData;
    }
}
