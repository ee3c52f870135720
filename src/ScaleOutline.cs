/*
 * Scales a material's "_NormZ" outline width every frame by how far the camera's local x has moved
 * below cameraStart.
 */
using UnityEngine;

public class ScaleOutline : MonoBehaviour
{
	public Material material;
	public Transform cameraTrans;
	public float cameraStart;
	
	public float scaleFactor = 0.01f;
	public float percentFactor = 100f;
	
	public float startingOutlineWidth = 0.055f;

	void LateUpdate ()
	{
		float cameraValue = cameraStart - cameraTrans.localPosition.x;
		float percent = (cameraValue / cameraStart) * 100.0f;

		// Example with the defaults, cameraStart 10 and x 5: percent is 50, so the width is 0.055
		// + 0.055 × (0.01 × 50) × 100 = 2.805.
		this.material.SetFloat("_NormZ", this.startingOutlineWidth + this.startingOutlineWidth * (this.scaleFactor * percent) * this.percentFactor);
	}
}
