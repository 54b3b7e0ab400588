/*
 * Plays a random footstep clip through the shared AudioManager when called.
 */
using UnityEngine;

public class AnimatorCatchEvents : MonoBehaviour
{
    public void Play_FX_FootSteps()
    {
        AudioManager.Instance.PlayRandomSingleShot(AudioManager.Instance.Audio_FootSteps);
    }
}
