/*
 * Holds the inspector-tuned dive-attack settings for the bug bat, and on Start builds its attack
 * behaviour and adds it to the AIActor on the same object.
 */
using UnityEngine;

public class BugBatAttackProperties : MonoBehaviour {

    public float diveDamage;
    public float explosionDamage;
    public float angleOfDive;
    public float explosionRadius;
    public float diveSpeed;
    public Vector2 knockbackVelocity;
    public float stunTime;
    public float warningAnimationDuration = 1.416667f;

    
    // Use this for initialization
    void Start () {
        AIActor actor = GetComponent<AIActor>();
        BugBatAttack attack = new BugBatAttack(actor, this);
        actor.AddAIBehavior(attack);
	}
}
