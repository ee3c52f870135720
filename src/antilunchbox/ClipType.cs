/*
 * Implicit values run from 0, so the default value is AudioClip.
 */
namespace antilunchbox
{
	public enum ClipType
	{
		AudioClip,
		ClipFromSoundManager,
		ClipFromGroup
	}
}
