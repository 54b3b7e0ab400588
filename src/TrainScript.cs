/*
 * Spawns a random train prefab as a child of this object at random intervals; the train faces
 * forward or turned around depending on isLeft.
 */
using UnityEngine;

public class TrainScript : MonoBehaviour
{
    public bool isLeft;
    public GameObject train;
    private bool trainIsMoving;

    private float timer;

    private void Start()
    {
        // The integer overload makes the first spawn come after 0 or 1 second. With 1, the else
        // branch reads train first, so train must already be set.
        timer = Random.Range(0, 2);
    }

    // Update is called once per frame
    private void Update()
    {
        timer -= Time.deltaTime;

        if (timer <= 0)
        {
            trainIsMoving = true;
            // The float overload spaces later spawns 3.5 to 10 seconds apart.
            timer = Random.Range(3.5f, 10f);
            SpawnTrain();
        }
        else
        {
            if (train.transform.position.z >= 36.2f && !isLeft) trainIsMoving = false;
        }
    }

    private void SpawnTrain()
    {
        // Picks one of Train0 to Train4 from Resources.
        var trainID = Random.Range(0, 5);

        if (isLeft)
        {
            // Turning the spawner itself makes the new child face the other way.
            transform.rotation = Quaternion.AngleAxis(180, Vector3.up);
            train = Instantiate(
                    Resources.Load("Train" + trainID),
                    transform.position,
                transform.rotation,
                    transform)
                as GameObject;
        }
        else if (!isLeft)
        {
            train = Instantiate(
                    Resources.Load("Train" + trainID),
                    transform.position,
                    Quaternion.identity,
                    transform)
                as GameObject;
        }
    }
}
