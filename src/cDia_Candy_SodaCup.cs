
/// <summary>
/// Builds the soda cup quest conversation around three bubs (blue, pink and yellow), each with a
/// Found and a Given save switch. The colours are tested in that order, and the first bub found but
/// not given is delivered: its Given switch is set, the cup object's animation is synced and a
/// reward line carries an item-give action. Once all three are given, the yellow reward item is
/// offered again if the player lacks it; otherwise the thanks play and the achievement is
/// requested. The achievement is also requested when the conversation delivers the last bub.
/// </summary>
public class cDia_Candy_SodaCup : cDia__BrilalorHelper
{
    public cCutsceneData cutscene;

    /// <summary>
    /// Map object whose animation is synced as each bub is delivered.
    /// </summary>
    public cMapObjectType_Flewfie_BubbleCup m_Cup;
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

        cCharacterData cupCharacter = DBCharacter.get(DBCharacterTQ.characterEnum.QuestChar_SodaCup);

        bool cupFound_Blue                  = DBSwitch.hasBeenActivatedSafe(DBSwitchTQ.GlobalSwitch.Candy_BubbleCup_Found_Blue);
        bool cupGiven_Blue                  = DBSwitch.hasBeenActivatedSafe(DBSwitchTQ.GlobalSwitch.Candy_BubbleCup_Given_Blue);
        bool cupFound_Pink                  = DBSwitch.hasBeenActivatedSafe(DBSwitchTQ.GlobalSwitch.Candy_BubbleCup_Found_Pink);
        bool cupGiven_Pink                  = DBSwitch.hasBeenActivatedSafe(DBSwitchTQ.GlobalSwitch.Candy_BubbleCup_Given_Pink);
        bool cupFound_Yellow                = DBSwitch.hasBeenActivatedSafe(DBSwitchTQ.GlobalSwitch.Candy_BubbleCup_Found_Yellow);
        bool cupGiven_Yellow                = DBSwitch.hasBeenActivatedSafe(DBSwitchTQ.GlobalSwitch.Candy_BubbleCup_Given_Yellow);

        

        bool have_BlueNotBlue               = cupFound_Blue     && !cupGiven_Blue;
        bool have_PinkNotPink               = cupFound_Pink     && !cupGiven_Pink;
        bool have_YellowNotYellow           = cupFound_Yellow   && !cupGiven_Yellow;

        bool have_Blue_Pink_Yellow          = cupGiven_Blue     && cupGiven_Pink    && cupGiven_Yellow;
        bool have_AnyCups                   = cupGiven_Blue     || cupGiven_Pink    || cupGiven_Yellow;
        
        int foundCount = 0;
        int givenCount = 0;

        foundCount += cupFound_Blue     ? 1 : 0;
        foundCount += cupFound_Pink     ? 1 : 0;
        foundCount += cupFound_Yellow   ? 1 : 0;       
        
        
        givenCount += cupGiven_Blue     ? 1 : 0;
        givenCount += cupGiven_Pink     ? 1 : 0;
        givenCount += cupGiven_Yellow   ? 1 : 0;

        // Counts are taken before any switch is set below, so 2 given with 3 found means exactly
        // one bub is carried and is delivered now. Example: blue and pink given with yellow found
        // gives 2 and 3.
        if (givenCount == 2 && foundCount == 3)
        {
           DBAchievement.requestProcess(m_Achievement);
        }

        if (have_Blue_Pink_Yellow)
        {
            // cupGiven_Yellow is already true inside this branch, so the item check alone decides.
            // flewfie_Hat_06 is the yellow delivery reward, so a player without it receives it
            // here, and the achievement is requested only in the else path.
            if (cupGiven_Yellow && !item_HasGot(DBItemTQ.item.flewfie_Hat_06, 1L))
            {
                // Start Conversation
                add(cupCharacter, "Oh " + speedyCharacter + "...");
                add(cupCharacter, "Did I forget to give you an item before?");
                add(cupCharacter, "How very SHADEy of me!");
                hideDialogueBox(false, false);
                wait(0.1f);
                add(cupCharacter, "Here, please take this as your reward!")
                  .action_Set(cAction.crItemGive(DBItemTQ.item.flewfie_Hat_06, 1, true, cAction.crSaveNextFrame(null)));
            }

            else
            {
                add(cupCharacter, "You have found all of my fizzy bubs and I feel so much better now!");
                add(cupCharacter, "Thank you so much for helping me!");
                add(cupCharacter, "Good luck on your adventure, " + speedyCharacter + "!");
                DBAchievement.requestProcess(m_Achievement);
            }


            
        }


        else if (have_BlueNotBlue)
        {

            // The Given switch and animation are updated while the dialogue is built, before the
            // lines are queued.
            cGameChanger.switch_Process_SetState_(DBSwitchTQ.GlobalSwitch.Candy_BubbleCup_Given_Blue, true);
            m_Cup.syncAnimation_FoundBlue();

            // Start Conversation
            add(cupCharacter, "Oh " + speedyCharacter + "! You found my Blue Bubs!");
            add(cupCharacter, "Thank you so much!");
            add(cupCharacter, "I feel much more fizzy with more bubs!");
            hideDialogueBox(false, false);
            wait(0.1f);

            // The reward is attached as this line's action, so it is given when that action runs.
            // Blue gives ufo_Antenna_03, pink gives flewfie_Body_05 and yellow gives
            // flewfie_Hat_06.
            add(cupCharacter, "Here, please take this as your reward!")
               .action_Set(cAction.crItemGive(DBItemTQ.item.ufo_Antenna_03, 1, true, cAction.crSaveNextFrame(null)));
        }
        else if (have_PinkNotPink)
        {

            cGameChanger.switch_Process_SetState_(DBSwitchTQ.GlobalSwitch.Candy_BubbleCup_Given_Pink, true);
            m_Cup.syncAnimation_FoundPink();

            add(cupCharacter, "Oh " + speedyCharacter + "! You found my Pink Bubs!");
            add(cupCharacter, "Thank you so much!");
            add(cupCharacter, "I feel much more fizzy with more bubs!");
            hideDialogueBox(false, false);
            wait(0.1f);
            add(cupCharacter, "Here, please take this as your reward!")
                .action_Set(cAction.crItemGive(DBItemTQ.item.flewfie_Body_05, 1, true, cAction.crSaveNextFrame(null)));

        }
        else if (have_YellowNotYellow)
        {

            cGameChanger.switch_Process_SetState_(DBSwitchTQ.GlobalSwitch.Candy_BubbleCup_Given_Yellow, true);
            m_Cup.syncAnimation_FoundYellow();

            add(cupCharacter, "Oh " + speedyCharacter + "! You found my Yellow Bubs!");
            add(cupCharacter, "Thank you so much!");
            add(cupCharacter, "I feel much more fizzy with more bubs!");
            hideDialogueBox(false, false);
            wait(0.1f);
            add(cupCharacter, "Here, please take this as your reward!")
                .action_Set(cAction.crItemGive(DBItemTQ.item.flewfie_Hat_06, 1, true, cAction.crSaveNextFrame(null)));
        }


        else if (have_AnyCups)
        {
            // Some bub is given but none is carried, so only a reminder plays.
            add(cupCharacter, "Hello " + speedyCharacter + "! Thank you again for helping me find some of my fizz bubs!");
            add(cupCharacter, "I'm still missing some of my dear baby bubs...");
            add(cupCharacter, "If you see any bubble-like happy cheery fizzy bubble bubs anywhere please bring them back to me!");
        }
        else
        {
            // Nothing given and nothing carried: the introduction.
            add(cupCharacter, "Hello there! " + speedyCharacter + " is it?");
            add(cupCharacter, "I've lost my fizz bubs recently and I'm left feeling very flat.");
            add(cupCharacter, "My fizz bubs are my babies and I think they've been hidden away into some of those mysterious portals!");
            add(cupCharacter, "If you see any bubble-like happy cheery fizzy bubble bubs anywhere please bring them back to me!");
        }
    }
}
