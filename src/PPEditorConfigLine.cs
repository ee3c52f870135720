/*
 * Draws a two-point line between two editor sheets, placing each end at its sheet's local position
 * plus a given offset.
 */
using UnityEngine;

public class PPEditorConfigLine : MonoBehaviour 
{
	private LineRenderer lineRendererComponent;
	
	// Transform attached to the sheets to which the lines are drawn between: used for determining the relative local positions to draw the line at each frame
	public Transform		startSheetTransform;
	public Transform		endSheetTransform;
	
	// A specific relative pixel offset for the startPos and endPos
	private Vector3			startOffset;
	private Vector3			endOffset;
	
	void Start () 
	{
		lineRendererComponent = gameObject.GetComponent<LineRenderer> ();
	}
	
	public void SetPostions(Vector3 startPosition, Vector3 endPosition) 
	{
		
		// The renderer is fetched here as well, because SetPostions can run before Start has
		// cached it.
		if (lineRendererComponent == null)
		{
			lineRendererComponent = gameObject.GetComponent<LineRenderer> ();
		}
		
		lineRendererComponent.SetVertexCount (2);
		lineRendererComponent.SetPosition (0, startSheetTransform.localPosition + startPosition); //account for local position of this item
		lineRendererComponent.SetPosition (1, endSheetTransform.localPosition + endPosition);
	}
}
