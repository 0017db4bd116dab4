/*
 * Keeps a static registry of status-effect definitions. setArraySize allocates the array, then
 * each cr call builds a cStatusData, stores it at the next slot counted by mTotal and fills in its
 * settings, prefab and icon. get and getSafe read entries back by index. setArraySize must run
 * before any cr call. The language array given to cr is read at the same running index, so it
 * needs at least as many entries as definitions created.
 */
using UnityEngine;

public class DBStatus
{
    public static cStatusData[] mData;
    public static int mTotal;

    public virtual
    void loadDatabase()
    {
        
    }

    public static DBStatus mInstance;

    public const int TYPE_TICKBASEDACTION = 0;
    public const int TYPE_BUFFBASED = 1;

    public const byte EMISSIONTYPE_LOOPEDNORMAL = 0;
    public const byte EMISSIONTYPE_PLAYEVERYTICK = 1;
    public const byte EMISSIONTYPE_EMITEVERYTICK_DEPENDINGONMISCVALUE = 2;

    public static cStatusData mStatusDataDefault_CreatureLeveledUp;

    public static
    void setArraySize(int sizeIn)
    {
        // The array is allocated only on the first call; a later call with another size keeps the
        // existing array.
        if (mData == null)
        {
            mData = new cStatusData[ sizeIn ];
        }
    }

    public static
    cStatusData get(int indexIn)
    {
        return mData[ indexIn ];
    }

    public static
    cStatusData getSafe(int indexIn)
    {
        // Returns null for an index at or past the array length instead of throwing.
        if (indexIn< mData.Length)
        {
            return mData[ indexIn ];
        }
        return null;
    }
    static
    public void cr(ref cStatusData refIn, cLanguageContainer[] languageArrayIn, int baseTypeIn, int numberOfTicksIn, float tickDurationIn, cAction actionPerTickIn, cBuff[] buffsIn = null, bool isBeneficialIn = false, string prefabPathIn="", string prefabNameAndSpriteNameIn="", byte emissionTypeIn = EMISSIONTYPE_LOOPEDNORMAL , float entityAlphaMod=0, float maxMiscValue=10, int maxParticles=1 , bool isPermanent=false , float strengthMult_Max = -1
        )
    {
        // The entry goes into slot mTotal, so definitions are numbered in call order: the first cr
        // call fills index 0, the second index 1.
        refIn = new cStatusData();
        mData[ mTotal ] = refIn;

        // The language entry is chosen by the running index, not by any argument.
        refIn.mLanguage = languageArrayIn[ mTotal ];
        refIn.mIndexInDatabase = mTotal;

        refIn.mBaseType = baseTypeIn;

        refIn.mTick_Total_Base = numberOfTicksIn;
        refIn.mTick_Duration_Base = tickDurationIn;

        refIn.mActionPerTick = actionPerTickIn;

        refIn.mBuffs = buffsIn;
        refIn.mIsBeneficial = isBeneficialIn;

        refIn.mEmissionType = emissionTypeIn;
        refIn.mEntityAlphaMod = entityAlphaMod;

        refIn.mMiscValueMax = maxMiscValue;
        refIn.mMaxParticles = maxParticles;

        refIn.mIsPermanent_RemovedOnly = isPermanent;

        refIn.mStrengthMult_Max = strengthMult_Max;

        // Prefab and icon load only when a name is given; with the empty default both stay unset,
        // and findFreeStatusGameObject then returns null for this status.
        if (prefabNameAndSpriteNameIn!="")
        {
            refIn.mPrefab = cSpawnManager.loadPrefab(prefabNameAndSpriteNameIn , cSpawnManager.mAssetBundleStatusEffects , ref prefabPathIn );
            refIn.mPrefab_InitialOffset = Vector2.zero;
            if (cGameSettings.mSpriteAtlas_StatusIcons!= null)
            {
                // The icon is looked up under the same name as the prefab, and this step is
                // skipped while the atlas is not loaded.
                refIn.mGUISprite = cGameSettings.mSpriteAtlas_StatusIcons.GetSprite( prefabNameAndSpriteNameIn);
            }
        }

        // Incremented last so that the slot, language entry and index above all refer to this
        // definition.
        mTotal++;
    }
     

}
