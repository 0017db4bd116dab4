/// <summary>
/// Three intro lines, added with no wait before the first one.
/// </summary>
public class cDia_Boss_1_3 : cDia__BrilalorHelper {
	protected override void diaConstruct_Entry ()
	{
		@add ("...");
		@add ("... Small... Cat...");
		@add ("... Go... Away... !!!");
	}
}
