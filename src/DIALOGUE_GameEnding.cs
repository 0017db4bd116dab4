public class cDia_Boss_ChaosSnail_DeathFirstStage : cDia__BrilalorHelper {
	protected override void diaConstruct_Entry ()
	{
		var uzzu = GetChar_Uzzu ();
		wait (1);

		@add ("TRAITOR!");
		@add ("You wretched fleabag! This is not over, not by a longshot...!");
	}
}
public class cDia_Boss_ChaosSnail_Final : cDia__BrilalorHelper {
	protected override void diaConstruct_Entry ()
	{
		var uzzu = GetChar_Uzzu ();
		wait (1);

		@add ("This was your destiny...");
		@add ("...and you've destroyed it!");
		@add ("We could have had everything and changed the universe...");
		// The name fetched once by GetChar_Uzzu is spliced into this last line, and action_Set is
		// called on what @add returns for it, tying the action to this line.
		@add ("Why " + uzzu + ".... WHYYYY!!?!").action_Set(cAction.crRemoveAllMissles ());

		// Assigned after all four @add calls, so the flag is set only once construction of this
		// dialogue reaches its end.
		cGameChanger.GAMEBOOL_NeedToShowKillChaosCutscne = true;
	}
}
public class cDia_Boss_ChaosSnail_Intro : cDia__BrilalorHelper {
	protected override void diaConstruct_Entry ()
	{
		@add ("Welcome, " + GetChar_Uzzu () + ".");
		@add ("I have finally become strong enough to resemble the true creator of Chaos, the Snail I need to DESTROY!");
		@add ("Come, join me and we will take over the world, TOGETHER!");
	}
}
public class cDia_Boss_Uzzu_Stage2 : cDia__BrilalorHelper {
	protected override void diaConstruct_Entry ()
	{
		@add ("...Argh...");
		@add ("...Well, You haven't seen anything yet!");
	}
}
public class cDia_Boss_Uzzu_Stage3 : cDia__BrilalorHelper {
	protected override void diaConstruct_Entry ()
	{
		@add ("Why are you still here...!?");
		@add ("Arghh!");
	}
}
public class cDia_Boss_Uzzu_Stage4 : cDia__BrilalorHelper {
	protected override void diaConstruct_Entry ()
	{
		@add ("You're starting to make me angry!");
		@add ("No more games!");
	}
}
public class cDia_Boss_Uzzu_Stage5 : cDia__BrilalorHelper {
	protected override void diaConstruct_Entry ()
	{
		@add ("My UFO... It's starting to malfunction!?");
		@add ("Stop it!");
	}
}
public class cDia_Boss_Uzzu_Stage_Final : cDia__BrilalorHelper {
	protected override void diaConstruct_Entry ()
	{
		// Waits BOSS_INTRO_DELAY here, where the ChaosSnail dialogues above use a fixed wait(1).
		wait (BOSS_INTRO_DELAY);

		@add ("My... My UFO...");
		@add ("It's... Broken?!");
		@add ("What have you done...!!!");
		@add ("Arghhhhhh!").action_Set(cAction.crRemoveAllMissles ());

		// Same pattern as the flag in cDia_Boss_ChaosSnail_Final, but this one is for the ending
		// cutscene and is assigned after the last line and its action.
		cGameChanger.GAMEBOOL_NeedToShowEndingCutscene = true;
	}
}
public class cDia_Boss_Uzzu__Start : cDia__BrilalorHelper {
	protected override void diaConstruct_Entry ()
	{
		wait (BOSS_INTRO_DELAY);

		@add ("You...!");
		@add ("You're the one that's been causing so much trouble for me?");
		@add ("Well, your little \"Adventure\" ends here...!");
	}
}
