/*
 * Shows an entity's name as floating map text with a blur sprite behind it, using TextMeshPro when
 * present and otherwise a legacy TextMesh. initFromJustSpawned caches the components and the blur
 * sprite's starting size once. initFromNewData or setText then fill in text and colour, and
 * syncPosition parents the label under the linked entity's HP-bar anchor or sorting group. fadeOut
 * only sets a target alpha, so updateManual must run each frame to apply the fade, while
 * setActive(true) and setText snap alpha back to 1. A fixed static array with an in-use count lets
 * container_ClearAll deactivate every label handed out.
 */
using UnityEngine;
using TMPro;

public class cMapText_EntityName : MonoBehaviour
{
    /// <summary>
    /// Gates updateManual; changed only through setActive, so activating the GameObject elsewhere
    /// does not set it.
    /// </summary>
    public bool mIsActive;
    public float mTimeLeft = 1f;
    public cEntity mLinked_Entity;
    /// <summary>
    /// Local scale captured at spawn; syncPosition always rebuilds scale from this times
    /// mManualScale, so repeated syncs do not compound.
    /// </summary>
    Vector2 mOriginalScale;

    float mManualScale = 1f;
    Renderer mRenderer;
    TextMesh mTextMesh;
    TextMeshPro mTextMeshPro;
    Color mColor;
    /// <summary>
    /// Blur sprite's world size at spawn, used by setText as the divisor when sizing the blur to
    /// fit the text.
    /// </summary>
    float mBackBlur_OriginalBoundsSizeX = 1f;
    float mBackBlur_OriginalBoundsSizeY = 1f;
    Vector2 mPosition;
    cPercChanger mPercChanger_Alpha;
    SpriteRenderer mBackBlur_SpriteRenderer;

    /// <summary>
    /// Must run before setHidden, setSortingOrder or setText, which use the cached renderer and
    /// blur sprite without null checks; child 0 is expected to carry a SpriteRenderer.
    /// </summary>
    public bool initFromJustSpawned()
    {
        mRenderer = GetComponent<Renderer>();
        mRenderer.sortingLayerID = cGameSettings.SORTINGORDER_ID_MAPTEXT;
        mTextMesh = GetComponent<TextMesh>();
        mTextMeshPro = GetComponent<TextMeshPro>();

        mBackBlur_SpriteRenderer = transform.GetChild(0).GetComponent<SpriteRenderer>();
        // Read before setText ever rescales the blur child, so these hold the sprite's unscaled
        // size.
        mBackBlur_OriginalBoundsSizeX = mBackBlur_SpriteRenderer.bounds.size.x;
        mBackBlur_OriginalBoundsSizeY = mBackBlur_SpriteRenderer.bounds.size.y;

        mOriginalScale = transform.localScale;
        DontDestroyOnLoad(this);
        return true;
    }
    public bool initFromNewData(string stringIn, cColor colIn, cMapPosition mapPositionIn)
    {
        // Re-enables the text and blur renderers in case an earlier setHidden(true) left them off.
        setHidden(false);

        transform.position = mapPositionIn.getUnityPosition(0f, -0.5f);
        mPosition = transform.position;
        setSortingOrder(mapPositionIn);

        // A null colour falls back to white.
        if (colIn == null)
            mColor = cColor.mColor_White.mColor;
        else
            mColor = colIn.mColor;

        mTimeLeft = 0.8f;

        // TextMeshPro takes precedence; with neither text component the label still activates but
        // shows no text.
        if (mTextMeshPro)
        {
            mTextMeshPro.color = mColor;
            mTextMeshPro.text = stringIn;
        }
        else if (mTextMesh)
        {
            mTextMesh.color = mColor;
            mTextMesh.text = stringIn;
        }

        setActive(true);
        return true;
    }
    public void setActive(bool valIn)
    {
        if (valIn)
        {
            mIsActive = true;
            gameObject.SetActive(true);

            // Snaps alpha to fully opaque so a label reused after fadeOut is not left part-faded.
            if(mPercChanger_Alpha != null)
            {
                mPercChanger_Alpha.setCurrentAndTarget_AsSame(1f);
            }
        }
        else
        {
            mIsActive = false;
            gameObject.SetActive(false);

            transform.position = new Vector2(0f, 0f);
        }
    }
    public void setHidden(bool valIn)
    {
        // Hides only the TextMeshPro component if there is one, else the generic Renderer; the
        // blur sprite is toggled either way.
        if (mTextMeshPro != null)
            mTextMeshPro.enabled = !valIn;
        else if (mRenderer != null)
            mRenderer.enabled = !valIn;
        mBackBlur_SpriteRenderer.enabled = !valIn;
    }
    public void setSortingOrder(cMapPosition mapPositionIn)
    {
        // Shifts Y by 0.02 before conversion so the label's order differs slightly from that of
        // the exact map row.
        mRenderer.sortingOrder = cUtil.calcSortingOrderFromMapPosition(mapPositionIn.mY - 0.02f);
    }
    /// <summary>
    /// The entity must be non-null whenever a text component exists, since its dead flag is read; a
    /// null colour means white.
    /// </summary>
    public void setText(ref string nameIn, cEntity e, cColor colIn = null, float scaleIn = 1f)
    {
        if (colIn != null)
        {
            mColor = colIn.mColor;
        }
        else
            mColor = Color.white;

        // Re-syncs only when the multiplier changes, because syncPosition is what folds
        // mManualScale into the transform.
        if (mManualScale != scaleIn)
        {
            mManualScale = scaleIn;
            syncPosition(false);
        }

        if (mTextMeshPro != null)
        {
            if(e.mIsDead)
                mTextMeshPro.text = nameIn + "\nDead";
            else
                mTextMeshPro.text = nameIn;

            mTextMeshPro.color = mColor;

            // Forces a mesh rebuild so textBounds reflects the new string now rather than after
            // the next render.
            mTextMeshPro.ForceMeshUpdate(true);

            // Blur scale follows text size with padding factors; e.g. text 2 wide at label scale 1
            // over a blur originally 1 wide gives 2 / 1 * 1.72 = 3.44.
            float fXL = (mTextMeshPro.textBounds.size.x * transform.localScale.x) / mBackBlur_OriginalBoundsSizeX * 1.72f;
            float fYL = (mTextMeshPro.textBounds.size.y * transform.localScale.y) / mBackBlur_OriginalBoundsSizeY * 1.35f;

            // Empty or null names collapse the blur to zero so no backdrop shows.
            if(nameIn == null || nameIn == "")
            {
                fXL = 0f;
                fYL = 0f;
            }

            mBackBlur_SpriteRenderer.transform.localScale = new Vector2(fXL, fYL);
        }
        else if (mTextMesh != null)
        {
            if (e.mIsDead)
                mTextMesh.text = nameIn + "\nDead";
            else
                mTextMesh.text = nameIn;

            mTextMesh.color = mColor;
        }

        // Only activates the GameObject; mIsActive is untouched, so updateManual stays idle unless
        // setActive(true) ran.
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        if (mPercChanger_Alpha != null)
        {
            mPercChanger_Alpha.setCurrentAndTarget_AsSame(1f);
        }
    }
    public void fadeOut()
    {
        if(mPercChanger_Alpha == null)
            mPercChanger_Alpha = new cPercChanger(1f, 1f, 0f);

        // Only sets the target; the alpha actually drops in updateManual.
        mPercChanger_Alpha.setTarget(0f);
    }

    /// <summary>
    /// Does nothing without a linked entity.
    /// </summary>
    public void syncPosition(bool forceSetAsMapHPBar = false)
    {
        if (mLinked_Entity == null)
            return;

        if (mLinked_Entity.mHPBarLocation)
        {
            // Passing false keeps local values, so the position and scale set below are relative
            // to the anchor.
            transform.SetParent(mLinked_Entity.mHPBarLocation, false);

            Vector2 vHPScaleCheck = new Vector2(1f, 1f);
            // Cancels a stretched anchor: anchor scale (2, 1) gives (0.5, 1), so the label's net
            // width factor is 2 * 0.5 = 1, matching its height.
            if (mLinked_Entity.mHPBarLocation.localScale.x != mLinked_Entity.mHPBarLocation.localScale.y)
                vHPScaleCheck = new Vector2(mLinked_Entity.mHPBarLocation.localScale.y / mLinked_Entity.mHPBarLocation.localScale.x, 1f);

            // With a map HP bar (or when forced) the label sits at the configured offset at 90%
            // size; otherwise it is centred on the anchor.
            if (forceSetAsMapHPBar || mLinked_Entity.mMapHPBar != null)
            {
                transform.localPosition = cGameSettings.ENTITY_NAME_HPBARLOCOFFSET;
                transform.localScale = (mManualScale * mOriginalScale) * 0.9f * vHPScaleCheck;
            }
            else
            {
                transform.localPosition = Vector3.zero;
                transform.localScale = (mManualScale * mOriginalScale) * vHPScaleCheck;
            }
        }
        else
        {
            // Fallback parent is the entity's sorting group, raised by the HP-bar Y offset, with
            // no stretch compensation.
            transform.SetParent(mLinked_Entity.mSortingGroup.transform, false);
            transform.localPosition = new Vector3(0f, cGameSettings.GUI_MAPHPBAR_OFFSETY);
            transform.localScale = (mManualScale * mOriginalScale);
        }
    }
    /// <summary>
    /// Fixed capacity of 40; only the first mStaticArrayTotalInUse entries count as handed out.
    /// </summary>
    public static cMapText_EntityName[] mStaticArray = new cMapText_EntityName[40];
    public static int mStaticArrayTotal = 0;
    public static int mStaticArrayTotalInUse = 0;

    /// <summary>
    /// Deactivates the in-use entries and resets the count; the objects stay in the array for reuse
    /// and mStaticArrayTotal is unchanged.
    /// </summary>
    public static void container_ClearAll()
    {
        for (int a = 0; a < mStaticArrayTotalInUse; a++)
            mStaticArray[a].setActive(false);

        mStaticArrayTotalInUse = 0;
    }
    /// <summary>
    /// Steps the alpha by Time.deltaTime and recolours only when updateLinear reports a change,
    /// keeping the RGB from the last setText or initFromNewData.
    /// </summary>
    public void updateManual()
    {
        if (mIsActive == false)
            return;

        if(mPercChanger_Alpha != null)
        {
            if(mPercChanger_Alpha.updateLinear(Time.deltaTime))
            {
                mColor.a = mPercChanger_Alpha.mCurrent;

                if (mTextMeshPro != null)
                    mTextMeshPro.color = mColor;
                else if (mTextMesh != null)
                    mTextMesh.color = mColor;
            }
        }
    }
}
