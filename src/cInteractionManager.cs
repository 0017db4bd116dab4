/*
 * Tracks which nearby map object, entity or map item the owning entity can interact with, driven
 * by 2D trigger enter and exit events on its collider. A candidate that passes the
 * interaction_CanInteractWith gates gets an entry from the shared static pool of
 * cInteractionManager_Entry, and mCurrentEntry points at the one shown in the player's interaction
 * window, or in the mobile interaction module when touch was the last input. requestToggle cycles
 * mCurrentEntry through the other active pool entries. Processing the current entry either clears
 * everything or drops it and toggles the collider so that objects still overlapping report
 * themselves again. updateManual advances the short ignore window and rechecks entity entries.
 */
using UnityEngine;

public class cInteractionManager : MonoBehaviour
{
    /// <summary>
    /// Trigger collider whose overlaps feed OnTriggerEnter2D and OnTriggerExit2D;
    /// resetAndLookForNew toggles it so current overlaps are detected again.
    /// </summary>
    public Collider2D mCollider;

    /// <summary>
    /// Spawned once in Awake and kept across scene loads; mapInteractionBubble_Hide is the only
    /// code here that changes its visibility.
    /// </summary>
    public GameObject mMapInteractionBubble;

    /// <summary>
    /// Must be assigned before any trigger event: the gating methods read it without a null check,
    /// and interaction_RequestProcess also reads its controlling player's input manager.
    /// </summary>
    public cEntity mBelongToEntity;

    /// <summary>
    /// Entry currently shown to the player, or null when there is nothing to interact with.
    /// Assigning null does not deactivate the pooled entry, which is why ResetFromSceneChange and
    /// resetAndLookForNew call setActive(false) before clearing it.
    /// </summary>
    public cInteractionManager_Entry mCurrentEntry;
    /// <summary>
    /// Single exclusion slot: both interaction_CanInteractWith overloads refuse a map object or
    /// entity that matches it by reference.
    /// </summary>
    private cInteractionManager_Entry mIgnoreTheseWhenNextChecking = new cInteractionManager_Entry();
    /// <summary>
    /// Countdown in updateManual calls. setIgnoreThisWhenNextChecking sets it to 2; the first
    /// updateManual lowers it to 1, the second to 0 and clears the slot, so the exclusion lasts two
    /// calls.
    /// </summary>
    private int mIgnoreTheseWhenNextChecking_FramesSinceSet;
    
    private void Awake()
    {
        mCollider = GetComponent<Collider2D>();
        // The bubble starts hidden, and DontDestroyOnLoad keeps Unity from destroying it when a
        // new scene loads.
        mMapInteractionBubble = cSpawnManager.spawnGUIMapInteraction();
        mapInteractionBubble_Hide();
        DontDestroyOnLoad(mMapInteractionBubble);
    }

    /// <summary>
    /// Deactivates and drops the current entry, then resets the whole shared pool. Unlike
    /// resetEverything, it leaves the bubble and the interaction window as they are.
    /// </summary>
    public void ResetFromSceneChange()
    {
        cUtil.log(cTextCol.gold("RESTTING INTERACTION MGR"));
        if (mCurrentEntry != null)
        {
            mCurrentEntry.setActive(false);
            mCurrentEntry = null;
        }
        cInteractionManager_Entry.resetAll();
    }

    public bool isActive()
    {
        return mCurrentEntry != null;
    }

    /// <summary>
    /// Reference comparison with the current entry's map object; false whenever nothing is current.
    /// </summary>
    public bool isHighlighting(cMapObjectType mot)
    {
        return mCurrentEntry != null && mCurrentEntry.mMapObject == mot;
    }

    /// <summary>
    /// setCurrentInteraction(null) drops the current entry and resyncs the displays, then the
    /// bubble is hidden and every pooled entry reset. The interaction window is also hidden
    /// directly unless resetInteractionWindow is false, which sceneChange_PrepareForSceneChange
    /// passes.
    /// </summary>
    public void resetEverything(bool resetInteractionWindow = true)
    {
        setCurrentInteraction(null);
        mapInteractionBubble_Hide();
        cInteractionManager_Entry.resetAll();

        if (resetInteractionWindow)
        {
            cWindow_InteractionDescription w = getWindow();
            if (w != null)
            {
                w.setActive(false);
            }
        }
    }

    /// <summary>
    /// Drops the current entry and rebuilds candidates from whatever still overlaps the collider;
    /// used after an interaction asks for a new target and when the current target leaves range.
    /// </summary>
    public void resetAndLookForNew()
    {
        mapInteractionBubble_Hide();
        if (mCurrentEntry != null)
        {
            mCurrentEntry.setActive(false);
            mCurrentEntry = null;
        }

        // While a cutscene window is active the collider is not toggled and the displays are not
        // resynced, so nothing is rediscovered here.
        if (cWindow_Cutscene.mSpecificClassInstance != null && cWindow_Cutscene.mSpecificClassInstance.mIsActive)
        {
            return;
        }

        //Reset trigger
        mCollider.enabled = false;
        mCollider.enabled = true;
        // Re-enabling the trigger lets the physics engine report current overlaps as new enter
        // events, which refill the entries through OnTriggerEnter2D; until then mCurrentEntry is
        // null, so this sync hides the window or the mobile module.
        syncInteractionWindow();
    }

    /// <summary>
    /// Excludes the given entity or map object from interaction_CanInteractWith for the next two
    /// updateManual calls. There is one slot, so a later call replaces the previous exclusion.
    /// </summary>
    public void setIgnoreThisWhenNextChecking(cEntityType e, cMapObject moIn = null, cMapItem i = null)
    {
        mIgnoreTheseWhenNextChecking.set(e, moIn, i);
        mIgnoreTheseWhenNextChecking_FramesSinceSet = 2;
    }

    #region sync

    /// <summary>
    /// Follows owner, controlling player and player window; null if any link is missing, which
    /// makes syncInteractionWindow return without touching either display.
    /// </summary>
    public cWindow_InteractionDescription getWindow()
    {
        if (mBelongToEntity != null && mBelongToEntity.mControlledByPlayer != null && mBelongToEntity.mControlledByPlayer.mPlayerWindow != null)
        {
            return mBelongToEntity.mControlledByPlayer.mPlayerWindow.mWindow_Interaction;
        }
        return null;
    }

    /// <summary>
    /// Any active dialogue forces the all-null case, so no target can become current during
    /// dialogue. A non-null target takes a pooled entry from findFree, and the displays are
    /// resynced in every case.
    /// </summary>
    public void setCurrentInteraction(cEntityType e, cMapObject m = null, cMapItem i = null, bool hasAlternativeInteraction = false)
    {
        if (cDialogueManager.isActive())
        {
            e = null;
            m = null;
            i = null;
            hasAlternativeInteraction = false;
        }

        if (e != null || m != null || i != null)
        {
            mCurrentEntry = cInteractionManager_Entry.findFree(e, m, i);
            // Stored on the entry so interaction_RequestProcess can refuse alternate requests for
            // targets that lack one.
            mCurrentEntry.mHasAlternativeInteraction = hasAlternativeInteraction;
        }
        else
        {
            mCurrentEntry = null;
        }
        syncInteractionWindow();
    }

    //Access player's windows
    public bool arePlayerWindowsOpen()
    {
        return mBelongToEntity != null && mBelongToEntity.mControlledByPlayer != null && mBelongToEntity.mControlledByPlayer.mPlayerWindow != null && (mBelongToEntity.mControlledByPlayer.mPlayerWindow.mAreAnyPlayerWindowsOpen || mBelongToEntity.isFishing());
    }

    /// <summary>
    /// With touch as the most recent input on mobile and the module present, the desktop window is
    /// hidden and the module gets a main button, plus a toggle button when more than one pooled
    /// entry is active. Otherwise the module is hidden and the window shows the entry text, or is
    /// hidden when there is no entry.
    /// </summary>
    public void syncInteractionWindow()
    {
        bool canToggleTemp = canToggle();
        cWindow_InteractionDescription w = getWindow();
        if (w == null)
        {
            return;
        }

        if (cUtil.isMobile() && cGUIModule_MobileInteraction.mInstance != null && mBelongToEntity.mControlledByPlayer != null && mBelongToEntity.mControlledByPlayer.mInputManager_Mem.mMostRecentlyUsedInputMethod == cInputManager.MOSTRECENTLYUSEDINPUTMETHOD_TOUCH)
        {
            w.setActive(false);
            if (mCurrentEntry == null)
            {
                cGUIModule_MobileInteraction.requestHide();
            }
            else
            {
                cGUIModule_MobileInteraction.sync_ClearAboutToAdd();
                syncInteractionWindow_Sub(mCurrentEntry, null, canToggleTemp);
                if (canToggleTemp)
                {
                    cGUIModule_MobileInteraction.sync_Add(cLanguage.INTERACTION_TOGGLE, cGUIModule_MobileInteraction.TYPE_TOGGLE);
                }
            }
        }
        else
        {
            if (cGUIModule_MobileInteraction.mInstance != null)
            {
                cGUIModule_MobileInteraction.requestHide();
            }

            if (mCurrentEntry == null)
            {
                w.setActive(false);
            }
            else
            {
                syncInteractionWindow_Sub(mCurrentEntry, w, canToggleTemp);
            }
        }
    }

    /// <summary>
    /// Writes the entry's text to w, or, when w is null, adds it to the mobile module as the main
    /// interaction. An entity wins over a map object, which wins over a map item; a map item
    /// without a linked item adds no text.
    /// </summary>
    private void syncInteractionWindow_Sub(cInteractionManager_Entry entry, cWindow_InteractionDescription w, bool canToggleTemp)
    {
        if (entry.mEntity != null)
        {

            // Mounts, judged by the placeholder's character data, get the ride text followed by
            // the character name.
            if (entry.mEntity.mLinkedPlaceholder != null && entry.mEntity.mLinkedPlaceholder.mCharacterData != null && entry.mEntity.mLinkedPlaceholder.mCharacterData.isMount())
            {
                if (w != null)
                {
                    w.setCurrentText(cLanguage.GUI_INTERACTION_RIDE_MOUNT + entry.mEntity.getName_CharacterNameIfPossible(), canToggleTemp);
                }
                else
                {
                    cGUIModule_MobileInteraction.sync_Add(cLanguage.GUI_INTERACTION_RIDE_MOUNT + entry.mEntity.getName_CharacterNameIfPossible(), cGUIModule_MobileInteraction.TYPE_MAIN_INTERACTION);
                }
            }
            else if (!cGameChangerTQ.interaction_SyncInteractionWindow_Entity_Extra(w, entry.mEntity, canToggleTemp))
            {
                // Reached only when cGameChangerTQ.interaction_SyncInteractionWindow_Entity_Extra
                // returns false. HexMortis NPCs get the talk-only text with no name; other
                // entities get the talk-to text followed by their name, or the literal ??? when
                // m_Misc_DisplayInteractionNameAsAnon is set.
                string s = entry.mEntity is cEntityType_NPC_HexMortis ? cLanguage.GUI_INTERACTION_TALK_ONLY : cLanguage.GUI_INTERACTION_TALKTO_ENTITY + (entry.mEntity.m_Misc_DisplayInteractionNameAsAnon ? "???" : entry.mEntity.getName_CharacterNameIfPossible());
                if (w != null)
                {
                    w.setCurrentText(s, canToggleTemp);
                }
                else
                {
                    cGUIModule_MobileInteraction.sync_Add(s, cGUIModule_MobileInteraction.TYPE_MAIN_INTERACTION);
                }
            }
        }
        else if (entry.mMapObject != null)
        {
            if (w != null)
            {
                // The map object builds its own description for the owner.
                w.setCurrentText(entry.mMapObject.getInteractionDescription(mBelongToEntity), canToggleTemp);
            }
            else
            {
                cGUIModule_MobileInteraction.sync_Add(entry.mMapObject.getInteractionDescription(mBelongToEntity), cGUIModule_MobileInteraction.TYPE_MAIN_INTERACTION);
            }
        }
        else if (entry.mMapItem != null)
        {
            if (entry.mMapItem.mLinkedItem != null)
            {
                if (w != null)
                {
                    w.setCurrentText("Pick up " + entry.mMapItem.mLinkedItem.mItemData.getName(), canToggleTemp);
                }
                else
                {
                    cGUIModule_MobileInteraction.sync_Add("Pick up " + entry.mMapItem.mLinkedItem.mItemData.getName(), cGUIModule_MobileInteraction.TYPE_MAIN_INTERACTION);
                }
            }
        }
    }

    public void mapInteractionBubble_Show(Vector3 posIn, float unityOffsetXIn = 0f, float unityOffsetYIn = 0f)
    {
    }

    public void mapInteractionBubble_Show(cEntity e)
    {
    }

    /// <summary>
    /// Unity's object truth test is false for a missing or destroyed bubble, and then nothing is
    /// done.
    /// </summary>
    public void mapInteractionBubble_Hide()
    {
        if (mMapInteractionBubble)
        {
            mMapInteractionBubble.SetActive(false);
        }
    }

    /// <summary>
    /// Counts active entries over the whole static pool. Example: two active entries give 2 &gt; 1,
    /// so the toggle is offered; one gives false.
    /// </summary>
    public bool canToggle()
    {
        int outOf = 0;
        for (int i = 0; i < cInteractionManager_Entry.mStaticContainer_Total; ++i)
        {
            if (cInteractionManager_Entry.mStaticContainer[i].mIsActive)
            {
                ++outOf;
            }
        }
        return outOf > 1;
    }

    /// <summary>
    /// Starting at the current entry's index, the loop visits every slot once, wrapping to 0, and
    /// takes the first active entry that is not current. Example with 4 slots, current at 2 and
    /// actives at 0 and 2: slot 2 is current, 3 is inactive, wrap to 0, which becomes current. With
    /// no other active entry, the current entry stays; the displays are resynced either way.
    /// </summary>
    public void requestToggle()
    {
        if (mCurrentEntry == null)
        {
            return;
        }

        int curFindIndex = mCurrentEntry.indexInArray;
        for (int i = 0; i < cInteractionManager_Entry.mStaticContainer_Total; ++i)
        {
            if (cInteractionManager_Entry.mStaticContainer[curFindIndex] != mCurrentEntry && cInteractionManager_Entry.mStaticContainer[curFindIndex].mIsActive)
            {
                mCurrentEntry = cInteractionManager_Entry.mStaticContainer[curFindIndex];
                break;
            }
            ++curFindIndex;
            if (curFindIndex >= cInteractionManager_Entry.mStaticContainer_Total)
            {
                curFindIndex = 0;
            }
        }

        syncInteractionWindow();
    }

    #endregion

    #region trigger enter/exit events
    /// <summary>
    /// Classifies the collider by layer, then by component: map objects are offered or broken, map
    /// items are picked up at once or offered, and otherwise an entity on the object, or on the
    /// parent of a cInteractionNPC child, is offered.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D c)
    {
        //Interactive
        if (c.gameObject.layer == cGameSettings.LAYER_INTERACTIVE)
        {
            // This check is separate from the chain below, so an interactive-layer collider still
            // reaches the entity checks.
            interaction_RequestSync(c.gameObject.GetComponent<cMapObject>());
        }

        //Boost, etc object 
        if (c.gameObject.layer == cGameSettings.LAYER_MAPOBJECT || c.gameObject.layer == cGameSettings.LAYER_MAPOBJECT_HITTABLE)
        {
            cMapObject m = c.gameObject.GetComponent<cMapObject>();
            // Objects without a cMapObject or its data, and non-breakable, non-interactive ones on
            // these layers, end here without reaching the entity checks.
            if (m && m.mMapObjectData != null)
            {
                // A breakable map object is destroyed on touch while the owner is leaping,
                // and no interaction is offered for it.
                if (m.mMapObjectData.mBaseType == DBMapObject.BASETYPE_BREAKABLE && mBelongToEntity.mAI_IsLeaping)
                {
                    m.collision_DoMapObjectDeath(mBelongToEntity);
                    return;
                }
                else if (m.mMapObjectData.mIsInteractive)
                {
                    interaction_RequestSync(m);
                    return;
                }
            }
        }

        else if (c.gameObject.layer == cGameSettings.LAYER_MAPITEM)
        {
            cMapItem mi = c.gameObject.GetComponent<cMapItem>();
            // Immediate pickup comes first; an item needing interaction is made current directly,
            // without passing through the interaction_CanInteractWith gates.
            if (mi.canBePickedUp_Immediately(mBelongToEntity))
            {
                cGameChanger.itemMap_RequestPickUp(mi, mBelongToEntity, true);
                return;
            }
            else if (mi.canBePickedUp_WithInteraction())
            {
                setCurrentInteraction(null, null, mi);
                mapInteractionBubble_Show(mi.transform.position);
                return;
            }
            
        }

        //Character, or monster, etc
        else if (c.gameObject.GetComponent<cEntityType>() != null)
        {
            interaction_RequestSync(c.gameObject.GetComponent<cEntityType>());
            return;
        }


        else if (c.gameObject.GetComponent<cInteractionNPC>() != null)
        {
            // The entity comes from the cInteractionNPC component, which caches its parent's
            // cEntityType.
            interaction_RequestSync(c.gameObject.GetComponent<cInteractionNPC>().mEntityType);
            return;
        }


    }
    
    /// <summary>
    /// Mirrors OnTriggerEnter2D, but all map-object layers are handled by layer alone and entity
    /// components are checked before the map item layer.
    /// </summary>
    private void OnTriggerExit2D(Collider2D c)
    {
        
        if (c.gameObject.layer == cGameSettings.LAYER_INTERACTIVE || c.gameObject.layer == cGameSettings.LAYER_MAPOBJECT || c.gameObject.layer == cGameSettings.LAYER_MAPOBJECT_HITTABLE)
        {
            interaction_ResyncFromObjectLeft(c.gameObject.GetComponent<cMapObject>());
        }
        else if (c.gameObject.GetComponent<cEntityType>() != null)
        {
            interaction_ResyncFromObjectLeft(c.gameObject.GetComponent<cEntityType>());
        }
        else if (c.gameObject.GetComponent<cInteractionNPC>() != null)
        {
            interaction_ResyncFromObjectLeft(c.gameObject.GetComponent<cInteractionNPC>().mEntityType);
        }
        else if (c.gameObject.layer == cGameSettings.LAYER_MAPITEM)
        {
            interaction_ResyncFromObjectLeft(c.gameObject.GetComponent<cMapItem>());
        }

    }
    #endregion

    #region interaction (mostly for npcs rn)
    /// <summary>
    /// Main and alternate buttons go to interaction_RequestProcess, the toggle button to
    /// requestToggle; other values are ignored.
    /// </summary>
    public void interaction_RequestProcess_FromMobileButton(int interactionTypeIn)
    {
        if (interactionTypeIn == cGUIModule_MobileInteraction.TYPE_MAIN_INTERACTION)
        {
            interaction_RequestProcess(false);
        }
        else if (interactionTypeIn == cGUIModule_MobileInteraction.TYPE_ALTERNATE)
        {
            interaction_RequestProcess(true);
        }
        else if (interactionTypeIn == cGUIModule_MobileInteraction.TYPE_TOGGLE)
        {
            requestToggle();
        }
    }

    /// <summary>
    /// The handler for the entry's kind returns whether to look for a new target: true resets and
    /// toggles the collider to rediscover overlaps, false clears everything and hides the window.
    /// </summary>
    public void interaction_RequestProcess(bool isAlternativeInteraction = false)
    {
        if (mCurrentEntry == null)
        {
            return;
        }

        if (isAlternativeInteraction && !mCurrentEntry.mHasAlternativeInteraction)
        {
            return;
        }

        if (!mBelongToEntity.mControlledByPlayer.mInputManager_Mem.interaction_CanProcessInteraction())
        {
            return;
        }

        // A map object is checked before an entity here, the reverse of the order used for display
        // text in syncInteractionWindow_Sub.
        if (mCurrentEntry.mMapObject != null)
        {
            if (interaction_Process_ReturnTrueToSearchForNewInteraction(mCurrentEntry.mMapObject, isAlternativeInteraction))
            {
                resetAndLookForNew();
            }
            else
            {
                resetEverything();
            }
        }
        else if (mCurrentEntry.mEntity != null)
        {
            if (interaction_Process_ReturnTrueToSearchForNewInteraction(mCurrentEntry.mEntity, isAlternativeInteraction))
            {
                resetAndLookForNew();
            }
            else
            {
                resetEverything();
            }
        }
        else if (mCurrentEntry.mMapItem != null)
        {
            if (interaction_Process_ReturnTrueToSearchForNewInteraction(mCurrentEntry.mMapItem, isAlternativeInteraction))
            {
                resetAndLookForNew();
            }
            else
            {
                resetEverything();
            }
        }

    }

    #region map objects
    /// <summary>
    /// If the object accepts a collision interaction for the owner, it runs at once and no entry is
    /// created. Otherwise it becomes current unless the gates marked it collision-only.
    /// </summary>
    public void interaction_RequestSync(cMapObject moIn)
    {
        bool onlyOnCollision;
        if (interaction_CanInteractWith(moIn, out onlyOnCollision))
        {
            if (moIn.GetComponent<cMapObjectType>().interaction_CanInteractWithOnCollision(mBelongToEntity))
            {
                moIn.GetComponent<cMapObjectType>().interaction_ProcessInteractionOnCollision(mBelongToEntity);
                return;
            }
            else if (!onlyOnCollision)
            {
                setCurrentInteraction(null, moIn);
                // The bubble goes to the help transform when one is assigned, otherwise to the
                // object itself.
                Vector3 bubblePosition = moIn.mTransfrom_InteractionHelpPos ? moIn.mTransfrom_InteractionHelpPos.position : moIn.transform.position;
                mapInteractionBubble_Show(bubblePosition);
            }
        }


    }

    /// <summary>
    /// If the leaving object is current, candidates are rebuilt from what still overlaps; otherwise
    /// only its pooled entry is deactivated and the displays resynced, which can remove the toggle
    /// option.
    /// </summary>
    public void interaction_ResyncFromObjectLeft(cMapObject moIn)
    {
        if (mCurrentEntry != null && mCurrentEntry.hasSameProperties(null, moIn))
        {
            resetAndLookForNew();
            return;
        }

        cInteractionManager_Entry entry = cInteractionManager_Entry.findWithSameProperties(null, moIn);
        if (entry != null)
        {
            entry.setActive(false);
            syncInteractionWindow();
        }
    }
    #endregion

    #region item
    /// <summary>
    /// Same handling as the map-object overload, matched on the item.
    /// </summary>
    public void interaction_ResyncFromObjectLeft(cMapItem item)
    {
        if (mCurrentEntry != null && mCurrentEntry.hasSameProperties(null, null, item))
        {
            resetAndLookForNew();
            return;
        }

        cInteractionManager_Entry entry = cInteractionManager_Entry.findWithSameProperties(null, null, item);
        if (entry != null)
        {
            entry.setActive(false);
            syncInteractionWindow();
        }
    }
    #endregion

    /// <summary>
    /// Refuses during loading, dialogue, open player windows, fishing, the padlock window, the
    /// ignore slot, a deleted or deleting placeholder, or steered movement; only cMapObjectType
    /// instances can pass. When the object's own check fails the result is still true with
    /// onlyOnCollision set, so collision interactions can run but no entry is offered.
    /// </summary>
    public bool interaction_CanInteractWith(cMapObject moIn, out bool onlyOnCollision)
    {
        onlyOnCollision = false;

        if (cCore.mAppState_Current == null || cCore.mAppState_Current.m_IsWithin250msOfLoading)
        {
            return false;
        }

        if (cDialogueManager.isActive())
        {
            return false;
        }

        if (arePlayerWindowsOpen())
        {
            return false;
        }

        if (mBelongToEntity.isFishing())
        {
            return false;
        }

        if (cWindow_Padlock.mSpecificClassInstance != null && cWindow_Padlock.mSpecificClassInstance.mIsActive)
        {
            return false;
        }

        if (mIgnoreTheseWhenNextChecking.mMapObject == moIn)
        {
            return false;
        }

        if (moIn.mLinkedPlaceholder != null)
        {
            if (moIn.mLinkedPlaceholder.mCurrentState == cMapObjectPlaceholder.STATE_DELETED || moIn.mLinkedPlaceholder.mCurrentState == cMapObjectPlaceholder.STATE_DELETINGANIMATION)
            {
                return false;
            }
        }

        // No map interaction while a waypoint override or any automove other than a leap steers
        // the owner.
        if (mBelongToEntity.waypoint_HasOverride() || (mBelongToEntity.mExtension_Automove != null && mBelongToEntity.mExtension_Automove.mType != cEntityExtension_Automove.TYPE_LEAP))
        {
            return false;
        }

        if (moIn is cMapObjectType)
        {
            //Next to indicate can (or cannot) interact with has been moved to map objects, we'll go with on collision, and just check can interact with in process interaction
            //Turns out we have to show bubbles but not process it.
            if (!(moIn as cMapObjectType).interaction_CanInteractWith(mBelongToEntity))
            {
                onlyOnCollision = true;
                return true;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// The map object performs the interaction itself; returning false means every map-object
    /// interaction ends in resetEverything.
    /// </summary>
    private bool interaction_Process_ReturnTrueToSearchForNewInteraction(cMapObject moIn, bool isAlternativeInteraction)
    {
        (moIn as cMapObjectType).interaction_ProcessInteraction(mBelongToEntity, isAlternativeInteraction);
        return false;
    }

    #region entities
    /// <summary>
    /// A collision counts only when m_ProcessOnCollision is set; a direct interaction always
    /// counts. An entity that also has cDia alternates: one call starts dialogue and sets
    /// m_HasDoneDialogueBeforeBattle, the next requests the battle and clears it, so a later
    /// encounter begins with dialogue again. Returns true when the battle component handled the
    /// call.
    /// </summary>
    public bool interaction_EntityBattle_ReturnTrueToExit(cEntityType et, bool isFromCollision)
    {
        if (et.GetComponent<cEntityType_Battle>())
        {
            cEntityType_Battle batEt = et.GetComponent<cEntityType_Battle>();
            // && binds tighter than ||, so this reads (isFromCollision and m_ProcessOnCollision)
            // or not isFromCollision.
            if (isFromCollision && batEt.m_ProcessOnCollision || !isFromCollision)
            {
                if (et.GetComponent<cDia>() && !batEt.m_HasDoneDialogueBeforeBattle)
                {
                    batEt.m_HasDoneDialogueBeforeBattle = true;
                    cDialogueManager.dia_Request(et.GetComponent<cDia>(), mBelongToEntity.mControlledByPlayer, null, et);
                }
                else
                {
                    batEt.m_HasDoneDialogueBeforeBattle = false;
                    cGameChanger.battle_Request(mBelongToEntity, batEt);
                }

                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A battle entity handled on collision is not offered; any other entity that passes the gates
    /// becomes current with its alternative-interaction flag.
    /// </summary>
    public void interaction_RequestSync(cEntityType et)
    {
        bool hasAlternativeInteraction;

        if (interaction_CanInteractWith(et, out hasAlternativeInteraction))
        {
            if (et.GetComponent<cEntityType_Battle>() && interaction_EntityBattle_ReturnTrueToExit(et, true))
            {
                return;
            }
            setCurrentInteraction(et, null, null, hasAlternativeInteraction);
            mapInteractionBubble_Show(et);
        }
    }

    /// <summary>
    /// Returns early on null, as GetComponent gives for a parent without cEntityType; otherwise
    /// handled like the map-object overload.
    /// </summary>
    public void interaction_ResyncFromObjectLeft(cEntityType e)
    {
        if (e == null)
        {
            return;
        }

        if (mCurrentEntry != null && mCurrentEntry.hasSameProperties(e))
        {
            resetAndLookForNew();
            return;
        }

        cInteractionManager_Entry entry = cInteractionManager_Entry.findWithSameProperties(e);
        if (entry != null)
        {
            entry.setActive(false);
            syncInteractionWindow();
        }
    }

    public bool interaction_CanInteractWith(cEntityType e, out bool hasAlternativeInteraction)
    {
        hasAlternativeInteraction = false;

        if (cCore.mAppState_Current == null || cCore.mAppState_Current.m_IsWithin250msOfLoading)
        {
            return false;
        }

        // Party members and entities with player data are never offered.
        if (e == null || e is cEntityType_PartyMember || e.mPlayerData != null)
        {
            return false;
        }

        if (cDialogueManager.isActive())
        {
            return false;
        }

        if (arePlayerWindowsOpen())
        {
            return false;
        }

        if (cWindow_Padlock.mSpecificClassInstance != null && cWindow_Padlock.mSpecificClassInstance.mIsActive)
        {
            return false;
        }

        if (mBelongToEntity.isFishing())
        {
            return false;
        }

        if (mIgnoreTheseWhenNextChecking.mEntity == e)
        {
            return false;
        }

        // A boss waiting for dialogue is accepted before the NPC, faction and waypoint checks
        // below.
        if (e.mAI_SubRoutine == cAIManagerTQ.SUBROUTINE_ENEMY_BOSS_IMMORTAL_WAITINGFORDIALOGUE)
        {
            return true;
        }

        //NPC
        if (e.mLinkedPlaceholder != null)
        {
            if (mBelongToEntity.waypoint_HasOverride())
            {
                return false;
            }

            //TQ extra
            if (cGameChangerTQ.interaction_CanInteractWithEntity_Extra(e))
            {
                // This hook accepts an NPC before the health, combat and dialogue checks, with
                // hasAlternativeInteraction left false.
                return true;        //Allow us to keep going
            }

            if (!e.isOK(true))
            {
                return false;
            }

            if (e.isInCombat())
            {
                return false;
            }

            if (e.mLinkedPlaceholder.mCharacterData == null || e.mLinkedPlaceholder.mCharacterData.isDead())
            {
                return false;
            }

            if (e.mLinkedPlaceholder.mCharacterData.mCardInventory != null)
            {
                // Set before the mount and dialogue checks, so a mount with a card inventory has
                // an alternative too, and the flag can be true even when the method then returns
                // false.
                hasAlternativeInteraction = true;
            }

            if (e.mLinkedPlaceholder.mCharacterData.isMount())
            {
                return true;    //Can click to ride them
            }

            if (e.mLinkedPlaceholder.mCharacterData.mDialogue == null)
            {
                return false;
            }
        }

        //Entity
        else if (e.mLinkedEntityType != null)
        {
            if (mBelongToEntity.waypoint_HasOverride())
            {
                return false;
            }

            // An entity with a linked entity type passes only if its faction is friendly with the
            // owner's.
            if (!mBelongToEntity.mEntityData.mFaction.isFriendlyWith(e.mEntityData.mFaction))
            {
                return false;
            }
        }

        //None, or not dialogue
        else
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// The gates are checked again when the interaction is processed. True asks for a new target
    /// when they now fail or a requested alternative is unavailable; false ends in resetEverything
    /// after a battle or dialogue request or when there is no linked entity type. Without cDia, the
    /// result comes from the cGameChangerTQ hook.
    /// </summary>
    private bool interaction_Process_ReturnTrueToSearchForNewInteraction(cEntityType e, bool isAlternativeInteraction)
    {
        if (e.GetComponent<cEntityType_Battle>() && interaction_EntityBattle_ReturnTrueToExit(e, false))
        {
            return false;
        }

        //Check if can interact
        bool hasAlternativeInteraction;
        if (!interaction_CanInteractWith(e, out hasAlternativeInteraction))
        {
            return true;
        }

        if (isAlternativeInteraction && !hasAlternativeInteraction)
        {
            return true;
        }

        //See if worth going further for this entity
        if (e.mLinkedEntityType == null)
        {
            return false;
        }

        cDia dia = e.gameObject.GetComponent<cDia>();

        if (dia != null)
        {
            //Face each other
            e.flip_Set(e.transform.position.x - mBelongToEntity.transform.position.x > 0f);
            // The entity's automove is removed and its Y rotation reset before dialogue is
            // requested.
            e.automove_Delete();
            e.flip_RotateY_Reset();

            cCharacterData c = e.mLinkedEntityType.mCharacterData;
            cGameChanger.dialogue_ReqestFromInteraction_(mBelongToEntity.mControlledByPlayer, c, dia, e);
            return false;
        }
        else
        {
            return cGameChangerTQ.interaction_ProcessEntity_NoCharacter_ReturnTrueToSearchForNewInteraction(e, this);
        }
    }

    /// <summary>
    /// Only a linked item with data that was placed as a trap is picked up here; any other item
    /// returns true and a new target is looked for.
    /// </summary>
    private bool interaction_Process_ReturnTrueToSearchForNewInteraction(cMapItem mapItemIn, bool isAlternativeInteraction)
    {
        if (mapItemIn.mLinkedItem != null)
        {
            if (mapItemIn.mLinkedItem.mItemData != null && mapItemIn.mLinkedItem.mPlacedAsTrap)
            {
                return cGameChanger.itemMap_RequestPickUp(mapItemIn, mBelongToEntity, true);   //if item is taken, look for new one, else stay where we are.
            }
        }

        return true;
    }
    #endregion
    #endregion

    /// <summary>
    /// Clears entries, displays and bubble through resetEverything, but does not hide the
    /// interaction window directly.
    /// </summary>
    public void sceneChange_PrepareForSceneChange()
    {
        resetEverything(false);
    }

    public void sceneChange_ResyncFromSceneChange()
    {
    }

    /// <summary>
    /// While an entry is current, hides the interaction window when the player's inventory is open
    /// and reshows and resyncs it once the inventory closes. The ignore countdown advances only
    /// here.
    /// </summary>
    public void updateManual()
    {
        if (mCurrentEntry != null && mBelongToEntity.mControlledByPlayer != null && mBelongToEntity.mControlledByPlayer.mPlayerWindow != null && mBelongToEntity.mControlledByPlayer.mPlayerWindow.mWindow_Inventory_Player != null)
        {
            
            if (mBelongToEntity.mControlledByPlayer.mPlayerWindow.mWindow_Inventory_Player.mIsActive)
            {
                cWindow_InteractionDescription w = getWindow();
                if (w != null)
                {
                    if (w.mIsActive)
                    {
                        w.setActive(false);
                    }
                }
            }
            else
            {
                cWindow_InteractionDescription w = getWindow();
                if (w != null)
                {
                    if (!w.mIsActive)
                    {
                        w.setActive(true);
                        syncInteractionWindow();
                    }
                }
            }
        }

        if (mIgnoreTheseWhenNextChecking_FramesSinceSet > 0)
        {
            --mIgnoreTheseWhenNextChecking_FramesSinceSet;
            if (mIgnoreTheseWhenNextChecking_FramesSinceSet <= 0)
            {
                mIgnoreTheseWhenNextChecking.set(null);
            }
        }

        // Only entity entries are rechecked here; an entity that now fails the gates is handled as
        // if it had left range.
        if (mCurrentEntry != null && mCurrentEntry.mEntity != null)
        {
            bool hasAlternativeInteraction;
            if (!interaction_CanInteractWith(mCurrentEntry.mEntity, out hasAlternativeInteraction))
            {
                interaction_ResyncFromObjectLeft(mCurrentEntry.mEntity);
                return;
            }

            mapInteractionBubble_Show(mCurrentEntry.mEntity);
        }
    }
}
