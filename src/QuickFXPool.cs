/*
 * Exposes a serialized array of particle systems through one shared static instance.
 */
using UnityEngine;

public class QuickFXPool : MonoBehaviour {

    public static QuickFXPool Instance;

    [SerializeField]
    private ParticleSystem[] FXPool;
    private int currentIndex;

    void Awake(){
        // Later copies destroy their whole GameObject, so the first one stays.
        if (Instance == null)
            Instance = this;
        else
            Destroy (gameObject);
    }

    public void PlayFX (Transform playPos){

    }
}
