/*
 * Holds one skin's serialized data: its scene objects, prices, UI references and slide position.
 * Show records the slide position on GameManager and then activates every non-null object; Hide
 * deactivates them, skipping null slots.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Skin {

    public GameObject[] Go;

    public int GoldPrice = 100;
    public float IapPrice = 2f;

    public Text Txt_Price;

    public Text SelectUnlockButtonText;
    public bool UnlockWithVideo = false;

    public Image SkinBtnImg;
    public Image SkinImg;

    public Sprite SkinSprite;

    public GameManager.SlidePositions SlidePosition;

    public CG_IAP_Shop.IAP_Items IAP_ID;

    public void Hide()
    {
        for (int i = 0; i < Go.Length; i++)
        {
            if (Go[i] != null)
            {
                Go[i].SetActive(false);
            }
        }
    }
    public void Show()
    {
        // Set before activation, so GameManager already holds this skin's slide position when the
        // objects turn on.
        GameManager.Instance.CurrentSlidePosition = SlidePosition;
        for (int i = 0; i < Go.Length; i++)
        {
            if (Go[i] != null)
            {
                Go[i].SetActive(true);
            }
        }
    }
}
