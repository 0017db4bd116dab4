/*
 * Stores a level's rectangle as a top-left and a bottom-right point, with y growing upward since
 * the top has the larger y, and clamps or tests boxes against it. Both checks do nothing until a
 * corner has been set.
 */
using UnityEngine;

public class cLevelBoundManager
{
    /// <summary>
    /// Either setter turns this on, so setting only one corner enables the checks while the other
    /// keeps its earlier value.
    /// </summary>
    public static bool mHasBeenSet = false;
    public static Vector3 mLevelBoundary_TOPLEFT = new Vector3(0.0f, 0.0f, 0.0f); //where we have black bars..
    public static Vector3 mLevelBoundary_BOTTOMRIGHT = new Vector3(0.0f, 0.0f, 0.0f);

    public static void resetAllFromLevelChange()
    {
        mHasBeenSet = false;
    }

    public static void set_TopLet(Vector3 vIn)
    {
        mLevelBoundary_TOPLEFT = vIn;
        mHasBeenSet = true;
    }

    public static void set_BottomRight(Vector3 vIn)
    {
        mLevelBoundary_BOTTOMRIGHT = vIn;
        mHasBeenSet = true;
    }

    //expects the same co-ordinates as mLevelBoundary..
    public static void levelBounds_EnsureWithin(ref Vector3 vIn, float wHalfIn, float hHalfIn)
    {
        if (!mHasBeenSet) return;

        // The box is clamped by its half-size; the left edge is tested first, so a box wider than
        // the bounds ends up aligned to the left. Example: left 0, half-width 2 and x 1 become x
        // 2.
        if (vIn.x - wHalfIn < mLevelBoundary_TOPLEFT.x)
        {
            vIn.x = mLevelBoundary_TOPLEFT.x + wHalfIn;
        }
        else if (vIn.x + wHalfIn > mLevelBoundary_BOTTOMRIGHT.x)
        {
            vIn.x = mLevelBoundary_BOTTOMRIGHT.x - wHalfIn;
        }

        if (vIn.y + hHalfIn > mLevelBoundary_TOPLEFT.y)
        {
            vIn.y = mLevelBoundary_TOPLEFT.y - hHalfIn;
        }
        else if (vIn.y - hHalfIn < mLevelBoundary_BOTTOMRIGHT.y)
        {
            vIn.y = mLevelBoundary_BOTTOMRIGHT.y + hHalfIn;
        }
    }

    //expects the same co-ordinates as mLevelBoundary..
    public static bool levelBounds_IsOutOfBoundsX(float xIn, float wHalfIn)
    {
        if (!mHasBeenSet) return false;

        // True only when the box lies wholly outside on x. Example: left 0, x -3 and half-width 2
        // give a right edge of -1, which is out.
        return xIn + wHalfIn < mLevelBoundary_TOPLEFT.x || xIn - wHalfIn > mLevelBoundary_BOTTOMRIGHT.x;
    }
}
