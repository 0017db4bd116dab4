/// <summary>
/// Five intro lines after BOSS_INTRO_DELAY; the fourth inserts the name that DBCharacter.get
/// returns for Uzzu, and the rest are literal text.
/// </summary>
public class cDia_Boss_4_3 : cDia__BrilalorHelper {
	protected override void diaConstruct_Entry ()
	{
		wait (BOSS_INTRO_DELAY);

		@add ("Weee heee!");
		@add ("What are you doing in my towers?!");
		@add ("Hmmm...! Mischievous cats!");
		@add ("I've already had enough of that " + DBCharacter.get (DBCharacterTQ.characterEnum.Uzzu) + " trying to tell me what to do!");
		@add ("I'm not going to let that happen again!");
	}
}
