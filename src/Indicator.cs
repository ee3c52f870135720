/*
 * A marker the level editor hangs on a design item (a portal, a hero pickup, ...) to show that the
 * item still needs setting up. Every frame it asks statusCallback about designItem and shows its
 * widget only while the answer is false (not yet complete).
 */
using UnityEngine;

public class Indicator : MonoBehaviour
{
	/// <summary>
	/// Answers whether the given design item is completely set up.
	/// </summary>
	public delegate bool indicatorStatus(GameObject designItem);

	public GameObject designItem;
	public indicatorStatus statusCallback;

	UIWidget widget;

	void Awake()
	{
		widget = GetComponent<UIWidget>();
	}

	void Update()
	{
		widget.alpha = statusCallback(designItem) ? 0f : 1f;
	}
}
