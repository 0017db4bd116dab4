/*
 * Runs a per-player fishing minigame as a static state machine over a cFishingGameData record: aim
 * and charge a cast, fly the lure, wait for a bite, react to the bite, then a tug-of-war catching
 * phase with its own fish sub-states. updateManual walks the saved player entities each frame and
 * calls state_Update, which advances timers and calls state_Set to switch states. state_Set runs
 * each state's entry work (windows, animations, experience, fish generation) and clears the
 * reel-press flag. input_Update feeds player presses in separately through
 * reeling_ProcessThisFrame. While catching, state_FishUpdate moves distance, stamina and line
 * strength through the mod helpers and ends in requestComplete on a catch or deactivate_Now on
 * failure.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class cFishingGameManager
{
    /// <summary>
    /// Set by fullyInit so its body runs only once per process; request_StartCasting calls
    /// fullyInit before every cast.
    /// </summary>
    static bool mHasBeenFullyInit = false;

    /// <summary>
    /// Top-level states stored in cFishingGameData.mCurrentState. The forward order is ABOUTTOCAST,
    /// DOINGCAST, WAITING_FOR_BITE, LURE_BIT, CATCHING; any failure jumps back to INACTIVE through
    /// deactivate_Now.
    /// </summary>
    public const int STATE_INACTIVE = 0;
    public const int STATE_CASTING_ABOUTTOCAST = 1;
    public const int STATE_CASTING_DOINGCAST = 2;
    public const int STATE_WAITING_FOR_BITE = 3;
    public const int STATE_LURE_BIT = 4;
    public const int STATE_CATCHING = 5;

    /// <summary>
    /// Spine animation names played on the lure's mSpineHelper_LureActual, one per phase;
    /// WAITING_REEL replaces WAITING while the player reels during the bite wait.
    /// </summary>
    public const string LURE_ANIMATION_HIDDEN = "hidden";
    public const string LURE_ANIMATION_CASTING = "casting";
    public const string LURE_ANIMATION_WAITING = "waiting";
    public const string LURE_ANIMATION_WAITING_REEL = "waitingReel";
    public const string LURE_ANIMATION_LURE_BIT = "lureBit";
    public const string LURE_ANIMATION_CATCHING = "catching";

    /// <summary>
    /// Spine animation names played on the fishing entity; CAST_START plays once and CAST_REMAINING
    /// is queued to loop after it.
    /// </summary>
    public const string ENTITY_ANIMATION_ABOUTTOCAST = "fishingAboutToCast";
    public const string ENTITY_ANIMATION_CAST_START = "fishingCastStart";
    public const string ENTITY_ANIMATION_CAST_REMAINING = "fishingCastRemaining";
    public const string ENTITY_ANIMATION_IDLE = "fishingIdle";
    public const string ENTITY_ANIMATION_REELING = "fishingReeling";

    /// <summary>
    /// Sub-states of the fish while in STATE_CATCHING.
    /// </summary>
    public const int FISHSTATE_SWIMMING_AWAY = 0;
    /// <summary>
    /// FISHSTATE values are stored in mMinigame_Catching_FishState and changed only through
    /// state_SetFishState, which also picks new random targets for the fish's motion changers.
    /// </summary>
    public const int FISHSTATE_RESTING = 1;
    public const int FISHSTATE_BEING_REELED_IN = 2;
    public const int FISHSTATE_DEADLOCK = 3;
    public const int FISHSTATE_COMPLETE = 4;
    
    /// <summary>
    /// Scales for the catching phase: FISH_SPEED_MULT and FISH_REELING_SPEED_MULT set how fast
    /// distance changes, and the rest scale how fast each percentage changer moves in
    /// fishState_UpdatePercChangers.
    /// </summary>
    public const float FISH_SPEED_MULT = 3f;
    public const float FISH_REELING_SPEED_MULT = 6.8f;
    public const float FISH_HEIGHT_CHANGE_MULT = 0.25f;
    public const float FISH_ROTATION_SPEED_MULT = 2.8f;
    public const float FISH_HORIZONTAL_SPEED_MULT = 0.3f;
    public const float FISH_DIRECTIONSCALE_PERCCHANGER_SPEED_MULT = 7.2f;

    /// <summary>
    /// Per-second stamina deltas, multiplied by deltaTime and then scaled by the difficulty, size
    /// and skill factor in modStamina. Only swimming away drains stamina.
    /// FISHSTAMINA_AMOUNTTOGIVE_REELINGIN (0.1) is also reused as a plain 0.1 in several formulas
    /// below, so changing it changes those too.
    /// </summary>
    public const float FISHSTAMINA_AMOUNTTOGIVE_SWIMMINGAWAY = -0.75f;
    public const float FISHSTAMINA_AMOUNTTOGIVE_RESTING = 0.12f;
    public const float FISHSTAMINA_AMOUNTTOGIVE_REELINGIN = 0.1f;
    public const float FISHSTAMINA_AMOUNTTOGIVE_DEADLOCK = 0.14f;

    /// <summary>
    /// Per-second line damage while deadlocked, scaled in modLineStrength; line HP starts at 1, so
    /// at a 0.25 scale a full line lasts 1 / (1.9 × 0.25) ≈ 2.1 seconds.
    /// </summary>
    public const float LINESTRENGTH_AMOUNTTOGIVE_DEADLOCK = -1.9f;

    /// <summary>
    /// Base experience amounts. Each is passed through expGive, which multiplies it by 1.4 and a
    /// random 0.8–1.2.
    /// </summary>
    const float EXP_OVERALL_MULT = 1.4f;
    const float EXP_SUCCESSFUL_CAST = 5f;
    const float EXP_BAITTAKEN = 10f;
    const float EXP_STARTED_CATCHING = 15f;
    const float EXP_FISH_GOT_AWAY = 25f;
    const float EXP_FISH_CAUGHT = 100f;

    /// <summary>
    /// Fish item data registered for the journal, filled in order by
    /// fishingJournal_AddFishItemDataFromItemDataInit; only the first
    /// mFishingJournal_TotalFish_ItemDataArray_Total slots are read.
    /// </summary>
    public static cItemData[] mFishingJournal_TotalFish_ItemDataArray = null;
    public static int mFishingJournal_TotalFish_ItemDataArray_Total = 0;

    /// State management etc...

    public static void fullyInit()
    {
        // Repeat calls return here, so only the first call reaches the flag assignment.
        if (mHasBeenFullyInit)
        {
            return;
        }

        mHasBeenFullyInit = true;
    }

    public static cItem getBaitItem(cFishingGameData f)
    {
        if (f == null) { return null; }
        if (f.mLinkedPlayerData == null) { return null; }
        return null;
    }

    /// <summary>
    /// Adds valIn to the fish's distance and clamps it to [0, max distance], so the equality checks
    /// against 0 and the maximum in state_FishUpdate can be met exactly.
    /// </summary>
    public static void modDistance(cFishingGameData f, float valIn)
    {
        f.mMinigame_Catching_DistanceFromPlayer = Mathf.Clamp(f.mMinigame_Catching_DistanceFromPlayer + valIn, 0, f.mMinigame_Catching_MaxDistanceFromPlayer);
    }

    public static void modStamina(cFishingGameData f, float valIn)
    {
        // A negative valIn (stamina drain) is scaled by a factor that grows as difficulty and fish
        // size fall and as skill rises. Example with difficulty 0.5, size 0.5, skill 0.5: (0.7 ×
        // 0.8) × (0.7 × 0.8) × 0.6 = 0.188, which lies inside the [0.1, 1] clamp, so a -0.75/s
        // drain becomes about -0.14/s.
        if (valIn < 0)
        {
            float linePref = (1f - f.mMinigame_Catching_CurrentDifficulty_0To1 + 0.2f) * 0.8f;
            linePref *= ((1f - f.mMinigame_Catching_FishSizeMult_0To1) + 0.2f) * 0.8f;
            linePref *= f.mMinigame_FishingSkill_Mult_0to1 + FISHSTAMINA_AMOUNTTOGIVE_REELINGIN;
            valIn *= Mathf.Clamp(linePref, FISHSTAMINA_AMOUNTTOGIVE_REELINGIN, 1f);
        }
        else
        {
            // A positive valIn (stamina regain) is scaled by a factor that grows with difficulty
            // and size and falls with skill. With difficulty 0.5, size 0.5, skill 0.5: 0.56 × 0.56
            // × ((0.6 × 0.5) + 0.5 = 0.8) = 0.251. The clamp keeps the factor in [0.1, 1].
            float linePref = (f.mMinigame_Catching_CurrentDifficulty_0To1 + 0.2f) * 0.8f;

            linePref *= (f.mMinigame_Catching_FishSizeMult_0To1 + 0.2f) * 0.8f;
            linePref *= (1f - f.mMinigame_FishingSkill_Mult_0to1 + FISHSTAMINA_AMOUNTTOGIVE_REELINGIN) * 0.5f + 0.5f;
            valIn *= Mathf.Clamp(linePref, FISHSTAMINA_AMOUNTTOGIVE_REELINGIN, 1f);
        }
        // Stamina is kept in [0, 1], so the `<= 0` and `>= 1f` checks in state_FishUpdate can be
        // reached exactly.
        f.mMinigame_Catching_FishStamina = Mathf.Clamp(f.mMinigame_Catching_FishStamina + valIn, 0, 1);
    }

    public static void modLineStrength(cFishingGameData f, float valIn)
    {
        // Only line damage is scaled, using the same factor as stamina regain (0.251 in the
        // example above); positive amounts are added unscaled. The result is clamped to [0, 1].
        if (valIn < 0)
        {
            float linePref = (f.mMinigame_Catching_CurrentDifficulty_0To1 + 0.2f) * 0.8f;

            linePref *= (f.mMinigame_Catching_FishSizeMult_0To1 + 0.2f) * 0.8f;
            linePref *= (1f - f.mMinigame_FishingSkill_Mult_0to1 + FISHSTAMINA_AMOUNTTOGIVE_REELINGIN) * 0.5f + 0.5f;
            valIn *= Mathf.Clamp(linePref, FISHSTAMINA_AMOUNTTOGIVE_REELINGIN, 1f);
        }
        f.mMinigame_Catching_LineHP = Mathf.Clamp(f.mMinigame_Catching_LineHP + valIn, 0, 1f);
    }


    public static void deactivate_IfEntity(cEntity e)
    {
        // Returns early for entities without player data or without an active fishing session.
        if (e.mPlayerData == null) { return; }
        if (e.mPlayerData.mFishingGameData == null || e.mPlayerData.mFishingGameData.isActive() == false) { return; }
        deactivate_Now(e.mPlayerData.mFishingGameData);
    }

    public static void deactivate_Now_All_FromLeaveGame()
    {
        // deactivate_Now skips inactive sessions, so every player entity with fishing data can be
        // passed without checking its state first.
        for (int i = 0; i < cGameSaveManager.mPlayerEntitiesInGameSave.Length; i++)
        {
            if (cGameSaveManager.mPlayerEntitiesInGameSave[i] != null && cGameSaveManager.mPlayerEntitiesInGameSave[i].mPlayerData != null
                && cGameSaveManager.mPlayerEntitiesInGameSave[i].mPlayerData.mFishingGameData != null)
            {
                deactivate_Now(cGameSaveManager.mPlayerEntitiesInGameSave[i].mPlayerData.mFishingGameData);
            }
        }

    }

    public static void deactivate_Now(cFishingGameData f, string visualLogMessage = null)
    {
        // Returns early when there is no data or isActive() reports false.
        if (f == null || f.isActive() == false) { return; }

        // The player is read before resetForNewGame runs, so the windows below can still be hidden
        // after the data is reset.
        cPlayer p = f.mLinkedPlayerData.mLinkedEntity.mControlledByPlayer;

        f.getLureGameObject().setActive(false);
        // Going through state_Set also clears the fresh-reel flag and forces the reel button down,
        // so a press held during the ended session doesn't carry into the next one.
        state_Set(f, STATE_INACTIVE);
        f.resetForNewGame();
        if (visualLogMessage != null)
        {
            cVisualLogManager.addGeneric(visualLogMessage);
        }
        // Each fishing window is hidden separately, and only when it exists, because the session
        // may end from any state.
        if (p != null && p.mPlayerWindow != null)
        {
            if (p.mPlayerWindow.mWindow_Fishing_Casting != null)
            {
                p.mPlayerWindow.mWindow_Fishing_Casting.setActive(false, true);
            }
            if (p.mPlayerWindow.mWindow_Fishing_WaitingForBite != null)
            {
                p.mPlayerWindow.mWindow_Fishing_WaitingForBite.setActive(false, true);
            }
            if (p.mPlayerWindow.mWindow_Fishing_Catching != null)
            {
                p.mPlayerWindow.mWindow_Fishing_Catching.setActive(false, true);
            }
        }
    }

    /// Exp...

    public static void expGive(cFishingGameData f, float amountIn)
    {
        // Experience goes to the fishing skill with a ±20% random spread; for example
        // EXP_SUCCESSFUL_CAST 5 becomes 7 × 0.8–1.2 = 5.6–8.4.
        cGameChanger.skill_GiveExp(f.mLinkedPlayerData.mLinkedEntity, DBSkillTQ.rCraft_Fishing, EXP_OVERALL_MULT * amountIn * cUtil.randomFloat(0.8f, 1.2f), 1f, false);
    }

    public static void expGive_FromFishGotAway(cFishingGameData f)
    {
        // Scales the got-away base of 25 by rarity and by (difficulty + 1) × (size + 1); with
        // rarity multiplier 36, difficulty 0.5 and size 0.5 that is 36 × 25 × 2.25 = 2025 before
        // expGive.
        expGive(f, f.mMinigame_Catching_FishRarity_EXPRewardMult * EXP_FISH_GOT_AWAY * (f.mMinigame_Catching_CurrentDifficulty_0To1 + 1f) * (f.mMinigame_Catching_FishSizeMult_0To1 + 1f));
    }

    public static void expGive_FromFishCaught(cFishingGameData f)
    {
        // Same formula as the got-away reward with a base of 100, so a catch is worth four times
        // an escape of the same fish.
        expGive(f, f.mMinigame_Catching_FishRarity_EXPRewardMult * EXP_FISH_CAUGHT * (f.mMinigame_Catching_CurrentDifficulty_0To1 + 1f) * (f.mMinigame_Catching_FishSizeMult_0To1 + 1f));
    }


    /// Fish generation....

    public static void fishGeneration_GenerateFishItemDataAndScale(cFishingGameData f, cItemData fishingItemDataIn, float castingPowerMult)
    {
        // The lure's world position is converted to a map position so the fishing area can be
        // resolved from both the player's and the lure's positions.
        cMapPosition lure_MapPosition = new cMapPosition(0f, 0f, 0);
        cMapPosition.convertUnityPositionToMapPosition(f.getLureGameObject().transform.position, lure_MapPosition);

        float currentSkillMult = 1f;

        f.mMinigame_Catching_CurrentFishingArea = DBFishingArea.getFromPosition(f.mLinkedPlayerData.mLinkedEntity.mMapPosition, lure_MapPosition);
        cUtil.log("Fishing area resolved! AreaIndex=" + f.mMinigame_Catching_CurrentFishingArea.mIndexInArray + ", castingPowerMult=" + castingPowerMult);

        // With currentSkillMult fixed at 1, pref is at least 0.3. Example: skill 0.5 and casting
        // power 0.4 give 0.35 + 0.3 + 0.12 = 0.77; skill 1 with any power of at least 0 reaches
        // the clamp at 1.
        float pref = f.mMinigame_FishingSkill_Mult_0to1 * (0.7f) + (currentSkillMult * 0.3f) + (castingPowerMult * 0.3f);
        pref = Mathf.Clamp(pref, 0f, 1f);

        // The area picks a fish using pref and writes it into the data by reference; the rarity
        // and size code below reads that fish.
        f.mMinigame_Catching_CurrentFishingArea.resolveRandomFish(pref, ref f.mMinigame_Catching_FishItemData);
      
        // Rarity multiplier is (rarity + 0.1)² × 100, so rarity 0.5 gives 0.36 × 100 = 36.
        f.mMinigame_Catching_FishRarity_EXPRewardMult = (((f.mMinigame_Catching_FishItemData.mFishingData.mFishing_RarirtyMult + FISHSTAMINA_AMOUNTTOGIVE_REELINGIN) 
            * (f.mMinigame_Catching_FishItemData.mFishingData.mFishing_RarirtyMult + FISHSTAMINA_AMOUNTTOGIVE_REELINGIN)) * EXP_FISH_CAUGHT);

        // Size scale runs from 0.2 to 1. Example: pref 0.77 gives 0.2 + 0.616 = 0.816, then a ±10%
        // random factor, then the clamp to [0.2, 1].
        f.mMinigame_Catching_FishSizeMult_0To1 = 0.2f + pref * 0.8f;
        f.mMinigame_Catching_FishSizeMult_0To1 *= cUtil.randomFloat(0.9f, 1.1f);
        f.mMinigame_Catching_FishSizeMult_0To1 = Mathf.Clamp(f.mMinigame_Catching_FishSizeMult_0To1, 0.2f, 1f);

        // The size in centimetres scales the fish's maximum size by the size multiplier and then
        // by a random 0.9–1.13, so it can exceed the listed maximum by up to 13%.
        f.mMinigame_Catching_FishSize_FinalSizeInCM = f.mMinigame_Catching_FishSizeMult_0To1 * f.mMinigame_Catching_FishItemData.mFishingData.mFishing_SizeInCMMax;
        f.mMinigame_Catching_FishSize_FinalSizeInCM *= cUtil.randomFloat(0.9f, 1.13f);//Also pinch for 'storytelling'...


        // Difficulty is set equal to the size scale, so larger fish also drain line faster and
        // regain stamina faster through the mod helpers.
        f.mMinigame_Catching_CurrentDifficulty_0To1 = f.mMinigame_Catching_FishSizeMult_0To1;
        f.mMinigame_Catching_MaxDistanceFromPlayer = 60f;

        cItem rodItem = f.mLinkedPlayerData.mEquipSlot[DBEquipSlot.mEquipSlotIndex_Weapon_Main].mItem;
        cItemData rodItemData = null;
        if (rodItem != null)
        {
            rodItemData = rodItem.mItemData;
        }
        // The maximum escape distance is (60 + skill × 20) × 1.7; skill 0.5 gives 70 × 1.7 = 119.
        f.mMinigame_Catching_MaxDistanceFromPlayer += f.mMinigame_FishingSkill_Mult_0to1 * 20; //Give up to 20m of extra power to reel in from...
        f.mMinigame_Catching_MaxDistanceFromPlayer *= 1.7f;

        // Bigger fish swim faster: a 150 cm fish gets 1 + (150 / 300) × 0.5 = 1.25.
        f.mMinigame_Catching_FishSpeed = 1f + ((f.mMinigame_Catching_FishSize_FinalSizeInCM / 300f) * 0.5f);
    }


    /// Fishing journal...
    public static void fishingJournal_AddFishItemDataFromItemDataInit(cItemData itemDataIn)
    {
        // The array is allocated on first use with 26 slots, and entries are appended at the
        // running total.
        if (mFishingJournal_TotalFish_ItemDataArray == null)
        {
            mFishingJournal_TotalFish_ItemDataArray = new cItemData[26];
        }
        mFishingJournal_TotalFish_ItemDataArray[mFishingJournal_TotalFish_ItemDataArray_Total] = itemDataIn;
        mFishingJournal_TotalFish_ItemDataArray_Total++;
    }

    public static void fishingJournal_ResetForNewGame()
    {
        // Returns early when no fish has been registered.
        if (mFishingJournal_TotalFish_ItemDataArray == null) { return; }

        for (int i = 0; i < mFishingJournal_TotalFish_ItemDataArray_Total; i++)
        {
            mFishingJournal_TotalFish_ItemDataArray[i].mFishingData.resetForNewGame_();
        }
    }

    public static bool fishingJournal_HaveAllEntriesBeenComplete_Slow()
    {
        // Returns false before any fish is registered. Otherwise it returns true only if every
        // registered fish's completion, computed by cFormulaManagerTQ for each entry in turn, is
        // at least 1.
        if (mFishingJournal_TotalFish_ItemDataArray == null) { return false; }

        for (int i = 0; i < mFishingJournal_TotalFish_ItemDataArray_Total; i++)
        {
            if (cFormulaManagerTQ.journal_Fishing_CalcCompletion(mFishingJournal_TotalFish_ItemDataArray[i].mFishingData) < 1f) { return false; }
        }
        return true;
    }


    /// Input management...
    public static bool input_ShouldUpdateCombat(cFishingGameData f)
    {
        // Combat input stays live with no fishing data and while aiming, because the aiming state
        // reads mCombatPressed and mCombatVector from the input manager.
        if (f == null) { return true; }
        if (f.mCurrentState == STATE_CASTING_ABOUTTOCAST)
        {
            return true;
        }
        return false;
    }

    public static void input_Update(cFishingGameData f, cInputManager input)
    {
        if (f == null || f.isActive() == false ) { return; }

        // Cancel during catching only asks for confirmation; in any other active state it ends the
        // session at once.
        if (input.buttonWrapper_IsFreshPress_Cancel(true))
        {
            if (f.mCurrentState == STATE_CATCHING)
            {
                request_GiveUpCatchingFish(f);
            }
            else
            {
                deactivate_Now(f, cLanguage.FISHING_FAILED_CANCELLED);
            }
        }
        else
        {
            // A reel press only counts once a fresh press has been seen since the last state
            // change. state_Set clears this flag, so a button still held from the previous state
            // does nothing until it is released and pressed again.
            if (f.mInput_HasRecievedFreshClickThisState == false)
            {
                if (input.buttonWrapper_IsFreshPress_FishingReel() || input.mFishingTouchControl_Pressed_WasFreshClick)
                {
                    f.mInput_HasRecievedFreshClickThisState = true;
                    sfx_Reeling(1f);
                }
            }
            // Reeling holds only while the button or touch control stays held after the fresh
            // press; releasing it clears mMinigame_IsReeling, which state_Update and
            // state_FishUpdate read.
            if (f.mInput_HasRecievedFreshClickThisState
                && (input.buttonWrapper_IsHeld_FishingReel() || input.mFishingTouchControl_Pressed))
            {
                reeling_ProcessThisFrame(f);
            }
            else
            {
                f.mMinigame_IsReeling = false;
            }
        }
    }

    /// <summary>
    /// Called by state_Set on every state change, so each state requires its own fresh reel press.
    /// </summary>
    public static void input_FlagDownReelClicks(cFishingGameData f)
    {
        f.mInput_HasRecievedFreshClickThisState = false;
        if (f.mLinkedPlayerData.mLinkedEntity.mControlledByPlayer != null)
        {
            f.mLinkedPlayerData.mLinkedEntity.mControlledByPlayer.mInputManager_Mem.buttonWrapper_ForceFlagDown_FishingReel();
        }
    }

    public static void reeling_ProcessThisFrame(cFishingGameData f)
    {
        f.mMinigame_IsReeling = true;
        // While waiting for a bite, reeling drags the lure toward the player at 1.25 units per
        // second, scaled by the game timer.
        if (f.mCurrentState == STATE_WAITING_FOR_BITE)
        {
            const float REEL_SPEED_MULT = 1.25f;

            cFishingGameLure l = f.getLureGameObject();

            Vector3 direction = f.mLinkedPlayerData.mLinkedEntity.gameObject.transform.position - l.gameObject.transform.position;
            float magnitude = direction.magnitude;

            // Ends the session once the lure is within the auto-move distance. This check also
            // runs before the division below, so a zero magnitude is never divided by as long as
            // that setting is not negative.
            if (magnitude <= cGameSettings.ENTITY_AUTOMOVE_DISTANCECHECK)
            {
                //We'll assume we shouldn't be here anymore...
                deactivate_Now(f, cLanguage.FISHING_FAILED_LURE_HIT_TERRAIN);
                return;
            }

            Vector3 normalized = direction / magnitude;

            l.GetComponent<Rigidbody2D>().MovePosition(l.gameObject.transform.position + (normalized * Time.deltaTime * cGameTimer.mTimerMult_Generic * REEL_SPEED_MULT));

            if (cUtil.isUniversalTimeActiveThisFrame_100ms())
            {
                sfx_Reeling(0.6f);
            }
        }
        else if (f.mCurrentState == STATE_LURE_BIT)
        {
            // Reeling after a bite starts the catching phase. The reeling flag is cleared because
            // state_Set has just reset the fresh-press flag.
            state_Set(f, STATE_CATCHING);
            f.mMinigame_IsReeling = false;
        }
        else if (f.mCurrentState == STATE_CATCHING)
        {
            // Reeling a resting fish, or any fish at stamina 0.15 or below, starts reeling it in.
            // Reeling a fish that is swimming away snags it into deadlock. In the being-reeled-in
            // state with stamina at 0.15 or below, this re-enters the same state every frame and
            // picks new targets each time.
            if (f.mMinigame_Catching_FishState == FISHSTATE_RESTING || f.mMinigame_Catching_FishStamina <= 0.15f)
            {
                state_SetFishState(f, FISHSTATE_BEING_REELED_IN, true);
            }
            else
            {
                if (f.mMinigame_Catching_FishState == FISHSTATE_SWIMMING_AWAY)
                {
                    state_SetFishState(f, FISHSTATE_DEADLOCK, true);
                }
            }
        }
    }


    /// Request management...

    public static void request_StartCasting(cEntity e)
    {
        // Casting is refused during attacks or leaps and for entities with no controlling player.
        if (e.mAI_IsAttacking || e.mAI_IsLeaping) { return; }
        if (e.mControlledByPlayer == null) { return; }
        fullyInit();

        // Clearing the current interaction before the session starts keeps the interaction manager
        // from acting on the same input.
        e.mPlayerData.mInteractionManager.setCurrentInteraction(null, null, null, false);

        // Fishing data is created lazily once per player data and then reused, reset for each new
        // cast.
        if (e.mPlayerData.mFishingGameData == null)
        {
            e.mPlayerData.mFishingGameData = new cFishingGameData(e.mPlayerData);
        }
        e.mPlayerData.mFishingGameData.resetForNewGame();
        state_Set(e.mPlayerData.mFishingGameData, STATE_CASTING_ABOUTTOCAST);
    }

    public static void request_GiveUpCatchingFish(cPlayer p)
    {
        if (p == null) { return; }
        if (p.mCurrentlyControllingEntity == null || p.mCurrentlyControllingEntity.mPlayerData == null) { return; }
        request_GiveUpCatchingFish(p.mCurrentlyControllingEntity.mPlayerData.mFishingGameData);
    }

    public static void request_GiveUpCatchingFish(cFishingGameData f)
    {
        if (f == null) { return; }
        // Giving up only applies while catching, and only a player-controlled entity is shown the
        // yes/no confirmation.
        if (f.mCurrentState != STATE_CATCHING) { return; }
        if (f.mLinkedPlayerData.mLinkedEntity.mControlledByPlayer != null)
        {
            cWindow_Message.mSpecificClassInstance.reqNew_YES_NO(f.mLinkedPlayerData.mLinkedEntity.mControlledByPlayer,
                "Are you sure you want to give up catching this fish?", 
                cAction.crFishing_GiveUp(null), null , "Give up", null);
        }
    }

    public static void request_GiveUpCatchingFish_Fulfil(cPlayer p)
    {
        if (p == null) { return; }
        if (p.mCurrentlyControllingEntity == null || p.mCurrentlyControllingEntity.mPlayerData == null 
            || p.mCurrentlyControllingEntity.mPlayerData.mFishingGameData == null) { return; }
        
        // Ends the session with the fish-got-away message. No got-away experience is given here,
        // unlike when the line breaks.
        deactivate_Now(p.mCurrentlyControllingEntity.mPlayerData.mFishingGameData, cLanguage.FISHING_FAILED_FISHGOTAWAY);
    }

    public static void requestComplete(cFishingGameData f)
    {
        cFishingGameManager.sfx_FishCaught();

        cFishingGameManager.expGive_FromFishCaught(f);
        // The fish is added before deactivate_Now resets the data, because that reset would clear
        // mMinigame_Catching_FishItemData and the size values used here.
        cItem itemReminance = f.mLinkedPlayerData.mLinkedEntity.mInventory.addItem(f.mMinigame_Catching_FishItemData, 1, false, true);
        cPlayer p = f.mLinkedPlayerData.mLinkedEntity.mControlledByPlayer;

        bool isSmallestFish;
        bool isBiggestFish;

        // The size and size scale are passed on, and the call reports through out parameters
        // whether this catch is the smallest or biggest; the message below uses those flags.
        cGameChanger.fishing_NotifyCaught(p, f.mMinigame_Catching_CurrentFishingArea,
            f.mMinigame_Catching_FishItemData,
            f.mMinigame_Catching_FishSize_FinalSizeInCM,
            f.mMinigame_Catching_FishSizeMult_0To1,
            out isSmallestFish, out isBiggestFish);


        if (p != null)
        {
            // The message entry is built first so the caught item can be attached before it is
            // shown.
            cWindow_Message_Entry entryCaught = cWindow_Message.mSpecificClassInstance.reqNew_OK_NotYet(p,
                cLanguage.FISHING_COMPLETE_TITLE, cLanguage.FISHING_COMPLETE(f.mMinigame_Catching_FishItemData, f.mMinigame_Catching_FishSize_FinalSizeInCM, 
                    isSmallestFish, isBiggestFish),
                null);
            entryCaught.addItem(itemReminance, 1);
            entryCaught.requestShowNow();
        }

        // Deactivation comes last because every step above still reads the session's fish data.
        deactivate_Now(f);
    }

    /// SFX manager...

    public static void sfx_Cast_Aim()
    {
    }

    public static void sfx_Cast_AimingSqueak()
    {
    }

    public static void sfx_Cast()
    {
    }

    public static void sfx_Reeling(float volMult)
    {
    }

    public static void sfx_LureHitWater()
    {
    }

    public static void sfx_LureSunk()
    {
    }

    public static void sfx_StartMinigame()
    {
    }

    public static void sfx_Fish_Swim(float volMult)
    {
    }

    public static void sfx_Fish_Snag()
    {
    }

    public static void sfx_Line_Break()
    {
    }

    public static void sfx_FishExitWater()
    {
    }

    public static void sfx_FishCaught()
    {
    }

    public static void sfx_UnderwaterAmbience()
    {
    }


    /// State updates...

    public static void state_Set(cFishingGameData f, int stateIn)
    {
        // The state is stored before any entry work, so any state_Set or deactivate_Now called
        // from the branches below sees the new value.
        f.mCurrentState = stateIn;
        input_FlagDownReelClicks(f);

        cPlayer p = f.mLinkedPlayerData.mLinkedEntity.mControlledByPlayer;
        cEntity e = f.mLinkedPlayerData.mLinkedEntity;
        cFishingGameLure l = f.getLureGameObject();

        if (f.mCurrentState == STATE_CASTING_ABOUTTOCAST)
        {
            sfx_Cast_Aim();
            // Skill level is mapped to a 0–1 multiplier by dividing by 100 (level 50 gives 0.5);
            // the value is not clamped.
            f.mMinigame_FishingSkill_Mult_0to1 = f.mLinkedPlayerData.mSkill[DBSkillTQ.rCraft_Fishing.mIndexInDatabase].mLevel / 100f;
            // Casting power starts at 0 heading to 1. state_Update bounces it between 0 and 1
            // while aiming, so releasing the button freezes whatever power was reached.
            f.mMinigame_PercChanger_CastingPower.setCurrentAndTarget(0f, 1f);

            l.setActive(true);
            l.transform.position = e.transform.position;
            p.mPlayerWindow.mWindow_Fishing_Casting.setActive(true, true);
            l.syncToCasting_AboutTo(true);
            e.mSpineHelper.play(ENTITY_ANIMATION_ABOUTTOCAST, true, 0, true);
            p.mPlayerWindow.mWindow_Fishing_Casting.sync(true);
            l.mSpineHelper_LureActual.play(LURE_ANIMATION_HIDDEN, true, 0, true, true, true, 1f, false, 1f, false);
        }
        else if (f.mCurrentState == STATE_CASTING_DOINGCAST)
        {
            // Without bait the cast is cancelled. The return is needed because deactivate_Now has
            // already set the state to inactive, and the cast setup below would otherwise run on
            // reset data.
            cItem bait = getBaitItem(f);
            if (bait == null) 
            {
                deactivate_Now(f);
                if (p != null)
                {
                    cWindow_Message.mSpecificClassInstance.reqNew_OK(p, cLanguage.FISHING_FAILED_NO_BAIT, null, cLanguage.FISHING_FAILED_NO_BAIT_TITLE);
                }
                return;
            }
            sfx_Cast();
            l.mPosition_CastingTargetFinal = l.mTransform_LureTarget.position;
            l.transform.rotation = Quaternion.AngleAxis(0, new Vector3(0, 0, 1));

            // Flight time is (power + 0.5) × 0.8: full power gives 1.2 s and zero power 0.4 s. The
            // arc height is min(1, time × 0.7), so 1.2 s gives 0.84.
            f.mMinigame_DoingCast_TimeLeft_OutOf = (f.mMinigame_PercChanger_CastingPower.mCurrent + 0.5f) * 0.8f;
            f.mMinigame_DoingCast_TimeLeft = f.mMinigame_DoingCast_TimeLeft_OutOf;
            l.mMaxHeightMult = Mathf.Min(1f, f.mMinigame_DoingCast_TimeLeft * 0.7f);
            l.syncToCasting_DoingCast(true);
            e.mSpineHelper.play(ENTITY_ANIMATION_CAST_START, false, 0, true);
            e.mSpineHelper.queue(ENTITY_ANIMATION_CAST_REMAINING, true, 0);
            if (p != null)
            {
                p.mPlayerWindow.mWindow_Fishing_Casting.mCanvasGroupFader.setTarget(0f, 0.4f);
            }
            l.mSpineHelper_LureActual.play(LURE_ANIMATION_CASTING, true, 0, true, false, true);
        }
        else if (f.mCurrentState == STATE_WAITING_FOR_BITE)
        {
            cMapPosition pos = new cMapPosition(0f, 0f, 0);
            cMapPosition.convertUnityPositionToMapPosition(l.transform.position, pos);

            f.mMinigame_IsReeling = false;

            // The lure's landing tile must be water; otherwise the session ends with the
            // invalid-terrain message, and no experience or waiting setup happens.
            cTile t = cMapManager.getTileSafe((int)pos.mX, (int)pos.mY);
            if (t == null || t.mTerrainData == null || t.mTerrainData.mBaseType != DBTerrain.BASETYPE_WATER)
            {
                deactivate_Now(f, cLanguage.FISHING_FAILED_INVALID_TERRAIN);
            }
            else
            {
                sfx_LureHitWater();
                expGive(f, EXP_SUCCESSFUL_CAST);

                e.mSpineHelper.play(ENTITY_ANIMATION_IDLE, true, 0, true);
                p.mPlayerWindow.mWindow_Fishing_Casting.setActive(false, true);
                p.mPlayerWindow.mWindow_Fishing_WaitingForBite.setActive(true, true);
                p.mPlayerWindow.mWindow_Fishing_WaitingForBite.sync();
                l.mSpineHelper_LureActual.play(LURE_ANIMATION_WAITING, true, 0, true);
                l.mSpriteRenderer_LureShadow.enabled = false;

                // The bite timer restarts on landing, so no bite can happen for the first 0.7 s.
                f.mMinigame_WaitingForBite_TimeSinceLastReel = 0f;
            }
        }
        else if (f.mCurrentState == STATE_LURE_BIT)
        {
            sfx_LureSunk();
            expGive(f, EXP_BAITTAKEN);
            p.mPlayerWindow.mWindow_Fishing_WaitingForBite.sync();
            l.mSpineHelper_LureActual.play(LURE_ANIMATION_LURE_BIT, true, 0, true);

            cItem bait = getBaitItem(f);
            // The fish is generated at bite time using the casting power frozen when the cast was
            // released.
            fishGeneration_GenerateFishItemDataAndScale(f, bait.mItemData, f.mMinigame_PercChanger_CastingPower.mCurrent);

            // Reaction window is 1 + random(1, 5) × (1 − difficulty); for example difficulty 0.8
            // with a roll of 3 gives 1.6 s before the bite is missed.
            f.mMinigame_LureBit_TimeLeftSinceBit = 1 + (cUtil.randomFloat(1, 5) * (1f - f.mMinigame_Catching_CurrentDifficulty_0To1));
            cCamera.zoom_RequestThrob(0.6f);
            p.mInputManager_Mem.mJoypadWrapper.vibration_Request(0.2f, 0.8f);

            // The bait is used up on the bite itself, whether or not the fish is then caught.
            e.mInventory.removeQuantity(bait, 1, true);
        }
        else if (f.mCurrentState == STATE_CATCHING)
        {
            sfx_StartMinigame();
            expGive(f, EXP_STARTED_CATCHING);
            p.mPlayerWindow.mWindow_Fishing_WaitingForBite.setActive(false, true);
            p.mPlayerWindow.mWindow_Fishing_Catching.setActive(true, true);
            l.mSpineHelper_LureActual.play(LURE_ANIMATION_CATCHING, true, 0, true);
            p.mInputManager_Mem.mJoypadWrapper.vibration_Request(0.2f, 0.8f);

            // The catching phase opens with the fish swimming away at a random 0.6–1 stamina.
            state_SetFishState(f, FISHSTATE_SWIMMING_AWAY, true);
            f.mMinigame_Catching_FishStamina = cUtil.randomFloat(0.6f, 1f);

            // Starting distance is (10 + power × 40) × 0.9–1.1, using EXP_BAITTAKEN's value of 10;
            // power 0.5 gives about 30.
            f.mMinigame_Catching_DistanceFromPlayer = (EXP_BAITTAKEN + (f.mMinigame_PercChanger_CastingPower.mCurrent * 40f)) * cUtil.randomFloat(0.9f, 1.1f);
            // The line starts at full strength each catch and is only reduced in deadlock.
            f.mMinigame_Catching_LineHP = 1f;
            f.mMinigame_Catching_PercChanger_FishVelocityRandom.setCurrentAndTarget(cUtil.randomFloat(0.3f, 1f), cUtil.randomFloat(0.3f, 1f));
            f.mMinigame_Catching_PercChanger_FishHeight_Random.setCurrentAndTarget(cUtil.randomFloat(0.3f, 0.7f), cUtil.randomFloat(0.3f, 0.7f));
            f.mMinigame_Catching_PercChanger_FishRotation_Random.setCurrentAndTarget(cUtil.randomFloat(0f, 1f) - 1f, cUtil.randomFloat(0f, 2f) - 1f);
            f.mMinigame_Catching_PercChanger_FishHorizontal_Random.setCurrentAndTarget(cUtil.randomFloat(0f, 1f), cUtil.randomFloat(0f, 1f));

            p.mPlayerWindow.mWindow_Fishing_Catching.sync(true, true);
        }
    }

    public static void state_Update(cFishingGameData f, float deltaTimeIn)
    {
        cPlayer p = f.mLinkedPlayerData.mLinkedEntity.mControlledByPlayer;
        cEntity e = f.mLinkedPlayerData.mLinkedEntity;
        cFishingGameLure l = f.getLureGameObject();

        if (f.mCurrentState == STATE_CASTING_ABOUTTOCAST)
        {
            // Releasing the combat button is what fires the cast; while it is held, the aim
            // direction follows the combat vector.
            if (p.mInputManager_Mem.mCombatPressed == false)
            {
                state_Set(f, STATE_CASTING_DOINGCAST);
                return;
            }
            else
            {
                f.mCurrentDirection = p.mInputManager_Mem.mCombatVector;
            }

            // When updateLinear returns false the power target is swapped between 0 and 1, so the
            // power sweeps back and forth until release.
            if (f.mMinigame_PercChanger_CastingPower.updateLinear(deltaTimeIn) == false)
            {
                f.mMinigame_PercChanger_CastingPower.setTarget(f.mMinigame_PercChanger_CastingPower.mTarget == 0 ? 1 : 0);
                sfx_Cast_AimingSqueak();
            }

            // The entity faces left when the aim vector points left.
            e.flip_Set(f.mCurrentDirection.x < 0);
            l.syncToCasting_AboutTo(false);
            e.mSpineHelper.play(ENTITY_ANIMATION_ABOUTTOCAST, true, 0, true);
            p.mPlayerWindow.mWindow_Fishing_Casting.sync(true);
        }
        else if (f.mCurrentState == STATE_CASTING_DOINGCAST)
        {
            f.mMinigame_DoingCast_TimeLeft -= deltaTimeIn;
            // Time left is clamped at 0 before the lure is synced, so the lure's final frame is
            // drawn at the end of its flight.
            if (f.mMinigame_DoingCast_TimeLeft <= 0)
            {
                f.mMinigame_DoingCast_TimeLeft = 0;
            }
            l.syncToCasting_DoingCast(false);

            if (f.mMinigame_DoingCast_TimeLeft <= 0)
            {
                state_Set(f, STATE_WAITING_FOR_BITE);
            }
        }
        else if (f.mCurrentState == STATE_WAITING_FOR_BITE)
        {
            // Reeling resets the bite timer, so a bite can only come while the player leaves the
            // line still.
            if (f.mMinigame_IsReeling)
            {
                l.mSpineHelper_LureActual.play(LURE_ANIMATION_WAITING_REEL, true, 0, true);
                e.mSpineHelper.play(ENTITY_ANIMATION_REELING, true, 0, true);
                f.mMinigame_WaitingForBite_TimeSinceLastReel = 0f;
            }
            else
            {
                l.mSpineHelper_LureActual.play(LURE_ANIMATION_WAITING, true, 0, true);
                e.mSpineHelper.play(ENTITY_ANIMATION_IDLE, true, 0, true);

                f.mMinigame_WaitingForBite_TimeSinceLastReel += deltaTimeIn;

                // Bite chance rises with waiting time: after 0.7 s, 10% per 500 ms tick; after 5
                // s, 20% per 500 ms tick; after 10 s, 30% per 250 ms tick.
                if (f.mMinigame_WaitingForBite_TimeSinceLastReel > 10f)
                {
                    if (cUtil.isUniversalTimeActiveThisFrame_250ms() && cUtil.randomChance(0.3f))
                    {
                        state_Set(f, STATE_LURE_BIT);
                    }
                }
                else if (f.mMinigame_WaitingForBite_TimeSinceLastReel > 5f)
                {
                    if (cUtil.isUniversalTimeActiveThisFrame_500ms() && cUtil.randomChance(0.2f))
                    {
                        state_Set(f, STATE_LURE_BIT);
                    }
                }
                else if (f.mMinigame_WaitingForBite_TimeSinceLastReel > 0.7f)
                {
                    if (cUtil.isUniversalTimeActiveThisFrame_500ms() && cUtil.randomChance(0.1f))
                    {
                        state_Set(f, STATE_LURE_BIT);
                    }
                }
            }
        }
        else if (f.mCurrentState == STATE_LURE_BIT)
        {
            f.mMinigame_LureBit_TimeLeftSinceBit -= deltaTimeIn;

            if (cUtil.isUniversalTimeActiveThisFrame_250ms())
            {
                p.mInputManager_Mem.mJoypadWrapper.vibration_Request(0.1f, 0.3f);
            }

            // If the reaction window runs out before the player reels, the bite is missed and the
            // session ends.
            if (f.mMinigame_LureBit_TimeLeftSinceBit <= 0)
            {
                deactivate_Now(f, cLanguage.FISHING_BITE_MISSED);
            }
        }
        else if (f.mCurrentState == STATE_CATCHING)
        {
            state_FishUpdate(f, deltaTimeIn);
            p.mPlayerWindow.mWindow_Fishing_Catching.sync(false, false);
        }
    }

    public static void state_SetFishState(cFishingGameData f, int stateIn, bool setHorizonalRandom = true)
    {
        // Each fish state sets new targets for the motion changers: DirectionScaleX +1 for
        // swimming and resting, -1 for being reeled in. setHorizonalRandom false keeps the current
        // horizontal target, which state_FishUpdate uses when a reel is dropped.
        f.mMinigame_Catching_FishState = stateIn;

        if (f.mMinigame_Catching_FishState == FISHSTATE_SWIMMING_AWAY)
        {
            f.mMinigame_Catching_PercChanger_FishDirectionScaleX.setTarget(1f);
            f.mMinigame_Catching_PercChanger_FishVelocityRandom.setTarget(cUtil.randomFloat(0.3f, 1f));
            f.mMinigame_Catching_PercChanger_FishRotation_Random.setTarget(cUtil.randomFloat(0f, 2f) - 1f);
            if (setHorizonalRandom == true)
            {
                f.mMinigame_Catching_PercChanger_FishHorizontal_Random.setTarget(cUtil.randomFloat(0f, 1f));
            }
        }
        else if (f.mMinigame_Catching_FishState == FISHSTATE_RESTING)
        {
            f.mMinigame_Catching_PercChanger_FishDirectionScaleX.setTarget(1f);
            f.mMinigame_Catching_PercChanger_FishVelocityRandom.setTarget(0f);
            f.mMinigame_Catching_PercChanger_FishRotation_Random.setTarget(cUtil.randomFloat(0f, 1f) - 0.5f);
            if (setHorizonalRandom == true)
            {
                f.mMinigame_Catching_PercChanger_FishHorizontal_Random.setTarget(0f);
            }
        }
        else if (f.mMinigame_Catching_FishState == FISHSTATE_BEING_REELED_IN)
        {
            f.mMinigame_Catching_PercChanger_FishDirectionScaleX.setTarget(-1f);
            f.mMinigame_Catching_PercChanger_FishHeight_Random.setTarget(cUtil.randomFloat(0.8f, 1f));
            f.mMinigame_Catching_PercChanger_FishVelocityRandom.setTarget(cUtil.randomFloat(0.3f, 1f));
            f.mMinigame_Catching_PercChanger_FishRotation_Random.setTarget(cUtil.randomFloat(0f, 1f) - 0.5f);
            if (setHorizonalRandom == true)
            {
                f.mMinigame_Catching_PercChanger_FishHorizontal_Random.setTarget(cUtil.randomFloat(0.8f, 1f));
            }

            sfx_Reeling(1);
        }
        else if (f.mMinigame_Catching_FishState == FISHSTATE_DEADLOCK)
        {
            // The snag rotation target has a random magnitude of 0.7–1 and a random sign;
            // fishState_UpdatePercChangers later flips that sign each time the target is reached.
            f.mMinigame_Catching_PercChanger_FishRotation_Random.setTarget(cUtil.randomFloat(0.7f, 1f) * cUtil.randomFloat1orMinus1());
            sfx_Fish_Snag();
        }
        else if (f.mMinigame_Catching_FishState == FISHSTATE_COMPLETE)
        {
            // COMPLETE starts a 1.2 s finish timer and a rotation target of -2. state_FishUpdate
            // bounces the rotation and plays the exit sound once.
            f.mCompleted_TimeLeftTillEnd_DoneSFX = false;

            f.mMinigame_Catching_PercChanger_FishRotation_Random.setTarget(-2f);
            f.mCompleted_TimeLeftTillEnd = 1.2f;
        }
    }

    public static void state_FishUpdate(cFishingGameData f, float deltaTimeIn)
    {
        cPlayer p = f.mLinkedPlayerData.mLinkedEntity.mControlledByPlayer;
        cEntity e = f.mLinkedPlayerData.mLinkedEntity;
        cFishingGameLure l = f.getLureGameObject();

        if (cUtil.isUniversalTimeActiveThisFrame_750ms() && cUtil.checkChance(0.2f))
        {
            sfx_UnderwaterAmbience();
        }

        if (f.mMinigame_Catching_FishState == FISHSTATE_SWIMMING_AWAY)
        {
            // Swim speed is 3 × fish speed × random velocity × stamina, so a tiring fish slows
            // down. For example 1.25 × 0.5 × 0.8 × 3 = 1.5 units per second away from the player.
            float speed = FISH_SPEED_MULT * f.mMinigame_Catching_FishSpeed * f.mMinigame_Catching_PercChanger_FishVelocityRandom.mCurrent * f.mMinigame_Catching_FishStamina;

            fishState_UpdatePercChangers(f, deltaTimeIn, speed, true, true, true, true);
            modDistance(f, deltaTimeIn * speed);

            modStamina(f, deltaTimeIn * FISHSTAMINA_AMOUNTTOGIVE_SWIMMINGAWAY);

            if (cUtil.isUniversalTimeActiveThisFrame_100ms() && cUtil.randomChance(0.7f))
            {
                sfx_Fish_Swim(speed * 0.5f);
            }

            // Both checks below can fire in the same frame; the resting check runs last, so a fish
            // that is both exhausted and at maximum distance ends up resting.
            if (f.mMinigame_Catching_DistanceFromPlayer >= f.mMinigame_Catching_MaxDistanceFromPlayer)
            {
                state_SetFishState(f, FISHSTATE_DEADLOCK, true);
            }

            // An exhausted fish always rests. Below 0.3 stamina it rests with 13% chance per 100
            // ms tick, and below 0.6 with 2%.
            if (f.mMinigame_Catching_FishStamina <= 0)
            {
                state_SetFishState(f, FISHSTATE_RESTING, true);
            }
            else if (f.mMinigame_Catching_FishStamina <= 0.3f)
            {
                if (cUtil.isUniversalTimeActiveThisFrame_100ms()
                   && cUtil.randomChance(0.13f))
                {
                    state_SetFishState(f, FISHSTATE_RESTING, true);
                }
            }
            else if (f.mMinigame_Catching_FishStamina <= 0.6f)
            {
                if (cUtil.isUniversalTimeActiveThisFrame_100ms()
                   && cUtil.randomChance(0.02f))
                {
                    state_SetFishState(f, FISHSTATE_RESTING, true);
                }
            }
        }
        else if (f.mMinigame_Catching_FishState == FISHSTATE_RESTING)
        {
            // The velocity target is 0 while resting but the changer eases there, so the fish
            // keeps drifting away for a short time after it stops.
            float speed = FISH_SPEED_MULT * f.mMinigame_Catching_FishSpeed * f.mMinigame_Catching_PercChanger_FishVelocityRandom.mCurrent * f.mMinigame_Catching_FishStamina;

            fishState_UpdatePercChangers(f, deltaTimeIn, speed, false, true, true, false);

            modDistance(f, deltaTimeIn * speed);
            modStamina(f, deltaTimeIn * FISHSTAMINA_AMOUNTTOGIVE_RESTING);
            // A fully rested fish always swims off. Above 0.6 stamina it leaves with 5% chance per
            // 100 ms tick, and above 0.3 with 1.2%.
            if (f.mMinigame_Catching_FishStamina >= 1f)
            {
                state_SetFishState(f, FISHSTATE_SWIMMING_AWAY, true);
            }
            else if (f.mMinigame_Catching_FishStamina > 0.6f
                && cUtil.isUniversalTimeActiveThisFrame_100ms()
                && cUtil.randomChance(0.05f))
            {
                state_SetFishState(f, FISHSTATE_SWIMMING_AWAY, true);
            }
            else if (f.mMinigame_Catching_FishStamina > 0.3f
                && cUtil.isUniversalTimeActiveThisFrame_100ms()
                && cUtil.randomChance(0.012f))
            {
                state_SetFishState(f, FISHSTATE_SWIMMING_AWAY, true);
            }
        }
        else if (f.mMinigame_Catching_FishState == FISHSTATE_BEING_REELED_IN)
        {
            // Dropping the reel lets the fish go: 30% swim away, 70% rest, keeping the current
            // horizontal target.
            if (f.mMinigame_IsReeling == false)
            {
                state_SetFishState(f, cUtil.checkChance(0.3f) ? FISHSTATE_SWIMMING_AWAY : FISHSTATE_RESTING, false);
            }
            else
            {
                if (cUtil.isUniversalTimeActiveThisFrame_100ms()
                    && cUtil.randomChance(0.7f))
                {
                    sfx_Reeling(0.6f);
                }

                // Reel speed is 6.8 × mMinigame_Catching_ReelSpeed × random velocity × (1 −
                // stamina), so tired fish come in faster. For example 6.8 × 1 × 0.5 × 0.8 = 2.72
                // units per second.
                float speed = FISH_REELING_SPEED_MULT * f.mMinigame_Catching_ReelSpeed * f.mMinigame_Catching_PercChanger_FishVelocityRandom.mCurrent
                  * (1 - f.mMinigame_Catching_FishStamina);

                fishState_UpdatePercChangers(f, deltaTimeIn, speed, true, true, true, true);
                modDistance(f, deltaTimeIn * -speed);
                modStamina(f, deltaTimeIn * FISHSTAMINA_AMOUNTTOGIVE_REELINGIN);

                // Stamina rises while reeling. At 1 the fish always snags; at 0.8 or more it snags
                // with 8% chance per 100 ms tick, and at 0.6 or more with 1%. Each snag returns at
                // once so the landing check is skipped.
                if (f.mMinigame_Catching_FishStamina >= 1f)
                {
                    state_SetFishState(f, FISHSTATE_DEADLOCK, true);
                    return;
                }
                else if (f.mMinigame_Catching_FishStamina >= 0.8f)
                {
                    if (cUtil.isUniversalTimeActiveThisFrame_100ms()
                       && cUtil.randomChance(0.08f))
                    {
                        state_SetFishState(f, FISHSTATE_DEADLOCK, true);
                        return;
                    }
                }
                else if (f.mMinigame_Catching_FishStamina >= 0.6f)
                {
                    if (cUtil.isUniversalTimeActiveThisFrame_100ms()
                       && cUtil.randomChance(0.01f))
                    {
                        state_SetFishState(f, FISHSTATE_DEADLOCK, true);
                        return;
                    }
                }

                // The fish is landed when distance reaches exactly 0, which the clamp in
                // modDistance allows.
                if (f.mMinigame_Catching_DistanceFromPlayer <= 0)
                {
                    state_SetFishState(f, FISHSTATE_COMPLETE, true);
                }
            }
        }
        else if (f.mMinigame_Catching_FishState == FISHSTATE_DEADLOCK)
        {
            // At maximum distance the deadlock holds even without reeling and breaks into rest
            // only with 10% chance per 500 ms tick, using the 0.1 value of
            // FISHSTAMINA_AMOUNTTOGIVE_REELINGIN. Nearer than that, releasing the reel ends the
            // deadlock.
            if (f.mMinigame_Catching_DistanceFromPlayer >= f.mMinigame_Catching_MaxDistanceFromPlayer)
            {
                if (cUtil.isUniversalTimeActiveThisFrame_500ms() 
                    && cUtil.checkChance(FISHSTAMINA_AMOUNTTOGIVE_REELINGIN))
                {
                    state_SetFishState(f, FISHSTATE_RESTING, true);
                    return;
                }
            }
            else if (f.mMinigame_IsReeling == false)
            {
                state_SetFishState(f, cUtil.checkChance(0.3f) ? FISHSTATE_SWIMMING_AWAY : FISHSTATE_RESTING, false);
                return;
            }

            if (cUtil.isUniversalTimeActiveThisFrame_100ms()
               && cUtil.randomChance(0.7f))
            {
                sfx_Fish_Snag();
            }

            // With speed 0, the height and horizontal changers get a zero step and stay put.
            // Rotation uses the fixed override of 19 and, like velocity, is sped up by 1.97.
            float speed = 0;

            fishState_UpdatePercChangers(f, deltaTimeIn, speed, false,
                false,//Don't give longevity to forces like it's swimming off, otherwise it'll just disappear off-map before you know it.
                true, false, 1.97f, 19f);

            modStamina(f, deltaTimeIn * FISHSTAMINA_AMOUNTTOGIVE_DEADLOCK);
            modLineStrength(f, deltaTimeIn * LINESTRENGTH_AMOUNTTOGIVE_DEADLOCK);

            // A broken line gives the got-away experience before deactivate_Now resets the fish
            // data that calculation reads.
            if (f.mMinigame_Catching_LineHP <= 0)
            {
                sfx_Line_Break();
                expGive_FromFishGotAway(f);
                deactivate_Now(f, cLanguage.FISHING_FAILED_LINEBROKE);
                if (p != null)
                {
                    cWindow_Message.mSpecificClassInstance.reqNew_OK(p, cLanguage.FISHING_FAILED_LINEBROKE, null, cLanguage.FISHING_FAILED_LINEBROKE_TITLE);
                }
                return;
            }
        }
        else if (f.mMinigame_Catching_FishState == FISHSTATE_COMPLETE)
        {
            // The rotation bounces between -2 and -1.2 at ten times the normal rate for the
            // finishing animation.
            if (f.mMinigame_Catching_PercChanger_FishRotation_Random.updateLinear(deltaTimeIn * 10) == false)
            {
                if (f.mMinigame_Catching_PercChanger_FishRotation_Random.mTarget == -2f)
                {
                    f.mMinigame_Catching_PercChanger_FishRotation_Random.setTarget(-1.2f);
                }
                else
                {
                    f.mMinigame_Catching_PercChanger_FishRotation_Random.setTarget(-2f);
                }
            }
            
            f.mCompleted_TimeLeftTillEnd -= deltaTimeIn;

            // The exit sound is played once, when the 1.2 s timer drops below 0.9 s; the flag
            // stops it repeating.
            if (f.mCompleted_TimeLeftTillEnd < 0.9f && f.mCompleted_TimeLeftTillEnd_DoneSFX == false) //Tad extra than the animation as it gives a dramatic conclusion
            {
                f.mCompleted_TimeLeftTillEnd_DoneSFX = true;
                sfx_FishExitWater();
            }

            if (f.mCompleted_TimeLeftTillEnd <= 0)
            {
                requestComplete(f);
            }
        }
    }
    
    static void fishState_UpdatePercChangers(cFishingGameData f, float deltaTimeIn, float fishMovementSpeedIn,
        bool newTargetOnDone_FishVelocity,
        bool newTargetOnDone_FishHeight, bool newTargetOnDone_FishRotation, bool newTargetOnDone_FishHorizontal,
        float overallSpeedMultIn = 1f,
        float rotationSpeedOverrideIn = -22f
        )
    {
        // Each changer is advanced, and a false return from updateLinear is treated as reaching
        // its target. A new random target is picked then, but only when the matching flag is true;
        // otherwise the changer stays at its target.
        if (f.mMinigame_Catching_PercChanger_FishVelocityRandom.updateLinear(deltaTimeIn * overallSpeedMultIn) == false)
        {
            if (newTargetOnDone_FishVelocity)
            {
                f.mMinigame_Catching_PercChanger_FishVelocityRandom.setTarget(cUtil.randomFloat(0.3f, 1f));
            }
        }
        // Height moves at movement speed × 0.25. Reeled-in fish aim high (0.8–1), and other fish
        // anywhere in 0–1.
        if (f.mMinigame_Catching_PercChanger_FishHeight_Random.updateLinear(deltaTimeIn * fishMovementSpeedIn * FISH_HEIGHT_CHANGE_MULT * overallSpeedMultIn) == false)
        {
            if (newTargetOnDone_FishHeight)
            {
                if (f.mMinigame_Catching_FishState == FISHSTATE_BEING_REELED_IN)
                {
                    f.mMinigame_Catching_PercChanger_FishHeight_Random.setTarget(cUtil.randomFloat(0.8f, 1f));
                }
                else
                {
                    f.mMinigame_Catching_PercChanger_FishHeight_Random.setTarget(cUtil.randomFloat(0f, 1f));
                }
            }
        }
        // -22 acts as a sentinel meaning no override: the rotation rate is then (movement speed +
        // 0.4) × 2.8, so even a still fish turns at 1.12 per second.
        if (f.mMinigame_Catching_PercChanger_FishRotation_Random.updateLinear(deltaTimeIn * (rotationSpeedOverrideIn == -22f ? (fishMovementSpeedIn + 0.4f) * FISH_ROTATION_SPEED_MULT : rotationSpeedOverrideIn) * overallSpeedMultIn) == false)
        {
            if (newTargetOnDone_FishRotation)
            {
                if (f.mMinigame_Catching_FishState == FISHSTATE_SWIMMING_AWAY)
                {
                    f.mMinigame_Catching_PercChanger_FishRotation_Random.setTarget(cUtil.randomFloat(0f, 2f) - 1f);
                }
                else if(f.mMinigame_Catching_FishState == FISHSTATE_DEADLOCK)
                {
                    // In deadlock each new rotation target takes the opposite sign of the previous
                    // one, which makes the snagged fish thrash from side to side.
                    f.mMinigame_Catching_PercChanger_FishRotation_Random.setTarget(cUtil.randomFloat(0.7f, 1f) *
                        (f.mMinigame_Catching_PercChanger_FishRotation_Random.mTarget < 0 ? 1 : -1));
                
                }
                else
                {
                    f.mMinigame_Catching_PercChanger_FishRotation_Random.setTarget(cUtil.randomFloat(0f, 1f) - 0.5f);
                }
            }
        }
        if (f.mMinigame_Catching_PercChanger_FishHorizontal_Random.updateLinear(deltaTimeIn * fishMovementSpeedIn * FISH_HORIZONTAL_SPEED_MULT * overallSpeedMultIn) == false)
        {
            if (newTargetOnDone_FishHorizontal)
            {
                if (f.mMinigame_Catching_FishState == FISHSTATE_SWIMMING_AWAY)
                {
                    f.mMinigame_Catching_PercChanger_FishHorizontal_Random.setTarget(cUtil.randomFloat(0f, 1f));
                }
                else
                {
                    f.mMinigame_Catching_PercChanger_FishHorizontal_Random.setTarget(cUtil.randomFloat(0.8f, 1f));
                }
            }
        }
        // DirectionScaleX is advanced without a target check, so it simply eases toward the ±1 set
        // by state_SetFishState.
        f.mMinigame_Catching_PercChanger_FishDirectionScaleX.updateLinear(deltaTimeIn * FISH_DIRECTIONSCALE_PERCCHANGER_SPEED_MULT * overallSpeedMultIn);
    }


    /// Update manager...

    public static void updateManual()
    {
        cEntity e = null;
        for (int i = 0; i < cGameSaveManager.mPlayerEntitiesInGameSave.Length; i++)
        {
            e = cGameSaveManager.mPlayerEntitiesInGameSave[i];
            // Only active, player-controlled entities that have fishing data are updated.
            if (e != null && e.mPlayerData != null && e.mIsActive && e.mControlledByPlayer != null
                && e.mPlayerData.mFishingGameData != null)
            {
                updateManual_Sub(e.mPlayerData.mFishingGameData);
            }
        }
    }

    static void updateManual_Sub(cFishingGameData f)
    {
        if (f.isActive() == false)
        {
            return;
        }
        // A session whose entity is gone or no longer player-controlled is ended, because
        // state_Update dereferences the controlling player.
        if (f.mLinkedPlayerData.mLinkedEntity == null || f.mLinkedPlayerData.mLinkedEntity.mControlledByPlayer == null)
        {
            deactivate_Now(f);
            return;
        }

        // The frame time is scaled by the game timer multiplier, the same scale used when reeling
        // the lure in.
        float deltaTime = Time.deltaTime * cGameTimer.mTimerMult_Generic;

        state_Update(f, deltaTime);
    }
}
