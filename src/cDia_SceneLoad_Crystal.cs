/*
 * Same portal-message pattern, keyed to the fifth boss. The first time after MainBossKilled_5,
 * this sets its message switch and shows two narration lines framed on the portal, saving on the
 * next frame after the second.
 */
using UnityEngine;

public class cDia_SceneLoad_Crystal : cDia__BrilalorHelper {

    public cCameraExtraFollowTarget_DuringDialogue m_Lookat_Portal;

    protected override void diaConstruct_Entry() {


        //STAGE 1 - Demo Proper
        {
            // Both conditions must hold; once ShownMsg_AfterBigBoss5 is set, this never fires
            // again.
            if (DBSwitch.hasBeenActivatedSafe(DBSwitchTQ.GlobalSwitch.MainBossKilled_5) &&
                !DBSwitch.hasBeenActivatedSafe(DBSwitchTQ.GlobalSwitch.ShownMsg_AfterBigBoss5)) {

                cGameChanger.switch_Process_SetState_(DBSwitchTQ.GlobalSwitch.ShownMsg_AfterBigBoss5, true);

                addNarrate("It seems like nearby chaos energy has been lifted.").SetLookat(m_Lookat_Portal);

                addNarrate("Use the star portal to continue your adventure.").SetLookat(m_Lookat_Portal).action_Set(
                    cAction.crSaveNextFrame());

            }
        }
    }
}
