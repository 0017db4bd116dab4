/*
 * Builds the ScientistSnail conversation and, in Start, rescales the snail once the shrinking
 * potion has been handed over. The conversation checks in priority order: the one-time intro, a
 * per-instance flag set right after the handover, the chaos world, the potion-given state, then
 * the individual worlds and a generic closing. Start's random scale and the entry method meet
 * through transform.localScale, whose x below 1 picks the small-snail lines over the huge-snail
 * ones. The achievement is requested both at the handover and on every later talk once the potion
 * is given.
 */
using System;
using UnityEngine;
using TMPro;
using Spine.Unity;

public class cDia_DEMO_ScientistSnail : cDia__BrilalorHelper {
	/// <summary>
	/// Set true only after the potion handover, and nothing shown clears it. NonSerialized keeps it
	/// out of Unity serialization, so this object repeats the "didn't seem to work" lines until a
	/// new instance starts with false.
	/// </summary>
	[System.NonSerializedAttribute] private bool m_HasJustGivenPotion;
 
	 public DBAchievementTQ.enumAch m_Achievement;
 
	public void Start() {
		
		// The scale changes only when app resources are loaded and the potion switch is set.
		// Otherwise localScale stays as it was.
		if (cCore.mHasLoadedAppResources) {
			
			if (DBSwitch.hasBeenActivatedSafe(DBSwitchTQ.GlobalSwitch.Towers_SnailPotion_Given)) {
				bool choice = cUtil.randomBool ();
				// Even odds of 0.5 or 2.4 on every axis; 0.5 later reads as small (x < 1) and 2.4
				// as huge.
				transform.localScale = choice == true ?  new Vector3(0.5f, 0.5f, 0.5f) : new Vector3(2.4f, 2.4f, 2.4f);
			}
		}
	}

	protected override void diaConstruct_Entry(){

		cCharacterData FlewfieChar = GetChar_Flewfie();
		cCharacterData SnailChar = GetChar_Snail();

		int itemIndex = 0;
		int consciousIndex = 1;
		int subconsciousIndex = 2;

		bool  IsInTowersMansion = cLevelManager.mCurrentLevelData.mSceneEnum  == DBLevelTQ.levelSceneEnum.Mansion_WorldMap;
		bool ShrinkingPotion_Found = DBSwitch.hasBeenActivatedSafe(DBSwitchTQ.GlobalSwitch.Towers_SnailPotion_Found);
		bool ShrinkingPotion_Given = DBSwitch.hasBeenActivatedSafe(DBSwitchTQ.GlobalSwitch.Towers_SnailPotion_Given);



		// The intro is tested first in every world and sets its switch before adding lines, so the
		// first conversation is always the intro.
		if (!DBSwitch.hasBeenActivatedSafe(DBSwitchTQ.GlobalSwitch.Intro_TalkedToScientistSnail)) {
			//---------------------------Process Switch action---------
			cGameChanger.switch_Process_SetState_ (DBSwitchTQ.GlobalSwitch.Intro_TalkedToScientistSnail, true);

			add(SnailChar,itemIndex, ""+FlewfieChar+"! Over here!");
			add(SnailChar,itemIndex, "I have placed a UFO for you inside each of these strange portals!");
			add(SnailChar,subconsciousIndex, "It's quite dangerous in there so be careful...");
			// The value from DBLevel.get for the first stage is concatenated into the line, so its
			// string form is what the player sees.
			add(SnailChar,itemIndex, "Make your way over to Stage 1: "+DBLevel.get((DBLevelTQ.levelSceneEnum.Cutemellow_Lv01_MellowGardens))+" to get started on your adventure!");
			add(FlewfieChar,consciousIndex, "I'll do my best, "+SnailChar+"!").action_Set(cAction.crSaveNextFrame());
			return;
		}



		// Tested before the world branches. Right after the handover, Start has already run for
		// this instance without re-rolling the scale, so the snail repeats this note rather than a
		// size reaction.
		if (m_HasJustGivenPotion) {
			add(SnailChar, itemIndex, "That potion didn't really seem to work.");
			add (SnailChar, subconsciousIndex, "Maybe it takes a while to kick in...");
			add (SnailChar, itemIndex, "Thank you again though, " + FlewfieChar + "!");
			return;
		}


		//-----------------------------------------------------------------------
		//CHAOS---------------------------------------------------------------
		//-----------------------------------------------------------------------
		if (isWorldMap_Chaos ()) {

			// Chaos is tested before the potion state, so here the snail keeps to its chaos lines
			// whether or not the potion was given. The World6 switch lets the longer speech play
			// once.
			if (DBSwitch.hasBeenActivated(DBSwitchTQ.GlobalSwitch.TalkedToSnailWorld6)) {

				add(SnailChar, subconsciousIndex, "A world of Chaos, I didn't think it was possible. Be careful out there " + GetChar_Uzzu() + ".");

				return;

			} else {
				cGameChanger.switch_Process_SetState_(DBSwitchTQ.GlobalSwitch.TalkedToSnailWorld6, true);

				add(SnailChar, subconsciousIndex, "" + GetChar_Uzzu() + ", it looks like this portal has used its chaotic energy to create its own world.");

				add(SnailChar, subconsciousIndex, "Some parts look familiar but it feels different. I have a bad feeling about this place.");

				add(SnailChar, consciousIndex, "Fly carefully, and don't let your guard down.");

				return;
			}
		}


		//-----------------------------------------------------------------------
		//SECRET TOWERS------------------------------------------------------
		//-----------------------------------------------------------------------
		if (ShrinkingPotion_Given  ) {


			bool is_Smaller = base.transform.localScale.x < 1.0f;

			// Requested on every talk that reaches this branch, not only once.
			DBAchievement.requestProcess(m_Achievement);
			if (is_Smaller ) {
				
				add (SnailChar,itemIndex, FlewfieChar+" look! I'm small again! This is the size I'm supposed to be!");
				add (SnailChar,itemIndex, "It's all thanks to that potion you gave me!");
				add (SnailChar,consciousIndex, "Thank you so much!");

				add (SnailChar,subconsciousIndex, "Although... It is kind of scary being this tiny...!");
				add (SnailChar,itemIndex, "Please be careful where you step!");
			} else {

				
				add (SnailChar,itemIndex, FlewfieChar+" look what's happened!");
				add (SnailChar,subconsciousIndex, "That potion you gave me has malfunctioned and I'm huge!");
				add (SnailChar,consciousIndex, "It seems to be having random effects making me big and small...");
				add (SnailChar,itemIndex, "I think I will need to run some experiments to stabilize the effects!");
			}
			return;
		}
			
		//-----------------------------------------------------------------------
		//CUTE---------------------------------------------------------------
		//-----------------------------------------------------------------------
		if (isWorldMap_Cute()) {
			add(SnailChar,itemIndex, "Hello there "+FlewfieChar+"!");
			add(SnailChar,consciousIndex, "How is your adventure going?");
			add(SnailChar,consciousIndex, "Don't forget to try and find as many items and secrets as you can!");
			add(SnailChar,consciousIndex, "Finding items to upgrade your UFO may be the only way you can proceed!");
			return;
		}


		//-----------------------------------------------------------------------
		//CANDY---------------------------------------------------------------
		//-----------------------------------------------------------------------
		if (isWorldMap_Candy ()) {

			add(SnailChar,itemIndex, ""+FlewfieChar+"! Hello!");
			add(SnailChar,consciousIndex, "I know everything around here looks happy and sweet, but don't let that fool you!");
			add(SnailChar,subconsciousIndex, "It can still be dangerous...");
			add(SnailChar,itemIndex, "Please be careful!");

			return;
		}


		//-----------------------------------------------------------------------
		//ABANDONED-------------------------------------------------------
		//-----------------------------------------------------------------------
		if (isWorldMap_Abando ()) {

			add(SnailChar,itemIndex, "Hi there "+FlewfieChar+"!");
			add(SnailChar,subconsciousIndex, "It's quite scary around here, isn't it?");
			add(SnailChar,subconsciousIndex, "I'm not sure my snaily body can take this much spookiness!");
			add(SnailChar,consciousIndex, "Be careful, we don't want you getting hurt!");
			return;
		}



		//-----------------------------------------------------------------------
		//SECRET TOWERS------------------------------------------------------
		//-----------------------------------------------------------------------
		if (  IsInTowersMansion) {
			
			
			// Given is always false here because the branch above returns when it is true, so this
			// pair splits on Found alone. Found gives the potion scene, and not found gives the
			// hint.
			if (!ShrinkingPotion_Given && ShrinkingPotion_Found) {
				DBAchievement.requestProcess(m_Achievement);
				// Given is set before the lines, so a later instance of this snail is rescaled in
				// Start and takes the size branch.
				cGameChanger.switch_Process_SetState_ ( DBSwitchTQ.GlobalSwitch.Towers_SnailPotion_Given, true);

				add (SnailChar,itemIndex, FlewfieChar+"! You found it!");
				add (SnailChar,itemIndex, "The secret \"Shrinking Potion\"! I can't believe you found it!");
				add (FlewfieChar, "Here you go, "+SnailChar+", you can have it!");
				add (SnailChar,consciousIndex, "Ow wow! "+FlewfieChar+"! Thank you so much!");
				add (SnailChar,subconsciousIndex, "I was once a smaller, regular sized snail, you know!");
				add (SnailChar,consciousIndex, "Maybe this can return me to my normal size...!");
				add (SnailChar,consciousIndex, "Well - here goes!");
				add (SnailChar,consciousIndex, "*Glug*... *Glug*...");
				hideDialogueBox();
				// A hidden box and waits of 0.1, 0.2 and 0.2 seconds separate the drinking lines.
				// The last wait carries the save action, placed before the hat reward line.
				wait(0.1f);
				add (SnailChar,consciousIndex, "Hmmm...");
				hideDialogueBox();
				wait(0.2f);
				add (SnailChar,subconsciousIndex, "Nothing seemed to happen...");
				add (SnailChar,itemIndex, "Maybe it takes a while to work...");
				hideDialogueBox();
				wait(0.2f).action_Set(cAction.crSaveNextFrame());

				add (SnailChar,consciousIndex, "Never mind... Anyway, please take this as a reward!").action_Set(cAction.crItemGive (DBItemTQ.item.flewfie_Hat_11, 1, showWindowMessage_1ItemOnly: true));

				// Set after the lines are built, so it only affects later conversations with this
				// instance.
				m_HasJustGivenPotion = true;
				return;
			} else if (!ShrinkingPotion_Given) {

				add (SnailChar,itemIndex, ""+FlewfieChar+"!");
				add (SnailChar,itemIndex, "This place looks so interesting, imagine the science that happens here!");
				add (SnailChar,consciousIndex, "You know, I heard there was a secret \"Shrinking Potion\" lying around somewhere...");
				add (SnailChar,consciousIndex, "If you find something like that please give it to me.");
				add (SnailChar,subconsciousIndex, "I was once a smaller, regular sized snail, you know!");

				return;

			}

		}


		//-----------------------------------------------------------------------
		//CRYSTAL-----------------------------------------------------------
		//-----------------------------------------------------------------------
		if (isWorldMap_Crystal ()) {

			add(SnailChar,itemIndex, "Hi there "+FlewfieChar+"!");
			add(SnailChar,itemIndex, "We're so close to confronting "+GetChar_Uzzu()+"!");
			add(SnailChar,consciousIndex, "Don't lose sight of your goal! Keep it up!");


			return;
		}


		//-----------------------------------------------------------------------
		//GENERIC------------------------------------------------------
		//-----------------------------------------------------------------------
		add(SnailChar,itemIndex, "Hi "+FlewfieChar+"! How is your adventure going?");
		// Reached in any scene that no branch returned for. No switch is set, so these lines
		// repeat on every talk.
		add(SnailChar,subconsciousIndex, "I hope you're being careful.");
		add(SnailChar,itemIndex, "Remember! If you get stuck, try to focus on making your UFO stronger!");
		add(SnailChar,consciousIndex, "There are plenty of ways to improve your UFO so make sure you look around and speak to everyone!");
		add(FlewfieChar,consciousIndex, "I'll do my best, "+SnailChar+"!");

	}



}
