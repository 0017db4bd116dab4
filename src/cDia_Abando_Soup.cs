
/// <summary>
/// Builds the soup quest conversation, in which three ingredients (wing, eye and mirror) each have
/// a Found and a Given save switch that select one branch. A delivery branch sets that ingredient's
/// Given switch, updates the soup object's animation and queues lines ending in a reward line that
/// carries an item-give action. Branches are tested in the order wing, eye, mirror, so one
/// ingredient is handed over per conversation. The configured achievement is requested when the
/// last ingredient is delivered, and again each time all three are already given.
/// </summary>
public class cDia_Abando_Soup : cDia__BrilalorHelper
{
    public cCutsceneData cutscene;

    /// <summary>
    /// Map object whose animation is synced as each ingredient is delivered.
    /// </summary>
    public cMapObjectType_Flewfie_Soup m_Soup;
    /// <summary>
    /// Achievement passed to DBAchievement.requestProcess on completion.
    /// </summary>
    public DBAchievementTQ.enumAch m_Achievement;

    protected override void diaConstruct_Entry()
    {
        // ------------------ CHARACTERS ------------------
        cCharacterData speedyCharacter                  = GetChar_Flewfie();          // Flewfie
        cCharacterData onionCharacter                   = GetChar_Tinka();          // Tinka
        cCharacterData bunnCharacter                    = GetChar_BunnBunn();          // Bunn Bunn

        cCharacterData soupCharacter                    = DBCharacter.get(DBCharacterTQ.characterEnum.QuestChar_SoupDemon);

        bool wingFound                                  = DBSwitch.hasBeenActivatedSafe(DBSwitchTQ.GlobalSwitch.Abando_Wing_Found);
        bool wingGiven                                  = DBSwitch.hasBeenActivatedSafe(DBSwitchTQ.GlobalSwitch.Abando_Wing_Given);
        bool eyeFound                                   = DBSwitch.hasBeenActivatedSafe(DBSwitchTQ.GlobalSwitch.Abando_Eye_Found);
        bool eyeGiven                                   = DBSwitch.hasBeenActivatedSafe(DBSwitchTQ.GlobalSwitch.Abando_Eye_Given);
        bool mirrorFound                                = DBSwitch.hasBeenActivatedSafe(DBSwitchTQ.GlobalSwitch.Abando_Mirror_Found);
        bool mirrorGiven                                = DBSwitch.hasBeenActivatedSafe(DBSwitchTQ.GlobalSwitch.Abando_Mirror_Given);

        bool have_MirrorNotMirror = mirrorFound && !mirrorGiven;
        bool have_wingNotWing = wingFound && !wingGiven;
        bool have_eyeNotEye = eyeFound && !eyeGiven;

        bool have_all = wingGiven && eyeGiven && mirrorGiven;
        bool have_any = wingGiven || eyeGiven || mirrorGiven;

        int foundCount = 0;
        int givenCount = 0;

        foundCount += wingFound ? 1 : 0;
        foundCount += eyeFound  ? 1 : 0;
        foundCount += mirrorFound ? 1 : 0;

        givenCount += wingGiven ? 1 : 0;
        givenCount += eyeGiven ? 1 : 0;
        givenCount += mirrorGiven ? 1 : 0;

        // Counted before any Given switch is set, so 2 given and 3 found means the one carried
        // ingredient is delivered in this conversation. Example: wing and eye given with mirror
        // found gives 2 and 3, and the mirror branch runs.
        if (givenCount == 2 && foundCount == 3)
        {
            DBAchievement.requestProcess(m_Achievement);
        }

        if (have_all)
        {
            add(soupCharacter, "Thank you for finding all these ingredients, " + speedyCharacter + "!");
            add(soupCharacter, "This soup is looking lovely now!");
            DBAchievement.requestProcess(m_Achievement);
        }
        else if (have_wingNotWing)
        {

            // Switch and animation are updated as the dialogue is built, before its lines are
            // queued.
            cGameChanger.switch_Process_SetState_(DBSwitchTQ.GlobalSwitch.Abando_Wing_Given, true);
            m_Soup.syncAnimation_FoundWing();

            add(soupCharacter, "An ingredient??? " + speedyCharacter + "! You found an ingredient???");
            add(soupCharacter, "Thank you, " + speedyCharacter + "!");
            add(soupCharacter, "My soup is smelling better now!");
            hideDialogueBox(false, false);
            wait(0.1f);
            // The item is given through the action attached to this line, not at build time, with
            // crSaveNextFrame chained into the give. The eye branch gives ufo_Antenna_08 and the
            // mirror branch gives ufo_Body_09 in place of ufo_Bullet_07.
            add(soupCharacter, "Here, please take this as a reward!")
               .action_Set(cAction.crItemGive(DBItemTQ.item.ufo_Bullet_07, 1, true, cAction.crSaveNextFrame(null)));
        }
        else if (have_eyeNotEye)
        {

            cGameChanger.switch_Process_SetState_(DBSwitchTQ.GlobalSwitch.Abando_Eye_Given, true);
            m_Soup.syncAnimation_FoundEye();

            add(soupCharacter, "An ingredient??? " + speedyCharacter + "! You found an ingredient???");
            add(soupCharacter, "Thank you, " + speedyCharacter + "!");
            add(soupCharacter, "My soup is smelling better now!");
            hideDialogueBox(false, false);
            wait(0.1f);

            add(soupCharacter, "Here, please take this as a reward!")
                .action_Set(cAction.crItemGive(DBItemTQ.item.ufo_Antenna_08, 1, true, cAction.crSaveNextFrame(null)));
        }
        else if (have_MirrorNotMirror)
        {

            cGameChanger.switch_Process_SetState_(DBSwitchTQ.GlobalSwitch.Abando_Mirror_Given, true);
            m_Soup.syncAnimation_FoundMirror();

            add(soupCharacter, "An ingredient??? " + speedyCharacter + "! You found an ingredient???");
            add(soupCharacter, "Thank you, " + speedyCharacter + "!");
            add(soupCharacter, "My soup is smelling better now!");
            hideDialogueBox(false, false);
            wait(0.1f);

            add(soupCharacter, "Here, please take this as a reward!")
                .action_Set(cAction.crItemGive(DBItemTQ.item.ufo_Body_09, 1, true, cAction.crSaveNextFrame(null)));
        }
        else if (have_any)
        {
            // Some ingredient is given but none is carried, so only a reminder plays, with no
            // hint.
            add(soupCharacter, "Ingredients... " + speedyCharacter + "! I need ingredients!");
            add(soupCharacter, "If you see any tasty ingredients bring them to me!");
        }
        else
        {
            // Nothing given and nothing carried: the introduction.
            add(soupCharacter, "You there! " + speedyCharacter + ", right?");
            add(soupCharacter, "I... need... ingredients!");
            add(soupCharacter, "INGREDDDIENTSSS!");
            add(soupCharacter, "If you see any tasty ingredients bring them to me!");
        }
    }
}
