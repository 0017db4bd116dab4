/*
 * Battle entity that registers itself in DBCharacter's on-scene battle list in Start and removes
 * itself in OnDestroy. Both steps require battle data with a non-Null character. Start also waits
 * for app resources to load.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class cEntityType_Battle : cEntityType
{
    public cDia mDialogue_AfterBattle;
    public cDia mDialogue_AfterDeathBeforeFormChange;
    public bool m_CanPlayerLoseBattle;
    public bool m_ProcessOnCollision = true;

    [System.NonSerialized]
    public bool m_HasDoneDialogueBeforeBattle;


    public void Start()
    {
        if (!cCore.mHasLoadedAppResources)
            return;
        // Entities without battle data or mapped to no character stay out of the list.
        if (mBattleData != null && mBattleData.m_AsCharacter!= DBCharacterTQ.characterEnum.Null)
            DBCharacter.m_CharacterData_CurrentCharactersOnScene_AsBattle.Add(this);
    }

    public void OnDestroy()
    {
        if (mBattleData != null && mBattleData.m_AsCharacter != DBCharacterTQ.characterEnum.Null)
            DBCharacter.m_CharacterData_CurrentCharactersOnScene_AsBattle.Remove(this);
    }
}
