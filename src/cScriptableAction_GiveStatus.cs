/*
 * Holds a status choice with duration and strength multipliers and describes them. process is
 * inherited, so it reports success without applying anything.
 */
using UnityEngine;

public class cScriptableAction_GiveStatus : cScriptableAction
{

    public DBStatusTQ.StatusEnum mStatusToGive;

    public float mDurationMult = 1f;
    public float mStrengthMult = 1f;

    public override string getDescription()
    {
        return "Give status = " + mStatusToGive.ToString()
          + ", durationMult = " + mDurationMult.ToString()
          + ", mStrengthMult =" + mStrengthMult.ToString();
    }



}
