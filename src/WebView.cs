/*
 * Keeps one instance and has it set up the WebViewObject singleton, load the legal page and show
 * it below a top margin. The margin scales with screen height, so a 1400-pixel screen gets
 * 80*1400/700 = 160. CloseWebView hides and blanks the view, then destroys it and this object.
 */
using UnityEngine;

public class WebView : MonoBehaviour {

	static System.Action<bool> webViewClosed;

	private void Awake() {
		//keep only a single instance alive
		WebView[] instances = GameObject.FindObjectsOfType<WebView>();
		
		if(instances.Length > 1)
		{
			// Extra instances remove themselves and return before Init, so Init runs once per
			// surviving instance.
			Destroy(this.gameObject);
			return;
		}
		// The load callback only logs the result.
		WebViewObject.Instance.Init((bool loadSuc) => {
			if(loadSuc){
				Debug.Log("Web View Loaded");
			}else{
				Debug.Log("Web View Not Loaded");
			}
		});
	}

	void Start(){
		WebViewObject.Instance.LoadURL("http://www.publisher.example/legal/priv_tou.html#textBox_priv");
		WebViewObject.Instance.SetVisibleWithMargins(0, (int)(80.0f *((float)Screen.height/700.0f)), 0 ,0);
	}
	
	public void CloseWebView(){
		WebViewObject.Instance.SetInvisible();
		WebViewObject.Instance.LoadURL("about:blank");

		if(WebViewObject.Instance != null && WebViewObject.Instance.gameObject != null)
		{
			Destroy(WebViewObject.Instance.gameObject);
		}
		Destroy(this.gameObject);
	
	}
}
