/*
 * Loads the "MainMenu" scene by name when LoadMainMenu is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuBtn : MonoBehaviour
{
    GameObject loadingScreen;

    public void LoadMainMenu()
    {
        Application.LoadLevel("MainMenu");
    }
}
