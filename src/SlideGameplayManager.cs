using UnityEngine;

/// <summary>
/// Flags that carry over between the water park and the slide gameplay scenes.
/// </summary>
public class SlideGameplayManager : MonoBehaviour
{
    public static bool LoadedFromWaterPark;
    public static bool OpenSlideSelectionMenu;
}
