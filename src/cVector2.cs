/*
 * Wraps a Unity Vector2 as a reference object and converts between it and an angle in radians or
 * degrees; 57.29578 is degrees per radian.
 */
using UnityEngine;

public class cVector2
{
    public Vector2 mVector2 = Vector2.zero;

    public cVector2()
    {
        
    }

    public cVector2(Vector2 vIn)
    {
        mVector2 = vIn;
    }

    public void set(cVector2 vIn)
    {
        if (vIn == null) mVector2 = Vector2.zero;
        else mVector2 = vIn.mVector2;
    }

    public float setFromAngle_Radians(float angleIn)
    {
        // Rotates the unit x axis by the angle, so the vector is always unit length; the returned
        // atan2 folds the input into the range minus pi to pi, so 3π/2 comes back as -π/2.
        mVector2 = Quaternion.Euler(0f, 0f, angleIn * 57.29578f) * Vector2.right;    //angle to degress 		                            
        return Mathf.Atan2(mVector2.y, mVector2.x);
    }

    public float getCombatAngle_Radians()
    {        
        return Mathf.Atan2(mVector2.y, mVector2.x);
    }

    public float getCombatAngle_Degrees()
    {
        return Mathf.Atan2(mVector2.y, mVector2.x) * 57.29578f;
    }
}
