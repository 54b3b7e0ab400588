/*
 * When the last piece in BuildController's lastTrack list collides, the controller bulldozes it.
 */
using UnityEngine;

public class SpawnAble : MonoBehaviour {
    private void OnCollisionEnter(Collision collision) {
        if (FindObjectOfType<BuildController>().lastTrack[FindObjectOfType<BuildController>().lastTrack.Count - 1] == gameObject) {
            FindObjectOfType<BuildController>().Bulldoze();
        } 
    }
}
