/*
 * Registers GUI coin slots by sibling position in a static array of up to MAX_COINS, and routes
 * static notifications from map coins to them. notify_InitCoin links a map coin to the slot at its
 * index and records whether it was already collected. notify_CollectCoin finds the slot by that
 * link and plays the collect animation. notify_SceneLoaded_HideAllUnusedCoins hides unlinked
 * slots, and the whole set when none are linked. Slots off the main window never register and
 * forward their queries to the registered slot at the same index. Slots must Awake before
 * notify_InitCoin runs, and linking must finish before the scene-loaded hide.
 */
using UnityEngine;

public class cGUIModule_CollectableCoin : MonoBehaviour
{
    public const int MAX_COINS = 5;

    public cUnityAnimationHelper mAnimationHelper;

    private int mIndex = -1;

    public bool mIsOnMainWindow = true;

    private const string ANIM_IDLE_GOT = "CollectableCoinGUI_Idle";
    private const string ANIM_IDLE_NOT_GOT = "CollectableCoinGUI_IdleNotGot";
    private const string ANIM_IDLE_PREVIOUSLY_GOT = "CollectableCoinGUI_IdlePreviouslyGot";
    private const string ANIM_IDLE_COLLECT = "CollectableCoinGUI_Collect";

    [System.NonSerialized]
    public cMapObjectType_CollectableItem mLinkedCoin;

    private bool mCoinWasFoundAtStartOfLevel = false;

    public void Awake()
    {
        mAnimationHelper = new cUnityAnimationHelper(GetComponent<Animator>());
        // Siblings at index 5 or higher are not registered. A later Awake at the same index
        // replaces the earlier slot.
        mIndex = transform.GetSiblingIndex();

        if (mIsOnMainWindow)
        {
            if (mIndex >= 0 && mIndex < mInstanceArray.Length)
            {
                mInstanceArray[mIndex] = this;
            }
        }
    }

    public void OnDestroy()
    {
        if (mIndex >= 0 && mInstanceArray != null)
        {
            if (mIndex < mInstanceArray.Length)
            {
                //to avoid clearing one that was set later that happen first
                if (mInstanceArray[mIndex] == this)
                {
                    mInstanceArray[mIndex] = null;
                }
            }
        }
    }


    ////////

    static cGUIModule_CollectableCoin[] mInstanceArray = new cGUIModule_CollectableCoin[MAX_COINS];

    /// <summary>
    /// Written only by notify_SceneLoaded_HideAllUnusedCoins, so it keeps the previous scene's
    /// answer until that runs.
    /// </summary>
    static bool mCoinsFound = false;
    public static bool areCoinsCollectableOnCurrentLevel()
    {
        return mCoinsFound;
    }

    static private cGUIModule_CollectableCoin getSafe(int indexIn)
    {
        if (mInstanceArray == null)
        {
            return null;
        }
        if( indexIn < 0 || indexIn >= mInstanceArray.Length)
        {
            return null;
        }
        
        return mInstanceArray[indexIn];
    }

    /// <summary>
    /// Returns the first registered slot whose link equals coinIn, or null when none matches.
    /// </summary>
    static private cGUIModule_CollectableCoin getFromLinkedCoin( cMapObjectType_CollectableItem coinIn )
    {
        if (mInstanceArray == null)
        {
            return null;
        }

        for (int i = 0; i < mInstanceArray.Length; i++)
        {
            if( mInstanceArray[i] != null )
            {
                if (mInstanceArray[i].mLinkedCoin == coinIn ) 
                {
                    return mInstanceArray[i];
                }
            }
        }

        return null;
    }

    //////////

    public bool hasGotCoin(bool atStartOfLevel = false)
    {
        // On the main window, atStartOfLevel returns the flag captured at init; otherwise it asks
        // the linked map coin live, and a slot with no link counts as not got. Off the main window
        // it forwards to the registered slot, which is a main-window slot, so the forwarding goes
        // only one level deep.
        if (mIsOnMainWindow)
        {
            if(atStartOfLevel)
            {
                return mCoinWasFoundAtStartOfLevel;
            }else
            {
                if( mLinkedCoin != null )
                {
                    return mLinkedCoin.switch_IsActivated();
                }
            }
        }else
        {
            cGUIModule_CollectableCoin gc = getSafe(mIndex);

            if (gc != null)
            {
                return gc.hasGotCoin(atStartOfLevel);
            }
            
        }
        return false;
    }

    public bool hasGotCoin_IncludingPreviousAttempt()
    {
        // True if the coin was already collected when the level started or has been collected
        // since.
        if (mIsOnMainWindow)
        {
            if (mCoinWasFoundAtStartOfLevel)
            {
                return true;
            }
            else
            {
                if (mLinkedCoin != null)
                {
                    return mLinkedCoin.switch_IsActivated();
                }
            }
        }
        else
        {
            // notify_InitCoin reaches only registered slots, so this flag stays false off the main
            // window and the answer comes from the forwarded call.
            if (mCoinWasFoundAtStartOfLevel)
            {
                return true;
            }

            cGUIModule_CollectableCoin gc = getSafe(mIndex);

            if (gc != null)
            {
                return gc.hasGotCoin_IncludingPreviousAttempt();
            }

        }
        return false;
    }

    /// ///

    public void anim_DoCollected()
    {
        // The collect animation plays first and the got idle is queued to follow it.
        mAnimationHelper.play(ANIM_IDLE_COLLECT, false, false, -1, true, false);
        mAnimationHelper.queue(ANIM_IDLE_GOT);
    }

    public void anim_ClearAsNotGotYet(bool atStartOfLeve)
    {
        
        // Chooses between the previously-got idle and the not-got idle, using the live or
        // start-of-level state as asked.
        if( hasGotCoin(atStartOfLeve) )
        {
            mAnimationHelper.play( ANIM_IDLE_PREVIOUSLY_GOT, false, false, -1, true, false );
        }else{
            mAnimationHelper.play( ANIM_IDLE_NOT_GOT, false, false, -1, true, false );
        }
    }

    /// <summary>
    /// An out-of-range index or a slot that is already linked is ignored, so the first coin
    /// reported for an index keeps that slot until the slot is destroyed.
    /// </summary>
    static public void notify_InitCoin(cMapObjectType_CollectableItem coinIn, int indexIn)
    {
        cGUIModule_CollectableCoin c = getSafe(indexIn);

        if( c == null )
        {
            return;
        }
        
        if( c.mLinkedCoin != null )
        {
            return;
        }

        c.mLinkedCoin = coinIn;

        c.mCoinWasFoundAtStartOfLevel = coinIn.switch_IsActivated();

        c.anim_ClearAsNotGotYet(true);
    }

    static public void notify_CollectCoin(cMapObjectType_CollectableItem coinIn)
    {
        cGUIModule_CollectableCoin c = getFromLinkedCoin(coinIn);
        if (c == null)
        {
            // Reached when the collected coin was never linked, for instance when its index was
            // out of range or already taken.
            cUtil.log(cTextCol.red("ERROR! Got a coin but couldn't find linked GUI coin slot!"));
            return;
        }

        c.anim_DoCollected();
    }

    //If missing a coin link, hide it and all coins
    static public void notify_SceneLoaded_HideAllUnusedCoins()
    {
        if (mInstanceArray == null)
        {
            return;
        }

        // Reset before the scan, so the flag reflects only the current scene's links.
        mCoinsFound = false;

        // Remembers the last registered slot; it is used only to reach the parent object that the
        // slots share.
        GameObject objectToHideIfLoopFails = null;

        for ( int i = 0; i < mInstanceArray.Length; i++)
        {
            if( mInstanceArray[i] != null)
            {
                objectToHideIfLoopFails = mInstanceArray[i].gameObject;

                if (mInstanceArray[i].mLinkedCoin)
                {
                    mCoinsFound = true;
                }else
                {
                    mInstanceArray[i].gameObject.SetActive(false);
                }
            }
        }

        //if no coins found, hide the entire set
        if ( mCoinsFound == false )
        { 
            // Example: with 5 slots and 2 linked, 3 are hidden and the set stays visible; with
            // none linked, all 5 are hidden and their parent is hidden as well.
            if( objectToHideIfLoopFails )
            {
                if (objectToHideIfLoopFails.transform.parent != null ) 
                {
                    objectToHideIfLoopFails.transform.parent.gameObject.SetActive(false);
                }
            }
        }
    }
}
