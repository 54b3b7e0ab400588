// Stands in for the maker's cross-promotion package: Show opens its "more games" panel.
using UnityEngine;

namespace WelbeVel.MoreGames
{
    public class MoreGamesManager : MonoBehaviour
    {
        public static MoreGamesManager Instance;

        public GameObject panel;

        void Awake()
        {
            Instance = this;
        }

        public void Show()
        {
            panel.SetActive(true);
            Debug.Log("[ad] more games shown");
        }
    }
}
