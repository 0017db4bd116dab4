/// <summary>
/// Defeat dialogue: two lines, a hideDialogueBox and 0.1 wait break, then two lines ending with
/// cAction.crRemoveAllMissles.
/// </summary>
public class cDia_Boss_1_3_Death : cDia__BrilalorHelper {
	protected override void diaConstruct_Entry ()
	{
		var uzzu = GetChar_Uzzu ();
		wait (1);

		@add ("No... Small... Cat...");
		@add ("Small... Cat... Win...!?");

		hideDialogueBox ();
		wait (0.1f);
		@add (uzzu + "... Will... Be... Angry...");

		@add ("Well... Done... Small... Cat...").action_Set(cAction.crRemoveAllMissles ());
	}
}
