/*
 * Ends the crossing game by showing GameOverPanel; nothing here hides it.
 */
using UnityEngine;

public class CrossyRoadManager : MonoBehaviour
{
    public GameObject GameOverPanel;

    public void GameOver()
    {
        GameOverPanel.SetActive(true);
    }
}
