/// <summary>
/// Five intro lines with no leading wait; the second names the character that DBCharacter.get
/// returns for Flewfie.
/// </summary>
public class cDia_Boss_5_3 : cDia__BrilalorHelper {
	protected override void diaConstruct_Entry ()
	{
		@add ("Hmmm... You must be...");
		@add (DBCharacter.get (DBCharacterTQ.characterEnum.Flewfie) + "..!!! Right???");
		@add ("Ohhhh this is going to be FUN!");
		@add ("I heard you've been causing mayhem without our world...");
		@add ("This is why we created the crystal dragon!!!");
	}
}
