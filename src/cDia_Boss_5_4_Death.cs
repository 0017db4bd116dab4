/// <summary>
/// Two defeat lines after wait(1), the last carrying cAction.crRemoveAllMissles.
/// </summary>
public class cDia_Boss_5_4_Death : cDia__BrilalorHelper {
	protected override void diaConstruct_Entry ()
	{
		var uzzu = GetChar_Uzzu ();
		wait (1);

		@add ("Destroy...");
		@add ("...Destroy...").action_Set(cAction.crRemoveAllMissles ());
	}
}
