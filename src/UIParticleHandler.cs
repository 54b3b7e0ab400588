/*
 * Fires bursts of UI particles from a fixed pool, taking them in round-robin order, so the oldest
 * particles are reused once the pool wraps. Each one is reset, placed at Pos, given the chosen
 * sprite and an optional Target, then turned to a fan-out angle and enabled.
 */
using UnityEngine;

public class UIParticleHandler : MonoBehaviour
{
	public enum sprites
	{
		Coin,
		Diamond,
		Star,
		Feather,
		Puzzle
	}

	public static UIParticleHandler Instance;

	public Sprite Coin;
	public Sprite Diamond;
	public Sprite Star;
	public Sprite Feather;
	public Sprite Puzzle;



	public Particle[] Particles;
	public int CurrentParticle;

	void Awake()
	{
		Instance = this;
	}

	public void ShowParticles(sprites spr, int Amount, Vector2 Pos, Transform Target = null)
	{
		for (int i = 0; i < Amount; i++) {
			// This is integer division: Amount 7 gives 51, not 51.4, and Amount over 360 gives 0.
			// Amount 0 never enters the loop.
			float StepAngle = 360 / Amount;
			// When Amount exceeds the pool size, the extra iterations do nothing.
			if (i < Particles.Length) {
				//init
				Particles[CurrentParticle].Reset();
				Particles[CurrentParticle].Tr.position = Pos;
				Particles[CurrentParticle].Target = Target;
				//get sprite
				if (spr == sprites.Coin) {
					Particles[CurrentParticle].img.sprite = Coin;
				}
				if (spr == sprites.Diamond) {
					Particles[CurrentParticle].img.sprite = Diamond;
				}
				if (spr == sprites.Star) {
					Particles[CurrentParticle].img.sprite = Star;
				}
				if (spr == sprites.Feather) {
					Particles[CurrentParticle].img.sprite = Feather;
				}
				if (spr == sprites.Puzzle) {
					Particles[CurrentParticle].img.sprite = Puzzle;
				}
				//Rotation
				Particles[CurrentParticle].Tr.Rotate(0, 0, (StepAngle * (i + 1)) + Random.Range(-10, 10));
				//Enable
				Particles[CurrentParticle].gameObject.SetActive(true);
				CurrentParticle++;
			}

			if (CurrentParticle >= Particles.Length) {
				CurrentParticle = 0;
			}
		}
	}
}
