/*
 * Shows the portal message once after the fourth boss is killed. It sets ShownMsg_AfterBigBoss4
 * first, then adds two portal-facing narration lines, and the last one saves on the next frame.
 */
using UnityEngine;

public class cDia_SceneLoad_LostTowers : cDia__BrilalorHelper {

    public cCameraExtraFollowTarget_DuringDialogue m_Lookat_Portal;
    
    protected override void diaConstruct_Entry() {

        // Unlike the other loaders, this check is not wrapped in an extra block scope; the
        // behaviour is the same.
        if (DBSwitch.hasBeenActivatedSafe(DBSwitchTQ.GlobalSwitch.MainBossKilled_4) &&
            !DBSwitch.hasBeenActivatedSafe(DBSwitchTQ.GlobalSwitch.ShownMsg_AfterBigBoss4)) {

            cGameChanger.switch_Process_SetState_(DBSwitchTQ.GlobalSwitch.ShownMsg_AfterBigBoss4, true);

            addNarrate("It seems like nearby chaos energy has been lifted.").SetLookat(m_Lookat_Portal);

            addNarrate("Use the star portal to continue your adventure.").SetLookat(m_Lookat_Portal).action_Set(
                    cAction.crSaveNextFrame());
        }
    }
}
