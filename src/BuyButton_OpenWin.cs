/*
 * Drives a price button on a shop row. fn_SetBuyButtonMode picks the sprite, text colour, currency
 * icon, cover and label for a mode. A click shows a message in GRAY mode, opens the copper
 * exchange window in TRANSLATE mode, and otherwise asks BuyManager to open the purchase dialog
 * with the parent Item_Parament's contentID and ItemID. Pointer down, up, enter and exit restart
 * one fade coroutine that dims the button to 0.8 brightness or restores it to 1. Awake looks up
 * children by name, so the button needs Text_Num, Icon_Money and ButtonCover children and an
 * Item_Parament on its parent.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;

public class BuyButton_OpenWin : MonoBehaviour , IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IPointerExitHandler, IPointerEnterHandler
{
	/// <summary>
	/// BuyManager lays out its dialog buttons for COPPER, GOLD and BOTH; GRAY and TRANSLATE never
	/// reach it from a click.
	/// </summary>
	public enum BuyButtonMode
	{
		COPPER,
		GOLD,
		BOTH,
		GRAY,
		TRANSLATE
	}
	private Image Img;
	private Image Img_Cover;
	/// <summary>
	/// This is true while the pointer is held on the button, so re-entering while held dims it
	/// again.
	/// </summary>
	private bool isDown = false;
	public Color TextColor_Copper;
	public Color TextColor_Gold;
	public Sprite Sprite_CopperBut;
	public Sprite Sprite_GoldBut;
	public Sprite Sprite_GrayBut;
	public Sprite Sprite_Copper;
	public Sprite Sprite_Gold;
	public TransCopper TransCopperScript;
	private RectTransform Rect_TextNum;
	private RectTransform Rect_IconMoney;
	private GameObject Cover;
	private Item_Parament ParentItem;
	public BuyButton_OpenWin.BuyButtonMode BuyButton_Mode;
	/// <summary>
	/// Current brightness multiplier, kept between fade runs so a new fade continues from where the
	/// last one stopped.
	/// </summary>
	private float ColorValue = 1f;
	/// <summary>
	/// Step per frame: fading from 1 to 0.8 takes 0.2 / 0.03, rounded up to 7 frames.
	/// </summary>
	private float Speed = 0.03f;
	void Awake()
	{
		this.Img = base.GetComponent<Image>();
		this.Rect_TextNum = base.transform.FindChild("Text_Num").GetComponent<RectTransform>();
		this.Rect_IconMoney = base.transform.FindChild("Icon_Money").GetComponent<RectTransform>();
		this.Cover = base.transform.FindChild("ButtonCover").gameObject;
		this.Img_Cover = base.transform.FindChild("ButtonCover").GetComponent<Image>();
		this.ParentItem = base.transform.parent.GetComponent<Item_Parament>();
	}
	private void Start()
	{
	}
	public void fn_SetBuyButtonMode(BuyButton_OpenWin.BuyButtonMode Mode, int MoneyNum)
	{
		this.BuyButton_Mode = Mode;
		switch (Mode)
		{
		case BuyButton_OpenWin.BuyButtonMode.COPPER:
			this.Img.sprite = this.Sprite_CopperBut;
			this.Rect_TextNum.GetComponent<Text>().color = this.TextColor_Copper;
			this.Rect_IconMoney.GetComponent<Image>().sprite = this.Sprite_Copper;
			this.Cover.SetActive(false);
			this.Rect_TextNum.GetComponent<Text>().text = MoneyNum.ToString();
			break;
		case BuyButton_OpenWin.BuyButtonMode.GOLD:
			this.Img.sprite = this.Sprite_GoldBut;
			this.Rect_TextNum.GetComponent<Text>().color = this.TextColor_Gold;
			this.Rect_IconMoney.GetComponent<Image>().sprite = this.Sprite_Gold;
			this.Cover.SetActive(false);
			this.Rect_TextNum.GetComponent<Text>().text = MoneyNum.ToString();
			break;
		case BuyButton_OpenWin.BuyButtonMode.BOTH:
			this.Img.sprite = this.Sprite_GoldBut;
			this.Rect_TextNum.GetComponent<Text>().color = this.TextColor_Gold;
			this.Rect_IconMoney.GetComponent<Image>().sprite = this.Sprite_Gold;
			// BOTH uses the gold look and also shows the cover overlay.
			this.Cover.SetActive(true);
			this.Rect_TextNum.GetComponent<Text>().text = MoneyNum.ToString();
			break;
		case BuyButton_OpenWin.BuyButtonMode.GRAY:
			this.Img.sprite = this.Sprite_GrayBut;
			this.Rect_TextNum.GetComponent<Text>().color = this.TextColor_Gold;
			this.Rect_IconMoney.GetComponent<Image>().sprite = this.Sprite_Gold;
			this.Cover.SetActive(false);
			this.Rect_TextNum.GetComponent<Text>().text = MoneyNum.ToString();
			break;
		case BuyButton_OpenWin.BuyButtonMode.TRANSLATE:
			this.Img.sprite = this.Sprite_GoldBut;
			this.Rect_TextNum.GetComponent<Text>().color = this.TextColor_Gold;
			this.Rect_IconMoney.GetComponent<Image>().sprite = this.Sprite_Gold;
			this.Cover.SetActive(false);
			// TRANSLATE ignores MoneyNum and shows a placeholder label.
			this.Rect_TextNum.GetComponent<Text>().text = "...";
			break;
		}
	}
	public void OnPointerClick(PointerEventData eventData)
	{
		if (this.BuyButton_Mode == BuyButton_OpenWin.BuyButtonMode.GRAY)
		{
			DnyamicInfoManager.self.fn_AddShowDnyInfo(Localization.Get("IDS_DNYINFO_OnlyKingBuy"));
		}
		else if (this.BuyButton_Mode == BuyButton_OpenWin.BuyButtonMode.TRANSLATE)
		{
			this.TransCopperScript.fn_OpenTransWindow();
		}
		else
		{
			// The mode is passed on so the dialog shows the matching copper and gold buttons.
			BuyManager.self.fn_OpenBuyWindow(this.BuyButton_Mode, this.ParentItem.contentID, this.ParentItem.ItemID);
		}
	}
	public IEnumerator IE_FadeToValue(float TargetValue)
	{
		// MoveTowards lands exactly on the target, so the equality test ends the loop.
		while (this.ColorValue != TargetValue)
		{
			this.ColorValue = Mathf.MoveTowards(this.ColorValue, TargetValue, this.Speed);
			this.Img.color = new Color(1f * this.ColorValue, 1f * this.ColorValue, 1f * this.ColorValue, 1f);
			// This tests the cover object, not Img_Cover; Img_Cover comes from the same child in Awake,
			// so both exist together.
			if (this.Cover)
			{
				this.Img_Cover.color = new Color(1f * this.ColorValue, 1f * this.ColorValue, 1f * this.ColorValue, 1f);
			}
			yield return null;
		}
		yield break;
	}
	public void OnPointerDown(PointerEventData eventData)
	{
		this.isDown = true;
		// Stopping by name works because the fade is started by name, so only one fade at a time
		// changes ColorValue.
		base.StopCoroutine("IE_FadeToValue");
		base.StartCoroutine("IE_FadeToValue", 0.8f);
	}
	public void OnPointerUp(PointerEventData eventData)
	{
		this.isDown = false;
		base.StopCoroutine("IE_FadeToValue");
		base.StartCoroutine("IE_FadeToValue", 1f);
	}
	public void OnPointerEnter(PointerEventData eventData)
	{
		// Entering only dims the button if the press began on it and is still held.
		if (this.isDown)
		{
			base.StopCoroutine("IE_FadeToValue");
			base.StartCoroutine("IE_FadeToValue", 0.8f);
		}
	}
	public void OnPointerExit(PointerEventData eventData)
	{
		// Leaving always restores full brightness, even while the pointer is held.
		base.StopCoroutine("IE_FadeToValue");
		base.StartCoroutine("IE_FadeToValue", 1f);
	}
}
