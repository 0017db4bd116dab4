/*
 * Queues a fixed six-line speech about the towers' creator, appended in order with no conditions.
 */
using UnityEngine;

public class cDia_Towers_NPC_01 : cDia__BrilalorHelper
{
    public cCutsceneData cutscene;

    protected override void diaConstruct_Entry()
    {
        cCharacterData charFlewfie = GetChar_Flewfie();
        cPlayer player = cPlayer.getMainPlayer();

        add("*Bzzt* Hello " + charFlewfie + ".");
        add("Be careful of sharp objects, they're not safe for cat skin!");
        add("Our creator " + DBCharacter.get(DBCharacterTQ.characterEnum.BigBoss_4_3) + " is really nice usually...!");
        // The leading empty string makes the + operator produce a string from the character data
        // looked up here; the same lookup repeats on each line that names the boss.
        add("" + DBCharacter.get(DBCharacterTQ.characterEnum.BigBoss_4_3) + " is the owner of these towers and created us to be friends!");
        add("Ever since that glitchy cat arrived, " + DBCharacter.get(DBCharacterTQ.characterEnum.BigBoss_4_3) + " has become very mean!");
        add("*Bzzt*");
    }
}
