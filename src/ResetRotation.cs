/*
 * Each frame, sets every listed transform to the world rotation the first one had at Awake.
 */
using UnityEngine;

public class ResetRotation : MonoBehaviour {

	public Transform[] Items;

	Quaternion defaultRot = Quaternion.identity;

	void Awake(){
		// With an empty array, the default rotation stays identity.
		if(Items.Length > 0){
			defaultRot = Items[0].rotation;
		}
	}

	void LateUpdate(){
		for (int i = 0; i < Items.Length; i++) {
			Items[i].rotation = defaultRot;
		}
	}

}
