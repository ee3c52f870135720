/*
 * Implicit values run 0 to 13 in declaration order, with OnClick as the default, so inserting a
 * member renumbers every one after it.
 */
namespace AnimationOrTween
{
	/// <summary>
	/// Different animation triggers.
	/// </summary>

	public enum Trigger
	{
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		OnDoubleClick,
		OnSelect,
		OnSelectTrue,
		OnSelectFalse,
	}
}
