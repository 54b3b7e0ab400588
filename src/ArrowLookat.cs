/*
 * Turns this object each frame to ease toward facing Target, when one is set. EnableArrow sets the
 * target and shows the object; HideArrow deactivates it, which also stops the turning.
 */
using UnityEngine;

public class ArrowLookat : MonoBehaviour {

    public Transform Target;
    Transform Tr;

	void Start ()
    {
        Tr = transform;	
	}
	
	void Update ()
    {
		if(Target != null)
        {
            Quaternion RotGoal = Quaternion.LookRotation(Target.position - Tr.position);
            Tr.rotation = Quaternion.Slerp(Tr.rotation, RotGoal, Time.deltaTime * 4);
        }
	}

    public void EnableArrow(Transform Tar)
    {
        Target = Tar;
        gameObject.SetActive(true);
    }
    public void HideArrow()
    {
        gameObject.SetActive(false);
    }
}
