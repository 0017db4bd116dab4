/// <summary>
/// Defeat dialogue: after wait(1) come two lines, then hideDialogueBox and a 0.1 wait start a
/// second group whose last line carries cAction.crRemoveAllMissles.
/// </summary>
public class cDia_Boss_1_1_Death : cDia__BrilalorHelper {
	protected override void diaConstruct_Entry ()
	{
		var uzzu = GetChar_Uzzu ();

		wait (1);

		@add ("Ugh...");
		@add ("What's happening...");

		hideDialogueBox ();
		wait (0.1f);
		@add ("I don't feel myself anymore... I think... I think you're trying to help?");
		@add (uzzu + "... " + uzzu + "... ");
		@add ("Has " + uzzu + " caused me to be so angry?").action_Set(cAction.crRemoveAllMissles ());
	}
}
