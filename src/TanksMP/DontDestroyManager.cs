/*
 * Keeps the first instance alive across scene loads and destroys the whole GameObject of any later
 * copy.
 */
using UnityEngine;

namespace TanksMP
{
	/// <summary>
	/// Dont destroy manager.
	/// </summary>
	public class DontDestroyManager : MonoBehaviour
	{
		private static DontDestroyManager instance;

		private void Awake(){

			if(instance == null){

				instance = this;
				DontDestroyOnLoad (gameObject);
			} else if (instance != this) {
				Destroy (gameObject);
			}
		}
	}
}
