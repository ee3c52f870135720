using UnityEngine;

public class HomeController : PageController
{
	
	public GameObject buttonPlay;
	public GameObject buttonCreate;
	public AppStateManager appStateManager;
	public string deviceModel;
	public string toExecute;
	
	void Awake()
	{
		#if UNITY_EDITOR
		deviceModel = "iPad4,5";			
		#else
		if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
		{
			deviceModel = "iPad4,5";
		}else
		{
			deviceModel = SystemInfo.deviceModel;
		}
		#endif
		
		if(GameObject.Find("AppStateManager"))
		{
			appStateManager = GameObject.Find("AppStateManager").GetComponent<AppStateManager>();
		}
		
		UIEventListener.Get(buttonPlay).onClick += PlayButtonPressed;
		UIEventListener.Get(buttonCreate).onClick += CreateButtonPressed;;
	}
	
	void Start()
	{
		Screen.sleepTimeout = SleepTimeout.SystemSetting;	
	}
	
	void Update()
	{
		
	}
	
	
	
	void PlayButtonPressed(GameObject sender)
	{
		Application.LoadLevel("Arcade");
	}
	
	void CreateButtonPressed(GameObject sender)
	{
		Application.LoadLevel("MyProjects");
	}
}
