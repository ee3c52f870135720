/*
 * Implicit values run 0 to 2, so the default value is DoNothing.
 */
namespace AnimationOrTween
{
	/// <summary>
	/// Different conditions to enable the receiver object.
	/// </summary>

	public enum EnableCondition
	{
		DoNothing,
		EnableThenPlay,
		IgnoreDisabledState,
	}
}
