/*
 * Empty component: Start and Update do nothing.
 */
using UnityEngine;

public class CharacterConyroller : MonoBehaviour
{
    void Start ()
    {
    }
	
	void Update () {
		
	}
}
