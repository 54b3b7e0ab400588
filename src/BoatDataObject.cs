using System;
using UnityEngine;


/// <summary>
/// Asset holding a tube's name, price and base stats.
/// </summary>
[Serializable]
[CreateAssetMenu(fileName = "BoatData", menuName = "WaterSlide/BoatData", order = 2)]
public class BoatDataObject : ScriptableObject
{
    /// <summary>
    /// Also the PlayerPrefs key of its ownership and upgrade levels.
    /// </summary>
    public string BoatName;
    public string UIName;
    public bool IsIAP;
    public float IAPPrice;
    public int Price;
    public float MaxSpeed;
    public float Durability;
    public float Handling;


    /// <summary>
    /// Cost of the upgrade from level to level + 1; levels run 0 to 2, so costs are 100, 200 and 300.
    /// </summary>
    public static int GetUpgradeCost(int level)
    {
        return 100 * (level + 1);
    }
}
