/*
 * A drop-down selector. The trigger toggles a popup, and Init adds one UISelectItem row per item
 * under the scroll view. Row text is localized through the string bank chosen by mode, except in
 * Browse, which shows the raw item. Clicking a row calls SwapLabel, which updates the trigger
 * label, stores it in current, runs the onChange delegates and toggles the popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class UISelect : MonoBehaviour {
	public GameObject trigger;
	public UILabel triggerLabel;
	public GameObject popup;
	public List<string> items;
	public List<EventDelegate> onChange;
	public enum selectMode {
						User,
						World,
						Character,
						Theme,
						Browse
	}
	public Dictionary<string, string> modeLookups;
	public selectMode mode;

	private UIScrollView scrollView;
	private bool isOpen;
	public string current;
	private bool isDragging;

	/// <summary>
	/// Maps each mode name to its string bank. Browse has no entry, so it must never reach a
	/// lookup.
	/// </summary>
	public UISelect () {
		items = new List<string>();
		onChange = new List<EventDelegate>();
		Dictionary<string, string> m = new Dictionary<string, string>();
		m.Add("Character", "TITLE, STORY, GAMEPLAY");
		m.Add("Theme", "CREATE, ACCOUNTS, ARCADE");
		m.Add("User", "USERNAME BANKS");
		m.Add("World", "GAME TITLE BANKS");
		modeLookups=m;
	}

	void Awake() {
		UIEventListener.Get(trigger).onClick += TriggerPressed;
		scrollView = trigger.GetComponentInChildren<UIScrollView>();
	}

	void Start () {
		// In User, World or Browse mode with a non-empty first item, the raw first item is shown
		// before Init runs.
		if(items.Count>0 && items[0] != string.Empty && items[0] != null && mode != selectMode.Character && mode != selectMode.Theme) {
			triggerLabel.text = items[0];
			LabelChanged();
		}
		Init();
	}

	void Init () {
		popup.SetActive(false);
		isOpen = false;

		// Row i sits at y = -i*24 with x fixed at -66, so the third item (i = 2) is at (-66, -48).
		// The scroll view then springs to (66, 84).
		float step = 24f;
		int i = 0;
		foreach(string item in items) {
			GameObject itemPrefab = Resources.Load("PP/Prefabs/UI/UISelectItem") as GameObject;
			GameObject itemObject = NGUITools.AddChild(scrollView.gameObject, itemPrefab);
			if (mode == selectMode.Browse) {
				itemObject.GetComponent<UILabel>().text = item;
			} else {
				// Outside Browse, the mode must be a key in modeLookups, and items must hold at
				// least one entry because of the items[0] lookup below.
				Debug.Log("Getting strings from " + modeLookups[mode.ToString()]);
				itemObject.GetComponent<UILabel>().text = Language.Get(item.ToUpper(), modeLookups[mode.ToString()]);
			}
			itemObject.GetComponent<UILabel>().depth = 40;
			itemObject.GetComponent<UISelectItem>().uiSelect = this;
			float itemY = i*step;
			itemObject.transform.SetLocalPosition(-66f, -itemY, 0f);
			i++;
		}
		// Outside Browse, this replaces any label set in Start with the localized first item.
		if (mode != selectMode.Browse) {
			triggerLabel.text = Language.Get(items[0].ToUpper(), modeLookups[mode.ToString()]);
		}
	
		LabelChanged();

		ClosePopup();
		SpringPanel.Begin(scrollView.gameObject, new Vector3(66f, 84f, 0f), 8f);
	}

	void TriggerPressed(GameObject sender) {
		Toggle();
	}

	public void Toggle() {
		if (!isOpen) {
			OpenPopup();
		} else {
			ClosePopup();
		}
	}

	void OpenPopup() {
		popup.SetActive(true);
		isOpen = true;
	}

	void ClosePopup() {
		popup.SetActive(false);
		isOpen = false;
	}

	public void SwapLabel(string text) {
		triggerLabel.text = text;
		LabelChanged();
	}

	/// <summary>
	/// Every call flips the popup, so a row click closes an open popup. Init closes the popup
	/// again after this call.
	/// </summary>
	public void LabelChanged() {
		current = triggerLabel.text;
		EventDelegate.Execute(onChange);
		Toggle();
	}
}//class
