/// <summary>
/// Four literal intro lines after BOSS_INTRO_DELAY.
/// </summary>
public class cDia_Boss_Keeper : cDia__BrilalorHelper {
	protected override void diaConstruct_Entry ()
	{
		wait (BOSS_INTRO_DELAY);

		@add ("You...");
		@add ("You dare enter my lair?!");
		@add ("Big mistake!");
		@add ("Leave at once!");
	}
}
