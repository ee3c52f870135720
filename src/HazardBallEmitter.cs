/*
 * Periodically spawns hazard-ball projectiles from a prefab chosen by theme and variant, and hands
 * each one the emitter's tuning values. Activate must be called first: it loads the prefab, starts
 * the refire clock and turns on RenderCheck. Update then fires once every ReFireDelay seconds
 * until Deactivate. Tuning fields are serialized but hidden from the inspector and exposed through
 * plain properties. ObjectLookup registration follows the enabled state.
 */
using UnityEngine;

public class HazardBallEmitter : MonoBehaviour
{
	private float startTime;
	
	/// <summary>
	/// Loaded on each Activate; if the path does not resolve it stays null, and Fire then only logs
	/// the theme, variant and path.
	/// </summary>
	private UnityEngine.Object hazardBallResource;
	
	[SerializeField, HideInInspector]
	private int spaces;
	
	[SerializeField, HideInInspector]
	private float refireDelay = 4.0f;
	
	
	[SerializeField, HideInInspector]
	private float hazardBallSpeed = 30.0f;
	
	[SerializeField, HideInInspector]
	private int hazardBallDamage = 1;
	

	[SerializeField, HideInInspector]
	private float hazardBallStunTime = 0.5f;
	
	[SerializeField, HideInInspector]
	private float hazardBallHorizontalKnockback = 1.0f;
	
	[SerializeField, HideInInspector]
	private float hazardBallVertivalKnockback = 1.0f;

	[SerializeField, HideInInspector]
	private HazardBallEmitType emitType;
	
	[SerializeField, HideInInspector]
	private EmitDirection emitDirection;
	
	[SerializeField, HideInInspector]
	private Theme theme;
	
	[SerializeField, HideInInspector]
	private Variant variant = Variant.Color0;
	
	private bool isActivated;

	void OnEnable()
	{
		ObjectLookup.manager.RegisterObject(this);
	}
	
	void OnDisable()
	{
		ObjectLookup.manager.UnRegisterObject(this);
	}
	
	public void Activate() {
		
		if (this.Theme != Theme.DesignMode) {
			// The path is built from the theme name and the variant's byte value, so each theme
			// and variant pair needs its own prefab under Resources.
			hazardBallResource = Resources.Load(string.Concat(new object[]{"Prefabs/Environments/", this.Theme, "/Hazard/hazard_hazardball_variant", (byte)this.Variant}));
		} else {
			hazardBallResource = Resources.Load("Prefabs/DesignModeVersion/hazard_hazardball");
		}
		
		// Resetting the clock here makes the first shot come one full delay after activation
		// rather than at once.
		startTime = Time.time;
		isActivated = true;
		
		RenderCheck rc = GetComponent<RenderCheck>();
		if (rc != null) {
			rc.enabled = true;
		}
	}
	
	public void Deactivate() {
		isActivated = false;
	}
	
	// Update is called once per frame
	public void Update () {
		if (!isActivated) {
			return;
		}
		
		// Fires only once strictly past the deadline. For example, refireDelay 4 with activation
		// at t=10 fires on the first frame after t=14, and the clock then restarts from that
		// frame's time, not from 14.
		if ((ReFireDelay + startTime) < Time.time) {
			Fire();
			startTime = Time.time;
		}
	}
	
	void Fire() {
		if (hazardBallResource != null) {
			GameObject obj = (Instantiate(hazardBallResource)) as GameObject;
			HazardBall hazardBall = obj.GetComponent<HazardBall>();
			// The emitter's transform is passed so the ball records its starting coordinates and
			// copies the emitter's rotation.
			hazardBall.Init(this.Theme, this.Variant, this.transform, Spaces, 
				HazardBallSpeed, HazardBallDamage, EmitType, this.EmitDirection,
				HazardBallStunTime, HazardBallHorizontalKnockBack, HazardBallVerticalKnockBack);
			hazardBall.IsActive(true);
		} else {
			Debug.LogError("Hazard ball resource was null.");
			Debug.LogError("Hazard Ball Theme: " + this.Theme.ToString());
			Debug.LogError("Hazard Ball Variant: " + (byte)this.Variant);
			Debug.LogError(string.Concat(new object[]{"Hazard Ball Path: Prefabs/Environments/", this.Theme, "/Hazard/hazard_hazardball_variant", (byte)this.Variant}));
		}
	}

	public int Spaces
	{
		get
		{
			return spaces;
		}
		set
		{
			spaces = value;
		}
	}
	
	public float ReFireDelay
	{
		get
		{
			return refireDelay;
		}
		set
		{
			refireDelay = value;
		}
	}
	
	public float HazardBallSpeed
	{
		get
		{
			return hazardBallSpeed;
		}
		set
		{
			hazardBallSpeed = value;
		}
	}
	
	public int HazardBallDamage
	{
		get
		{
			return hazardBallDamage;
		}
		set
		{
			hazardBallDamage = value;
		}
	}
	
	public float HazardBallStunTime
	{
		get
		{
			return hazardBallStunTime;
		}
		set
		{
			hazardBallStunTime = value;
		}
	}
	
	public float HazardBallHorizontalKnockBack
	{
		get
		{
			return hazardBallHorizontalKnockback;
		}
		set
		{
			hazardBallHorizontalKnockback = value;
		}
	}
	
	public float HazardBallVerticalKnockBack
	{
		get
		{
			return hazardBallVertivalKnockback;
		}
		set 
		{
			hazardBallVertivalKnockback = value;
		}
	}
	
	public HazardBallEmitType EmitType
	{
		get
		{
			return emitType;
		}
		set
		{
			emitType = value;
		}
	}
	
	public EmitDirection EmitDirection
	{
		get
		{
			return emitDirection;
		}
		set
		{
			emitDirection = value;
		}
	}
	
	public Theme Theme
	{
		get
		{
			return theme;
		}
		set
		{
			theme = value;
		}
	}
	
	public Variant Variant
	{
		get
		{
			return variant;
		}
		set
		{
			variant = value;
		}
	}
}
