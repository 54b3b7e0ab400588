using UnityEngine;

/// <summary>
/// Runs the first-play tutorial. The stages follow the order the game reaches them; each
/// NextTutorialStage call names the stage its caller finishes, so a stage is only left from itself.
/// </summary>
public class TutorialHandler : MonoBehaviour
{
	public static TutorialHandler Instance;

	public enum TutorialStates
	{
		Joystick,
		Jump,
		EnterSlide,
		SelectBoat,
		FinishSlide,
		ShowRaceMenu,
		SelectRace,
		SelectRaceBoat,
		FinishRaceSlide,
		SelectCharacter
	}

	[HideInInspector] public bool Tutorial;
	[HideInInspector] public TutorialStates TutorialState;

	void Awake()
	{
		Instance = this;
		// Once finished, the tutorial stays off on every later launch.
		Tutorial = PlayerPrefs.GetInt("TutorialDone") == 0;
		TutorialState = TutorialStates.Joystick;
	}

	public void NextTutorialStage(TutorialStates state)
	{
		if (!Tutorial || TutorialState != state)
			return;

		if (state == TutorialStates.SelectCharacter) {
			Tutorial = false;
			PlayerPrefs.SetInt("TutorialDone", 1);
			Debug.Log("Tutorial finished");
		} else {
			TutorialState = state + 1;
			Debug.Log("Tutorial stage: " + TutorialState);
		}
	}
}
