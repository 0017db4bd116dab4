/// <summary>
/// Four defeat lines after wait(1) with no hideDialogueBox break; the cached name sits inside the
/// bracketed translations, and the last line carries cAction.crRemoveAllMissles.
/// </summary>
public class cDia_Boss_3_3_Death : cDia__BrilalorHelper {
	protected override void diaConstruct_Entry ()
	{
		var uzzu = GetChar_Uzzu ();
		wait (1);

		@add ("Gluuuup Glup. (Ouch... Sorry.)");
		@add ("Gluuuuuzuuuuu Gluuup Gluup! (" + uzzu + " told me to attack everyone...)");
		@add ("Gluuuuuzuuuuu Gluup.... Gluuuuuuuuuuuup! (" + uzzu + " is... bad!)");
		@add ("Gluuup! (Silly cat!)").action_Set(cAction.crRemoveAllMissles ());
	}
}
