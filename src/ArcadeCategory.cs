/*
 * Enum of arcade listing categories; the component has no behaviour.
 */
using UnityEngine;

public class ArcadeCategory : MonoBehaviour {

	public enum Category {
		All,
		Featured,
		Following,
		WorldsInProgress, 
		Favorites,
		MostRecent,
		MostPopular,
		UserWorlds,
		RecentlyPlayed
	};
}
