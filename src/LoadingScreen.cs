/*
 * Shows and hides one loading panel through a static Instance that the last object to wake sets.
 */
using UnityEngine;

public class LoadingScreen : MonoBehaviour
{
    public static LoadingScreen Instance;

    public GameObject Loading_Panel;

    void Awake()
    {
        Instance = this;
    }

    public void ShowLoadingScreen()
    {
        Loading_Panel.SetActive(true);
    }

    public void HideLoadingScreen()
    {
        Loading_Panel.SetActive(false);
    }
}
