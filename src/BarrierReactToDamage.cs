/*
 * Routes damage to the barrier on the same object by damage type. Explosions and charged melee
 * call the barrier's explosion handler. Non-projectile hits, and fire or ice projectiles when the
 * matching flag is set, shake it strongly and call its raycast-hit handler. Any other projectile
 * only shakes it lightly.
 */
using UnityEngine;

public class BarrierReactToDamage : MonoBehaviour, ReactToDamage {
    private BreakableBarrier barrier;

    public bool damagedByFireProjectiles;
    public bool damagedByIceProjectiles;

    public float screenShakeStrength = 0.125f;
    public float screenShakeDecay = 0.0625f;

    private bool hurt;

    // Use this for initialization
    void Start () {
        barrier = GetComponent<BreakableBarrier>();
    }


    /// <summary>
    /// Reacts to the damage.
    /// </summary>
    /// <param name="args"> The damage event args which contain the information about the attack.</param>
    public void React(DamageEventArgs args) {

        if (args.DamageType == DamageEventArgs.DamageTypes.Explosion || args.DamageType == DamageEventArgs.DamageTypes.ChargedMelee) {
            barrier.HitByExplosion();
        } else if (args.DamageType != DamageEventArgs.DamageTypes.Projectile && args.SecondaryDamageType != DamageEventArgs.DamageTypes.Projectile
            || (args.DamageType == DamageEventArgs.DamageTypes.Fire 
            ||  args.SecondaryDamageType == DamageEventArgs.DamageTypes.Fire) 
            &&  damagedByFireProjectiles 
            || (args.DamageType == DamageEventArgs.DamageTypes.Freeze 
            ||  args.SecondaryDamageType == DamageEventArgs.DamageTypes.Freeze) 
            && damagedByIceProjectiles) {
            // Because && binds tighter than ||, this branch runs when neither type is Projectile,
            // when either type is Fire with damagedByFireProjectiles set, or when either type is
            // Freeze with damagedByIceProjectiles set.
            barrier.StartShakeBarrier(27,3f,0.033f);
            barrier.HitByRaycast();
        } else { //other projectiles only shake the barrier
            barrier.StartShakeBarrier(11, 3f, 0.05f);
        }
        
    }

    public bool IsHurt {

        get {
            return hurt;
        }

        set {
            hurt = value;
        }
    }
}
