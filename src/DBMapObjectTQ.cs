/*
 * Sets up the map-object table singleton and provides the helpers that build its records. Awake
 * keeps only the first instance and keeps it alive across scenes. loadDatabase fills in table-wide
 * defaults and can trigger the tileset export. crU works out interaction, cave-collapse and prefab
 * choices from an object's base type, subtype and collision code, hands everything to the
 * inherited cr, then adjusts the record. getAssociatedCraftWindow maps a crafting-station base
 * type to a crafting-window module and skill.
 */
using UnityEngine;

partial class DBMapObjectTQ : DBMapObject
{
    public void Awake()
    {
        // A later copy finds an instance already registered, destroys only this component and
        // returns before touching mInstance, so the first registered object stays.
        if (DBMapObject.mInstance != null)
        {
            Destroy(this);
            return;
        }
        DBMapObject.mInstance = this;
        // Keeps the registered instance alive when scenes change.
        DontDestroyOnLoad(this);
    }

    public GameObject pre(string pathIn)
    {
        // Loads from the map-object asset bundle and resource path; on failure the combined path
        // is logged and null is still returned, so callers receive null.
        GameObject gb = cSpawnManager.loadPrefab(pathIn, cSpawnManager.mAssetBundleMapObjects, ref cSpawnManager.RESOURCEPATH_MAPOBJECTS);
        if (gb == null)
        {
            cUtil.log(cSpawnManager.RESOURCEPATH_MAPOBJECTS + pathIn);
        }
        return gb;
    }

    ////////////////---------------------------------------------//////////////
    ////////////////------------------MAIN LOADER----------------//////////////
    
    
    public override void loadDatabase()
    {
        // The fast-travel and personal-portal defaults are cleared to null, while invisible POI
        // discovery defaults to the shared rPOIDiscoveryInvisible record created when the field
        // was initialized.
        DBMapObject.mDefaultFastTravel = null;
        DBMapObject.mDefaultPortalPersonal = null;
        DBMapObject.mDefaultPOIInvisibleDiscovery = rPOIDiscoveryInvisible;
        
        cUtil.log("Database mapObject TQ loaded! Total=" + DBMapObject.mTotal); // MUST DO *after* all added

        // The tileset export runs after the log, and only while mMakeTilesets is set.
        if (mMakeTilesets)
        {
            makeTilesets();
        }
    }

    /// <summary>
    /// dataIn is passed by ref through to cr, and whatever it holds afterwards gets the audio and
    /// collision settings and is returned. Example: a chest with coll_NONE and no prefab becomes
    /// raycast-stopping and foreground, gets the no-collision prefab with interaction, and its
    /// collision fields are left alone.
    /// </summary>
    public static cMapObjectData crU(ref cMapObjectData dataIn, string userVisibleNameIn, string spriteNameIn,  byte flipTypeIn, int baseTypeIn, int renderTypeIn, byte collisionTypeIn = coll_NONE, float lightIn = 0.0f, int visibleBlockType = 0,
        GameObject uniquePrefabIn = null, string uniquePrefab_SkinNameIn = null, float spriteOffsetZIn = 0.0f, float placementOffsetWhenLoadX = 0.0f, float placementOffsetWhenLoadY = 0.0f, 
        int subTypeIn = 0, cSpineHelper_TrackAnimContainer spineAnim_OnInit = null)
    {
        // Interactive types stop raycasts, and this flag also decides below which no-collision
        // prefab is chosen; all seven crafting stations are in this list.
        bool isStoppingRaycast = false;
        switch (baseTypeIn)
        {
            case BASETYPE_AUTODOOR: isStoppingRaycast = true; break;
            case BASETYPE_SWITCH: isStoppingRaycast = true; break;
            case BASETYPE_CHEST: isStoppingRaycast = true; break;
            case BASETYPE_SPAWN: isStoppingRaycast = true; break;
            case BASETYPE_GATE: isStoppingRaycast = true; break;
            case BASETYPE_SHOP: isStoppingRaycast = true; break;
            case BASETYPE_BED: isStoppingRaycast = true; break;
            case BASETYPE_PORTAL: isStoppingRaycast = true; break;
            case BASETYPE_PORTAL_PERSONAL: isStoppingRaycast = true; break;
            case BASETYPE_ORB: isStoppingRaycast = true; break;
            case BASETYPE_ABILITYCOIN: isStoppingRaycast = true; break;
            case BASETYPE_SIGN: isStoppingRaycast = true; break;
            case BASETYPE_LADDER_FLAG_MAPBASED: isStoppingRaycast = true; break;
            case BASETYPE_POIDISCOVER_INVISIBLE: isStoppingRaycast = true; break;

            case BASETYPE_COOKER: isStoppingRaycast = true; break;
            case BASETYPE_ALCHEMYBENCH: isStoppingRaycast = true; break;
            case BASETYPE_SMELTING: isStoppingRaycast = true; break;
            case BASETYPE_WEAPONSMITH: isStoppingRaycast = true; break;
            case BASETYPE_ARMOURSMITH: isStoppingRaycast = true; break;
            case BASETYPE_JEWELCRAFT: isStoppingRaycast = true; break;
            case BASETYPE_MAGICWEAVING: isStoppingRaycast = true; break;

            case BASETYPE_EVENT_TRIGGER: isStoppingRaycast = true; break;
            case BASETYPE_MINECARTMOUNT: isStoppingRaycast = true; break;
            case BASETYPE_APPEARANCECHANGE: isStoppingRaycast = true; break;
            default: break;
        }



        // Foreground status comes from two switches. The subtype switch can only add true and
        // never clears a base-type result, so a listed subtype marks the object foreground
        // whatever its base type.
        bool isForegroundForCaveCollapsing = false;
        switch (baseTypeIn)
        {
            case BASETYPE_SWITCH: isForegroundForCaveCollapsing = true; break;
            case BASETYPE_CHEST: isForegroundForCaveCollapsing = true; break;
            case BASETYPE_GATE: isForegroundForCaveCollapsing = true; break;
            case BASETYPE_SHOP: isForegroundForCaveCollapsing = true; break;
            case BASETYPE_BED: isForegroundForCaveCollapsing = true; break;
            case BASETYPE_SWITCH_PRESSURE: isForegroundForCaveCollapsing = true; break;
            case BASETYPE_PORTAL: isForegroundForCaveCollapsing = true; break;
            case BASETYPE_ORB: isForegroundForCaveCollapsing = true; break;
            case BASETYPE_ABILITYCOIN: isForegroundForCaveCollapsing = true; break;
            case BASETYPE_FASTTRAVEL: isForegroundForCaveCollapsing = true; break;
            case BASETYPE_TRAP: isForegroundForCaveCollapsing = true; break;
            case BASETYPE_SIGN: isForegroundForCaveCollapsing = true; break;
            default: break;
        }

        switch (subTypeIn)
        {
            case SUBTYPE_TRAP_ROTATINGSPINNERS: isForegroundForCaveCollapsing = true; break;
            case SUBTYPE_TRAP_ROTATINGSWITCH: isForegroundForCaveCollapsing = true; break;
            case SUBTYPE_TRAP_ROTATINGSHOOT: isForegroundForCaveCollapsing = true; break;
            case SUBTYPE_TRAP_SPIKES_SWITCHABLE: isForegroundForCaveCollapsing = true; break;
            case SUBTYPE_TRAP_SHOOTVIACODE_U: isForegroundForCaveCollapsing = true; break;
            case SUBTYPE_TRAP_SHOOTVIACODE_D: isForegroundForCaveCollapsing = true; break;
            case SUBTYPE_TRAP_SHOOTVIACODE_L: isForegroundForCaveCollapsing = true; break;
            case SUBTYPE_TRAP_SHOOTVIACODE_R: isForegroundForCaveCollapsing = true; break;
            default: break;
        }



        // Both breakable kinds always use the breakable prefab, replacing any prefab the caller
        // passed.
        if (baseTypeIn == BASETYPE_BREAKABLE || baseTypeIn == BASETYPE_BREAKABLE_MINECARTONLY)
        {
            uniquePrefabIn = prefab_MapObject_Breakable;
        }

        // A prefab is chosen from the collision code only when none is set yet. coll_NONE picks
        // the interaction or plain variant by isStoppingRaycast, codes 1 to 4 pick circles and 5
        // to 8 pick boxes, and any other code leaves it null.
        if (uniquePrefabIn == null)
        {
            switch (collisionTypeIn)
            {
                case coll_NONE: uniquePrefabIn = isStoppingRaycast ? prefab_MapObject_NoCollision_HasInteraction : prefab_MapObject_NoCollision_OrInteraction; break;

                case mColl_100Perc_BOX: uniquePrefabIn = prefab_MapObject_Box_100; break;
                case mColl_90Perc_BOX: uniquePrefabIn = prefab_MapObject_Box_90; break;
                case mColl_70Perc_BOX: uniquePrefabIn = prefab_MapObject_Box_70; break;
                case mColl_50Perc_BOX: uniquePrefabIn = prefab_MapObject_Box_50; break;

                case mColl_100Perc: uniquePrefabIn = prefab_MapObject_Circle_100; break;
                case mColl_90Perc: uniquePrefabIn = prefab_MapObject_Circle_90; break;
                case mColl_70Perc: uniquePrefabIn = prefab_MapObject_Circle_70; break;
                case mColl_50Perc: uniquePrefabIn = prefab_MapObject_Circle_50; break;
                default: break;
            }
        }

        // The floor flag is renderTypeIn == rend_Floor and the breakable flag covers both
        // breakable kinds; the constant arguments are the same for every object made through crU.
        cr(ref dataIn, null, baseTypeIn, spriteNameIn, uniquePrefabIn, isStoppingRaycast, isForegroundForCaveCollapsing, renderTypeIn == rend_Floor, null, lightIn, spriteOffsetZIn, visibleBlockType, 8.0f, 0.0f, 1.0f, null, null,
            uniquePrefab_SkinNameIn, userVisibleNameIn, placementOffsetWhenLoadX, placementOffsetWhenLoadY, 0.0f, 0.0f, subTypeIn, spineAnim_OnInit, baseTypeIn == BASETYPE_BREAKABLE || baseTypeIn == BASETYPE_BREAKABLE_MINECARTONLY, flipTypeIn);

        // Only the plain breakable type gets the breakable sound set; the minecart-only kind does
        // not.
        if (baseTypeIn == BASETYPE_BREAKABLE)
        {
            dataIn.mAudioCollection = mAudioCollection_Breakable;
        }

        // Runs only when a collision code is given. The wide L prefab marks 2 tiles in X for
        // pathfinding and every other prefab marks 1, and gates and breakables get state-dependent
        // collision. For example, a gate with mColl_100Perc_BOX gets the 100 box prefab, 1 tile
        // and varying collision.
        if (collisionTypeIn != coll_NONE)
        {
            dataIn.mCollision_NumberOfTilesToSetAsPathFindingCollision_X = (uniquePrefabIn == prefab_MapObject_WideCollisionL) ? 2 : 1;
            dataIn.mCollision_DoesChangeVaryingOnState = baseTypeIn == BASETYPE_GATE || uniquePrefabIn == prefab_MapObject_Breakable;
        }

        return dataIn;

    }



    ////////////////-------------AFTER LOAD ------------------//////////////
    ////////////////////////////------------------------------//////////////

    public static cWindow_CraftingModule getAssociatedCraftWindow(cWindow_Crafting w, cMapObjectData moIn, ref cSkillData refSkillData)
    {
        // Each crafting base type sets refSkillData to its crafting skill and returns the matching
        // module of w; any other base type returns null and leaves refSkillData as it was passed
        // in.
        switch (moIn.mBaseType)
        {
            case BASETYPE_COOKER:
                refSkillData = DBSkillTQ.rCraft_Cooking;
                return w.mModule_Cooking;
            case BASETYPE_ALCHEMYBENCH:
                refSkillData = DBSkillTQ.rCraft_Alchemy;
                return w.mModule_Alchemy;
            case BASETYPE_SMELTING:
                refSkillData = DBSkillTQ.rCraft_Smelting;
                return w.mModule_Smelting;
            case BASETYPE_WEAPONSMITH:
                refSkillData = DBSkillTQ.rCraft_WeaponSmith;
                return w.mModule_WeaponSmith;
            case BASETYPE_ARMOURSMITH:
                refSkillData = DBSkillTQ.rCraft_ArmourSmith;
                return w.mModule_ArmourSmith;
            case BASETYPE_JEWELCRAFT:
                refSkillData = DBSkillTQ.rCraft_JewelSmith;
                return w.mModule_JewelCraft;
            case BASETYPE_MAGICWEAVING:
                refSkillData = DBSkillTQ.rCraft_MagicWeaving;
                return w.mModule_MagicWeaving;
            default: break;
        }
        return null;
    }

}
