using UnityEngine;

/// <summary>
/// Counts rides in PlayerPrefs; the achievement is unlocked on the ride that reaches
/// BumperCarRidesGoal.
/// </summary>
public class mp_AchievementController : MonoBehaviour
{
    public int BumperCarRidesGoal = 10;

    public void BumperCarRide()
    {
        int rides = PlayerPrefs.GetInt("BumperCarRides", 0) + 1;
        PlayerPrefs.SetInt("BumperCarRides", rides);

        if (rides == BumperCarRidesGoal)
        {
            PlayerPrefs.SetInt("BumperCarAchievement", 1);
        }
    }
}
