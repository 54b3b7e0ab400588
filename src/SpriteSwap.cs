/*
 * Every five seconds, puts a random sprite into the SpriteRenderer and/or Image and a random
 * texture into the RawImage, as the Use flags choose. With EndlessSwamp off, Start disables the
 * component so Update never runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteSwap : MonoBehaviour
{
	Image IMG;
	SpriteRenderer SR;
	RawImage RI;
	public Sprite[] sprites;
	public Texture[] textures;

	public bool UseSpriteRenderer;
	public bool UseRawImage;
	public bool EndlessSwamp = true;
	public bool UseImageComponent = true;


	float tim;

	// Use this for initialization
	void Start()
	{
		IMG = GetComponent<Image>();
		SR = GetComponent<SpriteRenderer>();
		RI = GetComponent<RawImage>();

		if (!EndlessSwamp) {
			this.enabled = false;
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		tim += Time.deltaTime;
		if (tim > 5) {
			tim = 0;
			SwapSprite();
		}
	}

	void SwapSprite()
	{
		if (UseSpriteRenderer) {
			// Integer Random.Range excludes its top value, so any index from 0 to Length-1 can be
			// picked.
			SR.sprite = sprites[Random.Range(0, sprites.Length)];
		}

		if (UseImageComponent) {
			IMG.sprite = sprites[Random.Range(0, sprites.Length)];
		}

		if (UseRawImage) {
			RI.texture = textures[Random.Range(0, textures.Length)];
		}
	}
}
