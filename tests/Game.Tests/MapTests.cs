using UnityEngine;
using Xunit;
using Level = DBLevelTQ.levelSceneEnum;

// The level's minimap and the map key (Tab, the keyboard's default for the map): the minimap runs
// over a level's minimap bound, and the key opens the full map only while it does.
[Collection("engine")]
public class MapTests
{
    // A top-down level holding a minimap bound around its entry (its corners 10 units out), which
    // the level's minimap refers to: the minimap shows, Tab opens the full map and Tab closes it.
    [Fact]
    public void MapKey_OpensAndClosesTheFullMap_OverTheLevelsMinimapBound()
    {
        GameStart.ToMainMenu();
        InputTests.EnterWithKeyboard();
        PuzzleTests.Load(Level.Mansion_WorldMap);
        GameObject go = new GameObject("LevelBound_Minimap");
        go.transform.position = new Vector3(-10f, 10f, 0f);
        cLevelBound_Minimap bound = go.AddComponent<cLevelBound_Minimap>();
        bound.m_BottomRight = new GameObject("bottomRight").transform;
        bound.m_BottomRight.position = new Vector3(10f, -10f, 0f);
        cWindow_MinimapNew minimap = cWindow_MinimapNew.mSpecificClassInstance;
        minimap.m_MinimapBound = bound;
        GameStart.Frames(60);
        Assert.True(minimap.mIsActive && minimap.mCanvasGroupFader.mPercChanger_PageOpacity.mTarget == 1f);

        EngineHost.PressKey(KeyCode.Tab);
        GameStart.Frames(2);
        Assert.True(cWindow_Fullmap.mSpecificClassInstance.mIsActive);
        EngineHost.PressKey(KeyCode.Tab);
        GameStart.Frames(2);
        Assert.False(cWindow_Fullmap.mSpecificClassInstance.mIsActive);
        Assert.Empty(EngineHost.Exceptions);
    }

    // The start level holds no minimap bound: its minimap stays off and Tab leaves the full map
    // closed, and says "No map available!" in the quick-message window.
    [Fact]
    public void MapKey_WithNoMinimapBound_LeavesTheFullMapClosed()
    {
        GameStart.ToMainMenu();
        InputTests.EnterWithKeyboard();
        Assert.False(cWindow_MinimapNew.mSpecificClassInstance.mIsActive);
        EngineHost.PressKey(KeyCode.Tab);
        GameStart.Frames(2);
        Assert.False(cWindow_Fullmap.mSpecificClassInstance.mIsActive);
        Assert.Equal("No map available!", cWindow_QuickMessage.mSpecificClassInstance.mTextMain.text);
        Assert.Empty(EngineHost.Exceptions);
    }
}
