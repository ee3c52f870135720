/*
 * Runs a collectible that first rises one tile out of its spawn spot unless terrain blocks it,
 * then bobs. When the player or "JakeFist" touches it, it stops bobbing, pops in one tile above
 * the player, follows for about two seconds, and shrinks away. It then deactivates its parent.
 * Motion and scale apply to the parent transform, which carries Bob. LateUpdate does the following
 * while followingPlayer is set. A NewCharacterLoaded subscription retargets the item when the
 * character changes, and it is removed once the display ends.
 */
using UnityEngine;
using System.Collections;

public class SpecialItemCollect : MonoBehaviour {
    
    private Collider2D triggerCollider;
    
    private Transform playerReference;
    private Bob bobbing;
    private Collectable collectableScript;
    private bool followingPlayer;
    private float TILE_SIZE = Game.TILE_SIZE;
    
    void Start ()
    {
        bobbing = transform.parent.GetComponent<Bob>();
        
        triggerCollider = GetComponent<Collider2D>();
        
        // Only logs the error; later code still uses triggerCollider and would fail if it is null.
        if(triggerCollider == null || !triggerCollider.isTrigger)
        {
            Debug.LogError("This Collectable does not have a trigger collider!", gameObject);
        }
        
        collectableScript = GetComponent<Collectable>();
    }
    
    public void Launch()
    {
        // With terrain directly above, the item skips the rise and bobs in place.
        if (!CheckIfTerrainAbove())
        {
            StartCoroutine(MoveOneSpaceUp());
        }
        else if (bobbing != null)
        {
            bobbing.Activate();
        }
    }
    
    IEnumerator MoveOneSpaceUp()
    {
        float currentLerp = 0.0f;
        float lerpTime = 0.5f;
        float t = 0.0f;
        
        while (t < 1.0f)
        {
            // Time accumulates with the scaled delta and is clamped to lerpTime, so t ends at
            // exactly 1: after 0.25 seconds t is 0.5, and after 0.5 seconds or more t is 1.
            currentLerp += EnhancedTime.DeltaTimeScaled;
            if (currentLerp > lerpTime)
            {
                currentLerp = lerpTime;
            }
            t = currentLerp / lerpTime;
            
            // Sets the parent's local position to (0, y, 0), with y easing from 0 to one tile.
            transform.parent.SetLocalPosition( 0,
                                               Mathfx.Sinerp(0, TILE_SIZE, t),
                                               0
                                             );
            
            yield return null;
        }
        
        if (bobbing != null)
        {
            bobbing.Activate();
        }
    }
    
    public void OnTriggerEnter2D(Collider2D collider2d)
    {
        if (collider2d.gameObject.tag == "Player" || collider2d.gameObject.name == "JakeFist")
        {
            if (collectableScript.AbleToBePickedUp)
            {
                playerReference = collider2d.transform;
                if (bobbing != null)
                {
                    bobbing.Deactivate();
                }
                
                // Matched by the unsubscribe at the end of FollowAbovePlayer.
                GameHUD.manager.NewCharacterLoaded += UpdatePlayerTarget;
                
                transform.parent.gameObject.SetActive(true);
                
                StartCoroutine(FollowAbovePlayer());
            }
        }
    }
    
    IEnumerator FollowAbovePlayer()
    {
        // Set before the 0.1 second wait, so LateUpdate already holds the item above the player
        // during the pause.
        followingPlayer = true;
        yield return new WaitForSeconds(0.1f);
        
        transform.parent.gameObject.SetActive(true);
        // The item grows from zero to full size over 0.5 seconds, holds for 2 seconds, and shrinks
        // over 0.5 seconds, about 3.1 seconds in all with the first wait.
        transform.parent.SetScale(0, 0, 0);
        
        // The trigger is off during the display, so the item cannot be picked up again.
        triggerCollider.enabled = false;
        
        float currentLerp = 0.0f;
        float lerpTime = 0.5f;
        float t = 0.0f;
        
        while (t < 1.0f)
        {
            currentLerp += EnhancedTime.DeltaTimeScaled;
            if (currentLerp > lerpTime)
            {
                currentLerp = lerpTime;
            }
            t = currentLerp / lerpTime;
            
            transform.parent.SetScale( Mathfx.Berp(0, 1, t),
                                       Mathfx.Berp(0, 1, t),
                                       Mathfx.Berp(0, 1, t)
                                     );
            
            yield return null;
        }
        
        yield return new WaitForSeconds(2);
        
        currentLerp = 0.0f;
        lerpTime = 0.5f;
        t = 0.0f;
        
        while (t < 1.0f)
        {
            currentLerp += EnhancedTime.DeltaTimeScaled;
            if (currentLerp > lerpTime)
            {
                currentLerp = lerpTime;
            }
            t = currentLerp / lerpTime;
            
            transform.parent.SetScale( Mathfx.Coserp(1, 0, t),
                                       Mathfx.Coserp(1, 0, t),
                                       Mathfx.Coserp(1, 0, t)
                                     );
            
            yield return null;
        }
        
        followingPlayer = false;
        // Scale and collider are restored before deactivating, so the item is whole if it is shown
        // again.
        transform.parent.SetScale(1,1,1);
        triggerCollider.enabled = true;
        
        transform.parent.gameObject.SetActive(false);
        
        GameHUD.manager.NewCharacterLoaded -= UpdatePlayerTarget;
    }
    
    void LateUpdate()
    {
        if(followingPlayer && playerReference != null)
        {
            // If the tracked character was swapped out and deactivated, following switches to the
            // active character on the hot swap wheel.
            if(!playerReference.gameObject.activeInHierarchy)
            {
                playerReference = BadServiceLocator.GetHotSwapWheel().activeCharacter.transform;
            }
            // Uses world position, keeping the parent one tile directly above the player.
            transform.parent.SetPosition( playerReference.position.x,
                                          playerReference.position.y + TILE_SIZE,
                                          playerReference.position.z 
                                        );
        }
    }
    
    bool CheckIfTerrainAbove()
    {
        Vector2 pointAbove = new Vector2(transform.position.x, transform.position.y + TILE_SIZE);
        // The linecast only tests the "Terrain" layer over one tile upward; any hit counts as
        // blocked.
        RaycastHit2D[] results = Physics2D.LinecastAll(transform.position, pointAbove, LayerMask.GetMask("Terrain"));
        if(results.Length > 0)
        {
            return true;
        }
        return false;
    }

    void UpdatePlayerTarget(GameObject newPlayerObj)
    {
        playerReference = newPlayerObj.transform;
    }
}
