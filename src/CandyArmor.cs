/*
 * Runs a timed armour effect on the player. ActivateCandyArmor swaps the child sprite shaders to
 * the armour shader with a pink tint, turns on invincibility, raises move speed, shows a particle
 * copy, stops the Player and Enemy layers colliding and switches to the armour song, storing an
 * absolute end time in armorTimer. Update ends the effect once that time passes and otherwise
 * damages overlapping enemies and keeps the armour song playing. EndCandyArmor undoes each change,
 * and OnDisable calls it if the object is turned off mid-effect.
 */
using UnityEngine;

public class CandyArmor : MonoBehaviour
{
  /// <summary>
  /// ActivateCandyArmor multiplies move speed by 1 + value/100, so 50 gives 1.5.
  /// </summary>
  [Range(0, 300)] public float movementSpeedPercentIncrease;
  public float contactDamage;
  public float damageStunDuration;
  public Vector2 knockbackVelocity;
  public float effectDuration;
  public float damageTickSpeed = 0.75f;
  private float damageTickTimer;

  private Shader candyArmorShader;
  private Shader originalShader;
  public GameObject particleSystemObj;
  public GameObject particleSystemObjCopy;
  private ParticleSystem partSys1;
  private ParticleSystem partSys2;
  private Actor playerActor;
  private Health playerHealth;
  private Move playerMove;
  public bool isActive;
  private float armorTimer;
  private float timeLeft;
  private Material originalMaterial;
  private Color pinkColor = new Color(.8784f, .4039f, .7882f, .85938f);
  private bool allRenderersTurnedPink;
  private DamageEventArgs attackInfo;
  private SoundConnection currentSoundConnection;
  private bool startCalled;
  private bool setupRenderers;
  private bool setupParticles;
  private Renderer[] allRenderers;
  private AEFootageTk2dNew[] allFootage;

  #region Start and Update Functions
  void Start()
  {
    // Must run before ActivateCandyArmor, which uses the health and move components found here.
    // The armour shader is loaded before GetRenderers so that the search can skip renderers
    // already using it.
    playerActor = GetComponent<Actor>();
    playerHealth = GetComponent<Health>();
    playerMove = (PlayerMove)playerActor.ValidStates[ActorStateType.Move];

    candyArmorShader = Resources.Load("ShadersGF/CandyArmor") as Shader;

    if (!setupRenderers)
    {
      setupRenderers = true;
      GetRenderers();
    }

    attackInfo = new DamageEventArgs();
    attackInfo.Object = gameObject;
    startCalled = true;
  }

  //NOTE candy armor needs to trigger both on enable and on disable
  void OnEnable()
  {
    if (startCalled)
    {
      // Puts the recorded original shader back on the child sprites when the object is re-enabled
      // after Start.
      SetAnimationShader(originalShader);
    }
  }

  void OnDisable()
  {
    if (isActive)
    {
      EndCandyArmor();
    }
  }

  //If armor already active, reset the timer
  public void ActivateCandyArmor()
  {
    if (isActive && this.gameObject.activeInHierarchy)
    {
      // Reactivating resets the end time to a full effectDuration from now rather than adding to
      // the time that is left.
      armorTimer = effectDuration + EnhancedTime.TimeAtBeginningOfFrame;
    }
    else if (gameObject.activeInHierarchy)
    {
      if (!setupParticles)
      {
        setupParticles = true;
        InitializeParticleObjects();
      }

      SetAnimationShader(candyArmorShader);
      playerHealth.TurnOnInvincibility();
      playerMove.ModifyMoveSpeed(1 + (movementSpeedPercentIncrease / 100));
      armorTimer = effectDuration + EnhancedTime.TimeAtBeginningOfFrame;
      isActive = true;
      particleSystemObjCopy.SetActive(true);
      partSys1.enableEmission = true;
      partSys2.enableEmission = true;
      IgnoreEnemyCollisions();

      //start playing the candy armor song
      currentSoundConnection = SoundManager.GetCurrentSoundConnection();
      SoundManager.PlayConnection("CandyArmor", false);
    }
  }

  private void EndCandyArmor()
  {
    SetAnimationShader(originalShader, true);

    //if the Princess is Enraged, she should stay invincible
    bool invincibleCheck = false;
    // The FlamePrincessActor lookup only runs when the name matches, because && stops at the first
    // false.
    if (GetComponent<CharacterActor>().characterName == CharacterName.FlamePrincess &&
      GetComponent<FlamePrincessActor>().enraged)
    {
      invincibleCheck = true;
    }
    if (!invincibleCheck)
    {
      playerHealth.TurnOffInvincibility();
    }

    playerMove.ModifyMoveSpeed(1);
    isActive = false;
    if (partSys1)
    {
      partSys1.enableEmission = false;
    }
    if (partSys2)
    {
      partSys2.enableEmission = false;
    }
    if (particleSystemObjCopy)
    {
      Destroy(particleSystemObjCopy);
    }
    // Clearing setupParticles after destroying the copy makes the next activation clone a fresh
    // particle object.
    setupParticles = false;
    StopIgnoreEnemyCollisions();

    //go back to the previous song
    if (currentSoundConnection != null)
    {
      SoundManager.PlayConnection(currentSoundConnection);
    }
    else
    {
      // Used only when no previous song was recorded.
      SoundManager.RemoveSoundConnectionForLevel("CandyArmor");
    }
  }

  void Update()
  {
    // Expiry is checked before the active block, so the frame in which the timer passes deals no
    // contact damage.
    if (EnhancedTime.TimeAtBeginningOfFrame > armorTimer && isActive == true)
    {
      EndCandyArmor();
    }

    if (isActive)
    {
      CheckEnemyCollision();
      // Negative while running: with 3 seconds left, timeLeft is -3.
      timeLeft = EnhancedTime.TimeAtBeginningOfFrame - armorTimer;

      // If other music took over during the effect, that music becomes the song to return to and
      // the armour song is started again.
      if (SoundManager.GetCurrentSoundConnection() != SoundManager.GetSoundConnectionForThisLevel("CandyArmor"))
      {
        currentSoundConnection = SoundManager.GetCurrentSoundConnection();
        SoundManager.PlayConnection("CandyArmor", false);
      }
    }
  }

  void LateUpdate()
  {
    if (isActive)
    {
      // Keeps the particle copy on the player; if no copy exists and none is pending, one is
      // created.
      if (particleSystemObjCopy)
      {
        particleSystemObjCopy.transform.position = this.transform.position;
      }
      else if (!setupParticles)
      {
        setupParticles = true;
        InitializeParticleObjects();
      }
    }
  }

  private void InitializeParticleObjects()
  {
    particleSystemObjCopy = Instantiate(particleSystemObj) as GameObject;
    // The copy takes the prefab's name with any "(Clone)" removed, and its two child systems are
    // found by name; it starts inactive until activation.
    particleSystemObjCopy.name = particleSystemObj.name.Replace("(Clone)", string.Empty);
    partSys1 = particleSystemObjCopy.transform.FindChild("Particle System_gum").GetComponent<ParticleSystem>();
    partSys2 = particleSystemObjCopy.transform.FindChild("Particle System_Twinkle").GetComponent<ParticleSystem>();
    particleSystemObjCopy.SetActive(false);
  }

  private void IgnoreEnemyCollisions()
  {
    // IgnoreLayerCollision acts on the layers as a whole, so every Player-layer object stops
    // colliding with every Enemy-layer object until StopIgnoreEnemyCollisions runs.
    Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Player"), LayerMask.NameToLayer("Enemy"));
  }

  private void StopIgnoreEnemyCollisions()
  {
    Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Player"), LayerMask.NameToLayer("Enemy"), false);
  }

  private void CheckEnemyCollision()
  {
    Vector2 topLeft = new Vector2(playerActor.Collider2D.bounds.min.x, playerActor.Collider2D.bounds.max.y);
    Vector2 bottomRight = new Vector2(playerActor.Collider2D.bounds.max.x, playerActor.Collider2D.bounds.min.y);
    Collider2D[] objsTouched =
      Physics2D.OverlapAreaAll(topLeft, bottomRight,
                               LayerMask.GetMask(new string[] { "Enemy" }));

    // Runs at most once per damageTickSpeed seconds while enemies overlap, so each overlapping
    // enemy takes contactDamage per tick; the area query does not depend on the ignored layer
    // collisions.
    if (objsTouched.Length == 0 || EnhancedTime.TimeAtBeginningOfFrame < damageTickTimer) return;
    damageTickTimer = EnhancedTime.TimeAtBeginningOfFrame + damageTickSpeed;
    foreach (Collider2D hit in objsTouched)
    {
      int attackDirection = -1;
      // An enemy at exactly the same x keeps the default direction of -1.
      if (hit.gameObject.transform.position.x < this.transform.position.x) attackDirection = -1;
      else if (hit.gameObject.transform.position.x > this.transform.position.x) attackDirection = 1;

      attackInfo.DamageAmount = contactDamage;
      attackInfo.DamageType = DamageEventArgs.DamageTypes.Invincibility;

      attackInfo.VerticalVelocity = knockbackVelocity.y;
      attackInfo.HorizontalVelocity = knockbackVelocity.x;
      attackInfo.StunDuration = damageStunDuration;
      attackInfo.AttackDirection = attackDirection;

      ReactToDamage reactToDamage = (ReactToDamage)hit.gameObject.GetComponent(typeof(ReactToDamage));
      if (reactToDamage == null) throw new MissingComponentException(
          "The " + hit.gameObject.name + " object is missing the ReactToDamage component. Attackables MUST have this component.");
      reactToDamage.React(attackInfo);
    }
  }

  private void GetRenderers()
  {
    allRenderers = transform.GetComponentsInChildren<Renderer>(true);
    for (int i = 0; i < allRenderers.Length; i++)
    {
      // Records the first renderer whose first shared material exists and whose shader is neither
      // named Diffuse nor the armour shader; if none matches, originalShader stays null.
      if (allRenderers[i].sharedMaterials[0] != null &&
        allRenderers[i].sharedMaterials[0].shader.name != "Diffuse" &&
        allRenderers[i].sharedMaterials[0].shader != candyArmorShader)
      {
        originalMaterial = allRenderers[i].sharedMaterials[0];
        originalShader = allRenderers[i].sharedMaterials[0].shader;
        break;
      }
    }
  }

  private void SetAnimationShader(Shader newShader, bool revertMaterial = false)
  {
    AEAnimationControllerTk2dNew animController = GetComponentInChildren<AEAnimationControllerTk2dNew>();

    // Only direct children with a tk2dSprite get the new shader; deeper descendants are not
    // visited.
    for (int i = 0; i < transform.childCount; i++)
    {
      tk2dSprite sprite = transform.GetChild(i).GetComponent<tk2dSprite>();
      if (sprite != null)
      {
        sprite.gameObject.renderer.materials[0].shader = newShader;
      }
    }

    // The animation controller is tinted pink for the armour shader and put back on its original
    // material for the recorded shader.
    if (newShader == candyArmorShader && animController != null)
    {
      animController.SetTintColor(pinkColor);
    }
    else if (newShader == originalShader && animController != null)
    {
      animController.UseOriginalMaterial();
    }
  }
  #endregion
}
