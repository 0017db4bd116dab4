/*
 * Queues the closing Halloween narration: one narrated line, a hidden dialogue box, then two final
 * narrated lines.
 */
using UnityEngine;

public class cDia_Abando_Halloween2021_Cutscene : cDia__BrilalorHelper
{

    protected override void diaConstruct_Entry()
    {
        addNarrate("After a fun time collecting pumpkins, the cosmic crew enjoy a spooky evening picnic together!");

        hideDialogueBox(false, false);

        addNarrate("We hope you enjoyed the pumpkin search!");
        addNarrate("Happy Halloween!");
    }
}
