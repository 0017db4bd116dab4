/// <summary>
/// Defeat dialogue of five lines after wait(1); DBCharacter.get for BigBoss_2_3 is called in two
/// lines, and the last line adds the cached name and cAction.crRemoveAllMissles.
/// </summary>
public class cDia_Boss_2_1_Death : cDia__BrilalorHelper {
	protected override void diaConstruct_Entry ()
	{
		var uzzu = GetChar_Uzzu ();
		wait (1);

		@add ("Beep!");
		@add ("No... I have failed our " + DBCharacter.get (DBCharacterTQ.characterEnum.BigBoss_2_3) + "!");
		@add ("Please... Beep...");
		@add (DBCharacter.get (DBCharacterTQ.characterEnum.BigBoss_2_3) + " is not bad in her heart...");
		@add ("I think it has something to do with the... purple cat.... " + uzzu + "!").action_Set(cAction.crRemoveAllMissles ());
	}
}
