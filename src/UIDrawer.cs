/*
 * Sliding drawer panel that moves by tweening its local y position and routes item clicks to a
 * callback object. Start records the resting y. Show tweens to that y plus drawerHeight and Hide
 * tweens back, with isActive tracking the last request. Drawer items call sendCallback to forward
 * their message and value to callbackTarget, and HighlightChildWithValue marks matching items as
 * selected.
 */
using UnityEngine;

public class UIDrawer : MonoBehaviour {

	public UILabel titleLabel;
	public UIGrid contentGrid;
	public GameObject contentWrapper;
	public GameObject callbackTarget;
    public bool isActive;
    public float positionInactive;
    public float drawerHeight;

	private string _title;
	/// <summary>
	/// The setter writes through to titleLabel, so titleLabel must be assigned.
	/// </summary>
	public string title { get { return _title; } set { _title = value; titleLabel.text = _title; } }

	/// <summary>
	/// Cell sizes read and write contentGrid directly.
	/// </summary>
	public float cellWidth { get { return contentGrid.cellWidth; } set { contentGrid.cellWidth = value; } }
	public float cellHeight { get { return contentGrid.cellHeight; } set { contentGrid.cellHeight = value; } }

	/// <summary>
	/// Each slide lasts 0.1 seconds.
	/// </summary>
	private float animationDuration = 0.1f;

	// Use this for initialization
	void OnDisable() {
	}

	void OnDestroy() {
	}

	void Awake() {
		Reset();
	}
	
	void OnEnable() {
	}
	
	void Start () {
        // The resting y is taken at Start, so the drawer must sit in its hidden place then. For
        // example, y -300 with drawerHeight 200 gives a shown y of -100.
        positionInactive = this.transform.localPosition.y;
    }
	
	// Update is called once per frame
	void Update () {
	}

	void Reset()
	{
        if (!isActive)
        {
        }
    }

    public void Toggle()
    {
        if (!isActive)
        {
            Show();
        }
        else
        {
            Hide();
        }
    }

    public void Show()
    {
        Vector3 positionToMove = new Vector3(this.transform.localPosition.x, positionInactive + drawerHeight, this.transform.localPosition.z);
        TweenPosition.Begin(this.gameObject, animationDuration, positionToMove);
        // isActive changes at once rather than when the tween ends, so a Toggle during the
        // animation reverses it.
        isActive = true;
    }

    public void Hide()
    {
        Vector3 positionToMove = new Vector3(this.transform.localPosition.x, positionInactive, this.transform.localPosition.z);
        TweenPosition.Begin(this.gameObject, animationDuration, positionToMove);
        isActive = false;
    }

    public void showDrawer()
    {
        Show();
    }

    public void hideDrawer()
    {
        Hide();
    }


	/// <summary>
	/// Needs callbackTarget set. DontRequireReceiver avoids an error when the target lacks the
	/// named method.
	/// </summary>
	public void sendCallback(UIDrawerItem sender)
	{
        callbackTarget.SendMessage(sender.message, sender.value, SendMessageOptions.DontRequireReceiver);
    }
    
/// <summary>
/// Every item whose value equals the argument exactly is selected and all others are cleared. Items
/// without a UIControlStateManager are skipped.
/// </summary>
public void HighlightChildWithValue(string value)
    {
        UIDrawerItem[] items = this.gameObject.GetComponentsInChildren<UIDrawerItem>();
        foreach (UIDrawerItem item in items)
        {
            UIControlStateManager manager = item.GetComponentInChildren<UIControlStateManager>();
            if (manager != null)
            {
                if (item.value == value)
                {
                    manager.setSelected(true);
                }
                else
                {
                    manager.setSelected(false);
                }
            }
        }
    }
}
