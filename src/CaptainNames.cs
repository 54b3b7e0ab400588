/// <summary>
/// Order matches the indices SelectedCaptain saves (Shrimp 0 to Shark 5).
/// </summary>
public enum CaptainNames {
    Shrimp,
    Clownfish,
    SeaTurtle,
    Dolphin,
    Octopus,
    Shark
}
