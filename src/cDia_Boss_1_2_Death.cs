/// <summary>
/// Defeat dialogue in three groups separated by hideDialogueBox plus a 0.1 wait; the cached name
/// appears only in the final line, which carries cAction.crRemoveAllMissles.
/// </summary>
public class cDia_Boss_1_2_Death : cDia__BrilalorHelper {
	protected override void diaConstruct_Entry ()
	{
		var uzzu = GetChar_Uzzu ();
		wait (1);

		@add ("Heh Heh Heh! You lose!");
		@add ("...Oh wait... I think I lost...");

		hideDialogueBox ();
		wait (0.1f);
		@add ("Nooooo!");

		hideDialogueBox ();
		wait (0.1f);
		@add ("Very well, Heh Heh, I'll be your friend...");

		@add ("Please don't tell " + uzzu + " about this! In all honesty I'm quite scared!").action_Set(cAction.crRemoveAllMissles ());
	}
}
