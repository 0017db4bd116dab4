/// <summary>
/// First defeat dialogue: two lines after wait(1), with no action attached.
/// </summary>
public class cDia_Boss_5_2_Death : cDia__BrilalorHelper {
	protected override void diaConstruct_Entry ()
	{
		var uzzu = GetChar_Uzzu ();
		wait (1);

		@add ("Argh...!");
		@add ("You just wait, it's not over yet!");
	}
}
