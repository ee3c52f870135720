/*
 * Stand-in for NGUI's UIDragDropItem, the base of the editor's draggable sheets. Nothing starts a
 * drag by touch; the game calls the drag methods itself. Start caches the transform, a drag start
 * records the parent and its grid or table, a move shifts the item by the delta, and a release
 * puts the item under the surface it was dropped on (or back under its parent) and records that
 * parent. Only the members the game calls.
 */
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
	public enum Restriction
	{
		None,
		Horizontal,
		Vertical,
		PressAndHold,
	}

	public Restriction restriction;

	protected Transform mTrans;
	protected Transform mParent;
	protected UIGrid mGrid;
	protected UITable mTable;

	protected virtual void Start()
	{
		mTrans = transform;
	}

	// Receives the StartDragging message; the drag itself starts in OnDragDropStart.
	protected void StartDragging()
	{
	}

	protected virtual void OnDragDropStart()
	{
		FindParent();
	}

	protected virtual void OnDragDropMove(Vector2 delta)
	{
		mTrans.localPosition += new Vector3(delta.x, delta.y, 0f);
	}

	protected virtual void OnDragDropRelease(GameObject surface)
	{
		mTrans.parent = surface != null ? surface.transform : mParent;
		FindParent();
	}

	void FindParent()
	{
		mParent = mTrans.parent;
		mGrid = NGUITools.FindInParents<UIGrid>(mParent);
		mTable = NGUITools.FindInParents<UITable>(mParent);
	}
}
