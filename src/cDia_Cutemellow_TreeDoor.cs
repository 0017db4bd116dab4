using System;
using System.Linq;
using UnityEngine;
using Spine;

/// <summary>
/// Locked tree door. It opens once when the global switch it depends on is active, or when the
/// immortal cheat is on.
/// </summary>
public class cDia_Cutemellow_TreeDoor : cDia__BrilalorHelper
{
    //this is to correctly align the Entity position to the dialogue background at all times. 
    public GameObject m_MoveToPosition;

    //animation that is synced from the saved switch
    public cMapObjectType_AnimationBasedOffSavedSwitch m_AnimationSavedSwitchThing;

    //which door is this
    public DBSwitchTQ.GlobalSwitch m_DependsOnSwitch;

    //which save switch will it set?
    public cSavedSwitch m_SavedSwitch;

    //collider component so we can mark this as no longer needing to evaluate stuff
    public Collider2D m_Collider;

    //in case we need to run a juice - generall something flashy
    public cValorJuice m_Juice;

    //turned to true after done
    [NonSerialized]
    private bool hasDoneAlready = false;

    public DBAudioSFX_SO.enumMapObject m_SFX_Open;

    public DBAudioSFX_SO.enumMapObject m_SFX_CantOpen;


    protected override void diaConstruct_Entry()
    {
        // After a successful open, interacting again adds nothing, so the open effects never run
        // twice.
        if(hasDoneAlready)
        {
            return;
        }

        cSwitchData depsSa = DBSwitch.get(m_DependsOnSwitch);
        // A missing switch record counts as locked.
        bool isUnlocked =  depsSa !=null ? depsSa.mIsActive : false;

        if(!isUnlocked && !cGameSettings.CHEAT_IMMORTAL)
        {
            // Moves the player entity to m_MoveToPosition so it lines up with the dialogue
            // background while the locked message shows.
            addNarrate("This strange door is locked... It looks like you need a key!").action_Set(cAction.crEntityMoveTo(cDialogueManager.mSource_PlayerEntity, m_MoveToPosition, 1f, 5, false));

            // Plays immediately while the dialogue is being built, not when the line is reached.
            cAudioSFX.play(m_SFX_CantOpen , 1f);

            return;
        }


        wait(.3f);
        // The save is requested on the next frame, which gives the saved switch processed below
        // time to be set first.
        addNarrate("The key worked!").action_Set(cAction.crSaveNextFrame());
        // Set before the effects so this path only runs once per instance. NonSerialized keeps it
        // from being saved with the object.
        this.hasDoneAlready = true;

        //push to game data (save game switch)
        cGameChanger.switch_ProcessSimpleSavedSwitch(m_SavedSwitch);

        cUtil.log("Saved switch=" + m_SavedSwitch.mHasBeenActivated__.ToString());

        //run juice if it exists
        if(m_Juice)
        {
            m_Juice.Play(); 
        }
        
        if(m_Collider)
        {
            // Disabling the collider stops the door being interacted with again.
            m_Collider.enabled = false;
        }

        if(m_AnimationSavedSwitchThing)
        {
            // Brings the door animation in line with the switch that was just saved.
            m_AnimationSavedSwitchThing.anim_SyncFromSwtich();
        }

        cAudioSFX.play(m_SFX_Open ,1f);
    }
}
