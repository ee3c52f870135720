/*
 * A horizontal direction as the sign used for attack directions and facing: Right is +1.
 */
public enum DirectionX
{
	Right = 1,
}
