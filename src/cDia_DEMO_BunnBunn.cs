/*
 * Builds the BunnBunn conversation by testing the current world map in a fixed order and returning
 * after the first world that matches, so one call adds lines for at most one world. Most worlds
 * use a per-world talked-to switch to choose between two paths. The first visit sets that switch
 * before adding a longer greeting, and later visits add one short line. Both paths end on a line
 * that carries the customizer request action. The candy world instead runs a carrot cake exchange
 * driven by two global switches. A generic greeting covers any map that no check matched.
 */
using UnityEngine;
using TMPro;
using Spine.Unity;

public class cDia_DEMO_BunnBunn : cDia__BrilalorHelper {

	public DBAchievementTQ.enumAch m_Achievement;
 
	protected override void diaConstruct_Entry(){

		cCharacterData FlewfieChar = GetChar_Flewfie();
		cCharacterData PinkyChar = GetChar_PinkyPanda();
		cCharacterData bunnChar = GetChar_BunnBunn();

		// These three values are passed as the second argument of add, and the same 0, 1 and 2 set
		// is used across these dialogue classes.
		int itemIndex = 0;
		int consciousIndex = 1;
		int subconsciousIndex = 2;

		// Both carrot cake switches are read once, before any branch runs, so setting the Given
		// switch later in this call does not change which candy branch is taken now.
		bool CarrotCake_Found = DBSwitch.hasBeenActivatedSafe(DBSwitchTQ.GlobalSwitch.Candy_CarrotCake_Found);
		bool CarrotCake_Given = DBSwitch.hasBeenActivatedSafe(DBSwitchTQ.GlobalSwitch.Candy_CarrotCake_Given);


		 
		//-----------------------------------------------------------------------
		//CUTE---------------------------------------------------------------
		//-----------------------------------------------------------------------
		if (isWorldMap_Cute()) {
			// On a first visit the else branch sets BunnBunn_TalkedTo_World1 before adding the
			// greeting, so every later conversation here takes this shorter path with only the
			// customizer offer.
			if (DBSwitch.hasBeenActivated (DBSwitchTQ.GlobalSwitch.BunnBunn_TalkedTo_World1)) {
				add(bunnChar, consciousIndex,"Would you like to try out some fashionable items?").action_Set(cAction.cr_Customizer_RequestFlewfie());
				return;
			} else {
				//---------------------------Process Switch action---------
				cGameChanger.switch_Process_SetState_ (DBSwitchTQ.GlobalSwitch.BunnBunn_TalkedTo_World1, true);

				add(bunnChar, itemIndex,"Hello there "+FlewfieChar+"!");
				add(bunnChar, consciousIndex,"If you find any fashionable items you can try them on here!");
				add(bunnChar, consciousIndex,"Would you like to try out some fashionable items?").action_Set(cAction.cr_Customizer_RequestFlewfie());
				return;
			}
		}

		//-----------------------------------------------------------------------
		//CANDY---------------------------------------------------------------
		//-----------------------------------------------------------------------
		if (isWorldMap_Candy ()) {
			// The two switches give three cases. Found true with Given false hands over the cake
			// here, Given false with Found false adds the hint, and Given true goes to the
			// follow-up. Example: right after pickup, Found=true and Given=false, so this branch
			// sets Given. On the next talk the else branch runs with World2 still unset, so the
			// "lovely" follow-up plays once.
			if (!CarrotCake_Given && CarrotCake_Found) {
				// The achievement request and the Given switch are issued while the conversation
				// is built, so this reward path is not taken again once the switch reads as set.
				DBAchievement.requestProcess(m_Achievement);
				cGameChanger.switch_Process_SetState_ (DBSwitchTQ.GlobalSwitch.Candy_CarrotCake_Given, true);

				add(bunnChar, itemIndex,"Hi "+FlewfieChar+"... What.... What's that smell??");
				add(bunnChar, itemIndex,"Can I smell Carrot Cake?! Did you find some!?");

				add(FlewfieChar,"Yes I found some Carrot Cake! You can have it!");

				add(bunnChar, consciousIndex,"Ow wow! "+FlewfieChar+"! Thank you so much!");
				add(bunnChar, consciousIndex,"It looks so yummy!");

				// The save action rides on the hide step placed just before the reward line,
				// between the thanks and the item handed over by crItemGive.
				hideDialogueBox().action_Set(cAction.crSaveNextFrame());

				// showWindowMessage_1ItemOnly is passed as true when ufo_Body_04 is handed over.
				add(bunnChar, consciousIndex,"Here, please take this cutie item as a reward!").action_Set(cAction.crItemGive (DBItemTQ.item.ufo_Body_04, 1, showWindowMessage_1ItemOnly: true));

				return;

			} else if (!CarrotCake_Given) {
				add(bunnChar,itemIndex, "Hi "+FlewfieChar+"!");
				add(bunnChar,subconsciousIndex, "This whole place looks like it's made out of food! It's making me kinda hungry!");
				add(bunnChar,itemIndex, "Keep a lookout for some Carrot Cake - if you find any, please let me have it!");
				hideDialogueBox();

				add(bunnChar,consciousIndex, "Anyway, would you like to try out some super cute items?").action_Set(cAction.cr_Customizer_RequestFlewfie());
				return;

			} else {
				// This is reached only with Given true. The World2 switch makes the cake follow-up
				// play once and the short offer play on later talks.
				if (DBSwitch.hasBeenActivated (DBSwitchTQ.GlobalSwitch.BunnBunn_TalkedTo_World2)) {
					add(bunnChar, consciousIndex,"Would you like to try out some cutie items?").action_Set(cAction.cr_Customizer_RequestFlewfie());
					return;
				} else {
					//---------------------------Process Switch action---------
					cGameChanger.switch_Process_SetState_ (DBSwitchTQ.GlobalSwitch.BunnBunn_TalkedTo_World2, true);

					add(bunnChar, itemIndex,"That Carrot Cake you gave me was lovely!");
					add(bunnChar, itemIndex,"Just makes me want to nibble on all the other cakes around here, hehe!");
					add(bunnChar, consciousIndex,"Anyway, would you like to try out some cutie items?").action_Set(cAction.cr_Customizer_RequestFlewfie());
					return;
				}
			}
		}

		//-----------------------------------------------------------------------
		//ABANDONED-------------------------------------------------------
		//-----------------------------------------------------------------------
		if (isWorldMap_Abando ()) {
			// The abandoned, towers, crystal and chaos worlds repeat the first-visit pattern, each
			// with its own switch, World3 through World6.
			if (DBSwitch.hasBeenActivated (DBSwitchTQ.GlobalSwitch.BunnBunn_TalkedTo_World3)) {
				add(bunnChar, consciousIndex,"Would you like to try out some spooky items?").action_Set(cAction.cr_Customizer_RequestFlewfie());
				return;
			} else {
				//---------------------------Process Switch action---------
				cGameChanger.switch_Process_SetState_ (DBSwitchTQ.GlobalSwitch.BunnBunn_TalkedTo_World3, true);

				add(bunnChar, itemIndex,"Hi there "+FlewfieChar+"!");
				add(bunnChar, subconsciousIndex,"It's really spooky around here, isn't it?");
				add(bunnChar, consciousIndex,"Would you like to try out some spooky items?").action_Set(cAction.cr_Customizer_RequestFlewfie());
				return;
			}
		}

		//-----------------------------------------------------------------------
		//SECRET TOWERS------------------------------------------------------
		//-----------------------------------------------------------------------
		if (isWorldMap_Towers ()) {
			if (DBSwitch.hasBeenActivated (DBSwitchTQ.GlobalSwitch.BunnBunn_TalkedTo_World4)) {
				add(bunnChar, consciousIndex,"Would you like to try out some splendidly-scientific items?").action_Set(cAction.cr_Customizer_RequestFlewfie());
				return;
			} else {
				//---------------------------Process Switch action---------
				cGameChanger.switch_Process_SetState_ (DBSwitchTQ.GlobalSwitch.BunnBunn_TalkedTo_World4, true);

				add(bunnChar, itemIndex,"Do you like my outfit, "+FlewfieChar+"?");
				add(bunnChar, consciousIndex,"It really fits these castle walls, doesn't it?");
				add(bunnChar, consciousIndex,"Would you like to try out some splendidly-scientific items?").action_Set(cAction.cr_Customizer_RequestFlewfie());
				return;
			}
		}

		//-----------------------------------------------------------------------
		//CRYSTAL-----------------------------------------------------------
		//-----------------------------------------------------------------------
		if (isWorldMap_Crystal ()) {
			if (DBSwitch.hasBeenActivated (DBSwitchTQ.GlobalSwitch.BunnBunn_TalkedTo_World5)) {
				add(bunnChar, consciousIndex,"Would you like to try out some shiny items?").action_Set(cAction.cr_Customizer_RequestFlewfie());
				return;
			} else {
				//---------------------------Process Switch action---------
				cGameChanger.switch_Process_SetState_ (DBSwitchTQ.GlobalSwitch.BunnBunn_TalkedTo_World5, true);

				add(bunnChar, itemIndex,"This place is so sparkly and nice!");
				add(bunnChar, consciousIndex,"But we decided to wear these funny space outfits, hehe!");
				add(bunnChar, consciousIndex,"Would you like to try out some shiny items?").action_Set(cAction.cr_Customizer_RequestFlewfie());
				return;
			}
		}

		//-----------------------------------------------------------------------
		//CHAOS----------------------------------------------------------------
		//-----------------------------------------------------------------------
		if (isWorldMap_Chaos ()) {
			if (DBSwitch.hasBeenActivated (DBSwitchTQ.GlobalSwitch.BunnBunn_TalkedTo_World6)) {
				add(bunnChar, consciousIndex,"How about a change in costume?").action_Set(cAction.cr_Customizer_RequestFlewfie());
				return;
			} else {
				//---------------------------Process Switch action---------
				cGameChanger.switch_Process_SetState_ (DBSwitchTQ.GlobalSwitch.BunnBunn_TalkedTo_World6, true);

				// The chaos first visit greets GetChar_Uzzu rather than FlewfieChar, while the
				// next line still names FlewfieChar.
				add(bunnChar, itemIndex,"Hi there, "+GetChar_Uzzu()+"! So nice to see you helping out!");
				add(bunnChar, consciousIndex,"I think all of "+FlewfieChar+"'s clothes should fit you so...");
				add(bunnChar, consciousIndex,"You should find a look that suits you!").action_Set(cAction.cr_Customizer_RequestFlewfie());
				return;
			}
		}

		// Reached only when none of the six world checks matched. It sets no switch, so these two
		// lines repeat on every talk.
		add(bunnChar,itemIndex, "Hello there "+FlewfieChar+"!");
		add(bunnChar,consciousIndex, "Would you like to try out some fashionable items?").action_Set(cAction.cr_Customizer_RequestFlewfie());

	}
}
