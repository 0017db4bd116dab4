/// <summary>
/// First defeat dialogue: a line naming GetChar_Flewfie, a hideDialogueBox and 0.1 wait break, and
/// no attached action.
/// </summary>
public class cDia_Boss_5_3_Death : cDia__BrilalorHelper {
	protected override void diaConstruct_Entry ()
	{
		var uzzu = GetChar_Uzzu ();
		wait (1);

		@add ("Ouchhhh " + GetChar_Flewfie() + "!!!");
		@add ("That hurtsss!");

		hideDialogueBox ();
		wait (0.1f);
		@add ("No matter, I have something else up my sleeve!");
	}
}
