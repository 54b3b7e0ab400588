/// <summary>
/// The diver's state: start before the first plank landing, air once NewRound has launched a jump.
/// </summary>
public enum JumpCondition
{
    start,
    air
}
