/// <summary>
/// A second NPC with the same MainBossKilled_5 switch split as cDia_Crystal_NPC_01, naming the
/// BigBoss_5_4, BigBoss_5_2 and BigBoss_5_3 characters through DBCharacter.get.
/// </summary>
public class cDia_Crystal_NPC_02:cDia__BrilalorHelper
{
	public cCutsceneData cutscene;
	protected override void diaConstruct_Entry ()
	{
		var brilalor = GetChar_Flewfie ();
		var player = cPlayer.getMainPlayer ();

		// While the switch is inactive, four lines name the dragon and the two characters who made
		// it. Once it is active, three lines of thanks follow, naming BigBoss_5_4 again.
		if (!DBSwitch.hasBeenActivated(DBSwitchTQ.GlobalSwitch.MainBossKilled_5)) {
			@add ("There's a BIG HUGE crystal dragon called " + DBCharacter.get(DBCharacterTQ.characterEnum.BigBoss_5_4) + " that is threatening our world!");
			@add ("It was made by our friends " + DBCharacter.get(DBCharacterTQ.characterEnum.BigBoss_5_2) + " and " + DBCharacter.get(DBCharacterTQ.characterEnum.BigBoss_5_3) +"...");
			@add ("They really don't seem themselves right now...");
			@add ("Please help us if you can!");
		} else  {
			@add ("I heard you defeated " + DBCharacter.get(DBCharacterTQ.characterEnum.BigBoss_5_4) +"!");
			@add ("I thought we'd be forever under their power!");
			@add ("Thank you so much for saving us!");
		}
	}
}
