using UnityEngine;

/// <summary>
/// Holds every tube's data asset and finds one by its BoatName.
/// </summary>
public class Database : MonoBehaviour
{
    public static Database Instance;

    public BoatDataObject[] Boats;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Returns null when no tube has that name.
    /// </summary>
    public BoatDataObject GetBoat(string boatName)
    {
        foreach (BoatDataObject boat in Boats)
        {
            if (boat != null && boat.BoatName == boatName)
            {
                return boat;
            }
        }
        return null;
    }
}
