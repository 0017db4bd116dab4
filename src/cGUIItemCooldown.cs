/*
 * A bar that shrinks as a cooldown runs out. set() stores the remaining time and the full
 * duration, shows the object and scales one axis by their ratio. Update() then counts the
 * remaining time down each frame, rescales the bar and hides the object once the time reaches zero
 * or below.
 */
using UnityEngine;
public class cGUIItemCooldown : MonoBehaviour
{
    public bool mIsHorizontal;

    private float mCurrentCooldown = 0;
    private float mCurrentCooldownDelay = 0;

    private Vector2 mOriginalScale;

    public bool mIgnoreUpdate;
    // Use this for initialization
    public void Awake ()
    {
        // Captured once, so every rescale is relative to the authored scale and not to an already
        // shrunk one.
        this.mOriginalScale = this.transform.localScale;
    }

    public void set(float val, float max = 1)
    {
        this.mIgnoreUpdate = false;
        // Zero or negative hides the bar at once and leaves the stored timers untouched.
        if (val <= 0)
        {
            this.gameObject.SetActive(false);
        }
        else
        {
            this.gameObject.SetActive(true);
            this.enabled = true;
            this.mCurrentCooldown = val;
            this.mCurrentCooldownDelay = max;
            if (this.mIsHorizontal)
            {
                // For example, val 3 with max 6 halves the width, so an authored scale of (2,1)
                // becomes (1,1).
                this.transform.localScale = this.mOriginalScale * new Vector2(this.mCurrentCooldown / this.mCurrentCooldownDelay, 1);
            }
            else
            {
                this.transform.localScale = this.mOriginalScale * new Vector2(1, this.mCurrentCooldown / this.mCurrentCooldownDelay);
            }
        }
    }

    void Update()
    {
        // set() clears this flag, so a frozen bar resumes counting on its next set() call.
        if (this.mIgnoreUpdate)
        {
            return;
        }
        // Counts down using player-scaled frame time, so the bar follows
        // cGameTimer.mTimerMult_Player.
        this.mCurrentCooldown -= Time.deltaTime * cGameTimer.mTimerMult_Player;
        if (this.mCurrentCooldown <= 0)
        {
            this.gameObject.SetActive(false);
        }
        else
        {
            if (!this.gameObject.activeSelf)
            {
                this.gameObject.SetActive(true);
            }
            if (this.mIsHorizontal)
            {
                this.transform.localScale = this.mOriginalScale * new Vector2(this.mCurrentCooldown / this.mCurrentCooldownDelay, 1);
            }
            else
            {
                this.transform.localScale = this.mOriginalScale * new Vector2(1, this.mCurrentCooldown / this.mCurrentCooldownDelay);
            }
        }
    }
}
