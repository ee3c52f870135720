/*
 * Fills a level preview from files stored under persistentDataPath/Levels/<code> for one fixed
 * project code. The title label gets the project's world title. The first DownloadTexture under
 * each preview object gets a file URL pointing to worldImage.jpg or glyphImage.jpg in that folder.
 */
using UnityEngine;

public class ProjectController : MonoBehaviour
{
	public GameObject levelTitle;
	public GameObject levelScreenshotFull;
	public GameObject levelGlyphPreview;
	public GameObject levelCharacterSprite;

	public AppStateManager appStateManager;

	void  Awake()
	{
		string documentsPath = Application.persistentDataPath + "/Levels/";
		if (GameObject.Find ("AppStateManager")) {
			appStateManager = GameObject.Find ("AppStateManager").GetComponent<AppStateManager> ();
		}
		string code = "53580f9acd74846419d4fe2a";
		string folderPath = documentsPath + code;
		HANProject newProject = HANProject.ProjectWithID (code);
		string fullSizeTexture = "file://" + folderPath + "/worldImage.jpg";
		string glyphPreviewTexture = "file://" + folderPath + "/glyphImage.jpg";
		UILabel label = levelTitle.GetComponent<UILabel> ();
		label.text = newProject.worldTitle ();
		// Indexing [0] throws when the object has no DownloadTexture in itself or its children.
		DownloadTexture fullDownloader = levelScreenshotFull.GetComponentsInChildren<DownloadTexture> () [0];
		fullDownloader.url = fullSizeTexture;
		DownloadTexture glyphDownloader = levelGlyphPreview.GetComponentsInChildren<DownloadTexture> () [0];
		glyphDownloader.url = glyphPreviewTexture;
	}
}
