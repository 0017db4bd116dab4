/*
 * Holds a static registry of cutscene definitions and the UI module that shows a cutscene panel.
 * setArraySize allocates the shared array once, cr appends entries in order and stamps each with
 * its index and on-load flags, and get, getSafe and getFromName read them back. The static Current
 * and QueuedLoadRequest fields and the instanced prefab object hold playback state that other code
 * shares. cGUIModule_Cutscene fades its canvas in or out through setActive and, in onComplete, may
 * start a follow-up dialogue for the main player.
 */
using System;
using UnityEngine;

public class DBCutscene
{
    public static cCutsceneData[] mData;
    public static int mTotal = 0;
    public static DBCutscene mInstance;

    public static cCutsceneData mCutsceneData_Current;          //non-null means playing
    public static cCutsceneData mCutsceneData_QueuedLoadRequest;
    public static GameObject mCurrentPrefebInstancedGameObject; //might be null

    public virtual void loadDatabase()
    {

    }
    /// <summary>
    /// Only the first call allocates; later calls keep the existing array and its entries even if
    /// sizeIn differs, so the first size must cover every cr call made afterwards.
    /// </summary>
    public static void setArraySize(int sizeIn)
    {
        if (mData == null)
        {
            mData = new cCutsceneData[sizeIn];
        }
    }
    public static cCutsceneData get(int indexIn)
    {
        return mData[indexIn];
    }
    /// <summary>
    /// Bounds are checked against the array length, not mTotal, so an index past the last
    /// registered entry but still inside the array returns an unfilled null slot.
    /// </summary>
    public static cCutsceneData getSafe(int indexIn)
    {
        if (indexIn >= 0 && indexIn < mData.Length)
        {
            return mData[indexIn];
        }
        return null;
    }
    /// <summary>
    /// This is a case-insensitive linear search over registered entries that returns the first
    /// match, so when names are duplicated the later ones are never found.
    /// </summary>
    public static cCutsceneData getFromName(string nameIn)
    {
        nameIn = nameIn.ToLower();
        for (int i = 0; i < mTotal; i++)
        {
            if (mData[i].mIDName.ToLower() == nameIn)
            {
                return mData[i];
            }
        }
        return null;
    }
    //
    //
    public static void cr(ref cCutsceneData refIn, ref string IDNameIn, bool doScreenFadeOnLoad, bool loadPrefabOfNameSame, bool dialogue_CloseDialogueOnLoad, bool dialogue_FlowPlayNextOnLoad)
    {
        // Writes into the next free slot; once mTotal reaches the array length this throws, since
        // nothing grows the array.
        mData[mTotal] = refIn;
        refIn.mIndexInDatabase = mTotal;
        refIn.mIDName = IDNameIn;
        refIn.mOnLoad_LoadPrefabOfNameSame = loadPrefabOfNameSame;
        refIn.mOnLoad_DoScreenFade = doScreenFadeOnLoad;
        refIn.mOnLoad_Dialogue_CloseDialogue = dialogue_CloseDialogueOnLoad;
        // The mOnClose fields are not set here and stay false unless other code sets them.
        refIn.mOnLoad_Dialogue_FlowPlayNext_WhenFinishedLoading = dialogue_FlowPlayNextOnLoad;
        mTotal++;
    }
}
/// <summary>
/// One cutscene's identity and flags; cr fills in the index, the name and the four on-load flags.
/// </summary>
public class cCutsceneData
{
    //
    //
    //1. Database
    //
    public int mIndexInDatabase;
    public string mIDName;
    //
    //2. 
    public bool mOnLoad_DoScreenFade;
    public bool mOnLoad_LoadPrefabOfNameSame;   //if there's a script on the prefab, it will be marked as the mInstance active cutscene codebase
    public bool mOnLoad_Dialogue_CloseDialogue;
    public bool mOnLoad_Dialogue_FlowPlayNext_WhenFinishedLoading;
    //3. When the cutscene finishes it does this
    public bool mOnClose_DoScreenFade;
    public bool mOnClose_Dialogue_CloseDiaglogue;
    public bool mOnClose_Dialogue_FlowPlayNext_CloseDiaglogue_WhenFinishedClosing;
}
public class cGUIModule_Cutscene : MonoBehaviour
{
    //
    public cGUIModule_CanvasGroupFader mCanvasGroupFader;
    [NonSerialized] public bool mIsActive = false;

    public float m_CanvasFaderSpeedMult = 0.5f;
    public cDia m_OnClose_Dialogue;
    //

    //
    //
    public void Awake()
    {
        Transform t = base.transform.parent;
        // The parent is forced back to unit scale whenever it differs.
        if (t.localScale != Vector3.one)
        {
            t.localScale = Vector3.one;
        }
    }
    //
    public void Start()
    {
        mIsActive = false;
        // The module starts hidden, and setActive(true) reactivates the object.
        base.gameObject.SetActive(false);
    }
    //
    public void setActive(bool valIn, bool immediately = false)
    {
        // Asking for the current state again is ignored unless immediately is true, which forces
        // the transition to be reapplied.
        if (mIsActive == valIn && immediately == false)
        {
            return;
        }
        mIsActive = valIn;
        if (valIn == true)
        {
            base.gameObject.SetActive(true);
            if (mCanvasGroupFader)
            {
                // Snapping to hidden first makes every open start from an invisible panel, so a
                // non-immediate request fades in from zero.
                mCanvasGroupFader.requestHidden(true, 1f);
                mCanvasGroupFader.requestVisible(immediately, 1f);
            }

            cAudioSFX.play(m_SFX_OnOpen);

        }
        else
        {
            if (mCanvasGroupFader)
            {
                mCanvasGroupFader.requestHidden(immediately, 1f);
            }
            // A non-immediate hide only starts the fade and leaves the object active.
            if (immediately)
            {
                base.gameObject.SetActive(false);
            }
        }
    }
    //
    public void sync(cEntityType et)
    {

    }
    //
    public virtual void onComplete()
    {
        if(m_OnClose_Dialogue != null)
        {
            // The dialogue is requested for the main player, with null as the middle argument.
            cGameChanger.dialogue_ReqestFromInteraction_(cPlayer.getMainPlayer(), null, m_OnClose_Dialogue);
        }
    }
    public DBAudioSFX_SO.enumMisc m_SFX_OnOpen;
}
