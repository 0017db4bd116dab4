// The start: does the engine's part and no more. It registers the scenes that the code loads by
// name (each as the project's own components that scene holds, with the children their code finds
// by name) and the prefabs that the code instantiates by path, loads the first scene, runs the player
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
            Add<cAudioSFXTQ>("AudioSFX");   // kept across scenes: its Update refills each sound's play count
            DBQuest quest = Add<DBQuest>("DBQuest");
            quest.mDatabaseScriptableObject = Asset<DBQuestSO>();
            quest.mAudioSFX = Asset<DBAudioSFX_SO>();
            quest.mAudioSFX.m_Prefab_AudioSource = Resources.Load<GameObject>(PREFAB_AUDIOSOURCE);
            quest.mAudioMusic = Asset<DBAudioMusic_SO>();
            quest.mAudioMusic.m_Prefab_AudioSource = Resources.Load<GameObject>(PREFAB_AUDIOSOURCE);
        });
        EngineHost.RegisterScene(SCENE_MAINMENU, () =>
        {
            // The level scenes are named by the level table, which the splash has filled by now:
            // each holds the same engine-side parts.
            for (int i = 0; i < DBLevel.mTotal; i++) EngineHost.RegisterScene("Scenes/" + DBLevel.mData[i].mSceneName, LevelScene);
            Add<cAppState_MainMenu>("AppState_MainMenu");
            Add<cCamera>(Add<Camera>("Main Camera").gameObject);
            Add<cFadeManager>(Add<UnityEngine.UI.Image>("FadeManager").gameObject);
            Add<cGUIManager>("GUIManager");
            SaveSlotWindow(UI(null, "Window_MainMenu_GameSaveSlots"));
            SharedWindows();
        });
        EngineHost.RegisterPrefab(cSpawnManager.RESOURCEPATH_STEAMOBJECT, go => Add<cSteamPlatform>(go));
        // The audio assets' source prefab, which each sound and the music instantiate: an AudioSource.
        EngineHost.RegisterPrefab(PREFAB_AUDIOSOURCE, go => go.AddComponent<AudioSource>());
        // Load stage 9 spawns player 1's entity.
        EngineHost.RegisterPrefab(cSpawnManager.RESOURCEPATH_ENTITIES + "entityPlayer", go =>
        {
            cEntityType e = Add<cEntityType_Player>(go);   // the player kind, whose Awake leaves set-up to the spawn code
            go.AddComponent<Rigidbody2D>();   // the body the entity moves by, read in setActive with no null path
            go.AddComponent<CircleCollider2D>();   // its collider, whose size a side-view level's ground check reads
            go.AddComponent<UnityEngine.Rendering.SortingGroup>();   // its draw order, read at a level-up with no null path
            GameObject spine = Child(go, "spine");
            spine.AddComponent<Spine.Unity.SkeletonAnimation>();
            e.mTransform_SpineAnimation = spine.transform;
            GameObject interaction = Child(go, "Interaction");
            interaction.layer = LayerMask.NameToLayer("Interactive");   // the interaction layer, which missiles pass (they die on the default one)
            interaction.AddComponent<CircleCollider2D>().isTrigger = true;   // the reach in which it meets map objects, read in its Awake
            interaction.AddComponent<cInteractionManager>();
        });
        // The map presenter's tile, whose blank sprite's size sets the size of a tile (one unit).
        EngineHost.RegisterPrefab(cSpawnManager.RESOURCEPATH_MAPMISC + "_AB_mapTile", go =>
        {
            go.AddComponent<SpriteRenderer>().sprite = Sprite.Create(new Texture2D(), new Rect(0f, 0f, 100f, 100f), new Vector2(0.5f, 0.5f));
            Add<cMapPresenterTile>(go);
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
        // The floating text over a hit or healed entity: a text mesh with its renderer.
        EngineHost.RegisterPrefab(cSpawnManager.RESOURCEPATH_MAPMISC + "_AB_mapText", go =>
        {
            go.AddComponent<MeshRenderer>(); go.AddComponent<TMPro.TextMeshPro>(); Add<cMapText>(go);
        });
        // The fishing lure a player's fishing game spawns: the body the reel moves, the collider it
        // turns on in flight, its aim target, the lure itself (a Spine skeleton) and its shadow.
        EngineHost.RegisterPrefab(cSpawnManager.RESOURCEPATH_MAPMISC + "_AB_fishingLure", go =>
        {
            go.AddComponent<Rigidbody2D>(); go.AddComponent<CircleCollider2D>();
            cFishingGameLure l = Parts(Add<cFishingGameLure>(go), "mTransform_LureTarget", "mTransform_LureActual", "mSpriteRenderer_LureShadow");
            l.mTransform_LureActual.gameObject.AddComponent<Spine.Unity.SkeletonAnimation>();
        });
        EngineHost.RegisterPrefab(cSpawnManager.RESOURCEPATH_GUIMISC + "_AB_PlayerWindowCollection", WindowCollection);
        // Each status's effect, which load stage 1 loads by the name DBStatusTQ gives it (before any
        // scene could name them, so they are listed here): the particle system that a tick plays and
        // the status's end stops.
        foreach (string name in new[] { "sRegenHPFood", "sRegenHPMedicine", "sRegenHPSpell", "sRegenMPFood", "sRegenMPSpell",
            "sRegenSPDrink", "sRegenSPSpell", "sBleeding", "sPoison", "sDisease", "sManaBurn", "sDrain", "sElemHitFire", "sElemHitIce",
            "sElemHitEarth", "sElemHitDark", "sElemHitLight", "sPhysicalAttackUp", "sPhysicalAttackDown", "sMagicalAttackUp",
            "sMagicalAttackDown", "sPhysicalDefenceUp", "sPhysicalDefenceDown", "sMagicalDefenceUp", "sMagicalDefenceDown", "sExperience",
            "sExperienceSkill", "sMovementSpeedBonus", "sMovementSpeedSlow", "sMovementSpeedFrozen", "sConfusion", "sLevelUp", "sChampion",
            "sStealth", "sCreatureCharm", "sCreaturePacified", "sCreatureLeveledUp", "sHitFriendlyNPCs" })
            EngineHost.RegisterPrefab(cSpawnManager.RESOURCEPATH_STATUS + name, go => { go.AddComponent<ParticleSystem>(); Add<cStatusGameObject>(go); });
    }

    // Fills the named serialized fields of a component as the editor wires them: each gets a child
    // named after the field, which is the field's object or transform or holds its component.
    static T Parts<T>(T c, params string[] fields) where T : Component
    {
        foreach (string name in fields)
        {
            FieldInfo f = c.GetType().GetField(name);
            GameObject go = c.transform is RectTransform ? UI(c.gameObject, name) : Child(c.gameObject, name);
            if (f.FieldType == typeof(cGUIModule_CanvasGroupFader)) go.AddComponent<CanvasGroup>();   // the group a fader drives
            Component part = f.FieldType == typeof(GameObject) || f.FieldType == typeof(Transform) ? null : go.AddComponent(f.FieldType);
            if (part is MonoBehaviour) Deserialize(part, 0);
            f.SetValue(c, f.FieldType == typeof(GameObject) ? go : part == null ? go.transform : (object)part);
        }
        return c;
    }

    static T Add<T>(string objectName) where T : Component { return Add<T>(new GameObject(objectName)); }
    static T Add<T>(GameObject go) where T : Component { T c = go.AddComponent<T>(); if (c is MonoBehaviour) Deserialize(c, 0); return c; }

    // A level scene: the game state, camera and fader, the GUI manager, the map presenter with the
    // named nodes that its init finds, the level's entry positions (one entry point).
    static void LevelScene()
    {
        Add<cAppState_Game>("AppState_Game");
        Add<cCamera>(Add<Camera>("Main Camera").gameObject);
        Add<cFadeManager>(Add<UnityEngine.UI.Image>("FadeManager").gameObject);
        Add<cGUIManager>("GUIManager");
        SharedWindows();
        GameObject map = Add<cMapPresenter>("MapPresenter").gameObject;
        foreach (string node in new[] { "Terrain", "WallShadows", "MapObject", "Entity", "LOSShadows", "MapItem", "MapText", "Ambience", "Status" }) Child(map, node);
        Child(Add<cLevelEntryPositionContainer>("LevelEntryPositions").gameObject, "entry0");
        WindowCollection(new GameObject("PlayerWindowCollection"));
        Add<cWindow_Thumbpads>(UI(null, "Window_Thumbpads"));
        // The minimap, which the game state starts where the level holds a minimap bound (level
        // data): the map image that it slides under its centre as the camera moves over the bound,
        // and its fader, which hides it off the bound and which the full map reads.
        Parts(Add<cWindow_MinimapNew>(UI(null, "Window_MinimapNew")), "m_Image_Map", "mCanvasGroupFader");
        // The full-map window, which every hit and card-game request closes with no null path and
        // the map key opens while the minimap is active; it builds its parts as it opens: the map
        // image (a blank sprite, whose texture it measures), the player's cursor and the close button.
        cWindow_Fullmap fullmap = Buttons(Parts(Add<cWindow_Fullmap>(UI(null, "Window_Fullmap")), "mImage_Map"), "mTransform_Cursor_Player", "mTransform_ButtonClose");
        fullmap.mImage_Map.sprite = new Sprite();
        GameObject corners = UI(null, "Window_Corners_Blood");
        for (int i = 0; i < 4; i++) Button(corners, "corner" + i);   // the four corner images, by index
        Add<cWindow_Corners_Blood>(corners);
        PauseMenu();
        StoryWindows();
        HudWindows();
        // The quick-message window that a chest, a level-up and other notices show: its text, and
        // the animator that its show request plays.
        Parts(Add<cWindow_QuickMessage>(UI(null, "Window_QuickMessage")), "mTextMain", "mAnimator");
        PadlockWindow();
        LevelCompleteWindow();
        PortalProgressWindow();
        BossHPWindow();
    }

    // The side-view boss's HP bar, which a boss's fight start opens and which syncs the boss with no
    // null path: the boss's name text, the HP bar with its main image (whose fill shows the HP), and
    // the attacking and can-take-damage icons, each an image with its fader.
    static void BossHPWindow()
    {
        cWindow_BossHPBrilalor w = Parts(Add<cWindow_BossHPBrilalor>(UI(null, "Window_BossHPBrilalor")), "mTextName", "mProgressBar",
            "m_BossIcon_Attacking", "m_BossIcon_CanTakeDamage");
        Parts(w.mProgressBar, "m_Image_Main");
        foreach (cWindow_BossHPBrilalor_Icon icon in new[] { w.m_BossIcon_Attacking, w.m_BossIcon_CanTakeDamage }) Parts(icon, "m_Image", "m_Fader");
    }

    // The padlock window that a padlocked door or lock opens: its fader, its animator, the OK and
    // close buttons, and three dials (the padlocks' combinations have three digits), each a Spine
    // dial between its left and right buttons.
    static void PadlockWindow()
    {
        cWindow_Padlock w = Buttons(Parts(Add<cWindow_Padlock>(UI(null, "Window_Padlock")), "mCanvasGroupFader", "mAnimator"), "mT_Button_OK", "mT_Button_Close");
        w.mDials = new cWindow_Padlock_Dial[3];
        for (int i = 0; i < w.mDials.Length; i++)
        {
            GameObject dial = UI(w.gameObject, "dial" + i);
            w.mDials[i] = new cWindow_Padlock_Dial { mSpine = UI(dial, "spine").AddComponent<Spine.Unity.SkeletonGraphic>(),
                mT_Button_Left = Button(dial, "buttonLeft").transform, mT_Button_Right = Button(dial, "buttonRight").transform };
        }
    }

    // The level-complete window that a completing portal opens: its backdrop (which its slide-in
    // measures), its close button, which its joypad mapping reads with no null path, the Bundrop's
    // Spine graphic, which its Awake reads, and its row of five coin icons (each with its animator),
    // which register by sibling index as they wake and which the level's coins link to as they start.
    static void LevelCompleteWindow()
    {
        GameObject go = UI(null, "Window_LevelComplete");
        cWindow_LevelComplete w = Add<cWindow_LevelComplete>(go);
        Button(go, "backdrop");
        w.mT_Button_Close = Button(go, "buttonClose").transform;
        w.mBundrop_Spine = UI(go, "bundrop").AddComponent<Spine.Unity.SkeletonGraphic>();
        w.mCollectableCoins = Coins(go, true);
    }

    // The progress window that a world-map portal with a Bundrop shows while touched: its fader,
    // which its show and hide drive, the Bundrop's part (its not-rescued image and its Spine graphic,
    // which its Awake reads), and its row of five coin icons (each with its animator), which its
    // first sync plays by index; they are off the main window, so they take no slot of the
    // level-complete window's row.
    static void PortalProgressWindow()
    {
        cWindow_PortalProgressIndicator w = Parts(Add<cWindow_PortalProgressIndicator>(UI(null, "Window_PortalProgressIndicator")),
            "mCanvasGroupFader", "mBundrop_MainObject");
        w.mBundrop_Image_NotCollected = UI(w.mBundrop_MainObject, "notRescued").AddComponent<UnityEngine.UI.Image>();
        w.mBundrop_Spine = UI(w.mBundrop_MainObject, "bundrop").AddComponent<Spine.Unity.SkeletonGraphic>();
        w.mCollectableCoins = Coins(w.gameObject, false);
    }

    // A window's row of five coin icons, each with its animator.
    static cGUIModule_CollectableCoin[] Coins(GameObject window, bool onMainWindow)
    {
        GameObject row = UI(window, "coins");
        cGUIModule_CollectableCoin[] coins = new cGUIModule_CollectableCoin[cGUIModule_CollectableCoin.MAX_COINS];
        for (int i = 0; i < coins.Length; i++)
        {
            GameObject coin = UI(row, "coin" + i);
            coin.AddComponent<Animator>();
            coins[i] = Add<cGUIModule_CollectableCoin>(coin);
            coins[i].mIsOnMainWindow = onMainWindow;
        }
        return coins;
    }

    // The pause menu's return, options, two-player and exit buttons, which its joypad mapping reads
    // with no null path.
    static void PauseMenu()
    {
        Parts(Add<cWindow_PauseMenu>(UI(null, "Window_PauseMenu")), "m_T_Button_Return", "m_T_Button_Options", "m_T_Button_2PlayerMode", "m_T_Button_Exit");
    }

    // The level's story windows, with the parts their code reads with no null path of its own.
    static void StoryWindows()
    {
        // The dialogue window: the Spine box, the background blur, the text, and the three choice
        // buttons with their labels, without which a choice node finds no choice slots.
        GameObject go = UI(null, "Window_Dialogue");
        UI(go, "spine_DialogueBox").AddComponent<Spine.Unity.SkeletonGraphic>();
        Button(go, "backgroundBlur");
        TMPro.TextMeshProUGUI text = UI(UI(go, "textParent"), "text").AddComponent<TMPro.TextMeshProUGUI>();
        GameObject choices = UI(go, "textParent_Choices");
        for (int i = 0; i < 3; i++) UI(Button(choices, "choice" + i), "text").AddComponent<TMPro.TextMeshProUGUI>();
        Add<cWindow_Dialogue>(go).mTextDialogue_Full = text;
        // The cutscene window: the container its cutscenes move into, the fader its close waits on.
        Parts(Add<cWindow_Cutscene>(UI(null, "Window_Cutscene")), "mContainer", "mCanvasGroupFader");
        // The outfit and UFO customizers, a panel an equipment slot.
        Customizer(Add<cWindow_Customizer_Flewfie>(UI(null, "Window_Customizer_Flewfie")), DBEquipSlotTQ.enumEquipSlot.hat, DBEquipSlotTQ.enumEquipSlot.body);
        Customizer(Add<cWindow_Customizer_UFO>(UI(null, "Window_Customizer_UFO")), DBEquipSlotTQ.enumEquipSlot.ufo_Antenna,
            DBEquipSlotTQ.enumEquipSlot.ufo_Glass, DBEquipSlotTQ.enumEquipSlot.ufo_Bullet, DBEquipSlotTQ.enumEquipSlot.ufo_Body);
        // The literature window: its close button, and the book (the quest book's layout) with the
        // close button's place in it.
        go = UI(null, "Window_Literature");
        Button(go, "buttonClose");
        Parts(Parts(Add<cWindow_Literature>(go), "mContext_Book").mContext_Book, "mCloseButtonPosition");
        // The tutorials' message window: its text and OK button.
        go = UI(null, "Window_SuperMessage");
        Parts(Add<cWindow_SuperMessage>(go), "mTextMain").mT_Button_OK = Button(go, "buttonOK").transform;
    }

    // A customizer: its backdrop (which its slide-in measures), close and submit buttons, its Spine
    // preview, and a panel for each slot with its arrows, page animator, three texts, three icons (an
    // image each) and its list of looks (an asset holding one empty entry, as a blank placeholder).
    static void Customizer(cWindow_Customizer w, params DBEquipSlotTQ.enumEquipSlot[] slots)
    {
        w.mT_Backdrop = Button(w.gameObject, "backdrop").transform;
        w.mT_Button_Close = Button(w.gameObject, "buttonClose").transform;
        w.mT_Button_Submit = Button(w.gameObject, "buttonSubmit").transform;
        w.m_SkeletonGraphic = UI(w.gameObject, "spine").AddComponent<Spine.Unity.SkeletonGraphic>();
        w.m_CustomizerPanels = new cGUIModule_Customizer_Panel[slots.Length];
        for (int i = 0; i < slots.Length; i++)
        {
            cGUIModule_Customizer_Panel p = Parts(Add<cGUIModule_Customizer_Panel>(UI(w.gameObject, "panel" + i)), "m_AnimatorForPage",
                "m_Text_ItemName", "m_Text_ItemNumber", "m_Text_ItemDescription", "m_Icon_Current", "m_Icon_Left", "m_Icon_Right");
            foreach (cGUIModule_Customizer_Icon icon in new[] { p.m_Icon_Current, p.m_Icon_Left, p.m_Icon_Right }) Parts(icon, "m_ImageItem");
            p.m_TButton_Left = Button(p.gameObject, "buttonLeft").transform;
            p.m_TButton_Right = Button(p.gameObject, "buttonRight").transform;
            p.m_EquipSlot = slots[i];
            p.m_DataContainer = Asset<cGUIModule_Customizer_SO_Container>();
            p.m_DataContainer.m_Items = new[] { new cGUIModule_Customizer_SO_Container_Data() };
            w.m_CustomizerPanels[i] = p;
        }
    }

    // The quest log in a player's window collection: its backdrop (which its slide-in measures), its
    // close and page buttons, and its list with one row (the row's text and its completion tick).
    static void QuestLog(cPlayerWindowCollection c)
    {
        GameObject go = Parts(c, "mWindow_QuestLog").mWindow_QuestLog.gameObject;
        Button(go, "backdrop"); Button(go, "buttonClose"); Button(go, "buttonPageNext"); Button(go, "buttonPagePrev");
        GameObject row = Button(Parts(c.mWindow_QuestLog, "mTransform_Container").mTransform_Container.gameObject, "row0");
        UI(row, "text").AddComponent<TMPro.TextMeshProUGUI>();
        Button(row, "complete");
    }

    // The level's card game, HUD and two-player windows: the card-game windows; the weather manager
    // (its particle modules are art, which its loops skip when unset); player 1's stats window and
    // hotbar, which its window collection points at (each registers as player 1's or player 2's as
    // it wakes, so the collection's prefab, which player 2's is spawned from, holds neither): the
    // hotbar's ten slots and its pad panel; the joypad-assign window with its three panels and an
    // icon for each of the four pads it shows; player 2's stats window, which player 2's collection
    // takes.
    static void HudWindows()
    {
        CardGameWindows();
        Add<cWeatherManager>("WeatherManager");
        cPlayerWindowCollection windows = UnityEngine.Object.FindObjectOfType<cPlayerWindowCollection>();
        windows.mWindow_PlayerStats = Add<cWindow_PlayerStats>(UI(null, "Window_PlayerStats"));
        windows.mWindow_Hotbar = Parts(Add<cWindow_Hotbar>(UI(null, "Window_Hotbar")), "mHotbarContainer_Normal", "mTransform_Joypad_Overall");
        Parts(windows.mWindow_Hotbar.mHotbarContainer_Normal, "mTransform_SlotContainer");
        for (int i = 0; i < 10; i++) Button(windows.mWindow_Hotbar.mHotbarContainer_Normal.mTransform_SlotContainer.gameObject, "slot" + i);
        GameObject go = UI(null, "Window_JoypadAssign");
        cWindow_JoypadAssign assign = Parts(Add<cWindow_JoypadAssign>(go), "mPanel_L", "mPanel_M", "mPanel_R");
        assign.mJoypadIcons = new cGUIModule_JoypadAssignIcon[4];
        for (int i = 0; i < 4; i++) assign.mJoypadIcons[i] = Add<cGUIModule_JoypadAssignIcon>(UI(go, "icon" + i));
        Add<cWindow_PlayerStats>(UI(null, "Window_PlayerStats_Player2")).mIsForPlayer2 = true;
    }

    // The card-game windows, with the parts their code reads with no null path of its own: the
    // black cover; the board (two decks of three cards, three slots and the take-a-card slot, two
    // battle markers, the turn cursor and decider, the messages, scores, winner, take-a-card and
    // rematch panels, the opponents' Spine skeletons and the blank card art it indexes); the card
    // picker (a one-row grid of four cards with its page buttons, the card info, four menu buttons,
    // close and accept buttons, and two deck presets of three cards).
    static void CardGameWindows()
    {
        Add<cWindow_BigBlack>(UI(null, "Window_BigBlack"));
        GameObject go = UI(null, "Window_CardGame");
        Button(go, "backdrop"); Button(go, "buttonClose");
        cWindow_CardGame w = Parts(Add<cWindow_CardGame>(go), "mGameMessage_Animator", "mGameMessage_Text", "mTurnCursor",
            "mTransform_CantPlaceContainer", "mCanvasFader_Winner_P1", "mCanvasFader_Winner_P2", "mTakeACard_CanvasFader_Main",
            "mTakeACard_Text_Winner", "mTakeACard_Text_Body", "mRematch_CanvasFader_Main", "mRematch_Text_Body", "mCardDeck_Player1",
            "mCardDeck_Player2", "m_SkeletonAnim_Opponent_Bundrop", "m_SkeletonAnim_Opponent_Glop", "mTransform_TurnDecider",
            "mTransform_CardSlots", "mText_Score_Value_P1", "mText_Score_Value_P2", "mTransform_MyTurnCursorPosition_Player1",
            "mTransform_MyTurnCursorPosition_Player2", "mTransform_LocationBattleMarkerTargetNormal", "mTransform_LocationBattleMarkerTargetHigher");
        w.mTakeACard_Transform_Button_Confirm = Button(go, "takeACardConfirm").transform;
        w.mTakeACard_Transform_Button_Cancel = Button(go, "takeACardCancel").transform;
        w.mRematch_Transform_Button_Confirm = Button(go, "rematchConfirm").transform;
        w.mRematch_Transform_Button_Cancel = Button(go, "rematchCancel").transform;
        foreach (Transform t in new[] { w.mTransform_TurnDecider, w.mTransform_CardSlots })
        {
            t.gameObject.AddComponent<CanvasGroup>(); Add<cGUIModule_CanvasGroupFader>(t.gameObject);
        }
        Parts(w.mTurnCursor, "mCanvasFader", "mSkeletonGraphic");
        w.mCardSlots = new cCardSlot_GameObject[3];
        for (int i = 0; i <= w.mCardSlots.Length; i++)
        {
            cCardSlot_GameObject slot = Parts(Add<cCardSlot_GameObject>(Button(go, "slot" + i)), "mCardStackingDistance",
                "mTransform_CardBeingComparedToCardUnderneath_YDistance");
            if (i < w.mCardSlots.Length) w.mCardSlots[i] = slot; else w.mCardSlot_TakeACard = slot;
        }
        w.mBattleMarkers = new cCardBattleMarker_GameObject[2];
        for (int i = 0; i < 2; i++)
            w.mBattleMarkers[i] = Parts(Add<cCardBattleMarker_GameObject>(UI(go, "marker" + i)), "mCanvasFader", "mText_Stat", "mImage_ColorBackground");
        foreach (cCardDeck_GameObject deck in new[] { w.mCardDeck_Player1, w.mCardDeck_Player2 })
        {
            Parts(deck, "mTransform_OffScreenCardLocation", "mTransform_CardDistanceBetweenCards", "mTransform_CardPositionWhenSelected_Y",
                "mImage_MyTurnGraphic", "mCanvasFader");
            deck.mCards = new[] { Card(deck.gameObject, "card0"), Card(deck.gameObject, "card1"), Card(deck.gameObject, "card2") };
        }
        w.mCardDeck_Player1.mIsPlayer1 = true;
        w.mBackgroundImages = Blank(1);
        w.mRarirtyFramesImages = Blank(cCardGameManager.MAX_RARITY_LEVELS);
        w.mRarirtyFramesImages_SimplifiedHighContrast = Blank(cCardGameManager.MAX_RARITY_LEVELS);
        w.mElementImages = Blank(DBElement.mData.Length);
        w.mSprite_BackOfCard = new Sprite();

        go = UI(null, "Window_CardSelection");
        Button(go, "backdrop"); Button(go, "buttonPageNext"); Button(go, "buttonPagePrev");
        cWindow_CardSelection s = Parts(Add<cWindow_CardSelection>(go), "mTitle_GameObject_Top", "mTitle_Text_Top", "mTitle_GameObject_Bottom",
            "mTitle_Text_Bottom", "mCardPicker_MainGameObject", "mCardPicker_CanvasFader_Main", "mCardPicker_CardContainer_Transform",
            "mCardPicker_CardInfo_CardName", "mCardPicker_CardInfo_CardStats", "mDeckPicker_MainGameObject", "mDeckPicker_CanvasFader");
        s.mMenuPanel_QuitButton = Button(go, "buttonQuit").transform;
        s.mAcceptCards_ButtonTransform_P1 = Button(go, "buttonAcceptP1").transform;
        s.mAcceptCards_ButtonTransform_P2 = Button(go, "buttonAcceptP2").transform;
        s.mCardPicker_CardInfo_UseCard_ButtonTransform = Button(go, "buttonUseCard").transform;
        s.mCardPicker_CardInfo_Card = Card(go, "cardInfo");
        s.mMenuPanel_ButtonTransforms = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            s.mMenuPanel_ButtonTransforms[i] = Button(go, "buttonMenu" + i).transform;
            Card(s.mCardPicker_CardContainer_Transform.gameObject, "card" + i);
        }
        s.mCardPickerGrid_TotalColsX = 4; s.mCardPickerGrid_TotalRowsY = 1;
        s.mDeckPicker_Card_ButtonTransform_AlsoContainsCardsAsChildren = new Transform[2];
        s.mDeckPicker_ClearDeck_ButtonTransform = new Transform[2];
        s.mDeckPicker_DeckEmptyText = new TMPro.TextMeshProUGUI[2];
        for (int d = 0; d < 2; d++)
        {
            GameObject deck = Button(go, "deck" + d);
            for (int i = 0; i < 3; i++) Card(deck, "card" + i);
            s.mDeckPicker_Card_ButtonTransform_AlsoContainsCardsAsChildren[d] = deck.transform;
            s.mDeckPicker_ClearDeck_ButtonTransform[d] = Button(go, "clearDeck" + d).transform;
            s.mDeckPicker_DeckEmptyText[d] = UI(go, "deckEmpty" + d).AddComponent<TMPro.TextMeshProUGUI>();
        }
    }

    // A player's window collection (the level scene holds player 1's, player 2's is spawned from
    // this prefab): the fishing windows, with the parts their code reads with no null path, and the
    // quest log. Player 1's stats window and hotbar are the level scene's, beside it (see HudWindows).
    static void WindowCollection(GameObject go)
    {
        go.AddComponent<RectTransform>();
        cPlayerWindowCollection c = Parts(Add<cPlayerWindowCollection>(go), "mWindow_Fishing_Casting",
            "mWindow_Fishing_WaitingForBite", "mWindow_Fishing_Catching");
        Parts(c.mWindow_Fishing_Casting, "mProgressBar_CastingPower");
        Parts(c.mWindow_Fishing_WaitingForBite, "mText_Reel");
        Parts(c.mWindow_Fishing_Catching, "mTransform_FishMain", "mTransform_FishRotation", "mTransform_FishScale", "mImage_Fish",
            "mImage_Line_Taught", "mImage_Line_Slack", "mRawImage_WaterLine", "mRawImage_Bed", "mText_DistanceValue",
            "mProgressBar_FishStamina", "mProgressBar_LineStrength", "mTransform_FishHeightBoundary_Bottom", "mTransform_FishHeightBoundary_Top",
            "mTransform_FishHorizontalBoundary_Left", "mTransform_FishHorizontalBoundary_Right", "mTransform_CompletePosition",
            "mGameObject_DeadlockExclaim", "mGameObject_ReelInPrompt");
        c.mWindow_Fishing_Catching.mTransform_Button_GiveUp = Button(c.mWindow_Fishing_Catching.gameObject, "buttonGiveUp").transform;
        QuestLog(c);
    }

    // The save-slot window's parts that its code reads with no null path of its own: three slot
    // buttons (each with a first child), the enter, back, delete and options buttons (and the exit
    // button, which a PC's scene holds), and the player-creation module with its name, hair, skin
    // and voice buttons, mode buttons and info button.
    static void SaveSlotWindow(GameObject go)
    {
        cWindow_MainMenu_GameSaveSlots w = Add<cWindow_MainMenu_GameSaveSlots>(go);
        for (int i = 0; i < 3; i++) UI(Button(go, "buttonSlot" + i), "content");
        Button(go, "enterGame"); Button(go, "back"); Button(go, "deleteSave"); Button(go, "options"); Button(go, "exitGame");
        GameObject creation = UI(go, "playerCreation");
        w.mPlayerCreationModule = Buttons(Add<cGUIModule_PlayerCreation>(creation), "mButton_Name_TRANSFORM", "mButton_HairType_TRANSFORM",
            "mButton_HairColor_TRANSFORM", "mButton_SkinColor_TRANSFORM", "mButton_Voice_TRANSFORM");
        foreach (FieldInfo f in typeof(cGUIModule_PlayerCreation).GetFields())
            if (f.FieldType == typeof(cGUIModule_ModeButton))
            {
                cGUIModule_ModeButton mode = (cGUIModule_ModeButton)f.GetValue(w.mPlayerCreationModule);
                mode.mGameObject = UI(creation, f.Name);
                mode.mBackdrop = Button(mode.mGameObject, "backdrop").GetComponent<UnityEngine.UI.Image>();
            }
        w.mPlayerCreationModule.mT_Button_Info = Button(creation, "buttonInfo").transform;
    }

    // The windows of both the main-menu and the level scenes: the message window, the options
    // window with its remap windows, and the save indicator, whose first child is its animation,
    // which the window looks up by index.
    static void SharedWindows()
    {
        MessageWindow(UI(null, "Window_Message"));
        OptionsWindow(null);
        RemapWindows(null);
        UI(Add<cWindow_SaveAnimation>(UI(null, "Window_SaveAnimation")).gameObject, "animation");
    }

    // The message window's yes and no buttons, which its joypad mapping reads with no null path,
    // and its on-screen keyboard (the name entry's text) with the string-input field whose label
    // shows the text, the keyboard's six keys and its 26 letter keys, each with its label.
    static void MessageWindow(GameObject go)
    {
        cWindow_Message w = Add<cWindow_Message>(go);
        Button(go, "buttonClose"); Button(go, "buttonSubmit");
        UI(Button(go, "stringInputField"), "text").AddComponent<TMPro.TextMeshProUGUI>();
        w.mOnScreenKeyboardModule = Parts(Buttons(Add<cGUIModule_OnScreenKeyboard>(UI(go, "onScreenKeyboard")), "mTransform_Case",
            "mTransform_Backspace", "mTransform_Space", "mTransform_Submit", "mTransform_ArrowL", "mTransform_ArrowR"), "mTransform_KeysParent");
        for (int i = 0; i < w.mOnScreenKeyboardModule.mKeyArray.Length; i++)
            UI(Button(w.mOnScreenKeyboardModule.mTransform_KeysParent.gameObject, "key" + i), "text").AddComponent<TMPro.TextMeshProUGUI>();
    }

    // The options window (the main menu's; a level's pause menu opens one too), under the parent,
    // with the buttons its joypad mapping and sync read with no null path of their own: camera
    // shake, GUI scale, the keyboard and two gamepad remaps, music, SFX, credits and submit.
    public static cWindow_Options OptionsWindow(GameObject parent)
    {
        return Buttons(Add<cWindow_Options>(UI(parent, "Window_Options")), "mT_Button_CameraShake", "mT_Button_GUI_SCale",
            "mT_Button_Input_KeyboardRemap", "mT_Button_Input_ControllerRemap", "mT_Button_Input_ControllerRemap_P2",
            "mT_Button_MusicSimple", "mT_Button_SFXSimple", "mT_Button_Credits", "mT_Button_Submit");
    }

    // The keyboard and gamepad remap windows that the options window opens, under the parent, with
    // the parts their code reads with no null path of its own: each prompt text, and the gamepad
    // window's manual-remap panel with its skip button, and its manual-remap button.
    public static void RemapWindows(GameObject parent)
    {
        Parts(Add<cWindow_KeyboardRemap>(UI(parent, "Window_KeyboardRemap")), "mTextMain");
        cWindow_GamepadRemap pad = Buttons(Parts(Add<cWindow_GamepadRemap>(UI(parent, "Window_GamepadRemap")), "mTextMain", "m_ManualRemapGameObject"),
            "mT_Button_DoManualRemap");
        pad.mT_Button_Skip = Button(pad.m_ManualRemapGameObject, "buttonSkip").transform;
    }

    // Sets the named Transform fields of a component to button objects, children named after the
    // fields, as the editor wires a window's buttons.
    static T Buttons<T>(T c, params string[] fields) where T : Component
    {
        foreach (string name in fields) c.GetType().GetField(name).SetValue(c, Button(c.gameObject, name).transform);
        return c;
    }

    // A card: its fader, the button image, the coloured background, the artwork, the cannot-take
    // cross, the front and the three stat labels.
    static cCard_GameObject Card(GameObject parent, string name)
    {
        GameObject go = UI(parent, name);
        cCard_GameObject c = Parts(Add<cCard_GameObject>(go), "mCanvasFader", "mImage_ColorBackground", "mImage_Artwork", "mImage_CantTake", "mGameObject_FrontOfCard");
        c.mImage_Background = Button(go, "background").GetComponent<UnityEngine.UI.Image>();
        c.mText_StatArray_Attack = new TMPro.TextMeshProUGUI[cCardGameManager.MAX_STATS_ON_CARD];
        for (int i = 0; i < c.mText_StatArray_Attack.Length; i++) c.mText_StatArray_Attack[i] = UI(go, "stat" + i).AddComponent<TMPro.TextMeshProUGUI>();
        return c;
    }

    // Blank sprites where a scene would reference art.
    static Sprite[] Blank(int count)
    {
        Sprite[] sprites = new Sprite[count];
        for (int i = 0; i < count; i++) sprites[i] = new Sprite();
        return sprites;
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
