/*
 * One clickable drawer entry holding the message name and value for the drawer's callback. On
 * click it clears Selected on every state manager under its hierarchy parent, selects its own,
 * then asks the parent drawer to send the callback.
 */
using UnityEngine;

public class UIDrawerItem : MonoBehaviour {
	public UIDrawer parent;
	public string message;
	public string value;

	// Use this for initialization

	void Awake() {
		UIEventListener.Get(gameObject).onClick += UIDrawerItemPressed;
	}

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void UIDrawerItemPressed(GameObject sender) {

        // The search starts from the hierarchy parent, not the parent drawer field, and covers
        // this item as well.
        UIControlStateManager[] items = transform.parent.GetComponentsInChildren<UIControlStateManager>();

        foreach (UIControlStateManager item in items)
        {
            item.setSelected(false);
        }
        UIControlStateManager manager = (UIControlStateManager)GetComponentInChildren<UIControlStateManager>();

        if(manager != null){
            manager.setSelected(true);
        }

		

		parent.sendCallback(this);
	}
}
