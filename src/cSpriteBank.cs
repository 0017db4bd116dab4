/*
 * An asset holding sprites with a parallel array of variation counts; setSize_FromEditor replaces
 * both with new empty arrays of one length.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Sprite Bank")]
public class cSpriteBank : ScriptableObject
{

    [SerializeField]
    public Sprite[] mSprites;

    [SerializeField]
    public int[] mNumVariationsHere;

    public void setSize_FromEditor(int sizeIn)
    {
        mSprites = new Sprite[ sizeIn ];
        mNumVariationsHere = new int[ sizeIn ];
    }
}
