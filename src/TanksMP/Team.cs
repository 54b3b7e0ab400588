using UnityEngine;

namespace TanksMP
{
	/// <summary>
	/// Team class.
	/// </summary>
	[System.Serializable]
	public class Team{
		/// <summary>
		/// Serializable, so each team's fields can be set in the Inspector.
		/// </summary>
		public string name;
		public Material material;
		public Transform spawn;
	}
}
