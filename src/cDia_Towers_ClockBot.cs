/*
 * Drives the clock keeper's quest for three cogs using six global switches, one found switch and
 * one given switch per cog. Each visit handles at most one step, in a fixed order of priority.
 * First comes all three given, then cog 1, 2 or 3 found but not given, then a hint if any cog has
 * been given, and otherwise the first request. A handover step sets that cog's given switch at
 * build time, advances the clock animation and attaches an item reward, so a repeat visit moves on
 * to the next step.
 */
using UnityEngine;

public class cDia_Towers_ClockBot : cDia__BrilalorHelper {

	public cCutsceneData cutscene;
	public cMapObjectType_Flewfie_Clock m_Clock;
	public DBAchievementTQ.enumAch m_Achievement;

	protected override void diaConstruct_Entry () {


		//chars:
		cCharacterData charFlewfie = 	GetChar_Flewfie ();
		cCharacterData charTinka = 		GetChar_Tinka ();
		cCharacterData charBunnBunn = 	GetChar_BunnBunn ();
		cCharacterData charSpeaker = 	DBCharacter.get (DBCharacterTQ.characterEnum.QuestChar_ClockKeeper);

		//Switches:
		bool sEvent1 = 	DBSwitch.hasBeenActivatedSafe (DBSwitchTQ.GlobalSwitch.Towers_Cog1_Found);
		bool sEvent1_Reward = 	DBSwitch.hasBeenActivatedSafe (DBSwitchTQ.GlobalSwitch.Towers_Cog1_Given);
		bool sEvent2 = 	DBSwitch.hasBeenActivatedSafe (DBSwitchTQ.GlobalSwitch.Towers_Cog2_Found);
		bool sEvent2_Reward = 	DBSwitch.hasBeenActivatedSafe (DBSwitchTQ.GlobalSwitch.Towers_Cog2_Given);
		bool sEvent3 = 	DBSwitch.hasBeenActivatedSafe (DBSwitchTQ.GlobalSwitch.Towers_Cog3_Found);
		bool sEvent3_Reward = 	DBSwitch.hasBeenActivatedSafe (DBSwitchTQ.GlobalSwitch.Towers_Cog3_Given);

		// Found but not yet given means this cog is ready to hand in on this visit.
		bool isEvent1_MovingOnTo2 = sEvent1 && !sEvent1_Reward;
		bool isEvent2_MovingOnTo3 = sEvent2 && !sEvent2_Reward;
		bool isEvent3_MovingOnTo_End = sEvent3 && !sEvent3_Reward;

		bool isCompleteDone = 	sEvent1_Reward && sEvent2_Reward && sEvent3_Reward;
		bool isCompleteTriggered = 	sEvent1_Reward || sEvent2_Reward || sEvent3_Reward;

		// counter1 counts cogs found and counter2 counts cogs given. For example, all three found
		// with two given makes counter1 = 3 and counter2 = 2, so the achievement is requested on
		// the visit that hands in the last cog.
		int counter1 = 0;
		int counter2 = 0;
		counter1 += sEvent1 ? 1 : 0;
		counter1 += sEvent2 ? 1 : 0;
		counter1 += sEvent3 ? 1 : 0;

		counter2 += sEvent1_Reward ? 1 : 0;
		counter2 += sEvent2_Reward ? 1 : 0;
		counter2 += sEvent3_Reward ? 1 : 0;

		if(counter2==2 && counter1==3){
			DBAchievement.requestProcess(this.m_Achievement);
		}

		if(isCompleteDone){

			//Complete:
			add (charSpeaker, "Bzzz. Bzzzt! Th-ank yo-you "+charFlewfie+"!"); //23000194
			add (charSpeaker, "Cl-ock i-is work-working! Bzzt!"); //23000195
			// Requested again on every visit once all three cogs are given.
			DBAchievement.requestProcess(this.m_Achievement);

			return;
		}
		if(isEvent1_MovingOnTo2){
			cGameChanger.switch_Process_SetState_ (DBSwitchTQ.GlobalSwitch.Towers_Cog1_Given, true);

			// m_Clock is dereferenced without a null check, so it must be assigned whenever a cog
			// can be handed in.
			m_Clock.syncAnimation_Found1();

			add (charSpeaker, "Cog found! C-og fou-found! Bzzt "+charFlewfie+"! You fou-found cog!"); //23000196
			add (charSpeaker, "Tha-thank you, bzz, "+charFlewfie+"!"); //23000197
			hideDialogueBox(false, false);
			wait(0.1f, false);
			add (charSpeaker, "Bzzt! Take a reward-reward!")
				.action_Set(cAction.crItemGive(DBItemTQ.item.ufo_Bullet_10, 1, true, cAction.crSaveNextFrame(null) ) );


			return;
		}
		if(isEvent2_MovingOnTo3){
			cGameChanger.switch_Process_SetState_ (DBSwitchTQ.GlobalSwitch.Towers_Cog2_Given, true);

			m_Clock.syncAnimation_Found2();

			add (charSpeaker, "Cog found! C-og fou-found! Bzzt "+charFlewfie+"! You fou-found cog!"); //23000198
			add (charSpeaker, "Tha-thank you, bzz, "+charFlewfie+"!"); //23000199
			hideDialogueBox(false, false);
			wait(0.1f, false);
			add (charSpeaker, "Bzzt! Take a reward-reward!")
				.action_Set(cAction.crItemGive(DBItemTQ.item.ufo_Bullet_11, 1, true, cAction.crSaveNextFrame(null) ) );
			
			return;
		}
		if(isEvent3_MovingOnTo_End){
			cGameChanger.switch_Process_SetState_ (DBSwitchTQ.GlobalSwitch.Towers_Cog3_Given, true);

			m_Clock.syncAnimation_Found3();

			add (charSpeaker, "Cog found! C-og fou-found! Bzzt "+charFlewfie+"! You fou-found cog!"); //23000200
			add (charSpeaker, "Tha-thank you, bzz, "+charFlewfie+"!"); //23000201
			hideDialogueBox(false, false);
			wait(0.1f, false);
			add (charSpeaker, "Bzzt! Take a reward-reward!")
				.action_Set(cAction.crItemGive(DBItemTQ.item.flewfie_Body_12, 1, true, cAction.crSaveNextFrame(null) ) );
			
			return;			
		}

		// Reached only when some cogs, but not all, have been given and no found cog is waiting,
		// so the keeper asks for the next one.
		if(isCompleteTriggered){

			//Hint
			add (charSpeaker, "Cog.. Bzzzt! BzzzT...!"+charFlewfie+"! Fin-Find cog!");//23000202
			add (charSpeaker, "Bri-bring cog to m-me! Bzzt!"); //23000203
			return;

		}

		//Default
		add (charSpeaker, "Bzzt! Bzzz... "+charFlewfie+"... Cat?");//23000204
		add (charSpeaker, "Bzz...! Cog is nee-needed...!"); //23000205
		add (charSpeaker, "Bri-bring cog to m-me! Bzzt!"); //23000206
	}
}
