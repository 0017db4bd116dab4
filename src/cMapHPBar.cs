/*
 * A world-space HP bar that eases toward a target fill. set and set_Immediate turn a value and a
 * maximum into a fraction, and Update moves the current fill toward that fraction, calling sync to
 * scale the first child. Pooled bars switch themselves off once their target reaches zero and the
 * easing is done, unlinking from their entity and parking under a persistent transform. fullyInit
 * runs lazily from setActive(true) and from sync, so setup happens before the child transform is
 * used.
 */
using UnityEngine;

public class cMapHPBar : MonoBehaviour
{

	//
	public static cMapHPBar[] mStaticArray = new cMapHPBar[40];
	public static int mStaticArrayTotal = 0;
    public static int mStaticArrayTotalInUse = 0;


    //
    public bool mCreatedFromPool = false;
    public bool mIsActive = false;
	public bool mIsActive_HasBeenSetYet = false;
	public bool mHasBeenSetSinceSpawning = false; //once it has been set, prevent progressing below max automatically

	//
	public cEntity mLinked_Entity = null;
	public cMapObject mLinked_MapObject = null;


    //
    private cPercChanger mPercChanger_Bar = new cPercChanger(1f, 1f, 0.15f);

	/// <summary>
	/// First child of this object. Its x scale shows the fill fraction.
	/// </summary>
	private Transform mTransform_HPBar;

    //
    private bool mSetInvisibleWhenFull = true;
    /// <summary>
    /// Both this flag and mSetInvisibleWhenFull must be true for a full bar to hide its sprites.
    /// </summary>
    private bool mSetInvisibleIfFull = true;
    public SpriteRenderer[] mSpriteRendererArray;

    
    //
    [System.NonSerialized]
    public Vector2 mOriginalScale;
    [System.NonSerialized]
    private bool mHasFullyInit = false;



    //
    public void fullyInit()
    {
        //
        if(mHasFullyInit == true)
            return;


        //
        mHasFullyInit = true;

        // Assumes the fill graphic is child 0. A bar without children throws here.
        mTransform_HPBar = base.transform.GetChild(0).transform;

        mHasBeenSetSinceSpawning = false;

        mOriginalScale = base.transform.localScale;
    }


    //
    public cMapHPBar setActive(bool valIn)
    {
        //
        if(valIn == mIsActive && mIsActive_HasBeenSetYet == true)
            return this;


        //
		mIsActive_HasBeenSetYet = true;


        //
        if(valIn == true)
        {
            //
            this.fullyInit();


            //
            mIsActive = true;
            // After the bar is shown, the linked entity's name tag is repositioned.
            base.gameObject.SetActive(true);


            //
            if(mLinked_Entity != null && mLinked_Entity.mEntityName != null)
                mLinked_Entity.mEntityName.syncPosition();
        }
        else
        {
            //
            if(this.mCreatedFromPool == true)
            {
                //
                if(this.mLinked_Entity != null && this.mLinked_Entity.mMapHPBar == this)
                    this.mLinked_Entity.mMapHPBar = null;
                

                //Child to dont destroy?
                if(cGameSettings.DONTDESTROYTRANSFORM_MAPHPBAR != null)
                {
                    //Move as child
                    this.transform.SetParent(cGameSettings.DONTDESTROYTRANSFORM_MAPHPBAR);
                }
                else
                {
                    //Move it out of way
                    Object.DontDestroyOnLoad(this);
                }


                
            }


            //Inactive
            mIsActive = false;
            // Deactivating the object also stops Update, so a hidden bar no longer eases.
            base.gameObject.SetActive(false);


            
        }


        //
        return this;
    }

    //
    public void set(float val, float max)
    {
        //
        mPercChanger_Bar.setTarget(Mathf.Clamp(val / max, 0f, 1f));


        //
        if(this.mHasBeenSetSinceSpawning == false)
        {
            // The first set after spawning shows the bar and jumps straight to the target,
            // skipping the easing.
            if(base.gameObject.activeSelf == false)
                this.setActive(true);
            
            // Value 30 with max 120 gives 0.25, which becomes both the target and the current
            // fill.
            mPercChanger_Bar.setCurrent(mPercChanger_Bar.mTarget);
            mHasBeenSetSinceSpawning = true;

            sync();
        }
    }

    //?
    public void set_Immediate(float val, float max)
    {
        //
        mPercChanger_Bar.setCurrentAndTarget_AsSame(Mathf.Clamp(val / max, 0f, 1f));


        //
        if(this.mHasBeenSetSinceSpawning == false)
        {
            // Only the first call marks the bar set; every call syncs the sprite right away.
            mPercChanger_Bar.setCurrent(mPercChanger_Bar.mTarget);
            mHasBeenSetSinceSpawning = true;
        }

        //
        sync();
    }


	//
	private void sync()
	{
        //
        this.fullyInit();


		//
		mTransform_HPBar.localScale = new Vector2(mPercChanger_Bar.mCurrent, 1f);


        //
        if(mSpriteRendererArray != null && mSetInvisibleWhenFull == true && mSetInvisibleIfFull == true)
        {
            // A full bar is hidden and any lower value shows it again. A single damage tick
            // therefore makes the bar appear.
            if(mPercChanger_Bar.mCurrent >= 1f)
            {
                //
                for(int i = 0; i < mSpriteRendererArray.Length; i ++)
                    mSpriteRendererArray[i].enabled = false;
            }
            else
            {
                //
                for(int i = 0; i < mSpriteRendererArray.Length; i ++)
                    mSpriteRendererArray[i].enabled = true;

            }
            
        }
	}

    //
	public void Update()
	{
        //
        if(mIsActive == false)
			return;


        //
        if(mPercChanger_Bar.updateDampening(mPercChanger_Bar.mTarget <= 0.0f ? 0.1f : 1f) == true)
        {
            //
            sync();
        }else{
            //
            if(mCreatedFromPool == true && mPercChanger_Bar.mTarget == 0.0f)
            {
                // A pooled bar whose fill reached zero and has nothing left to ease returns itself
                // to the pool.
                setActive(false);
            }
        }

    }

}
