/*
 * Moves a boss projectile in a straight line, damages the first player collider its bounds
 * overlap, and removes itself on a hit, after 40 units of travel, or when the fight-over message
 * arrives. InitializeBullet must run after spawning to set speed and direction; until then
 * FixedUpdate keeps driving it at zero velocity. Update runs the overlap check each frame,
 * LateUpdate adds up the distance moved since the previous frame, and Die unsubscribes, plays the
 * impact effect and destroys the object.
 */
using UnityEngine;
using System.Linq;
using System;

public class MagicManBullet : MonoBehaviour
{
    //Bullet Properties
    protected float damage; 				//Damage for this bullet
    protected float speed; 					//Movement speed for this bullet
    /// <summary>
    /// Compared against the distance summed frame by frame, so at a speed of 20 the bullet despawns
    /// after about two seconds of unpaused flight.
    /// </summary>
    protected float maxRange = 40f;  	 	//Maximum range before bullet despawns
    protected Vector2 direction; 			//The direction of this bullet
    protected float stunDuration; 			//Time stun lasts
    protected Vector2 knockbackVelocity;	//Knockback Velocity

    protected DamageEventArgs attackInfo;

    //Check to see if currently hitting player
    private Collider2D[] playerHitCol = new Collider2D[1];

    //Track distance travelled
    protected float distanceTravelled;
    protected Vector3 previousPosition;

    protected bool isAlive; 				//Check to see if alive

    //Manages Particle Emitters
    protected ParticleSystemManager psm;

    // Use this for initialization
    protected virtual void Start()
    {
        //Initialize Particle System Manager
        psm = ScriptableObject.CreateInstance<ParticleSystemManager>();
        psm.RegisterEffect("MagicMan_Magic_Impact_Particle", ParticleSystemManager.ParticleTypes.NPCs);

        attackInfo = new DamageEventArgs();

        //If used as a child of an object, position of the object is used for 
        //direction calculations since this object will have an position of (0, 0) locally, 
        //and rotation is done relative to the direction given to the bullet
        previousPosition = transform.position;

        // Die removes this listener again, so a bullet already destroyed by a hit or by range no
        // longer receives the broadcast sent when the boss dies.
        Messenger.AddListener("MagicManFightOver", Die);
    }

    protected virtual void OnEnable()
    {
        distanceTravelled = 0;
        // Range tracking restarts from the current spot because the spawner places the bullet
        // before enabling it.
        previousPosition = transform.position;
    }

    void FixedUpdate()
    {
        // Velocity is reapplied every physics step from direction and speed, so unpausing resumes
        // the original heading and any other change to velocity is overwritten.
        if (Pause.isPaused)
            rigidbody2D.velocity = Vector2.zero;
        else if (!Pause.isPaused)
            rigidbody2D.velocity = direction * speed;
    }

    // Update is called once per frame
    protected virtual void Update()
    {
        //Check to see if the bullet has collided with the player
        CheckPlayerCollision();
    }

    //UPdate that occurs after Update
    protected virtual void LateUpdate()
    {
        //Track distance traveled
        distanceTravelled += Vector3.Distance(transform.position, previousPosition);

        //Deactivate object after traveling past a certain range
        if (distanceTravelled >= maxRange)
        {
            distanceTravelled = 0;
            Die();
        }
        previousPosition = transform.position;
    }

    /// <summary>
    /// Initializes bullet with damage, speed, stun duration and knockback
    /// taken from the given properties.
    /// 
    /// Direction is calculated from the angle after.
    /// </summary>
    /// <param name='newProperties'>
    /// Projectile properties.
    /// </param>
    /// <param name='angle'>
    /// Direction angle in degrees.
    /// </param>
    public virtual void InitializeBullet(MagicManProjectileAttackProperties newProperties, float angle)
    {
        //Initialize Bullet Attributes
        damage = newProperties.damage;
        speed = newProperties.projectileSpeed;
        stunDuration = newProperties.stunDuration;
        knockbackVelocity = newProperties.knockbackVelocity;

        //Calculate Direction based on angle, convert to radians first
        direction = new Vector2(Mathf.Cos(angle * Mathf.PI / 180),
                                        Mathf.Sin(angle * Mathf.PI / 180));
        //Rotate Bullet to the direction of the bullet
        transform.SetRotZ(angle);

        // Direction is a unit vector, for example angle 45 gives about (0.707, 0.707), so the
        // velocity's magnitude equals speed.
        rigidbody2D.velocity = direction * speed;
        distanceTravelled = 0;
        previousPosition = transform.position;

        isAlive = true;
    }

    //Check to see if the bullet has collided with the player
    public void CheckPlayerCollision()
    {
        // These are the top-left and bottom-right corners of the collider bounds; the area query
        // accepts any pair of opposite corners.
        Vector2 collisionBoundsMinimum = new Vector2(collider2D.bounds.min.x, collider2D.bounds.max.y);

        Vector2 collisionBoundsMaximum = new Vector2(collider2D.bounds.max.x, collider2D.bounds.min.y);

        // Only the Player layer is tested, and the single-slot buffer records at most one
        // collider.
        Physics2D.OverlapAreaNonAlloc(collisionBoundsMinimum, collisionBoundsMaximum, playerHitCol, LayerMask.GetMask("Player"));

        if (playerHitCol[0] != null)
        {
            //Initialize Properties
            attackInfo.DamageAmount = damage;
            attackInfo.HorizontalVelocity = knockbackVelocity.x;
            attackInfo.VerticalVelocity = knockbackVelocity.y;
            attackInfo.StunDuration = stunDuration;
            attackInfo.Object = this.gameObject;

            //Set direction of attack
            int newDirection = -1;

            // Knockback side follows the horizontal heading: zero or negative x gives -1.
            if (direction.x > 0)
                newDirection = 1;

            attackInfo.AttackDirection = newDirection;

            //Grab the ReactToDamage component from the hit collider, which HAS to have ReactToDamage
            ReactToDamage hitBaseClass = playerHitCol[0].gameObject.GetComponent(typeof(ReactToDamage)) as ReactToDamage;

            //If the GameObject does not have that component, it should and throw an exception
            if (hitBaseClass == null)
            {
                throw new MissingComponentException("The " + playerHitCol[0].gameObject.name + " object is missing the ReactToDamage component. Attackables MUST have this component.");
            }

            //Apply effects on the collider
            hitBaseClass.React(attackInfo);

            // The bullet is destroyed after one hit, so it damages the player at most once.
            Die();
        }
        // The query leaves the slot untouched when nothing overlaps, so clearing it stops an old
        // hit from being reported again next frame.
        playerHitCol[0] = null;
    }

    public void Die()
    {
        Messenger.RemoveListener("MagicManFightOver", Die);

        // The impact effect plays on every death path, including range expiry and the fight-over
        // broadcast.
        psm.Play("MagicMan_Magic_Impact_Particle", transform.position, Quaternion.Euler(Vector3.zero));

        isAlive = false;
        Destroy(this.gameObject);
    }
}
