/*
 * Drives the per-profession panels of a crafting window. Each subclass fills the shared window's
 * title, confirm button, action button and minigame label texts from cLanguage in setAsActive, and
 * plays Spine animations on numbered tracks through the one cSpineHelper built in Awake.
 * setWindowItemSlotButtonsAtCorrectPositions copies the slot layout authored under the module's
 * itemSlotContainer child onto the window's item slot buttons. The animation hooks are virtual and
 * empty in the base: idle and active states take a firstTime flag, animation_DoAction plays
 * one-shot animations, and animation_SyncMinigame compares the recipe's current bar value with its
 * two thresholds to pick a slow, normal or fast animation.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using TMPro;

/// <summary>
/// Base component for the modules below. Awake requires a child named itemSlotContainer, and uses a
/// child named spine that holds a SkeletonGraphic if there is one.
/// </summary>
public class cWindow_CraftingModule : MonoBehaviour
{

    //  Every module has an ItemSlotContainer to specify where the item slots should be.
    //
    //  Example: Smelting has 3 slots.
    //     Edit the ItemSlotContainer in the Smelting module in the editor, and move the item slots so that it's in correct-looking positions.
    //  

    [System.NonSerialized] public cSpineHelper mSpineHelper_Main;
    /// <summary>
    /// Starts at 1, but Awake replaces it with the container's child count. The editor layout, not
    /// code, therefore sets how many slots a module uses.
    /// </summary>
    [System.NonSerialized] public int mItemSlotTotal = 1;
    /// <summary>
    /// Its children serve only as position markers: child i gives the position of window slot i.
    /// </summary>
    [System.NonSerialized] public Transform mTransform_ItemSlotContainer;
    
    #region EDITOR

    /// <summary>
    /// Handed to the window's minigame bar whenever this module's slot layout is applied, so each
    /// module can show its own bar art.
    /// </summary>
    public Sprite mSprite_MinigameBar;


    #endregion

    public void Awake()
    {
        // Without a child named spine the helper stays null. The idle and active overrides test
        // for that before playing.
        Transform lTransform = transform.Find("spine");
        if (lTransform)
        {
            // anim_HandleEvent is passed as the event callback, so events the helper forwards go
            // to that handler.
            mSpineHelper_Main = new cSpineHelper(lTransform.GetComponent<SkeletonGraphic>(), anim_HandleEvent);
        }
        // This child is required. If it is missing, reading childCount on the null result throws
        // and the module never gets its slot count.
        mTransform_ItemSlotContainer = transform.Find("itemSlotContainer");
        mItemSlotTotal = mTransform_ItemSlotContainer.childCount;
    }

    public virtual void setAsActive(cWindow_Crafting w)
    { }

    /// <summary>
    /// Only hides; it never activates exceptionIn, so the chosen module must be enabled separately.
    /// Calling it on every module with the same argument leaves at most that one visible among
    /// them.
    /// </summary>
    public void setAsInactive_IfNot(cWindow_CraftingModule exceptionIn)
    {
        if (this != exceptionIn)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Example: with 3 container children and 5 window slots, slots 0 to 2 move to the children's
    /// local positions and are shown, while 3 and 4 are hidden. The window's slot count is set to
    /// the module total even if the window has fewer buttons, and then the extra markers go unused.
    /// </summary>
    public void setWindowItemSlotButtonsAtCorrectPositions(cWindow_Crafting w)
    {
        w.mCrafting_MinigameBar.sprite = mSprite_MinigameBar;
        w.mItemDataSlots.mCurrentTotalSlots = mItemSlotTotal;
        // The loop runs over the window's buttons, not the markers, and tests i against the total
        // first, so GetChild is only reached for indices below both counts.
        for (int i = 0; i < w.mInvSlots.Length; ++i)
        {
            if (i < mItemSlotTotal)
            {
                // Only the local position is copied. Markers and buttons therefore line up on
                // screen only when their parents share the same space.
                w.mInvSlots[i].mRectTransform.localPosition = mTransform_ItemSlotContainer.GetChild(i).transform.localPosition;
                w.mInvSlots[i].setActive(true);
            }
            else
            {
                w.mInvSlots[i].setActive(false);
            }
        }
    }

    /// <summary>
    /// Per-module hooks. The base versions do nothing, so a module that skips an override, such as
    /// Cooking for animation_SyncMinigame, shows no change for that call.
    /// </summary>
    public virtual void animation_SetIdle(bool firstTime)
    {

    }
    public virtual void animation_SetActive(bool firstTime)
    {

    }
    public virtual void animation_DoAction()
    {

    }
    public virtual void animation_SyncMinigame(cRecipeActivity r)
    {

    }

    #region SPINE_EVENT_HANDLER

    /// <summary>
    /// Non-virtual and empty, so Spine events the helper passes in have no effect, and subclasses
    /// cannot override this handler.
    /// </summary>
    public void anim_HandleEvent(Spine.TrackEntry trackEntry, Spine.Event e)
    {
    }

    #endregion
}

/// <summary>
/// Layers four Spine tracks: background glow, a main and a sub track for the spinning top, and a
/// superglow track. The sub track carries the spin animation that the minigame changes.
/// </summary>
public class cWindow_CraftingModule_Alchemy : cWindow_CraftingModule
{
    public const int SPINETRACK_BKG = 0;
    public const int SPINETRACK_SPINNINGTOP_MAIN = 1;
    public const int SPINETRACK_SPINNINGTOP_SUB = 2;
    public const int SPINETRACK_SUPERGLOW = 3;

    public const string SPINEANIM_BKG_IDLE = "glow_Idle";
    public const string SPINEANIM_BKG_ACTIVE = "glow_Active";
    public const string SPINEANIM_SUPERGLOW_ACTIVATE = "superglow_Activate";
    public const string SPINEANIM_SUPERGLOW_FLICK = "superglow_Flick";

    /// <summary>
    /// Every setAsActive follows the same order: title, confirm button text, action button text,
    /// then the three bar labels.
    /// </summary>
    public override void setAsActive(cWindow_Crafting w)
    {
        w.setTitle(cLanguage.CRAFT_WINDOWTITLE_ALCHEMY);
        w.mButton_Confirm.mTMP.text = cLanguage.CRAFT_STARTBUTTON_ALCHEMY;
        // Passed by ref, so the cLanguage field itself is handed to setText rather than a copy of
        // its value.
        w.mCrafting_Action.setText(ref cLanguage.CRAFT_MINIGAME_ALCHEMY_ACTIONBUTTON);
        // The labels are optional. Unity's implicit bool conversion skips unassigned or destroyed
        // labels instead of throwing.
        if (w.mCrafting_Minigame_Text_Low)
        {
            w.mCrafting_Minigame_Text_Low.text = cLanguage.CRAFT_MINIGAME_ALCHEMY_LOW;
        }
        if (w.mCrafting_Minigame_Text_Mid)
        {
            w.mCrafting_Minigame_Text_Mid.text = cLanguage.CRAFT_MINIGAME_ALCHEMY_MID;
        }
        if (w.mCrafting_Minigame_Text_High)
        {
            w.mCrafting_Minigame_Text_High.text = cLanguage.CRAFT_MINIGAME_ALCHEMY_HIGH;
        }
    }

    public override void animation_SetIdle(bool firstTime)
    {
        if (mSpineHelper_Main != null)
        {
            mSpineHelper_Main.play(SPINEANIM_BKG_IDLE, true, SPINETRACK_BKG);
            // Only the main top track gets the longer argument list. Its last value is 0.1 on the
            // first call and 1 afterwards, and the other modules use the same pattern on their
            // tool track.
            mSpineHelper_Main.play("top_Idle", true, SPINETRACK_SPINNINGTOP_MAIN, true, false, true, 1, false, (firstTime ? 0.1f : 1));
            // The sub track gets top_SpinStop here. animation_SetActive and animation_SyncMinigame
            // later play other spin animations on this same track, replacing it.
            mSpineHelper_Main.play("top_SpinStop", true, SPINETRACK_SPINNINGTOP_SUB);
        }
    }
    public override void animation_SetActive(bool firstTime)
    {
        if (mSpineHelper_Main != null)
        {
            mSpineHelper_Main.play(SPINEANIM_BKG_ACTIVE, true, SPINETRACK_BKG);
            mSpineHelper_Main.play("top_Active", true, SPINETRACK_SPINNINGTOP_MAIN);
            mSpineHelper_Main.play("top_SpinNormal", true, SPINETRACK_SPINNINGTOP_SUB);
            // The superglow activation plays only when firstTime is true. Later calls do not touch
            // the superglow track.
            if (firstTime)
            {
                mSpineHelper_Main.play(SPINEANIM_SUPERGLOW_ACTIVATE, false, SPINETRACK_SUPERGLOW);
            }
        }
    }
    /// <summary>
    /// Unlike the idle and active methods, this does not test for a missing helper. It relies on
    /// Awake having found the spine child.
    /// </summary>
    public override void animation_DoAction()
    {
        mSpineHelper_Main.play(SPINEANIM_SUPERGLOW_FLICK, false, SPINETRACK_SUPERGLOW);
    }
    public override void animation_SyncMinigame(cRecipeActivity r)
    {
        // Boundaries count as out of range. With thresholds 0.3 and 0.7, a value of 0.3 picks
        // top_SpinSlow, 0.5 picks top_SpinNormal and 0.7 picks top_SpinFast. The low test runs
        // first, so if the thresholds overlap, the slow animation wins.
        if (r.mMinigamePercChanger.mCurrent <= r.mBar_Threshold_TooLow)
        {
            mSpineHelper_Main.play("top_SpinSlow", true, SPINETRACK_SPINNINGTOP_SUB);
        }
        else if (r.mMinigamePercChanger.mCurrent >= r.mBar_Threshold_TooHigh)
        {
            mSpineHelper_Main.play("top_SpinFast", true, SPINETRACK_SPINNINGTOP_SUB);
        }
        else
        {
            mSpineHelper_Main.play("top_SpinNormal", true, SPINETRACK_SPINNINGTOP_SUB);
        }
    }
}

/// <summary>
/// Animates a hammer on track 1 and superglow on track 3.
/// </summary>
public class cWindow_CraftingModule_ArmourSmith : cWindow_CraftingModule
{
    public const int SPINETRACK_BKG = 0;
    public const int SPINETRACK_HAMMER = 1;
    public const int SPINETRACK_SUPERGLOW = 3;

    public const string SPINEANIM_SUPERGLOW_ACTIVATE = "superglow_Activate";
    public const string SPINEANIM_SUPERGLOW_FLICK = "superglow_Flick";
    public const string SPINEANIM_SUPERGLOW_IDLE = "superglow_Idle";

    public override void setAsActive(cWindow_Crafting w)
    {
        w.setTitle(cLanguage.CRAFT_WINDOWTITLE_ARMOURSMITH);
        w.mButton_Confirm.mTMP.text = cLanguage.CRAFT_STARTBUTTON_ARMOURSMITH;
        w.mCrafting_Action.setText(ref cLanguage.CRAFT_MINIGAME_ARMOURSMITH_ACTIONBUTTON);
        if (w.mCrafting_Minigame_Text_Low)
        {
            w.mCrafting_Minigame_Text_Low.text = cLanguage.CRAFT_MINIGAME_ARMOURSMITH_LOW;
        }
        if (w.mCrafting_Minigame_Text_Mid)
        {
            w.mCrafting_Minigame_Text_Mid.text = cLanguage.CRAFT_MINIGAME_ARMOURSMITH_MID;
        }
        if (w.mCrafting_Minigame_Text_High)
        {
            w.mCrafting_Minigame_Text_High.text = cLanguage.CRAFT_MINIGAME_ARMOURSMITH_HIGH;
        }
    }

    public override void animation_SetIdle(bool firstTime)
    {
        if (mSpineHelper_Main != null)
        {
            // Only the hammer and superglow tracks are set here; nothing is played on track 0.
            mSpineHelper_Main.play("hammer_Idle", true, SPINETRACK_HAMMER, true, false, true, 1, false, (firstTime ? 0.1f : 1));
            mSpineHelper_Main.play(SPINEANIM_SUPERGLOW_IDLE, false, SPINETRACK_SUPERGLOW);
        }
    }
    public override void animation_SetActive(bool firstTime)
    {
        if (mSpineHelper_Main != null)
        {
            mSpineHelper_Main.play("hammer_Active", true, SPINETRACK_HAMMER);
            if (firstTime)
            {
                mSpineHelper_Main.play(SPINEANIM_SUPERGLOW_ACTIVATE, false, SPINETRACK_SUPERGLOW);
            }
        }
    }
    public override void animation_DoAction()
    {
        // hammer_Active is queued on the same track behind the one-shot hammer_Action. The
        // superglow flick is played separately on its own track.
        mSpineHelper_Main.play("hammer_Action", false, SPINETRACK_HAMMER, false, false, true, 1, false, 0.2f);
        mSpineHelper_Main.queue("hammer_Active", true, SPINETRACK_HAMMER);
        mSpineHelper_Main.play(SPINEANIM_SUPERGLOW_FLICK, false, SPINETRACK_SUPERGLOW);
    }
    /// <summary>
    /// Empty, so the armoursmith animations ignore the bar value.
    /// </summary>
    public override void animation_SyncMinigame(cRecipeActivity r)
    {

    }
}

/// <summary>
/// Puts superglow on track 2 rather than 3. It has no animation_SyncMinigame override, so the
/// inherited empty one applies.
/// </summary>
public class cWindow_CraftingModule_Cooking : cWindow_CraftingModule
{
    public const int SPINETRACK_BKG = 0;
    public const int SPINETRACK_PAN = 1;
    public const int SPINETRACK_SUPERGLOW = 2;

    public const string SPINEANIM_BKG_IDLE = "glow_Idle";
    public const string SPINEANIM_BKG_ACTIVE = "glow_Active";
    public const string SPINEANIM_PAN_IDLE = "pan_Idle";
    public const string SPINEANIM_PAN_ACTIVE = "pan_Active";
    public const string SPINEANIM_PAN_ACTION = "pan_Flick";
    public const string SPINEANIM_SUPERGLOW_ACTIVATE = "superglow_Activate";
    public const string SPINEANIM_SUPERGLOW_FLICK = "superglow_Flick";

    public override void setAsActive(cWindow_Crafting w)
    {
        w.setTitle(cLanguage.CRAFT_WINDOWTITLE_COOKING);
        w.mButton_Confirm.mTMP.text = cLanguage.CRAFT_STARTBUTTON_COOKING;
        w.mCrafting_Action.setText(ref cLanguage.CRAFT_MINIGAME_COOKING_ACTIONBUTTON);
        if (w.mCrafting_Minigame_Text_Low)
        {
            w.mCrafting_Minigame_Text_Low.text = cLanguage.CRAFT_MINIGAME_COOKING_LOW;
        }
        if (w.mCrafting_Minigame_Text_Mid)
        {
            w.mCrafting_Minigame_Text_Mid.text = cLanguage.CRAFT_MINIGAME_COOKING_MID;
        }
        if (w.mCrafting_Minigame_Text_High)
        {
            w.mCrafting_Minigame_Text_High.text = cLanguage.CRAFT_MINIGAME_COOKING_HIGH;
        }
    }
    /// <summary>
    /// Plays nothing on the superglow track and passes no firstTime-dependent argument, so
    /// firstTime has no effect here.
    /// </summary>
    public override void animation_SetIdle(bool firstTime)
    {
        if (mSpineHelper_Main != null)
        {
            mSpineHelper_Main.play(SPINEANIM_BKG_IDLE, true, SPINETRACK_BKG);
            mSpineHelper_Main.play(SPINEANIM_PAN_IDLE, true, SPINETRACK_PAN);
        }
    }
    public override void animation_SetActive(bool firstTime)
    {
        if (mSpineHelper_Main != null)
        {
            mSpineHelper_Main.play(SPINEANIM_BKG_ACTIVE, true, SPINETRACK_BKG);
            mSpineHelper_Main.play(SPINEANIM_PAN_ACTIVE, true, SPINETRACK_PAN);
            if (firstTime)
            {
                mSpineHelper_Main.play(SPINEANIM_SUPERGLOW_ACTIVATE, false, SPINETRACK_SUPERGLOW);
            }
        }
    }
    public override void animation_DoAction()
    {
        // pan_Flick plays once on the pan track with pan_Active queued behind it on that track,
        // while the superglow flick runs on track 2.
        mSpineHelper_Main.play(SPINEANIM_PAN_ACTION, false, SPINETRACK_PAN, false, false, true, 1, false, 0.2f);
        mSpineHelper_Main.queue(SPINEANIM_PAN_ACTIVE, true, SPINETRACK_PAN);
        mSpineHelper_Main.play(SPINEANIM_SUPERGLOW_FLICK, false, SPINETRACK_SUPERGLOW);
    }
}

/// <summary>
/// Track 0 holds the gem rather than a background, and the tongues track carries the action.
/// </summary>
public class cWindow_CraftingModule_JewelCraft : cWindow_CraftingModule
{
    public const int SPINETRACK_GEM = 0;
    public const int SPINETRACK_TONGUES = 1;
    public const int SPINETRACK_SUPERGLOW = 3;

    public const string SPINEANIM_SUPERGLOW_ACTIVATE = "superglow_Activate";
    public const string SPINEANIM_SUPERGLOW_FLICK = "superglow_Flick";
    public const string SPINEANIM_SUPERGLOW_IDLE = "superglow_Idle";

    public override void setAsActive(cWindow_Crafting w)
    {
        w.setTitle(cLanguage.CRAFT_WINDOWTITLE_JEWELCRAFT);
        w.mButton_Confirm.mTMP.text = cLanguage.CRAFT_STARTBUTTON_JEWELCRAFT;
        w.mCrafting_Action.setText(ref cLanguage.CRAFT_MINIGAME_JEWELCRAFT_ACTIONBUTTON);
        if (w.mCrafting_Minigame_Text_Low)
        {
            w.mCrafting_Minigame_Text_Low.text = cLanguage.CRAFT_MINIGAME_JEWELCRAFT_LOW;
        }
        if (w.mCrafting_Minigame_Text_Mid)
        {
            w.mCrafting_Minigame_Text_Mid.text = cLanguage.CRAFT_MINIGAME_JEWELCRAFT_MID;
        }
        if (w.mCrafting_Minigame_Text_High)
        {
            w.mCrafting_Minigame_Text_High.text = cLanguage.CRAFT_MINIGAME_JEWELCRAFT_HIGH;
        }
    }
    public override void animation_SetIdle(bool firstTime)
    {
        if (mSpineHelper_Main != null)
        {
            mSpineHelper_Main.play("gem_Idle", true, SPINETRACK_GEM);
            // As in the other modules, the tool track gets the extra arguments whose last value
            // depends on firstTime. The gem track is played with the short form.
            mSpineHelper_Main.play("tongues_Idle", true, SPINETRACK_TONGUES, true, false, true, 1, false, (firstTime ? 0.1f : 1));
            mSpineHelper_Main.play(SPINEANIM_SUPERGLOW_IDLE, false, SPINETRACK_SUPERGLOW);
        }
    }
    public override void animation_SetActive(bool firstTime)
    {
        if (mSpineHelper_Main != null)
        {
            mSpineHelper_Main.play("gem_Active", true, SPINETRACK_GEM);
            mSpineHelper_Main.play("tongues_Active", true, SPINETRACK_TONGUES);
            if (firstTime)
            {
                mSpineHelper_Main.play(SPINEANIM_SUPERGLOW_ACTIVATE, false, SPINETRACK_SUPERGLOW);
            }
        }
    }
    public override void animation_DoAction()
    {
        // tongues_Active is queued behind tongues_Action on the tongues track. The gem track is
        // left as animation_SetActive set it.
        mSpineHelper_Main.play("tongues_Action", false, SPINETRACK_TONGUES, false, false, true, 1, false, 0.2f);
        mSpineHelper_Main.queue("tongues_Active", true, SPINETRACK_TONGUES);
        mSpineHelper_Main.play(SPINEANIM_SUPERGLOW_FLICK, false, SPINETRACK_SUPERGLOW);
    }
    public override void animation_SyncMinigame(cRecipeActivity r)
    {

    }
}

/// <summary>
/// DoAction only flicks the superglow. Loom speed comes from animation_SyncMinigame, which replays
/// loom variants on the loom track.
/// </summary>
public class cWindow_CraftingModule_MagicWeaving : cWindow_CraftingModule
{
    public const int SPINETRACK_BKG = 0;
    public const int SPINETRACK_LOOM = 1;
    public const int SPINETRACK_SUPERGLOW = 3;

    public const string SPINEANIM_SUPERGLOW_ACTIVATE = "superglow_Activate";
    public const string SPINEANIM_SUPERGLOW_FLICK = "superglow_Flick";
    public const string SPINEANIM_SUPERGLOW_IDLE = "superglow_Idle";

    public override void setAsActive(cWindow_Crafting w)
    {
        w.setTitle(cLanguage.CRAFT_WINDOWTITLE_MAGICWEAVING);
        w.mButton_Confirm.mTMP.text = cLanguage.CRAFT_STARTBUTTON_MAGICWEAVING;
        w.mCrafting_Action.setText(ref cLanguage.CRAFT_MINIGAME_MAGICWEAVING_ACTIONBUTTON);
        if (w.mCrafting_Minigame_Text_Low)
        {
            w.mCrafting_Minigame_Text_Low.text = cLanguage.CRAFT_MINIGAME_MAGICWEAVING_LOW;
        }
        if (w.mCrafting_Minigame_Text_Mid)
        {
            w.mCrafting_Minigame_Text_Mid.text = cLanguage.CRAFT_MINIGAME_MAGICWEAVING_MID;
        }
        if (w.mCrafting_Minigame_Text_High)
        {
            w.mCrafting_Minigame_Text_High.text = cLanguage.CRAFT_MINIGAME_MAGICWEAVING_HIGH;
        }
    }
    public override void animation_SetIdle(bool firstTime)
    {
        if (mSpineHelper_Main != null)
        {
            mSpineHelper_Main.play("loom_Idle", true, SPINETRACK_LOOM, true, false, true, 1, false, (firstTime ? 0.1f : 1));
            mSpineHelper_Main.play(SPINEANIM_SUPERGLOW_IDLE, false, SPINETRACK_SUPERGLOW);
        }
    }
    public override void animation_SetActive(bool firstTime)
    {
        if (mSpineHelper_Main != null)
        {
            mSpineHelper_Main.play("loom_Active", true, SPINETRACK_LOOM);
            if (firstTime)
            {
                mSpineHelper_Main.play(SPINEANIM_SUPERGLOW_ACTIVATE, false, SPINETRACK_SUPERGLOW);
            }
        }
    }
    public override void animation_DoAction()
    {
        mSpineHelper_Main.play(SPINEANIM_SUPERGLOW_FLICK, false, SPINETRACK_SUPERGLOW);
    }

    public override void animation_SyncMinigame(cRecipeActivity r)
    {
        // Uses the same threshold rule as Alchemy, but on the loom track itself. The in-range case
        // replays loom_Active, the animation that animation_SetActive already put on this track.
        if (r.mMinigamePercChanger.mCurrent <= r.mBar_Threshold_TooLow)
        {
            mSpineHelper_Main.play("loom_ActiveSlow", true, SPINETRACK_LOOM);
        }
        else if (r.mMinigamePercChanger.mCurrent >= r.mBar_Threshold_TooHigh)
        {
            mSpineHelper_Main.play("loom_ActiveFast", true, SPINETRACK_LOOM);
        }
        else
        {
            mSpineHelper_Main.play("loom_Active", true, SPINETRACK_LOOM);
        }
    }
}

/// <summary>
/// Animates a background glow on track 0, bellows on track 1 and superglow on track 3.
/// </summary>
public class cWindow_CraftingModule_Smelting : cWindow_CraftingModule
{
    public const int SPINETRACK_BKG = 0;
    public const int SPINETRACK_BELLOWS = 1;
    public const int SPINETRACK_SUPERGLOW = 3;

    public const string SPINEANIM_BKG_IDLE = "glow_Idle";
    public const string SPINEANIM_BKG_ACTIVE = "glow_Active";
    public const string SPINEANIM_SUPERGLOW_ACTIVATE = "superglow_Activate";
    public const string SPINEANIM_SUPERGLOW_FLICK = "superglow_Flick";
    public const string SPINEANIM_SUPERGLOW_IDLE = "superglow_Idle";

    public override void setAsActive(cWindow_Crafting w)
    {
        w.setTitle(cLanguage.CRAFT_WINDOWTITLE_SMELTING);
        w.mButton_Confirm.mTMP.text = cLanguage.CRAFT_STARTBUTTON_SMELTING;
        w.mCrafting_Action.setText(ref cLanguage.CRAFT_MINIGAME_SMELTING_ACTIONBUTTON);
        if (w.mCrafting_Minigame_Text_Low)
        {
            w.mCrafting_Minigame_Text_Low.text = cLanguage.CRAFT_MINIGAME_SMELTING_LOW;
        }
        if (w.mCrafting_Minigame_Text_Mid)
        {
            w.mCrafting_Minigame_Text_Mid.text = cLanguage.CRAFT_MINIGAME_SMELTING_MID;
        }
        if (w.mCrafting_Minigame_Text_High)
        {
            w.mCrafting_Minigame_Text_High.text = cLanguage.CRAFT_MINIGAME_SMELTING_HIGH;
        }
    }
    public override void animation_SetIdle(bool firstTime)
    {
        if (mSpineHelper_Main != null)
        {
            mSpineHelper_Main.play(SPINEANIM_BKG_IDLE, true, SPINETRACK_BKG);
            // The bellows track gets the firstTime-dependent last argument, 0.1 on the first call
            // and 1 afterwards.
            mSpineHelper_Main.play("bellow_Idle", true, SPINETRACK_BELLOWS, true, false, true, 1, false, (firstTime ? 0.1f : 1));
            mSpineHelper_Main.play(SPINEANIM_SUPERGLOW_IDLE, false, SPINETRACK_SUPERGLOW);
        }
    }
    public override void animation_SetActive(bool firstTime)
    {
        if (mSpineHelper_Main != null)
        {
            mSpineHelper_Main.play(SPINEANIM_BKG_ACTIVE, true, SPINETRACK_BKG);
            mSpineHelper_Main.play("bellow_Active", true, SPINETRACK_BELLOWS);
            if (firstTime)
            {
                mSpineHelper_Main.play(SPINEANIM_SUPERGLOW_ACTIVATE, false, SPINETRACK_SUPERGLOW);
            }
        }
    }
    public override void animation_DoAction()
    {
        // bellow_Active is queued behind bellow_Blow on the bellows track, so both share track 1
        // while the superglow flick uses track 3.
        mSpineHelper_Main.play("bellow_Blow", false, SPINETRACK_BELLOWS, false, false, true, 1, false, 0.2f);
        mSpineHelper_Main.queue("bellow_Active", true, SPINETRACK_BELLOWS);
        mSpineHelper_Main.play(SPINEANIM_SUPERGLOW_FLICK, false, SPINETRACK_SUPERGLOW);
    }
    public override void animation_SyncMinigame(cRecipeActivity r)
    {

    }
}

/// <summary>
/// Uses the same hammer and superglow tracks as ArmourSmith, plus an anvil animation on track 0.
/// </summary>
public class cWindow_CraftingModule_WeaponSmith : cWindow_CraftingModule
{
    public const int SPINETRACK_BKG = 0;
    public const int SPINETRACK_HAMMER = 1;
    public const int SPINETRACK_SUPERGLOW = 3;

    public const string SPINEANIM_SUPERGLOW_ACTIVATE = "superglow_Activate";
    public const string SPINEANIM_SUPERGLOW_FLICK = "superglow_Flick";
    public const string SPINEANIM_SUPERGLOW_IDLE = "superglow_Idle";

    public override void setAsActive(cWindow_Crafting w)
    {
        w.setTitle(cLanguage.CRAFT_WINDOWTITLE_WEAPONSMITH);
        w.mButton_Confirm.mTMP.text = cLanguage.CRAFT_STARTBUTTON_WEAPONSMITH;
        w.mCrafting_Action.setText(ref cLanguage.CRAFT_MINIGAME_WEAPONSMITH_ACTIONBUTTON);
        if (w.mCrafting_Minigame_Text_Low)
        {
            w.mCrafting_Minigame_Text_Low.text = cLanguage.CRAFT_MINIGAME_WEAPONSMITH_LOW;
        }
        if (w.mCrafting_Minigame_Text_Mid)
        {
            w.mCrafting_Minigame_Text_Mid.text = cLanguage.CRAFT_MINIGAME_WEAPONSMITH_MID;
        }
        if (w.mCrafting_Minigame_Text_High)
        {
            w.mCrafting_Minigame_Text_High.text = cLanguage.CRAFT_MINIGAME_WEAPONSMITH_HIGH;
        }
    }
    public override void animation_SetIdle(bool firstTime)
    {
        if (mSpineHelper_Main != null)
        {
            mSpineHelper_Main.play("anvil_Idle", true, SPINETRACK_BKG);
            mSpineHelper_Main.play("hammer_Idle", true, SPINETRACK_HAMMER, true, false, true, 1, false, (firstTime ? 0.1f : 1));
            mSpineHelper_Main.play(SPINEANIM_SUPERGLOW_IDLE, false, SPINETRACK_SUPERGLOW);
        }
    }
    public override void animation_SetActive(bool firstTime)
    {
        if (mSpineHelper_Main != null)
        {
            // anvil_Idle stays on track 0 in both idle and active states; only the hammer track
            // differs between them.
            mSpineHelper_Main.play("anvil_Idle", true, SPINETRACK_BKG);
            mSpineHelper_Main.play("hammer_Active", true, SPINETRACK_HAMMER);
            if (firstTime)
            {
                mSpineHelper_Main.play(SPINEANIM_SUPERGLOW_ACTIVATE, false, SPINETRACK_SUPERGLOW);
            }
        }
    }
    public override void animation_DoAction()
    {
        mSpineHelper_Main.play("hammer_Action", false, SPINETRACK_HAMMER, false, false, true, 1, false, 0.2f);
        mSpineHelper_Main.queue("hammer_Active", true, SPINETRACK_HAMMER);
        mSpineHelper_Main.play(SPINEANIM_SUPERGLOW_FLICK, false, SPINETRACK_SUPERGLOW);
    }

    /// <summary>
    /// Empty, so the weaponsmith animations ignore the bar value.
    /// </summary>
    public override void animation_SyncMinigame(cRecipeActivity r)
    {

    }
}
