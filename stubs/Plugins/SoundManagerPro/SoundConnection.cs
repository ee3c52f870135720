/*
 * Stand-in for SoundManagerPro's SoundConnection: the music set tied to one level name. Only the
 * members the game calls.
 */
public class SoundConnection
{
	public string level;

	public SoundConnection(string level)
	{
		this.level = level;
	}
}
