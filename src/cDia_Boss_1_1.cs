/// <summary>
/// Intro lines for a boss, opened by the shared BOSS_INTRO_DELAY wait, calling GetChar_Uzzu at each
/// point where the name appears.
/// </summary>
public class cDia_Boss_1_1 : cDia__BrilalorHelper {
	protected override void diaConstruct_Entry ()
	{
		wait (BOSS_INTRO_DELAY);

		@add ("Who disturbs me from my slumber...?!");
		@add (GetChar_Uzzu () + "..." + GetChar_Uzzu () + "...");
		@add ("I must stop anyone trying to get to " + GetChar_Uzzu () + "...!");
	}
}
