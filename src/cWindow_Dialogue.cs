/*
 * Drives the dialogue box window. A Spine skeleton animates the box, name bars, input icon and
 * choice panel on separate tracks, while a TextMeshPro text reveals the current line one letter at
 * a time. Requests such as request_Dialogue, request_Hide and request_ForceHide move mCurrentState
 * between the hidden, showing, text-playing, finished and hiding states. Spine events routed to
 * anim_HandleEvent finish the show and hide transitions, start text playback and run a queued
 * cAction. updateManual2 advances the letter reveal, the name bars and the background blur fade
 * each frame. Choice slots live in cDialogueManager's static arrays; this window fills them with
 * buttons in fullyInit, links them for joypad navigation, and empties them on destroy.
 */
using Spine;
using Spine.Unity;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Works as a single shared instance: Awake stores it in mSpecificClassInstance, and static callers
/// reach the box through that field.
/// </summary>
public class cWindow_Dialogue : cWindow {
	/// <summary>
	/// Values for mCurrentState. setState is the only method here that writes them.
	/// </summary>
	public const int STATE_INACTIVE = 0;
	public const int STATE_HIDDEN = 1; //not "IsActive" or "DoingHideAnimation", not visible
	public const int STATE_DOINGSHOWANIMATION = 2;
	public const int STATE_SHOWING_PLAYINGTEXT = 3;
	public const int STATE_SHOWING_FINISHEDPLAYINGTEXT = 4;
	public const int STATE_WAITING = 5; //special state, it's showing, like 3&4, but doesn't use the Y downtime to do the display
	public const int STATE_DOINGHIDEANIMATION = 6;
	/// <summary>
	/// Starts at STATE_INACTIVE (0). request_Dialogue treats that like STATE_HIDDEN, so the first
	/// line always plays the show animation before its text.
	/// </summary>
	public int mCurrentState; //--[cWindow_Dialogue.STATE_...]

	//main
	public const string SPINEANIMNAME_MAIN_FORCEHIDDEN = "forceHidden";
	public const string SPINEANIMNAME_MAIN_HIDE = "hide";
	public const string SPINEANIMNAME_MAIN_SHOW = "show";

	//input
	public const int SPINETRACK_INPUTICON = 1;
	public const string SPINEANIMNAME_INPUTICON_SHOW = "inputIcon_Show";
	public const string SPINEANIMNAME_INPUTICON_HIDE = "inputIcon_Hide";
	private const int INPUTICONSTATE_NOTSET = 0;
	private const int INPUTICONSTATE_SHOWING = 1;
	private const int INPUTICONSTATE_HIDING = 2;
	/// <summary>
	/// Records the last icon animation requested, so the hide animation is only played when the
	/// icon was actually showing.
	/// </summary>
	private int mInputIconState;

	//namebox
	public const int SPINETRACK_NAMEBOX_ACTIVE = 4;
	public const string SPINEANIMNAME_NAMEBAR_SHOW = "nameBar_Show";
	public const string SPINEANIMNAME_NAMEBAR_HIDE = "nameBar_Hide";
	public const int SPINETRACK_NAMEBOX_POSITION = 5;
	public const string SPINEANIMNAME_NAMEBAR_POSITION_TOLEFT = "nameBar_ToLeft";
	public const string SPINEANIMNAME_NAMEBAR_POSITION_TORIGHT = "nameBar_ToRight";
	/// <summary>
	/// The line after cDialogueManager.specialTags_ReplaceTags and any narration italics. The whole
	/// string is always assigned to the TMP text, and only maxVisibleCharacters controls how much
	/// of it appears.
	/// </summary>
	public string mCurrentText = "";
	/// <summary>
	/// Holds closing tags for the tags opened so far, newest first. For example, after "&lt;b&gt;"
	/// and then "&lt;i&gt;" it reads "&lt;/i&gt;&lt;/b&gt;". It is reset when a line starts
	/// playing.
	/// </summary>
	private string mCurrentText_ExtraTags = "";
	/// <summary>
	/// Length of the line once TMP strips its rich-text tags. For example, "&lt;b&gt;Hi&lt;/b&gt;"
	/// has 9 characters but a parsed length of 2. The reveal stops once mCurrentText_LetterCount
	/// reaches this value.
	/// </summary>
	public int mCurrenText_ParsedLength;
	public int mCurrentText_LetterCount;
	/// <summary>
	/// Fractional letter progress. Each whole unit it gains becomes one more visible letter in
	/// currentText_Update.
	/// </summary>
	public float mCurrentText_AlphaVal;
	private UnityEngine.Color mCurrentText_CurrentDialogueColor = UnityEngine.Color.white;
	private Color mCurrentText_InteruptedColor;
	private UnityEngine.Color mCurrentText_SpecialHintColor = UnityEngine.Color.black;
	/// <summary>
	/// Set when a left or right name position is requested while no text is showing. Hiding the
	/// name and the next SetLeft/SetRight call both clear them.
	/// </summary>
	public bool mQueuedLeft;
	public bool mQueuedRight;
	public string mCurrentName = "";
	/// <summary>
	/// Left and right speaker name bars. Each one has its own text, canvas group and alpha changer.
	/// </summary>
	private cWindow_Dialogue_NameBar mNameBarL = new cWindow_Dialogue_NameBar();
	private cWindow_Dialogue_NameBar mNameBarR = new cWindow_Dialogue_NameBar();

	//choices
	public const int SPINETRACK_CHOICES = 6;
	public const string SPINEANIMNAME_CHOICES_HIDE = "choices_Hide";
	public const string SPINEANIMNAME_CHOICES_SHOW1 = "choices_Show1";
	public const string SPINEANIMNAME_CHOICES_SHOW2 = "choices_Show2";
	public const string SPINEANIMNAME_CHOICES_SHOW3 = "choices_Show3";
	public const string SPINEANIMNAME_CHOICES_SHOW4 = "choices_Show4";
	public const string SPINEANIMNAME_CHOICES_SHOW5 = "choices_Show5";
	public const string SPINEANIMNAME_CHOICES_SHOW6 = "choices_Show6";

	//
	public const string SPINEEVENT_MAIN_FINISHHIDE = "mainFinish_Hide";
	public const string SPINEEVENT_MAIN_FINISHSHOW = "mainFinish_Show";
	public const string SPINEEVENT_NAMEBAR_HIDEL = "nameBar_HideL";
	public const string SPINEEVENT_NAMEBAR_HIDER = "nameBar_HideR";
	public const string SPINEEVENT_NAMEBAR_SHOWL = "nameBar_ShowL";
	public const string SPINEEVENT_NAMEBAR_SHOWR = "nameBar_ShowR";

	//
	public static cWindow_Dialogue mSpecificClassInstance;
	private Slot mSlot_CharacterGraphic;
	/// <summary>
	/// Points at either mTextDialogue_Full or mTextDialogue_WhenChoicesShowing.
	/// currentText_SetTMPType swaps it and blanks the one that is not in use.
	/// </summary>
	private TextMeshProUGUI mTextDialogue_Current; //the text we're actually using to showing stuff, swaps between full and fullwc depending on choice window
	public TextMeshProUGUI mTextDialogue_Full; //in retrospect, I could have just referenced what's written to the skeleton, but what if I substitute the objects?
	public TextMeshProUGUI mTextDialogue_WhenChoicesShowing; //need to have different ones for different boxes, thats why tmp
	private Image mBackgroundBlur; //additive fades in-out, there's lots more floats in the Spines Packet which we're not using
	private Color mBackgroundBlur_Color = new UnityEngine.Color(1, 1, 1, 0);
	/// <summary>
	/// Drives the blur's alpha. updateManual2 copies mCurrent into the blur colour each time the
	/// value changes.
	/// </summary>
	private cPercChanger mBackgroundBlur_PercChanger = new cPercChanger(0, 1, 0);
	private cSpineHelper mSpineHelper_DialogueBox;
	/// <summary>
	/// Starts at -1 so the first skin request can never match it and always applies a skin.
	/// </summary>
	private int mSkin_Current = -1;
	public string mSkin_SpeakerSkin_SpeakerNameRequested = "";
	/// <summary>
	/// NonSerialized keeps Unity from saving this flag, so every instance starts with true.
	/// </summary>
	[NonSerialized] public bool m_SearchForNewInteractionAfter = true;
	/// <summary>
	/// Set by onActivated. onDeactivated resets the player's interaction search only while this
	/// flag and m_SearchForNewInteractionAfter are both true.
	/// </summary>
	public bool mInteraction_ReEnableOnDeactivate;
	/// <summary>
	/// Runs when the mainFinish_Hide event arrives. currentText_Set and request_ForceHide set it to
	/// null, so a new line or a forced hide drops a hide action that is still pending.
	/// </summary>
	private cAction mAction_OnHideComplete;

	/// <summary>
	/// While true, currentName_SetActive refuses to show a name bar, and currentText_Set may wrap
	/// the line in italics.
	/// </summary>
	public bool isNarrating;

	//------Private
	private void Awake() {
		// Stores the starting scale, registers this object as the shared instance and marks the
		// window as noncritical, before any other script's Start can query it.
		this.mOriginalLocalScale = base.transform.localScale;
		cWindow_Dialogue.mSpecificClassInstance = this;
		this.mWindowType = cWindow.WINDOWTYPE_NONCRITICAL;
	}

	private void Start() {
		// The GameObject stays inactive until it is activated again later.
		base.gameObject.SetActive(false);
	}

	public override void fullyInit() {
		// Returning early makes fullyInit safe to call repeatedly, which is why most public entry
		// points begin by calling it.
		if(this.mHasFullyInit == true) {
			return;
		}
		this.mHasFullyInit = true;
		// The helper wraps the box skeleton and sends its Spine events to anim_HandleEvent.
		this.mSpineHelper_DialogueBox = new cSpineHelper(
			base.transform.Find("spine_DialogueBox").GetComponent<SkeletonGraphic>(),
			this.anim_HandleEvent
		);
		// Looks up the "charactercircle" slot on the dialogue box skeleton and keeps it in
		// mSlot_CharacterGraphic.
		this.mSlot_CharacterGraphic = this.mSpineHelper_DialogueBox.mSkeleton.FindSlot("charactercircle");

		this.mBackgroundBlur = base.transform.Find("backgroundBlur").GetComponent<Image>();
		// Cancels the window scale and the GUI scales so the blur can be sized in screen units,
		// then doubles the result. For example, with a local scale of 1 and both GUI scales at 1,
		// modWidth is 2 and the blur is twice the screen width.
		float modWidth = (1.0f / (base.transform.localScale.x * cGameSettings.GUI_SUBSCALE_ORIGINAL)) / cGameSettings.GUI_MANAGER_SCALE * 2;
		this.mBackgroundBlur.rectTransform.sizeDelta = new Vector2(
			cUtil.screen_GetW() * modWidth, 
			this.mBackgroundBlur.rectTransform.sizeDelta.y
		);
		this.mBackgroundBlur.color = this.mBackgroundBlur_Color;
		// The blur starts fully transparent, with its current and target values both at 0.
		this.mBackgroundBlur_PercChanger.setCurrentAndTarget_AsSame(0);

		this.mPositionAnchorX = 0.5f;
		this.mPositionAnchorY = 1;
		this.windowPosition_Set();

		Transform trans = null;
		trans = base.transform.Find("textParent/text");
		if(trans != null) {
			this.mTextDialogue_Current = trans.GetComponent<TextMeshProUGUI>();
			this.mTextDialogue_Current.text = "";
		}
		// Both text objects start blank. mTextDialogue_Current then defaults to the full-width
		// text, the same result as currentText_SetTMPType(false).
		this.mTextDialogue_Full.text = "";
		if(this.mTextDialogue_WhenChoicesShowing) {
			this.mTextDialogue_WhenChoicesShowing.text = "";
		}
		this.mTextDialogue_Current = this.mTextDialogue_Full;

		// Each name bar starts invisible: canvas alpha 0, alpha changer at 0 and empty text.
		trans = base.transform.Find("textParent_SpeakerName/text");
		if(trans != null) {
			this.mNameBarL.mText = trans.GetComponent<TextMeshProUGUI>();
			this.mNameBarL.mCanvasGroup = trans.GetComponent<CanvasGroup>();
			if(this.mNameBarL.mCanvasGroup) {
				this.mNameBarL.mCanvasGroup.alpha = 0;
			}
			this.mNameBarL.mText.text = "";
			this.mNameBarL.mAlphaPercChanger.setCurrentAndTarget_AsSame(0);
		}

		trans = base.transform.Find("textParent_SpeakerName/textR");
		if(trans != null) {
			this.mNameBarR.mText = trans.GetComponent<TextMeshProUGUI>();
			this.mNameBarR.mCanvasGroup = trans.GetComponent<CanvasGroup>();
			if(this.mNameBarR.mCanvasGroup) {
				this.mNameBarR.mCanvasGroup.alpha = 0;
			}
			this.mNameBarR.mText.text = "";
			this.mNameBarR.mAlphaPercChanger.setCurrentAndTarget_AsSame(0);
		}

		// Creates any missing choice objects in both manager arrays and binds slot i to child i of
		// textParent_Choices. That parent needs at least mChoice.Length children, because GetChild
		// throws when the index is out of range.
		trans = base.transform.Find("textParent_Choices");
		if(trans) {
			for(int i = 0; i < cDialogueManager.mChoice.Length; i++) {
				if(cDialogueManager.mChoice[i] == null) {
					cDialogueManager.mChoice[i] = new cDialogueChoice();
				}
				if(cDialogueManager.mChoice_PreSorted[i] == null) {
					cDialogueManager.mChoice_PreSorted[i] = new cDialogueChoice();
				}

				Transform trans2 = trans.GetChild(i);
				trans2.GetComponent<Image>().enabled = false;
				cDialogueManager.mChoice[i].init(
						i,
						this.button_CreateFromUIImageTransform(trans2, null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_NORMALCLICK),
						trans2.GetChild(0).GetComponent<TextMeshProUGUI>()
					);
			}
		}

		// Pixel sizes are recalculated after the choice buttons exist, and joypad mapping comes
		// next because it links those same buttons.
		this.buttons_RecalcAllPixelSizes();
		this.joypad_SetupMapping();
		
		// Ends in a defined starting state: the window is active, the text is blank and the name
		// is hidden at once.
		this.setActive(true, true);
		this.currentText_Hide();
		this.currentName_SetActive(false, true);
	}

	/// <summary>
	/// Empties the shared choice slots, since they hold buttons that belong to this window.
	/// </summary>
	private void OnDestroy() {
		if(cWindow_Dialogue.mSpecificClassInstance == this)
		{
			cWindow_Dialogue.mSpecificClassInstance = null;
			if(cDialogueManager.mChoice != null) {
				for(int i = 0; i < cDialogueManager.mChoice.Length; i++) {
					cDialogueManager.mChoice[i] = null;
				}
			}
		}
	}

	/// <summary>
	/// True only when the instance exists, is active and has been fully initialised.
	/// </summary>
	public static bool isActive() {	
		return cWindow_Dialogue.mSpecificClassInstance != null && cWindow_Dialogue.mSpecificClassInstance.mIsActive && cWindow_Dialogue.mSpecificClassInstance.mHasFullyInit;
	}

	/// <summary>
	/// The show animation counts as visible. Passing false leaves out a box that is already hiding,
	/// which skin_Request_ReturnFalseIfNeedToWait relies on so it does not request a second hide.
	/// </summary>
	public bool isDialogueBoxVisible(bool includeIsCurrentlyHiding = true) {
		return this.mCurrentState == cWindow_Dialogue.STATE_SHOWING_PLAYINGTEXT ||
				this.mCurrentState == cWindow_Dialogue.STATE_SHOWING_FINISHEDPLAYINGTEXT ||
				this.mCurrentState == cWindow_Dialogue.STATE_DOINGSHOWANIMATION ||
				(includeIsCurrentlyHiding == true && this.mCurrentState == cWindow_Dialogue.STATE_DOINGHIDEANIMATION);
	}

	/// <summary>
	/// Excludes the show/hide animation states and STATE_WAITING, so it is true only while a line
	/// is playing or has finished.
	/// </summary>
	public bool isDialogueBoxFULLYVisible() { //contains all static elements including at least one choice, if they were given
		return this.mCurrentState == cWindow_Dialogue.STATE_SHOWING_PLAYINGTEXT ||
				this.mCurrentState == cWindow_Dialogue.STATE_SHOWING_FINISHEDPLAYINGTEXT;
	}
	
	public override void onActivated() {
		this.mInteraction_ReEnableOnDeactivate = true;
	}

	/// <summary>
	/// Restarts the player's interaction search, and it forces joypad GUI navigation to look for a
	/// new target only once the dialogue manager is no longer active.
	/// </summary>
	public override void onDeactivated() {
		if(this.mLinkedPlayer != null && this.mInteraction_ReEnableOnDeactivate == true && this.m_SearchForNewInteractionAfter) {
			this.mLinkedPlayer.getInteractionManager().resetAndLookForNew();
		}

		if(this.mLinkedPlayer != null && cDialogueManager.isActive() == false) {
			this.mLinkedPlayer.mInputManager_Mem.mJoypadWrapper.guiNav_ProcessComeIntoScope_ForceLookForNew(false);
		}
	}

	//------Animation
	public void animation_SetAsTalking(bool valIn) {
		cWindow_DialoguePortrait.SetAsTalking(valIn);

		if(valIn == true) {
			// Only plays the hide animation when the icon is showing, so the animation is not
			// replayed on an icon that is already hidden.
			if(this.mInputIconState == cWindow_Dialogue.INPUTICONSTATE_SHOWING) {
				this.mSpineHelper_DialogueBox.play(cWindow_Dialogue.SPINEANIMNAME_INPUTICON_HIDE, false, cWindow_Dialogue.SPINETRACK_INPUTICON, true, false);
			}
			this.mInputIconState = cWindow_Dialogue.INPUTICONSTATE_HIDING;
		}
		else {
			this.mSpineHelper_DialogueBox.play(cWindow_Dialogue.SPINEANIMNAME_INPUTICON_SHOW, true, cWindow_Dialogue.SPINETRACK_INPUTICON, true, false);
			this.mInputIconState = cWindow_Dialogue.INPUTICONSTATE_SHOWING;
		}
	}
	
	public void animation_HideInputIcon() {
		if(this.mInputIconState == cWindow_Dialogue.INPUTICONSTATE_SHOWING) {
			this.mSpineHelper_DialogueBox.play(cWindow_Dialogue.SPINEANIMNAME_INPUTICON_HIDE, false, cWindow_Dialogue.SPINETRACK_INPUTICON, true, false);
		}
		this.mInputIconState = cWindow_Dialogue.INPUTICONSTATE_HIDING;
	}
	
	/// <summary>
	/// Starts the fade-out by setting a target with a speed, so the blur fades over several frames
	/// in updateManual2. The mainFinish_Hide event then completes the hide.
	/// </summary>
	public void animation_Hide() {
		this.mBackgroundBlur_PercChanger.setTarget(0);
		this.mBackgroundBlur_PercChanger.mSpeed = 3.0f; //disappears quicker than it appears
		this.mSpineHelper_DialogueBox.play(SPINEANIMNAME_MAIN_HIDE, false);
		this.mNameBarL.setActive(false);
		this.mNameBarR.setActive(false);

		if(this.mInputIconState == cWindow_Dialogue.INPUTICONSTATE_SHOWING) {
			this.mSpineHelper_DialogueBox.play(cWindow_Dialogue.SPINEANIMNAME_INPUTICON_HIDE, false, cWindow_Dialogue.SPINETRACK_INPUTICON, true, false);
		}

		this.currentName_SetActive(false, false);
		this.mInputIconState = cWindow_Dialogue.INPUTICONSTATE_HIDING;
	}

	/// <summary>
	/// Jumps to the hidden look without waiting: the blur alpha is set straight to 0 and applied,
	/// and the main, icon and choice animations are played with their skip-to-end flag.
	/// </summary>
	public void animation_ForceHidden() {
		this.mBackgroundBlur_PercChanger.setCurrentAndTarget_AsSame(0);
		this.mBackgroundBlur_Color.a = 0;
		this.mBackgroundBlur_PercChanger.mSpeed = 1.5f;
		this.mBackgroundBlur.color = this.mBackgroundBlur_Color;
		this.mNameBarL.setActive(false, true);
		this.mNameBarR.setActive(false, true);
		this.mSpineHelper_DialogueBox.play(cWindow_Dialogue.SPINEANIMNAME_MAIN_FORCEHIDDEN, false, 0, false, true);
		this.mSpineHelper_DialogueBox.play(cWindow_Dialogue.SPINEANIMNAME_INPUTICON_HIDE, false, cWindow_Dialogue.SPINETRACK_INPUTICON, false, true);
		this.mSpineHelper_DialogueBox.play(cWindow_Dialogue.SPINEANIMNAME_CHOICES_HIDE, false, cWindow_Dialogue.SPINETRACK_CHOICES, false, true);
		this.currentName_SetActive(false, true);
		this.mInputIconState = cWindow_Dialogue.INPUTICONSTATE_HIDING;
	}

	/// <summary>
	/// Fades the blur in and plays the show animation. Its mainFinish_Show event is what starts the
	/// text.
	/// </summary>
	public void animation_Show() {
		this.mBackgroundBlur_PercChanger.setTarget(1);
		this.mSpineHelper_DialogueBox.play(cWindow_Dialogue.SPINEANIMNAME_MAIN_SHOW, false);
	}

	/// <summary>
	/// mainFinish_Show starts the text only while still in STATE_DOINGSHOWANIMATION, so a hide
	/// requested during the show does not restart the text. mainFinish_Hide sets STATE_HIDDEN and
	/// runs the stored action. The name-bar show events take effect only when the bar reports it
	/// was waiting for one.
	/// </summary>
	public void anim_HandleEvent(TrackEntry trackEntry, Spine.Event e) {
		if(e.Data.Name == cWindow_Dialogue.SPINEEVENT_MAIN_FINISHSHOW) {
			if(this.mCurrentState == cWindow_Dialogue.STATE_DOINGSHOWANIMATION) {
				this.currentText_StartPlaying();
			}
		}
		else if(e.Data.Name == cWindow_Dialogue.SPINEEVENT_MAIN_FINISHHIDE) {
			this.setState(cWindow_Dialogue.STATE_HIDDEN);
			cActionManager.processAction(this.mAction_OnHideComplete, this.mLinkedPlayer != null ? this.mLinkedPlayer.mCurrentlyControllingEntity : null, this.mLinkedPlayer);
		}
		else if(e.Data.Name == cWindow_Dialogue.SPINEEVENT_NAMEBAR_HIDEL) {
			this.mNameBarL.setActive(false);
		}
		else if(e.Data.Name == cWindow_Dialogue.SPINEEVENT_NAMEBAR_HIDER) {
			this.mNameBarR.setActive(false);
		}
		else if(e.Data.Name == cWindow_Dialogue.SPINEEVENT_NAMEBAR_SHOWL) {
			if(this.mNameBarL.canSetActiveFromSpineEvent()) {
				this.mNameBarL.setActive(true);
			}
		}
		else if(e.Data.Name == cWindow_Dialogue.SPINEEVENT_NAMEBAR_SHOWR) {
			if(this.mNameBarR.canSetActiveFromSpineEvent()) {
				this.mNameBarR.setActive(true);
			}
		}
	}

	//------Choices
	public void choices_SetActive(bool valIn, int countIn = 0, bool forceSkipToEnd = false) {
		this.fullyInit();

		cDialogueManager.mChoice_IsActive = valIn;
		if(valIn == true) {
			switch(countIn) {
				case 1: this.mSpineHelper_DialogueBox.play(cWindow_Dialogue.SPINEANIMNAME_CHOICES_SHOW1, true, cWindow_Dialogue.SPINETRACK_CHOICES, true, forceSkipToEnd, true, 1.0f, false, 0.5f); break;
				case 2: this.mSpineHelper_DialogueBox.play(cWindow_Dialogue.SPINEANIMNAME_CHOICES_SHOW2, true, cWindow_Dialogue.SPINETRACK_CHOICES, true, forceSkipToEnd, true, 1.0f, false, 0.5f); break;
				case 3: this.mSpineHelper_DialogueBox.play(cWindow_Dialogue.SPINEANIMNAME_CHOICES_SHOW3, true, cWindow_Dialogue.SPINETRACK_CHOICES, true, forceSkipToEnd, true, 1.0f, false, 0.5f); break;
				case 4: this.mSpineHelper_DialogueBox.play(cWindow_Dialogue.SPINEANIMNAME_CHOICES_SHOW4, true, cWindow_Dialogue.SPINETRACK_CHOICES, true, forceSkipToEnd, true, 1.0f, false, 0.5f); break;
				case 5: this.mSpineHelper_DialogueBox.play(cWindow_Dialogue.SPINEANIMNAME_CHOICES_SHOW5, true, cWindow_Dialogue.SPINETRACK_CHOICES, true, forceSkipToEnd, true, 1.0f, false, 0.5f); break;
				case 6: this.mSpineHelper_DialogueBox.play(cWindow_Dialogue.SPINEANIMNAME_CHOICES_SHOW6, true, cWindow_Dialogue.SPINETRACK_CHOICES, true, forceSkipToEnd, true, 1.0f, false, 0.5f); break;
			}
			
		}
		else {
			this.mSpineHelper_DialogueBox.play(cWindow_Dialogue.SPINEANIMNAME_CHOICES_HIDE, false, cWindow_Dialogue.SPINETRACK_CHOICES, true, forceSkipToEnd, true, 1.0f, false, 0.4f);
		}
	}

	//------Current Name
	public void currentName_SetActive(bool valIn, bool forceSkipToEnd) {
		fullyInit();

		if(this.isNarrating == true) {
			if(valIn == true) {
				valIn = false;
			}
		}
		
		if(valIn == true) {
			this.mNameBarL.setActive(valIn);

			this.mSpineHelper_DialogueBox.play(cWindow_Dialogue.SPINEANIMNAME_NAMEBAR_SHOW, false, cWindow_Dialogue.SPINETRACK_NAMEBOX_ACTIVE, true, forceSkipToEnd, true, 1.0f, false, 1.0f, (forceSkipToEnd != true));
		}
		else {
			this.mNameBarL.setActive(valIn);
			this.mNameBarR.setActive(valIn);
			this.mSpineHelper_DialogueBox.play(cWindow_Dialogue.SPINEANIMNAME_NAMEBAR_HIDE, false, cWindow_Dialogue.SPINETRACK_NAMEBOX_ACTIVE, true, forceSkipToEnd, true, 1.0f, false, 1.0f, (forceSkipToEnd != true));
			this.mQueuedRight = false;
			this.mQueuedLeft = false;
		}
	}

	/// <summary>
	/// Stores the name and writes it only into the bar chosen by isLeftIn. When that bar has no
	/// text object, mCurrentName is still updated.
	/// </summary>
	public void currentName_Set(string textIn, bool isLeftIn = true, string variationIn = "") {
		this.mCurrentName = textIn;

		if(isLeftIn == true && this.mNameBarL.mText != null) {
			this.mNameBarL.mText.text = this.mCurrentName;
		}
		else if(isLeftIn == false && this.mNameBarR.mText != null) {
			this.mNameBarR.mText.text = this.mCurrentName;
		}
	}

	/// <summary>
	/// Takes effect only while text is showing or waiting; in any other state it just queues the
	/// left position. When play returns 0 or less, the left bar turns on at once. Otherwise both
	/// bars go off and the left bar waits for the nameBar_ShowL event.
	/// </summary>
	public void currentName_SetLeft() {
		this.mQueuedLeft = false;
		this.mQueuedRight = false;
		if(this.mCurrentState == cWindow_Dialogue.STATE_SHOWING_FINISHEDPLAYINGTEXT || 
			this.mCurrentState == cWindow_Dialogue.STATE_SHOWING_PLAYINGTEXT ||
			this.mCurrentState == cWindow_Dialogue.STATE_WAITING) {
			this.currentName_SetActive(true, false);
			if(this.mSpineHelper_DialogueBox.play(cWindow_Dialogue.SPINEANIMNAME_NAMEBAR_POSITION_TOLEFT, false, cWindow_Dialogue.SPINETRACK_NAMEBOX_POSITION, true, false, true, 1.0f, false, 0.2f, true) <= 0) {
				this.mNameBarL.setActive(true);
			}
			else {
				this.mNameBarL.setActive(false);
				this.mNameBarR.setActive(false);
				this.mNameBarL.setState(cWindow_Dialogue_NameBar.STATE_WAITINGFORSPINEEVENT);
			}
		}
		else {
			this.mQueuedLeft = true;
		}
	}

	/// <summary>
	/// Mirrors currentName_SetLeft for the right bar. A delayed switch waits for the nameBar_ShowR
	/// event.
	/// </summary>
	public void currentName_SetRight() {
		this.mQueuedLeft = false;
		this.mQueuedRight = false;
		if(this.mCurrentState == cWindow_Dialogue.STATE_SHOWING_FINISHEDPLAYINGTEXT || 
			this.mCurrentState == cWindow_Dialogue.STATE_SHOWING_PLAYINGTEXT ||
			this.mCurrentState == cWindow_Dialogue.STATE_WAITING) {
			this.currentName_SetActive(true, false);
			if(this.mSpineHelper_DialogueBox.play(cWindow_Dialogue.SPINEANIMNAME_NAMEBAR_POSITION_TORIGHT, false, cWindow_Dialogue.SPINETRACK_NAMEBOX_POSITION, true, false, true, 1.0f, false, 0.2f, true) <= 0) {
				this.mNameBarR.setActive(true);
			}
			else {
				this.mNameBarL.setActive(false);
				this.mNameBarR.setActive(false);
				this.mNameBarR.setState(cWindow_Dialogue_NameBar.STATE_WAITINGFORSPINEEVENT);
			}
		}
		else {
			this.mQueuedRight = true;
		}
	}

	//------Current Text
	public void currentText_SetTMPType(bool withChoices) {
		if(this.mTextDialogue_WhenChoicesShowing == null) {
			return;
		}
		
		if(withChoices == true) {
			this.mTextDialogue_Current = this.mTextDialogue_WhenChoicesShowing;
			this.mTextDialogue_Full.text = "";
		}
		else {
			this.mTextDialogue_Current = this.mTextDialogue_Full;
			this.mTextDialogue_WhenChoicesShowing.text = "";
		}
	}

	/// <summary>
	/// Clears both the shown text and the stored line, and resets the reveal counters.
	/// </summary>
	public void currentText_Hide() {
		this.mTextDialogue_Current.text = "";
		this.mCurrentText = "";
		this.mCurrentText_LetterCount = 0;
		this.mCurrentText_AlphaVal = 0;
	}

	/// <summary>
	/// Only stores and prepares the line; nothing appears on screen until currentText_StartPlaying.
	/// textIn itself is not reassigned here. With narration italics enabled, "Hello" becomes
	/// "&lt;i&gt;Hello&lt;/i&gt;".
	/// </summary>
	public void currentText_Set(ref string textIn) {
		this.mAction_OnHideComplete = null;
		this.mCurrentText = textIn;
		this.mCurrentText_LetterCount = 0;
		this.mCurrentText_AlphaVal = 0;
		this.mTextDialogue_Current.text = "";
		cDialogueManager.specialTags_ReplaceTags(ref this.mCurrentText);
		if(this.isNarrating == true && cGameSettings.GUI_DIALOGUEBOX_NARRATING_ADDITALICSAUTOMATICALLY) {
			this.mCurrentText = "<i>" + this.mCurrentText + "</i>";
		}
	}

	/// <summary>
	/// Hides the input icon and resets the letter audio before the reveal begins.
	/// </summary>
	public void currentText_StartPlaying() {
		this.animation_SetAsTalking(true);

		cDiaAudio.Reset();

		this.mCurrentText_AlphaVal = 0;
		this.mCurrentText_LetterCount = 0;
		
		// Showing every character and forcing a mesh update makes GetParsedText return the
		// tag-free text, so the parsed length can be measured. maxVisibleCharacters then drops to
		// 0 to start the reveal.
		this.mTextDialogue_Current.text = this.mCurrentText;
		this.mTextDialogue_Current.maxVisibleCharacters = this.mCurrentText.Length;
		this.mTextDialogue_Current.ForceMeshUpdate();
		this.mCurrenText_ParsedLength = this.mTextDialogue_Current.GetParsedText().Length;
		this.mTextDialogue_Current.maxVisibleCharacters = 0;
		this.mCurrentText_ExtraTags = "";
		this.mCurrentText_InteruptedColor = this.mCurrentText_CurrentDialogueColor;
		
		this.setState(cWindow_Dialogue.STATE_SHOWING_PLAYINGTEXT);
		// Entering STATE_SHOWING_PLAYINGTEXT is what lets updateManual2 drive currentText_Update
		// from the next frame.
		this.currentName_SetActive(true, false);
	}

	/// <summary>
	/// Uses the raw length, which is never below the parsed length, so every character shows. The
	/// input icon returns and the state moves to finished.
	/// </summary>
	public void currentText_ForceToEnd() {
		this.mTextDialogue_Current.text = this.mCurrentText;
		this.mTextDialogue_Current.maxVisibleCharacters = this.mCurrentText.Length;

		this.animation_SetAsTalking(false);
		this.setState(cWindow_Dialogue.STATE_SHOWING_FINISHEDPLAYINGTEXT);

		cDiaAudio.Play(1, true);
	}

	/// <summary>
	/// A null line leaves everything untouched, while an empty line finishes at once. Reaching the
	/// parsed length finishes on the following frame, so the last letter gets one frame on screen
	/// first.
	/// </summary>
	public void currentText_Update() {
		if(this.mCurrentText == null) { return; }
		if(this.mCurrentText.Length <= 0) {
			this.mTextDialogue_Current.text = "";
			this.currentText_ForceToEnd();
			return;
		}
		if(this.mCurrentText_LetterCount >= this.mCurrenText_ParsedLength) {
			this.currentText_ForceToEnd();
			return;
		}

		// Adds letters per second scaled by frame time. For example, a user multiplier of 1, a
		// speed of 30 and a delta of 0.05 add 1.5. Starting from 0, the loop turns that into one
		// letter with 0.5 carried over.
		this.mCurrentText_AlphaVal += cGameSettings.GUI_DIALOGUEBOX_ALPHASPEED_USERMULT * cGameSettings.GUI_DIALOGUEBOX_ALPHASPEED * Time.deltaTime;

		bool isAudioChar = false;
		// The test is strictly greater than 1, so a value of exactly 1.0 waits a frame. However
		// many letters a frame adds, audio plays once.
		while(this.mCurrentText_AlphaVal > 1.0f) {
			this.mCurrentText_AlphaVal -= 1.0f;
			this.mCurrentText_LetterCount ++;
			isAudioChar = true;
		}
		if(isAudioChar == true) {
			cDiaAudio.Play();
		}
		
		this.mTextDialogue_Current.text = this.mCurrentText;
		this.mTextDialogue_Current.maxVisibleCharacters = this.mCurrentText_LetterCount;
	}

	/// <summary>
	/// When the character at the current letter index is '&lt;' and a '&gt;' follows, a recognised
	/// tag is skipped by advancing the index past it and recording its closing tag. For example,
	/// "&lt;b&gt;" adds 3 and puts "&lt;/b&gt;" at the front of mCurrentText_ExtraTags. The index
	/// must be below the line length.
	/// </summary>
	private bool currentText_IsLetterIndexAtStartOfATag_AdjustIfSo() {
		if(this.mCurrentText[this.mCurrentText_LetterCount] == '<') {
			string restOfString = this.mCurrentText.Substring(this.mCurrentText_LetterCount, this.mCurrentText.Length - this.mCurrentText_LetterCount);

			int ind = restOfString.IndexOf(">");
			if(ind < 0) {
				return false;
			}
			
			string thisTag = restOfString.Substring(0, ind + 1);
			if(thisTag.Length >= 3) {
				if(thisTag[1] == '/') { //closing tag
					if(thisTag == "</b>" || thisTag == "</i>" || thisTag == "</size>" || thisTag == "</color>") {
						if(thisTag == "</color>") {
							this.mCurrentText_InteruptedColor = this.mCurrentText_CurrentDialogueColor;
						}
						// A closing tag removes its own entry from the extra tags. "</color>" also
						// resets the interrupted colour to the dialogue colour.
						this.mCurrentText_ExtraTags = this.mCurrentText_ExtraTags.Replace(thisTag, ""); //ignore default dialogue color tag since we'll clear on skip, others could have errors and should just be kept
						this.mCurrentText_LetterCount += thisTag.Length;
						return true;
					}
				}
				else { //opening tag
					if(thisTag == "<b>") {
						this.mCurrentText_LetterCount += thisTag.Length;
						this.mCurrentText_ExtraTags = "</b>" + this.mCurrentText_ExtraTags;
						return true;
					}
					if(thisTag == "<i>") {
						this.mCurrentText_LetterCount += thisTag.Length;
						this.mCurrentText_ExtraTags = "</i>" + this.mCurrentText_ExtraTags;
						return true;
					}
					if(thisTag.StartsWith("<size")) {
						this.mCurrentText_LetterCount += thisTag.Length;
						this.mCurrentText_ExtraTags = "</size>" + this.mCurrentText_ExtraTags;
						return true;
					}
					if(thisTag.StartsWith("<color")) {
						this.mCurrentText_LetterCount += thisTag.Length;
						// Reads the 9 characters that follow "<color=", such as "#FF0000FF" in
						// "<color=#FF0000FF>". A colour tag therefore needs at least 16 characters
						// before its closing '>'.
						ColorUtility.TryParseHtmlString(thisTag.Substring(7, 9), out this.mCurrentText_InteruptedColor);
						this.mCurrentText_ExtraTags = "</color>" + this.mCurrentText_ExtraTags;
						return true;
					}
					// A "<br" tag is skipped without recording a closing tag, since it has none.
					if(thisTag.StartsWith("<br")) {
						this.mCurrentText_LetterCount += thisTag.Length;
						return true;
					}
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Strips bold, italic and closing tags by exact text. Colour openers are removed as a fixed 17
	/// characters, matching "&lt;color=#RRGGBBAA&gt;", and size openers as 9 characters, matching a
	/// form like "&lt;size=50&gt;".
	/// </summary>
	private string currentText_RemoveAllTags(string stringIn) {
		//this is very brute-force - at the moment, I can't find a cleaner way of paying attention to spine (XML-related) specialChars, without comparing to another raw new string. I might just be missing something in the documentation - progress may be made in future
		stringIn = stringIn.Replace("<b>", "");
		stringIn = stringIn.Replace("</b>", "");
		stringIn = stringIn.Replace("<i>", "");
		stringIn = stringIn.Replace("</i>", "");
		stringIn = stringIn.Replace("</size>", "");
		stringIn = stringIn.Replace("</color>", "");
		int ind = -1;
		while (true) {
			ind = stringIn.IndexOf("<color=");
			if(ind < 0) { break; }
			stringIn = stringIn.Remove(ind, 17);
		}
		while(true) {
			ind = stringIn.IndexOf("<size=");
			if(ind < 0) { break; }
			stringIn = stringIn.Remove(ind, 9);
		}
		return stringIn;
	}

	//------
	public void input_ProcessClick() {
		//skip to the end of the text if it's still playing
		if(this.mCurrentState == cWindow_Dialogue.STATE_SHOWING_PLAYINGTEXT) {
			this.currentText_ForceToEnd();
			return;
		}

		if(cDialogueManager.mChoice_IsActive == true) {
			return;
		}

		if(this.mCurrentState == cWindow_Dialogue.STATE_SHOWING_FINISHEDPLAYINGTEXT) {
			//continue to the next line of dialogue
			this.choices_SetActive(false);
			this.animation_HideInputIcon();
			cDialogueManager.dia_Flow_RequestContinue();
			return;
		}
	}

	//--Joypad
	public override cGUIButton joypad_GetDefaultButtonFromJoypadComeIntoScope(bool isFromADifferentWindow = false, bool forceFromJoypadReEnterGame = false) {
		if(cDialogueManager.mChoice == null) {
			return null;
		}
		
		//choices MUST go in reverse order to hope we get the first BUTTON
		for(int i = cDialogueManager.mChoice.Length - 1; i >= 0; i--) {
			if(cDialogueManager.mChoice[i] != null && cDialogueManager.mChoice[i].mButton != null && cDialogueManager.mChoice[i].mIsActive == true) {
				return cDialogueManager.mChoice[i].mButton;
			}
		}

		return null;
	}
	
	/// <summary>
	/// Wires joypad navigation for the choice buttons. Up goes to slot i+1, with slot 0 as the
	/// second argument, and the last slot goes up to 0. Down goes to slot i-1. Slot 0's down list
	/// holds every other slot from highest to lowest: with 4 slots it is [3,2,1]. Every slot is
	/// expected to be filled.
	/// </summary>
	private void joypad_SetupMapping() {
		this.joypad_CreateExtension(cJoypadExtension_Window.NAVIGATIONTYPE_PREBAKED);

		if(cDialogueManager.mChoice == null) {
			return;
		}
		
		for(int i = 0; i < cDialogueManager.mChoice.Length; i++) {
			if(cDialogueManager.mChoice[i] != null) {
				cGUIButton thisButton = cDialogueManager.mChoice[i].mButton;
				thisButton.joypad_CreateExtension(1.04f, 0.6f);

				//setup Up
				if(i < cDialogueManager.mChoice.Length - 1) {
					thisButton.mExtension_Joypad.setU(cDialogueManager.mChoice[i + 1].mButton, cDialogueManager.mChoice[0].mButton);
				}
				else {
					thisButton.mExtension_Joypad.setU(cDialogueManager.mChoice[0].mButton); //only need toreset 0 because causes a loop back around
				}

				//setup Down
				if(i != 0) {
					thisButton.mExtension_Joypad.setD(cDialogueManager.mChoice[i - 1].mButton);
				}
				else {
					thisButton.mExtension_Joypad.setD_ArraySize(cDialogueManager.mChoice.Length - 1);

					int ind = 0;
					for(int r = cDialogueManager.mChoice.Length - 1; r > 0; r--) { //r iterator, reversed
						thisButton.mExtension_Joypad.mButtonD[ind] = cDialogueManager.mChoice[r].mButton;
						ind ++;
					}
				}
			}
		}
	}

	//--Direct
	public void request_ForceHide(cAction actionOnCompleteHideIn = null) {
		this.fullyInit();
		this.currentText_Hide();
		this.currentName_SetActive(false, true);
		this.animation_ForceHidden();
		this.setState(cWindow_Dialogue.STATE_HIDDEN);
		this.mAction_OnHideComplete = null;
		cActionManager.processAction(actionOnCompleteHideIn, this.mLinkedPlayer != null ? this.mLinkedPlayer.mCurrentlyControllingEntity : null, this.mLinkedPlayer);
	}

	/// <summary>
	/// Before initialisation this falls back to a forced hide. When the box is not already hidden,
	/// it plays the animated hide and stores the action for mainFinish_Hide; a second call during
	/// that animation replaces the stored action.
	/// </summary>
	public void request_Hide(cAction actionOnCompleteHideIn = null) {
		if(this.mHasFullyInit == false) {
			this.request_ForceHide(actionOnCompleteHideIn);
			return;
		}
		
		if(this.mCurrentState == cWindow_Dialogue.STATE_HIDDEN) {
			// The box is already hidden, so the action runs at once, as in the other
			// processAction calls.
			cActionManager.processAction(actionOnCompleteHideIn, this.mLinkedPlayer != null ? this.mLinkedPlayer.mCurrentlyControllingEntity : null, this.mLinkedPlayer);
		}
		else {
			this.currentText_Hide();
			this.currentName_SetActive(false, false);
			this.animation_Hide();
			this.setState(cWindow_Dialogue.STATE_DOINGHIDEANIMATION);
			this.mAction_OnHideComplete = actionOnCompleteHideIn;
		}
	}

	/// <summary>
	/// Returns false when the box must animate in first, in which case the text starts on the
	/// mainFinish_Show event. Returns true when the box is already showing and the text starts at
	/// once. A box that is hiding reverses into the show animation.
	/// </summary>
	public bool request_Dialogue(ref string textIn, bool hasChoices = false) {
		this.fullyInit();
		this.setActive(true, true);		
		this.currentText_SetTMPType(hasChoices);
		this.currentText_Set(ref textIn);
		
		if(this.mCurrentState == cWindow_Dialogue.STATE_HIDDEN || this.mCurrentState == cWindow_Dialogue.STATE_DOINGHIDEANIMATION || this.mCurrentState == cWindow_Dialogue.STATE_INACTIVE) {
			this.animation_Show();
			this.setState(cWindow_Dialogue.STATE_DOINGSHOWANIMATION);
			return false;
		}
		else {
			//skip to the good stuff right away
			this.currentText_StartPlaying();
			return true;
		}
	}
	
	/// <summary>
	/// Narration uses skin 1 and clears the speaker name so that no name bar appears.
	/// </summary>
	public bool skin_Request_Narrate_ReturnFalseIfNeedToWait() {
		this.isNarrating = true;
		this.mSkin_SpeakerSkin_SpeakerNameRequested = "";
		this.currentName_SetActive(false, false);
		return this.skin_Request_ReturnFalseIfNeedToWait(1);
	}

	/// <summary>
	/// Speaker lines use skin 0 and turn narration off before the skin request.
	/// </summary>
	public bool skin_Request_SpeakerSkin_ReturnFalseIfNeedToWait() {
		this.isNarrating = false;
		return this.skin_Request_ReturnFalseIfNeedToWait(0);
	}

	/// <summary>
	/// Skins are named by their index as a string. Passing playDialogueMgr as true then asks the
	/// dialogue manager to continue.
	/// </summary>
	public void skin_ChangeNow(int skinIndexIn, bool playDialogueMgr = true) {
		this.mSpineHelper_DialogueBox.setSkin(skinIndexIn.ToString());
		this.mSkin_Current = skinIndexIn;

		if(playDialogueMgr == true) {
			cDialogueManager.dia_Flow_RequestContinue();
		}
	}

	/// <summary>
	/// Returns true when the caller can go on now: the skin system is off, the skin already
	/// matches, or the box is not visible, in which case the skin changes at once. Returns false
	/// after requesting a hide whose completion action changes the skin, which the caller must wait
	/// for.
	/// </summary>
	private bool skin_Request_ReturnFalseIfNeedToWait(int skinIndexIn) {
		if(cGameSettings.GUI_DIALOGUEBOX_USESKINSYSTEM == false || skinIndexIn == this.mSkin_Current) {
			return true;
		}

		if(this.isDialogueBoxVisible(false) == true) {
			//wait until the box has gone away
			this.request_Hide(cAction.crDialogueChangeSkinNow(skinIndexIn));
			return false;
		}
		else {
			//skin can change while off screen, perform it now
			this.mSpineHelper_DialogueBox.setSkin(skinIndexIn.ToString());
			this.mSkin_Current = skinIndexIn;

			this.currentName_Set(this.mSkin_SpeakerSkin_SpeakerNameRequested);
			return true;
		}
	}

	//------Flow
	private void setState(int stateIn) {
		this.mCurrentState = stateIn;
	}

	//------Click
	public override bool button_HandleClick(cGUIButton bIn, cClickInfo clickInfoIn) {
		if(cDialogueManager.mChoice_IsActive == true && this.mCurrentState == cWindow_Dialogue.STATE_SHOWING_FINISHEDPLAYINGTEXT) {
			for(int i = 0; i < cDialogueManager.mChoice.Length; i++) {
				if(bIn == cDialogueManager.mChoice[i].mButton) {
					cDialogueManager.choice_Process(i);
					return true;
				}
			}
		}
		return false;
	}

	//------Update
	public override void updateManual2() {
		if(this.mIsActive == false) {
			return;
		}

		this.mNameBarL.update();
		this.mNameBarR.update();

		if(this.mCurrentState == cWindow_Dialogue.STATE_SHOWING_PLAYINGTEXT) {
			this.currentText_Update();
		}

		if(this.mBackgroundBlur_PercChanger.updateLinear(Time.deltaTime) == true) {
			this.mBackgroundBlur_Color.a = this.mBackgroundBlur_PercChanger.mCurrent;
			this.mBackgroundBlur.color = this.mBackgroundBlur_Color;
		}
	}
}
