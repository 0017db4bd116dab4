/*
 * Hides its GameObject on Start when its locks report locked for the entity the main player
 * currently controls. The shared static check works in one of two modes. In AND mode any locked
 * lock counts; in OR mode every lock must be locked. In both modes it then calls isLocked again
 * with true. The check reports unlocked when the lock array is null, when there is no main player,
 * or when the immortal cheat setting is on.
 */
using UnityEngine;
using TMPro;

public class cObjectSetInactiveIfLocked : MonoBehaviour
{

 public cLockType[] m_Lock_SetInactiveIfLocked;
 public bool m_TreatLocksAs_OR;

    public void Start()
    {
        // The check runs only once, at Start; later lock changes neither hide nor re-show the
        // object.
        if (DoLockCheck_ReturnIsLocked(m_Lock_SetInactiveIfLocked, m_TreatLocksAs_OR) == true)
        {
            this.gameObject.SetActive(false);
            return;
        }
    }

    public static bool DoLockCheck_ReturnIsLocked(cLockType[] locks, bool treatLocksAs_OR)
    {
        // The first non-null lock reporting locked returns true at once. Otherwise a second pass
        // calls isLocked with true on every non-null lock, and the result is false.
        if (treatLocksAs_OR == false)
        {
            if (locks != null)
            {
                if (cPlayer.getMainPlayer() != null)
                {
                    if (cGameSettings.CHEAT_IMMORTAL == false)
                    {
                        {
                            int i = 0;
                            for (; i < locks.Length; i++)
                            {
                                if (locks[i] != null)
                                {
                                    if (locks[i].isLocked(cPlayer.getMainPlayer().mCurrentlyControllingEntity, false) == true)
                                    {
                                        {
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                        {
                            int i = 0;
                            for (; i < locks.Length; i++)
                            {
                                if (locks[i] != null)
                                {
                                    locks[i].isLocked(cPlayer.getMainPlayer().mCurrentlyControllingEntity, true);
                                }
                            }
                        }
                    }
                }
            }
        }
        else
        {
            if (locks != null)
            {
                if (cPlayer.getMainPlayer() != null)
                {
                    if (cGameSettings.CHEAT_IMMORTAL == false)
                    {
                        // Set when any non-null lock reports unlocked. If none does, the object
                        // counts as locked, including when the array is empty or holds only nulls.
                        bool hasAllLocks = false;
                        {
                            int i = 0;
                            for (; i < locks.Length; i++)
                            {
                                if (locks[i] != null)
                                {
                                    if (locks[i].isLocked(cPlayer.getMainPlayer().mCurrentlyControllingEntity, false) == false)
                                    {
                                        hasAllLocks = true;
                                        break;
                                    }
                                }
                            }
                        }
                        if (hasAllLocks == false)
                        {
                            return true;
                        }
                        {
                            // Runs only when some lock was unlocked, calling isLocked with true on
                            // each lock in order until one returns false.
                            int i = 0;
                            for (; i < locks.Length; i++)
                            {
                                if (locks[i] != null)
                                {
                                    if (locks[i].isLocked(cPlayer.getMainPlayer().mCurrentlyControllingEntity, true) == false)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        return false;
    }
}
