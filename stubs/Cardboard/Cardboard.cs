// Stands in for the Google Cardboard VR SDK's Cardboard component: OnBackButton is raised when the
// back key (Escape) goes down.
using System;
using UnityEngine;

public class Cardboard : MonoBehaviour
{
    public event Action OnBackButton;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            OnBackButton?.Invoke();
    }
}
