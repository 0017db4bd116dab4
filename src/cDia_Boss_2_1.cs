/// <summary>
/// Five intro lines with no leading wait, naming the character that DBCharacter.get returns for
/// BigBoss_2_3.
/// </summary>
public class cDia_Boss_2_1 : cDia__BrilalorHelper {
	protected override void diaConstruct_Entry ()
	{
		@add ("Beep!");
		@add ("I protect the " + DBCharacter.get (DBCharacterTQ.characterEnum.BigBoss_2_3) + "!");
		@add ("She says I must stop all trespassers!");
		@add ("Beep!");
		@add ("That means you!");
	}
}
