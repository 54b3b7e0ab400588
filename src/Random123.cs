using UnityEngine;

public class Random123 : MonoBehaviour {

    public GameObject t;
    float tim = 3f;
	void Start () {
        // Float overload, so the delay is between 1 and 3.2 seconds.
        tim = Random.Range(1, 3.2f);
	}
	
	// Update is called once per frame
	void Update () {
         tim= tim-Time.deltaTime;
        if(tim<=0)
        {
            t.SetActive(true);
        }
	}
}
