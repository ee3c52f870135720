/*
 * Mirrors Direction's numbering, so -1 means disable after reverse, +1 means after forward and 0
 * means never.
 */
namespace AnimationOrTween
{
	/// <summary>
	/// Different conditions that can cause a game object to be disabled once they are done playing.
	/// </summary>

	public enum DisableCondition
	{
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
