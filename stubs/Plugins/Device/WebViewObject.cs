/*
 * Stand-in for the web view plug-in's WebViewObject: a singleton object that keeps the URL it was
 * told to load, whether it is shown and its margins. No page is fetched or drawn, so the load
 * callback given to Init is kept and never called. Only the members the game calls.
 */
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	static WebViewObject instance;

	Action<bool> callback;
	string url;
	bool visible;
	int marginLeft, marginTop, marginRight, marginBottom;

	// Made on first use, and again after the last one was destroyed.
	public static WebViewObject Instance
	{
		get
		{
			if (instance == null)
				instance = new GameObject("WebViewObject").AddComponent<WebViewObject>();
			return instance;
		}
	}

	public void Init(Action<bool> callback)
	{
		this.callback = callback;
	}

	public void LoadURL(string url)
	{
		this.url = url;
	}

	public void SetVisibleWithMargins(int left, int top, int right, int bottom)
	{
		marginLeft = left;
		marginTop = top;
		marginRight = right;
		marginBottom = bottom;
		visible = true;
	}

	public void SetInvisible()
	{
		visible = false;
	}
}
