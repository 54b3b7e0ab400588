/*
 * Moves a train forward on its local axis at a random speed, destroys it after 24 seconds, and
 * ends the crossing game when it hits the player.
 */
using UnityEngine;

public class TrainTest : MonoBehaviour
{
    private float speed = 7;
    private float timer = 24;

    private void Start()
    {
        var trainId = Random.Range(0, 12);
        // The integer overload gives 5 to 14. A trainId of 5, one chance in 12, replaces this with
        // 23.
        speed = Random.Range(5, 15);

        if (trainId == 5)
        {
            speed = 23;
        }
    }

    private void Update()
    {
        timer -= Time.deltaTime;
        transform.Translate(Vector3.forward * (Time.deltaTime * speed));
        if (timer <= 0) Destroy(gameObject);
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.name.Contains("Train")) collision.gameObject.GetComponent<TrainTest>().speed = 9;
        if (collision.gameObject.name.Contains("Player"))
            FindObjectOfType<CrossyRoadManager>().GameOver();
    }
}
