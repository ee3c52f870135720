/*
 * Moves a fired projectile at a fixed velocity and checks each frame for an enemy or attackable
 * object across its own width. It removes itself after a hit, after travelling its range, or
 * shortly after touching terrain. On a hit it builds damage arguments from its public fields and
 * passes them to the target's ReactToDamage. Barriers destroy nearby bullets, and send farther
 * ones back once with a reversed direction before removing them. The attack state fills the public
 * fields after instantiation.
 */
using UnityEngine;
using System.Collections;

public class BMOBullet : MonoBehaviour {

    public float damage;
    public float moveSpeed;
    public float bulletRange;
    public Vector2 direction;
    public Vector2 knockback;
    public float stunDuration;

    private Vector3 previousPosition;
    private float deltaDist;
    private float distanceTravelled;
    private bool deflected;

    /// <summary>
    /// Resetting the tally and the last position means an enabled bullet measures its range from
    /// where it now is.
    /// </summary>
    void OnEnable() {
        distanceTravelled = 0f;
        previousPosition = transform.position;
    }

    void OnDisable() {
        distanceTravelled = 0f;
    }

    void OnTriggerEnter2D(Collider2D col) {
        if (col.gameObject.layer == LayerMask.NameToLayer("Terrain")) {
            Destroy(gameObject, 0.1f);
        }
    }

    public void CheckCollision() {
        // The ray runs at the bullet's centre height from its left bound across its full width, so
        // it covers the bullet's body whichever way it moves.
        Vector2 rayOrigin = new Vector2(collider2D.bounds.min.x, collider2D.transform.position.y);
        RaycastHit2D hit = Physics2D.Raycast(rayOrigin, Vector2.right, collider2D.bounds.size.x, LayerMask.GetMask("Enemy", "Attackable"));

        Debug.DrawRay(rayOrigin, Vector2.right * collider2D.bounds.size.x, Color.magenta);

        if (hit.collider != null) {
            if (hit.collider.gameObject.tag == "Enemy" || hit.collider.gameObject.layer == LayerMask.NameToLayer("Attackable")) {
                DamageEventArgs args = new DamageEventArgs();
                args.AttackDirection = Mathf.Sign(direction.x);
                args.DamageAmount = damage;
                args.DamageType = DamageEventArgs.DamageTypes.Projectile;
                args.HorizontalVelocity = knockback.x;
                args.VerticalVelocity = knockback.y;
                args.StunDuration = stunDuration;

                ReactToDamage reactToDamage = hit.collider.gameObject.GetComponent(typeof(ReactToDamage)) as ReactToDamage;
                if (reactToDamage != null && !(deflected && hit.collider.gameObject.GetComponent<BreakableBarrier>() != null)) {
                    reactToDamage.React(args);
                }

                // Barriers destroy close bullets and deflect the others
                if (hit.collider.gameObject.GetComponent<BreakableBarrier>() != null) {
                    // Within half a tile of the barrier's position the bullet is removed at once,
                    // and no deflection is tried.
                    if (Vector3.Distance(hit.collider.transform.position, transform.position) < Game.TILE_SIZE / 2f) {
                        Destroy(gameObject);
                    } else if (!deflected) {
                        DeflectBulletRandom();
                    }
                    return;
                }

                Destroy(gameObject);
            }
        }
    }

    void FixedUpdate() {
        rigidbody2D.velocity = direction * moveSpeed;
    }

    void Update() {
        CheckCollision();
    }

    void LateUpdate() {
        // Range is summed from per-frame movement rather than measured from the spawn point, so
        // the path back after a deflection also counts toward it.
        deltaDist = Vector3.Distance(previousPosition, transform.position);
        distanceTravelled += deltaDist;
        previousPosition = transform.position;

        if (distanceTravelled > bulletRange) {
            Destroy(gameObject);
        }
    }

    private void DeflectBulletRandom() {
        deflected = true;
        // Only a perfectly level shot gets a random slant; a shot that is already angled keeps its
        // vertical part and only reverses horizontally.
        if (direction.y == 0f) {
            direction.y = Random.Range(-0.7f, 0.7f);
        }
        direction.x *= -1f;
        StartCoroutine(DeflectionDeathDelay());
    }

    private IEnumerator DeflectionDeathDelay() {
        yield return new WaitForSeconds(0.1f);
        Destroy(gameObject);
    }
}
