using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// One row of the skills list, holding the widgets found under one child of the skill container
/// plus the database skill it currently shows; mLinkedSkillData is null while the row is hidden.
/// </summary>
public class cWindow_Skills_Sub {
    public int mIndexInArray;
    public GameObject mMainGameObject;
    public cGUIButton mButton_Main;
    public cGUIProgressBar mProgressBarSkill;
    public TextMeshProUGUI mText_Label;
    public TextMeshProUGUI mText_Value;
    public cSkillData mLinkedSkillData;
    public cWindow_Skills_Sub(int indexIn) {
        mIndexInArray = indexIn;
    }
    /// <summary>
    /// Fills the row from a player's skill and the skill's language entry; each widget is checked
    /// for null, so a row with a missing child object still gets its other widgets updated.
    /// </summary>
    public void setValue(cSkill skillIn, cLanguageContainer language) {
        if (mText_Value != null) {
            mText_Value.text = skillIn.mLevel + "";
        }
        if (mText_Label != null) {
            mText_Label.text = language.getName();
        }
        if (mProgressBarSkill != null) {
            // The bar shows current EXP against EXP to next level.
            mProgressBarSkill.setImmediate(skillIn.mEXP, skillIn.mEXPTNL);
        }
    }
}
/// <summary>
/// Paged skills window: each page lists the skills of one skill type in ten fixed rows, and
/// clicking a row shows that skill's description in a message box.
/// </summary>
public class cWindow_Skills:cWindow {
    #region PageSystem
    private cGUIPageSystem mPageSystem = new cGUIPageSystem();
    #endregion
    private TextMeshProUGUI mText_Title;
    private TextMeshProUGUI mText_Page;
    private cGUIButton mButton_Close;
    /// <summary>
    /// Each instance of this window has its own rows, created in fullyInit.
    /// </summary>
    public cWindow_Skills_Sub[] mSkillsData;
    
    public cGUIModule_CanvasGroupFader mCanvasFader_Skills;
    public Image mKeySprite_PageL;
    public Image mKeySprite_PageR;

    void Awake() {
		// The scale is kept before anything else changes the transform.
		mOriginalLocalScale = transform.localScale;
        mWindowType = cWindow.WINDOWTYPE_NONCRITICAL;
    }
    void Start() {
        // The window starts hidden and is shown later through activation.
        gameObject.SetActive(false);
    }
    public override void fullyInit() {
        Transform l_TempTransform;
        // sync calls fullyInit on every refresh, so this guard makes every call after the first
        // return at once.
        if (mHasFullyInit==true) {
            return;
        }
        mHasFullyInit = true;

        mPositionAnchorX = 0;
        mPositionAnchorY = 0.5f;
		windowPosition_Set();
        
        backdrop_Create(transform.Find("backdrop"));
        mButton_Close = button_CreateFromUIImageTransform(transform.Find("buttonClose"), null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_BACK);

        // sync is handed to the page system here as its callback.
        mPageSystem.initFromWindowFullyInit(this, mCanvasFader_Skills, null, sync);
        mPageSystem.setKeySprites(mKeySprite_PageL, mKeySprite_PageR);

        l_TempTransform = transform.Find("imgNamebar/text");
        if (l_TempTransform) {
            mText_Title = l_TempTransform.GetComponent<TextMeshProUGUI>();
        }

        l_TempTransform = transform.Find("buttonPageMiddle/text");
        if (l_TempTransform) {
            mText_Page = l_TempTransform.GetComponent<TextMeshProUGUI>();
        }

        cWindow_Skills_Sub l_Skill = null;
        // Exactly ten rows exist; sync hides those it has no skill for rather than adding or
        // removing rows.
        mSkillsData = new cWindow_Skills_Sub[10];

        Transform l_ContainerTransform = transform.Find("skillContainer");
        // skillContainer must have at least ten children, and each child needs mainBox,
        // skillBarMask/skillBar, skillName and skillValue, since these lookups are not checked.
        for (int i=0; i<10; i++) {
            l_TempTransform = l_ContainerTransform.GetChild(i);
            l_Skill = new cWindow_Skills_Sub(i);
            mSkillsData[i] = l_Skill;
            l_Skill.mMainGameObject = l_TempTransform.gameObject;

            l_Skill.mButton_Main = button_CreateFromUIImageTransform(l_TempTransform.Find("mainBox"), null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_NORMALCLICK);
            l_Skill.mProgressBarSkill = l_TempTransform.Find("skillBarMask/skillBar").GetComponent<cGUIProgressBar>();
            l_Skill.mText_Label = l_TempTransform.Find("skillName").GetComponent<TextMeshProUGUI>();
            l_Skill.mText_Value = l_TempTransform.Find("skillValue").GetComponent<TextMeshProUGUI>();
        }

        setTitle("Skills");

        buttons_RecalcAllPixelSizes();
        // Mapping must run after the rows exist, and it reads mLinkedPlayer.mPlayerWindow, so a
        // linked player with a player window is needed by now.
        joypad_SetupMapping();
    }
    public void setTitle(string s) {
        if (mText_Title) {
            mText_Title.text = s;
        }
    }
	#region onActivated(), onDeactivated()
	public override void onActivated() {
        sync();
        windowPosition_SetAutoMove_FromOffscreenToOnScreen();
	}
	public override void onDeactivated() {
		if (mLinkedPlayer!=null) {
			if (mLinkedPlayer.mPlayerWindow!=null) {
                mLinkedPlayer.mPlayerWindow.closeNotify(this);
			}
		}
	}
    #endregion
    #region JOYPAD
    /// <summary>
    /// Row 0's button if it is active, otherwise the next-page button.
    /// </summary>
    public override cGUIButton joypad_GetDefaultButtonFromJoypadComeIntoScope(bool isFromADifferentWindow = false, bool forceFromJoypadReEnterGame=false) {
        if (mSkillsData!=null) {
            if (mSkillsData[0]!=null) {
                if (mSkillsData[0].mButton_Main.isActive()==true) {
                    return mSkillsData[0].mButton_Main;
                }
            }
        }
        return mPageSystem.mButton_PageNext;
	}
    private void joypad_SetupMapping() {
        int a;
        int b;

        joypad_CreateExtension(cJoypadExtension_Window.NAVIGATIONTYPE_PREBAKED);

        for (b=0; b<mSkillsData.Length; b++) {
            // Rows form a vertical chain: up from row 0 leads to the close button, and up from any
            // other row leads to the row above.
            mSkillsData[b].mButton_Main.joypad_CreateExtension(0.8f, 0.6f).setU((b==0) ? mButton_Close : mSkillsData[b-1].mButton_Main).setR(mLinkedPlayer.mPlayerWindow.mWindowArray_PossibleGUINavToRight);
            if (b+1<mSkillsData.Length) {
                // The page-next button is given as a second down target after the next row.
                mSkillsData[b].mButton_Main.mExtension_Joypad.setD(mSkillsData[b+1].mButton_Main, mPageSystem.mButton_PageNext);
            } else {
                mSkillsData[b].mButton_Main.mExtension_Joypad.setD(mPageSystem.mButton_PageNext);
            }
        }

        mPageSystem.mButton_PageNext.joypad_CreateExtension(0.8f, 0.6f).setD(mButton_Close).setL(mPageSystem.mButton_PagePrev).setR(mLinkedPlayer.mPlayerWindow.mWindowArray_PossibleGUINavToRight);
        mPageSystem.mButton_PagePrev.joypad_CreateExtension(0.8f, 0.6f).setD(mButton_Close).setL(mPageSystem.mButton_PageNext).setR(mPageSystem.mButton_PageNext);

        mPageSystem.mButton_PageNext.mExtension_Joypad.setU_ArraySize(mSkillsData.Length);
        mPageSystem.mButton_PagePrev.mExtension_Joypad.setU_ArraySize(mSkillsData.Length);

        a=0;
        // The page buttons' up list runs from the bottom row to the top: with ten rows, row 9
        // lands in slot 0 and row 0 in slot 9.
        for (int i = mSkillsData.Length - 1; i >= 0; i--) {
            mPageSystem.mButton_PageNext.mExtension_Joypad.mButtonU[a] = mSkillsData[i].mButton_Main;
            mPageSystem.mButton_PagePrev.mExtension_Joypad.mButtonU[a] = mSkillsData[i].mButton_Main;
            a++;
        }

        // Close wraps around: up goes to page-prev, and down goes to row 0, with page-prev as the
        // second target.
        mButton_Close.joypad_CreateExtension(0.8f, 0.6f).setU(mPageSystem.mButton_PagePrev).setD(mSkillsData[0].mButton_Main, mPageSystem.mButton_PagePrev).setR(mPageSystem.mButton_PageNext);
    }
    #endregion

    public void sync() {
        int i;
        int j;

        int l_Count;
        int l_Index;
        cPlayerData l_PlayerData;

        // Nothing is refreshed while the window is inactive or has no player.
        if (mIsActive==false) {
            return;
        }
        if (mLinkedPlayer==null) {
            return;
        }
        if (mLinkedPlayer != null) {
            if (mLinkedPlayer.mPlayerWindow != null) {
                if (mLinkedPlayer.mPlayerWindow.mWindow_SmartBoxMain != null) {
                    // Tells the smart box main window to resync its boxes whenever this window
                    // refreshes.
                    mLinkedPlayer.mPlayerWindow.mWindow_SmartBoxMain.setSomethingChanged_ForceSyncSmartBoxes_();
                }
            }
        }
        fullyInit();

        l_PlayerData = mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData;

        // Six pages. The current page number is used both as the skill type to list and as the
        // index into SKILL_TYPE_LANGUAGE for the title.
        mPageSystem.setMaxPages(6);
        mPageSystem.setText();

        mText_Title.text = cLanguage.SKILL_TYPE_LANGUAGE[mPageSystem.getCurrentPage()].mName;

        l_Count = 0;
        // Counts the skills of the current page's type so that rows past that count can be hidden.
        for (j = 0; j < DBSkill.mTotal; j++) {
            if (DBSkill.mData[j].mSkillType == mPageSystem.getCurrentPage()) {
                l_Count += 1;
            }
        }

        l_Index = -1;
        for (i=0; i<mSkillsData.Length; i++) {
            if (i<l_Count) {
                // l_Index walks forward from the last skill placed to the next skill of this type.
                // For example, if skills 3, 7 and 8 match, l_Count is 3, rows 0 to 2 show skills
                // 3, 7 and 8, and rows 3 to 9 are hidden. When more than ten skills match, only
                // the first ten appear.
                for (j = l_Index + 1; j < DBSkill.mTotal; j++) {
                    if (DBSkill.mData[j].mSkillType == mPageSystem.getCurrentPage()) {
                        l_Index = j;
                        break;
                    }
                }//end of for
                mSkillsData[i].mMainGameObject.SetActive(true);
                // The player's skill array is indexed by the same position as DBSkill.mData.
                mSkillsData[i].setValue(l_PlayerData.mSkill[l_Index], DBSkill.mData[l_Index].mLanguage);
                mSkillsData[i].mLinkedSkillData = DBSkill.mData[l_Index];
            } else {
                mSkillsData[i].mMainGameObject.SetActive(false);
                mSkillsData[i].mLinkedSkillData = null;
            }
        }//end of for to set values.
    }
    #region CLICK
    public override bool button_HandleClick(cGUIButton bIn, cClickInfo clickInfoIn) {
        int i;
        if (clickInfoIn.mJoypad!=null) {
            // Shoulder buttons change page before any button test. The joypad then looks for a new
            // button, because the focused row may now be hidden.
            if (clickInfoIn.mJoypad_L1==true) {
                mPageSystem.page_Change(-1);
                clickInfoIn.mJoypad.guiNav_LookForNewOnSameWindow_IfCurrentButtonIsNoLongerActive();
                return true;
            }
            if (clickInfoIn.mJoypad_R1==true) {
                mPageSystem.page_Change(1);
                clickInfoIn.mJoypad.guiNav_LookForNewOnSameWindow_IfCurrentButtonIsNoLongerActive();
                return true;
            }
        }
        if (bIn==mButton_Close) {
            setActive(false);
            sfx_PlayGenericBack();
            return true;
        }
        // The page system handles its own page buttons.
        if (mPageSystem.button_HandleClick(bIn)==true) {
            return true;
        }

        for (i=0; i<mSkillsData.Length; i++) {
            if (mSkillsData[i].mButton_Main==bIn) {
                // A click on an empty row opens nothing but is still reported as handled.
                if (mSkillsData[i].mLinkedSkillData!=null) {
                    // The skill's description is the message body and its name is the title.
                    cWindow_Message.mSpecificClassInstance.reqNew_OK(mLinkedPlayer, mSkillsData[i].mLinkedSkillData.mLanguage.getDescription(), null, mSkillsData[i].mLinkedSkillData.mLanguage.getName());
                }
                return true;
            }
		}//end of for to check the skills.

        // The click matched none of this window's buttons.
        return false;
    }
    /// <summary>
    /// Cancel or back closes the window the same way as the close button.
    /// </summary>
    public override void button_HandleCancelOrBackRequest(cClickInfo clickInfoIn) {
        setActive(false);
        sfx_PlayGenericBack();
        return;
    }
    public override void button_HandleNewHoverFromJoypad(cGUIButton bIn, Vector2 positionIn) {
	}
	#endregion
}
