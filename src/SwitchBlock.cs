/*
 * Keeps a switch block on or off and spreads that state to every connected block on the grid.
 * Blocks register with ObjectLookup.manager on Awake and unregister on destroy. Initialize snaps
 * straight to the resting animation, while SwitchTo plays the transition first, and both then
 * recurse into neighbours taken from the manager's switchBlocks. On means the collider object is
 * inactive; off means it is active.
 */
using UnityEngine;

public class SwitchBlock : MonoBehaviour 
{
	public int switchId;
	public BoxCollider2D boxCollider;

	/// <summary>
	/// May be null; every Play call is then skipped and only the collider toggles.
	/// </summary>
	private AEAnimationControllerTk2dNew animController;

	public void Awake()
	{
		animController = GetComponentInChildren<AEAnimationControllerTk2dNew>();
		if (animController == null)
		{
			Debug.LogWarning("Switch block could not find a AEAnimationControllerTK2D");
		}

		//add yourself to operator manager on awake
		ObjectLookup.manager.RegisterObject(this);
	}

	void OnDestroy()
	{
		ObjectLookup.manager.UnRegisterObject(this);
	}

	//set blocks based on current state on first warp, set boxcollider first
	public void Initialize(bool state)
	{
		// SwitchTo has no such fallback, so boxCollider must be set by the inspector or by an
		// earlier Initialize.
		if (boxCollider == null)	//just in case the boxcollider wasn't assigned
			boxCollider = GetComponentInChildren<BoxCollider2D>();

		if (state)
		{
			if (animController != null) { animController.Play("On", true, true, false); }
			 boxCollider.gameObject.SetActive(false);	//disable box collider thats why the default state should be on this being false
		}
		else if (!state)
		{
			if (animController != null) { animController.Play("Off", true, true, false); }
			 boxCollider.gameObject.SetActive(true);
		}

		//find all neighbors and set their states to match this block
		if (LevelBuilder.instance != null)
		{
			SwitchBlock[] switchBlocks = ObjectLookup.manager.switchBlocks.ToArray();
			foreach (SwitchBlock block in switchBlocks)
			{

				// Horizontal neighbour: x distance at most tileWidth + 0.5 and y distance at most
				// 0.5. With tileWidth 1, blocks at x 0 and x 1 give 1 - 1 = 0, which passes;
				// closer blocks, this one included, pass as well.
				if ((Mathf.Abs(block.transform.localPosition.x - transform.localPosition.x) - LevelBuilder.instance.tileWidth) <= 0.5f)	//grid +1 (plus a little cus custom)
				{
					if (Mathf.Abs(block.transform.localPosition.y - transform.localPosition.y) <= 0.5f)	//close enough 0.5f
					{
						// Only blocks whose collider still shows the opposite state are changed
						// (an active collider means off), so this block and blocks already updated
						// fail the test, and the recursion ends.
						if (block.boxCollider.gameObject.activeInHierarchy == state)
							block.Initialize(state);
						// Skips the vertical test once a block has matched horizontally.
						continue;
					}
				}
				if ((Mathf.Abs(block.transform.localPosition.y - transform.localPosition.y) - LevelBuilder.instance.tileWidth) <= 0.5f)	//grid +1 (plus a little cus custom)
				{
					if (Mathf.Abs(block.transform.localPosition.x - transform.localPosition.x) <= 0.5f)	//close enough 0.5f
					{
						if (block.boxCollider.gameObject.activeInHierarchy == state)
							block.Initialize(state);
					}
				}
			}
		}
	}

	public void SwitchTo(bool state)
	{		
		if (state)
		{
			if (animController != null) 
			{ 
				animController.Play("ToOn");
				animController.AddToQueue("On");
			}

			
			boxCollider.gameObject.SetActive(false);
		}
		else
		{
			if(animController != null) 
			{
				animController.Play("ToOff"); 
				animController.AddToQueue("Off");
			}
			boxCollider.gameObject.SetActive(true);
		}

		//find all neighbors and set their states to match this block
		if (LevelBuilder.instance != null)
		{
			SwitchBlock[] switchBlocks = ObjectLookup.manager.switchBlocks.ToArray();
			foreach (SwitchBlock block in switchBlocks)
			{
				// Same neighbour search as Initialize, but neighbours play the animated
				// transition.
				if ((Mathf.Abs(block.transform.localPosition.x - transform.localPosition.x) - LevelBuilder.instance.tileWidth) <= 0.5f)	//grid +1 (plus a little cus custom)
				{
					if (Mathf.Abs(block.transform.localPosition.y - transform.localPosition.y) <= 0.5f)	//close enough 0.5f
					{
						if (block.boxCollider.gameObject.activeInHierarchy == state)
							block.SwitchTo(state); 
						continue;
					}
				}
				if ((Mathf.Abs(block.transform.localPosition.y - transform.localPosition.y) - LevelBuilder.instance.tileWidth) <= 0.5f)	//grid +1 (plus a little cus custom)
				{
					if (Mathf.Abs(block.transform.localPosition.x - transform.localPosition.x) <= 0.5f)	//close enough 0.5f
					{
						if (block.boxCollider.gameObject.activeInHierarchy == state)
							block.SwitchTo(state); 
					}
				}
			}
		}
	}

	#region Switch Operator Logic

	public int SwitchId
	{
		get
		{
			return switchId;
		}
		set
		{
			switchId = value;
		}
	}

	#endregion
}
