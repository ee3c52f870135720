/*
 * Scrolls a renderer's main texture sideways each unpaused frame at ScrollSpeedX, and lets callers
 * set horizontal tiling and the object's x scale.
 */
using UnityEngine;

/// <summary>
/// Description: This script will allow a platform
/// to scroll its texture at the specified speed.
/// It can also control it's tiling and rotation.
/// </summary>
[RequireComponent (typeof(Renderer))]
public class ScrollingTexture : MonoBehaviour
{
	#region instance variables

	private float offset;

	private Renderer mRenderer;

	private bool paused;

	#endregion

	/// <value>The scroll speed x.</value>
	public float ScrollSpeedX
	{
		// Defaults to 0, so nothing scrolls until a speed is assigned.
		get;
		set;
	}

	/// <value>The tile.</value>
	public float Tile
	{
		get{ return mRenderer.material.mainTextureScale.x; }
		// Setting Tile also fixes vertical tiling at 1.
		set{ mRenderer.material.mainTextureScale = new Vector2(value, 1); }
	}

	/// <summary>
	/// Sets the scale.
	/// </summary>
	/// <value>The scale.</value>
	public float Scale
	{
		set{ transform.SetScaleX(value); }
	}

	#region initialization

	public void Awake()
	{
		mRenderer = GetComponent<Renderer>();
	}

	void OnEnable()
	{
		Pause.OnPause += HandleOnPause;
	}

	void HandleOnPause (bool obj)
	{
		paused = obj;
	}

	void OnDisable()
	{
		Pause.OnPause -= HandleOnPause;
	}

	#endregion

	#region methods

	/// <summary>
	/// Update the scrolling texture!
	/// </summary>
	private void Update()
	{		
		if (paused)
			return;

		offset += EnhancedTime.DeltaTimeScaled * ScrollSpeedX;
		
		// The offset restarts at 0 once it leaves the range -1 to 1; at speed 0.5 and 0.1 scaled
		// seconds per frame it grows by 0.05 per frame.
		if(offset > 1)
		{
			offset = 0;
		}
		
		if(offset < -1)
		{
			offset = 0;
		}
		
		mRenderer.material.mainTextureOffset = new Vector2(offset, 0);
	}
	#endregion
}
