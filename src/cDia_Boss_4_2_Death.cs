/// <summary>
/// Defeat dialogue: two lines, a hideDialogueBox and 0.1 wait break, then a line repeating the
/// cached name six times with spaces between, and a last line carrying cAction.crRemoveAllMissles.
/// </summary>
public class cDia_Boss_4_2_Death : cDia__BrilalorHelper {
	protected override void diaConstruct_Entry ()
	{
		var uzzu = GetChar_Uzzu ();
		wait (1);

		@add ("*Glitch* Weep beep.");
		@add ("Intru...der...");

		hideDialogueBox ();
		wait (0.1f);
		@add (uzzu + " " + uzzu + " " + uzzu + " " + uzzu + " " + uzzu + " " + uzzu + "....");
		@add (uzzu + "... is... intruder...!").action_Set(cAction.crRemoveAllMissles ());
	}
}
