/*
 * Implicit values run from 0, so the default value is None.
 */
namespace antilunchbox
{
	public enum AudioSourceAction
	{
		None,
		Play,
		PlayLoop,
		PlayCapped,
		Stop
	}
}
