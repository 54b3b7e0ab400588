/*
 * Reports a special-offer event to FirebaseManager each time this object is enabled.
 */
using UnityEngine;


public class SpecialOfferHelper : MonoBehaviour {
    private void OnEnable() {
        FirebaseManager.Instance.SpecialOffer();
    }
}
