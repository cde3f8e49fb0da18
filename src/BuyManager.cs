using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Singleton for the purchase dialog and the item-use confirmation. self is set in Awake, before any
/// row is drawn.
/// </summary>
public class BuyManager : MonoBehaviour
{
	public static BuyManager self;
	public RectTransform Frame_Buy;
	public int BuyContentID;
	public int BuyItemID;
	[Header("UseItem")]
	public RectTransform Frame_UseItem;
	public Toggle Toggle_UsePoetry;
	public int UseItemID;
	/// <summary>
	/// Sent as the hero recruit argument when gold is paid with the poetry toggle on.
	/// </summary>
	public int UsePoetry = 2;
	private void Awake()
	{
		BuyManager.self = this;
	}
	/// <summary>
	/// Only the hero dialog (content 1) has a poetry discount, so the gold label is refreshed just
	/// there.
	/// </summary>
	public void Click_ToggleChange_UsePoetry()
	{
		if (this.BuyItemID > 0 && this.BuyContentID == 1)
		{
			Text component = this.Frame_Buy.FindChild("Bottom_Red/Button_Gold/Text_Num").GetComponent<Text>();
			component.text = this.fn_GetLastGold_ByHeroData().ToString();
		}
	}
	/// <summary>
	/// Gold price of the hero in BuyItemID, minus the poetry discount (at most poetryMax poems, as on the
	/// row) when the toggle is on and the avatar holds a matching poetry item; otherwise the table price.
	/// </summary>
	private int fn_GetLastGold_ByHeroData()
	{
		JsonData tableRow = JSonLoader.self.GetTableRow(JSonLoader.self.HeroSkillList, this.BuyItemID);
		int num = int.Parse(tableRow["gold"].ToString());
		int result = num;
		if (this.Toggle_UsePoetry.isOn)
		{
			int num2 = int.Parse(tableRow["poetryMax"].ToString());
			int typeID = int.Parse(tableRow["heroType"].ToString());
			int poetryClassID = int.Parse(tableRow["poetryClass"].ToString());
			Dictionary<string, int> dictionary = UI.inst.AVATAR.fn_FindPoetryItem(typeID, poetryClassID);
			if (dictionary != null)
			{
				result = this.fn_GetLastGold_SubPoetry(num, poetryClassID, Mathf.Min(dictionary["num"], num2));
			}
		}
		return result;
	}
	/// <summary>
	/// Fills the shared dialog for content 1 (hero), 2 (soldier) or 3 (equipment). Other content
	/// IDs open the frame with stale text. Icon arrays are indexed itemID - 1, so item IDs start at
	/// 1.
	/// </summary>
	public void fn_OpenBuyWindow(BuyButton_OpenWin.BuyButtonMode buyMode, int contentID, int itemID)
	{
		// Guide panels are closed only while the new-player guide is unfinished.
		if (!UI.inst.AVATAR.isDoneNewGuide())
		{
			UI_ShowMode.self.fn_CloseAllGuidePanels();
		}
		MainSound.self.fn_ClickSound();
		this.Frame_Buy.parent.gameObject.SetActive(true);
		this.BuyContentID = contentID;
		this.BuyItemID = itemID;
		Text component = this.Frame_Buy.FindChild("Bottom/LabBottom/Text").GetComponent<Text>();
		Text component2 = this.Frame_Buy.FindChild("Text_Content").GetComponent<Text>();
		Transform component3 = this.Frame_Buy.FindChild("Text_Strength").GetComponent<Transform>();
		Image component4 = this.Frame_Buy.FindChild("Icon_HeroType").GetComponent<Image>();
		RectTransform component5 = this.Frame_Buy.FindChild("LastIcon").GetComponent<RectTransform>();
		// All preview icons are hidden first so only the one for this content shows.
		foreach (RectTransform rectTransform in component5)
		{
			rectTransform.gameObject.SetActive(false);
		}
		Text component6 = this.Toggle_UsePoetry.transform.Find("Label").GetComponent<Text>();
		switch (contentID)
		{
		case 1:
		{
			component.text = Localization.Get("IDS_INTERNAL_RecruitHero");
			RectTransform component7 = component5.FindChild("Sprite_Hero").GetComponent<RectTransform>();
			component7.gameObject.SetActive(true);
			component7.FindChild("Sprite_Icon").GetComponent<Image>().sprite = GeneralResources.self.HeroIcon[itemID - 1];
			JsonData tableRow = JSonLoader.self.GetTableRow(JSonLoader.self.HeroSkillList, itemID);
			string heroNameID = tableRow["heroName"].ToString();
			component3.GetChild(0).GetComponent<Text>().text = tableRow["strength"].ToString();
			component4.gameObject.SetActive(true);
			int num = int.Parse(tableRow["heroType"].ToString());
			component4.sprite = GeneralResources.self.HeroType[num - 1];
			UI.fn_SetExtText(component2.transform, Localization.Get("IDS_INTERNAL_AskBuyHero").Replace("xxx", Localization.Get(heroNameID)), string.Empty, string.Empty, string.Empty, string.Empty);
			int num2 = int.Parse(tableRow["poetryMax"].ToString());
			int typeID = int.Parse(tableRow["poetryClass"].ToString());
			Dictionary<string, int> dictionary = UI.inst.AVATAR.fn_FindPoetryItem(num, typeID);
			int num3;
			if (dictionary != null)
			{
				num3 = dictionary["num"];
			}
			else
			{
				num3 = 0;
			}
			// Label reads the poetry type name plus "(owned / max)", for example "(3 / 5)".
			component6.text = UI_ShowMode.self.fn_GetPoetryTypeKeyName(num, typeID) + " (" + num3 + " / " + num2 + ")";
			// With no poetry owned the toggle is forced off, locked and its checkmark hidden, so
			// the gold shown is the full price.
			this.Toggle_UsePoetry.isOn = (num3 > 0);
			this.Toggle_UsePoetry.interactable = (num3 > 0);
			this.Toggle_UsePoetry.graphic.enabled = (num3 > 0);
			this.Toggle_UsePoetry.gameObject.SetActive(true);
			// The gold amount is computed after the toggle is set above, so it already includes
			// any discount.
			this.fn_SetButtonsAlignMode(buyMode, int.Parse(tableRow["copper"].ToString()), this.fn_GetLastGold_ByHeroData());
			UI_ShowMode.self.fn_StartNewGuide();
			break;
		}
		case 2:
		{
			component.text = Localization.Get("IDS_INTERNAL_TrainSoldier");
			Image component8 = component5.FindChild("Sprite_Soldier").GetComponent<Image>();
			component8.gameObject.SetActive(true);
			component8.sprite = GeneralResources.self.SoldierIcon[itemID - 1];
			JsonData tableRow2 = JSonLoader.self.GetTableRow(JSonLoader.self.HeroSoldierList, itemID);
			string nameID = tableRow2["name"].ToString();
			component3.GetChild(0).GetComponent<Text>().text = tableRow2["class"].ToString();
			component4.gameObject.SetActive(false);
			UI.fn_SetExtText(component2.transform, Localization.Get("IDS_INTERNAL_AskBuySoldier").Replace("xxx", Localization.Get(nameID)), string.Empty, string.Empty, string.Empty, string.Empty);
			this.fn_SetButtonsAlignMode(buyMode, int.Parse(tableRow2["copper"].ToString()), int.Parse(tableRow2["gold"].ToString()));
			this.Toggle_UsePoetry.gameObject.SetActive(false);
			break;
		}
		case 3:
		{
			component.text = Localization.Get("IDS_INTERNAL_BuyEquip");
			Image component9 = component5.FindChild("Sprite_Equip/Equip").GetComponent<Image>();
			component9.transform.parent.gameObject.SetActive(true);
			component9.sprite = GeneralResources.self.EquipIcon[itemID - 1];
			JsonData tableRow3 = JSonLoader.self.GetTableRow(JSonLoader.self.HeroEquipList, itemID);
			string nameID2 = tableRow3["equipName"].ToString();
			component3.GetChild(0).GetComponent<Text>().text = tableRow3["strength"].ToString();
			component4.gameObject.SetActive(false);
			UI.fn_SetExtText(component2.transform, Localization.Get("IDS_INTERNAL_AskBuyEquip").Replace("xxx", Localization.Get(nameID2)), string.Empty, string.Empty, string.Empty, string.Empty);
			this.fn_SetButtonsAlignMode(buyMode, int.Parse(tableRow3["copper"].ToString()), int.Parse(tableRow3["gold"].ToString()));
			this.Toggle_UsePoetry.gameObject.SetActive(false);
			UI_ShowMode.self.fn_StartNewGuide();
			break;
		}
		}
	}
	/// <summary>
	/// Shows the currency buttons for the mode and centres them with Cancel: one button at -110 and
	/// Cancel at 110, or copper -170, gold 0, Cancel 170 for BOTH. Any other mode leaves the layout
	/// as it was, but the prices are still written.
	/// </summary>
	private void fn_SetButtonsAlignMode(BuyButton_OpenWin.BuyButtonMode buyMode, int Copper, int Glod)
	{
		RectTransform component = this.Frame_Buy.FindChild("Bottom_Red").GetComponent<RectTransform>();
		RectTransform component2 = component.FindChild("Button_Copper").GetComponent<RectTransform>();
		RectTransform component3 = component.FindChild("Button_Gold").GetComponent<RectTransform>();
		RectTransform component4 = component.FindChild("Button_Cancel").GetComponent<RectTransform>();
		component2.FindChild("Text_Num").GetComponent<Text>().text = Copper.ToString();
		component3.FindChild("Text_Num").GetComponent<Text>().text = Glod.ToString();
		switch (buyMode)
		{
		case BuyButton_OpenWin.BuyButtonMode.COPPER:
			component2.gameObject.SetActive(true);
			component3.gameObject.SetActive(false);
			component2.anchoredPosition = new Vector2(-110f, 0f);
			component4.anchoredPosition = new Vector2(110f, 0f);
			break;
		case BuyButton_OpenWin.BuyButtonMode.GOLD:
			component2.gameObject.SetActive(false);
			component3.gameObject.SetActive(true);
			component3.anchoredPosition = new Vector2(-110f, 0f);
			component4.anchoredPosition = new Vector2(110f, 0f);
			break;
		case BuyButton_OpenWin.BuyButtonMode.BOTH:
			component2.gameObject.SetActive(true);
			component3.gameObject.SetActive(true);
			component2.anchoredPosition = new Vector2(-170f, 0f);
			component3.anchoredPosition = new Vector2(0f, 0f);
			component4.anchoredPosition = new Vector2(170f, 0f);
			break;
		}
	}
	/// <summary>
	/// 0 pays in copper and 1 in gold; the value also selects the sound. Heroes paid in gold with the
	/// poetry toggle on send UsePoetry instead.
	/// </summary>
	public void click_BuyOK(int Copper_Gold_0_1)
	{
		MainSound.self.fn_PlayEffectSound((Copper_Gold_0_1 == 0) ? MainSound.self.Sound_Coin : MainSound.self.Sound_Gold, true);
		switch (this.BuyContentID)
		{
		case 1:
			UI.inst.AVATAR.reqRecruitHero(this.BuyItemID, (Copper_Gold_0_1 == 1 && this.Toggle_UsePoetry.isOn) ? this.UsePoetry : Copper_Gold_0_1);
			break;
		case 2:
			UI.inst.AVATAR.reqRecruitBarrack(this.BuyItemID, Copper_Gold_0_1);
			break;
		case 3:
			UI.inst.AVATAR.reqRecruitEquip(this.BuyItemID, Copper_Gold_0_1);
			break;
		}
		// The dialog closes straight after the request, before any reply.
		this.Frame_Buy.parent.gameObject.SetActive(false);
		UI_ShowMode.self.fn_CloseAllGuidePanels();
	}
	/// <summary>
	/// Only item IDs 32, 33 and 34 have a confirmation; any other ID records UseItemID but opens
	/// nothing. The text names the avatar's current hero.
	/// </summary>
	public void fn_OpenUseItemEnter(int itemID)
	{
		Text component = this.Frame_UseItem.FindChild("Frame/Bottom/LabBottom/Text").GetComponent<Text>();
		Text component2 = this.Frame_UseItem.FindChild("Frame/Bottom/ContentBoard/Text_Content").GetComponent<Text>();
		string nameID = JSonLoader.self.GetTableInfo(JSonLoader.self.HeroSkillList, UI.inst.AVATAR.CurHeroID_Base, "heroName").ToString();
		this.UseItemID = itemID;
		if (itemID == 32)
		{
			component.text = Localization.Get("IDS_EQUIPTABLE_Name32");
			UI.fn_SetExtText(component2.transform, Localization.Get("IDS_USEITEM_RenShen").Replace("xxx", Localization.Get(nameID)), string.Empty, string.Empty, string.Empty, string.Empty);
			this.Frame_UseItem.gameObject.SetActive(true);
		}
		else if (itemID == 33)
		{
			component.text = Localization.Get("IDS_EQUIPTABLE_Name33");
			UI.fn_SetExtText(component2.transform, Localization.Get("IDS_USEITEM_NengLiZhiShu").Replace("xxx", Localization.Get(nameID)), string.Empty, string.Empty, string.Empty, string.Empty);
			this.Frame_UseItem.gameObject.SetActive(true);
		}
		else if (itemID == 34)
		{
			component.text = Localization.Get("IDS_EQUIPTABLE_Name34");
			UI.fn_SetExtText(component2.transform, Localization.Get("IDS_USEITEM_JinJiZhiShu").Replace("xxx", Localization.Get(nameID)), string.Empty, string.Empty, string.Empty, string.Empty);
			this.Frame_UseItem.gameObject.SetActive(true);
		}
	}
	public void Click_UseItem()
	{
		UI.inst.AVATAR.reqUseItem(this.UseItemID);
		this.Frame_UseItem.gameObject.SetActive(false);
	}
	/// <summary>
	/// Gold left after the discount: class 1 takes 10 per item, class 2 takes 50, any other class
	/// 100. Gold 300, class 2, 3 items gives 150. The result is not clamped and can go negative.
	/// </summary>
	public int fn_GetLastGold_SubPoetry(int Gold, int poetryClass, int poetryNum)
	{
		int num = (poetryClass == 1) ? 10 : ((poetryClass == 2) ? 50 : 100);
		return Gold - poetryNum * num;
	}
}
