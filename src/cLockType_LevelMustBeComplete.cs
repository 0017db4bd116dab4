/*
 * A lock that opens once a chosen level is complete, or fully complete when m_MustBe100Percent is
 * set. The default description names that stage and the action verb.
 */
using UnityEngine;

public class cLockType_LevelMustBeComplete : cLockType
{

    //
    public DBLevelTQ.levelSceneEnum mLevel;
    public bool m_MustBe100Percent = false;
    /// <summary>
    /// Inserted into the default description, as in "Before you can enter!".
    /// </summary>
    public string m_DescriptionVerb = "enter";


    //
	protected override bool isLocked_Actual(cEntity e, bool processNowIfLocked)
    {
        //
        if(cGameSettings.CHEAT_IMMORTAL)
        {
            // The immortal cheat setting opens this lock without checking completion.
            return false;
        }


        //
        if(! this.m_MustBe100Percent)
            return ! DBLevel.get(mLevel).completion_IsComplete();
        else
            return ! DBLevel.get(mLevel).completion_IsComplete100Percent();
    }

    //
    public override string getDescription()
    {
        //
        if(string.IsNullOrEmpty(this.mDescription) == false)
            return this.mDescription;

        //
        cLevelData dLevel = DBLevel.get(mLevel);
        // The description uses the stage name from the level table. The 100% variant adds a gold
        // "100%" marker.
        if(this.m_MustBe100Percent)
            return "You must " + cTextCol.gold("100%")+ " complete stage\n\"" + dLevel.mName + "\"\nBefore you can " + m_DescriptionVerb + "!";
        else
            return "You must complete stage\n\"" + dLevel.mName + "\"\nBefore you can " + m_DescriptionVerb + "!";
    }

}
