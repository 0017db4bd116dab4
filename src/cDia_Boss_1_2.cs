/// <summary>
/// Five intro lines for a boss, delayed by BOSS_INTRO_DELAY, with the name from GetChar_Uzzu
/// inserted into the second line.
/// </summary>
public class cDia_Boss_1_2 : cDia__BrilalorHelper {
	protected override void diaConstruct_Entry ()
	{
		wait (BOSS_INTRO_DELAY);

		@add ("Heh Heh... What are you doing here?");
		@add (GetChar_Uzzu () + " has told us not to let anyone through!");
		@add ("So BEHOLD! PREPARE! BEWARE! Heh Heh!");
		@add ("My balloons of fantastic power will stop everyone!");
		@add ("Heh Heh Heh!");
	}
}
