/*
 * Turns a SceneName value into the string used for reporting; each listed scene maps to its own
 * name.
 */
using UnityEngine;

public class PPSceneTracking : MonoBehaviour 
{
    public static string getSceneString(SceneName scene)
    {
        string reportEvent = string.Empty;
        switch (scene)
        {
            case SceneName.Arcade:
                reportEvent = "Arcade";
                break;
            case SceneName.Browse:
                reportEvent = "Browse";
                break;
            case SceneName.CreateEditorMulti:
                reportEvent = "CreateEditorMulti";
                break;
            case SceneName.MyProjects:
                reportEvent = "MyProjects";
                break;
            case SceneName.TitleScreen:
                reportEvent = "TitleScreen";
                break;
            case SceneName.User:
                reportEvent = "User";
                break;
            // Unlisted SceneName values report as TitleScreen, so a new scene needs its own case
            // to be told apart in reports.
            default:
                reportEvent = "TitleScreen";
                break;
        }

        return reportEvent;
    }
}
