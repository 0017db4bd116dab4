/*
 * Shows a marker at a player-controlled entity that points along the combat input while combat is
 * held, fading its alpha in and out. Each frame, updateManual follows the entity, sets the
 * rotation, advances the alpha fade and recolours the two sprite renderers. Awake hides it at once
 * and keeps it across scene loads.
 */
using UnityEngine;

public class cPlayerHitDirection : MonoBehaviour
{

    private cColor mColor = new cColor(1,1,1,1);
    /// <summary>
    /// Alpha starts at 0; setVisible only moves its target, and updateManual steps the current
    /// value toward it.
    /// </summary>
    private cPercChanger mPercChanger_Alpha = new cPercChanger(0, 6f);  //change to variable sometiemss

    public SpriteRenderer mSpriteRenderer_Main;
    public SpriteRenderer mSpriteRenderer_Sub;

    public void Awake()
    {
        setVisible(false, true);
        DontDestroyOnLoad(this);
    }

    public void setColor(cColor c, bool syncNow = true)
    {
        mColor.copy(c);
        if (syncNow)
        {
            syncAlpha(true);
        }
    }

    public void setVisible(bool valIn, bool immediately)
    {
        if (valIn )
        {
            mPercChanger_Alpha.setTarget(1);
        }else
        {

            if (immediately)
            {
                mPercChanger_Alpha.setCurrentAndTarget_AsSame(0);
                syncAlpha(true);
            }else
            {
                mPercChanger_Alpha.setTarget(0);
            }
        }
    }

    public void syncAlpha(bool updateMainToo = true)
    {
        if(mSpriteRenderer_Main && updateMainToo) mSpriteRenderer_Main.color = new Color(mColor.mColor.r, mColor.mColor.g, mColor.mColor.b, mPercChanger_Alpha.mCurrent);
        // The sub sprite's alpha is scaled by the fast flicker's alpha mapped from 0..1 to 0.5..1,
        // e.g. current 0.8 with flicker alpha 0 gives 0.4.
        if(mSpriteRenderer_Sub) mSpriteRenderer_Sub.color = new Color(mColor.mColor.r, mColor.mColor.g, mColor.mColor.b, mPercChanger_Alpha.mCurrent * ((cColor.mFlickerColor_Fast.mColor.a * .5f + .5f)));
    }

    public void updateManual(cEntity e)
    {
        // Without an entity, a controlling player or its input manager, the marker hides at once
        // instead of fading.
        if(e == null || e.mControlledByPlayer == null || e.mControlledByPlayer.mInputManager_Mem==null)
        {
            setVisible(false, true);
            return;
        }

        //main player dir
        Vector2 dir = e.mControlledByPlayer.mInputManager_Mem.mCombatVector ;
        transform.position = e.transform.position;
        if (e.mControlledByPlayer.mInputManager_Mem.mCombatPressed)
        {

            setVisible(true, false);
            float angle = Mathf.Atan2(dir.y, dir.x);
            // Atan2 gives radians, which are turned into the degrees AngleAxis expects, then
            // offset by -90: input (0,1) gives 0° and input (1,0) gives -90°.
            transform.rotation = Quaternion.AngleAxis(-90 + angle * 57.29578f, Vector3.forward);
        }else
        {
            setVisible(false, false);
        }

        // The main renderer is recoloured only when updateLinear returns true; the sub renderer is
        // recoloured every frame so its flicker keeps moving.
        syncAlpha(mPercChanger_Alpha.updateLinear(Time.deltaTime));
    }

}
