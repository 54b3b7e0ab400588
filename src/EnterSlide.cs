using UnityEngine;

public class EnterSlide : MonoBehaviour {

    public MegaTrainFollow TargetSlide;
    public bool IsRacingSlide;

	// Use this for initialization
	void Start () {
		
	}
}
