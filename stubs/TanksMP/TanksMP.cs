// Stands in for the Tanks Multiplayer kit's Player and GameManager (namespace TanksMP); the kit's
// other scripts in src/TanksMP are the game's. Teams are indices.
using UnityEngine;

namespace TanksMP
{
    public class Player : Photon.PunBehaviour
    {
        /// <summary>Seconds between two shots.</summary>
        public float fireRate = 0.75f;
        /// <summary>Set on players this client drives offline (bots), not on the local human.</summary>
        public bool offlineIsMine;

        float nextFire;

        public PhotonView GetView() => GetComponent<PhotonView>();

        /// <summary>Fires towards direction (zero: straight ahead) unless still reloading.</summary>
        public void Shoot(Vector2 direction)
        {
            if (Time.time < nextFire)
                return;
            nextFire = Time.time + fireRate;
            Debug.Log("[shoot] " + name);
        }
    }

    public class GameManager : MonoBehaviour
    {
        static GameManager instance;

        public int teamCount = 2;

        void Awake()
        {
            instance = this;
        }

        public static GameManager GetInstance() => instance;

        /// <summary>The team with the fewest players in the room (the first of equals).</summary>
        public int GetTeamFill()
        {
            int best = 0;
            for (int i = 1; i < teamCount; i++)
                if (PhotonNetwork.room.GetSize(i) < PhotonNetwork.room.GetSize(best))
                    best = i;
            return best;
        }
    }
}
