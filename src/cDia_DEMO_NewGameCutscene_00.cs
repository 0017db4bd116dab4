/*
 * Decides what plays when a new game reaches this spot. On the first visit it marks the intro as
 * shown and requests the intro cutscene. After that it gives a one-off upgrade tutorial once the
 * first stage is cleared. Otherwise it gives a ladder hint while the ladder has been found but not
 * handed over. When none of these apply, nothing is added.
 */
using UnityEngine;

public class cDia_DEMO_NewGameCutscene_00 : cDia__BrilalorHelper {

	public cMusicOverrideZone mMusicOverride;

	public cGUIModule_Cutscene mCutscene_Intro;
	public cGUIModule_Cutscene mCutscene_Ending;

	public TMPro.TextMeshPro ojefwo;


	//===============================
	public cCameraExtraFollowTarget_DuringDialogue m_PinkyPandyCup;
	public cCameraExtraFollowTarget_DuringDialogue m_LookAtBunnBunn;
	public cCameraExtraFollowTarget_DuringDialogue m_LookAtTinkz;

	protected override void diaConstruct_Entry () {

		//char:
		GetChar_Flewfie ();
		cCharacterData charSnail = 	GetChar_Snail ();

		//Cutscene:
		if(!DBSwitch.hasBeenActivatedSafe (DBSwitchTQ.GlobalSwitch.Intro_ShownCutscene)){

			if(this.mMusicOverride != null){
				this.mMusicOverride.SetAsCurrent();
			}

			// The switch is set before the cutscene is requested, so later entries skip this
			// branch even if the cutscene window instance is null.
			cGameChanger.switch_Process_SetState_ (DBSwitchTQ.GlobalSwitch.Intro_ShownCutscene, true);

			if(cWindow_Cutscene.mSpecificClassInstance!=null){
				cWindow_Cutscene.mSpecificClassInstance.request(this.mCutscene_Intro);
			}
		}else{

			if(!DBSwitch.hasBeenActivatedSafe(DBSwitchTQ.GlobalSwitch.Intro_TinkzStation)){
				if(DBLevel.get(DBLevelTQ.levelSceneEnum.Cutemellow_Lv01_MellowGardens).completion_IsComplete()){

					cGameChanger.switch_Process_SetState_ (DBSwitchTQ.GlobalSwitch.Intro_TinkzStation, true);



					addNarrate("Congratulations on beating the first stage!");
					// The ?. operator yields null when GetChar_Tinkz returns null, and C# string
					// concatenation treats null as empty, so the line still builds without a name.
					addNarrate("You can upgrade your UFO by speaking to "+GetChar_Tinkz()?.ToString()+" at the garage!")
						.SetLookat( m_LookAtTinkz );
					addNarrate("You can also change your outfit by speaking to "+GetChar_BunnBunn()?.ToString()+" by the mirror!")
						.SetLookat( m_LookAtBunnBunn)
						.action_Set(cAction.crSaveNextFrame(null));
					

					return;
				}
			}

			if (
				DBSwitch.hasBeenActivatedSafe (DBSwitchTQ.GlobalSwitch.Cute_Ladder_Found) 
				&& !DBSwitch.hasBeenActivatedSafe (DBSwitchTQ.GlobalSwitch.Cute_Ladder_Given)
			) {
				
				addNarrate ("Perhaps "+GetChar_PinkyPanda ()?.ToString () + " could make use the of the ladder you found?")
					.SetLookat(this.m_PinkyPandyCup )
					.action_Set( cAction.crSaveNextFrame (null) );
				
				
				return;
			} 
		}
	}
}
