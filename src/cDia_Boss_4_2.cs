/// <summary>
/// Four literal intro lines after BOSS_INTRO_DELAY, with no character name looked up.
/// </summary>
public class cDia_Boss_4_2 : cDia__BrilalorHelper {
	protected override void diaConstruct_Entry ()
	{
		wait (BOSS_INTRO_DELAY);

		@add ("*Glitch* Weep beep.");
		@add ("Unauthorized entry! Intruder!");
		@add ("*Glitch* beep!");
		@add ("Prepare for engagement!");
	}
}
