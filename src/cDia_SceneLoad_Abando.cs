/*
 * When the third main boss is dead and its follow-up message has not yet run, this flags the
 * message as shown. It then adds two narration lines that point the camera at the portal, and the
 * second line saves on the next frame.
 */
using UnityEngine;

public class cDia_SceneLoad_Abando : cDia__BrilalorHelper {

    public cCameraExtraFollowTarget_DuringDialogue m_Lookat_Portal;
    public cGUIModule_Cutscene m_Cutscene_ConsoleDemo;

    protected override void diaConstruct_Entry() {

        //STAGE 1 - Demo Proper
        {
            // Both switches are checked with the Safe variant, and the message switch being unset
            // is what stops the message repeating.
            if (DBSwitch.hasBeenActivatedSafe(DBSwitchTQ.GlobalSwitch.MainBossKilled_3) &&
                !DBSwitch.hasBeenActivatedSafe(DBSwitchTQ.GlobalSwitch.ShownMsg_AfterBigBoss3)) {

                // The switch is set while the dialogue is being built, before the lines play.
                cGameChanger.switch_Process_SetState_(DBSwitchTQ.GlobalSwitch.ShownMsg_AfterBigBoss3, true);

                addNarrate("It seems like nearby chaos energy has been lifted.").SetLookat(m_Lookat_Portal);

                    // The save action on the last line keeps the freshly set switch on disk.
                    addNarrate("Use the star portal to continue your adventure.").SetLookat(m_Lookat_Portal).action_Set(
                        cAction.crSaveNextFrame());
            }
        }
    }
}
