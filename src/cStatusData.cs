/*
 * Holds one status definition as filled by DBStatus.cr, along with a pool of particle objects made
 * from its prefab. findFreeStatusGameObject returns the first pooled object that is not active, or
 * else instantiates a new one, growing the array by ten when it is full. It returns null when
 * there is no prefab.
 */
using UnityEngine;

public class cStatusData
{
    public cLanguageContainer mLanguage;

    public int mIndexInDatabase;
    public int mBaseType;

    public float mTick_Duration_Base;
    /// <summary>
    /// Stored as a float, though DBStatus.cr passes an int tick count.
    /// </summary>
    public float mTick_Total_Base;

    public cAction mActionPerTick;

    public cBuff[] mBuffs;

    public Sprite mGUISprite;
    public GameObject mPrefab;
    public Vector2 mPrefab_InitialOffset;

    public bool mIsBeneficial;
    public bool mIsPermanent_RemovedOnly; //for special events like when creature becomes influenced

    public byte mEmissionType = DBStatus.EMISSIONTYPE_LOOPEDNORMAL;
    public float mEntityAlphaMod;

    public float mStrengthMult_Max=-1; //useful for exp increases, unnecessary for damage

     
    public float mMiscValueMax = 10;
    public int mMaxParticles = 1;

    public int mGameObjectTotal;
    /// <summary>
    /// Starts with room for five objects; only the first mGameObjectTotal entries are filled.
    /// </summary>
    public cStatusGameObject[] mStatusGameObjectContainer = new cStatusGameObject[5  ];
    public
    cStatusGameObject findFreeStatusGameObject()
    {
        if (mPrefab == null)
        {
            return null;
        }

        for (int a=0; a< mGameObjectTotal; a++)
        {
            // An object is free once setActive(false) clears mIsActive; one still fading out after
            // requestSetInactiveWhenParticleStopped stays active until its particles stop.
            if (!mStatusGameObjectContainer[ a ].mIsActive)
            {
                return mStatusGameObjectContainer[ a ]; 
            }
        }

        //none found, create:
        if (mGameObjectTotal >= mStatusGameObjectContainer.Length)
        {
            System.Array.Resize(ref mStatusGameObjectContainer, mGameObjectTotal + 10);
        }

        // A new object is not marked active here; the caller activates it through setActive.
        mStatusGameObjectContainer[ mGameObjectTotal ] = cUtil.gameObject_InstantiateFromPrefab(mPrefab).GetComponent< cStatusGameObject >();

        mGameObjectTotal++;
        return mStatusGameObjectContainer[ mGameObjectTotal - 1];
    }
}
