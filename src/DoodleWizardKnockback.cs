/*
 * Handles the boss being hit. InitKnockback launches it spinning, with collisions against the
 * player and all ground tiles turned off. Each Update while knocking back it turns the boss and
 * probes for terrain at its sides and above and below. The first contact reverses the boss's
 * motion and opens a 0.5 s delay; the next contact after that stops the boss and sends a glyph
 * from it to each hidden ground tile to restore it. When every glyph has landed, or none was
 * needed, the boss returns to its path and the resume event removes this behaviour; Exit brings
 * back collisions and contact damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DoodleWizardKnockback : AIActorBehavior
{
    DoodleWizardKnockbackProperties properties;
    DoodleWizardAIActor DWActor;
    bool knockingBack;
    bool bounced;
    bool delayBounced;
    float bounceDelayTimer;
    /// <summary>
    /// Every collider collision was turned off against, the player's included, so Exit can turn
    /// each back on.
    /// </summary>
    List<Collider2D> ignoredTerrain = new List<Collider2D>();

    Vector3 rotation = Vector3.zero;

    List<GameObject> tilesToReset = new List<GameObject>();

    public DoodleWizardKnockback(Actor actor, DoodleWizardKnockbackProperties newProperties)
    {
        Priority = EnemyPriority.CRITICAL;
        AIBehaviorType = AIBehavior.Hurt;

        AIActor = actor as AIActor;
        Actor = actor;
        properties = newProperties;
        DWActor = actor as DoodleWizardAIActor;
    }

    /// <summary>
    /// Path movement is stopped with a different argument depending on whether the boss is more
    /// than half a tile from its recorded path position.
    /// </summary>
    public override void Enter()
    {
        //if main path
        if (Vector3.Distance(DWActor.transform.position, DWActor.RecordedPathPosition) > Game.TILE_SIZE / 2)
        {
            DWActor.StopMainPathMovement(false);
        }
        // if core pattern
        else
        {
            DWActor.StopMainPathMovement(true);
        }

        DWActor.AnimationController.Play("Hurt1", false, true, false);
        // Contact damage stays off for the whole knockback; Exit turns it back on.
        DWActor.SetActiveContactDamage(false);

        base.Enter();
    }

    public override void Exit()
    {
        StopIgnoringCollisionWithTerrain();
        DWActor.SetActiveContactDamage(true);
        DWActor.AttackExecuted();
        base.Exit();
    }

    public override void Update()
    {
        if (knockingBack)
        {
            UncontrollablyRotate();
            CheckSideCollision();
            CheckTopBotCollision();
        }

        // Runs even after the knockback has stopped: once the 0.5 s after the first bounce has
        // passed, the next terrain contact counts as the final bounce.
        if (EnhancedTime.TimeAtBeginningOfFrame > bounceDelayTimer && delayBounced)
        {
            bounced = true;
            delayBounced = false;
        }
        

        base.Update();
    }

    /// <summary>
    /// Sets the launch velocity, e.g. direction (-1, 0.5) with knockbackSpeed 10 gives (-10, 5),
    /// and resets the bounce state so the first terrain contact counts as a bounce.
    /// </summary>
    public void InitKnockback(Vector2 direction)
    {
        Debug.Log("Init Knockback");

        DWActor.Rigidbody2D.velocity = direction * properties.knockbackSpeed;
        DWActor.SetInputVelocityX(direction.x * properties.knockbackSpeed, Mathf.Abs(direction.x * properties.knockbackSpeed));

        // Freeing the angle lets UncontrollablyRotate spin the body; the final bounce locks it
        // again.
        DWActor.Rigidbody2D.fixedAngle = false;
        rotation = Vector3.zero;

        if (DWActor.playerRef.collider2D != null)
        {
            IgnoreCollisionWith(DWActor.playerRef.collider2D);
        }
        // Ground tiles stop blocking the boss physically; bounces come from the area probes in
        // CheckSideCollision and CheckTopBotCollision.
        IgnoreAllGroundCollision();

        knockingBack = true;
        bounced = false;
        delayBounced = false;
    }

    void IgnoreCollisionWith(Collider2D col)
    {
        Physics2D.IgnoreCollision(Actor.Collider2D, col, true);
        // Stored with the terrain colliders so StopIgnoringCollisionWithTerrain also restores the
        // player's collision.
        ignoredTerrain.Add(col);
        Actor.GetComponentInChildren<ContactDamage>().isActive = false;
    }

    void IgnoreAllGroundCollision()
    {
        foreach (var pair in DWActor.GroundTiles.Values)
        {
            Collider2D[] cols = pair.GetComponentsInChildren<Collider2D>();
            foreach (var col in cols)
            {
                ignoredTerrain.Add(col);
                Physics2D.IgnoreCollision(Actor.Collider2D, col, true);
            }            
        }
    }

    void StopIgnoringCollisionWithTerrain()
    {
        foreach (var col in ignoredTerrain)
        {
            Physics2D.IgnoreCollision(Actor.Collider2D, col, false);
        }

        ignoredTerrain.Clear();
        Actor.GetComponentInChildren<ContactDamage>().isActive = true;

    }

    void UncontrollablyRotate()
    {
        // 24 degrees a frame, a full turn every 15 frames; the final bounce sets the angles back
        // to zero.
        rotation.z += 24;

        DWActor.transform.eulerAngles = rotation;
    }

    public void CheckSideCollision()
    {
        // The probe reaches 1 unit past each side and covers the middle half of the boss's height,
        // e.g. bounds y 0..4 give a probe from y 1 to y 3.
        Vector2 a = new Vector2(
            DWActor.Collider2D.bounds.min.x - 1,
            DWActor.Collider2D.bounds.max.y - DWActor.Collider2D.bounds.extents.y / 2);
        Vector2 b = new Vector2(
            DWActor.Collider2D.bounds.max.x + 1,
            DWActor.Collider2D.bounds.min.y + DWActor.Collider2D.bounds.extents.y / 2);

        Debug.DrawLine(a, b, Color.magenta);
        Collider2D[] cols = Physics2D.OverlapAreaAll(a, b, LayerMask.GetMask("Terrain"));

        foreach (var col in cols)
        {
            if (col == null) continue;
            // Terrain tagged "OneSided" never causes a bounce.
            if (col.gameObject.tag == "OneSided") continue;

            if (bounced == false && delayBounced == false)
            {
                Debug.Log("Knockback, bounced");

                // The first side hit only reverses horizontal input velocity; vertical motion is
                // unchanged.
                DWActor.SetInputVelocityX(DWActor.InputVelocity.x * -1, Mathf.Abs(DWActor.InputVelocity.x));

                if (delayBounced == false)
                {
                    bounceDelayTimer = EnhancedTime.TimeAtBeginningOfFrame + 0.5f;
                    delayBounced = true;
                }                
                
                CameraController.manager.ShakeCamera(1.5f, 0.5f);
            }
            else if (bounced)
            {
                Debug.Log("Knockback, FINAL bounce, Fire");

                bounced = false;
                DWActor.transform.eulerAngles = Vector2.zero;
                DWActor.Rigidbody2D.fixedAngle = true;
                DWActor.Rigidbody2D.velocity = Vector2.zero;
                DWActor.SetInputVelocityX(0, 0);
                DWActor.AnimationController.Play("StickShake", false, true, false);
                knockingBack = false;
                CameraController.manager.ShakeCamera(3f, 0.5f);

                FireGlyphs();
            }            
        }
    }

    private void CheckTopBotCollision()
    {
        // The probe covers the middle half of the boss's width and reaches 1 unit above and below
        // it.
        Vector2 a = new Vector2(
            DWActor.Collider2D.bounds.min.x + DWActor.Collider2D.bounds.extents.x / 2,
            DWActor.Collider2D.bounds.max.y + 1);
        Vector2 b = new Vector2(
            DWActor.Collider2D.bounds.max.x - DWActor.Collider2D.bounds.extents.x / 2,
            DWActor.Collider2D.bounds.min.y - 1);

        Debug.DrawLine(a, b, Color.cyan);
        Collider2D[] cols = Physics2D.OverlapAreaAll(a, b, LayerMask.GetMask("Terrain"));

        foreach (var col in cols)
        {
            if (col == null) continue;
            if (col.gameObject.tag == "OneSided") continue;

            if (bounced == false && delayBounced == false)
            {
                Debug.Log("Knockback, bounced");

                Audio.PlaySoundEffect("sfx_boss_gunter_wallhit");

                // The first top or bottom hit reverses only the vertical body velocity, e.g. (4,
                // -6) becomes (4, 6).
                DWActor.Rigidbody2D.velocity = Vector2.Scale(DWActor.Rigidbody2D.velocity, new Vector2(1, -1));

                if (delayBounced == false)
                {
                    bounceDelayTimer = EnhancedTime.TimeAtBeginningOfFrame + 0.5f;
                    delayBounced = true;
                }                
                CameraController.manager.ShakeCamera(1.5f, 0.5f);
            }
            else if (bounced)
            {
                Debug.Log("Knockback, FINAL bounce, Fire");

                Audio.PlaySoundEffect("sfx_boss_gunter_wallhit");

                bounced = false;
                DWActor.transform.eulerAngles = Vector2.zero;
                DWActor.Rigidbody2D.fixedAngle = true;
                DWActor.Rigidbody2D.velocity = Vector2.zero;
                DWActor.SetInputVelocityX(0, 0);
                DWActor.AnimationController.Play("StickShake", false, true, false);
                knockingBack = false;
                CameraController.manager.ShakeCamera(3f, 0.5f);

                FireGlyphs();
            }
        }
    }

    IEnumerator DelayBounced()
    {
        yield return new WaitForSeconds(0.5f);
        bounced = true;
    }

    /// <summary>
    /// Every inactive ground tile counts as one replaced by a hazard; tilesToReset then serves as
    /// the countdown of glyphs still in flight.
    /// </summary>
    void FireGlyphs()
    {
        tilesToReset.Clear();
        tilesToReset.TrimExcess();

        foreach (var pair in DWActor.GroundTiles)
        {
            if (pair.Value.activeInHierarchy == false)
            {
                tilesToReset.Add(pair.Value);
            }
        }

        // With nothing to restore the boss goes straight back to its path, and the resume event
        // ends the behaviour.
        if (tilesToReset.Count == 0)
        {
            Debug.Log("No glyphs fired. All tiles are already normal");
            DWActor.ReturnToPathAndResume();
            DWActor.onResumeMainPath += OnResumePathExit;
            return;
        }

        for (int i = 0; i < tilesToReset.Count; i++)
        {
            GameObject newGlyph = UnityEngine.Object.Instantiate(properties.glyphProjectile) as GameObject;
            newGlyph.SetActive(true);

            // All restoring glyphs leave from the boss's current position.
            newGlyph.transform.position = DWActor.transform.position;

            GlyphProjectile gp = newGlyph.GetComponent<GlyphProjectile>();
            gp.OnArrived += GlyphArrived;
            gp.SetDestination(tilesToReset[i], GlyphProjectile.FlightPathType.Normal_EaseOutOnly);
        }
    }

    void GlyphArrived(GameObject tile, GlyphProjectile sender)
    {
        sender.OnArrived -= GlyphArrived;
        // Each landing restores one tile; the list empties when the last glyph lands, and only
        // then does the boss head back to its path.
        DWActor.ResetTile(tile);

        tilesToReset.Remove(tile);

        if (tilesToReset.Count == 0)
        {
            Debug.Log("All glyphs arrived. Exit");
            DWActor.ReturnToPathAndResume();
            DWActor.onResumeMainPath += OnResumePathExit;
        }
    }

    /// <summary>
    /// Detaches itself so a later path resume does not remove this behaviour again.
    /// </summary>
    void OnResumePathExit()
    {
        Debug.Log("On Resume Path Exit: Knockback");

        DWActor.onResumeMainPath -= OnResumePathExit;
        DWActor.BehaviorCollection.Remove(this);
    }
}
