/// <summary>
/// Intro for this fight with no leading wait: six lines naming the NPC_Candyverse_TrueRuler
/// character once and the GetChar_Uzzu name twice, with each name looked up again where it is used.
/// </summary>
public class cDia_Boss_2_3 : cDia__BrilalorHelper {
	protected override void diaConstruct_Entry ()
	{
		@add ("Hey! What are you doing here?!");
		@add ("You're here to save my sister, the " + DBCharacter.get (DBCharacterTQ.characterEnum.NPC_Candyverse_TrueRuler) + "?");
		@add ("Hmph! Quit meddling! I have it on good authority that I should be the true ruler of our Candy world!");
		@add ("It's true! " + GetChar_Uzzu () + " told me!");
		@add ("" + GetChar_Uzzu () + " said to punish everyone and not let anyone escape!");
		@add ("So you're certainly not getting a free pass!");
	}
}
