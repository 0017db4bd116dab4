/*
 * Wraps a UI GameObject as a button that caches its Image and RectTransform and optionally a text
 * label and a child image. It does hit testing against a cached half size and pivot offset, fades
 * alpha through a cPercChanger, and glides the local position with SmoothDamp. updateManual_ must
 * be called every frame to move fades and glides forward. recalcPixelSize must run before hit
 * tests give useful results, because the constructor leaves mPixelSizeHalf at zero.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class cGUIButton : cData
{
    public cWindow mParentWindow;
    public GameObject mGameObject;
    /// <summary>
    /// Captured from localPosition at construction, and used as the target of
    /// movement_MoveTo_OriginalPosition.
    /// </summary>
    public Vector2 mOriginalLocalPosition;
    public RectTransform mRectTransform;
    public Image mImage;
    public TextMeshProUGUI mTMP;
    public Image mChildImage;
    /// <summary>
    /// The label's alpha when createTextLabel found it; fades multiply by it so text never goes
    /// above its authored opacity.
    /// </summary>
    public float mText_InitialAlpha = 1;
    /// <summary>
    /// Half width and height in screen units, including the object's own scale and each ancestor's
    /// scale up to the GUI manager; zero until recalcPixelSize runs.
    /// </summary>
    public Vector3 mPixelSizeHalf = Vector3.zero;
    /// <summary>
    /// Shift from the pivot to the rect centre, for example pivot x 0 with half width 50 gives +50.
    /// </summary>
    public Vector2 mScaledPivotOffset = Vector2.zero;
    /// <summary>
    /// Screen height at the last recalc; when it differs from the current height, the next hit test
    /// recalculates the size.
    /// </summary>
    private int mWindowPositionSet_FromScreenResolutionChange_LastSyncedH = 0;
    public bool mClickEnabled = true;
    public byte mSFX_AudioType;
    public cAction mAction_OnPressed;
    public cPercChanger mPercChanger_AlphaChanger = null;
    public cGUIButton_Extension_Move mExtension_Move = null;
    public cJoypadExtension_Button mExtension_Joypad = null;
    public cGUIModule_CanvasGroupFader mFader;

    public cGUIButton(cWindow parentWindowIn, GameObject gameObjectIn, byte audioTypeIn = 1)
    {
        mParentWindow = parentWindowIn;
        mGameObject = gameObjectIn;
        mImage = gameObjectIn.GetComponent<Image>();
        mRectTransform = gameObjectIn.GetComponent<RectTransform>();
        mFader = gameObjectIn.GetComponent<cGUIModule_CanvasGroupFader>();

        // mPixelSizeHalf is still zero here, so both offsets start at zero until recalcPixelSize
        // fills them in.
        mScaledPivotOffset.x = (0.5f - mRectTransform.pivot.x) * mPixelSizeHalf.x * 2f;
        mScaledPivotOffset.y = (0.5f - mRectTransform.pivot.y) * mPixelSizeHalf.y * 2f;

        movement_SetOriginalLocalPosition();
        mSFX_AudioType = audioTypeIn;
    }
    public void setActive(bool valIn) { mGameObject.SetActive(valIn); }
    public bool isActive() { return mGameObject.activeInHierarchy;  }
    public bool isActiveAndClickEnabled() { return mClickEnabled && mGameObject.activeInHierarchy; }
    public void setClickEnabled(bool valIn) { mClickEnabled = valIn; }
    /// <summary>
    /// BUTSTILLALLOWCLICK keeps the button clickable while the colour is still applied; the text
    /// takes only the alpha, so its hue is kept.
    /// </summary>
    public void setClickEnabled(bool valIn, Color colIn, bool BUTSTILLALLOWCLICK = false) 
    { 
        mClickEnabled = valIn | BUTSTILLALLOWCLICK; 
        if(mImage != null)
        {
            mImage.color = colIn;
        }
        if (mTMP != null)
        {
            mTMP.color = new Color(mTMP.color.r, mTMP.color.g, mTMP.color.b, (colIn.a));
        }
    }
    /// <summary>
    /// Multiplies by the object's own local scale only, so ancestor scaling is not included.
    /// </summary>
    public Vector2 getRectSize_Slow_ForManualButtonPlacement()
    {
        RectTransform r = mGameObject.GetComponent<RectTransform>();
        return new Vector2(r.rect.width, r.rect.height) * r.localScale;
    }
    public void createChildImage(int childIndexIn = 0)
    {
        mChildImage = mGameObject.transform.GetChild(childIndexIn).GetComponent<Image>();
    }
    public void createTextLabel(int childIndexIn = 0)
    {
        // An index past the last child returns early and leaves mTMP as it was.
        if (childIndexIn >= mGameObject.transform.childCount)
        {
            return;
        }
        mTMP = mGameObject.transform.GetChild(childIndexIn).GetComponent<TextMeshProUGUI>();
        if (mTMP != null)
        {
            mText_InitialAlpha = mTMP.color.a;
        }
    }
    public void setText(string s)
    {
        if (mTMP != null)
        {
            mTMP.text = s;
        }
    }
    public void setText(ref string s)
    {
        if (mTMP != null)
        {
            mTMP.text = s;
        }
    }
    /// <summary>
    /// Creates the changer on first use, applies the current alpha at once, and turns clicks off
    /// when the target is 0 or below, so a button fading out stops reacting straight away.
    /// </summary>
    public void alphaChanger_Set(float targetIn, float speedMultIn = 1)
    {
        if (mPercChanger_AlphaChanger == null)
        {
            mPercChanger_AlphaChanger = new cPercChanger(0, 1, 0);
        }
        mPercChanger_AlphaChanger.setTarget(targetIn);
        mPercChanger_AlphaChanger.mSpeed = 2.4f * speedMultIn;
        alphaChanger_SetAFinal_CallFromButtonOnly( mPercChanger_AlphaChanger.mCurrent);
        mClickEnabled = targetIn > 0f;
    }
    /// <summary>
    /// Also sets the current value, so the fade starts from currentIn and not from wherever the
    /// last fade stopped.
    /// </summary>
    public void alphaChanger_Set(float targetIn, float currentIn, float speedMultIn)
    {
        if (mPercChanger_AlphaChanger == null)
        {
            mPercChanger_AlphaChanger = new cPercChanger(0, 1, 0);
        }
        mPercChanger_AlphaChanger.setCurrentAndTarget(currentIn, targetIn);
        mPercChanger_AlphaChanger.mSpeed = 2.4f * speedMultIn;
        alphaChanger_SetAFinal_CallFromButtonOnly(mPercChanger_AlphaChanger.mCurrent);
        mClickEnabled = targetIn > 0f;
    }
    /// <summary>
    /// Returns true only on frames where updateLinear reports true and the new alpha was written.
    /// </summary>
    public bool alphaChanger_Update()
    {
        if (mPercChanger_AlphaChanger != null)
        {
            if (mPercChanger_AlphaChanger.updateLinear(Time.deltaTime))
            {
                alphaChanger_SetAFinal_CallFromButtonOnly(mPercChanger_AlphaChanger.mCurrent);
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Reads mCurrent straight from the changer and not from aIn, so the changer must exist. Text
    /// alpha is scaled by mText_InitialAlpha, for example 0.5 × 0.8 gives 0.4.
    /// </summary>
    public virtual void alphaChanger_SetAFinal_CallFromButtonOnly(float aIn)
    {
        if (mImage != null)
        {
            mImage.color = new Color(mImage.color.r, mImage.color.g, mImage.color.b, mPercChanger_AlphaChanger.mCurrent);
        }
        if (mTMP != null)
        {
            mTMP.color = new Color(mTMP.color.r, mTMP.color.g, mTMP.color.b, mPercChanger_AlphaChanger.mCurrent * mText_InitialAlpha);
        }
        if (mChildImage != null)
        {
            mChildImage.color = new Color(mChildImage.color.r, mChildImage.color.g, mChildImage.color.b, mPercChanger_AlphaChanger.mCurrent);
        }
    }
    /// <summary>
    /// Built once and then reused, so anchors passed on later calls are ignored.
    /// </summary>
    public cJoypadExtension_Button joypad_CreateExtension(float anchorX = 0.8f, float anchorY = 0.6f)
    {
        if (mExtension_Joypad == null)
        {
            mExtension_Joypad = new cJoypadExtension_Button(this, anchorX, anchorY);
        }
        return mExtension_Joypad;
    }
    public void movement_Reset()
    {
        if (mExtension_Move != null)
        {
            mExtension_Move.mIsActive = false;
        }
    }
    public void movement_SetOriginalLocalPosition()
    {
        mOriginalLocalPosition = mGameObject.transform.localPosition;
    }
    public void movement_MoveTo_OriginalPosition(float speedMultIn = 1)
    {
        movement_MoveTo_LocalPosition(mOriginalLocalPosition.x, mOriginalLocalPosition.y, speedMultIn);
    }
    public void movement_MoveTo_LocalPosition(float unityXIn, float unityYIn, float speedMultIn = 1)
    {
        if (mExtension_Move == null)
        {
            mExtension_Move = new cGUIButton_Extension_Move();
        }
        mExtension_Move.mTargetPosition.x = unityXIn;
        mExtension_Move.mTargetPosition.y = unityYIn;
        // SmoothDamp smooth time is 0.13 divided by the multiplier, so a multiplier of 2 gives
        // 0.065 and a faster glide.
        mExtension_Move.mResolvedSmoothDampSpeed = 0.13f / speedMultIn;
        mExtension_Move.mIsActive = true;
    }
    public void movement_MoveTo_Position(Vector3 posIn, float speedMultIn = 1, bool immediately = false)
    {
        // The immediate path also stops any running glide, so movement_Update does not pull the
        // button back toward an old target.
        if (immediately)
        {
            mGameObject.transform.position = posIn;
            if(mExtension_Move != null)
            {
                mExtension_Move.mIsActive = false;
            }
            return;
        }
        // Turns a world target into local coordinates by placing the object there for a moment,
        // reading localPosition, and then restoring the world position.
        Vector3 v = mGameObject.transform.position;
        mGameObject.transform.position = posIn;
        Vector3 loc = mGameObject.transform.localPosition;
        mGameObject.transform.position = v; //revert

        movement_MoveTo_LocalPosition(loc.x, loc.y, speedMultIn);
        return;
    }
    public void movement_Update()
    {
        if (mExtension_Move == null)
        {
            return;
        }
        if(mExtension_Move.mIsActive == false)
        {
            return;
        }
        // Only x and y are kept, so writing the result back sets local z to 0.
        Vector2 curVec2 = mGameObject.transform.localPosition;
        curVec2.x = Mathf.SmoothDamp(curVec2.x, mExtension_Move.mTargetPosition.x, ref mExtension_Move.mVelocityX, mExtension_Move.mResolvedSmoothDampSpeed);
        curVec2.y = Mathf.SmoothDamp(curVec2.y, mExtension_Move.mTargetPosition.y, ref mExtension_Move.mVelocityY, mExtension_Move.mResolvedSmoothDampSpeed);
        mGameObject.transform.localPosition = curVec2;
        // Snaps to the target once both axes are within 0.02, which ends the glide.
        if (cUtil.getPositiveFloat(mGameObject.transform.localPosition.x - mExtension_Move.mTargetPosition.x) < 0.02f &&
            cUtil.getPositiveFloat(mGameObject.transform.localPosition.y - mExtension_Move.mTargetPosition.y) < 0.02f)
        {
            mGameObject.transform.localPosition = mExtension_Move.mTargetPosition;
            mExtension_Move.mIsActive = false;
        }
    }
    public void recalcPixelSize_AutoFromScreenResolutionChange()
    {
        if (mWindowPositionSet_FromScreenResolutionChange_LastSyncedH != cUtil.screen_GetH())
        {
            recalcPixelSize();
        }
    }
    public void recalcPixelSize()
    {
        // Records the screen height first, so recalcPixelSize_AutoFromScreenResolutionChange skips
        // work until the height changes again.
        mWindowPositionSet_FromScreenResolutionChange_LastSyncedH = cUtil.screen_GetH();

        mPixelSizeHalf.x = mRectTransform.rect.width * 0.5f * Mathf.Abs(mRectTransform.localScale.x);
        mPixelSizeHalf.y = mRectTransform.rect.height * 0.5f * Mathf.Abs(mRectTransform.localScale.y);
        // Applies the global GUI factor, then multiplies by each ancestor's absolute scale; the
        // loop stops at the GUI manager's transform or at the root.
        mPixelSizeHalf *= cGameSettings.GUI_SCREENSIZESCALE_1OVER;

        Transform checkTrans = mGameObject.transform.parent;
        while (checkTrans != null && checkTrans != cGUIManager.mInstance.transform)
        {
            mPixelSizeHalf.x *= Mathf.Abs(checkTrans.localScale.x);
            mPixelSizeHalf.y *= Mathf.Abs(checkTrans.localScale.y);
            checkTrans = checkTrans.parent;
        }


        // Uses the finished half size, so the offset follows every scale applied above.
        mScaledPivotOffset.x = (0.5f - mRectTransform.pivot.x) * mPixelSizeHalf.x * 2f;
        mScaledPivotOffset.y = (0.5f - mRectTransform.pivot.y) * mPixelSizeHalf.y * 2f;
    }
    /// <summary>
    /// surplusMult widens the hit box; the default 1.09 lets a half width of 50 accept points up to
    /// 54.5 from the centre.
    /// </summary>
    public bool isInBounds(Vector2 posIn, float surplusMult = 1.09f)
    {
        if (cGUIManager.SCREENRESCHANGE_RECALC_BUTTONPIXELSIZES)
        {
            recalcPixelSize_AutoFromScreenResolutionChange();
        }
        if (mGameObject == null)
        {
            return false;
        }
        // Inactive or click-disabled buttons never register a hit.
        if (mGameObject.activeInHierarchy == false || mClickEnabled == false)
        {
            return false;
        }
        // Measures from the rect centre (position plus pivot offset), not from the pivot.
        return Mathf.Abs(posIn.x - (mGameObject.transform.position.x + mScaledPivotOffset.x)) <= mPixelSizeHalf.x * surplusMult &&
            Mathf.Abs(posIn.y - (mGameObject.transform.position.y + mScaledPivotOffset.y)) <= mPixelSizeHalf.y * surplusMult;
    }
    /// <summary>
    /// Only clamps xIn beside bIn and always returns false. With setXInToLeft, if bIn's right edge
    /// is 300 and this half width is 40, any xIn below 340 becomes 340; otherwise xIn is capped at
    /// bIn's left edge minus the half width.
    /// </summary>
    public bool isInBounds_WindowMove_X(cGUIButton bIn, ref float xIn, bool setXInToLeft )
    {
        if (mGameObject.activeInHierarchy == false || mClickEnabled == false)
        {
            return false;
        }
        if (cGUIManager.SCREENRESCHANGE_RECALC_BUTTONPIXELSIZES)
        {
            recalcPixelSize_AutoFromScreenResolutionChange();
        }

        Rect r = isInBounds_Sub_GetRect();
        Rect r2 = bIn.isInBounds_Sub_GetRect();

        if(setXInToLeft)
        {
            if (xIn < r2.xMax + mPixelSizeHalf.x)
            {
                xIn = r2.xMax + mPixelSizeHalf.x;
            }
        }
        else
        {
            if (xIn > r2.x - mPixelSizeHalf.x)
            {
                xIn = r2.x - mPixelSizeHalf.x;
            }
        }
        return false;
    }
    /// <summary>
    /// Builds a rect whose corner is the centre minus the half size and whose size is twice the
    /// half size.
    /// </summary>
    private Rect isInBounds_Sub_GetRect()
    {
        return new Rect(mGameObject.transform.position.x + mScaledPivotOffset.x - mPixelSizeHalf.x,
                        mGameObject.transform.position.y + mScaledPivotOffset.y - mPixelSizeHalf.y,
                        mPixelSizeHalf.x * 2,
                        mPixelSizeHalf.y * 2);
    }
    /// <summary>
    /// Per-frame driver that the owner has to call itself.
    /// </summary>
    public virtual void updateManual_()
    {
        alphaChanger_Update();
        movement_Update();
    }
}
