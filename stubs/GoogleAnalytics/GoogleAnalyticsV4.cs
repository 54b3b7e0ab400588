// Stands in for the Google Analytics v4 plugin: the scene's GoogleAnalyticsV4 object writes each
// screen to the log as "[analytics] screen <name>".
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public static GoogleAnalyticsV4 instance;

    void Awake()
    {
        instance = this;
    }

    public void LogScreen(string title)
    {
        Debug.Log("[analytics] screen " + title);
    }
}
