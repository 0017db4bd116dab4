// The start: does the engine's part and no more. It registers the scenes that the code loads by
// name (each as the project's own components that scene holds, with the children their code finds
// by name) and the prefabs that the start path instantiates, loads the first scene, runs the player
// loop at 60 frames a second until Application.Quit or the frame limit (first argument, default
// 900), and turns key names typed on standard input (KeyCode names, e.g. "Return") into key
// presses, one line per frame (an empty line is a frame with no key). Debug.Log prints to standard
// output.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using UnityEngine;

public static class Program
{
    public const string SCENE_LAUNCHER = "Scenes/sceneAppState_Launcher";
    public const string SCENE_SPLASH = "Scenes/sceneAppState_Splash";
    public const string SCENE_MAINMENU = "Scenes/sceneAppState_MainMenu";
    const string PREFAB_AUDIOSOURCE = "Host/AudioSource";   // referenced by the audio assets, not loaded by name

    public static void RegisterAll()
    {
        EngineHost.RegisterScene(SCENE_LAUNCHER, () =>
        {
            Add<cAppState_Launcher>("Launcher");
        });
        EngineHost.RegisterScene(SCENE_SPLASH, () =>
        {
            Add<cCore>("Core");
            Add<cAppState_Splash>("AppState_Splash");
            Add<cCamera>(Add<Camera>("Main Camera").gameObject);
            Add<cFadeManager>(Add<UnityEngine.UI.Image>("FadeManager").gameObject);
            Add<DBItemTQ>("DBItem").mDBItemSO = Asset<DBItemSO>();
            Add<DBPOITQ>("DBPOI");
            Add<DBMapObjectTQ>("DBMapObject");
            Add<DBTerrainTQ>("DBTerrain");
            Add<DBCharacterTQ>("DBCharacter").mDatabaseSO = Asset<DBCharacterSO>();
            Add<DBRecipeTQ>("DBRecipe");
            Add<cAudioAmbienceManagerTQ>("AudioAmbienceManager");
            DBQuest quest = Add<DBQuest>("DBQuest");
            quest.mDatabaseScriptableObject = Asset<DBQuestSO>();
            quest.mAudioSFX = Asset<DBAudioSFX_SO>();
            quest.mAudioSFX.m_Prefab_AudioSource = Resources.Load<GameObject>(PREFAB_AUDIOSOURCE);
            quest.mAudioMusic = Asset<DBAudioMusic_SO>();
            quest.mAudioMusic.m_Prefab_AudioSource = Resources.Load<GameObject>(PREFAB_AUDIOSOURCE);
        });
        EngineHost.RegisterScene(SCENE_MAINMENU, () =>
        {
            Add<cAppState_MainMenu>("AppState_MainMenu");
            Add<cCamera>(Add<Camera>("Main Camera").gameObject);
            Add<cFadeManager>(Add<UnityEngine.UI.Image>("FadeManager").gameObject);
            Add<cGUIManager>("GUIManager");
            SaveSlotWindow(UI(null, "Window_MainMenu_GameSaveSlots"));
            MessageWindow(UI(null, "Window_Message"));
            Add<cWindow_SaveAnimation>("Window_SaveAnimation");
        });
        EngineHost.RegisterPrefab(cSpawnManager.RESOURCEPATH_STEAMOBJECT, go => Add<cSteamPlatform>(go));
        // The audio assets' source prefab, which each sound and the music instantiate: an AudioSource.
        EngineHost.RegisterPrefab(PREFAB_AUDIOSOURCE, go => go.AddComponent<AudioSource>());
        // Load stage 9 spawns player 1's entity.
        EngineHost.RegisterPrefab(cSpawnManager.RESOURCEPATH_ENTITIES + "entityPlayer", go =>
        {
            cEntityType e = Add<cEntityType>(go);
            GameObject spine = Child(go, "spine");
            spine.AddComponent<Spine.Unity.SkeletonAnimation>();
            e.mTransform_SpineAnimation = spine.transform;
            Child(go, "Interaction").AddComponent<cInteractionManager>();
        });
        // The player's interaction manager spawns its bubble.
        EngineHost.RegisterPrefab(cSpawnManager.RESOURCEPATH_GUIMISC + "_AB_mapInteraction", go => { });
        // Each player's joypad GUI cursor, spawned when the main menu resyncs the players: a faded
        // canvas group over an image.
        EngineHost.RegisterPrefab(cSpawnManager.RESOURCEPATH_GUIMISC + "_AB_joypadCursor", go =>
        {
            go.AddComponent<CanvasGroup>();
            Add<cGUIModule_CanvasGroupFader>(go);
            Child(go, "image").AddComponent<UnityEngine.UI.Image>();
        });
        // Each cPlayer (two made in load stage 0) instantiates its drag-and-drop icon: an Image.
        EngineHost.RegisterPrefab(cSpawnManager.RESOURCEPATH_GUIMISC + "_AB_dragAndDrop", go => go.AddComponent<UnityEngine.UI.Image>());
    }

    static T Add<T>(string objectName) where T : Component { return Add<T>(new GameObject(objectName)); }
    static T Add<T>(GameObject go) where T : Component { T c = go.AddComponent<T>(); if (c is MonoBehaviour) Deserialize(c, 0); return c; }

    // The save-slot window's parts that its code reads with no null path of its own: three slot
    // buttons (each with a first child), the enter, back and delete buttons, and the player-creation
    // module with its mode buttons and info button.
    static void SaveSlotWindow(GameObject go)
    {
        cWindow_MainMenu_GameSaveSlots w = Add<cWindow_MainMenu_GameSaveSlots>(go);
        for (int i = 0; i < 3; i++) UI(Button(go, "buttonSlot" + i), "content");
        Button(go, "enterGame"); Button(go, "back"); Button(go, "deleteSave");
        GameObject creation = UI(go, "playerCreation");
        w.mPlayerCreationModule = Add<cGUIModule_PlayerCreation>(creation);
        foreach (FieldInfo f in typeof(cGUIModule_PlayerCreation).GetFields())
            if (f.FieldType == typeof(cGUIModule_ModeButton))
            {
                cGUIModule_ModeButton mode = (cGUIModule_ModeButton)f.GetValue(w.mPlayerCreationModule);
                mode.mGameObject = UI(creation, f.Name);
                mode.mBackdrop = Button(mode.mGameObject, "backdrop").GetComponent<UnityEngine.UI.Image>();
            }
        w.mPlayerCreationModule.mT_Button_Info = Button(creation, "buttonInfo").transform;
    }

    // The message window's yes and no buttons, which its joypad mapping reads with no null path.
    static void MessageWindow(GameObject go)
    {
        Add<cWindow_Message>(go);
        Button(go, "buttonClose"); Button(go, "buttonSubmit");
    }

    // A UI object (with a RectTransform), under the parent if one is given.
    static GameObject UI(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<RectTransform>();
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go;
    }

    // A button's object: a UI object with its image.
    static GameObject Button(GameObject parent, string name)
    {
        GameObject go = UI(parent, name);
        go.AddComponent<UnityEngine.UI.Image>();
        return go;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    // An empty asset, as the engine loads it for a scene's reference.
    static T Asset<T>() where T : ScriptableObject { T a = ScriptableObject.CreateInstance<T>(); Deserialize(a, 0); return a; }

    // What loading from a scene or asset file leaves in serialized fields: the engine's serializer
    // keeps no null string, array, list or [Serializable] class (nor array element of one); object
    // references stay as they are.
    static void Deserialize(object target, int depth)
    {
        if (depth > 7) return;
        for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) continue;
                object v = f.GetValue(target);
                if (v == null) { v = Empty(f.FieldType); if (v != null) f.SetValue(target, v); }
                if (v is Array a && Serialized(f.FieldType.GetElementType()))
                    for (int i = 0; i < a.Length; i++) { if (a.GetValue(i) == null) a.SetValue(Activator.CreateInstance(f.FieldType.GetElementType(), true), i); }
                if (v is Array items) { foreach (object e in items) if (e != null && Serialized(e.GetType())) Deserialize(e, depth + 1); }
                else if (v != null && Serialized(f.FieldType)) Deserialize(v, depth + 1);
            }
    }

    static bool Serialized(Type t)
    {
        return t.IsClass && t != typeof(string) && !typeof(UnityEngine.Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false)
            && !t.IsAbstract && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
    }

    // A type the serializer keeps in an array or list.
    static bool Element(Type t)
    {
        return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(UnityEngine.Object).IsAssignableFrom(t) || Serialized(t)
            || (t.IsValueType && t.Namespace == "UnityEngine");
    }

    static object Empty(Type t)
    {
        if (t == typeof(string)) return "";
        if (t.IsArray && t.GetArrayRank() == 1 && Element(t.GetElementType())) return Array.CreateInstance(t.GetElementType(), 0);
        if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Element(t.GetGenericArguments()[0])) return Activator.CreateInstance(t);
        return Serialized(t) ? Activator.CreateInstance(t, true) : null;
    }

    static void Main(string[] args)
    {
        int frameLimit = args.Length > 0 ? int.Parse(args[0]) : 900;
        var keys = new ConcurrentQueue<KeyCode>();
        var reader = new Thread(() =>
        {
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                KeyCode key;
                if (line.Trim().Length == 0) keys.Enqueue(KeyCode.None);
                else if (Enum.TryParse(line.Trim(), true, out key)) keys.Enqueue(key);
                else Console.WriteLine("host: no key named '" + line.Trim() + "'");
            }
        });
        reader.IsBackground = true;
        reader.Start();

        RegisterAll();
        EngineHost.LoadFirstScene(SCENE_LAUNCHER);
        var clock = Stopwatch.StartNew();
        int frame = 0;
        while (frame < frameLimit && !EngineHost.QuitRequested)
        {
            KeyCode key;
            if (keys.TryDequeue(out key) && key != KeyCode.None) EngineHost.PressKey(key);
            EngineHost.RunFrame();
            frame++;
            int wait = (int)(frame * EngineHost.FrameDeltaTime * 1000f - clock.ElapsedMilliseconds);
            if (wait > 0) Thread.Sleep(wait);
        }
        // The message window draws its text into art that is not here, so its request is printed.
        cWindow_Message message = cWindow_Message.mSpecificClassInstance;
        string shown = message != null && message.mIsActive && message.mWindowMessageEntry_Current != null
            ? ", message window: " + message.mWindowMessageEntry_Current.mTitle + ": " + message.mWindowMessageEntry_Current.mDescription.Split('\n')[0] : "";
        Console.WriteLine("host: " + frame + " frames, " + (EngineHost.QuitRequested ? "quit requested" : "frame limit") + ", "
            + EngineHost.Exceptions.Count + " exceptions" + shown);
    }
}
