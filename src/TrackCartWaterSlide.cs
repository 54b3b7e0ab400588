using ZenFulcrum.Track;

/// <summary>
/// The cart of the slide race: a TrackCart that starts on the track PlayerSpawner gives it.
/// </summary>
public class TrackCartWaterSlide : TrackCart
{
}
