/*
 * Base behaviour for locks. isLocked asks the overridable isLocked_Actual and flips the answer
 * when m_InvertLockResult is set. Subclasses supply the real test and may override the description
 * texts and what happens when requirements are consumed.
 */
using UnityEngine;

public class cLockType : MonoBehaviour
{

    //
    public string mDescription;
    public string mUnlockedString;

    //
    public bool m_InvertLockResult = false;

    //
	public bool isLocked(cEntity e, bool processNowIfLocked)
    {
        // The inversion applies to every subclass. Any consumption that isLocked_Actual performs
        // still happens, even when the reported result is flipped.
        if(m_InvertLockResult)
            return ! isLocked_Actual(e, processNowIfLocked);
        else
            return isLocked_Actual(e, processNowIfLocked);
    }

    //
    protected virtual bool isLocked_Actual(cEntity e, bool processNowIfLocked)
    {
        // A plain cLockType with no override always reports locked, before any inversion.
        return true;
    }


    //
    public virtual string getDescription()
    {
        return mDescription;
    }

    //
    public virtual string getLockUnlockedString()
    {
        return mUnlockedString;
    }

    //
    public virtual void processRequirementsNow_AlreadyChecked(cEntity e)
    {
        //
    }

}
