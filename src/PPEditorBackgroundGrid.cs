/*
 * Draws a large grid of line renderers behind the editor and keeps it centered on the screen by
 * jumping it in fixed steps, so the grid looks endless while the canvas pans. Awake builds 130
 * vertical and 130 horizontal lines once. While the component is enabled, UpdateGridPosition runs
 * every 0.1 s to snap the grid back toward the center.
 */
using UnityEngine;

public class PPEditorBackgroundGrid : MonoBehaviour {
	
	public Material lineMatHeavy;
	public Material lineMatLight;
	public Transform canvasTransform;
	
	private Transform selfTransform;

	private Camera mainCam;
	private Vector3 screenCenterPos;
	private Vector3 screenCenterLocalPos;

	private int	numLinesAcross = 130;
	private int lineSpacing = 44;
	private float lineWidth = 0.003f;
	
	private float offset = 220;
	private float positionUpdateRate = 0.1f;
	
	void Awake() {
		
		selfTransform = transform;
		mainCam = UICamera.mainCamera;
		screenCenterPos = mainCam.ScreenToWorldPoint (new Vector3(Screen.width/2, Screen.height/2, 0));
		
		// 130 lines at 44 units apart span 5720 units per side, so the lines run from -2860 to
		// 2860 around the grid's origin.
		int screenWidth = numLinesAcross * lineSpacing;
		int screenMid = screenWidth/2;
		
		CreateLines (-screenMid, 0, lineSpacing, 0, 0, screenMid);
		CreateLines (0, -screenMid, 0, lineSpacing, screenMid, 0);
	}
	
	/// <summary>
	/// Places numLinesAcross lines starting at the start position and stepping by the interval;
	/// each line runs from -endpoint to +endpoint around its own position. Every fifth line,
	/// starting at index 0, is heavy and twice as wide.
	/// </summary>
	private void CreateLines (int xStartPos, int yStartPos, int xInterval, int yInterval, int xEndpoint, int yEndpoint)
	{
		Vector3 newPos = new Vector3(xStartPos, yStartPos, 0);
		
		for (int i = 0; i < numLinesAcross; i++)
		{
			GameObject newLine = NGUITools.AddChild (gameObject);
			LineRenderer newLineRenderer = newLine.AddComponent<LineRenderer>();
			
			newLineRenderer.useWorldSpace = false;
			newLineRenderer.castShadows = false;
			newLineRenderer.receiveShadows = false;
			newLineRenderer.SetPosition(0, new Vector3(-xEndpoint, -yEndpoint, 0));
			newLineRenderer.SetPosition(1, new Vector3(xEndpoint, yEndpoint, 0));
			
			if (i % 5 == 0)
			{
				newLineRenderer.SetWidth(lineWidth * 2, lineWidth * 2);
				newLineRenderer.material = lineMatHeavy;
			}
			else
			{
				newLineRenderer.SetWidth(lineWidth, lineWidth);
				newLineRenderer.material = lineMatLight;
			}
			
			Transform gridLineTransform = newLine.transform;
			
			gridLineTransform.localScale = Vector3.one;
			gridLineTransform.localPosition = newPos;
			
			newPos = newPos + new Vector3(xInterval, yInterval, 0);
		}
	}
	
	private void Start()
	{
		
	}
	
	void OnEnable ()
	{
		InvokeRepeating ("UpdateGridPosition", 0, positionUpdateRate);
	}
	
	void OnDisable ()
	{
		CancelInvoke ("UpdateGridPosition");
	}
	
	private void UpdateGridPosition ()
	{
		// screenCenterPos is a world point fixed in Awake; converting it into canvas space on each
		// call gives where the screen center now falls on the moved canvas.
		screenCenterLocalPos = canvasTransform.InverseTransformPoint (screenCenterPos);
		
		// The 220 offset equals five 44-unit spacings, so each jump lands heavy lines where heavy
		// lines already were. With the center at local x 0 and the grid at x 500, two jumps of
		// -220 bring the grid to x 60.
		if (selfTransform.localPosition.x >= (screenCenterLocalPos.x + offset))
		{
			while (selfTransform.localPosition.x >= (screenCenterLocalPos.x + offset))
			{
				selfTransform.localPosition += new Vector3 (-offset, 0, 0);
			}
		}
		else if (selfTransform.localPosition.x < (screenCenterLocalPos.x - offset))
		{
			while (selfTransform.localPosition.x < (screenCenterLocalPos.x - offset))
			{
				selfTransform.localPosition += new Vector3 (offset, 0, 0);
			}
		}
		
		if (selfTransform.localPosition.y >= (screenCenterLocalPos.y + offset))
		{
			while (selfTransform.localPosition.y >= (screenCenterLocalPos.y + offset))
			{
				selfTransform.localPosition += new Vector3 (0, -offset, 0);
			}
		}
		else if (selfTransform.localPosition.y < (screenCenterLocalPos.y - offset))
		{
			while (selfTransform.localPosition.y < (screenCenterLocalPos.y - offset))
			{
				selfTransform.localPosition += new Vector3 (0, offset, 0);
			}
		}
	}
}
