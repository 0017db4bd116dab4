/// <summary>
/// NPC talk that changes once the MainBossKilled_5 global switch is active: four lines asking for
/// help before it, two lines of thanks after.
/// </summary>
public class cDia_Crystal_NPC_01:cDia__BrilalorHelper
{
	public cCutsceneData cutscene;
	protected override void diaConstruct_Entry ()
	{
		var brilalor = GetChar_Flewfie ();
		var player = cPlayer.getMainPlayer ();

		// The switch is read each time this method builds the dialogue, so the thanks branch
		// appears only after activation; the GetChar_Flewfie name is used only in that branch.
		if (!DBSwitch.hasBeenActivated(DBSwitchTQ.GlobalSwitch.MainBossKilled_5)) {
			@add ("Did you hear about the big scary crystal dragon?");
			@add ("It was created by two of our own, and... it's so scary!");
			@add ("Please, our world has become hectic ever since the arrival of " + DBCharacter.get(DBCharacterTQ.characterEnum.Uzzu) + "...");
			@add ("Please help us!");
		} else  {
			@add ("I heard you defeated the big scary crystal dragon!");
			@add ("Thank you so much, "+ brilalor +"!");
		}
	}
}
