/*
 * Drives one save-slot button on a menu: the constructor finds its optional text, image and Spine
 * children by name, and syncToGameSave then shows either a summary of a saved game or a new-game
 * or corrupt-data message. Focus is tracked through a percentage changer: focus_Set only sets its
 * target to 1 or 0, and updateManual_ steps it each frame and copies its current value into the
 * focus cursor's alpha. The alpha override copies the button's fade onto the optional CanvasGroup
 * and the Spine graphic. A child that is not found is skipped, so a prefab without some of them
 * still builds.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;

using Spine.Unity;
using Spine;

public class cGUIButton_GameSaveSlot : cGUIButton
{
    //data
    public cEntityData mLinkedEntityData;

    /// <summary>
    /// Written only by focus_Set; the cursor's visible fade lags behind this flag until
    /// updateManual_ catches the changer up.
    /// </summary>
    public bool mIsInFocus;

    //build
    private Image mImage_Completed;
    private Image mImage_Completed_Extra;
    private Image mImage_SaveSlotBackground;
    private Image mImage_FocusCursor;
    private TextMeshProUGUI mText_Level;
    private TextMeshProUGUI mText_Time;
    private TextMeshProUGUI mText_Name;
    private TextMeshProUGUI mText_NewGame;
    private TextMeshProUGUI mText_GameModes;

    private CanvasGroup mCanvasGroup;

    private cSpineHelper mSpineHelper;

    //changers
    public cPercChanger mPercChanger_FocusAlpha = new cPercChanger(0, 8f, 0);

    //==========================================================
    //=== CONSTRUCTOR
    public cGUIButton_GameSaveSlot(cWindow parentWindowIn, GameObject gameObjectIn, int slotIndexIn, Transform canvasGroupTransform = null) :
    base(parentWindowIn, gameObjectIn)
    {

        //init settings
        if(canvasGroupTransform)
        {
            // With a separate canvas-group transform, its CanvasGroup receives the fades and every
            // text and image child is searched under it.
            mCanvasGroup = canvasGroupTransform.GetComponent<CanvasGroup>();
        }
        else
        {
            // Without one, no CanvasGroup is held, so fades reach only the base button and Spine
            // graphic, and children are searched under the button itself.
            canvasGroupTransform = gameObjectIn.transform;
        }

        Transform tempTransform;
        tempTransform = canvasGroupTransform.Find("text_Name");
        if (tempTransform) { mText_Name = tempTransform.GetComponent<TextMeshProUGUI>(); }
        tempTransform = canvasGroupTransform.Find("text_Time");
        if (tempTransform) { mText_Time = tempTransform.GetComponent<TextMeshProUGUI>(); }
        tempTransform = canvasGroupTransform.Find("text_Level");
        if (tempTransform) { mText_Level = tempTransform.GetComponent<TextMeshProUGUI>(); }
        tempTransform = canvasGroupTransform.Find("text_NewGame");
        if (tempTransform) { mText_NewGame = tempTransform.GetComponent<TextMeshProUGUI>(); }
        tempTransform = canvasGroupTransform.Find("text_GameModes");
        if (tempTransform) { mText_GameModes = tempTransform.GetComponent<TextMeshProUGUI>(); }

        tempTransform = canvasGroupTransform.Find("image_Completed");
        if (tempTransform) { mImage_Completed = tempTransform.GetComponent<Image>(); }
        tempTransform = canvasGroupTransform.Find("image_Completed_Extra");
        if (tempTransform) { mImage_Completed_Extra = tempTransform.GetComponent<Image>(); }
        tempTransform = canvasGroupTransform.Find("image_SaveSlotBackground");
        if (tempTransform) { mImage_SaveSlotBackground = tempTransform.GetComponent<Image>(); }
        tempTransform = canvasGroupTransform.Find("image_FocusCursor");
        if (tempTransform)
        {
            mImage_FocusCursor = tempTransform.GetComponent<Image>();
            // The cursor starts fully transparent and shows only once focus raises the changer and
            // updateManual_ writes its value back.
            mImage_FocusCursor.color = new Color(mImage_FocusCursor.color.r, mImage_FocusCursor.color.g, mImage_FocusCursor.color.b, 0);
        }

        // The Spine object is always searched under the button's own object, even when a separate
        // canvas-group transform was given.
        tempTransform = gameObjectIn.transform.Find("spineObject");
        if (tempTransform)
        {
            // anim_HandleEvent is handed over as the callback for Spine animation events.
            mSpineHelper = new cSpineHelper(
                tempTransform.GetComponent<SkeletonGraphic>(),
                anim_HandleEvent);
        }
    }

    //==========================================================
    //=== FUNCTIONS

    //=== button-specific

    //focus
    public void focus_Set(bool valIn)
    {

        mIsInFocus = valIn;

        // Only the target changes here; for example focus_Set(true) sets the target to 1, and the
        // cursor alpha moves toward it frame by frame in updateManual_.
        mPercChanger_FocusAlpha.setTarget(valIn ? 1 : 0);

    }

    //alpha - override
    public override void alphaChanger_SetAFinal_CallFromButtonOnly(float aIn)
    {

        //default behaviour
        base.alphaChanger_SetAFinal_CallFromButtonOnly(aIn);

        //canvasGroup
        if(mCanvasGroup)
        {
            // Setting the group's alpha fades every child under it together.
            mCanvasGroup.alpha = aIn;
        }

        //spine
        if(mSpineHelper!=null)
        {
            // Keeps the Spine graphic's colour and replaces only its alpha, taking it from the
            // base alpha changer's current value rather than from aIn.
            mSpineHelper.mSkeleton_Graphic.color = new Color(
                mSpineHelper.mSkeleton_Graphic.color.r,
                mSpineHelper.mSkeleton_Graphic.color.g,
                mSpineHelper.mSkeleton_Graphic.color.b,
                mPercChanger_AlphaChanger.mCurrent);
        }


    }

    //anim events
    public void anim_HandleEvent(TrackEntry trackEntry, Spine.Event e)
    {

    }

    //=== extern input

    //set
    public void syncToGameSave(cEntity entityIn, cGameSaveDataTQ saveDataIn, bool isValid)
    {

        // Visibility pass: a valid save shows all detail elements and hides the new-game text, and
        // an invalid one does the reverse.
        if (mSpineHelper != null) { mSpineHelper.mGameObject.SetActive(isValid); }

        if (mImage_Completed) { mImage_Completed.gameObject.SetActive(isValid); }
        if (mImage_Completed_Extra) { mImage_Completed_Extra.gameObject.SetActive(isValid); }
        if (mText_Level) { mText_Level.gameObject.SetActive(isValid); }
        if (mText_Time) { mText_Time.gameObject.SetActive(isValid); }
        if (mText_Name) { mText_Name.gameObject.SetActive(isValid); }
        if (mText_NewGame) { mText_NewGame.gameObject.SetActive(!isValid); }
        if(mText_GameModes) { mText_GameModes.gameObject.SetActive(isValid); }
        // The mode text is rebuilt whenever save data exists, even for an invalid slot, though it
        // stays hidden in that case; for example hard mode with perma-death, rogue mode and a
        // completed perma-death run gives "Hard Mode", "Perma-Death", "Rogue-Like" and a red
        // "DEAD" on separate lines.
        if(mText_GameModes != null && saveDataIn != null)
        {

            // Cleared first because the following lines append, so repeated syncs would otherwise
            // pile up text.
            mText_GameModes.text = "";

            if (saveDataIn.mMode_PreviewOnly_HardMode)
            {
                mText_GameModes.text += "Hard Mode\n";
            }
            else
            {
                mText_GameModes.text += "Normal Mode\n";
            }

            if(saveDataIn.mMode_PreviewOnly_PermaDeath)
            {
                mText_GameModes.text += "Perma-Death\n";
            }

            if (saveDataIn.mMode_PreviewOnly_SpeedRun)
            {
                mText_GameModes.text += "Speedrun\n";
            }

            if(saveDataIn.mMode_PreviewOnly_RogueMode)
            {
                mText_GameModes.text += "Rogue-Like";
            }
            else
            {
                mText_GameModes.text += "Campaign";
            }

            // DEAD is shown only when the run is perma-death and that run is marked complete.
            if(saveDataIn.mMode_PreviewOnly_PermaDeath && saveDataIn.mPermaDeath_Complete)
            {
                mText_GameModes.text += cTextCol.red("\nDEAD");
            }
        }

        // entityIn is dereferenced in this branch, so a valid sync needs a non-null entity as well
        // as save data.
        if (isValid && saveDataIn != null)
        {

            //save data
            mLinkedEntityData = entityIn.mEntityData;

            //text
            if (mText_Name) { mText_Name.text = "#" + mIndexInContainer.ToString() + " - " + ( (cGameSettings.MODE_HARDMODE)? cTextCol.red("Hard") : ( (cGameSettings.MODE_EASYMODE) ? cTextCol.green("Easy") : "Normal" ) ) ; }
            // The level comes from the entity's player data, not from the save data.
            if (mText_Level) { mText_Level.text = cLanguage.GUI_MAINMENU_GAMESAVESLOT_LEVEL + entityIn.mPlayerData.mLevel; }
            if (mText_Time)
            {
                // Each part is zero-padded to two digits, for example 5 h 7 m 42 s gives "05:07"
                // followed by ".42" in a smaller size tag; hours of 100 or more print in full.
                mText_Time.text = cLanguage.GUI_MAINMENU_GAMESAVESLOT_TIME + ((saveDataIn.mTimePlayed_H < 10) ? ("0" + saveDataIn.mTimePlayed_H) : saveDataIn.mTimePlayed_H.ToString()) + ":" + ((saveDataIn.mTimePlayed_M < 10) ? ("0" + saveDataIn.mTimePlayed_M) : saveDataIn.mTimePlayed_M.ToString()) + "<size=\"30\">." + ((saveDataIn.mTimePlayed_S < 10) ? ("0" + saveDataIn.mTimePlayed_S) : saveDataIn.mTimePlayed_S.ToString());
            }
            if(mImage_Completed)
            {
                // Completion state 1 shows the plain completed image, above 1 shows only the extra
                // one, and 0 hides both, overriding the activation done in the visibility pass.
                mImage_Completed.gameObject.SetActive(saveDataIn.mCompletionState == 1);
            }
            if(mImage_Completed_Extra != null)
            {
                mImage_Completed_Extra.gameObject.SetActive(saveDataIn.mCompletionState > 1);
            }

            //spine
            cGameChangerTQ.mainMenu_SyncSpineToEntity(mSpineHelper, null, entityIn);

        }
        else
        {
            // Without a valid save, the new-game text shows the corrupt-data message when the data
            // reports itself corrupt, and otherwise the create-new-game prompt.
            if (saveDataIn != null && saveDataIn.isCorrupt())
            {
                if (mText_NewGame)
                {
                    mText_NewGame.text = cLanguage.GUI_CORRUPTDATA_GAMESAVESLOTMESSAGE;
                }
            }
            else
            {
                if (mText_NewGame)
                {
                    mText_NewGame.text = cLanguage.GUI_MAINMENU_CREATE_NEW_GAME;
                }
            }
        }

    }

    //=== extern system
    //--- updateManual
    public override void updateManual_()
    {

        //default behaviour
        base.updateManual_();

        //update percChangers
        if (mPercChanger_FocusAlpha.updateLinear(Time.deltaTime))
        {
            // The cursor alpha is rewritten only on frames where updateLinear returns true, and it
            // keeps the cursor's existing RGB.
            if (mImage_FocusCursor) { mImage_FocusCursor.color = new Color(mImage_FocusCursor.color.r, mImage_FocusCursor.color.g, mImage_FocusCursor.color.b, mPercChanger_FocusAlpha.mCurrent); }
        }


    }
}
