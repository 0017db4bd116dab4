/// <summary>
/// Defeat dialogue: two lines, a hideDialogueBox and 0.1 wait break, then two lines ending with the
/// cached name and cAction.crRemoveAllMissles.
/// </summary>
public class cDia_Boss_5_1_Death : cDia__BrilalorHelper {
	protected override void diaConstruct_Entry ()
	{
		var uzzu = GetChar_Uzzu ();
		wait (1);

		@add ("*Blooop*");
		@add ("Lively being...");

		hideDialogueBox ();
		wait (0.1f);
		@add ("I did not expect this...*Blooop*");
		@add ("Beware... " + uzzu + "... Evil is with that cat!").action_Set(cAction.crRemoveAllMissles ());
	}
}
