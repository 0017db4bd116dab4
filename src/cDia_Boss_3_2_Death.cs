/// <summary>
/// Defeat dialogue: two lines, a hideDialogueBox and 0.1 wait break, then two lines with the cached
/// name, the last carrying cAction.crRemoveAllMissles.
/// </summary>
public class cDia_Boss_3_2_Death : cDia__BrilalorHelper {
	protected override void diaConstruct_Entry ()
	{
		var uzzu = GetChar_Uzzu ();
		wait (1);

		@add ("Arghh...! Blasted cats..!");
		@add ("Ugh... You really beat me?");

		hideDialogueBox ();
		wait (0.1f);
		@add ("Hmm... Maybe you are to be more respected than that " + uzzu + " cat...");
		@add ("Fine. You may proceed. Cat!").action_Set(cAction.crRemoveAllMissles ());
	}
}
