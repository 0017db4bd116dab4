/// <summary>
/// First defeat dialogue for this boss; unlike cDia_Boss_2_3_Death_Final, it ends without attaching
/// cAction.crRemoveAllMissles.
/// </summary>
public class cDia_Boss_2_3_Death : cDia__BrilalorHelper {
	protected override void diaConstruct_Entry ()
	{
		var uzzu = GetChar_Uzzu ();
		wait (1);

		@add ("Hmph!");
		@add ("You think you're so tough...");

		hideDialogueBox ();
		wait (0.1f);
		@add ("Well, " + uzzu + " gave me something secret and special!");
		@add ("See how you like this!");
	}
}
