/*
 * Inspector tuning for the skeleton's strike. On Awake it builds a SkeletonAttack from itself and
 * registers it with the actor on the same object, so the state reads these fields live.
 */
using UnityEngine;

public class SkeletonAttackProperties : MonoBehaviour
{

    public float damage;
    public Vector2 knockbackVelocity = Vector2.zero;
    public string attackAnimation = string.Empty;
    public int damageOnFrame;
    public float stunTime;
    public BoxCollider2D overlapAreaForAttack;
    public AudioClip attackSFX;


    public void Awake()
    {
        Actor actor = GetComponent<Actor>();
        SkeletonAttack attack = new SkeletonAttack(actor, this);
        actor.AddState(attack);
    }

}
