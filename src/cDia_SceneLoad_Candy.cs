/*
 * Same pattern as the Abando loader, keyed to the second boss. If that boss is dead and its
 * message switch is not yet set, the loader sets the switch and queues two portal-facing narration
 * lines; the second line saves on the next frame.
 */
using UnityEngine;

public class cDia_SceneLoad_Candy : cDia__BrilalorHelper {

    public cCameraExtraFollowTarget_DuringDialogue m_Lookat_Portal;

    protected override void diaConstruct_Entry() {

        
        //______________________
        //STAGE 2 - Main Game
        {
            // The message runs once, and only after MainBossKilled_2 has been activated.
            if (DBSwitch.hasBeenActivatedSafe(DBSwitchTQ.GlobalSwitch.MainBossKilled_2) &&
                !DBSwitch.hasBeenActivatedSafe(DBSwitchTQ.GlobalSwitch.ShownMsg_AfterBigBoss2)) {

                cGameChanger.switch_Process_SetState_(DBSwitchTQ.GlobalSwitch.ShownMsg_AfterBigBoss2, true);

                addNarrate("It seems like nearby chaos energy has been lifted.").SetLookat(m_Lookat_Portal);
                addNarrate("Use the star portal to continue your adventure.").SetLookat(m_Lookat_Portal).action_Set(
                    cAction.crSaveNextFrame());
            }
        }
    }
}
