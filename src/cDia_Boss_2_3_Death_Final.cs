/// <summary>
/// Second defeat dialogue for the same boss: four lines that use the cached name, a hideDialogueBox
/// and 0.1 wait break, then two lines, the last carrying cAction.crRemoveAllMissles.
/// </summary>
public class cDia_Boss_2_3_Death_Final : cDia__BrilalorHelper {
	protected override void diaConstruct_Entry ()
	{
		var uzzu = GetChar_Uzzu ();
		wait (1);

		@add ("Arghhh!");
		@add ("Hmph...");
		@add ("Perhaps I was being a little too controlling...");
		@add ("Hmph... I can't believe I've been so mean to people... All because " + uzzu + " told me too...");

		hideDialogueBox ();
		wait (0.1f);
		@add ("Hmph! Fine!! I'll release my sister at once!");
		@add ("I suppose she does do a good job around here...").action_Set(cAction.crRemoveAllMissles ());
	}
}
