/*
 * Manages two lists of skins, boats and characters, and shows, selects and unlocks them. Unlock
 * flags and selections are kept in PlayerPrefs under keys built from PlayerprefName plus an index.
 * SetArray must be called first to point CurrentArray and PlayerprefName at one list, and the
 * other methods work on whichever list is current. SelectSkin is the hub: for an unlocked index it
 * shows only that item and saves the selection; otherwise it records a video unlock or spends gold
 * and calls UnlockSkin, which calls SelectSkin again. Start restores both saved selections in turn
 * while Startup is set.
 */
using UnityEngine;
using Firebase.Analytics;
using UnityEngine.UI;

public class SkinsHandler : MonoBehaviour
{
	public static SkinsHandler Instance;

	ArrayTypes ArrayType;

	public enum ArrayTypes
	{
		Boats,
		Characters
	}

	public Sprite CamImg;
	public Sprite ThumbImg;
	public Sprite CoinImg;
	public Image PurchaseOptionsImage;

	public Skin[] Skins;
	public Skin[] Characters;

	public Skin[] CurrentArray;

	/// <summary>
	/// True until Start finishes, so the two restores in Start hide no menu and play no sound,
	/// particles or slide entry.
	/// </summary>
	bool Startup;

	string PlayerprefName;

	public int SelectedItem;

	void Awake()
	{
		Instance = this;

		//manual unlock of free skins so that we can change values but player doesnt need to re-play the game if cheated
		PlayerPrefs.SetInt("CharacterUnlocked_0", 1);
		PlayerPrefs.SetInt("BoatUnlocked_0", 1);

		Startup = true;
	}

	// Use this for initialization
	void Start()
	{
		HideAllSkins();

		SetArray(ArrayTypes.Boats);
		// The key here is "SelectedBoat"; an unset key reads 0, the free skin unlocked in Awake,
		// so a first run selects item 0.
		SelectSkin(PlayerPrefs.GetInt("Selected" + PlayerprefName));

		// Characters are restored last, so CurrentArray points at the character list until a menu
		// calls SetArray again.
		SetArray(ArrayTypes.Characters);
		SelectSkin(PlayerPrefs.GetInt("Selected" + PlayerprefName));
		Startup = false;
	}

	public void HideAllSkins()
	{
		for (int i = 0; i < Skins.Length; i++) {
			Skins[i].Hide();
		}
		for (int i = 0; i < Characters.Length; i++) {
			Characters[i].Hide();
		}
	}

	public void SetArray(ArrayTypes AT)
	{
		ArrayType = AT;

		if (AT == ArrayTypes.Boats) {
			CurrentArray = Skins;
			PlayerprefName = "Boat";
		}
		if (AT == ArrayTypes.Characters) {
			CurrentArray = Characters;
			PlayerprefName = "Character";
		}
	}

	/// <summary>
	/// Hides and relabels every item of the current array.
	/// </summary>
	public void DisableAllSkins()
	{
		//hide all
		for (int i = 0; i < CurrentArray.Length; i++) {
			if (i < CurrentArray.Length) {
				CurrentArray[i].Hide();
				// The flag key reads like "BoatUnlocked_3"; a missing key reads 0 and counts as
				// locked.
				if (PlayerPrefs.GetInt(PlayerprefName + "Unlocked_" + i) == 1) {
					CurrentArray[i].Txt_Price.text = "Select";
				} else {
					CurrentArray[i].Txt_Price.text = CurrentArray[i].GoldPrice + "";
				}
			}
		}
	}

	public void SetSkinButtons()
	{
		// There are three button states. Unlocked shows the thumb sprite and Select, a video item
		// shows the camera sprite and Video, and any other item shows the coin sprite and its gold
		// price.
		for (int i = 0; i < CurrentArray.Length; i++) {
			if (i < CurrentArray.Length) {
				//show selected one
				CurrentArray[i].SkinImg.sprite = CurrentArray[i].SkinSprite;

				if (PlayerPrefs.GetInt(PlayerprefName + "Unlocked_" + i) == 1) {
					CurrentArray[i].SkinBtnImg.sprite = ThumbImg;
					CurrentArray[i].Txt_Price.text = "";
					CurrentArray[i].SelectUnlockButtonText.text = "Select";
				} else {
					if (CurrentArray[i].UnlockWithVideo) {
						CurrentArray[i].SkinBtnImg.sprite = CamImg;
						CurrentArray[i].Txt_Price.text = "Video";
						CurrentArray[i].SelectUnlockButtonText.text = "Unlock";
					} else {
						CurrentArray[i].SkinBtnImg.sprite = CoinImg;
						CurrentArray[i].Txt_Price.text = CurrentArray[i].GoldPrice + "";
						CurrentArray[i].SelectUnlockButtonText.text = "Unlock";
					}
				}
			}
		}
	}

	public void TryUnlockItem(int ID)
	{
		// Stored so the purchase menu and the gold or IAP handlers act on the same index.
		SelectedItem = ID;
		Debug.Log(ID);
		//test if selected item is unlocked
		if (PlayerPrefs.GetInt(PlayerprefName + "Unlocked_" + ID) == 1) {
			SelectSkin(ID);
		} else {
			// For a locked item, the purchase menu previews its sprite; UIHandler skips showing
			// that menu during the tutorial.
			PurchaseOptionsImage.sprite = CurrentArray[ID].SkinSprite;
			UIHandler.Instance.ShowSelectPurchaseMenu();
		}
	}

	public void PurchaseWithGoldSelectedItem()
	{
		// Routes through SelectSkin, which spends gold only if the item is still locked and is not
		// a video item.
		SelectSkin(SelectedItem);
	}

	public void PurchaseWithIAPSelectedItem()
	{
		// The index is kept in PlayerPrefs under UnlockWithIAPID before the store call is made.
		PlayerPrefs.SetInt("UnlockWithIAPID", SelectedItem);
		FindObjectOfType<CG_IAP_Shop>().BuyItem(CurrentArray[SelectedItem].IAP_ID);
	}

	public void UnlockSkinWithRewardVideo()
	{
		// Reads the index SelectSkin saved when a video item was clicked; the current
		// PlayerprefName decides whether a boat or a character flag is set.
		int ID = PlayerPrefs.GetInt("UnlockWithVideoID");
		UnlockSkin(ID);

		if (ArrayType == ArrayTypes.Boats) {
			FirebaseAnalytics.LogEvent("Ads", new Parameter[]{ 
			new Parameter("Reward_video", "boat " + ID)
		});
		}
		if (ArrayType == ArrayTypes.Characters) {
			FirebaseAnalytics.LogEvent("Ads", new Parameter[]{ 
			new Parameter("Reward_video", "character " + ID)
		});
		}

	}

	public void UnlockSkin(int ID)
	{
		//unlock selected one
		PlayerPrefs.SetInt(PlayerprefName + "Unlocked_" + ID, 1);
		// The flag is written first so that SelectSkin takes its unlocked branch and shows the
		// item.
		SelectSkin(ID);
		AudioManager.Instance.playSingleShot(AudioManager.Instance.Audio_BuyIAP);
		// Integer Random.Range excludes its upper bound, so the burst has 5 to 14 coins, placed at
		// the item's price label.
		UIParticleHandler.Instance.ShowParticles(UIParticleHandler.sprites.Coin, Random.Range(5, 15), new Vector2(CurrentArray[ID].Txt_Price.transform.position.x, CurrentArray[ID].Txt_Price.transform.position.y));

	}

	public void SelectSkin(int ID)
	{
		if (PlayerPrefs.GetInt(PlayerprefName + "Unlocked_" + ID) == 1) {
			//show only selected boat
			DisableAllSkins();

			// Saved as "SelectedBoat" or "SelectedCharacter", which Start reads back.
			PlayerPrefs.SetInt("Selected" + PlayerprefName, ID);

			CurrentArray[ID].Show();

			if (ArrayType == ArrayTypes.Characters) {
				// The player's animator comes from the first GameObject of the chosen character.
				PlayerController.Instance.CharacterAnimator = CurrentArray[ID].Go[0].GetComponent<Animator>();
			}

			if (TutorialHandler.Instance.Tutorial) {
				UIHandler.Instance.MENU_ChooseBoat.SetActive(false);
			}

			if (!Startup) {
				UIHandler.Instance.HideAllMenus();
				AudioManager.Instance.playSingleShot(AudioManager.Instance.Audio_SelectSkin);
				UIParticleHandler.Instance.ShowParticles(UIParticleHandler.sprites.Star, Random.Range(5, 15), new Vector2(CurrentArray[ID].Txt_Price.transform.position.x, CurrentArray[ID].Txt_Price.transform.position.y));

				if (ArrayType == ArrayTypes.Boats) {
					GameManager.Instance.EnterSlide();
				}

				TutorialHandler.Instance.NextTutorialStage(TutorialHandler.TutorialStates.SelectBoat);
				TutorialHandler.Instance.NextTutorialStage(TutorialHandler.TutorialStates.SelectRaceBoat);
			}

		} else {
			//clicked on a locked or unlockable boat
			if (CurrentArray[ID].UnlockWithVideo) {
				//unlock with video
				PlayerPrefs.SetInt("UnlockWithVideoID", ID);
			} else {
				//test if we have enough gold to unlock
				if (PlayerPrefs.GetInt("Cash") >= CurrentArray[ID].GoldPrice) {
					//unlock it
					GameManager.Instance.AddGold(-CurrentArray[ID].GoldPrice);
					// Gold is deducted before the unlock; UnlockSkin re-enters SelectSkin, which
					// now finds the flag set and shows the item.
					UnlockSkin(ID);

					if (ArrayType == ArrayTypes.Boats) {
						FirebaseAnalytics.LogEvent("shop", new Parameter[]{ 
						new Parameter("Boats", "bought boat " + ID)
					});
					}
					if (ArrayType == ArrayTypes.Characters) {
						FirebaseAnalytics.LogEvent("shop", new Parameter[]{ 
						new Parameter("Characters", "bought char " + ID)
					});
					}

				} else {
					// During the tutorial a gold shortfall does nothing: no sound and no coin
					// shop.
					if (TutorialHandler.Instance.Tutorial)
						return;
					
					Debug.Log("Not enough Gold!");
					AudioManager.Instance.playSingleShot(AudioManager.Instance.Audio_NotEnoughCurrency);
					UIHandler.Instance.ShowCoinShop();
				}
			}
		}
	}
}
