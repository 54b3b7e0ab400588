/*
 * Loads build scene 0 whenever the attached Cardboard component raises OnBackButton.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BackButton : MonoBehaviour {

    private void Start() {
    	GetComponent<Cardboard>().OnBackButton += delegate {
            SceneManager.LoadScene(0);
        };
    }
}
