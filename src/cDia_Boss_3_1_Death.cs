/// <summary>
/// Defeat dialogue: three lines, a hideDialogueBox and 0.1 wait break, then three more using the
/// cached name; only the last line carries cAction.crRemoveAllMissles.
/// </summary>
public class cDia_Boss_3_1_Death : cDia__BrilalorHelper {
	protected override void diaConstruct_Entry ()
	{
		var uzzu = GetChar_Uzzu ();
		wait (1);

		@add ("Buhhhahaha... ha... *splutter*");
		@add ("Ugh...");
		@add ("My power....");

		hideDialogueBox ();
		wait (0.1f);
		@add ("" + uzzu + " told me I'd be the MOST POWERFUL!");
		@add ("Maybe it was all a lie...");
		@add ("... I fear " + uzzu + " has been deceiving us all...").action_Set(cAction.crRemoveAllMissles ());
	}
}
