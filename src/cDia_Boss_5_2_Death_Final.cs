/// <summary>
/// Same two lines as cDia_Boss_5_2_Death, except that the last one carries
/// cAction.crRemoveAllMissles.
/// </summary>
public class cDia_Boss_5_2_Death_Final : cDia__BrilalorHelper {
	protected override void diaConstruct_Entry ()
	{
		var uzzu = GetChar_Uzzu ();
		wait (1);

		@add ("Argh...!");
		@add ("You just wait, it's not over yet!").action_Set(cAction.crRemoveAllMissles ());
	}
}
