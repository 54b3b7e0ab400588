/*
 * Keeps itself alive across scene loads and, after each load, gives every active Button an
 * AudioSource and an onClick listener that plays the click clip at full volume.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonCLick : MonoBehaviour
{
    public AudioClip click;

    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {

    }

    void OnLevelWasLoaded(int level)
    {
        Button[] buttons = FindObjectsOfType<Button>();

        foreach (Button b in buttons)
        {
            b.gameObject.AddComponent<AudioSource>();
            AudioSource audioSource = b.GetComponent<AudioSource>();
            b.onClick.AddListener(() => audioSource.PlayOneShot(click, 1f));
        }
    }
}
