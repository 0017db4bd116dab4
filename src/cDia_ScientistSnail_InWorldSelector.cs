/*
 * Builds the radio conversation for the world selector, choosing one message per call from save
 * switches and two game-wide flags on cGameChanger. A pending chaos-world or ending cutscene takes
 * priority, and each plays once because its flag is cleared before it is attached. Otherwise the
 * first rift message whose Talked switch is off and whose boss switch is on is queued, and its
 * Talked switch is set. Lines that refer to a world point the camera at it through SetLookat with
 * the matching target field. When no condition holds, nothing is queued.
 */
using System;

public class cDia_ScientistSnail_InWorldSelector : cDia__BrilalorHelper
{
    [NonSerialized] private bool m_HasJustGivenPotion = false;

    /// <summary>
    /// Camera targets passed to SetLookat, one for each world or rift that the radio lines refer
    /// to.
    /// </summary>
    public cCameraExtraFollowTarget_DuringDialogue m_Lookat_Dialogue_Rift;
    public cCameraExtraFollowTarget_DuringDialogue m_Lookat_Dialogue_Candy;
    public cCameraExtraFollowTarget_DuringDialogue m_Lookat_Dialogue_Abando;
    public cCameraExtraFollowTarget_DuringDialogue m_Lookat_Dialogue_Towers;
    public cCameraExtraFollowTarget_DuringDialogue m_Lookat_Dialogue_Crystal;
    public cCameraExtraFollowTarget_DuringDialogue m_Lookat_Dialogue_Uzzu;
    /// <summary>
    /// Cutscene attached once after the chaos world boss is defeated.
    /// </summary>
    public cGUIModule_Cutscene m_Cutscene_BeatenChaosWorld;

    public void Start()
    {

    }

    protected override void diaConstruct_Entry()
    {
        // ------------------ CHARACTERS ------------------
        cCharacterData speedyCharacter = GetChar_Flewfie();          // Flewfie
        cCharacterData distortCharacter = GetChar_Snail();
        cCharacterData chaosCharacter = GetChar_Uzzu();
        // Named values for the integer given as add's second argument, so each line's choice reads
        // by name instead of a bare number.
        const int dudeSpeech = 0;
        const int speedySpeech = 1;
        const int generalSpeech = 2;

        var currentLevelSceneEnum = cLevelManager.mCurrentLevelData.mSceneEnum;

        DBSwitch.hasBeenActivatedSafe(DBSwitchTQ.GlobalSwitch.Towers_SnailPotion_Found);
        DBSwitch.hasBeenActivatedSafe(DBSwitchTQ.GlobalSwitch.Towers_SnailPotion_Given);

        // Checked before the ending. While ChaosWorld_KilledBoss stays on, clearing the flag makes
        // later calls fall through to the branches below.
        if (DBSwitch.hasBeenActivatedSafe(DBSwitchTQ.GlobalSwitch.ChaosWorld_KilledBoss) && cGameChanger.GAMEBOOL_NeedToShowKillChaosCutscne)
        {
            cGameChanger.GAMEBOOL_NeedToShowKillChaosCutscne = false;
            addCutsceneEvent_Attached(m_Cutscene_BeatenChaosWorld);
        }
        else if (DBSwitch.hasBeenActivatedSafe(DBSwitchTQ.GlobalSwitch.FinalUzzuBossKilled) && cGameChanger.GAMEBOOL_NeedToShowEndingCutscene)
        {
            // Same once-only pattern for the ending, but null is passed instead of a cutscene
            // field.
            cGameChanger.GAMEBOOL_NeedToShowEndingCutscene = false;

            addCutsceneEvent_Attached(null);
        }
        else if(!DBSwitch.hasBeenActivatedSafe(DBSwitchTQ.GlobalSwitch.WorldSelector_Talked_Rift1))
        {
            // The first rift message needs no boss switch, so it plays on the first call without a
            // pending cutscene. Setting its Talked switch keeps it from repeating.
            cGameChanger.switch_Process_SetState_(DBSwitchTQ.GlobalSwitch.WorldSelector_Talked_Rift1, true);

            // Start Conversation
            addNarrate("*Radio crackles*");
            add(distortCharacter, dudeSpeech, speedyCharacter + "! Can you hear me?");
            add(distortCharacter, dudeSpeech, "Is this your first time in space?");
            add(distortCharacter, dudeSpeech, "Let me help you!");

            add(distortCharacter, speedySpeech, "It seems like " + chaosCharacter + " has released some chaos energy that has created rift boundaries separating our worlds!")
              .SetLookat(m_Lookat_Dialogue_Rift);

            add(distortCharacter, speedySpeech, "Although, after you defeated some of those big boss monsters, this nearest rift seems weakened...")
                .SetLookat(m_Lookat_Dialogue_Rift);
            add(distortCharacter, dudeSpeech, "Try to make your way to that cake looking world!")
                .SetLookat(m_Lookat_Dialogue_Candy);
            // The ?. calls yield null for a missing character, and string concatenation treats
            // null as empty, so the name is left blank instead of throwing.
            add(distortCharacter, dudeSpeech, "I'll meet you there with " + GetChar_PinkyPanda()?.ToString() + ", " + GetChar_BunnBunn()?.ToString() + " and others to help!")
                .SetLookat(m_Lookat_Dialogue_Candy);
            add(distortCharacter, dudeSpeech, "Over and out!");
            addNarrate("*Radio crackles*");
        }
        else if (!DBSwitch.hasBeenActivatedSafe(DBSwitchTQ.GlobalSwitch.WorldSelector_Talked_Rift2) && 
            DBSwitch.hasBeenActivatedSafe(DBSwitchTQ.GlobalSwitch.MainBossKilled_2))
        {
            // Each later message needs its Talked switch off and its boss switch on. With several
            // bosses beaten, the lowest-numbered pending message plays first and the rest follow
            // on later calls. Example: Rift1 done and bosses 2 and 3 killed gives Rift2 now and
            // Rift3 next time.
            cGameChanger.switch_Process_SetState_(DBSwitchTQ.GlobalSwitch.WorldSelector_Talked_Rift2, true);

            // Start Conversation
            addNarrate("*Radio crackles*");
            add(distortCharacter, dudeSpeech, speedyCharacter + "! Can you hear me?");

            add(distortCharacter, speedySpeech, "Since you defeated " + DBCharacter.get(DBCharacterTQ.characterEnum.BigBoss_2_3) + ", the rift energy to the next world has weakened!");
            add(distortCharacter, speedySpeech, "I think you may be able to reach that scary looking world")
                .SetLookat(m_Lookat_Dialogue_Abando);
            add(distortCharacter, dudeSpeech, "We'll make our way over and see you there!")
                .SetLookat(m_Lookat_Dialogue_Abando);
            add(distortCharacter, dudeSpeech, "Over and out!");
            addNarrate("*Radio crackles*");
        }
        else if (!DBSwitch.hasBeenActivatedSafe(DBSwitchTQ.GlobalSwitch.WorldSelector_Talked_Rift3) && 
            DBSwitch.hasBeenActivatedSafe(DBSwitchTQ.GlobalSwitch.MainBossKilled_3))
        {
            cGameChanger.switch_Process_SetState_(DBSwitchTQ.GlobalSwitch.WorldSelector_Talked_Rift3, true);

            // Start Conversation
            addNarrate("*Radio crackles*");
            add(distortCharacter, dudeSpeech, speedyCharacter + "! Can you hear me?");

            add(distortCharacter, speedySpeech, "Since you defeated " + DBCharacter.get(DBCharacterTQ.characterEnum.BigBoss_3_4) + ", the rift energy to the next world has weakened!");
            add(distortCharacter, speedySpeech, "I think you may be able to reach that mysterious castle world!")
                .SetLookat(m_Lookat_Dialogue_Towers);
            add(distortCharacter, dudeSpeech, "We'll make our way over and see you there!")
                .SetLookat(m_Lookat_Dialogue_Towers);
            add(distortCharacter, dudeSpeech, "Over and out!");
            addNarrate("*Radio crackles*");
        }
        else if (!DBSwitch.hasBeenActivatedSafe(DBSwitchTQ.GlobalSwitch.WorldSelector_Talked_Rift4) && 
            DBSwitch.hasBeenActivatedSafe(DBSwitchTQ.GlobalSwitch.MainBossKilled_4))
        {
            cGameChanger.switch_Process_SetState_(DBSwitchTQ.GlobalSwitch.WorldSelector_Talked_Rift4, true);

            // Start Conversation
            addNarrate("*Radio crackles*");
            add(distortCharacter, dudeSpeech, speedyCharacter + "! Can you hear me?");

            add(distortCharacter, speedySpeech, "Since you defeated " + DBCharacter.get(DBCharacterTQ.characterEnum.BigBoss_4_3) + ", the rift energy to the next world has weakened!");
            add(distortCharacter, speedySpeech, "I think you may be able to reach that crystal world!")
                .SetLookat(m_Lookat_Dialogue_Crystal);
            add(distortCharacter, dudeSpeech, "We'll make our way over and see you there!")
                .SetLookat(m_Lookat_Dialogue_Crystal);
            add(distortCharacter, dudeSpeech, "... It's getting quite serious now... Be careful!")
                .SetLookat(m_Lookat_Dialogue_Crystal);
            add(distortCharacter, dudeSpeech, "Over and out!");
            addNarrate("*Radio crackles*");
        }
        else if (!DBSwitch.hasBeenActivatedSafe(DBSwitchTQ.GlobalSwitch.WorldSelector_Talked_Rift5) &&
            DBSwitch.hasBeenActivatedSafe(DBSwitchTQ.GlobalSwitch.MainBossKilled_5))
        {
            // After this message no rift branch is left, so later calls without a pending cutscene
            // queue nothing.
            cGameChanger.switch_Process_SetState_(DBSwitchTQ.GlobalSwitch.WorldSelector_Talked_Rift5, true);

            // Start Conversation
            addNarrate("*Radio crackles*");
            add(distortCharacter, dudeSpeech, speedyCharacter + "! Can you hear me?");

            add(distortCharacter, dudeSpeech, "Since you defeated " + DBCharacter.get(DBCharacterTQ.characterEnum.BigBoss_5_4) + ", the last rift has weakened...");
            // The final warning lines use the third speech value while the camera points at the
            // chaos character's target.
            add(distortCharacter, generalSpeech, "I think... I think... you may be encountering " + chaosCharacter + " next...")
                .SetLookat(m_Lookat_Dialogue_Uzzu);
            add(distortCharacter, generalSpeech, "Please, be careful " + speedyCharacter + "...")
                .SetLookat(m_Lookat_Dialogue_Uzzu);
            add(distortCharacter, dudeSpeech, "Make sure you are fully prepared before confronting " + chaosCharacter + "!")
                .SetLookat(m_Lookat_Dialogue_Uzzu);
            add(distortCharacter, dudeSpeech, "Over and out!");
            addNarrate("*Radio crackles*");
        }
    }
}
