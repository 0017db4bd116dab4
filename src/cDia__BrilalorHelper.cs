/*
 * Base class for this game's dialogue scripts. It gives subclasses colour-formatted names for
 * recurring terms, lookups for the story characters, and checks for which world map is loaded. The
 * colour helpers wrap fixed English words with cTextCol. The character getters call
 * DBCharacter.get on each use rather than caching. The world-map checks compare the current
 * level's scene enum, so they need cLevelManager.mCurrentLevelData to be set.
 */
using UnityEngine;

public class cDia__BrilalorHelper : cDia {

    public const float BOSS_INTRO_DELAY = 1.1f;

    /// <summary>
    /// Reports touch only when three things hold: the device is mobile, a main player exists, and
    /// that player's most recently used input method is touch. Each early return avoids reading
    /// input state that is not there.
    /// </summary>
    public bool IsUsingTouch() {
        if (!cUtil.isMobile())
            return false;

        if (cPlayer.getMainPlayer() == null)
            return false;

        return cPlayer.getMainPlayer().mInputManager_Mem.mMostRecentlyUsedInputMethod == cInputManager.MOSTRECENTLYUSEDINPUTMETHOD_TOUCH;
    }

    /// <summary>
    /// The coin term defaults to singular when no argument is given and is coloured gold either
    /// way.
    /// </summary>
    public string Get_Coin(bool plural = false) {
        return plural ? cTextCol.gold("Special Coins") : cTextCol.gold("Special Coin");
    }
    /// <summary>
    /// This plural flag has no default, so callers must always pass it.
    /// </summary>
    public string Get_Heart(bool plural) {
        return plural ? cTextCol.pink("Hearts") : cTextCol.pink("Heart");
    }
    public string Get_BunDrop(bool plural = false) {
        return plural ? cTextCol.gold("Bundrops") : cTextCol.gold("Bundrop");
    }
    public string Get_Health() { return cTextCol.green("Health"); }
    public string Get_HeartContainer() { return cTextCol.pink("Heart Container"); }

    /// <summary>
    /// The spaceship term is returned as plain text with no colour, unlike the other terms here.
    /// </summary>
    public string Get_Spaceship() { return "UFO"; }

    public string Get_Map() { return cTextCol.blueIce("Map"); }
    public string Get_MapBubble() { return cTextCol.blueIce("Map Bubble"); }

    public string Get_SecretArea() { return cTextCol.purple("Secret Area"); }

    public string Get_BeamableBlock_Sphere() { return cTextCol.green("Mechanical Sphere"); }

    public string Get_Beam() { return cTextCol.green("Beam"); }

    //____________________________________________
    //CHARACTERS

    public cCharacterData GetChar_Flewfie() { return DBCharacter.get(DBCharacterTQ.characterEnum.Flewfie); }
    /// <summary>
    /// Each getter fetches fresh from DBCharacter on every call; scripts keep the result in a local
    /// for reuse.
    /// </summary>
    public cCharacterData GetChar_PinkyPanda() { return DBCharacter.get(DBCharacterTQ.characterEnum.PinkyPanda); }
    public cCharacterData GetChar_Uzzu() { return DBCharacter.get(DBCharacterTQ.characterEnum.Uzzu); }
    public cCharacterData GetChar_BunnBunn() { return DBCharacter.get(DBCharacterTQ.characterEnum.BunnBunn); }
    public cCharacterData GetChar_Snail() { return DBCharacter.get(DBCharacterTQ.characterEnum.ScientistSnail); }
    public cCharacterData GetChar_Tinkz() { return DBCharacter.get(DBCharacterTQ.characterEnum.Tinkz); }
    public cCharacterData GetChar_Tinka() { return DBCharacter.get(DBCharacterTQ.characterEnum.Tinka); }

    //____________________________________________
    //PLACES

    public bool isWorldMap_Cute() { return cLevelManager.mCurrentLevelData.mSceneEnum == DBLevelTQ.levelSceneEnum.Cutemellow_WorldMap; }
    public bool isWorldMap_Candy() { return cLevelManager.mCurrentLevelData.mSceneEnum == DBLevelTQ.levelSceneEnum.CandyVerse_WorldMap; }
    public bool isWorldMap_Abando() { return cLevelManager.mCurrentLevelData.mSceneEnum == DBLevelTQ.levelSceneEnum.Abandosphere_WorldMap; }
    /// <summary>
    /// The Towers check compares against the Mansion_WorldMap scene value.
    /// </summary>
    public bool isWorldMap_Towers() { return cLevelManager.mCurrentLevelData.mSceneEnum == DBLevelTQ.levelSceneEnum.Mansion_WorldMap; }
    public bool isWorldMap_Crystal() { return cLevelManager.mCurrentLevelData.mSceneEnum == DBLevelTQ.levelSceneEnum.Crystal_WorldMap; }
    public bool isWorldMap_Chaos() { return cLevelManager.mCurrentLevelData.mSceneEnum == DBLevelTQ.levelSceneEnum.Chaos_WorldMap; }


    /// <summary>
    /// Thin wrapper over DBLevel.get, giving the level data for a given scene enum.
    /// </summary>
    public cLevelData GetPlace(DBLevelTQ.levelSceneEnum levelIn) {
        return DBLevel.get(levelIn);
    }

}
