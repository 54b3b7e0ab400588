/*
 * Spins the object about the world Y axis and bobs it around its start position, while a
 * self-restarting coroutine picks a new spin rate after each random wait.
 */
using UnityEngine;
using System.Collections;

public class Floater : MonoBehaviour {

    public float degreesPerSecond = 15.0f;
    public float amplitude = 0.1f;
    public float frequency = 1f;

    // Position Storage Variables
    Vector3 posOffset = new Vector3();
    Vector3 tempPos = new Vector3();

    private void Start() {
        posOffset = transform.position;
        StartCoroutine(turn());

        amplitude = Random.Range(0.04f, 0.14f);
        frequency = Random.Range(0.9f, 1.14f);
    }
    // Update is called once per frame
    void Update() {
        transform.Rotate(new Vector3(0f, Time.deltaTime * degreesPerSecond, 0f), Space.World);

        // Float up/down with a Sin()
        tempPos = posOffset;
        // One full bob takes 2 / frequency seconds (2 s at frequency 1), rising and falling by up
        // to amplitude around the start height.
        tempPos.y += Mathf.Sin(Time.fixedTime * Mathf.PI * frequency) * amplitude;

        transform.position = tempPos;
    }

    IEnumerator turn() {
        degreesPerSecond = Random.Range(10, -10);
        yield return new WaitForSeconds(Random.Range(0.3f, 1.6f));
        StartCoroutine(turn());
    }

}
