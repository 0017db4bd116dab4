/// <summary>
/// Three intro lines after BOSS_INTRO_DELAY, each pairing a sound with a translation in brackets.
/// </summary>
public class cDia_Boss_3_3 : cDia__BrilalorHelper {
	protected override void diaConstruct_Entry ()
	{
		wait (BOSS_INTRO_DELAY);

		@add ("Gluup mmmGlup. (Stay away!)");
		@add ("Gluuop mmmGluoop Gluup! (Go away! STAY AWAY!)");
		@add ("Gluuup! (Silly cat!)");
	}
}
