/// <summary>
/// Groups integer AI type codes by hundreds: enemies from 100, bosses bracketed by the 200 and 299
/// markers around codes 201 and 202, NPCs from 300, and later blocks for wildlife, mounts,
/// companions and followers. The dog, cat, pibble and loviebun constants all equal 401, so their
/// values cannot tell them apart. The two static cMapPosition fields are shared working positions.
/// The base hooks do nothing: the randomise method is empty and the fixed-update processor returns
/// true.
/// </summary>
public class cAIManager {
	public const int AITYPE_INACTIVE = 0;

	public const int AITYPE_ENEMY_GENERIC = 100;
	public const int AITYPE_ENEMY_RANGED = 101;
	public const int AITYPE_ENEMY_WATERBASED = 102;

	public const int AITYPE_ENEMY_BOSS_____MIN_AI_VALUEFORBOSS = 200;
	public const int AITYPE_ENEMY_BOSS_GENERIC = 201;
	public const int AITYPE_ENEMY_BOSS_TQ_ENDGAME = 202;
	public const int AITYPE_ENEMY_BOSS_____MAX_AI_VALUEFORBOSS = 299;

	public const int AITYPE_NPC_GENERIC = 300;
	public const int AITYPE_NPC_MERCHANT = 301;
	public const int AITYPE_NPC_STANDSTILL_TELEPORTBACK = 302;
	public const int AITYPE_NPC_STANDSTILL_DONTTELEPORTBACK = 303;
	public const int AITYPE_NPC_GENERIC_GUARD = 305;
	
	public const int AITYPE_WILDLIFE_BIRD = 400;
	public const int AITYPE_WILDLIFE_DOG = 401;
	public const int AITYPE_WILDLIFE_CAT = 401;
	public const int AITYPE_WILDLIFE_PIBBLE = 401;
	public const int AITYPE_WILDLIFE_LOVIEBUN = 401;
	
	public const int AITYPE_FLEWFIE_BOSS = 501;
	public const int AITYPE_FLEWFIE_BOSS_GIRL = 502;
	
	public const int AITYPE_NPC_MOUNT = 700;
	public const int AITYPE_PLAYERCOMPANION_NORMAL = 800;
	
	public const int AITYPE_NPC_FOLLOWPLAYERALWAYS = 900;
	
	public const int SUBROUTINE_ENEMY_BOSS_IMMORTAL_WAITINGFORDIALOGUE = 500;

	public static cAIManager mInstance = null;
	public static cMapPosition mWorkingPosition = new cMapPosition(0f, 0f, 0);
	public static cMapPosition mWorkingPosition_Backup = new cMapPosition(0f, 0f, 0);

	public virtual void aiMacro_RandomiseFollowTargetOffsets_instance_NOW(cEntity e) {
	}

    public virtual bool processAI_GameSpecific_FIXED_UPDATE(cEntity e, int aiTypeIn) {
        return true;
    }
}
