/*
 * Stand-in for FingerGestures' FingerUpEvent: the argument of the OnFingerUp message sent when a
 * finger lifts. The game reads nothing from it.
 */
public class FingerUpEvent
{
}
