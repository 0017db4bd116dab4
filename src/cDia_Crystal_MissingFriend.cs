/*
 * Picks one of three conversations for the quest giver from two global switches, and checks the
 * finished state first. The found branch also sets the finished switch. That way the reward is
 * handed out on one visit, and every later visit falls to the thank-you lines.
 */
using UnityEngine;

public class cDia_Crystal_MissingFriend : cDia__BrilalorHelper {

	public cCutsceneData cutscene;
	public DBAchievementTQ.enumAch m_Achievement;

	protected override void diaConstruct_Entry () {


		//chars:
		cCharacterData charFlewfie = 	GetChar_Flewfie ();
		cCharacterData charTinka = 		GetChar_Tinka ();
		cCharacterData charBunnBunn = 	GetChar_BunnBunn ();
		cCharacterData charFriend = 	DBCharacter.get (DBCharacterTQ.characterEnum.QuestChar_SoupDemon);

		//Switches:
		bool sFriendFound = 	DBSwitch.hasBeenActivatedSafe (DBSwitchTQ.GlobalSwitch.Crystal_Friend_Found);
		bool sFriendComplete = 	DBSwitch.hasBeenActivatedSafe (DBSwitchTQ.GlobalSwitch.Crystal_Friend_Complete);
		cLevelData 	levelLv2 = DBLevel.get(DBLevelTQ.levelSceneEnum.Crystal_Lv02_);

		// The achievement is requested on every visit that reaches this branch, not only the first
		// one.
		if(sFriendComplete){
			DBAchievement.requestProcess(this.m_Achievement);

			add ("Thank you again "+charFlewfie+"! For everything!"); //23000123
			add ("Best of luck on your adventure!"); //23000124
			return;

		}else{

			if(sFriendFound){
				DBAchievement.requestProcess(this.m_Achievement);
				// This switch is set while the dialogue is being built, before the player reads
				// it, so the next talk takes the completed branch.
				cGameChanger.switch_Process_SetState_ (DBSwitchTQ.GlobalSwitch.Crystal_Friend_Complete, true);


				add (charFlewfie+"! Wow! You found my friend!"); //23000125
				add ("We can't believe it!"); //23000126
				add ("We have a special surprise for you for helping us!"); //23000127

				// The item grant is tied to this last line, with a save requested on the frame
				// after it.
				add ("Please, take this as a reward!")
					.action_Set( cAction.crItemGive (DBItemTQ.item.ufo_Body_14, 1, true, cAction.crSaveNextFrame (null) ) );

				return;
			}
		}

		//Story 1:
		add ("Hello? "+charFlewfie+" is it?"); //23000118
		add ("You're here to help us, aren't you?"); //23000119
		add ("I'm so grateful to have someone like you here to help us all."); //23000120

		add ("I have a problem though, my friend has gone missing!"); //23000121
		add ("All the horrible things that have been happening around here lately..."); //23000122
		add ("I think my friend got lost inside "+levelLv2+"... But it's too dangerous for me to go and look!"); //23000123
		add ("Please, if you can find my friend, that would be amazing!"); //23000124
	}
}
