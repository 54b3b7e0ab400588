/*
 * Shows a rewarded video when Space is released and writes the outcome to a UI text, through
 * callbacks handed to VideoAdHandler.
 */
using UnityEngine;
using UnityEngine.UI;

public class Test : MonoBehaviour
{
	public static Test Instance;

	public Text RewardVideoText;

	private void Awake()
	{
		Instance = this;
	}

	void Start ()
	{
		RewardVideoText.text = "Reward video status: ";
	}

	void Update ()
    {
		//To open reward video on Space bar press.
		if (Input.GetKeyUp (KeyCode.Space)) 
		{
			// If no video is loaded, this only requests one and neither callback runs, so the
			// status text stays as it was.
			VideoAdHandler.Instance.ShowRewardVideo (GiveReward,GiveNoReward);		
		}
    }

	public void GiveReward()
	{
		RewardVideoText.text = "Reward video status: ONCOMPLETE Reward has been given!";
	}

	public void GiveNoReward()
	{
		RewardVideoText.text = "Reward video status: ONFAILED Reward has not been given!";
	}
}
