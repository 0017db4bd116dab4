/*
 * Shows one or two interaction prompts, each with the key sprite of its input, plus an optional
 * toggle row. The panel starts hidden. Each setCurrentText call activates it, fills the rows
 * through sync and plays a squeeze animation. In two-player mode the panel shifts toward its
 * player's side unless the other player has a window open.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class cWindow_InteractionDescription : cWindow
{
	private void Awake()
	{
		this.mOriginalLocalScale = base.transform.localScale;
		// The panel starts hidden until the first setCurrentText call.
		this.gameObject.SetActive(false);
		this.mWindowType = cWindow.WINDOWTYPE_PASSIVE;
	}

	private void Start()
	{
	}

	public override void fullyInit()
	{
		if (this.mHasFullyInit)
		{
			return;
		}
		this.mHasFullyInit = true;
		this.mPositionAnchorX = 0.5f;
		this.mPositionAnchorY = 0.8f;
		this.windowPosition_Set();
		// Builds the backdrop from the child object named "backdrop".
		base.backdrop_Create(base.transform.Find("backdrop"), null);
		this.mUnityAnimationHelper = new cUnityAnimationHelper(base.GetComponent<Animator>());
		this.buttons_RecalcAllPixelSizes();
	}

	public void setCurrentText(string textIn, bool toggleEnabled)
	{
		this.setActive(true, true);
		this.sync(new string[]
		{
			textIn
		}, new Sprite[]
		{
			this.mLinkedPlayer.mInputManager_Mem.buttonWrapper_GetSprite_Interact()
		}, toggleEnabled);
		this.mUnityAnimationHelper.play("interactionSqueeze", false, false, 0, true, false);
	}

	public void setCurrentText(string textIn, string textAlternateIn, bool toggleEnabled)
	{
		this.setActive(true, true);
		this.sync(new string[]
		{
			textIn,
			textAlternateIn
		}, new Sprite[]
		{
			this.mLinkedPlayer.mInputManager_Mem.buttonWrapper_GetSprite_Interact(),
			this.mLinkedPlayer.mInputManager_Mem.buttonWrapper_GetSprite_Interact_Alternative()
		}, toggleEnabled);
		this.mUnityAnimationHelper.play("interactionSqueeze", false, false, 0, true, false);
	}

	public override void onActivated()
	{
		this.mUnityAnimationHelper.play("interactionDescription_FadeIn", false, false, 1, true, false);
	}

	public override void onDeactivated()
	{
	}

	public void syncFor2PlayerModeChange(bool isMainPlayer)
	{
		this.fullyInit();
		float previousAnchorX = this.mPositionAnchorX;
		if (cPlayer.m2PlayerModeActive)
		{
			cPlayer otherPlayer = cPlayer.getOtherPlayer(this.mLinkedPlayer);
			// When the other player has a window open, the panel is centred. Otherwise it sits at
			// 0.3 for the main player and 0.7 for the other.
			if (otherPlayer != null && otherPlayer.mIsActive_ && otherPlayer.mPlayerWindow != null && otherPlayer.mPlayerWindow.mAreAnyPlayerWindowsOpen)
			{
				this.mPositionAnchorX = 0.5f;
			}
			else
			{
				this.mPositionAnchorX = 0.5f + ((!isMainPlayer) ? 0.2f : -0.2f);
			}
		}
		else
		{
			this.mPositionAnchorX = 0.5f;
		}
		// The window is only moved when the anchor actually changed.
		if (previousAnchorX != this.mPositionAnchorX)
		{
			this.windowPosition_Set();
		}
	}

	private void sync(string[] textIn, Sprite[] keyButtonSpritesIn, bool canToggle)
	{
		this.fullyInit();
		this.syncFor2PlayerModeChange(this.mLinkedPlayer.isMainPlayer());
		int slotIndex = 0;
		for (int i = 0; i < textIn.Length; i++)
		{
			// Empty strings are skipped, so rows stay packed. Text is written to row slotIndex,
			// but its sprite is taken from index i. For example, with texts "" and "Open", "Open"
			// goes into row 0 with sprite 1.
			if (!(textIn[i] == ""))
			{
				string prompt = textIn[i];
				this.syncSet(this.mText[slotIndex], ref prompt, (this.mKeyIcon == null) ? null : this.mKeyIcon[slotIndex], keyButtonSpritesIn[i]);
				slotIndex++;
			}
		}
		// The toggle row goes in the next free row after the prompts.
		if (canToggle)
		{
			string toggleText = cLanguage.INTERACTION_TOGGLE;
			this.syncSet(this.mText[slotIndex], ref toggleText, this.mKeyIcon[slotIndex], this.mLinkedPlayer.mInputManager_Mem.buttonWrapper_GetSprite_InteractionToggle());
			slotIndex++;
		}
		for (int j = slotIndex; j < this.mText.Length; j++)
		{
			this.mText[j].enabled = false;
			if (this.mKeyIcon != null)
			{
				this.mKeyIcon[j].enabled = false;
			}
		}
		for (int k = 0; k < this.mBackground.Length; k++)
		{
			// Enables only the background that matches the last filled row. Two rows enable
			// background 1, and zero rows enable none.
			this.mBackground[k].enabled = (k == slotIndex - 1);
		}
	}

	private void syncSet(TextMeshProUGUI textIn, ref string textStringIn, Image keyImageIn, Sprite keyButtonSpriteIn)
	{
		textIn.text = textStringIn;
		textIn.enabled = true;
		if (keyImageIn)
		{
			keyImageIn.sprite = keyButtonSpriteIn;
			if (keyButtonSpriteIn == null)
			{
				keyImageIn.enabled = false;
			}
			else
			{
				keyImageIn.enabled = true;
				textIn.ForceMeshUpdate(true, false);
				// Places the key icon to the left of the centred text. The distance is half the
				// text width, plus 0.45 of half the scaled icon width, plus 5. Example: text 200
				// wide and an icon 40 wide at scale 1 give 100 + 9 + 5 = 114, so the icon sits at
				// x = -114.
				float x = textIn.textBounds.size.x;
				x *= 0.5f;
				x += keyImageIn.rectTransform.localScale.x * (keyImageIn.rectTransform.sizeDelta.x * 0.5f) * 0.45f;
				x += 5f;
				keyImageIn.rectTransform.localPosition = new Vector2(-x, keyImageIn.rectTransform.localPosition.y);
			}
		}
	}

	public override bool button_HandleClick(cGUIButton bIn, cClickInfo clickInfoIn)
	{
		return false;
	}

	public cUnityAnimationHelper mUnityAnimationHelper;

	public TextMeshProUGUI[] mText;

	public Image[] mKeyIcon;

	public Image[] mBackground;
}
