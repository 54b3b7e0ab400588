/*
 * Each time the object is enabled, a coroutine waits 3.6 seconds and then deactivates it again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Disabler : MonoBehaviour {


    void OnEnable() {
        StartCoroutine(timer());
    }

    void OnDisable() {
    }


    private void Update() {
        
    }

    IEnumerator timer() {
        yield return new WaitForSeconds(3.6f);
        gameObject.SetActive(false);
    }
}
