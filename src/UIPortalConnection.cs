/*
 * Draws the link between two portals with a LineRenderer. A one-way link is a tapering line with
 * one texture, and a two-way link is an even-width line with another. Awake needs a LineRenderer
 * on the same object, and every connection starts one-way. toggleDirection steps through one-way
 * forward, then one-way reversed, then two-way, then back to forward.
 */
using UnityEngine;

public class UIPortalConnection : MonoBehaviour {
	public bool bidirectional;
	public Texture unidirectionalTexture;
	public Texture bidirectionalTexture;
	
	public int startPortalId;
	public int endPortalId;

	LineRenderer lineRenderer;
	public float startWidth = 0.05f;
	public float startAlpha;

	public float endWidth = 0.015f;
	public float endAlpha = 255f;

	public bool defaultDirection = true;

	void Awake() {
		lineRenderer = this.GetComponent<LineRenderer>();

		renderer.sortingOrder = 4;

		setUnidirectional();
	}

	void Start() {

	}
	
	void Update() {
	
	}

	public void setUnidirectional() {
		renderer.material.mainTexture = unidirectionalTexture;
		bidirectional = false;

		float startW = startWidth;
		float endW = endWidth;
		float startA = startAlpha;
		float endA = endAlpha;

		// Swapping both pairs reverses the taper: with the defaults, 0.05→0.015 becomes
		// 0.015→0.05, and the alphas swap the same way.
		if(!defaultDirection) {
			startW = endWidth;
			endW = startWidth;
			startA = endAlpha;
			endA = startAlpha;
		}

		lineRenderer.SetWidth(startW, endW);
		lineRenderer.SetColors(new Color(255f,255f,255f, startA / 255f), new Color(255f,255f,255f,endA / 255f));
	}

	/// <summary>
	/// Each call advances one step: forward to reversed, reversed to two-way, and two-way back to
	/// forward.
	/// </summary>
	public void toggleDirection() {
		if(bidirectional) {
			defaultDirection = true;
			setUnidirectional();
		} else {
			if(defaultDirection) {
				defaultDirection = !defaultDirection;
				setUnidirectional();
			} else {
				if(!defaultDirection) {
					setBidirectional();
				}
			}
		}
	}

	public void setBidirectional() {
		renderer.material.mainTexture = bidirectionalTexture;
		bidirectional = true;		

		// Both ends use startWidth and endAlpha, so the line has no taper.
		lineRenderer.SetWidth(startWidth, startWidth);
		lineRenderer.SetColors(new Color(255f, 255f, 255f, endAlpha), new Color(255f, 255f, 255f, endAlpha));
	}
}//class
