/*
 * Holds the inspector-tuned settings for the BMO projectile attack. On Awake it builds that attack
 * state for the Actor on the same object and adds it, so it must sit beside an Actor.
 */
using UnityEngine;

public class BMOProjectileAttackProperties : MonoBehaviour {

    public GameObject bulletObject;
    public float damagePerBullet;
    public float damagePerBulletLevel4;
    public float rateOfFire;
    public float rateOfFireLevel2;
    public float bulletRange;
    public float bulletSpeed;
    public Vector2 bulletKnockBack;
    public float bulletStunDuration;
    public float recoilVelocity;
    public float recoilDeceleration;
    public string attackAnimation;
    public float extraInputVelocity = 4f;

    public void Awake() {
        Actor actor = GetComponent<Actor>();
        BMOProjectileAttack attack = new BMOProjectileAttack(actor, this);
        actor.AddState(attack);
    }
}
