/*
 * Spawns bots over Photon only when PlayerPrefs "TM_networkMode" is 2; otherwise Awake disables
 * the component, so Start never runs. Start waits a second, then creates maxBots random prefabs at
 * the origin, 0.25 seconds apart.
 */
using System.Collections;
using UnityEngine;

namespace TanksMP
{
	/// <summary>
	/// Bot spawner.
	/// </summary>
	public class BotSpawner : Photon.PunBehaviour
	{
		public int maxBots;
		public GameObject[] prefabs;

		private void Awake(){
			if (PlayerPrefs.GetInt ("TM_networkMode") != 2) {
				enabled = false;
				return;
			}

			enabled = true;
		}

		private IEnumerator Start(){

			yield return new WaitForSeconds (1f);

			for (var i = 0; i < maxBots; i++) {
				int randIndex = Random.Range (0, prefabs.Length);
				var bot = PhotonNetwork.Instantiate(prefabs[randIndex].name, Vector3.zero, Quaternion.identity, 0);
				var player = bot.GetComponent<Player> ();
				player.GetView ().SetTeam (GameManager.GetInstance ().GetTeamFill ());
				// Each bot gets GameManager's chosen team and is counted in that team's room size.
				PhotonNetwork.room.AddSize (player.GetView ().GetTeam (), 1);

				yield return new WaitForSeconds (0.25f);
			}
		}
	}
}
