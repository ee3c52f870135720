/*
 * Moves a straight shot horizontally each frame, damages the first Attackable or Enemy trigger it
 * enters and is destroyed by terrain. Public fields are set before Start; the SetDamageType calls
 * fill the shared DamageEventArgs that OnTriggerEnter2D completes and sends.
 */
using UnityEngine;

public class ProjectileAT : MonoBehaviour
{
  public float damage;
  public float moveSpeed;
  public float direction;
  public float scale;
  public float knockback;
  public float stunDuration;
  private int layerMask;
  private BoxCollider2D mCollider;
  private DamageEventArgs damageEventArgs = new DamageEventArgs();

  #region MonoBehaviour Functions
  void Start()
  {
    // A direction of -1 gives a negative x scale, which mirrors the sprite.
    transform.SetScale(scale * direction, scale, scale);
    mCollider = GetComponent<BoxCollider2D>();
    layerMask = LayerMask.GetMask(new string[] { "Ground", "Attackable", "Enemy", "Terrain" });
  }

  protected virtual void Update()
  {
    // Moves in local space by moveSpeed × scaled frame time × direction; the two-argument Vector3
    // sets z to 0.
    transform.localPosition = new Vector3(transform.localPosition.x + (moveSpeed * EnhancedTime.DeltaTimeScaled) * direction,
      transform.localPosition.y);

    CheckTerrainCollision();
  }
  #endregion

  #region Collision Functions
  public virtual void SetDamageType(DamageEventArgs.DamageTypes damageType)
  {
    damageEventArgs.DamageType = damageType;
  }

  public virtual void SetDamageTypeSecondary(DamageEventArgs.DamageTypes damageType)
  {
    damageEventArgs.SecondaryDamageType = damageType;
  }

  public virtual void OnTriggerEnter2D(Collider2D collider)
  {
    if (collider.gameObject.layer == LayerMask.NameToLayer("Attackable") || collider.gameObject.layer == LayerMask.NameToLayer("Enemy"))
    {
      damageEventArgs.AttackDirection = direction;
      // The cast truncates, so a damage of 7.9 sends 7. Only horizontal knockback is set here.
      damageEventArgs.DamageAmount = (int)damage;
      damageEventArgs.HorizontalVelocity = knockback;
      damageEventArgs.StunDuration = stunDuration;

      ReactToDamage reactToDamage = (ReactToDamage)collider.gameObject.GetComponent(typeof(ReactToDamage));
      if (reactToDamage == null) throw new MissingComponentException(
        "The " + collider.gameObject.name + " is missing the ReactToDamage component. Attackables MUST have this component");
      reactToDamage.React(damageEventArgs);
      Destroy(gameObject);
    }
  }

  private Collider2D[] terrainHit = new Collider2D[1];

  private void CheckTerrainCollision()
  {
    // Tests a strip 0.1 high through the collider's centre, inset 0.25 from each side, so terrain
    // grazing the edges does not end the shot.
    Vector2 topLeft = new Vector2(mCollider.bounds.min.x + .25f, mCollider.bounds.center.y + .05f);
    Vector2 bottomRight = new Vector2(mCollider.bounds.max.x - .25f, mCollider.bounds.center.y - .05f);
    Debug.DrawLine(topLeft, bottomRight, Color.gray);

    Physics2D.OverlapAreaNonAlloc(topLeft, bottomRight, terrainHit,
      LayerMask.GetMask(new string[] { "Terrain" }));

    if (terrainHit[0] != null)
    {
      Destroy(this.gameObject);
    }

    // OverlapAreaNonAlloc writes into the buffer without clearing it, so the slot is emptied for
    // the next frame's check.
    terrainHit[0] = null;
  }
  #endregion
}
