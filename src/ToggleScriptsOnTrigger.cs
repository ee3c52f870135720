/*
 * Flips the enabled flag of each Collider2D and MeshRenderer under obj. Init gathers them and
 * flips them once, and every trigger entry flips them again.
 */
using UnityEngine;

public class ToggleScriptsOnTrigger : MonoBehaviour
{
	public GameObject obj;

	[SerializeField]
	private Collider2D[] colliders;

	[SerializeField]
	private MeshRenderer[] renderers;

	public void Init()
	{
		colliders = obj.GetComponentsInChildren<Collider2D>();
		renderers = obj.GetComponentsInChildren<MeshRenderer>();
		ToggleComponents();
	}

	public void OnTriggerEnter2D(Collider2D collider)
	{
		ToggleComponents();
	}

	private void ToggleComponents()
	{
		// Before Init runs, the serialized arrays are used as they are, and null arrays are
		// skipped.
		if (colliders != null)
		{
			for (int i = 0; i < colliders.Length; i++)
			{
				// The flag is flipped, not set, so an even number of toggles restores the starting
				// state.
				if (colliders[i].enabled)
				{
					colliders[i].enabled = false;
				}
				else
				{
					colliders[i].enabled = true;
				}
			}
		}
		if (renderers == null)
		{
			return;
		}
		for (int j = 0; j < renderers.Length; j++)
		{
			if (renderers[j].enabled)
			{
				renderers[j].enabled = false;
			}
			else
			{
				renderers[j].enabled = true;
			}
		}
	}
}
