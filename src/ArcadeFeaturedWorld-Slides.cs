/*
 * Builds the featured slider: BuildGridOfWorlds adds one featured slide (featuredView) per world,
 * one slide width apart, and one indicator dot each, centred under the slides. The first slide
 * then stands as the shown one: its world becomes the page's active id and the play button's
 * record, the play button is enabled and its dot lit. The loading placeholder goes either way.
 */
using UnityEngine;

public partial class ArcadeFeaturedWorld
{
	const float dotSpacing = 30f;

	void BuildGridOfWorlds(WorldRecord worlds)
	{
		killPlaceholder();
		slideCount = worlds == null ? 0 : worlds.Count;

		for (int i = 0; i < slideCount; i++)
		{
			GameObject slide = NGUITools.AddChild(featuredScrollView, featuredView);
			slide.transform.localPosition = new Vector3(i * width, 0f, 0f);
			UIArcadeThumbView thumb = slide.GetComponent<UIArcadeThumbView>();
			thumb.record = (WorldRecord)worlds[i];
			thumb.slideNumber = i;
			thumb.isFeaturedWorld = true;

			GameObject newDot = NGUITools.AddChild(indicatorDots, dot);
			newDot.transform.localPosition = new Vector3((i - (slideCount - 1) / 2f) * dotSpacing, 0f, 0f);
			newDot.GetComponent<FeaturedDot>().id = i;
		}

		featuredScrollView.GetComponent<UIScrollView>().ResetPosition();
		if (slideCount > 0)
		{
			WorldRecord first = (WorldRecord)worlds[0];
			visibleSlide = 0;
			pageController.SetActiveID(first.worldID);
			uiButtonPlay.GetComponent<UIButtonPlay>().record = first;
			uiButtonPlay.GetComponent<BoxCollider>().enabled = true;
			DeactivateDots();
			ActivateDot(0);
		}
	}
}
