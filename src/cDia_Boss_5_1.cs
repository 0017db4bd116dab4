/// <summary>
/// Four intro lines after BOSS_INTRO_DELAY, the last naming the result of DBCharacter.get for Uzzu.
/// </summary>
public class cDia_Boss_5_1 : cDia__BrilalorHelper {
	protected override void diaConstruct_Entry ()
	{
		wait (BOSS_INTRO_DELAY);

		@add ("*Blooop*");
		@add ("...Tiny being...");
		@add ("*Blooop*");
		@add (DBCharacter.get (DBCharacterTQ.characterEnum.Uzzu) + " said... Destroy all...!");
	}
}
