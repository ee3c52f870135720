/*
 * On Awake, frees the textures of the listed tk2d sprite collections unless the last loaded scene
 * was MyProjects or CreateEditorMulti. After 0.2 s it releases NGUI draw calls and unloads unused
 * assets, then lets LoadingScreen continue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TransitionScene : MonoBehaviour
{
	public List<tk2dSpriteCollectionData> spriteCollectionsToUnload = new List<tk2dSpriteCollectionData>();

	private void Awake()
	{
		bool flag = true;
		if (LoadingScreen.manager != null && (LoadingScreen.manager.lastLoadedScene == "MyProjects" || LoadingScreen.manager.lastLoadedScene == "CreateEditorMulti"))
		{
			flag = false;
		}
		if (flag)
		{
			foreach (tk2dSpriteCollectionData spriteCollectionsToUnload in this.spriteCollectionsToUnload)
			{
				spriteCollectionsToUnload.UnloadTextures();
				spriteCollectionsToUnload.ResetPlatformData();
			}
		}
		StartCoroutine(UnloadResources(flag));
	}

	private IEnumerator UnloadResources(bool shouldUnload)
	{
		yield return new WaitForSeconds(0.2f);
		UIDrawCall.ReleaseAll();
		yield return new WaitForEndOfFrame();
		// Yielding the unload operation makes ContinueLoading wait until unloading has finished.
		yield return Resources.UnloadUnusedAssets();
		if (LoadingScreen.manager != null)
		{
			LoadingScreen.manager.ContinueLoading();
		}
	}
}
