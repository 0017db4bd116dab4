/// <summary>
/// Defeat dialogue: two lines, a hideDialogueBox and 0.1 wait break, then one closing line joining
/// both names and carrying cAction.crRemoveAllMissles.
/// </summary>
public class cDia_Boss_2_2_Death : cDia__BrilalorHelper {
	protected override void diaConstruct_Entry ()
	{
		var uzzu = GetChar_Uzzu ();
		wait (1);

		@add ("No... No! My ICE CREAMS ARE MELTING!");
		@add ("*Gloop*");

		hideDialogueBox ();
		wait (0.1f);
		@add ("Our beloved " + DBCharacter.get (DBCharacterTQ.characterEnum.BigBoss_2_3) + " and " + uzzu + " will hear about this!").action_Set(cAction.crRemoveAllMissles ());
	}
}
