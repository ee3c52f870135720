/*
 * Builds one tab list: BuildWorldGrid adds a world thumbnail (the UIArcadeThumbView prefab) to the
 * scroll view for each world found, one per frame, each sliding out from the left end to its own
 * place in a single row. The scroll view's no-results message shows only when nothing was found
 * (a failed query counts as nothing). Once the visible list is built the loading placeholder goes.
 */
using UnityEngine;
using System.Collections;

public partial class PPTabGroup
{
	const float thumbSpacing = 300f;

	IEnumerator BuildWorldGrid(WorldRecord worlds, GameObject scrollView)
	{
		if (thumbView == null)
		{
			thumbView = Resources.Load("PP/Prefabs/UI/UIArcadeThumbView") as GameObject;
		}
		int count = worlds == null ? 0 : worlds.Count;
		PPTabScrollView tabScrollView = scrollView.GetComponent<PPTabScrollView>();
		if (tabScrollView != null && tabScrollView.noResults != null)
		{
			tabScrollView.noResults.gameObject.SetActive(count == 0);
		}

		for (int i = 0; i < count; i++)
		{
			GameObject thumb = NGUITools.AddChild(scrollView, thumbView);
			UIArcadeThumbView view = thumb.GetComponent<UIArcadeThumbView>();
			view.record = (WorldRecord)worlds[i];
			view.thumbID = i;
			view.thumbPosX = i * thumbSpacing;
			tweenIntoPosition(thumb, view.thumbPosX);
			yield return null;
		}

		scrollView.GetComponent<UIScrollView>().ResetPosition();
		if (scrollView == currentScrollView)
		{
			killPlaceholder();
		}
	}
}
