/*
 * Sets the combat numbers for side-scroller enemies and bosses. ___BALANCEA_ALL is called on a
 * component instance; it finds each active cEntityType_SideScrollerEnemy and cBoss_SideScrolling
 * and writes their HP, missile damage and AI ranges from the square of m_BaseLevel. The static
 * helpers then scale those values for easy or hard mode and turn an enemy's THP into experience.
 * The static TemporarilyIgnore flag lets hard-mode enemy scaling be skipped.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;

public class cBalance : MonoBehaviour {


    [Header("* = Unity Serializable Value")]
    public bool m_ClickToValidate;    
    public int m_BaseLevel = 1;

    // ===========================================================================
    // statics
    // ===========================================================================
    public static bool TemporarilyIgnore;

    // ===========================================================================
    // events ~ OnValidate
    // ===========================================================================
    public void OnValidate() {
    }

  

    public void ___BALANCEA_ALL() {

        // Only negative levels are reset. A level of 0 is kept, which leaves enemies at 95 THP and
        // 17 extra missile damage, and bosses at 3500 HP with no extra damage.
        if (m_BaseLevel < 0) { m_BaseLevel = 1;  }

        cEntityType_SideScrollerEnemy[] enemies = FindObjectsOfType<cEntityType_SideScrollerEnemy>();
        if (enemies != null) {
            for (int i = 0; i < enemies.Length; i++) {
                if (enemies[i] != null) {
                    Enemy_SetStats(enemies[i]);
                }
            }
        }
        cUtil.log("enemies found =" + enemies.Length.ToString());

        cBoss_SideScrolling[] bosses = FindObjectsOfType<cBoss_SideScrolling>();
        cUtil.log("bosses found =" + bosses.Length.ToString());
        if (bosses != null) {
            for (int i = 0; i < bosses.Length; i++) {
                if (bosses[i] != null) {
                    // The second argument tells Big_Bosses_Set whether more than one boss was
                    // found, so it can weaken each boss when several share the scene.
                    Big_Bosses_Set(bosses[i],bosses.Length>1) ;
                }
            }
        }

    }

    // ===========================================================================
    // static functions
    // ===========================================================================
    const float DELAY___STARTING_TURN = 0.4f;

    const float MISSLE_DAMAGE_OVERALL_MULT = 0.65f;
    const float MISSLE_DAMAGE_OVERALL_MULT_BIGBOSS = 1.8f;

    const float EXP_MULT = 0.8f;
    
    /// <summary>
    /// Experience is the enemy's THP, reduced for sub-minibosses, scaled for the game mode, then
    /// multiplied by EXP_MULT. For example, 1000 THP in normal mode gives 800, and a hard-mode
    /// sub-miniboss gives 1000*0.65*0.5*0.8 = 260. Any other entity returns its THP unchanged.
    /// </summary>
    public static float ConvertEnemyTHPToEXP(cEntity deadEntityIn) {
        if (deadEntityIn is cEntityType_SideScrollerEnemy ) {
            float retval = deadEntityIn.mStatTHP;
            if ((deadEntityIn as cEntityType_SideScrollerEnemy).m_Flewfie_IsSubMiniboss) {
                retval *= MISSLE_DAMAGE_OVERALL_MULT;
            }
            if (cGameSettings.MODE_HARDMODE == true) {retval *= 0.5f;}
            else if (cGameSettings.MODE_EASYMODE == true) {retval *= 2.5f;}

            return retval * EXP_MULT;
        } 
        else {return deadEntityIn.mStatTHP;}
    }

    // ===========================================================================
    // non-static functions
    // ===========================================================================
    private void Enemy_SetStats(cEntityType_SideScrollerEnemy e) {
        // Sub-minibosses ignore m_RelativeStrength. The multiplier is 0.2 + 0.8*strength, so level
        // 2 with strength 1 gives 1.0, THP 95+4*1*20 = 175 and missile damage 17+4*1*0.65 = 19.6.
        float strengthMult = e.m_Flewfie_IsSubMiniboss ? 1f : e.m_RelativeStrength;
        strengthMult = 0.2f + strengthMult*EXP_MULT;
        e.mStatTHP = 95f + m_BaseLevel * m_BaseLevel * strengthMult * 20f;


        e.mAI_TargetFindRange = 5f;
        e.mAI_TargetWalkTowardsRange = 4f;
        e.mAI_TargetFindChance = 0.35f;


        e.m_Missle_ExtraDamage = 17f + m_BaseLevel * m_BaseLevel * strengthMult * MISSLE_DAMAGE_OVERALL_MULT;

        // The sub-miniboss bonuses are applied on top of the base values, so the example above
        // becomes (175+30)*4.8 = 984 THP and 19.6*1.45 = 28.42 damage.
        if (e.m_Flewfie_IsSubMiniboss) {
            e.mStatTHP += 30f;
            e.mStatTHP *= 4.8f;

            e.mAI_TargetFindRange += 3f;
            e.mAI_TargetWalkTowardsRange += 2f;
            e.mAI_TargetFindChance = EXP_MULT;

            e.m_Missle_ExtraDamage *= 1.45f;

            e.m_MissleBonusScale = 1.5f;
        }
    }

    private void Big_Bosses_Set(cBoss_SideScrolling e, bool multipleFound) {
        float strengthMult = 1f;

        // A lone boss keeps full strength. When several bosses are found, sub-bosses get 0.3 and
        // the others get 0.9.
        if (multipleFound) {
            strengthMult = e.m_IsSubBoss_WhenMoreThan1 ? 0.3f : 0.9f;
        }


        // HP grows with the square of the level, plus a flat 3500. Level 2 with one boss and a THP
        // multiplier of 1 gives 4*370+3500 = 4980. A sub-boss among several gets 4*0.3*370+3500 =
        // 3944.
        e.m_HP_Max = m_BaseLevel * m_BaseLevel * strengthMult * 370f * e.m_Balance_THPMult;
        e.m_HP_Max += 3500f;

        cUtil.log("Boss found, m_BaseLevel=" + m_BaseLevel.ToString() + ", strengthMult=" + strengthMult.ToString() + ", e.m_Balance_THPMult=" + e.m_Balance_THPMult.ToString() + ", e.m_HP_Max=" + e.m_HP_Max.ToString());

        // There is no flat base here, unlike for regular enemies, so level 2 with one boss gives
        // 4*1.8 = 7.2.
        e.m_Missle_ExtraDamage = m_BaseLevel * m_BaseLevel * strengthMult * MISSLE_DAMAGE_OVERALL_MULT_BIGBOSS;

    }




    // ~~ easy & hard mode functions
    public static void EasyMode_InitEnemy(cEntity e) {
        // The mode helpers multiply the current values in place, so running one twice on the same
        // entity compounds the scaling.
        if (e is cEntityType_SideScrollerEnemy ) {
            e.mStatTHP *= 0.5f;
            (e as cEntityType_SideScrollerEnemy).m_Missle_ExtraDamage *= 0.3f;
        }
    }

    /// <summary>
    /// Nothing happens while TemporarilyIgnore is set. Otherwise the flat 50 is added before the
    /// multiply, so 175 THP becomes 380.25.
    /// </summary>
    public static void HardMode_InitEnemy(cEntity e) {
        if (!TemporarilyIgnore) {
            if (e is cEntityType_SideScrollerEnemy ) {
                e.mStatTHP += 50f;
                e.mStatTHP *= 1.69f;
                (e as cEntityType_SideScrollerEnemy).m_Missle_ExtraDamage *= 1.7f;
            }
        }
    }

    public static void EasyMode_InitBoss(cBoss_SideScrolling e) {
        e.m_HP_Max *= 0.6f;
        e.m_Missle_ExtraDamage *= 0.28f;
    }

    public static void HardMode_InitBoss(cBoss_SideScrolling e) {
        e.m_HP_Max *= 2.1f;
        e.m_Missle_ExtraDamage *= 1.7f;
    }

    public enum state {
        StartingTurn,
        ChoosingMissleSpawner,
        performing
    }


    // ===========================================================================
}
