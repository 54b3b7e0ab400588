/*
 * Holds the inspector-edited lists of captain and boat skins, each with stats and shop prices, and
 * exposes the component through a static Instance set in Awake so other scripts can read them.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class SkinCaptain {
    [Header("Personalia")]
    public CaptainNames name;
    public int level;
    public Sprite image;
    [Header("Stats")]
    public float health;
    public float speed, fireRate, damage;
    public bool UnlockWithVideo;
    [Header("Shop")]
    public int cashPrice = 100;
    public int bubblesPrice = 30;

}
[System.Serializable]
public class SkinBoat {
    [Header("Personalia")]
    public BoatNames name;
    public Sprite image;
    [Header("Stats")]
    public float health;
    public float speed, fireRate;
    [Header("Shop")]
    public int cashPrice;
    public int bubblesPrice;
    public bool UnlockWithVideo;
}
public class GameHandlerOnline : MonoBehaviour {
    public static GameHandlerOnline Instance;

    public SkinCaptain[] Captains;
    public SkinBoat[] Boats;

    void Awake() {
        // The most recently awakened instance wins, and reads made before any Awake find Instance
        // null.
        Instance = this;
    }

}
