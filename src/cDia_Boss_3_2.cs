/// <summary>
/// Six intro lines after BOSS_INTRO_DELAY; the third names the character that DBCharacter.get
/// returns for Uzzu, instead of calling GetChar_Uzzu.
/// </summary>
public class cDia_Boss_3_2 : cDia__BrilalorHelper {
	protected override void diaConstruct_Entry ()
	{
		wait (BOSS_INTRO_DELAY);

		@add ("What is this?");
		@add ("Cat? A cat?");
		@add ("The last cat I saw was that " + DBCharacter.get (DBCharacterTQ.characterEnum.Uzzu) + " cat!");
		@add ("That cat angered me so much.... SO MUCH!");
		@add ("You're here to anger me too, aren't you!?");
		@add ("Well I'm having NONE OF IT!");
	}
}
