/*
 * The game's half of the NGUI DownloadTexture component: Reload fetches url again, puts the
 * texture on the UITexture of the same object and reports through the callback whether a texture
 * came back. No URL reports false at once.
 */
using UnityEngine;
using System.Collections;

public partial class DownloadTexture
{
	public IEnumerator Reload(System.Action<bool> onLoaded)
	{
		bool loaded = false;
		if (!string.IsNullOrEmpty(url))
		{
			WWW www = new WWW(url);
			yield return www;
			Texture2D tex = string.IsNullOrEmpty(www.error) ? www.texture : null;
			UITexture ui = GetComponent<UITexture>();
			if (tex != null && ui != null)
			{
				ui.mainTexture = tex;
			}
			loaded = tex != null;
		}
		if (onLoaded != null)
		{
			onLoaded(loaded);
		}
	}
}
