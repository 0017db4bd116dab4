/// <summary>
/// Four intro lines with no leading wait; the third names the character that DBCharacter.get
/// returns for Uzzu.
/// </summary>
public class cDia_Boss_5_2 : cDia__BrilalorHelper {
	protected override void diaConstruct_Entry ()
	{
		@add ("Welcome to our domain.");
		@add ("If you're here to stop us creating the crystal dragon, you're too late.");
		@add (DBCharacter.get (DBCharacterTQ.characterEnum.Uzzu) + " warned us about cats like you...");
		@add ("Chaos runs through our lands and we must protect it...!");
	}
}
