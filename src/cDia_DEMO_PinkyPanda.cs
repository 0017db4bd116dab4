/*
 * Builds the PinkyPanda conversation by testing the current scene in a fixed order and returning
 * once a branch has added its lines. Two quests run on global switches. In the Cutemellow world
 * map a ladder exchange sets Cute_Ladder_Given and hands over the key item. In the Crystal world
 * map a cup exchange sets Crystal_PinkyPandaCup_Complete, requests the achievement and hands over
 * a UFO part. The other worlds add fixed lines, and a closing set covers any scene that no branch
 * returned for.
 */
using UnityEngine;
using TMPro;
using Spine.Unity;

public class cDia_DEMO_PinkyPanda : cDia__BrilalorHelper {

	public cMapObjectType m_Cup;
	 public DBAchievementTQ.enumAch m_Achievement;
 

	protected override void diaConstruct_Entry(){

		cCharacterData FlewfieChar = GetChar_Flewfie();
		cCharacterData PinkyChar = GetChar_PinkyPanda();

		int itemIndex = 0;
		int consciousIndex = 1;
		int subconsciousIndex = 2;

		// The two quest scenes are matched by comparing the loaded level's scene enum directly,
		// while the other worlds go through the isWorldMap helpers.
		bool IsInCutemellow = cLevelManager.mCurrentLevelData.mSceneEnum  == DBLevelTQ.levelSceneEnum.Cutemellow_WorldMap;
		// Every quest switch is read once at the start, so switches set during this call only
		// affect later conversations.
		bool CuteLadder_Found = DBSwitch.hasBeenActivatedSafe(DBSwitchTQ.GlobalSwitch.Cute_Ladder_Found);
		bool CuteLadder_Given = DBSwitch.hasBeenActivatedSafe(DBSwitchTQ.GlobalSwitch.Cute_Ladder_Given);



		bool isInLast = cLevelManager.mCurrentLevelData.mSceneEnum  == DBLevelTQ.levelSceneEnum.Crystal_WorldMap;
		bool Cup_Found = DBSwitch.hasBeenActivatedSafe(DBSwitchTQ.GlobalSwitch.Crystal_PinkyPandaCup_Found);
		bool Cup_Complete = DBSwitch.hasBeenActivatedSafe(DBSwitchTQ.GlobalSwitch.Crystal_PinkyPandaCup_Complete);



		//-----------------------------------------------------------------------
		//CUTEMELLOW---------------------------------------------------------------
		//-----------------------------------------------------------------------
		if (IsInCutemellow) {
			// CHEAT_IMMORTAL also opens this branch: with Given false, Found false and the cheat
			// on, the key is still handed over. Once Given is true neither branch returns, so
			// control moves on to the later checks and, failing those, the closing lines.
			if (!CuteLadder_Given && (cGameSettings.CHEAT_IMMORTAL || CuteLadder_Found)) {
				cGameChanger.switch_Process_SetState_ (DBSwitchTQ.GlobalSwitch.Cute_Ladder_Given, true);

				add(PinkyChar,itemIndex, "...Oh, It's you... "+FlewfieChar+"...");
				add(FlewfieChar,PinkyChar+"! I found a ladder for your cup!");
				add(FlewfieChar,"Maybe we can use it to grab that big key!");
				add(PinkyChar,itemIndex, "Oh... a ladder, eh?");

				// The cup sound is attached to this line. Then the box is hidden, the attached
				// scriptable action is added, the actions so far are processed and a 2.52-second
				// wait runs, in that order, before the thanks and the key.
				add(PinkyChar,itemIndex, "Well, I guess that could work. Let's see...").action_Set(cAction.crPlaySFX( DBAudioSFX_SO.enumMapObject.mo_PinkyPandaCup_Complete ));

				hideDialogueBox();
				addProcessScriptableAction_Attached();
				processActionsSoFar();
				wait(2.52f, true);

				// The save action rides on the thanks line, one line before the key is given.
				add(PinkyChar,itemIndex, "Ahhhh! That's nice!").action_Set(cAction.crSaveNextFrame());
				add(PinkyChar,consciousIndex, "You can keep this silly key.").action_Set(cAction.crItemGive (DBItemTQ.item.questItem_PinkyPandaKey, 1, showWindowMessage_1ItemOnly: true));

				return;

			} else if (!CuteLadder_Given) {

				add(PinkyChar,itemIndex, "Oh..."+FlewfieChar+"...It's you...");
				add(PinkyChar,subconsciousIndex, "There's some big key thing in my big cup of coffee.");
				add(PinkyChar,subconsciousIndex, "...And that thing is so big I can't even reach it.");
				add(FlewfieChar, "Oh no "+PinkyChar+"! Is there something I can do to help?");
				add(PinkyChar,itemIndex, "Hmmm... Well...");
				add(PinkyChar,consciousIndex, "Maybe if you can find a silly ladder or something we can reach it...");
				add(PinkyChar,itemIndex, "Just have a look out for something like that.");

				return;

			}
		}


		//-----------------------------------------------------------------------
		//CANDY-------------------------------------------------------
		//-----------------------------------------------------------------------
		if (isWorldMap_Candy ()) {

			add(PinkyChar,itemIndex, "Oh, it's you...");
			add(PinkyChar,consciousIndex, "This place is so bright and cute...");
			add(PinkyChar,itemIndex, "I hate it.");
			add(PinkyChar,consciousIndex, "*sip*");

			return;
		}



		//-----------------------------------------------------------------------
		//ABANDONED-------------------------------------------------------
		//-----------------------------------------------------------------------
		if (isWorldMap_Abando ()) {

			add(PinkyChar,itemIndex, "Boo! ... Did I scare you?");
			add(PinkyChar,consciousIndex, "*sip*");
			add(PinkyChar,itemIndex, GetChar_BunnBunn()+" keeps making me dress up...");
			add(PinkyChar,itemIndex, "I hate it.");
			add(PinkyChar,consciousIndex, "*sip*");

			return;
		}


		//-----------------------------------------------------------------------
		//SECRET TOWERS------------------------------------------------------
		//-----------------------------------------------------------------------
		if (isWorldMap_Towers ()) {

			add(PinkyChar,itemIndex, "Oh... "+FlewfieChar+"...");
			add(PinkyChar,consciousIndex, "*sip*");
			add(PinkyChar,itemIndex, "I suppose I actually quite like it here.");
			add(PinkyChar,itemIndex, "There is an excellent coffee machine in one of those rooms, so I'm happy.");
			add(PinkyChar,consciousIndex, "*sip*");

			return;
		}



		//-----------------------------------------------------------------------
		//CRYSTAL-----------------------------------------------------------
		//-----------------------------------------------------------------------
		if (isInLast) {

			// Found true with Complete false hands over the cup, requests the achievement and sets
			// Complete before any line is added. Complete false alone gives the hint, and Complete
			// true gives the thanks.
			if (!Cup_Complete && Cup_Found) {
				DBAchievement.requestProcess(m_Achievement);
				cGameChanger.switch_Process_SetState_ (DBSwitchTQ.GlobalSwitch.Crystal_PinkyPandaCup_Complete, true);

				add(PinkyChar,subconsciousIndex, "...Oh, It's you... "+FlewfieChar+"...");
				add(FlewfieChar,""+PinkyChar+"! I found a cup for you!");
				add(FlewfieChar, "I think it's made of crystal so it shouldn't break like your last one!");
				add(PinkyChar,itemIndex, "Oh... a new cup, eh?");
				add(PinkyChar,itemIndex, "Well, I guess I should thank you, "+FlewfieChar+".");
				add(PinkyChar,consciousIndex, "Now I can enjoy my coffee some more.");
				hideDialogueBox();
				// The short wait carries the save action, placed after the hidden box and before
				// the reward line.
				wait(0.052f).action_Set(cAction.crSaveNextFrame());

				add(PinkyChar,consciousIndex, "Here, I suppose you can take this silly thing I found as a reward.").action_Set(cAction.crItemGive (DBItemTQ.item.ufo_Antenna_14, 1, showWindowMessage_1ItemOnly: true));


				return;

			} else if (!Cup_Complete) {

				add(PinkyChar,itemIndex, "Oh..."+FlewfieChar+"...");
				add(PinkyChar,subconsciousIndex, "My coffee cup has cracked and I can't enjoy my coffee anymore.");
				add(PinkyChar,subconsciousIndex, "...Maybe there's another cup laying around this silly place...");
				add(PinkyChar,itemIndex, "I know you have a lot to do, "+FlewfieChar+", but... you know...");
				add(PinkyChar,itemIndex, "Look for a spare cup for me.");

				return;

			} else {
				// The achievement is requested again on every talk after the cup is complete, not
				// only at the handover.
				DBAchievement.requestProcess(m_Achievement);

				add(PinkyChar,itemIndex, "Thanks again for my new cup "+FlewfieChar+".");
				add(PinkyChar,consciousIndex, "Now I can enjoy my coffee some more.");

				return;

			} 

		}


		//-----------------------------------------------------------------------
		//CHAOS-------------------------------------------------------------
		//-----------------------------------------------------------------------
		if (isWorldMap_Chaos ()) {

			add(PinkyChar,itemIndex, "Oh... "+GetChar_Uzzu()+"...");
			add(PinkyChar,consciousIndex, "*sip*");
			add(PinkyChar,itemIndex, "This place exists because of you?");
			add(PinkyChar,itemIndex, "Great.");
			add(PinkyChar,consciousIndex, "*sip*");

			return;
		}


		// Reached whenever no earlier branch returned. It sets no switch, so these lines repeat.
		add(PinkyChar,itemIndex, "Oh... It's you...");
		add(FlewfieChar,itemIndex, "Nice to see you too, "+PinkyChar+"!");
		add(PinkyChar,consciousIndex, "...*sip* ...");
		add(PinkyChar,subconsciousIndex, "...This part of the island is making me nervous....");
		add(PinkyChar,itemIndex, "Or maybe it's the coffee.");
		add(PinkyChar,consciousIndex, "...*sip* ...");


	}


}
