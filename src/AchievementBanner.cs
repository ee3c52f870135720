/*
 * Attaches the achievement banner to the right UI camera when it is created and plays an earned
 * sound.
 */
using UnityEngine;

public class AchievementBanner : MonoBehaviour
{
	public Transform achievementAnimGroup;
	public tk2dSprite achievementIcon;
	public tk2dTextMesh achievementTitle;
	public tk2dTextMesh achievementText;
	public string achievementID;
	
	Transform uiCamera;

	void Awake()
	{
		// In arcade play with a tutorial running, the banner follows the tutorial camera.
		// Otherwise it looks for cameras tagged UICamera, and if several match, the last one found
		// wins. The object must have a tk2dCameraAnchor, and ForceUpdateTransform places it right
		// away.
		if(ArcadeGameStart.manager != null)
		{
			if(Tutorial.manager != null)
			{
				//We don't want static cameras in the tutorial
				this.uiCamera = Tutorial.manager.tutorialCamera.gameObject.transform;
				this.gameObject.transform.parent = this.uiCamera;
				this.gameObject.GetComponent<tk2dCameraAnchor>().AnchorCamera = Tutorial.manager.tutorialCamera;
				this.gameObject.GetComponent<tk2dCameraAnchor>().ForceUpdateTransform();
			}
			else
			{
				foreach(Camera c in Camera.allCameras)
				{
					if(c.tag == "UICamera")
					{
						this.uiCamera = c.gameObject.transform;
						this.gameObject.transform.parent = this.uiCamera;
						this.gameObject.GetComponent<tk2dCameraAnchor>().AnchorCamera = c;
						this.gameObject.GetComponent<tk2dCameraAnchor>().ForceUpdateTransform();
					}
				}
			}
		}
		else
		{
			foreach(Camera c in Camera.allCameras)
			{
				if(c.tag == "UICamera")
				{
					this.uiCamera = c.gameObject.transform;
					this.gameObject.transform.parent = this.uiCamera;
					this.gameObject.GetComponent<tk2dCameraAnchor>().AnchorCamera = c;
					this.gameObject.GetComponent<tk2dCameraAnchor>().ForceUpdateTransform();
				}
			}
		}
	}

	// Use this for initialization
	void Start ()
	{
		string[] sounds = {"sfx_achievementearned_1", "sfx_achievementearned_2"};

		// Random.Range with ints excludes the upper bound, so the index is 0 or 1.
		Audio.PlaySoundEffect(sounds[Random.Range(0, sounds.Length)]);
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
