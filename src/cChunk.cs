/*
 * A chunk keeps a growable list of map object placeholders. mMapObjectPlaceholderTotal counts the
 * live entries, and reset empties the list logically while keeping the array for reuse.
 */
using UnityEngine;

public class cChunk
{

    //
    public cMapObjectPlaceholder[] mMapObjectPlaceholderData = null;
    public int mMapObjectPlaceholderTotal = 0;


    //
    public void reset()
    {
        //
        this.mMapObjectPlaceholderTotal = 0;
    }

    //
    public void mapObjectPlaceholder_Add(cMapObjectPlaceholder placeholderIn)
    {
        //
        if(this.mMapObjectPlaceholderData == null)
            this.mMapObjectPlaceholderData = new cMapObjectPlaceholder[50];

        //
        if(this.mMapObjectPlaceholderTotal >= this.mMapObjectPlaceholderData.Length)
        {
            // The array starts at 50 slots and grows by 20 when full. The 51st add resizes it to
            // 70, and the 71st to 90.
            System.Array.Resize(ref this.mMapObjectPlaceholderData, this.mMapObjectPlaceholderData.Length + 20);
        }


        //
        this.mMapObjectPlaceholderData[this.mMapObjectPlaceholderTotal] = placeholderIn;
        // Entries beyond this count are stale leftovers from before a reset and must not be read.
        this.mMapObjectPlaceholderTotal++;
    }

    //
}
