/*
 * Keeps a pool of map cursor buttons for the full map window, starting from the template at child
 * 0 of the given transform and growing by cloning that template. hideAll deactivates every cursor,
 * and findFree reuses the first inactive one or clones a new one. The static setPosition methods
 * convert map pixel coordinates into local UI positions. A cursor counts as free only while its
 * GameObject is inactive, so cursors are released through hideAll.
 */
using UnityEngine;

public class cGUIModule_FullMapCursorSet
{
    private cWindow_Fullmap mLinkedWindow;

    public int mCursor_Total;

    public cGUIButton_MapCursor[] mCursor_Array;

    public int mAutoCreateText_ChildIndex = -1;

    public cGUIModule_FullMapCursorSet(cWindow_Fullmap w, Transform t, int autoCreateText_ChildIndex = -1)
    {
        mLinkedWindow = w;

        mAutoCreateText_ChildIndex = autoCreateText_ChildIndex;

        // Initial capacity of 100; only the first mCursor_Total entries are filled.
        mCursor_Array = new cGUIButton_MapCursor[100];

        mCursor_Array[0] = mLinkedWindow.button_CreateFromUIImageTransform_AsMapCursor(t.GetChild(0), null, mAutoCreateText_ChildIndex );

        mCursor_Total = 1;

    }

    public void hideAll()
    {
        for (int i = 0; i < mCursor_Total; i++)
        {
            mCursor_Array[i].mGameObject.SetActive( false );
        }
    }

    public cGUIButton_MapCursor findFree()
    {
        // A reused cursor is reactivated and reset, so no state from its previous use carries
        // over.
        for (int i = 0; i < mCursor_Total; i++)
        {
            if ( mCursor_Array[i].mGameObject.activeSelf == false)
            {
                mCursor_Array[i].mGameObject.SetActive(true);

                mCursor_Array[i].setActive(true);

                mCursor_Array[i].reset();

                return mCursor_Array[i];
            }
        }

        // When the array is full it grows by 25, for example from 100 to 125 entries.
        if (mCursor_Total >= mCursor_Array.Length)
        {
            System.Array.Resize(ref mCursor_Array, mCursor_Total + 25);
        }

        //Take copy:
        cGUIButton_MapCursor r = mLinkedWindow.button_CreateFromUIImageTransform_AsMapCursor (
            GameObject.Instantiate( mCursor_Array[0].mGameObject, mCursor_Array[0].mGameObject.transform.parent ).transform
            , null
            , mAutoCreateText_ChildIndex
        );
        // The clone goes under the template's own parent, so it shares the same coordinate space
        // for setPosition.
        mCursor_Array[mCursor_Total] = r;

        //Since an instance, needs explicit joypad extension setting
        r.joypad_CreateExtension(0.8f, 0.6f);
        r.recalcPixelSize();

        // The count rises only after the new entry is stored, so hideAll and findFree never read
        // an empty slot.
        mCursor_Total++;

        r.mGameObject.SetActive(true);
        r.reset();
        return r;
            
    }

    /// <summary>
    /// Scales map pixels to window units and shifts the origin to the window centre. Y is negated
    /// because map rows grow downward while UI y grows upward. With an image 200 pixels wide and a
    /// window 400 wide, x 0 maps to -200 and x 200 to 200.
    /// </summary>
    public static void setPosition(cWindow_Fullmap w, cGUIButton_MapCursor cIn, cMapPosition posIn, int offsetXIn = 0, int offsetYIn = 0)
    {
        cIn.mRectTransform.localPosition = new Vector2(
            (posIn.mX + offsetXIn) / w.mPixelsInMapImageX * w.mMapWindowSizeX - w.mMapWindowSizeXHalf,
            (-(posIn.mY + offsetYIn) / w.mPixelsInMapImageY) * w.mMapWindowSizeY + w.mMapWindowSizeYHalf
            );
    }

    public static void setPosition_WH_Too(cWindow_Fullmap w, cGUIButton_MapCursor cIn, cMapPosition posIn, float tileWHalf, float tileHHalf, int offsetXIn = 0, int offsetYIn = 0)
    {
        cIn.mRectTransform.localPosition = new Vector2(
            (posIn.mX + offsetXIn) / w.mPixelsInMapImageX * w.mMapWindowSizeX - w.mMapWindowSizeXHalf,
            (-(posIn.mY + offsetYIn) / w.mPixelsInMapImageY) * w.mMapWindowSizeY + w.mMapWindowSizeYHalf
            );

        // The size is the full tile width as a share of the map image, divided by local scale so
        // the drawn size matches. Half-width 5, image 200, window 400 and scale 2 give 10 / 200 *
        // 400 / 2 = 10.
        cIn.mRectTransform.sizeDelta =  new Vector2(
            ( tileWHalf * 2f) / w.mPixelsInMapImageX * w.mMapWindowSizeX / cIn.mRectTransform.localScale.x,
            ( tileHHalf * 2f) / w.mPixelsInMapImageY * w.mMapWindowSizeY / cIn.mRectTransform.localScale.y
        );

        // Called after the size changes, like after cloning in findFree.
        cIn.recalcPixelSize();
    }
}
