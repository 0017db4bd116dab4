/// <summary>
/// Defeat dialogue: two lines, a hideDialogueBox and 0.1 wait break, then two lines with the cached
/// name, the last carrying cAction.crRemoveAllMissles.
/// </summary>
public class cDia_Boss_Keeper_Death : cDia__BrilalorHelper {
	protected override void diaConstruct_Entry ()
	{
		var uzzu = GetChar_Uzzu ();
		wait (1);

		@add("No... this can't be...!");
		@add("Argghgghhh!");

		hideDialogueBox ();
		wait (0.1f);
		@add ("You... You just wait until " + uzzu + " hears about this...");
		@add ("You may have defeated me but you are no match for " + uzzu + "!").action_Set(cAction.crRemoveAllMissles ());
	}
}
