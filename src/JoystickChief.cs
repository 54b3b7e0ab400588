using UnityEngine;

/// <summary>
/// The on-screen movement stick. Power is how far it is pushed, 0 at rest to 1 at the rim, read
/// from the Horizontal and Vertical axes.
/// </summary>
public class JoystickChief : MonoBehaviour {

    public float Power {
        get {
            Vector2 stick = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
            return Mathf.Clamp01(stick.magnitude);
        }
    }
}
