/// <summary>
/// Two defeat lines after wait(1), all literal text, with the second carrying
/// cAction.crRemoveAllMissles.
/// </summary>
public class cDia_Boss_4_1_Death : cDia__BrilalorHelper {
	protected override void diaConstruct_Entry ()
	{
		var uzzu = GetChar_Uzzu ();
		wait (1);

		@add ("Blargh! Nuuu...!");
		@add ("Nuuuuu!!! Uuuuuuzzuuuuu...!").action_Set(cAction.crRemoveAllMissles ());
	}
}
