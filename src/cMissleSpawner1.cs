/*
 * A spawner asset variant that keeps all spawning behaviour but reports 10 damage instead of 1.
 */
using UnityEngine;

[CreateAssetMenu( menuName = "ScriptableObjects/Missle Spawner 2")]
public class cMissleSpawner1 : cMissleSpawner
{

    public string                           mEXTRATHING;


    public override int getDmg()
    {
        return 10;
    }

}
