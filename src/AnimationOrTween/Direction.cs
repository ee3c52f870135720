/*
 * Reverse and Forward are -1 and +1, opposite signs, and Toggle is 0.
 */
namespace AnimationOrTween
{
	/// <summary>
	/// Direction an animation can play.
	/// </summary>

	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
