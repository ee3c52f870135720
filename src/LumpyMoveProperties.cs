/*
 * Stores inspector settings for the Lumpy movement mode: dash limits and speeds, gravity scale,
 * animation names and sound clip arrays. On Awake it adds a LumpyMovement state built from these
 * settings to the Actor on the same GameObject.
 */
using UnityEngine;

public class LumpyMoveProperties : MonoBehaviour
{
  public float lumpyEffectDuration;
  public float moveSpeed;
  public float dashSpeed;
  public float dashDistance;
  public int maximumDashes;
  public float delayBeforeAllDashesReset;
  public bool allowMultiDirectionDash;
  public float lumpyGravityScale;
  public float changeDirectionSpeed;
  public string lumpyIdleAnimation;
  public string lumpyDashAnimation;
  public string lumpyHurtAnimation;
  public AudioClip[] lumpyStartSfx;
  public AudioClip[] lumpyDashSfx;
  public AudioClip[] lumpyEndSfx;

  public float dashSpeedMultiplierFromSpringLauncher = 3.0f;

  public void Awake()
  {
    Actor component = GetComponent<Actor>();
    component.AddState(new LumpyMovement(component, this));
  }
}
