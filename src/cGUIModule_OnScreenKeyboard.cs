/*
 * Runs an on-screen keyboard inside a message window. It edits one string with an insertion
 * cursor, a character limit and an input type: letters with spaces, letters without spaces, or
 * digits only. fullyInit must run once before anything else, because it builds every button
 * through the parent window. setAboutToUse then loads a starting string. button_HandleClick turns
 * key presses into modify_* edits, and each edit ends in syncDisplayedInputText, which redraws the
 * text with a blinking ticker that updateManual toggles. joypad_SetupMapping links the 26 letter
 * keys, laid out in rows of 10, 9 and 7, to the special keys and to the window's Yes/No buttons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class cGUIModule_OnScreenKeyboard : MonoBehaviour
{
    /// <summary>
    /// Input-type codes given to setAboutToUse and to the static verify methods; syncKeyboard
    /// treats any value other than 1 or 2 as digit mode.
    /// </summary>
    public const int TYPE_TEXT_SPACES_ALLOWED = 1;
    public const int TYPE_TEXT_SPACES_NOT_ALLOWED = 2;
    public const int TYPE_NUMBERS_ONLY = 3;

    private string mCurrentString = "";
    private int mCurrentType;
    /// <summary>
    /// Stays -1 until setAboutToUse sets it; a negative argument there becomes 50.
    /// </summary>
    private int mCurrentMaxCharacters = -1;
    /// <summary>
    /// Index where the next text is inserted. verify_CursorPositionAtCorrectPlace keeps it within
    /// 0..mCurrentString.Length, so it can sit just after the last character.
    /// </summary>
    private int mCurrentCursorPosition;
    
    /// <summary>
    /// Array position is the key index: 0–9 is the top row q..p, 10–18 is a..l and 19–25 is z..m.
    /// mKeyArray and the mKeyIndex_* values rely on this order.
    /// </summary>
    private static char[] CHAR_ARRAY_LOWER = new char[] { 'q', 'w', 'e', 'r', 't', 'y', 'u', 'i', 'o', 'p', 'a', 's', 'd', 'f', 'g', 'h', 'j', 'k', 'l', 'z', 'x', 'c', 'v', 'b', 'n', 'm' };
    private static char[] CHAR_ARRAY_UPPER = new char[] { 'Q', 'W', 'E', 'R', 'T', 'Y', 'U', 'I', 'O', 'P', 'A', 'S', 'D', 'F', 'G', 'H', 'J', 'K', 'L', 'Z', 'X', 'C', 'V', 'B', 'N', 'M' };

    /// <summary>
    /// Flipped by updateManual to make the cursor ticker blink.
    /// </summary>
    private bool mCurrentInputTickerVisible = false;

    private bool mHasBeenInit = false;
    /// <summary>
    /// Set only through setActive. While false, button_HandleClick ignores presses and updateManual
    /// does nothing.
    /// </summary>
    private bool mIsActive = false;

    public class cOnScreenKeyboard_Key
    {
        public TextMeshProUGUI mText = null;
        public cGUIButton mButton = null;
    }
    /// <summary>
    /// Filled in fullyInit from the first 26 children of mTransform_KeysParent, so the children
    /// must be in the same QWERTY order as the character arrays.
    /// </summary>
    public cOnScreenKeyboard_Key[] mKeyArray = new cOnScreenKeyboard_Key[26];

    /// <summary>
    /// Key indices at row ends and row turns, used by the joypad mapping: P ends row one, A and L
    /// bound row two, Z starts and M ends row three, and V is the last key of row three that lies
    /// above the Yes/No pair.
    /// </summary>
    public static int mKeyIndex_P = 9;
    public static int mKeyIndex_A = 10;
    public static int mKeyIndex_J = 16;
    public static int mKeyIndex_L = 18;
    public static int mKeyIndex_M = 25;
    public static int mKeyIndex_Z = 19;
    public static int mKeyIndex_V = 22;

    // ASSIGNED ON INSTANTIATION:
    private cWindow_Message mParentWindow = null;
    private TextMeshProUGUI mParentWindow_DisplayStringInputText = null;    

    /// <summary>
    /// When true, the letter keys show CHAR_ARRAY_UPPER. A letter press clears it again unless
    /// mCapsLockEnabled is set, so a single press acts like shift.
    /// </summary>
    private bool mIsUppercase = false;
    private bool mCapsLockEnabled = false;
    public Transform mTransform_Case = null;
    public Transform mTransform_Backspace = null;
    public Transform mTransform_Space = null;
    public Transform mTransform_Submit = null;
    public Transform mTransform_KeysParent = null;
    public Transform mTransform_ArrowL = null;
    public Transform mTransform_ArrowR = null;
    public TextMeshProUGUI mText_CharacterCount = null;

    public cGUIButton mButton_Case = null;
    public cGUIButton mButton_Backspace = null;
    public cGUIButton mButton_Space = null;
    public cGUIButton mButton_Submit = null;
    public cGUIButton mButton_ArrowL = null;
    public cGUIButton mButton_ArrowR = null;


    public Image mKeySprite_Backspace = null;
    public Image mKeySprite_Confirm = null;
    public GameObject mKeySprite_Confirm_Text_PS4 = null;
    public Image mKeySprite_Space = null;
    public Image mKeySprite_Case = null;
    public Image mKeySprite_CursorL = null;
    public Image mKeySprite_CursorR = null;

    public void fullyInit(cWindow_Message parentWindowIn, TextMeshProUGUI displayStringInputTextIn)
    {
        // Repeat calls return here, so buttons are created only once per component.
        if (mHasBeenInit)
        {
            return;
        }
        mHasBeenInit = true;

        mParentWindow = parentWindowIn;
        mParentWindow_DisplayStringInputText = displayStringInputTextIn;

        mButton_Case = mParentWindow.button_CreateFromUIImageTransform(mTransform_Case);
        // Backspace and the two arrows are created with BUTTONTYPE_NONE, while the letter keys
        // below use BUTTONTYPE_EXTERNAL.
        mButton_Backspace = mParentWindow.button_CreateFromUIImageTransform(mTransform_Backspace, null, cWindow.BUTTONTYPE_NONE);
        mButton_Space = mParentWindow.button_CreateFromUIImageTransform(mTransform_Space);
        mButton_Submit = mParentWindow.button_CreateFromUIImageTransform(mTransform_Submit);
        mButton_ArrowL = mParentWindow.button_CreateFromUIImageTransform(mTransform_ArrowL, null, cWindow.BUTTONTYPE_NONE);
        mButton_ArrowR = mParentWindow.button_CreateFromUIImageTransform(mTransform_ArrowR, null, cWindow.BUTTONTYPE_NONE);
        
        // Each key label comes from its button's TMP text (its first child), which syncKeyboard
        // rewrites and button_HandleClick reads back as the typed character.
        for (int i = 0; i < mKeyArray.Length; i++)
        {
            mKeyArray[i] = new cOnScreenKeyboard_Key();
            mKeyArray[i].mButton = mParentWindow.button_CreateFromUIImageTransform(mTransform_KeysParent.GetChild(i), null, cWindow.BUTTONTYPE_EXTERNAL);
            mKeyArray[i].mText = mKeyArray[i].mButton.mTMP;
        }


        cUtil.log("cPlayer.getMainPlayer().mInputManager_Mem.buttonWrapper_GetSprite_OnScreenKeyboard_BackSpace() ="  + (cPlayer.getMainPlayer().mInputManager_Mem.buttonWrapper_GetSprite_OnScreenKeyboard_BackSpace() != null).ToString());
        // Needs cPlayer.getMainPlayer() to return a player, since syncKeySprites reads its input
        // manager.
        syncKeySprites();
    }

    /// <summary>
    /// Gives the image the sprite and hides the image when the sprite is null. On every call it
    /// also shows or hides the confirm text object according to cUtil.isPS4(), so that object is
    /// refreshed whenever any key sprite is set.
    /// </summary>
    public void fullyInit_SetKeySprite(UnityEngine.UI.Image imageIn, Sprite spriteIn)
    {
        if (imageIn != null)
        {
            imageIn.sprite = spriteIn;
            imageIn.enabled = spriteIn != null;
        }

        if (mKeySprite_Confirm_Text_PS4 != null)
        {
            mKeySprite_Confirm_Text_PS4.SetActive(cUtil.isPS4());
        }
    }

    public bool isActive()
    {
        return mIsActive;
    }
    /// <summary>
    /// A null start becomes "". The cursor goes to the end of the text, a negative limit becomes
    /// 50, and the keyboard starts in uppercase so the first letter is a capital. For example,
    /// ("bob", TYPE_TEXT_SPACES_ALLOWED, -1) shows "bob|" with a count of 3/50.
    /// </summary>
    public void setAboutToUse(string startingStringIn, int typeIn, int maxCharactersIn)
    {
        mCurrentString = startingStringIn == null ? "" : startingStringIn;
        mCurrentType = typeIn;
        mCurrentCursorPosition = mCurrentString.Length;
        mCurrentMaxCharacters = maxCharactersIn < 0 ? 50 : maxCharactersIn;
        mIsUppercase = true;

        verify_CursorPositionAtCorrectPlace();

        syncKeyboard();
        syncDisplayedInputText();
    }
    public void setActive(bool valIn)
    {
        mIsActive = valIn;
        gameObject.SetActive(valIn);
    }
    public void toggleCase()
    {
        mIsUppercase = !mIsUppercase;

        syncKeyboard();
    }
    /// <summary>
    /// Trims and filters the stored string in place, so the stored string also stays changed after
    /// the call.
    /// </summary>
    public string getCurrentString_Final()
    {
        verify_String_Final(ref mCurrentString, mCurrentType, mCurrentMaxCharacters);
        return mCurrentString;
    }

    private const float BUTTON_FADE_SPEED_MULT = 1.8f;
    public void setButtonAlphaFromKeypress(cGUIButton bIn)
    {
        if (bIn == null)
        {
            return;
        }
        
        bIn.alphaChanger_Set(1, 0.2f, BUTTON_FADE_SPEED_MULT);
    }
    /// <summary>
    /// Space maps to the space button, and a letter of either case maps to the key at its QWERTY
    /// index ('Q' and 'q' both give key 0). Any other character, digits included, gives null.
    /// </summary>
    public cGUIButton getKeyButtonFromChar(char c)
    {
        if (c == ' ')
        {
            return mButton_Space;
        }
        for (int i = 0; i < CHAR_ARRAY_LOWER.Length; i++)
        {
            if (c == CHAR_ARRAY_LOWER[i])
            {
                return mKeyArray[i].mButton;
            }
        }
        for (int i = 0; i < CHAR_ARRAY_UPPER.Length; i++)
        {
            if (c == CHAR_ARRAY_UPPER[i])
            {
                return mKeyArray[i].mButton;
            }
        }
        return null;
    }

    /// <summary>
    /// Needs fullyInit to have run first, because every key and special button is dereferenced
    /// here.
    /// </summary>
    public void joypad_SetupMapping()
    {
        for (int i = 0; i < mKeyArray.Length; i++)
        {
            mKeyArray[i].mButton.joypad_CreateExtension(0.8f).setU(joypad_SetupMapping_GetLetterButton_U(i)).setD(joypad_SetupMapping_GetLetterButton_D(i)).setL(joypad_SetupMapping_GetLetterButton_L(i)).setR(joypad_SetupMapping_GetLetterButton_R(i));
        }

        // The case, arrow, space, backspace and submit buttons are linked into the same grid so
        // that moving off a row edge reaches them. Space also leads down to the window's Yes
        // button.
        mButton_Case.joypad_CreateExtension(0.8f).setU(mKeyArray[0].mButton).setD(mButton_ArrowL).setL(mButton_Backspace).setR(mKeyArray[mKeyIndex_A].mButton);
        mButton_ArrowL.joypad_CreateExtension(0.8f).setU(mButton_Case).setD(mKeyArray[0].mButton).setL(mButton_Submit).setR(mButton_ArrowR);
        mButton_ArrowR.joypad_CreateExtension(0.8f).setU(mKeyArray[mKeyIndex_A].mButton).setD(mKeyArray[0].mButton).setL(mButton_ArrowL).setR(mKeyArray[mKeyIndex_Z].mButton);

        mButton_Space.joypad_CreateExtension(0.8f).setU(mKeyArray[mKeyIndex_L].mButton).setD(mParentWindow.mButton_Yes).setL(mKeyArray[mKeyIndex_M].mButton).setR(mButton_Submit);
        mButton_Backspace.joypad_CreateExtension(0.8f).setU(mKeyArray[mKeyIndex_P].mButton).setD(mButton_Submit).setL(mKeyArray[mKeyIndex_L].mButton).setR(mButton_Case);
        mButton_Submit.joypad_CreateExtension(0.8f).setU(mButton_Backspace).setD(mKeyArray[mKeyIndex_P].mButton).setL(mButton_Space).setR(mButton_ArrowL);
    }
    public cGUIButton joypad_GetDefaultButtonFromJoypadComeIntoScope()
    {
        return null;
    }

    /// <summary>
    /// Keys reached from the window's Yes/No buttons. Going down from Yes lands on key 6 (u) and
    /// from No on key 3 (r). Going up from Yes lands on m (25) and from No on mKeyIndex_Z + 2 = 21
    /// (c).
    /// </summary>
    public cGUIButton joypad_SetupMapping_GetButton_FromYES_D()
    {
        return mKeyArray[6].mButton;
    }
    public cGUIButton joypad_SetupMapping_GetButton_FromYES_U()
    {
        return mKeyArray[mKeyIndex_M].mButton;
    }
    public cGUIButton joypad_SetupMapping_GetButton_FromNO_D()
    {
        return mKeyArray[3].mButton;
    }
    public cGUIButton joypad_SetupMapping_GetButton_FromNO_U()
    {
        return mKeyArray[mKeyIndex_Z + 2].mButton;
    }

    /// <summary>
    /// Up target for key i. Keys 0–3 get both No and Yes, the rest of the top row gets Yes, and row
    /// two goes to the key 10 places back (a at 10 goes up to q at 0). Row three goes 9 places
    /// back, so z at 19 goes up to a at 10.
    /// </summary>
    public cGUIButton[] joypad_SetupMapping_GetLetterButton_U(int i)
    {
        if (i <= 3)
        {
            return new cGUIButton[] { mParentWindow.mButton_No, mParentWindow.mButton_Yes }; // Return arrow at top;
        }

        if (i <= mKeyIndex_P)
        {
            return new cGUIButton[] { mParentWindow.mButton_Yes }; // Return arrow at top;
        }

        if (i <= mKeyIndex_L)
        {
            return new cGUIButton[] { mKeyArray[i - 10].mButton };
        }
        
        return new cGUIButton[] { mKeyArray[i - 9].mButton };
    }

    /// <summary>
    /// Down target for key i. Row one goes 10 ahead (q 0 → a 10), and p goes to backspace. a..j go
    /// 9 ahead (a 10 → z 19), while k and l go to space. z..v get both No and Yes, and b, n and m
    /// get Yes.
    /// </summary>
    public cGUIButton[] joypad_SetupMapping_GetLetterButton_D(int i)
    {
        if (i < mKeyIndex_P)
        {
            return new cGUIButton[] { mKeyArray[i + 10].mButton };
        }
        if (i == mKeyIndex_P)
        {
            return new cGUIButton[] { mButton_Backspace };
        }

        if (i <= mKeyIndex_J)
        {
            return new cGUIButton[] { mKeyArray[i + 9].mButton };
        }

        if (i <= mKeyIndex_L)
        {
            return new cGUIButton[] { mButton_Space };
        }

        if (i <= mKeyIndex_V)
        {
            return new cGUIButton[] { mParentWindow.mButton_No, mParentWindow.mButton_Yes }; // Return arrow at bottom
        }
        
        return new cGUIButton[] { mParentWindow.mButton_Yes };
    }

    /// <summary>
    /// Left target. Each row's first key wraps or leaves the grid: q wraps to p, a goes to the case
    /// button and z goes to the right arrow. Every other key goes to the key before it.
    /// </summary>
    public cGUIButton joypad_SetupMapping_GetLetterButton_L(int i)
    {
        if (i == 0)
        {
            return mKeyArray[mKeyIndex_P].mButton;
        }
        if (i == mKeyIndex_A)
        {
            return mButton_Case;
        }
        if (i == mKeyIndex_Z)
        {
            return mButton_ArrowR;
        }
        return mKeyArray[i - 1].mButton;
    }

    /// <summary>
    /// Right target. p wraps to q, l goes to backspace, and m (the last key) goes to space. Every
    /// other key goes to the key after it.
    /// </summary>
    public cGUIButton joypad_SetupMapping_GetLetterButton_R(int i)
    {
        if (i == mKeyIndex_P)
        {
            return mKeyArray[0].mButton;
        }
        if (i == mKeyIndex_L)
        {
            return mButton_Backspace;
        }
        if (i == mKeyIndex_M || i >= mKeyArray.Length - 1)
        {
            return mButton_Space;
        }
        return mKeyArray[i + 1].mButton;
    }

    /// <summary>
    /// With no player given, uses the main player's input manager sprites. The cursor arrows always
    /// use the L1/R1 sprites from cPlatform.
    /// </summary>
    public void syncKeySprites(cPlayer p = null)
    {
        if (p == null)
        {
            p = cPlayer.getMainPlayer();
        }
        fullyInit_SetKeySprite(mKeySprite_Backspace, p.mInputManager_Mem.buttonWrapper_GetSprite_OnScreenKeyboard_BackSpace());
        fullyInit_SetKeySprite(mKeySprite_Confirm, p.mInputManager_Mem.buttonWrapper_GetSprite_OnScreenKeyboard_Confirm());
        fullyInit_SetKeySprite(mKeySprite_Space, p.mInputManager_Mem.buttonWrapper_GetSprite_OnScreenKeyboard_Space());
        fullyInit_SetKeySprite(mKeySprite_Case, p.mInputManager_Mem.buttonWrapper_GetSprite_OnScreenKeyboard_Case());
        fullyInit_SetKeySprite(mKeySprite_CursorL, cPlatform.mSprite_Button_L1);
        fullyInit_SetKeySprite(mKeySprite_CursorR, cPlatform.mSprite_Button_R1);
    }
    /// <summary>
    /// In digit mode the top row is relabelled 1..9 then 0, and keys 10–25 are hidden. Since letter
    /// presses type their label text, the same buttons then enter digits.
    /// </summary>
    public void syncKeyboard()
    {
        // The space key is shown only for TYPE_TEXT_SPACES_ALLOWED, and the case key only for the
        // two text types.
        mButton_Space.setActive(mCurrentType == TYPE_TEXT_SPACES_ALLOWED);
        mButton_Case.setActive(mCurrentType == TYPE_TEXT_SPACES_ALLOWED || mCurrentType == TYPE_TEXT_SPACES_NOT_ALLOWED);
        if (mCurrentType == TYPE_TEXT_SPACES_ALLOWED || mCurrentType == TYPE_TEXT_SPACES_NOT_ALLOWED)
        {
            for (int i = 0; i < mKeyArray.Length; i++)
            {
                mKeyArray[i].mText.text = mIsUppercase ? CHAR_ARRAY_UPPER[i] + "" : CHAR_ARRAY_LOWER[i] + "";
                mKeyArray[i].mButton.setActive(true);
            }
        }
        else
        {
            for (int i = 0; i < mKeyArray.Length; i++)
            {
                if (i < 9)
                {
                    mKeyArray[i].mText.text = (i + 1) + "";
                    mKeyArray[i].mButton.setActive(true);
                }
                else
                {
                    if (i == 9)
                    {
                        mKeyArray[i].mText.text = 0 + "";
                        mKeyArray[i].mButton.setActive(true);
                    }
                    else if (i > 9)
                    {
                        mKeyArray[i].mButton.setActive(false);
                    }
                }
            }
        }
    }
    public void syncDisplayedInputText()
    {
        // Passes false so that a trailing space survives while typing, for example "ab " before
        // the next word. Leading spaces are still removed, and the text is cut back to the limit.
        verify_String_Final(ref mCurrentString, mCurrentType, mCurrentMaxCharacters, false);
        verify_CursorPositionAtCorrectPlace();

        string appendTicker = !mCurrentInputTickerVisible ? cTextCol.invisibleAlmost("|") : cTextCol.grey("|");

        if (mCurrentCursorPosition >= mCurrentString.Length)
        {
            mParentWindow_DisplayStringInputText.text = mCurrentString + appendTicker;
        }
        else
        {
            // The ticker is spliced in at the cursor: "abc" with the cursor at 1 shows as "a|bc".
            mParentWindow_DisplayStringInputText.text = mCurrentString.Substring(0, mCurrentCursorPosition) + appendTicker + mCurrentString.Substring(mCurrentCursorPosition, mCurrentString.Length - mCurrentCursorPosition);
        }

        if (mText_CharacterCount)
        {
            mText_CharacterCount.text = mCurrentString.Length + "/" + mCurrentMaxCharacters;
        }
    }
    /// <summary>
    /// Returns false when the string is already at the limit or when filtering leaves nothing to
    /// insert. The limit is checked before insertion, so a multi-character insert can go past it
    /// until syncDisplayedInputText cuts the string back.
    /// </summary>
    public bool modify_AddString(string stringIn)
    {
        if (mCurrentString.Length >= mCurrentMaxCharacters)
        {
            return false;
        }

        // Filters by input type before inserting, so "a1" in a letter mode inserts just "a".
        verify_String_AboutToAdd(ref stringIn, mCurrentType);
        if (stringIn == "")
        {
            return false;
        }

        if (mCurrentCursorPosition >= mCurrentString.Length)
        {
            mCurrentString += stringIn;
            mCurrentCursorPosition = mCurrentString.Length;
        }
        else if (mCurrentCursorPosition == 0)
        {
            mCurrentString = stringIn + mCurrentString;
            mCurrentCursorPosition += stringIn.Length;
        }
        else
        {
            mCurrentString = mCurrentString.Substring(0, mCurrentCursorPosition) + stringIn + mCurrentString.Substring(mCurrentCursorPosition, mCurrentString.Length - mCurrentCursorPosition);
            mCurrentCursorPosition += stringIn.Length;
        }
        verify_CursorPositionAtCorrectPlace();
        syncDisplayedInputText();

        // Typing a space switches back to uppercase, so the next word starts with a capital. The
        // index is in range because the sync above has already clamped the cursor to the string
        // length.
        if (mCurrentCursorPosition > 0 && mCurrentString[mCurrentCursorPosition - 1] == ' ' && mIsUppercase == false)
        {
            toggleCase();
        }

        return true;        
    }
    /// <summary>
    /// Removes the character before the cursor and moves the cursor back by one. When the string
    /// becomes empty, uppercase is turned back on for a new first letter.
    /// </summary>
    public void modify_Backspace()
    {
        if (mCurrentCursorPosition <= 0)
        {
            return;
        }

        if (mCurrentString == "")
        {
            return;
        }

        mCurrentString = mCurrentString.Remove(mCurrentCursorPosition - 1, 1);
        mCurrentCursorPosition--;

        verify_CursorPositionAtCorrectPlace();
        syncDisplayedInputText();

        if (mCurrentString == "")
        {
            if (mIsUppercase == false)
            {
                toggleCase();
            }
        }
    }
    /// <summary>
    /// Forward delete: removes the character at the cursor and leaves the cursor where it was.
    /// Nothing happens when the cursor is at the end.
    /// </summary>
    public void modify_Delete()
    {
        if (mCurrentCursorPosition >= mCurrentString.Length)
        {
            return;
        }

        if (mCurrentString == "")
        {
            return;
        }

        mCurrentString = mCurrentString.Remove(mCurrentCursorPosition, 1);

        verify_CursorPositionAtCorrectPlace();
        syncDisplayedInputText();


        if (mCurrentString == "")
        {
            if (mIsUppercase == false)
            {
                toggleCase();
            }
        }
    }
    /// <summary>
    /// modIn is usually -1 or +1 from the arrow buttons. Out-of-range results are clamped rather
    /// than wrapped, so -1 at position 0 stays at 0.
    /// </summary>
    public void modify_CursorPosition(int modIn)
    {
        mCurrentCursorPosition += modIn;

        verify_CursorPositionAtCorrectPlace();
        syncDisplayedInputText();
    }

    /// <summary>
    /// Removes disallowed characters in place. Stepping i back after each removal makes the loop
    /// check the character that moved into slot i. For letters with spaces, "a1 b!" becomes "a b";
    /// for digits, "1a2" becomes "12". Other type values leave the string unchanged.
    /// </summary>
    public static void verify_String_AboutToAdd(ref string stringIn, int inputTypeIn)
    {
        int c = 0;
        if (inputTypeIn == TYPE_TEXT_SPACES_ALLOWED)
        {
            for (int i = 0; i < stringIn.Length; i++)
            {
                c = (int)(stringIn[i]);

                if (c >= 97 && c <= 122)
                {
                    // a-z
                }
                else
                {
                    if (c >= 65 && c <= 90)
                    {
                        // A-Z
                    }
                    else
                    {
                        if (stringIn[i] == ' ' && inputTypeIn == TYPE_TEXT_SPACES_ALLOWED)
                        {
                            // space
                        }
                        else
                        {
                            stringIn = stringIn.Remove(i, 1);
                            i--;
                        }
                    }
                }
            }
        }
        else if (inputTypeIn == TYPE_NUMBERS_ONLY)
        {
            for (int i = 0; i < stringIn.Length; i++)
            {
                c = (int)(stringIn[i]);

                if (c >= 48 && c <= 57)
                {
                    // 0-9
                }
                else
                {
                    stringIn = stringIn.Remove(i, 1);
                    i--;
                }
            }
        }
    }

    /// <summary>
    /// Used both for the final result and for each redraw. It first truncates to the limit, but
    /// only when the limit is above 1. It then strips leading spaces, strips trailing spaces when
    /// getRidOfSpacesAtEnd is true, and finally applies the same character filter as
    /// verify_String_AboutToAdd. For example, "  Ab c  " with a limit of 50 gives "Ab c".
    /// </summary>
    public static void verify_String_Final(ref string stringIn, int inputTypeIn, int maxcCharactersIn, bool getRidOfSpacesAtEnd = true)
    {
        if (maxcCharactersIn > 1)
        {
            if (stringIn.Length > maxcCharactersIn)
            {
                stringIn = stringIn.Substring(0, maxcCharactersIn);
            }
        }

        while (stringIn.Length > 0)
        {
            if (stringIn[0] == ' ')
            {
                stringIn = stringIn.Substring(1, stringIn.Length - 1);
            }
            else
            {
                break;
            }
        }

        while (getRidOfSpacesAtEnd && stringIn.Length > 0)
        {
            if (stringIn[stringIn.Length - 1] == ' ')
            {
                stringIn = stringIn.Substring(0, stringIn.Length - 1);
            }
            else
            {
                break;
            }
        }        
        int c = 0;
        if (inputTypeIn == TYPE_TEXT_SPACES_ALLOWED)
        {
            for (int i = 0; i < stringIn.Length; i++)
            {
                c = (int)(stringIn[i]);

                if (c >= 97 && c <= 122)
                {
                    // a-z
                }
                else
                {
                    if (c >= 65 && c <= 90)
                    {
                        // A-Z
                    }
                    else
                    {
                        if (stringIn[i] == ' ' && inputTypeIn == TYPE_TEXT_SPACES_ALLOWED)
                        {
                            // space
                        }
                        else
                        {
                            stringIn = stringIn.Remove(i, 1);
                            i--;
                        }
                    }
                }
            }
        }
        else if (inputTypeIn == TYPE_NUMBERS_ONLY)
        {
            for (int i = 0; i < stringIn.Length; i++)
            {
                c = (int)(stringIn[i]);

                if (c >= 48 && c <= 57)
                {
                    // 0-9
                }
                else
                {
                    stringIn = stringIn.Remove(i, 1);
                    i--;
                }
            }
        }
    }
    /// <summary>
    /// Clamps the cursor to 0..length. It must run after any edit that shortens the string, because
    /// Substring and Remove calls elsewhere rely on a valid cursor.
    /// </summary>
    public void verify_CursorPositionAtCorrectPlace()
    {
        if (mCurrentCursorPosition > mCurrentString.Length)
        {
            mCurrentCursorPosition = mCurrentString.Length;
        }
        if (mCurrentCursorPosition < 0)
        {
            mCurrentCursorPosition = 0;
        }
    }

    /// <summary>
    /// Returns true when the button belongs to this keyboard and the press was handled. Presses are
    /// ignored, with false returned, while the keyboard is inactive. Submit is not handled here.
    /// </summary>
    public bool button_HandleClick(cGUIButton bIn, cClickInfo clickInfoIn)
    {
        if (mIsActive == false)
        {
            return false;
        }

        if (bIn == mButton_Backspace)
        {
            modify_Backspace();
            setButtonAlphaFromKeypress(bIn);
            return true;
        }
        else if (bIn == mButton_Space)
        {
            modify_AddString(" ");
            setButtonAlphaFromKeypress(bIn);
            return true;
        }
        else if (bIn == mButton_Case)
        {
            toggleCase();
            setButtonAlphaFromKeypress(bIn);
            return true;
        }
        else if (bIn == mButton_ArrowL)
        {
            modify_CursorPosition(-1);
            setButtonAlphaFromKeypress(bIn);
            return true;
        }
        else if (bIn == mButton_ArrowR)
        {
            modify_CursorPosition(1);
            setButtonAlphaFromKeypress(bIn);
            return true;
        }

        for (int i = 0; i < mKeyArray.Length; i++)
        {
            if (bIn == mKeyArray[i].mButton)
            {
                // Types the key's current label, so its effect follows the case and mode shown by
                // syncKeyboard.
                modify_AddString(mKeyArray[i].mText.text);

                if (mIsUppercase == true && mCapsLockEnabled == false)
                {
                    toggleCase();
                }

                setButtonAlphaFromKeypress(bIn);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Meant to be called every frame while the keyboard is shown. The ticker flips each time
    /// cUtil.isUniversalTimeActiveThisFrame_500ms() reports true, and every key and special button
    /// gets its own manual update.
    /// </summary>
    public void updateManual()
    {
        if (!mIsActive)
        {
            return;
        }

        if (cUtil.isUniversalTimeActiveThisFrame_500ms())
        {
            mCurrentInputTickerVisible = !mCurrentInputTickerVisible;

            syncDisplayedInputText();
        }


        for (int i = 0; i < mKeyArray.Length; i++)
        {
            mKeyArray[i].mButton.updateManual_();
        }

        mButton_Space.updateManual_();
        mButton_Case.updateManual_();
        mButton_Backspace.updateManual_();
        mButton_Submit.updateManual_();
        mButton_ArrowL.updateManual_();
        mButton_ArrowR.updateManual_();
    }
}
