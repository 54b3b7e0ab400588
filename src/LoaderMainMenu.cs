/*
 * Loads scenes from the menu side. In the "splash" scene it loads "MainMenu" after 2 seconds. Tut
 * shows temp1 when PlayerPrefs "frstTimeGame2" equals 8. Otherwise it plays the loading animation,
 * shows the loading panel and loads "Waterpark2.0" after 2 seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoaderMainMenu : MonoBehaviour
{
    public GameObject temp1;

    void Awake()
    {
        if(Application.loadedLevelName == "splash")
        StartCoroutine(Load_MainMenu());
    }

    public void Tut()
    {
        if (PlayerPrefs.GetInt("frstTimeGame2") == 8)
        {
            temp1.SetActive(true);
        }
        else
        {
            FindObjectOfType<MenuHandler>().gameObject.GetComponent<Animation>().Play("loading_fill");
            SoundManager.Instance.ButtonClickSound();
            FindObjectOfType<MenuHandler>().Loading_Panel.SetActive(true);
            StartCoroutine(Load_Level());
        }
    }

    IEnumerator Load_Level()
    {
        yield return new WaitForSeconds(2);
        Application.LoadLevel("Waterpark2.0");
        StopCoroutine("Load_Level");
    }
    IEnumerator Load_MainMenu()
    {
        yield return new WaitForSeconds(2);
        Application.LoadLevel("MainMenu");
    }
}
