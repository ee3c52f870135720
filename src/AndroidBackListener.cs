/*
 * Turns the back key into a click on one on-screen button. All listeners share static state, so
 * the first listener to update after the key press handles it for everyone.
 */
using UnityEngine;

public class AndroidBackListener : MonoBehaviour {
	private static float lastUsed;
	public bool highPriotity;

	private static bool inputDirty;

	private static bool used = false;

	// Use this for initialization
	void Start () {}
	
	// Update is called once per frame
	void Update () {

		//Cheap way to block input
		if(Input.GetKeyDown(KeyCode.Escape) && !inputDirty && Time.time - lastUsed > 0.01f)
		{
			lastUsed = Time.time;
			inputDirty = true;
		}
		if(inputDirty)
		{
			AndroidBackListener[] listeners = FindObjectsOfType<AndroidBackListener>();

			foreach(AndroidBackListener listener in listeners)
			{
				// Every high-priority listener that is active and has an enabled box collider gets
				// clicked. Clearing inputDirty here keeps the next loop from clicking anything.
				if(listener.highPriotity)
				{
					bool enabled = false;
					// When both collider types are present, the 2D collider decides. An object
					// with neither counts as disabled and is never clicked.
					if(listener.gameObject.GetComponent<BoxCollider>())
						enabled = listener.gameObject.GetComponent<BoxCollider>().enabled;
					if(listener.gameObject.GetComponent<BoxCollider2D>())
						enabled = listener.gameObject.GetComponent<BoxCollider2D>().enabled;

					if(listener.gameObject.activeInHierarchy && enabled)
					{
						inputDirty = false;
						listener.gameObject.GetComponent<tk2dUIItem>().SimulateClick();
					}
				}
			}

			foreach(AndroidBackListener listener in listeners)
			{

				bool enabled = false;
				if(listener.gameObject.GetComponent<BoxCollider>())
					enabled = listener.gameObject.GetComponent<BoxCollider>().enabled;
				if(listener.gameObject.GetComponent<BoxCollider2D>())
					enabled = listener.gameObject.GetComponent<BoxCollider2D>().enabled;

				// Only the first eligible listener is clicked, because inputDirty is cleared right
				// after.
				if(listener.gameObject.activeInHierarchy && inputDirty && enabled)
				{
					inputDirty = false;
					Debug.Log(listener.gameObject.transform.parent.gameObject.name + "-" + listener.gameObject.name + " active " + listener.gameObject.activeInHierarchy);
					listener.gameObject.GetComponent<tk2dUIItem>().SimulateClick();
				}
			}

			//Last resort. Pop up the exit game dialog
			if(inputDirty && TitleScreenBook.manager != null)
			{
				if(TitleScreenBook.manager.inHeroShop || TitleScreenBook.manager.inCreateShop)
				{
					TitleScreenBook.manager.ExitShop();
				}
				if(TitleScreenBook.manager.inSettings)
				{
					TitleScreenBook.manager.GoToSettings();
				}
				if(TitleScreenBook.manager.gameStartPage.activeSelf && !TitleScreenBook.manager.showingExitGame)
				{
					TitleScreenBook.manager.OpenExitGame();
				}
			}
			// The key press is used up here either way, so the other listeners do nothing this
			// frame.
			inputDirty = false;
		}
	}
}
