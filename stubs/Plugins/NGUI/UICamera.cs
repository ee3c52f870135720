/*
 * Stand-in for NGUI's UICamera, which turns touches into messages. There are no touches: Click and
 * Submit deliver the messages that a tap or the return key would (OnPress true and false, then
 * OnClick; OnSubmit) to an active object whose collider, if it has one, is enabled. The last-touch
 * values are plain fields. Only the members the game calls.
 */
using UnityEngine;

public class UICamera : MonoBehaviour
{
	// One touch or the mouse; the stand-in keeps nothing in it.
	public class MouseOrTouch
	{
	}

	public static UICamera current;
	public static MouseOrTouch currentTouch;
	public static GameObject hoveredObject;
	public static Vector2 lastTouchPosition;
	public static Vector3 lastWorldPosition;
	public static int touchCount;

	public bool useMouse = true;
	public bool useTouch = true;
	public bool useKeyboard = true;
	public bool useController = true;

	// The camera of the first UICamera found.
	public static Camera mainCamera
	{
		get
		{
			UICamera cam = FindObjectOfType<UICamera>();
			return cam != null ? cam.GetComponent<Camera>() : null;
		}
	}

	public void ProcessTouches()
	{
	}

	public static void Click(GameObject go)
	{
		if (!CanReceive(go))
		{
			return;
		}
		currentTouch = new MouseOrTouch();
		hoveredObject = go;
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		currentTouch = null;
	}

	public static void Submit(GameObject go)
	{
		if (CanReceive(go))
		{
			go.SendMessage("OnSubmit", SendMessageOptions.DontRequireReceiver);
		}
	}

	static bool CanReceive(GameObject go)
	{
		Collider col = go.GetComponent<Collider>();
		return go.activeInHierarchy && (col == null || col.enabled);
	}
}
