/// <summary>
/// Four intro lines after BOSS_INTRO_DELAY, the third built around the name returned by
/// GetChar_Uzzu.
/// </summary>
public class cDia_Boss_3_1 : cDia__BrilalorHelper {
	protected override void diaConstruct_Entry ()
	{
		wait (BOSS_INTRO_DELAY);

		@add ("Buhhhahaha!");
		@add ("Get out of here!");
		@add (GetChar_Uzzu () + " gave me the POWER TO BE POWERFUL!");
		@add ("Buhhhahaha! Power... full of power!!!");
	}
}
