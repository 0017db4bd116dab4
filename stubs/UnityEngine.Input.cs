// Stand-in for Unity's legacy Input module: reads the key and mouse-button state that the host feeds in
// (EngineHost.PressKey / SetKey, pad buttons as their JoystickNButtonM key codes) and the pads that it
// connects (EngineHost.ConnectPad / SetPadStick / SetPadStick2) and the pointer position that it sets
// (EngineHost.SetMousePosition); nothing is read from real devices. The axes are Unity's default "Horizontal"
// and "Vertical" and the pad axes that the code reads; named buttons and touches are not fed, so buttons read
// not pressed and there are no touches.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // Key codes with the usual numbering: characters by their ASCII code (letters lower case),
    // the rest in blocks from 256 (keypad, arrows, F keys, modifiers, mouse, joystick buttons).
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Clear = 12,
        Return = 13,
        Pause = 19,
        Escape = 27,
        Space = 32,
        Exclaim = 33,
        DoubleQuote = 34,
        Hash = 35,
        Dollar = 36,
        Percent = 37,
        Ampersand = 38,
        Quote = 39,
        LeftParen = 40,
        RightParen = 41,
        Asterisk = 42,
        Plus = 43,
        Comma = 44,
        Minus = 45,
        Period = 46,
        Slash = 47,
        Alpha0 = 48,
        Alpha1 = 49,
        Alpha2 = 50,
        Alpha3 = 51,
        Alpha4 = 52,
        Alpha5 = 53,
        Alpha6 = 54,
        Alpha7 = 55,
        Alpha8 = 56,
        Alpha9 = 57,
        Colon = 58,
        Semicolon = 59,
        Less = 60,
        Equals = 61,
        Greater = 62,
        Question = 63,
        At = 64,
        LeftBracket = 91,
        Backslash = 92,
        RightBracket = 93,
        Caret = 94,
        Underscore = 95,
        BackQuote = 96,
        A = 97,
        B = 98,
        C = 99,
        D = 100,
        E = 101,
        F = 102,
        G = 103,
        H = 104,
        I = 105,
        J = 106,
        K = 107,
        L = 108,
        M = 109,
        N = 110,
        O = 111,
        P = 112,
        Q = 113,
        R = 114,
        S = 115,
        T = 116,
        U = 117,
        V = 118,
        W = 119,
        X = 120,
        Y = 121,
        Z = 122,
        LeftCurlyBracket = 123,
        Pipe = 124,
        RightCurlyBracket = 125,
        Tilde = 126,
        Delete = 127,
        Keypad0 = 256,
        Keypad1 = 257,
        Keypad2 = 258,
        Keypad3 = 259,
        Keypad4 = 260,
        Keypad5 = 261,
        Keypad6 = 262,
        Keypad7 = 263,
        Keypad8 = 264,
        Keypad9 = 265,
        KeypadPeriod = 266,
        KeypadDivide = 267,
        KeypadMultiply = 268,
        KeypadMinus = 269,
        KeypadPlus = 270,
        KeypadEnter = 271,
        KeypadEquals = 272,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Insert = 277,
        Home = 278,
        End = 279,
        PageUp = 280,
        PageDown = 281,
        F1 = 282,
        F2 = 283,
        F3 = 284,
        F4 = 285,
        F5 = 286,
        F6 = 287,
        F7 = 288,
        F8 = 289,
        F9 = 290,
        F10 = 291,
        F11 = 292,
        F12 = 293,
        F13 = 294,
        F14 = 295,
        F15 = 296,
        Numlock = 300,
        CapsLock = 301,
        ScrollLock = 302,
        RightShift = 303,
        LeftShift = 304,
        RightControl = 305,
        LeftControl = 306,
        RightAlt = 307,
        LeftAlt = 308,
        RightCommand = 309,
        LeftCommand = 310,
        LeftWindows = 311,
        RightWindows = 312,
        AltGr = 313,
        Help = 315,
        Print = 316,
        SysReq = 317,
        Break = 318,
        Menu = 319,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325,
        Mouse3 = 326,
        Mouse4 = 327,
        Mouse5 = 328,
        Mouse6 = 329,
        JoystickButton0 = 330,
        JoystickButton1 = 331,
        JoystickButton2 = 332,
        JoystickButton3 = 333,
        JoystickButton4 = 334,
        JoystickButton5 = 335,
        JoystickButton6 = 336,
        JoystickButton7 = 337,
        JoystickButton8 = 338,
        JoystickButton9 = 339,
        JoystickButton10 = 340,
        JoystickButton11 = 341,
        JoystickButton12 = 342,
        JoystickButton13 = 343,
        JoystickButton14 = 344,
        JoystickButton15 = 345,
        JoystickButton16 = 346,
        JoystickButton17 = 347,
        JoystickButton18 = 348,
        JoystickButton19 = 349,
        Joystick1Button0 = 350,
        Joystick1Button1 = 351,
        Joystick1Button2 = 352,
        Joystick1Button3 = 353,
        Joystick1Button4 = 354,
        Joystick1Button5 = 355,
        Joystick1Button6 = 356,
        Joystick1Button7 = 357,
        Joystick1Button8 = 358,
        Joystick1Button9 = 359,
        Joystick1Button10 = 360,
        Joystick1Button11 = 361,
        Joystick1Button12 = 362,
        Joystick1Button13 = 363,
        Joystick1Button14 = 364,
        Joystick1Button15 = 365,
        Joystick1Button16 = 366,
        Joystick1Button17 = 367,
        Joystick1Button18 = 368,
        Joystick1Button19 = 369,
        Joystick2Button0 = 370,
        Joystick2Button1 = 371,
        Joystick2Button2 = 372,
        Joystick2Button3 = 373,
        Joystick2Button4 = 374,
        Joystick2Button5 = 375,
        Joystick2Button6 = 376,
        Joystick2Button7 = 377,
        Joystick2Button8 = 378,
        Joystick2Button9 = 379,
        Joystick2Button10 = 380,
        Joystick2Button11 = 381,
        Joystick2Button12 = 382,
        Joystick2Button13 = 383,
        Joystick2Button14 = 384,
        Joystick2Button15 = 385,
        Joystick2Button16 = 386,
        Joystick2Button17 = 387,
        Joystick2Button18 = 388,
        Joystick2Button19 = 389,
        Joystick3Button0 = 390,
        Joystick3Button1 = 391,
        Joystick3Button2 = 392,
        Joystick3Button3 = 393,
        Joystick3Button4 = 394,
        Joystick3Button5 = 395,
        Joystick3Button6 = 396,
        Joystick3Button7 = 397,
        Joystick3Button8 = 398,
        Joystick3Button9 = 399,
        Joystick3Button10 = 400,
        Joystick3Button11 = 401,
        Joystick3Button12 = 402,
        Joystick3Button13 = 403,
        Joystick3Button14 = 404,
        Joystick3Button15 = 405,
        Joystick3Button16 = 406,
        Joystick3Button17 = 407,
        Joystick3Button18 = 408,
        Joystick3Button19 = 409,
        Joystick4Button0 = 410,
        Joystick4Button1 = 411,
        Joystick4Button2 = 412,
        Joystick4Button3 = 413,
        Joystick4Button4 = 414,
        Joystick4Button5 = 415,
        Joystick4Button6 = 416,
        Joystick4Button7 = 417,
        Joystick4Button8 = 418,
        Joystick4Button9 = 419,
        Joystick4Button10 = 420,
        Joystick4Button11 = 421,
        Joystick4Button12 = 422,
        Joystick4Button13 = 423,
        Joystick4Button14 = 424,
        Joystick4Button15 = 425,
        Joystick4Button16 = 426,
        Joystick4Button17 = 427,
        Joystick4Button18 = 428,
        Joystick4Button19 = 429,
        Joystick5Button0 = 430,
        Joystick5Button1 = 431,
        Joystick5Button2 = 432,
        Joystick5Button3 = 433,
        Joystick5Button4 = 434,
        Joystick5Button5 = 435,
        Joystick5Button6 = 436,
        Joystick5Button7 = 437,
        Joystick5Button8 = 438,
        Joystick5Button9 = 439,
        Joystick5Button10 = 440,
        Joystick5Button11 = 441,
        Joystick5Button12 = 442,
        Joystick5Button13 = 443,
        Joystick5Button14 = 444,
        Joystick5Button15 = 445,
        Joystick5Button16 = 446,
        Joystick5Button17 = 447,
        Joystick5Button18 = 448,
        Joystick5Button19 = 449,
        Joystick6Button0 = 450,
        Joystick6Button1 = 451,
        Joystick6Button2 = 452,
        Joystick6Button3 = 453,
        Joystick6Button4 = 454,
        Joystick6Button5 = 455,
        Joystick6Button6 = 456,
        Joystick6Button7 = 457,
        Joystick6Button8 = 458,
        Joystick6Button9 = 459,
        Joystick6Button10 = 460,
        Joystick6Button11 = 461,
        Joystick6Button12 = 462,
        Joystick6Button13 = 463,
        Joystick6Button14 = 464,
        Joystick6Button15 = 465,
        Joystick6Button16 = 466,
        Joystick6Button17 = 467,
        Joystick6Button18 = 468,
        Joystick6Button19 = 469,
        Joystick7Button0 = 470,
        Joystick7Button1 = 471,
        Joystick7Button2 = 472,
        Joystick7Button3 = 473,
        Joystick7Button4 = 474,
        Joystick7Button5 = 475,
        Joystick7Button6 = 476,
        Joystick7Button7 = 477,
        Joystick7Button8 = 478,
        Joystick7Button9 = 479,
        Joystick7Button10 = 480,
        Joystick7Button11 = 481,
        Joystick7Button12 = 482,
        Joystick7Button13 = 483,
        Joystick7Button14 = 484,
        Joystick7Button15 = 485,
        Joystick7Button16 = 486,
        Joystick7Button17 = 487,
        Joystick7Button18 = 488,
        Joystick7Button19 = 489,
        Joystick8Button0 = 490,
        Joystick8Button1 = 491,
        Joystick8Button2 = 492,
        Joystick8Button3 = 493,
        Joystick8Button4 = 494,
        Joystick8Button5 = 495,
        Joystick8Button6 = 496,
        Joystick8Button7 = 497,
        Joystick8Button8 = 498,
        Joystick8Button9 = 499,
        Joystick8Button10 = 500,
        Joystick8Button11 = 501,
        Joystick8Button12 = 502,
        Joystick8Button13 = 503,
        Joystick8Button14 = 504,
        Joystick8Button15 = 505,
        Joystick8Button16 = 506,
        Joystick8Button17 = 507,
        Joystick8Button18 = 508,
        Joystick8Button19 = 509,
    }

    /// <summary>
    /// Only three of Unity's touch phases are kept here. Moved (1) and Stationary (2), which Unity
    /// also has, are absent.
    /// </summary>
    public enum TouchPhase { Began = 0, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; }
        public Vector2 position { get; }
        public TouchPhase phase { get; }
    }

    public static class Input
    {
        internal static readonly List<KeyCode> s_Pending = new List<KeyCode>();
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Hold = new HashSet<KeyCode>();     // held by SetKey until released
        static string s_InputString = "";

        public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
        public static bool anyKeyDown { get { return s_Down.Count > 0; } }
        public static string inputString { get { return s_InputString; } }

        // Unity's default axes: "Horizontal" from A/D and Left/Right, "Vertical" from S/W and Down/Up,
        // each also from any pad's stick; of the two the larger value counts. GetAxis smooths the keys as
        // the default settings do (toward the keys at 3 a second, from 0 when reversed); GetAxisRaw does not.
        public static float GetAxis(string axisName) { return Axis(axisName, true); }
        public static float GetAxisRaw(string axisName) { return Axis(axisName, false); }
        /// <summary>
        /// These three give false here for any name, because no named buttons are fed. Unity reads
        /// the button set up under that name in the input settings and throws an ArgumentException
        /// when no such button exists.
        /// </summary>
        public static bool GetButton(string buttonName) { return false; }
        public static bool GetButtonDown(string buttonName) { return false; }
        public static bool GetButtonUp(string buttonName) { return false; }

        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
        public static Vector3 mousePosition { get { return s_MousePosition; } }    // in screen pixels, as the host set it
        internal static Vector3 s_MousePosition;

        /// <summary>
        /// Fixed at 0 here, so there are never touches. On touch devices Unity counts the fingers
        /// on the screen.
        /// </summary>
        public static int touchCount { get { return 0; } }
        public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }

        public static string[] GetJoystickNames() { return s_Pads.ToArray(); }

        // Pads by slot, as Unity lists them: a disconnected pad leaves an empty name in its slot, which
        // the next pad to connect takes. Each has two sticks, as pushed: right and up are positive.
        internal static readonly List<string> s_Pads = new List<string>();
        internal static readonly List<Vector2> s_Sticks = new List<Vector2>(), s_Sticks2 = new List<Vector2>();
        static readonly float[] s_KeyAxes = new float[2];    // Horizontal, Vertical as smoothed from the keys

        static float Axis(string name, bool smooth)
        {
            int i = name == "Horizontal" ? 0 : name == "Vertical" ? 1 : -1;
            if (i < 0) return PadAxis(name);
            float keys = smooth ? s_KeyAxes[i] : KeyAxis(i), pad = 0f;
            for (int p = 0; p < s_Pads.Count; p++) { float v = i == 0 ? Stick(p).x : Stick(p).y; if (Math.Abs(v) > Math.Abs(pad)) pad = v; }
            return Math.Abs(pad) > Math.Abs(keys) ? pad : keys;
        }

        static float KeyAxis(int i)
        {
            bool neg = i == 0 ? GetKey(KeyCode.A) || GetKey(KeyCode.LeftArrow) : GetKey(KeyCode.S) || GetKey(KeyCode.DownArrow);
            bool pos = i == 0 ? GetKey(KeyCode.D) || GetKey(KeyCode.RightArrow) : GetKey(KeyCode.W) || GetKey(KeyCode.UpArrow);
            return (pos ? 1f : 0f) - (neg ? 1f : 0f);
        }

        // The pad axes named in the project's input settings (not here) that the code reads: the default
        // "Joypad_<slot>_MoveX/MoveY" (the first stick, up positive) and "Joypad_<slot>_CombatX/CombatY" (the
        // second), and "JoypadCore_<slot+1>_Axis_<n>", of which 1 and 2 are the first stick's X and Y and 3
        // and 4 the second's, as Unity reads a joystick (Y positive down, as the code's own pad presets take
        // it). Every other axis rests at 0.
        static float PadAxis(string name)
        {
            string[] p = name.Split('_');
            int slot;
            if (p.Length == 3 && p[0] == "Joypad" && int.TryParse(p[1], out slot))
                return p[2] == "MoveX" ? Stick(slot).x : p[2] == "MoveY" ? Stick(slot).y : p[2] == "CombatX" ? Stick(slot, s_Sticks2).x : p[2] == "CombatY" ? Stick(slot, s_Sticks2).y : 0f;
            if (p.Length == 4 && p[0] == "JoypadCore" && int.TryParse(p[1], out slot))
                return p[3] == "1" ? Stick(slot - 1).x : p[3] == "2" ? -Stick(slot - 1).y : p[3] == "3" ? Stick(slot - 1, s_Sticks2).x : p[3] == "4" ? -Stick(slot - 1, s_Sticks2).y : 0f;
            // Any other axis name reads 0 here. Unity throws an ArgumentException for an axis name
            // not set up in the input settings, so under this stub a name with no such axis goes
            // unnoticed.
            return 0f;
        }

        static Vector2 Stick(int slot, List<Vector2> sticks = null) { return slot >= 0 && slot < s_Pads.Count && s_Pads[slot] != "" ? (sticks ?? s_Sticks)[slot] : Vector2.zero; }

        internal static int ConnectPad(string name)
        {
            int slot = s_Pads.IndexOf("");
            if (slot < 0) { slot = s_Pads.Count; s_Pads.Add(""); s_Sticks.Add(Vector2.zero); s_Sticks2.Add(Vector2.zero); }
            s_Pads[slot] = name;
            return slot;
        }

        internal static void DisconnectPad(int slot) { s_Pads[slot] = ""; s_Sticks[slot] = s_Sticks2[slot] = Vector2.zero; }

        // ---- fed by the host ----
        // Held this frame: keys held by SetKey plus keys pressed by PressKey (released the frame after).
        internal static void BeginFrame()
        {
            var prev = new HashSet<KeyCode>(s_Held);
            s_Held.Clear(); s_Held.UnionWith(s_Hold); s_Held.UnionWith(s_Pending);
            s_Down.Clear(); s_Down.UnionWith(s_Pending);
            foreach (KeyCode k in s_Held) if (!prev.Contains(k)) s_Down.Add(k);
            s_Up.Clear();
            foreach (KeyCode k in prev) if (!s_Held.Contains(k)) s_Up.Add(k);
            var typed = new System.Text.StringBuilder();
            foreach (KeyCode k in s_Pending) typed.Append(Typed(k));
            s_Pending.Clear();
            s_InputString = typed.ToString();
            for (int i = 0; i < 2; i++)
            {
                float target = KeyAxis(i), v = s_KeyAxes[i] * target < 0f ? 0f : s_KeyAxes[i], step = 3f * Time.deltaTime;
                s_KeyAxes[i] = Math.Abs(target - v) <= step ? target : v + Math.Sign(target - v) * step;
            }
        }

        // The character a key types: printable ASCII keys, Return and Backspace.
        static string Typed(KeyCode k)
        {
            if (k == KeyCode.Return || k == KeyCode.KeypadEnter) return "\n";
            if (k == KeyCode.Backspace) return "\b";
            int c = (int)k;
            if (c < 32 || c > 126) return "";
            // Shift here only changes the case of letters, and Caps Lock is ignored. Digits and
            // punctuation keep their unshifted character, so Shift with 1 types "1". Unity takes
            // typed characters from the system's text input, which follows the keyboard layout.
            return (s_Held.Contains(KeyCode.LeftShift) || s_Held.Contains(KeyCode.RightShift)) ? ((char)c).ToString().ToUpperInvariant() : ((char)c).ToString();
        }

        internal static void SetKey(KeyCode key, bool held) { if (held) s_Hold.Add(key); else s_Hold.Remove(key); }

        internal static void ResetState()
        {
            s_Pending.Clear(); s_Held.Clear(); s_Down.Clear(); s_Up.Clear(); s_Hold.Clear();
            s_InputString = "";
            s_Pads.Clear(); s_Sticks.Clear(); s_Sticks2.Clear(); s_KeyAxes[0] = s_KeyAxes[1] = 0f;
            s_MousePosition = Vector3.zero;
        }
    }
}
