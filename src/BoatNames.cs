/// <summary>
/// Order matches the indices BoatSelectionHandler saves (Row 0 to Goldenboat 9).
/// </summary>
public enum BoatNames {
    Row,
    Airmattress,
    Pizza,
    Surfboard,
    Hovercraft,
    Bath,
    Rocket,
    Shark,
    Lifeguard,
    Goldenboat
}
