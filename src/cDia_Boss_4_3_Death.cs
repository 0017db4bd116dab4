/// <summary>
/// Six defeat lines after wait(1) with no hideDialogueBox break; the fourth uses the cached name
/// from GetChar_Uzzu, and the last carries cAction.crRemoveAllMissles.
/// </summary>
public class cDia_Boss_4_3_Death : cDia__BrilalorHelper {
	protected override void diaConstruct_Entry ()
	{
		var uzzu = GetChar_Uzzu ();
		wait (1);

		@add ("Weee heee!");
		@add ("Ouch! You really pack some power, hey?");
		@add ("Well... I'm sorry, I was overcome with chaotic thoughts...");
		@add ("Something about that tricky " + uzzu + " cat that got me really riled up...!");
		@add ("I've probably been a nuisance around here... My beloved towers...");
		@add ("I'll set things right!").action_Set(cAction.crRemoveAllMissles ());
	}
}
