/*
 * Keeps the newest 50 log messages, newest at slot 0, and pushes the whole list to the player
 * stats window whenever one is added. init must run before any add, since adding walks the
 * preallocated entries.
 */
using UnityEngine;

public class cVisualLogManager
{
    public const int TYPE_GENERIC = 0;
    public static cVisualLogEntry[] mData;
    
    public static void init()
    {
        mData = new cVisualLogEntry[50];

        for (int a = 0; a < mData.Length; a++)
        {
            mData[a] = new cVisualLogEntry(a);
        }
    }

    public static void resetToEmpty_ForNewGame()
    {
        if (mData == null) return;

        for (int a = 0; a < mData.Length; a++)
        {
            mData[a].setActive(false);
        }
    }

    private static void addCore(int typeIn, ref string textIn)
    {
        // Shifts from the back so each slot copies the one before it before that one is
        // overwritten; the message in the last slot, index 49, is dropped.
        for (int a = mData.Length - 1; a > 0; a--)
        {
            mData[a].set(mData[a -1]);
        }

        mData[0].set(typeIn, ref textIn);
        mData[0].setActive(true);

        if (cWindow_PlayerStats.mSpecificClassInstance != null)
        {
            cWindow_PlayerStats.mSpecificClassInstance.syncVisualLog(mData);
        }
    }
      

    public static void addGeneric(string textIn)
    {
        addCore(TYPE_GENERIC, ref textIn);
    }

    public static void addQuestStarted(cQuest q)
    {
        // Hidden quests add nothing to the log.
        if(q.mHiddenFromQuestLog) return;

        string t = cLanguage.QUEST_STARTED + q.getTitle();
        addCore(TYPE_GENERIC, ref t);
    }
    
    public static void updateManual()
    {
    }
}
