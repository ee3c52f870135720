/*
 * Stand-in for NGUI's DownloadTexture: keeps a URL, and Start loads it (Reload) into the UITexture
 * on the same object. Reload is the game's own half of this class, in src/DownloadTexture.cs. Only
 * the members the game calls.
 */
using UnityEngine;

public partial class DownloadTexture : MonoBehaviour
{
	public string url;

	void Start()
	{
		StartCoroutine(Reload(null));
	}
}
