/*
 * A pop-up window that registers with the arcade manager's end screens when that manager exists.
 * On Close it animates out, restores the HUD, unpauses and destroys itself after 0.5 s.
 */
using UnityEngine;
using System.Collections;

public class MapWindow : MonoBehaviour
{
    private bool pressed = false;

    public Animator animator;

    public MapWindow()
    {

    }

    void Awake()
    {
        if (ArcadeGameStart.manager != null)
        {
            ArcadeGameStart.manager.gameEndScreens.Add(gameObject);
        }
    }

    public void Close()
    {
        // pressed lets Close take effect only once.
        if (!pressed)
        {
            pressed = true;
            animator.Play("Disable");
            StartCoroutine("Destroy");
            GameHUD.manager.ShowAll();
            GameHUD.manager.HideUpperLeft();
            Pause.TogglePause(false);
        }
    }

    IEnumerator Destroy()
    {
        yield return new WaitForSeconds(0.5f);
        Destroy(gameObject);
    }
}
