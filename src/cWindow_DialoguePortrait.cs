/*
 * Shows one character portrait during dialogue through a single shared instance. The static
 * request picks a sprite from character data and fades it in, and the static requestClose fades it
 * out; Update then deactivates the window once the fade reaches zero opacity. SetAsTalking
 * switches a Spine animation between the talking and idle animations, but only when that state
 * changes. The static methods do nothing until an instance exists with its main image assigned.
 */
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class cWindow_DialoguePortrait : cWindow
{
	private void Awake()
	{
		// Awake registers this object as the shared instance, so the static calls can reach it
		// even after Start hides it.
		this.mOriginalLocalScale = base.transform.localScale;
		cWindow_DialoguePortrait.mSpecificClassInstance = this;
		this.mWindowType = cWindow.WINDOWTYPE_NONCRITICAL;
	}

	private void Start()
	{
		base.gameObject.SetActive(false);
	}

	public override void fullyInit()
	{
		if (this.mHasFullyInit)
		{
			return;
		}
		this.mHasFullyInit = true;
		this.mPositionAnchorX = 0.5f;
		this.mPositionAnchorY = 0.5f;
		this.windowPosition_Set();
		this.buttons_RecalcAllPixelSizes();
		this.initLayout();
	}

	public void initLayout()
	{
	}

	private void OnDestroy()
	{
		// Clears the shared reference only if it still points here, so destroying an older copy
		// leaves a newer registered instance in place.
		if (cWindow_DialoguePortrait.mSpecificClassInstance == this)
		{
			cWindow_DialoguePortrait.mSpecificClassInstance = null;
		}
	}

	public void anim_HandleEvent(TrackEntry trackEntry, Spine.Event e)
	{
		string name = e.Data.Name;
	}

	public override void onActivated()
	{
	}

	public override void onDeactivated()
	{
	}

	public static void SetAsTalking(bool valIn)
	{
		// Skips the call when the requested state equals the last one played, so calling this
		// every frame does not restart the animation.
		if (cWindow_DialoguePortrait.mSpecificClassInstance != null && cWindow_DialoguePortrait.mSpecificClassInstance.m_SpineHelper != null && cWindow_DialoguePortrait.mSpecificClassInstance.m_Spine_PreviousWasTalking != valIn)
		{
			cUtil.log("valIn ? SPINE_ANIM_TALKING : SPINE_ANIM_IDLE=" + (valIn ? "talking" : "idle"));
			cWindow_DialoguePortrait.mSpecificClassInstance.m_SpineHelper.play(valIn ? "talking" : "idle", true, 0, false, false, true, 1f, false, 1f, false);
			cWindow_DialoguePortrait.mSpecificClassInstance.m_Spine_PreviousWasTalking = valIn;
		}
	}

	public static void requestClose()
	{
		if (cWindow_DialoguePortrait.mSpecificClassInstance == null || cWindow_DialoguePortrait.mSpecificClassInstance.m_Image_Main == null)
		{
			return;
		}
		cWindow_DialoguePortrait.mSpecificClassInstance.requestClose_Sub();
	}

	private void requestClose_Sub()
	{
		if (!this.mIsActive)
		{
			return;
		}
		// Starts the fade out; the window stays active until Update sees the opacity reach 0 while
		// m_CloseAfterHidden is set.
		this.mCanvasGroupFader.requestHidden(false, 1f);
		this.m_CloseAfterHidden = true;
	}

	public static void request(cCharacterData charIn, int portraitVariationIn)
	{
		if (cWindow_DialoguePortrait.mSpecificClassInstance == null || cWindow_DialoguePortrait.mSpecificClassInstance.m_Image_Main == null)
		{
			return;
		}
		cWindow_DialoguePortrait.mSpecificClassInstance.requestSub(charIn, portraitVariationIn);
	}

	private void requestSub(cCharacterData charIn, int portraitVariationIn)
	{
		// Cancels any pending close, so a new request during a fade-out keeps the window open.
		this.m_CloseAfterHidden = false;
		this.fullyInit();
		Sprite sprite = null;
		if (charIn != null)
		{
			sprite = charIn.mCharacterNewData.GetSprite_DialogueSafe(portraitVariationIn);
		}
		if (sprite != null && !this.mIsActive)
		{
			this.setActive(true, true);
		}
		// The sprite is swapped and a fade requested only when it differs from the one already
		// shown, so asking for the same portrait again does not fade it again. When the lookup
		// yields null, the window fades out but is not marked for closing.
		if (this.m_CurrentlySyncedPortrait != sprite && sprite != null)
		{
			this.m_Image_Main.sprite = sprite;
			this.mCanvasGroupFader.requestFade();
		}
		if (sprite == null)
		{
			this.mCanvasGroupFader.requestHidden(false, 1f);
		}
		else
		{
			this.mCanvasGroupFader.requestVisible(false, 1f, 0f);
		}
		this.m_CurrentlySyncedPortrait = sprite;
	}

	public void sync()
	{
		if (!this.mIsActive)
		{
			return;
		}
		this.fullyInit();
	}

	public void Update()
	{
		base.Update();
		this.sync();
		// Deactivation needs both a close request and an opacity of 0, so a hide caused by a null
		// portrait leaves the window active.
		if (this.m_CloseAfterHidden && this.mCanvasGroupFader.mPercChanger_PageOpacity.mCurrent <= 0f)
		{
			this.setActive(false, true);
		}
	}

	public static cWindow_DialoguePortrait mSpecificClassInstance;

	public Image m_Image_Main;

	private bool m_CloseAfterHidden;

	private const string SPINE_ANIM_IDLE = "idle";

	private const string SPINE_ANIM_TALKING = "talking";

	public Transform m_SpineAnim;

	private cSpineHelper m_SpineHelper;

	private bool m_Spine_PreviousWasTalking;

	[HideInInspector]
	public Sprite m_CurrentlySyncedPortrait;
}
