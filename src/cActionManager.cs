/*
 * Turns an integer action code carried by a cAction into a call on the matching game system.
 * processAction first drops null actions and actions with code 0, rolls the action's probability,
 * and fills in a missing source entity and player. It then runs any chained child action with the
 * same arguments, and compares the code against a long if/else chain of branches. Most branches
 * return as soon as they match. A few run their call and let control continue. Every code left
 * unmatched, or continued past, ends at processAction_GameSpecific on the static mInstance, and
 * that call's result becomes the overall answer.
 */
using UnityEngine;


/// <summary>
/// The codes fall into numeric ranges: splash and main-menu states in the 10s and 20s, in-game menu
/// in the 40s, system buttons in the 100s, gameplay from 500 upward, and 90000 for typed system
/// commands. Each value must stay distinct because processAction matches on equality alone, and 0
/// must stay unused because processAction rejects it.
/// </summary>
public class cActionManager {
	public const int ACTION_GAMESTATE_SPLASH_LOADRESOURCES= 10;
	public const int ACTION_GAMESTATE_SPLASH_COMPLETE= 11;
	public const int ACTION_GAMESTATE_MAINMENU_ENTERGAME= 20;
	public const int ACTION_GAMESTATE_MAINMENU_DELETECURRENTGAME= 21;
	public const int ACTION_GAMESTATE_MAINMENU_DELETECORRUPTEDGAMESAVE_ANDCREATENEW= 22;
	public const int ACTION_GAMESTATE_MAINMENU_RETURNTOCHOOSEGAMESAVE= 23;
	public const int ACTION_GAMESTATE_MAINMENU_PLAYERCREATION_SETNAME= 24;
	/// <summary>
	/// No branch in processAction handles this code, so it always reaches
	/// processAction_GameSpecific.
	/// </summary>
	public const int ACTION_GAMESTATE_MAINMENU_RETURNTOPRESSSTART= 25;
	public const int action_ANDROID_REVIEW_LINK = 26;

	public const int ACTION_GAMESTATE_GAME_GOBACKTOMAINMENU_REQUEST= 40;
	public const int ACTION_GAMESTATE_GAME_GOBACKTOMAINMENU= 41;
	public const int ACTION_GAMESTATE_GAME_PLAYER2_LEAVE= 42;

	public const int ACTION_SYSTEMBUTTON_INTERACT= 100;
	public const int ACTION_SYSTEMBUTTON_INVENTORY= 101;
	public const int ACTION_SYSTEMBUTTON_SETTINGS= 102;
	public const int ACTION_SYSTEMBUTTON_FORCEKILLALLPLAYERS= 103;
	public const int ACTION_SYSTEMBUTTON_EXITGAME= 104;
	public const int ACTION_SYSTEMBUTTON_STEAM_RESTARTGAME= 105;
	public const int ACTION_SYSTEMBUTTON_JUMP= 106;
	public const int ACTION_SYSTEMBUTTON_CHARACTERTOGGLE= 107;

	public const int GAME_RPG_CHANGEMAPREQUESTFULFIL= 500;
	public const int GAME_PLAYER_RESPAWNALLPLAYERS_FROMDEATHSCREENFADE= 550;
	public const int GAME_SWITCH_PROCESSSWITCH= 551;
	public const int GAME_SLEEP_FULFIL= 552;
	public const int GAME_TELEPORT_SAMEMAP_FULFIL= 553;
	public const int GAME_MOUNT_EXIT_FINISHEDUAOTMOVE= 554;
	public const int GAME_PORTAL_CREATEPERSONAL= 555;
	public const int GAME_EXPERIENCE_GIVE= 556;
	public const int GAME_SKILL_EXPERIENCE_GIVE= 557;
	public const int GAME_ITEM_GIVE= 558;
	public const int GAME_ITEM_TAKE= 559;
	public const int GAME_RECIPE_UNLOCK= 560;
	public const int GAME_HPMOD= 564;
	public const int GAME_HPMOD_PERCENT= 565;
	public const int GAME_HPMOD_AMOUNT_AND_PERCENT= 566;
	public const int GAME_MPMOD= 567;
	public const int GAME_MPMOD_PERCENT= 568;
	public const int GAME_SPMOD= 569;
	public const int GAME_SPMOD_PERCENT= 570;
	public const int GAME_ELEMENT_HIT= 571;
	public const int GAME_ELEMENT_HIT_THP_PERCENT= 572;

	public const int GAME_MOVECREATUREPARTY_FROMPARTY_TOSTORAGE= 574;
	public const int GAME_CREATURE_ATTRIBUTEBOOST= 575;
	public const int GAME_CREATURE_MORPHSTONE_REQUESTUSEITEM= 576;
	public const int GAME_CREATURE_MORPHSTONE_PROMPTCONFIRMED= 577;
	public const int GAME_CREATURE_SETNAME= 578;

	public const int GAME_ABILITY_GIVECOIN= 580;
	public const int GAME_ABILITY_UNLOCKFULFIL= 581;

	public const int GAME_CHARACTER_FORCESPEAKTO= 585;
	public const int GAME_CHARACTER_RELATIONSHIP_MOD= 586;

	public const int GAME_SLOWMO_REQUEST= 598;
	public const int GAME_REVIVE= 599;
	public const int GAME_DRAGONWING= 601;
	/// <summary>
	/// No branch in processAction handles this code, so, like
	/// ACTION_GAMESTATE_MAINMENU_RETURNTOPRESSSTART, it is left to processAction_GameSpecific.
	/// </summary>
	public const int GAME_CRYSTALBEAN_LABELONLY= 602;
	public const int GAME_ATTRIBUTE_GIVE= 603;

	public const int GAME_FISHING_GIVEUPCATCHING_FULFIL= 700;
	public const int GAME_ENCHANTING_FINALFULFIL= 710;
	public const int GAME_COMPANION_UNLOCK= 720;
	public const int GAME_APPEARANCE_EDIT_SETNAME= 730;
	public const int GAME_REQUEST_LITERATURE= 740;

	public const int GAME_QUEST_SET= 750;
	public const int GAME_QUEST_START= 751;
	public const int GAME_FASTTRAVEL_REQUESETSETUP= 760;
	public const int GAME_FASTTRAVEL_PROMPTFULFIL= 761;
	public const int GAME_CARDGAME_STARTFULFIL= 770;
	public const int GAME_CARDGAME_QUITREQUEST= 771;
	public const int GAME_CARDGAME_QUITFULFIL= 772;
	public const int GAME_CARDGAME_GIVESTARTERCARDS= 775;
	public const int GAME_CARDGAME_QUITFORFEIT= 776;
	public const int GAME_STATUS_GIVE= 800;
	public const int GAME_STATUS_GIVE_ALLPLAYERS= 801;
	public const int GAME_STATUS_REMOVE= 802;
	public const int GAME_INTERACTION_LOOKFORNEW= 810;
	public const int GAME_ACHIEVEMENT_UNLOCK= 820;

	public const int GAME_MOBILE_SMARTBOX_FASTTRAVELCONFIRM= 850;
	public const int GAME_MOBILE_SMARTBOX_USEITEM= 851;
	public const int GAME_MOBILE_SMARTBOX_UNLOCKABILITY= 852;
	public const int ACTION_WINDOWPADLOCK_CLOSE= 860;

	public const int ACTION_PROCESS_MAPOBJECTTYPE= 870;

	public const int ACTION_DIALOGUEMANAGER_CHANGESKINNOW= 890;

	public const int GAME_CUTSCENE_LOAD= 900;
	public const int GAME_CUTSCENE_CLOSE= 901;
	public const int GAME_CUTSCENE_REQUESTSIMPLEID= 902;

	public const int GAME_PATHFINDING_RETURNTOSPAWNPOINT= 1000;

	public const int GAME_LEVELCHANGEFULFIL= 1100;

	public const int GAME_BATTLECLOSEFULFIL= 1200;

	public const int GAME_FORCEDEATHANIMATION= 1300;
	public const int GAME_SETINACTIVE= 1340;

	public const int GAME_BATTLE_ENTITY= 1400;
	public const int GAME_BATTLE_ENTITY_SPECIFIC = 1401;
	public const int GAME_BATTLE_LOSE_BUT_RETURN_TO_GAME = 1402;

	public const int GAME_LEVELCHANGE= 1450;

	public const int GAME_EXIT_FROM_PAUSE_MENU= 1500;
	public const int GAME_ADDTOHMPARTY= 1550;
	public const int GAME_REMOVEFROMHMPARTY= 1551;

	public const int GAME_CUSTOMIZER_FLEWFIE= 1600;
	public const int GAME_CUSTOMIZER_UFO= 1601;

	public const int GAME_MOVE_ENTITY_TO= 1650;
	public const int GAME_TELEPORT_ENTITY_TO= 1651;

	public const int ACTION_GAMESTATE_GAME_SHOWGAMEOVER= 1700;

	public const int ACTION_SFX_PLAY___MO_ENUM= 1750;

	public const int ACTION_SAVE_NEXT_FRAME= 1800;

	public const int GAME_DESTROYALLMISSLES= 1850;

	/// <summary>
	/// Set far apart from the other codes. Its branch runs the on-screen keyboard's text as a
	/// command.
	/// </summary>
	public const int ACTION_SYSTEM_COMMAND= 90000;

	//: Instance
	public static cActionManager mInstance;

	//+++: SCRIPTS
	public static bool processAction(cAction actionIn,cEntity entityIn=null,cPlayer playerIn=null,cCharacterData characterIn=null,float strengthMultIn=1f,cEntity sourceEntityIn=null,cItem sourceItemIn=null,cItemData sourceItemDataIn=null){
		// processAction returns whether the action counted as used. These two guards reject an
		// empty request before any state changes, any random roll happens or any child action
		// runs.
		if(actionIn==null){ return false;}
		if(actionIn.mActionIndex==0){ return false;}
		
		// The roll only happens for probabilities below 1, so values of 1 or more always pass.
		// With 0.25, roughly three calls in four return false here, and the child action is
		// skipped along with the parent.
		if(actionIn.mProbability_ < 1f){
			if(!cUtil.checkChance(actionIn.mProbability_)){ return false; }
		}
		
		
		// The defaults apply only when the caller left them out. The player is taken from the
		// entity's controlling player, so an entity no player controls leaves playerIn null.
		if(sourceEntityIn==null){ sourceEntityIn=actionIn.mSourceEntity;}
		if(playerIn==null && entityIn!=null){ playerIn=entityIn.mControlledByPlayer;}
		
		
		// The child action runs before this action's own branch and gets the same entity, player,
		// multiplier and sources. Only the HP branches read its result, returning it when they
		// skip a heal. Every other branch returns its own value, even when the child action
		// succeeded.
		bool childActionWasUsed=false;
		if(actionIn.mChildAction!=null){
			bool childActionResult=processAction(actionIn.mChildAction,entityIn,playerIn,characterIn,strengthMultIn,sourceEntityIn,sourceItemIn,sourceItemDataIn);
			if(childActionResult){ childActionWasUsed=true;}
		}
		// The splash and main-menu branches act only when the current app state has the matching
		// type. Otherwise they do nothing but still return true.
		if(actionIn.mActionIndex==ACTION_GAMESTATE_SPLASH_LOADRESOURCES){
			if(cCore.mAppState_Current is cAppState_Splash){
				(cCore.mAppState_Current as cAppState_Splash).notify_RequestLoadResources();
			}
			return true;
		}else
		if(actionIn.mActionIndex==ACTION_GAMESTATE_SPLASH_COMPLETE){
			if(cCore.mAppState_Current is cAppState_Splash){
				(cCore.mAppState_Current as cAppState_Splash).notify_Completed();
			}
			return true;
		}else
		if(actionIn.mActionIndex==ACTION_GAMESTATE_MAINMENU_ENTERGAME){
			if(cCore.mAppState_Current is cAppState_MainMenu){
				(cCore.mAppState_Current as cAppState_MainMenu).notify_EnterGame();
			}
			return true;
		}else
		
		if(actionIn.mActionIndex==ACTION_GAMESTATE_MAINMENU_DELETECURRENTGAME){
			if(cCore.mAppState_Current is cAppState_MainMenu){
				cWindow_MainMenu_GameSaveSlots.mSpecificClassInstance.currentGame_Delete(false);
			}
			return true;
		}else
		if(actionIn.mActionIndex==ACTION_GAMESTATE_MAINMENU_DELETECORRUPTEDGAMESAVE_ANDCREATENEW){
			if(cCore.mAppState_Current is cAppState_MainMenu){
				cWindow_MainMenu_GameSaveSlots.mSpecificClassInstance.currentGame_Delete(true);
			}
			return true;
		}else
		if(actionIn.mActionIndex==ACTION_GAMESTATE_MAINMENU_RETURNTOCHOOSEGAMESAVE){
			if(cCore.mAppState_Current is cAppState_MainMenu){
				cWindow_MainMenu_GameSaveSlots.mSpecificClassInstance.state_Set(cWindow_MainMenu_GameSaveSlots.STATE_CHOOSE_GAME_SAVE);
			}
			return true;
		}else
		if(actionIn.mActionIndex==ACTION_GAMESTATE_MAINMENU_PLAYERCREATION_SETNAME){
			if(cCore.mAppState_Current is cAppState_MainMenu){
				// The name is read from the message window's on-screen keyboard. This depends on
				// cWindow_Message.mSpecificClassInstance and its keyboard module existing when the
				// action runs.
				cWindow_MainMenu_GameSaveSlots.mSpecificClassInstance.mPlayerCreationModule.setPlayerName(cWindow_Message.mSpecificClassInstance.mOnScreenKeyboardModule.getCurrentString_Final(),true);
			}
			return true;
		}else if(actionIn.mActionIndex==action_ANDROID_REVIEW_LINK) {
			// On platforms other than Android this code does nothing, though it still returns
			// true.
			if (cUtil.isAndroid()) {
				cUtil.goToWebsite(cGameSettings.URL_ANDROID_STORE,false);
			}
			return true;
		}
		//MAIN-SYSTEM-BUTTON-PRESSES
		
		
		//: GAMESTATE GAMEMENU
		if(actionIn.mActionIndex==ACTION_GAMESTATE_GAME_GOBACKTOMAINMENU_REQUEST){
			
			// Going back to the main menu takes two steps. This request saves the game unless
			// mCustomInt1 is nonzero, pauses the game timer, and starts a fade to black. The fade
			// carries ACTION_GAMESTATE_GAME_GOBACKTOMAINMENU as its callback, and the next branch
			// handles that code.
			if(actionIn.mCustomInt1==0){
				cGameSaveManager.saveCurrentGame_NEW_New(true,false,false);
			}
			cGameTimer.setPauseCondition(cGameTimer.PAUSECONDITION_APPSTATE_GOBACKTOMAINMENU,true);
			
			cFadeManager.request_FadeToBlack(1f,new cAction(ACTION_GAMESTATE_GAME_GOBACKTOMAINMENU));
			
			
			return true;
		}else if(actionIn.mActionIndex==ACTION_GAMESTATE_GAME_GOBACKTOMAINMENU){
			// This is the second step, reached through the fade callback. It hands the exit to
			// cASyncManager as a state change.
			cASyncManager.setState(cASyncManager.STATE_GAME_EXITTOMAINMENU);
			return true;
		}else if(actionIn.mActionIndex==ACTION_GAMESTATE_GAME_PLAYER2_LEAVE) {
			cGameChanger.player_ForcePlayer2LeaveGame_FromDropOut();
			return true;
		}


		//: ACTIONS
		if(actionIn.mActionIndex==ACTION_SYSTEMBUTTON_INTERACT){
			// This branch and the next two call members on playerIn directly, so they need a
			// player, either passed in or derived from entityIn.
			cInteractionManager lInteractionManager=playerIn.getInteractionManager();
			if(lInteractionManager!=null){
				lInteractionManager.interaction_RequestProcess();
			}
			return true;
		}else
		if(actionIn.mActionIndex==ACTION_SYSTEMBUTTON_INVENTORY){
			playerIn.mPlayerWindow.requestWindow_PlayerMenu();
			return true;
		}else
		if(actionIn.mActionIndex==ACTION_SYSTEMBUTTON_SETTINGS){
			cWindow_Options.mSpecificClassInstance.setActive_OverrideLinkedPlayer_ONLY_FOR_SHARED_WINDOWS(true,playerIn);
			return true;
		}else
		if(actionIn.mActionIndex==ACTION_SYSTEMBUTTON_JUMP){
			if(entityIn!=null && entityIn.mControlledByPlayer != null){
				// The jump button rolls the entity in the direction of the player's current
				// movement input. With a zero-length movement vector, for example while standing
				// still, nothing happens.
				if(entityIn.mControlledByPlayer.mInputManager_Mem.mMovementVector.magnitude > 0){
					entityIn.roll_Player_RequestRoll(entityIn.mControlledByPlayer.mInputManager_Mem.mMovementVector);
				}
			}
			return true;
		}else
		if(actionIn.mActionIndex==ACTION_SYSTEMBUTTON_CHARACTERTOGGLE){
			// Companion control only toggles when the entity is player-controlled. The toggle
			// itself acts on playerIn.
			if(entityIn!=null && entityIn.mControlledByPlayer != null){
				cGameChanger.companion_ToggleControlling(playerIn,false,true,false);
			}
			return true;
		}else
		if(actionIn.mActionIndex==ACTION_SYSTEMBUTTON_FORCEKILLALLPLAYERS){
			// The HP loss is applied once to each active party member in the save, hitting that
			// member's own entity. Subtracting the full THP always takes HP to zero or lower.
			for(int i=0;i<cGameSaveManager.mPlayerEntitiesInGameSave.Length;i++){
				if(cGameSaveManager.mPlayerEntitiesInGameSave[i]!=null && cGameSaveManager.mPlayerEntitiesInGameSave[i].mIsActive && cGameSaveManager.mPlayerEntitiesInGameSave[i].mPlayerData!=null && cGameSaveManager.mPlayerEntitiesInGameSave[i].mPlayerData.isInCurrentParty()){
					cGameChanger.modifyHP(cGameSaveManager.mPlayerEntitiesInGameSave[i],-cGameSaveManager.mPlayerEntitiesInGameSave[i].mStatTHP,null,true,true);
				}
			}
			return true;
		}else
		if(actionIn.mActionIndex==ACTION_SYSTEMBUTTON_EXITGAME){
			cCore.closeApplication_Request();
			return true;
		}else
		if(actionIn.mActionIndex==ACTION_SYSTEMBUTTON_STEAM_RESTARTGAME){
			// No return follows. Code 105 matches none of the later checks, so after the restart
			// check it reaches processAction_GameSpecific, and that call decides the result.
			cSteamPlatform.restartIfNecessary();
			//NOTE: Fall-through Intended
		}
		//: ACTIONS
		//+Halcyon
		
		if(actionIn.mActionIndex==GAME_RPG_CHANGEMAPREQUESTFULFIL){
			cMapManager.loadMap_RequestWithFade_Fulfil();
			return true;
		}else
		if(actionIn.mActionIndex==GAME_PLAYER_RESPAWNALLPLAYERS_FROMDEATHSCREENFADE){
			cGameChanger.death_RespawnAllPlayerEntities(true,true,null,false,false,false);
			return true;
		}else
		if(actionIn.mActionIndex==GAME_SLEEP_FULFIL){
			cGameChanger.sleep_Fulfil();
			return true;
		}else
		if(actionIn.mActionIndex==GAME_SWITCH_PROCESSSWITCH){
			// mCustomInt1 names the switch. The source entity, which may have come from the action
			// itself, is passed as the one toggling it.
			cGameChanger.switch_Process_AsToggle(actionIn.mCustomInt1,sourceEntityIn,false);
			return true;
		}else
		if(actionIn.mActionIndex==GAME_MOUNT_EXIT_FINISHEDUAOTMOVE){
			cGameChanger.mount_RequestExit_FinishedAutoMove(entityIn,true);
			return true;
		}else
		if(actionIn.mActionIndex==GAME_TELEPORT_SAMEMAP_FULFIL){
			cGameChanger.teleport_SendAllPlayerEntitiesTo_SAMEMAP_FULFIL(actionIn.mCustomInt1==1);
			return true;
		}else
		if(actionIn.mActionIndex==GAME_PORTAL_CREATEPERSONAL){
			cGameChanger.ladder_Portal_CreatePersonal(entityIn);
			return true;
		}else
		if(actionIn.mActionIndex==GAME_EXPERIENCE_GIVE){
			// The experience amount comes from mCustomFloat1 with a fixed multiplier of 1, so
			// strengthMultIn does not scale experience. The two flags are mCustomInt2==1 and
			// mCustomInt1==1.
			cGameChanger.exp_Give(entityIn,actionIn.mCustomFloat1,1f,actionIn.mCustomInt2==1,actionIn.mCustomInt1==1);
			return true;
		}else
		if(actionIn.mActionIndex==GAME_SKILL_EXPERIENCE_GIVE){
			// mCustomInt1 selects the skill and mCustomFloat1 the experience amount. As with
			// GAME_EXPERIENCE_GIVE, strengthMultIn is not applied.
			cGameChanger.skill_GiveExp(entityIn,DBSkill.getSafe(actionIn.mCustomInt1),actionIn.mCustomFloat1,1f,actionIn.mCustomInt2==1);
			return true;
		}else
		if(actionIn.mActionIndex==GAME_ITEM_GIVE){
			if(entityIn!=null && entityIn.mInventory!=null){
				// mCustomInt1 is the item id and mCustomInt2 the quantity, widened to long. When
				// mCustomFloat1 is at least 1, the add and its notification run between
				// itemNotification_Begin and itemNotification_End, in that order. Without an
				// entity or inventory nothing is given, but the call still returns true.
				if(actionIn.mCustomFloat1>=1 && cWindow_Message.mSpecificClassInstance!=null){
					cWindow_Message.mSpecificClassInstance.itemNotification_Begin();
				}
				
				cItem lItem=entityIn.mInventory.addItem(DBItem.getSafe(actionIn.mCustomInt1),(long)actionIn.mCustomInt2,false,true);
				cGameChanger.item_NotifyJustReceived(entityIn.mInventory,lItem,actionIn.mCustomInt2);
				
				
				if(actionIn.mCustomFloat1>=1 && cWindow_Message.mSpecificClassInstance!=null){
					cWindow_Message.mSpecificClassInstance.itemNotification_End(entityIn.mControlledByPlayer);
				}
			}
			return true;
		}else
		if(actionIn.mActionIndex==GAME_ITEM_TAKE){
			if(entityIn!=null && entityIn.mInventory!=null){
				// mCustomInt1 and mCustomInt2 give the item and the quantity to remove. A missing
				// entity or inventory makes this a no-op that still returns true.
				entityIn.mInventory.removeQuantity(DBItem.getSafe(actionIn.mCustomInt1),actionIn.mCustomInt2,true);
			}
			return true;
		}else
		if(actionIn.mActionIndex==GAME_RECIPE_UNLOCK){
			cGameChanger.recipe_Unlock_FromAction(actionIn.mCustomInt1);
			return true;
		}else
		//: STATS
		if(actionIn.mActionIndex==GAME_HPMOD){
			// A positive amount with a positive multiplier on an entity already at or above THP
			// counts as a wasted heal. Example: mCustomFloat1=50, multiplier 1, HP 100 of 100
			// returns childActionWasUsed, but HP 80 of 100 applies +50 and returns true. Damage,
			// meaning negative amounts, is always applied. entityIn must be non-null here.
			// mCustomInt2==0 selects the last modifyHP flag.
			if(actionIn.mCustomFloat1>0 && strengthMultIn > 0f && entityIn.mStatHP_>=entityIn.mStatTHP){ return childActionWasUsed; } //Already At Max: Cures/Heals Should 'Not Be Used'.
			else{
				cGameChanger.modifyHP(entityIn,actionIn.mCustomFloat1*strengthMultIn,null,true,actionIn.mCustomInt2==0);
			}
			return true;
		}else
		if(actionIn.mActionIndex==GAME_HPMOD_PERCENT){
			if(actionIn.mCustomFloat1>0 && strengthMultIn > 0f && entityIn.mStatHP_>=entityIn.mStatTHP){ return childActionWasUsed; } //Already At Max: Cures/Heals Should 'Not Be Used'.
			else{
				// Same full-HP rule as GAME_HPMOD. The scaled mCustomFloat1 is handed to
				// modifyHP_Percent rather than applied as a flat amount.
				cGameChanger.modifyHP_Percent(entityIn,actionIn.mCustomFloat1*strengthMultIn,null,true,actionIn.mCustomInt2==0);
			}
			return true;
		}else
		if(actionIn.mActionIndex==GAME_HPMOD_AMOUNT_AND_PERCENT){
			if(actionIn.mCustomFloat1>0 && strengthMultIn > 0f && entityIn.mStatHP_>=entityIn.mStatTHP){ return childActionWasUsed; } //Already At Max: Cures/Heals Should 'Not Be Used'.
			else{
				// The amount mixes a flat part and a share of THP: mCustomInt1 in hundredths plus
				// mCustomFloat1 times THP, all times strengthMultIn. Example: mCustomInt1=500,
				// mCustomFloat1=0.1, THP=200 gives 5+20=25, or 50 with a multiplier of 2.
				cGameChanger.modifyHP(entityIn,((actionIn.mCustomInt1*.01f)+(actionIn.mCustomFloat1*entityIn.mStatTHP))*strengthMultIn,null,true,actionIn.mCustomInt2==0);
			}
			return true;
		}else
		if(actionIn.mActionIndex==GAME_MPMOD){
			// Unlike HP, the MP and SP branches have no already-full check and always return true.
			cGameChanger.modifyMP(entityIn,actionIn.mCustomFloat1*strengthMultIn);
			return true;
		}else
		if(actionIn.mActionIndex==GAME_MPMOD_PERCENT){
			cGameChanger.modifyMP_Percent(entityIn,actionIn.mCustomFloat1*strengthMultIn);
			return true;
		}else
		if(actionIn.mActionIndex==GAME_SPMOD){
			cGameChanger.modifySP(entityIn,actionIn.mCustomFloat1*strengthMultIn);
			return true;
		}else
		if(actionIn.mActionIndex==GAME_SPMOD_PERCENT){
			cGameChanger.modifySP_Percent(entityIn,actionIn.mCustomFloat1*strengthMultIn);
			return true;
		}else
		if(actionIn.mActionIndex==GAME_ELEMENT_HIT){
			// mCustomInt1 selects the element and mCustomFloat1, scaled by strengthMultIn, the hit
			// amount. The source entity is passed as the attacker.
			cGameChanger.element_DoHit(entityIn,DBElement.getSafe(actionIn.mCustomInt1),actionIn.mCustomFloat1*strengthMultIn,sourceEntityIn,actionIn.mCustomInt2==0);
			return true;
		}else
		if(actionIn.mActionIndex==GAME_ELEMENT_HIT_THP_PERCENT){
			cGameChanger.element_DoHit_THP_Percent(entityIn,DBElement.getSafe(actionIn.mCustomInt1),actionIn.mCustomFloat1*strengthMultIn,sourceEntityIn,actionIn.mCustomInt2==0);
			return true;
		}else
		//: STATS
		//: CREATURES
		if(actionIn.mActionIndex==GAME_MOVECREATUREPARTY_FROMPARTY_TOSTORAGE){
			cGameChanger.creatureParty_RequestRemoveFromParty_Fulfil(playerIn);
			return true;
		}else
		if(actionIn.mActionIndex==GAME_CREATURE_ATTRIBUTEBOOST){
			// These two item branches return the game changer's result instead of a fixed true, so
			// a failed boost or morph stone reports the action as unused.
			return cGameChanger.creatureParty_RequestItem_AttributeBoost(entityIn,actionIn.mCustomInt1);
		}else
		if(actionIn.mActionIndex==GAME_CREATURE_MORPHSTONE_REQUESTUSEITEM){
			return cGameChanger.creatureParty_RequestItem_MorphStone(entityIn,actionIn.mCustomFloat1,sourceItemIn,sourceItemDataIn);
		}else
		if(actionIn.mActionIndex==GAME_CREATURE_MORPHSTONE_PROMPTCONFIRMED){
			cGameChanger.creatureParty_RequestItem_MorphStone_Fulfil();
			return true;
		}else
		if(actionIn.mActionIndex==GAME_CREATURE_SETNAME){
			if(cCore.mAppState_Current is cAppState_Game){
				// The creature name is taken from the on-screen keyboard only while the app is in
				// the game state.
				cGameChanger.creatureParty_SetName_CurrentlyManaged(playerIn,cWindow_Message.mSpecificClassInstance.mOnScreenKeyboardModule.getCurrentString_Final());
			}
			return true;
		
		
		//: CREATURES
		}else
		//: MONOLITHS
		
		if(actionIn.mActionIndex==GAME_ABILITY_GIVECOIN){
			// mCustomInt1 is handed to the ability call together with the source entity, not
			// entityIn.
			cGameChanger.ability_GiveCoin_SpecificPlayer(actionIn.mCustomInt1,sourceEntityIn);
			return true;
		}else
		if(actionIn.mActionIndex==GAME_ABILITY_UNLOCKFULFIL){
			
			cGameChanger.ability_RequestUnlock_Fulfil(actionIn.mCustomInt1,sourceEntityIn);
			return true;
		}else
		//: MONOLITHS
		
		
		if(actionIn.mActionIndex==GAME_CHARACTER_FORCESPEAKTO){
			// mCustomInt1 selects the character and mCustomInt2==1 sets the call's flag. The
			// source entity is passed along.
			cGameChanger.character_ForceSpeakTo(DBCharacter.getSafe(actionIn.mCustomInt1),sourceEntityIn,actionIn.mCustomInt2==1);
			return true;
		}else
		if(actionIn.mActionIndex==GAME_CHARACTER_RELATIONSHIP_MOD){
			cGameChanger.character_RelationshipWithPlayer_Modify(DBCharacter.getSafe(actionIn.mCustomInt1),actionIn.mCustomFloat1);
			return true;
		}else
		if(actionIn.mActionIndex==GAME_REVIVE){
			cGameChanger.death_RespawnEntity_FromSpell(entityIn,actionIn.mCustomFloat1);
			return true;
		}else
		if(actionIn.mActionIndex==GAME_SLOWMO_REQUEST){
			// Both integer fields are scaled by 0.001 before use. mCustomInt1=500 becomes 0.5 and
			// mCustomInt2=2000 becomes 2.0. mCustomFloat1 is passed unchanged, and setSlowMo's
			// result is returned.
			return cGameTimer.setSlowMo(actionIn.mCustomInt1*.001f,actionIn.mCustomInt2*.001f,actionIn.mCustomFloat1);
		}else
		if(actionIn.mActionIndex==GAME_DRAGONWING){
			// mCustomInt1==1 picks the fulfil step and any other value picks the request step.
			// Both paths return false, whatever the game changer did.
			if(actionIn.mCustomInt1==1){
				cGameChanger.dragonWing_Fulfil(sourceEntityIn,sourceItemIn);
				return false;
			}else{
				cGameChanger.dragonWing_Request(sourceEntityIn,sourceItemIn);
				return false;
			}
		}else
		if(actionIn.mActionIndex==GAME_ATTRIBUTE_GIVE){
			return cGameChanger.attributes_Give(entityIn,actionIn.mCustomInt1,actionIn.mCustomInt2);
		}else
		
		if(actionIn.mActionIndex==GAME_FISHING_GIVEUPCATCHING_FULFIL){
			cFishingGameManager.request_GiveUpCatchingFish_Fulfil(playerIn);
			return true;
		}else
		if(actionIn.mActionIndex==GAME_ENCHANTING_FINALFULFIL){
			cGameChanger.enchant_RequestFinallyPerform(playerIn);
			return true;
		}else
		if(actionIn.mActionIndex==GAME_COMPANION_UNLOCK){
			cGameChanger.companion_UnlockNext(playerIn);
			return true;
		}else
		if(actionIn.mActionIndex==GAME_APPEARANCE_EDIT_SETNAME){
			if(cCore.mAppState_Current is cAppState_Game){
				cWindow_AppearanceEdit.mSpecificClassInstance.mPlayerCreationModule.setPlayerName(cWindow_Message.mSpecificClassInstance.mOnScreenKeyboardModule.getCurrentString_Final(),true);
			}
			return true;
		}else
		if(actionIn.mActionIndex==GAME_REQUEST_LITERATURE){
			cGameChanger.literature_Request(playerIn,actionIn.mCustomInt1);
			return true;
		}else
		if(actionIn.mActionIndex==GAME_QUEST_SET){
			// An unknown quest id makes this a no-op. The quest is credited to the source entity
			// when there is one, otherwise to entityIn. mCustomInt2 is the value handed to
			// questSet.
			cQuest lQuest=DBQuest.getSafe(actionIn.mCustomInt1);
			if(lQuest!=null){
				cGameChanger.questSet(lQuest,actionIn.mCustomInt2,(sourceEntityIn!=null ? sourceEntityIn : entityIn));
			}
			return true;
		}else
		if(actionIn.mActionIndex==GAME_QUEST_START){
			// Same lookup and entity fallback as GAME_QUEST_SET. mCustomInt2 is passed as
			// questStart's last argument.
			if(DBQuest.getSafe(actionIn.mCustomInt1)!=null){
				cGameChanger.questStart(DBQuest.getSafe(actionIn.mCustomInt1),(sourceEntityIn!=null ? sourceEntityIn : entityIn),actionIn.mCustomInt2);
			}
			return true;
		}else
		if(actionIn.mActionIndex==GAME_FASTTRAVEL_REQUESETSETUP){
			cGameChanger.fastTravel_Setup(playerIn);
			return true;
		}else
		if(actionIn.mActionIndex==GAME_FASTTRAVEL_PROMPTFULFIL){
			// The traveller is the source entity's controlling player, not playerIn, and null when
			// there is no source entity.
			cGameChanger.fastTravel_DoubleCheckIfWantToGoToPOI_Fulfil(sourceEntityIn!=null ? sourceEntityIn.mControlledByPlayer : null,actionIn.mCustomInt1);
			return true;
		}else
		
		if(actionIn.mActionIndex==GAME_CARDGAME_STARTFULFIL){
			cCardGameManager.request_Start_Fulfil();
			return true;
		}else
		if(actionIn.mActionIndex==GAME_CARDGAME_QUITREQUEST){
			cCardGameManager.request_Quit(true);
			return true;
		}else
		if(actionIn.mActionIndex==GAME_CARDGAME_QUITFULFIL){
			cCardGameManager.request_Quit_Fulfil();
			return true;
		}else
		if(actionIn.mActionIndex==GAME_CARDGAME_GIVESTARTERCARDS){
			cGameChanger.cardGame_GiveStarterCards(sourceEntityIn);
			return true;
		}else
		if(actionIn.mActionIndex==GAME_CARDGAME_QUITFORFEIT){
			cCardGameManager.request_ForfeitFulful(playerIn);
			return true;
		}else
		if(actionIn.mActionIndex==GAME_STATUS_GIVE){
			bool lBefore=false;
			// The ref flag filled in by status_Add is not read afterwards. The duration or
			// strength is mCustomFloat1 times strengthMultIn.
			cGameChanger.status_Add(entityIn,DBStatus.getSafe(actionIn.mCustomInt1),ref lBefore,actionIn.mCustomFloat1*strengthMultIn,true,sourceEntityIn,actionIn.mCustomInt2==1);
			return true;
		}else
		if(actionIn.mActionIndex==GAME_STATUS_GIVE_ALLPLAYERS){
			cGameChanger.status_Add_AllPlayers(DBStatus.getSafe(actionIn.mCustomInt1),actionIn.mCustomFloat1*strengthMultIn,true,actionIn.mCustomInt2==1);
			return true;
		}else
		if(actionIn.mActionIndex==GAME_STATUS_REMOVE){
			cGameChanger.status_Remove(entityIn,DBStatus.getSafe(actionIn.mCustomInt1));
			return true;
		}else
		if(actionIn.mActionIndex==GAME_INTERACTION_LOOKFORNEW){
			// Only entities with player data have an interaction manager to reset, so all others
			// are skipped.
			if(entityIn!=null && entityIn.mPlayerData!=null){
				entityIn.mPlayerData.mInteractionManager.resetAndLookForNew();
			}
			return true;
		}else
		//: ACHIEVEMENTS
		if(actionIn.mActionIndex==GAME_ACHIEVEMENT_UNLOCK){
			DBAchievement.processAchievement(DBAchievement.getSafe(actionIn.mCustomInt1));
			return true;
		}else
		//: ACHIEVEMENTS
		
		
		//: MOBILE SMART BOXES etc.
		
		if(actionIn.mActionIndex==GAME_MOBILE_SMARTBOX_FASTTRAVELCONFIRM){
				// The smartbox branches read playerIn's smartbox window, so they need a non-null
				// player. The fast-travel target is whatever POI the smartbox currently links.
				cGameChanger.fastTravel_DoubleCheckIfWantToGoToPOI(playerIn,playerIn.mPlayerWindow.mWindow_SmartBoxMain.mCurrentlyLinked_POI);
			return true;
		}else
		if(actionIn.mActionIndex==GAME_MOBILE_SMARTBOX_USEITEM){
			// The item is used from the window the smartbox is hovering over, which is either
			// inventory or equipment. Any other window does nothing, though true is still
			// returned.
			if(playerIn.mPlayerWindow.mWindow_SmartBoxMain.mCurrentHoverOnWindow is cWindow_Inventory){
				cGameChanger.item_ClickContext_FromInventoryOnly_RequestProcess(playerIn.mPlayerWindow.mWindow_SmartBoxMain.mCurrentHoverOnWindow as cWindow_Inventory,playerIn.mPlayerWindow.mWindow_SmartBoxMain.mCurrentlyLinked_Item,playerIn); //Should've prompted user and (confirmed) by game so no need for triple-check
			}else
			if(playerIn.mPlayerWindow.mWindow_SmartBoxMain.mCurrentHoverOnWindow is cWindow_Equipment){
				cGameChanger.item_ClickContext_FromInventoryOnly_RequestProcess(playerIn.mPlayerWindow.mWindow_SmartBoxMain.mCurrentHoverOnWindow as cWindow_Equipment,playerIn.mPlayerWindow.mWindow_SmartBoxMain.mCurrentlyLinked_Item,playerIn); //Should've prompted user and (confirmed) by game so no need for triple-check
			}
		//NOTE: Don't ask player for certainty- Just use item and that is it.
			return true;
		}else
		if(actionIn.mActionIndex==GAME_MOBILE_SMARTBOX_UNLOCKABILITY){
			cGameChanger.ability_ClickContext_FromAbilitySmartbox_RequestUnlock(playerIn.mPlayerWindow.mWindow_SmartBoxMain.mCurrentlyLinked_Ability,playerIn);
			return true;
		}else
		
		
		
		if(actionIn.mActionIndex==ACTION_DIALOGUEMANAGER_CHANGESKINNOW){
			// The skin changes only when a dialogue window instance exists. Control then continues
			// through the remaining checks, and since code 890 matches none of them, the result
			// comes from processAction_GameSpecific.
			if(cWindow_Dialogue.mSpecificClassInstance!=null){
				cWindow_Dialogue.mSpecificClassInstance.skin_ChangeNow(actionIn.mCustomInt1);
			}
			//NOTE: Allow Fall-Through
		}
		
		//: CUTSCENES
		if(actionIn.mActionIndex==GAME_CUTSCENE_LOAD){
			cGameChanger.cutscene_LoadFulfil();
		}
		if(actionIn.mActionIndex==GAME_CUTSCENE_CLOSE){
			cGameChanger.cutscene_CloseFulfil();
		}
		if(actionIn.mActionIndex==GAME_CUTSCENE_REQUESTSIMPLEID){
			cUtil.log("actionmgr GOT EVENT ID="+actionIn.mCustomInt1);
			DBCutsceneTQ.doLogic_DialogueEventProcess_SimpleID(entityIn,actionIn.mCustomInt1);
		}
		
		
		//: CUTSCENES
		
		if(actionIn.mActionIndex==ACTION_WINDOWPADLOCK_CLOSE){
			// Closing the padlock window is skipped when no instance exists, but still reports
			// true.
			if(cWindow_Padlock.mSpecificClassInstance!=null){
				cWindow_Padlock.mSpecificClassInstance.setActive(false);
			}
			return true;
		}else
		
		//: MOBILE SMART BOXES etc.
		
		//Callback Actions
		if(actionIn.mActionIndex==GAME_LEVELCHANGEFULFIL){
			cLevelManager.levelChange_Fulfil();
			return true;
		}else
		if(actionIn.mActionIndex==GAME_BATTLECLOSEFULFIL){
			cBattleManager.requestCloseBattle_Fulfil();
			return true;
		}else
			
		if(actionIn.mActionIndex==ACTION_PROCESS_MAPOBJECTTYPE){
			// mGameObject must be set on the action. The interaction only runs when that object
			// carries a cMapObjectType component.
			cMapObjectType lMapObjectType=actionIn.mGameObject.GetComponent<cMapObjectType>();
			if(lMapObjectType!=null){
				lMapObjectType.interaction_ProcessInteraction(entityIn,false);
			}
			return true;
		}else
		if(actionIn.mActionIndex==GAME_FORCEDEATHANIMATION){
			// This reads actionIn.mSourceEntity directly, so a sourceEntityIn argument passed by
			// the caller has no effect here.
			cGameChanger.death_HandleDeath_ForceDeathAnimNow(actionIn.mSourceEntity);
			return true;
		}else
		if(actionIn.mActionIndex==GAME_SETINACTIVE){
			if(sourceEntityIn!=null){
				// The whole GameObject of the source entity is switched off. A null source makes
				// this a no-op.
				sourceEntityIn.gameObject.SetActive(false);
			}
			return true;
		}else
		if(actionIn.mActionIndex==GAME_PATHFINDING_RETURNTOSPAWNPOINT){
			// mCustomFloat1 and mCustomInt1==1 are handed to the return-to-spawn pathfinding for
			// entityIn.
			cGameChanger.pathFinding_ReturnToSpawnPoint(entityIn,actionIn.mCustomFloat1,actionIn.mCustomInt1==1);
			return true;
		}else
		if(actionIn.mActionIndex==ACTION_SYSTEM_COMMAND){
			// The command text is the on-screen keyboard's final string, and the player is passed
			// along to the command manager.
			cCommandManager.requestProcess(playerIn,cWindow_Message.mSpecificClassInstance.mOnScreenKeyboardModule.getCurrentString_Final());
			return true;
		}else
		if(actionIn.mActionIndex==GAME_BATTLE_ENTITY){
			cUtil.log("Entity in name="+cDialogueManager.mSource_EntityTalkedTo);
			// The opponent is the entity last talked to in dialogue. The fighter is the main
			// player's controlled entity, not playerIn.
			cGameChanger.battle_Request(cPlayer.getMainPlayer().mCurrentlyControllingEntity,cDialogueManager.mSource_EntityTalkedTo.GetComponent<cEntityType_Battle>());
			return true;
		}else
		if(actionIn.mActionIndex==GAME_BATTLE_ENTITY_SPECIFIC){
			// Same as GAME_BATTLE_ENTITY, except that the opponent is the action's own source
			// entity, which needs a cEntityType_Battle component.
			cGameChanger.battle_Request(cPlayer.getMainPlayer().mCurrentlyControllingEntity,actionIn.mSourceEntity.GetComponent<cEntityType_Battle>());
			return true;
		}else
		if(actionIn.mActionIndex==GAME_BATTLE_LOSE_BUT_RETURN_TO_GAME){
			cBattleManager.requestCloseBattle(true);
			return true;
		}else
		if(actionIn.mActionIndex==GAME_LEVELCHANGE){
			// mCustomInt1 is cast to the level scene enum. mCustomInt2 and mCustomFloat1 go to the
			// manual portal request for the main player's entity.
			cGameChanger.portal_Request_Manual(cPlayer.getMainPlayer().mCurrentlyControllingEntity,(DBLevelTQ.levelSceneEnum)actionIn.mCustomInt1,actionIn.mCustomInt2,actionIn.mCustomFloat1);
			return true;
		}else
		if(actionIn.mActionIndex==GAME_EXIT_FROM_PAUSE_MENU){
			cWindow_PauseMenu.requestExitProcess();
			return true;
		}else
		if(actionIn.mActionIndex==GAME_ADDTOHMPARTY){
			// mCustomInt1 is read as a character enum value for the party add and remove codes.
			// For removal, mCustomInt2==1 sets the last flag.
			cPartyHM.party_AddToParty((DBCharacterTQ.characterEnum)actionIn.mCustomInt1,true,true);
			return true;
		}else
		if(actionIn.mActionIndex==GAME_REMOVEFROMHMPARTY){
			cPartyHM.party_RemoveFromParty((DBCharacterTQ.characterEnum)actionIn.mCustomInt1,true,actionIn.mCustomInt2==1);
			return true;
		}else
		if(actionIn.mActionIndex==GAME_CUSTOMIZER_FLEWFIE){
			if(cWindow_Customizer_Flewfie.m_Instance!=null){
				// Both customizer windows open for playerIn, or for the main player when none was
				// given, and are skipped when their instance does not exist.
				cWindow_Customizer_Flewfie.m_Instance.setActive_OverrideLinkedPlayer_ONLY_FOR_SHARED_WINDOWS(true,(playerIn!=null ? playerIn : cPlayer.getMainPlayer()));
			}
			return true;
		}else
		if(actionIn.mActionIndex==GAME_CUSTOMIZER_UFO){
			if(cWindow_Customizer_UFO.m_Instance!=null){
				cWindow_Customizer_UFO.m_Instance.setActive_OverrideLinkedPlayer_ONLY_FOR_SHARED_WINDOWS(true,(playerIn!=null ? playerIn : cPlayer.getMainPlayer()));
			}
			return true;
		}else
		if(actionIn.mActionIndex==GAME_MOVE_ENTITY_TO){
			cAction lChildAction=null;
			// When mCustomInt2 is 1, the walk carries a set-inactive child action made by
			// cAction.crSetInactive. The target is mGameObject's position, and mCustomFloat1 and
			// mCustomInt1 are passed to the automove set call. The mover is
			// actionIn.mSourceEntity.
			if(actionIn.mCustomInt2==1){
				lChildAction=cAction.crSetInactive(null);
			}
			actionIn.mSourceEntity.automove_Get(true).set(cEntityExtension_Automove.TYPE_WALKTO,actionIn.mGameObject.transform.position,actionIn.mCustomFloat1,actionIn.mCustomInt1,lChildAction,true);
			return true;
		}else
		if(actionIn.mActionIndex==GAME_TELEPORT_ENTITY_TO){
			// The action's own source entity is moved straight to mGameObject's position, with no
			// walking.
			cGameChanger.teleport_SendEntityTo(actionIn.mSourceEntity,actionIn.mGameObject.transform.position);
			return true;
		}
		else
		if(actionIn.mActionIndex==ACTION_GAMESTATE_GAME_SHOWGAMEOVER){
			cWindow_GameOver.Request();
			return true;
		}else
		if(actionIn.mActionIndex==ACTION_SFX_PLAY___MO_ENUM){
			// mCustomInt1 is cast to the map-object sound enum, and mCustomFloat1 is passed along
			// with it.
			cAudioSFX.play((DBAudioSFX_SO.enumMapObject)actionIn.mCustomInt1,actionIn.mCustomFloat1);
			return true;
		}
		else if(actionIn.mActionIndex==ACTION_SAVE_NEXT_FRAME){
			cGameSaveManager.autoSave_Request();
			return true;
		}else
		if(actionIn.mActionIndex==GAME_DESTROYALLMISSLES){
			// Every loaded cMissle is gathered. Only active, enabled missiles whose source is
			// missing or not player-controlled are destroyed, so player-fired ones survive.
			cMissle[] lArray=MonoBehaviour.FindObjectsOfType<cMissle>();
			if(lArray!=null){
				for(int i=0;i<lArray.Length;i++){
					cMissle lTemp=lArray[i];
					if(lTemp!=null && lTemp.isActiveAndEnabled){
						if(lTemp.mSourceEntity==null || lTemp.mSourceEntity.mControlledByPlayer==null){ //CardGameMode's Missle Source Will be Player and Should Not Be Destroyed
							lTemp.die(false,true);
							
						}
					}
				}
			}
			return true;
		}
		
		
		
		// This is reached by every code no branch above returned for, including the fall-through
		// codes 105, 890 and 900 to 902. It requires mInstance to be assigned.
		return mInstance.processAction_GameSpecific(actionIn,entityIn,playerIn);
	}
	
	/// <summary>
	/// This is the extension point for codes the shared dispatcher does not know. The base version
	/// handles nothing and reports false, so a subclass stored in mInstance can override it to add
	/// its own actions.
	/// </summary>
	public virtual bool processAction_GameSpecific(cAction actionIn,cEntity entityIn,cPlayer playerIn=null){
		return false;
	}
	//---: SCRIPTS

}
