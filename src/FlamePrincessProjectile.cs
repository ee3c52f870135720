/*
 * Moves an arcing fire shot, damages what it overlaps and decides whether the shot dies, bounces
 * or builds the owner's charge. The spawner calls the properties overload of InitializeProjectile,
 * which activates the object and sets its velocity, and Start then reads the owner actor from
 * those properties. Each Update turns the sprite to face its velocity and runs area checks on the
 * Enemy and Attackable layers, handing the hits to DealDamageTo. Terrain triggers and fire-proof
 * barriers end the shot, the barrier case possibly after one bounce.
 */
using UnityEngine;
using System.Collections;

public class FlamePrincessProjectile : MonoBehaviour
{
  private float damage;
  private int direction;
  private float stunDuration;
  private Vector2 knockbackVelocity;
  private float launchAngle;
  private float launchSpeed;
  private float projectileGravity;
  private Collider2D[] hits = new Collider2D[0];
  private Collider2D[] attackableHits = new Collider2D[0];
  private FlamePrincessProjectileAttackProperties properties;
  private FlamePrincessActor FPActor;
  private float maximumRange;
  private float distanceTravelled;
  private ParticleSystemManager psm;
  private float accuracyModifier = 5f;
  private float originalGravityScale;
  private int numOfEnemiesHitAtOnce = 3;
  private bool deflected;

  public void Start()
  {
    // Needs properties already assigned, so InitializeProjectile(properties, direction) must run
    // before this object's first frame; the gravity scale captured here is the value
    // IgnoreGravity(false) restores.
    FPActor = (FlamePrincessActor)properties.actor;
    originalGravityScale = rigidbody2D.gravityScale;
    psm = ScriptableObject.CreateInstance<ParticleSystemManager>();
    psm.RegisterEffect("MiniDeathExplosion", ParticleSystemManager.ParticleTypes.NPCs);
  }

  public void InitializeProjectile(float damage, int direction, float stunTime, Vector2 knockback, float angle, float speed, float gravity)
  {
    this.damage = damage;
    this.direction = direction;
    this.stunDuration = stunTime;
    knockbackVelocity = knockback;
    launchAngle = angle;
    launchSpeed = speed;
    projectileGravity = gravity;
    deflected = false;
  }

  public void InitializeProjectile(
    FlamePrincessProjectileAttackProperties newProperties, int newDirection)
  {
    // Activating and then assigning properties in the same call works because Unity runs Start
    // later, before the first Update. Velocity x is mirrored by direction: launchVelocity (8, 5)
    // with direction -1 gives (-8, 5).
    gameObject.SetActive(true);
    properties = newProperties;
    deflected = false;
    direction = newDirection;
    rigidbody2D.velocity = new Vector2(properties.launchVelocity.x * newDirection, 
                                       properties.launchVelocity.y);
  }

  public void SetProjectileVelocity(Vector2 newVelocity)
  {
    rigidbody2D.velocity = newVelocity;
  }

  public void IgnoreGravity(bool ignore = true)
  {
    if (ignore)
    {
      rigidbody2D.gravityScale = 0;
    }
    else
    {
      rigidbody2D.gravityScale = originalGravityScale;
    }
  }

  private void Update()
  {
    FixProjectileRotation();
    DealDamageTo(GetEnemyCollisions());
    DealDamageTo(GetAttackableCollisions());
  }

  private Collider2D[] GetEnemyCollisions()
  {
    float bulletOffset = .65f;
    // The enemy box is padded beyond the collider: bounds x 0..1, y 0..0.5 become x -0.325..1.325,
    // y -0.65..1.15.
    Vector2 topLeft = new Vector2(collider2D.bounds.min.x - bulletOffset / 2, collider2D.bounds.max.y + bulletOffset);
    Vector2 bottomRight = new Vector2(collider2D.bounds.max.x + bulletOffset / 2, collider2D.bounds.min.y - bulletOffset);
    Debug.DrawLine(topLeft, bottomRight, Color.magenta);
    hits = Physics2D.OverlapAreaAll(topLeft, bottomRight,
                                              LayerMask.GetMask(new string[] { "Enemy" }));
    return hits;
  }

  private Collider2D[] GetAttackableCollisions()
  {
    Vector2 topLeft = new Vector2(collider2D.bounds.min.x, collider2D.bounds.max.y);
    Vector2 bottomRight = new Vector2(collider2D.bounds.max.x, collider2D.bounds.min.y);
    Debug.DrawLine(topLeft, bottomRight, Color.cyan);
    attackableHits = Physics2D.OverlapAreaAll(topLeft, bottomRight,
                                              LayerMask.GetMask(new string[] { "Attackable" }));
    return attackableHits;
  }

  /// <summary>
  /// Damage comes from properties, using the level 3 value once the character's unlock level
  /// reaches 3. Destroy takes effect at the end of the frame, so every hit in the array is still
  /// damaged and each non-barrier hit adds charge.
  /// </summary>
  private void DealDamageTo(Collider2D[] hitsCollection)
  {
    foreach (Collider2D hit in hitsCollection)
    {
      DamageEventArgs attackInfo = new DamageEventArgs();
      attackInfo.AttackDirection = direction;
      if (Unlocks.GetLevelForCharacter(CharacterName.FlamePrincess) >= 3)
      {
        attackInfo.DamageAmount = properties.damageLevel3;
      }
      else
      {
        attackInfo.DamageAmount = properties.damage;
      }

      attackInfo.DamageType = DamageEventArgs.DamageTypes.Fire;
      attackInfo.SecondaryDamageType = DamageEventArgs.DamageTypes.Projectile;
      attackInfo.HorizontalVelocity = properties.knockbackVelocity.x;
      attackInfo.VerticalVelocity = properties.knockbackVelocity.y;
      attackInfo.StunDuration = properties.stunDuration;

      ReactToDamage reactToDamage = (ReactToDamage)hit.gameObject.GetComponent(typeof(ReactToDamage));
      if(reactToDamage == null) throw new MissingComponentException("The " + hit.gameObject.name + " is missing the ReactToDamage component. Attackables MUST have this component");
      if (!(deflected && hit.gameObject.GetComponent<BreakableBarrier>() != null))
      {
        reactToDamage.React(attackInfo);
      }
      // React runs before this check, so a fire-proof barrier still receives the first hit, but
      // not again from the bounced shot. Within half a tile of the barrier the shot is destroyed,
      // and farther away it bounces once; the return skips the remaining hits and the charge gain.
      if (hit.gameObject.GetComponent<BreakableBarrier>() != null && !hit.gameObject.GetComponent<BarrierReactToDamage>().damagedByFireProjectiles)
      {
        if (Vector3.Distance(hit.transform.position, this.transform.position) < Game.TILE_SIZE / 2)
        {
          Destroy(this.gameObject);
        }
        else if (!deflected)
        {
          DeflectBulletRandom();
        }
        return;
      }
      FPActor.IncreaseCharge();
      Destroy(this.gameObject);
    }
  }

  public virtual void OnTriggerEnter2D(Collider2D collider)
  {
    // A shot touching terrain while still overlapping a target is not exploded here, so Update can
    // still deliver its damage.
    if (collider.gameObject.layer == LayerMask.NameToLayer("Terrain") &&
      GetEnemyCollisions().Length == 0 &&
      GetAttackableCollisions().Length == 0)
    {
      psm.Play("MiniDeathExplosion", this.transform.position, Quaternion.identity);
      Destroy(gameObject);
    }
  }

  private void FixProjectileRotation()
  {
    transform.SetRotZ(FindAngleBetweenVectors(rigidbody2D.velocity));
  }

  public void SetDirection(int direction)
  {
    this.direction = direction;
  }

  /// <summary>
  /// Returns the counterclockwise angle in degrees, from 0 up to 360, from deltaXY2 (Vector2.right
  /// when omitted or zero) to deltaXY: velocity (0, -1) gives -π/2, which is shifted to 3π/2 and so
  /// returns 270.
  /// </summary>
  public float FindAngleBetweenVectors(Vector2 deltaXY, Vector2 deltaXY2 = default(Vector2))
  {
    if (deltaXY2 == default(Vector2))
    {
      deltaXY2 = Vector2.right;
    }

    float TWOPI = Mathf.PI * 2.0f;
    float angle = Mathf.Atan2(deltaXY.y, deltaXY.x) - Mathf.Atan2( deltaXY2.y,  deltaXY2.x);
    if (angle < 0)
    {
      angle += TWOPI;
    }
    angle *= Mathf.Rad2Deg;

    return angle;
  }

  private void DeflectBulletRandom()
  {
    deflected = true;
    // Mirrors horizontal motion, picks a whole-number vertical speed from -15 to 44, then caps the
    // speed at launchVelocity.x: (10, 3) with a cap of 12 and a roll of 30 becomes (-10, 30),
    // length about 31.6, scaled to about (-3.8, 11.4).
    rigidbody2D.velocity = Vector2.Scale(rigidbody2D.velocity, new Vector2(-1, 1));
    rigidbody2D.velocity = new Vector2(rigidbody2D.velocity.x, Random.Range( -15, 45));
    rigidbody2D.velocity = Vector2.ClampMagnitude(rigidbody2D.velocity, properties.launchVelocity.x);
    StartCoroutine(DeflectionDeathDelay());
  }

  /// <summary>
  /// The bounced shot lives 0.2 seconds of scaled time before exploding, and deflected stays true
  /// so later barrier overlaps never bounce it again.
  /// </summary>
  private IEnumerator DeflectionDeathDelay()
  {
    yield return new WaitForSeconds(.2f);
    psm.Play("MiniDeathExplosion", this.transform.position, Quaternion.identity);
    Destroy(gameObject);
  }
}
