/*
 * Pulses a UI object's scale between its original localScale and that scale times Size, moving at
 * Speed per second and turning round within 0.025 of either end. In Endless mode it runs forever;
 * otherwise Setup disables it until Pulse5 or SinglePulse enables it. Pulse5 keeps pulsing for
 * over five seconds and stops at full size, while SinglePulse stops after one trip to the Size end
 * and back. Disabling restores the original scale.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIScaler : MonoBehaviour
{
	private Image IMG;
	private Transform TR;
	private Vector3 ls;
	private bool S;
	public bool Endless;
	public float Size = 0.1f;
	public float Speed = 2f;
	private float tim;
	public bool SinglePulseBool;
	private bool Pulse_5;
	private bool Pulse_Single;
	public bool Shrink;
	private float Dis1;
	private float Dis2;
	private bool SetupDone = false;

	void Awake()
	{
		Setup();
	}

	void Setup()
	{
		if (!SetupDone) {
			TR = transform;
			IMG = GetComponent<Image>();
			// ls is captured only once, guarded by SetupDone, so later pulses start from the real
			// original size and not a mid-pulse one.
			ls = transform.localScale;

			if (!Endless) {
				this.enabled = false;
			}

			SetupDone = true;
		}
	}

	void Update()
	{
		if (Shrink) {
			TR.localScale = Vector3.MoveTowards(TR.localScale, ls, Time.deltaTime * Speed);

		} else {
			TR.localScale = Vector3.MoveTowards(TR.localScale, ls * Size, Time.deltaTime * Speed);
		}

		Dis1 = Vector3.Distance(TR.localScale, ls);
		Dis2 = Vector3.Distance(TR.localScale, ls * Size);

		if (Dis1 < 0.025f) {
			Shrink = false;
		}

		if (Dis2 < 0.025f) {
			Shrink = true;
		}


		if (Pulse_5) {
			tim += Time.deltaTime;
			if (tim > 5 && Dis1 < 0.025f) {
				tim = 0;
				TR.localScale = ls;
				this.enabled = false;
			}
		}

		if (Pulse_Single) {
			if (Dis2 < 0.025f) {
				SinglePulseBool = true;
			}
			if (SinglePulseBool && Dis1 < 0.025f) {
				TR.localScale = ls;
				Pulse_Single = false;
				SinglePulseBool = false;
				this.enabled = false;
			}
		}
	}

	void OnDisable()
	{
		TR.localScale = ls;
	}

	public void Pulse5()
	{
		Setup();

		if (TR == null) {
			TR = transform;
		}

		TR.localScale = ls;
		Pulse_5 = true;
		tim = 0;
		this.enabled = true;
	}

	public void SinglePulse()
	{
		Setup();

		if (TR == null) {
			TR = transform;
		}

		TR.localScale = ls;
		Pulse_Single = true;
		tim = 0;
		this.enabled = true;
	}
}
