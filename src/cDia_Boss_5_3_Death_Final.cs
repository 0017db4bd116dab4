/// <summary>
/// Second defeat dialogue: two lines naming GetChar_Flewfie, a hideDialogueBox and 0.1 wait break,
/// then three lines using the cached name, BigBoss_5_4 from DBCharacter.get and Flewfie again, the
/// last carrying cAction.crRemoveAllMissles.
/// </summary>
public class cDia_Boss_5_3_Death_Final : cDia__BrilalorHelper {
	protected override void diaConstruct_Entry ()
	{
		var uzzu = GetChar_Uzzu ();
		wait (1);

		@add (GetChar_Flewfie() + "!!! Don't be so mean!!!");
		@add ("Well, OK maybe it was me that was being mean...");

		hideDialogueBox ();
		wait (0.1f);
		@add ("Wow, I think that " + uzzu + " really got in my head...");
		@add ("I can't believe we made " + DBCharacter.get (DBCharacterTQ.characterEnum.BigBoss_5_4) + "... That thing is a danger to our world!");
		@add ("Pleaseee " + GetChar_Flewfie () + "! You may be the only one strong enough to help us...!").action_Set(cAction.crRemoveAllMissles ());
	}
}
