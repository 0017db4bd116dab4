/// <summary>
/// Three intro lines after BOSS_INTRO_DELAY; no character name is looked up, and all of the text is
/// literal.
/// </summary>
public class cDia_Boss_4_1 : cDia__BrilalorHelper {
	protected override void diaConstruct_Entry ()
	{
		wait (BOSS_INTRO_DELAY);

		@add ("Blargh! Whuuu areee yuuuu?!");
		@add ("Uuuuuuzzuuuuu says to stuppp anyone likeee yuuuuu...!");
		@add ("Blargh! Leave thuss placeeee!");
	}
}
