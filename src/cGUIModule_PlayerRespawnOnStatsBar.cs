/*
 * Shows a respawn countdown on a player's stats bar in two-player mode. When one player dies while
 * the other player's entity is still OK, it counts down TIMEOUT_SECONDS of scaled game time and
 * then waits with a "Respawn!" prompt and the interact key sprite, and only in that state does
 * CanRespawn return true. Update advances the countdown only while the panel is active, and sync
 * redraws the text and sprite for the current state.
 */
using System;
using Spine.Unity;
using Spine;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class cGUIModule_PlayerRespawnOnStatsBar : MonoBehaviour
{
    //
    // Public
    //

    public TextMeshProUGUI m_Text;
    /// <summary>
    /// Hidden during the countdown and shown with the interact key once respawn is possible.
    /// </summary>
    public Image m_KeySprite = null;
    public cGUIModule_CanvasGroupFader m_CanvasFader = null;

    // Private: Booleans.
    [NonSerialized] public bool m_IsActive = false;

    /// <summary>
    /// Seconds left, measured in game time scaled by cGameTimer.mTimerMult_Generic.
    /// </summary>
    [NonSerialized] private float m_Countdown_Timeleft = 0.0f;
    private const float TIMEOUT_SECONDS = 10.0f;
    [NonSerialized] private enumState m_State = enumState.inactive;

    [NonSerialized] private cWindow m_ParentWindow = null;

    private const string TEXT_COUNTDOWN = "Defeated!\nRespawn in ";
    private const string TEXT_TORESPAWN = "Respawn!";

    //
    // Internal
    //

    public void fullyInit(cWindow parentWindowIn)
    {
        this.m_ParentWindow = parentWindowIn;
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Keeps the flag and the GameObject in step; Update does nothing while the flag is false.
    /// </summary>
    public void SetActive(bool valIn)
    {
        this.m_IsActive = valIn;
        this.gameObject.SetActive(valIn);
    }
    public bool CanRespawn()
    {
        return m_IsActive && (this.m_State == enumState.waitingForInput);
    }
    public void sync()
    {
        if (m_State == enumState.countingDown)
        {
            if (this.m_Text)
            {
                // Adds 1 so the display rounds up: 3.4 seconds left shows "4..." and 0.2 shows
                // "1...".
                int seconds_Display = (int)this.m_Countdown_Timeleft + 1;
                this.m_Text.text = TEXT_COUNTDOWN + (seconds_Display.ToString()) + ("...");
            }
            if (this.m_KeySprite)
            {
                if (this.m_KeySprite.enabled)
                {
                    this.m_KeySprite.enabled = false;
                }
            }
        }
        else if (m_State == enumState.waitingForInput)
        {
            if (this.m_Text)
            {
                this.m_Text.text = TEXT_TORESPAWN;
            }
            if (this.m_KeySprite)
            {
                this.m_KeySprite.enabled = true;

                // m_ParentWindow must be set by fullyInit before this runs; the sprite is updated
                // only when the window has a linked player.
                if (this.m_ParentWindow.mLinkedPlayer != null)
                {
                    this.m_KeySprite.sprite = this.m_ParentWindow.mLinkedPlayer.mInputManager_Mem.buttonWrapper_GetSprite_Interact();
                }
            }
        }
    }

    // Static: Notify.
    public void Notify_SyncFromAPlayerHasDied(cPlayer player)
    {
        // Respawn needs a living partner. Without two-player mode, without a controlled entity, or
        // when that entity fails isOK, the panel is simply hidden.
        cPlayer playerOther = (cPlayer.m2PlayerModeActive ? (cPlayer.getOtherPlayer(player)) : (null));
        if (!((playerOther != null && playerOther.mCurrentlyControllingEntity != null) ? playerOther.mCurrentlyControllingEntity.isOK(true): false))
        {
            this.SetActive(false);
            return;
        }
        
        this.m_State = enumState.countingDown;
        // Every death restarts the full countdown.
        this.m_Countdown_Timeleft = TIMEOUT_SECONDS;

        this.SetActive(true);
        this.sync();

        if (m_CanvasFader)
        {
            // The fader is optional and is only asked to fade when bound.
            m_CanvasFader.requestFade();
        }
    }
    public void Notify_PlayerJustRevived(cPlayer player)
    {
        this.SetActive(false);
    }
    public static void Notify_AllPlayersDead()
    {
        // Hides the panel for player slots 0 and 1; missing players or windows are skipped.
        Notify_AllPlayersDead_Sub(cPlayer.getPlayer(0));
        Notify_AllPlayersDead_Sub(cPlayer.getPlayer(1));
    }
    private static void Notify_AllPlayersDead_Sub(cPlayer p)
    {
        if (p != null)
        {
            if (p.mPlayerWindow != null)
            {
                if (p.mPlayerWindow.mWindow_PlayerStats != null)
                {
                    if (p.mPlayerWindow.mWindow_PlayerStats.m_Respawn != null)
                    {
                        p.mPlayerWindow.mWindow_PlayerStats.m_Respawn.SetActive(false);
                    }
                }
            }
        }
    }

    public void Update()
    {
        if (!this.m_IsActive)
        {
            return;
        }

        if (this.m_State == enumState.countingDown)
        {           
            // When the time reaches 0 it is clamped, and the state changes once to
            // waitingForInput, after which this branch stops running.
            if (this.m_Countdown_Timeleft >= 0)
            {
                this.m_Countdown_Timeleft -= Time.deltaTime * cGameTimer.mTimerMult_Generic;
                if (this.m_Countdown_Timeleft <= 0)
                {
                    this.m_Countdown_Timeleft = 0;
                    this.m_State = enumState.waitingForInput;
                    this.sync();
                }
                else
                {
                    this.sync();
                }
            }
        }
    }

    //
    // Internal
    //

    private enum enumState
    {
        /// <summary>
        /// The starting state; sync draws nothing while the panel is in it.
        /// </summary>
        inactive,
        countingDown,
        waitingForInput,
    }
}
