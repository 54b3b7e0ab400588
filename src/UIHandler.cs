/*
 * Acts as a singleton that decides which menu panel is open and whether the player can move and
 * the game is paused. ShowMenu opens a panel and freezes both; HideAllMenus closes the panels and
 * unfreezes both. While the tutorial runs, HideAllMenus closes only the main and finished menus
 * and just unpauses. LastMenu remembers the last chooser opened, so ShowLastMenu can return to it
 * and ShowSelectPurchaseMenu knows whether to price a boat or a character. Most show methods
 * return early when the tutorial is on and its stage does not match.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIHandler : MonoBehaviour
{
	public static UIHandler Instance;
	public GameObject	Controls;
	public GameObject	RaceControls;
	public GameObject	UI_EnterSlide;
	public GameObject	UI_SpecialOffer;
	public GameObject	MENU_Settings;
	public GameObject	MENU_ChooseBoat;
	public GameObject	MENU_ChooseCharacter;
	public GameObject	MENU_ChooseRaceSlide;
	public GameObject	MENU_CoinShop;
	public GameObject	MENU_SelectPurchase;
	public GameObject	MENU_SlideFinished;
	public GameObject	MENU_MainMenu;
	public GameObject			MENU_SelectPurchase_cash;
	public GameObject			MENU_SelectPurchase_iap;
	[HideInInspector]public GameObject LastMenu;

	public Text					TXT_InfoText;
	//init

	void Awake()
	{
		Instance = this;
	}
	
	void Start()
	{
		ShowInfoText("");
		HideUI(UI_EnterSlide);
		SetRaceControls(false);
		ShowSpecialOffer();

		StartCoroutine(DelayedStart());
	}

	public IEnumerator DelayedStart()
	{
		// After 0.1 seconds, HideMainMenu closes all menus and lets the player move.
		yield return new WaitForSeconds(0.1f);
		HideMainMenu();
	}

	public void SetControls(bool SET)
	{
		Controls.SetActive(SET);
	}

	public void SetRaceControls(bool SET)
	{
		RaceControls.SetActive(SET);
	}

	/*menu*/
	public void ShowSlideFinishedMenu()
	{
		HideAllMenus();
		AudioManager.Instance.playSingleShot(AudioManager.Instance.Audio_GetDiamonds);
		ShowMenu(MENU_SlideFinished);
	}

	public void ShowLastMenu()
	{
		HideAllMenus();
		// Needs LastMenu to have been set by an earlier chooser menu.
		ShowMenu(LastMenu);
	}

	public void HideMainMenu()
	{
		HideAllMenus();
		PlayerController.Instance.CanMove = true;
	}

	public void ShowSelectPurchaseMenu()
	{
        if (TutorialHandler.Instance.Tutorial) // Skippable
        {
            return;
        }

		HideAllMenus();
		ShowMenu(MENU_SelectPurchase);
		
		// LastMenu decides which list SelectedItem indexes; anything other than the boat menu is
		// read as a character.
		if (LastMenu == MENU_ChooseBoat) {
			MENU_SelectPurchase_iap.GetComponent<Text>().text = SkinsHandler.Instance.Skins[SkinsHandler.Instance.SelectedItem].IapPrice + "";
			MENU_SelectPurchase_cash.GetComponent<Text>().text = SkinsHandler.Instance.Skins[SkinsHandler.Instance.SelectedItem].GoldPrice + "";
		} else {
			MENU_SelectPurchase_iap.GetComponent<Text>().text = SkinsHandler.Instance.Characters[SkinsHandler.Instance.SelectedItem].IapPrice + "";
			MENU_SelectPurchase_cash.GetComponent<Text>().text = SkinsHandler.Instance.Characters[SkinsHandler.Instance.SelectedItem].GoldPrice + "";
		}
	}

	public void ShowCoinShop()
	{
		HideAllMenus();
		ShowMenu(MENU_CoinShop);
	}

    /// <summary>
    /// Shows the menu settings.
    /// </summary>
	public void ShowSettingsMenu()
	{
        if (TutorialHandler.Instance.Tutorial) // Skippable
        {
            return;
        }

		ShowMenu(MENU_Settings);
	}

	public void ShowMenuChooseRaceSlide()
	{
		// Current cash is stored under scoreSlide before the tutorial check, so it is written even
		// when the method returns early.
		PlayerPrefs.SetInt("scoreSlide", PlayerPrefs.GetInt("Cash"));

        if (TutorialHandler.Instance.Tutorial && TutorialHandler.Instance.TutorialState != TutorialHandler.TutorialStates.ShowRaceMenu) // Skippable
        {
            return;
        }

        TutorialHandler.Instance.NextTutorialStage(TutorialHandler.TutorialStates.ShowRaceMenu);

        // The tutorial stage has already advanced, even if the menu is not shown here because
        // CanMove is false.
        if (!PlayerController.Instance.CanMove)
        {
            return;
        }

        LastMenu = MENU_ChooseRaceSlide;
        ShowMenu(MENU_ChooseRaceSlide);
    }

	IEnumerator ScreamSounds()
	{
		yield return new WaitForSeconds(2.5f);
		AudioManager.Instance.playSingleShot(AudioManager.Instance.Audio_Scream);
	}

    public void ShowMenuChooseBoat()
	{
		Debug.Log("Start slide");
		// The scream plays 2.5 seconds later even if the method returns early below.
		StartCoroutine(ScreamSounds());

		PlayerPrefs.SetInt("scoreSlide", PlayerPrefs.GetInt("Cash"));
		Debug.Log("set score slide to current cash");

        if (TutorialHandler.Instance.Tutorial && TutorialHandler.Instance.TutorialState != TutorialHandler.TutorialStates.EnterSlide && TutorialHandler.Instance.TutorialState != TutorialHandler.TutorialStates.SelectRaceBoat) // Skippable
        {
            return;
        }

        TutorialHandler.Instance.NextTutorialStage(TutorialHandler.TutorialStates.EnterSlide);
		
		// In the tutorial HideAllMenus leaves panels open, so the race menu is hidden explicitly
		// here.
		if (TutorialHandler.Instance.Tutorial) {
			MENU_ChooseRaceSlide.SetActive(false);
		}
		
		HideAllMenus();
		
		// Points SkinsHandler at the boat list before the buttons are rebuilt.
		SkinsHandler.Instance.SetArray(SkinsHandler.ArrayTypes.Boats);
		SkinsHandler.Instance.SetSkinButtons();

        LastMenu = MENU_ChooseBoat;
        ShowMenu(MENU_ChooseBoat);
	}

	public void ShowMenuChooseCharacter()
	{
        if (TutorialHandler.Instance.Tutorial && TutorialHandler.Instance.TutorialState != TutorialHandler.TutorialStates.SelectCharacter)  // Skippable
        {
            return;
        }

        TutorialHandler.Instance.NextTutorialStage(TutorialHandler.TutorialStates.SelectCharacter);
		
		if (!PlayerController.Instance.CanMove)
			return;

		HideAllMenus();

		SkinsHandler.Instance.SetArray(SkinsHandler.ArrayTypes.Characters);
		SkinsHandler.Instance.SetSkinButtons();

		LastMenu = MENU_ChooseCharacter;
		ShowMenu(MENU_ChooseCharacter);
	}

	public void ShowMenu(GameObject GO)
	{
		// Each menu opened here stops movement and pauses the game; HideAllMenus undoes both.
		PlayerController.Instance.CanMove = false;
		GameManager.Instance.Paused = true;
		GO.SetActive(true);
	}

	public void HideAllMenus()
	{
		Debug.Log("HideAllMenus");
		//special menus
		MENU_MainMenu.SetActive(false);
		MENU_SlideFinished.SetActive(false);

		// On the tutorial path, chooser, settings and shop panels stay open and CanMove is left
		// unchanged.
		if (TutorialHandler.Instance.Tutorial) {
			GameManager.Instance.Paused = false;
			return;
		}


		if (LastMenu != null) {
			LastMenu.SetActive(false);
		}

		MENU_ChooseBoat.SetActive(false);
		MENU_ChooseCharacter.SetActive(false);

		MENU_Settings.SetActive(false);

		MENU_ChooseRaceSlide.SetActive(false);

		MENU_CoinShop.SetActive(false);
		MENU_SelectPurchase.SetActive(false);

		PlayerController.Instance.CanMove = true;
		GameManager.Instance.Paused = false;
	}


	/*InfoText*/
	public void ShowInfoText(string str)
	{
		TXT_InfoText.text = str;
	}

	public void ShowUI(GameObject GO)
	{
		GO.SetActive(true);
	}

	public void HideUI(GameObject GO)
	{
		GO.SetActive(false);
	}

	public void ShowSpecialOffer()
	{
		// The counter rises on each call, so the offer shows every second call and the counter is
		// then reset. For example, 0 to 1 stays hidden, and 1 to 2 is shown and reset to 0.
		PlayerPrefs.SetInt("ShowSpecialOffer", PlayerPrefs.GetInt("ShowSpecialOffer") + 1);

		if (PlayerPrefs.GetInt("ShowSpecialOffer") >= 2) {
			UI_SpecialOffer.SetActive(true);
		} else {
			UI_SpecialOffer.SetActive(false);
		}

		if (PlayerPrefs.GetInt("ShowSpecialOffer") >= 2) {
			PlayerPrefs.SetInt("ShowSpecialOffer", 0);
		}
	}
}
