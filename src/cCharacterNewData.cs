/*
 * Serializable, inspector-edited block of assets and battle settings for one character. It holds
 * display text, dialogue and battle portraits, offensive and defensive missile spawners with their
 * labels, boss music and a party prefab. GetSprite_DialogueSafe returns a dialogue portrait chosen
 * by variation index.
 */
using System;
using Spine.Unity;
using UnityEngine;


[Serializable]
public class cCharacterNewData
{
    [HideInInspector]
    public DBCharacterTQ.characterEnum m_Enum = DBCharacterTQ.characterEnum.Null;

    [HideInInspector]
    public string name = "hello2";
    [Header("Generic:")]
    public string mDisplayName;

    [Header("Graphics:")]
    public Sprite[] mProfile_Dialogue = null;
    public Sprite mProfile_BattleWin = null;
    public Sprite mProfile_BattleTurn = null;

    [Space, Header("Battle")]
    public string mBattle_Offensive_Name;
    public string mBattle_Offensive_NoneAvailableString = "";
    public string mBattle_Defensive_Name;
    public string mBattle_Defensive_NoneAvailableString = "";
    public cMissleSpawner[] mBattle_Offensive = null;
    public cMissleSpawner[] mBattle_Defensive = null;
    public cMusicHandle m_Music_BossTheme = null;

    [Header("Hex Mortis Party:")]
    public GameObject m_HM_Party_Prefab = null;


    public Sprite GetSprite_DialogueSafe(int variationIn=0)
    {
        // A null or empty array, or an index at or past Length, returns null instead of throwing.
        if (mProfile_Dialogue != null && mProfile_Dialogue.Length > 0)
        {
            if (variationIn < mProfile_Dialogue.Length)
            {
                return mProfile_Dialogue[variationIn];
            }
        }

        return null;
    }

}
