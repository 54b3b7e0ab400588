/*
 * Plays the attached DOTweenAnimation forward or backward, from code or with the Q and W keys.
 */
using UnityEngine;
using DG.Tweening;

public class TweenHandler : MonoBehaviour
{

    [HideInInspector]
    public DOTweenAnimation dot;

    private void Awake()
    {
        // Needs a DOTweenAnimation on the same GameObject.
        dot = GetComponent<DOTweenAnimation>();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Q))
        {
            MoveToTaskBar();
        }

        if (Input.GetKeyDown(KeyCode.W))
        {
            MoveUp();
        }
    }

    public void MoveToTaskBar()
    {
        dot.DOPlayForward();
    }

    public void MoveUp()
    {
        dot.DOPlayBackwards();
    }
}
