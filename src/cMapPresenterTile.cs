/*
 * Drives a map tile's sprite renderer. The component stays disabled, so Update does not run, until
 * setBehaviourType selects a behaviour other than BEHAVIOURTYPE_NULL.
 */
using UnityEngine;

public class cMapPresenterTile : MonoBehaviour
{
    public const int BEHAVIOURTYPE_NULL = 0;
    public const int BEHAVIOURTYPE_2D_WATERANIMATION = 1;

    public SpriteRenderer mSpriteRenderer;
   
    public cTerrainData mCurrentLinkedTerrainData;

    public bool mLOS_IsBlack = true;

    public bool mLOS_IsBlack_Final = true;
    public bool mLOS_HasBeenDone;
    public bool mLOS_BakedValue;

    public int mGridLocX;
    public int mGridLocY;

    public int mCurrentUpdateBehaviourType;

    private void Awake()
    {
        mSpriteRenderer = GetComponent<SpriteRenderer>();
        enabled = false;
    }

    public void setBehaviourType(int typeIn)
    {
        mCurrentUpdateBehaviourType = typeIn;
        enabled = (mCurrentUpdateBehaviourType != BEHAVIOURTYPE_NULL);
    }

    private void Update()
    {
        switch (mCurrentUpdateBehaviourType)
        {
            case BEHAVIOURTYPE_2D_WATERANIMATION:

                // Water animation changes the sprite only on frames where the 250 ms universal
                // tick fires, passing the universal counter as the fraction that resolveSprite
                // scales by the variation count.
                if ( cUtil.isUniversalTimeActiveThisFrame_250ms() && mCurrentLinkedTerrainData != null)
                {
                    mSpriteRenderer.sprite = mCurrentLinkedTerrainData.resolveSprite(cUtil.mUniversalTimeLeft_Counter_250ms);
                }
                break;
        }
    }
}
