/// <summary>
/// Two short intro lines after BOSS_INTRO_DELAY.
/// </summary>
public class cDia_Boss_5_4 : cDia__BrilalorHelper {
	protected override void diaConstruct_Entry ()
	{
		wait (BOSS_INTRO_DELAY);

		@add ("Destroy... All...");
		@add ("Respect... Chaos...");
	}
}
