/*
 * Turns a tk2d UI click into a pause-menu action chosen by the inspector's Type. The actions are
 * resume play, switch to the settings page, or pass quit and replay to a LoadMap on the same
 * object.
 */
using UnityEngine;

public class PauseScreenButton : MonoBehaviour
{
    public enum Type
    {
        None,
        Resume,
        Replay,
        Settings,
        Quit,
        Close,
        Achievements
    }
    public Type type;

    /// <summary>
    /// The handler is added on enable and removed on disable, so showing the menu again never
    /// stacks handlers. A tk2dUIItem must be on this object.
    /// </summary>
    void OnEnable()
    {
        tk2dUIItem obj = GetComponent<tk2dUIItem>();

        obj.OnClick += OnClick;
    }

    void OnDisable()
    {
        tk2dUIItem obj = GetComponent<tk2dUIItem>();

        obj.OnClick -= OnClick;
    }

    void OnClick()
    {
        if (type == Type.Resume)
        {
			Pause.TogglePause(false);
			//show hearts lives and coins
			GameHUD.manager.uiHearts.SetActive(true);
			GameHUD.manager.uiUpperLeft.SetActive(true);
			GameHUD.manager.uiUpperRight.SetActive(true);
			GameHUD.manager.uiLowerRight.SetActive(true);
			GameHUD.manager.uiLowerLeft.SetActive(true);
			// The pause screen is hidden through the static manager, which PauseScreen.Awake must
			// already have set.
			PauseScreen.manager.gameObject.SetActive(false);
        }
        if (type == Type.Settings)
        {
            PauseScreen.manager.pauseScreen.SetActive(false);
            PauseScreen.manager.settingsScreen.SetActive(true);
        }
        if (type == Type.Quit)
        {
            // Quit and Replay make the same call, so they differ only in how the LoadMap on each
            // button is set up.
            GetComponent<LoadMap>().Activate();
        }
        if (type == Type.Replay)
        {
            GetComponent<LoadMap>().Activate();
        }
        if (type == Type.Achievements)
        {
        }
    }
}
