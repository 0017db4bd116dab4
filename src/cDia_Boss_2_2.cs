/// <summary>
/// Five intro lines after BOSS_INTRO_DELAY; the third names the BigBoss_2_3 character fetched
/// through DBCharacter.get.
/// </summary>
public class cDia_Boss_2_2 : cDia__BrilalorHelper {
	protected override void diaConstruct_Entry ()
	{
		wait (BOSS_INTRO_DELAY);

		@add ("*Gloop* Who goes there?");
		@add ("Tainting the flavour of my delicious Ice Cream?");
		@add ("Our " + DBCharacter.get (DBCharacterTQ.characterEnum.BigBoss_2_3) + " would never allow this!!!");
		@add ("*Gloop*");
		@add ("I MUST PROECT OUR ICE CREAM!");
	}
}
