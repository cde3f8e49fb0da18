/*
 * Runs a purchase dialog and an item-use confirmation. fn_OpenBuyWindow stores the content and
 * item IDs, then fills the title, text, preview icon, stat label and price buttons from JSON table
 * rows for heroes (1), soldiers (2) or equipment (3). click_BuyOK sends the matching request for
 * the stored IDs and closes the dialog. For heroes, the gold price drops by owned poetry items
 * while the toggle is on, and toggle changes recompute the gold label. fn_OpenUseItemEnter and
 * Click_UseItem form a second pair that shares UseItemID.
 */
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
	/// <summary>
	/// 1 hero, 2 soldier, 3 equipment. The toggle handler and click_BuyOK read it after the window
	/// is opened.
	/// </summary>
	public int BuyContentID;
	public int BuyItemID;
	[Header("UseItem")]
	public RectTransform Frame_UseItem;
	public Toggle Toggle_UsePoetry;
	/// <summary>
	/// Set by fn_OpenUseItemEnter and sent by Click_UseItem.
	/// </summary>
	public int UseItemID;
	/// <summary>
	/// Sent as the hero recruit argument when gold is paid with the poetry toggle on.
	/// </summary>
	public int UsePoetry = 2;
	private void Awake()
	{
		BuyManager.self = this;
	}
	public void Click_ToggleChange_UsePoetry()
	{
		// Only hero purchases use poetry. BuyItemID stays 0 until a window has been opened.
		if (this.BuyItemID > 0 && this.BuyContentID == 1)
		{
			Text goldText = this.Frame_Buy.FindChild("Bottom_Red/Button_Gold/Text_Num").GetComponent<Text>();
			goldText.text = this.fn_GetLastGold_ByHeroData().ToString();
		}
	}
	/// <summary>
	/// Gold price of the hero in BuyItemID, minus the poetry discount (at most poetryMax poems, as on the
	/// row) when the toggle is on and the avatar holds a matching poetry item; otherwise the table price.
	/// </summary>
	private int fn_GetLastGold_ByHeroData()
	{
		// Example: gold 300, poetryMax 5, poetryClass 2 and 8 poems owned give min(8, 5) = 5, so
		// the result is 300 - 5 * 50 = 50.
		JsonData tableRow = JSonLoader.self.GetTableRow(JSonLoader.self.HeroSkillList, this.BuyItemID);
		int gold = int.Parse(tableRow["gold"].ToString());
		int lastGold = gold;
		if (this.Toggle_UsePoetry.isOn)
		{
			int poetryMax = int.Parse(tableRow["poetryMax"].ToString());
			int typeID = int.Parse(tableRow["heroType"].ToString());
			int poetryClassID = int.Parse(tableRow["poetryClass"].ToString());
			Dictionary<string, int> poetryItem = UI.inst.AVATAR.fn_FindPoetryItem(typeID, poetryClassID);
			if (poetryItem != null)
			{
				lastGold = this.fn_GetLastGold_SubPoetry(gold, poetryClassID, Mathf.Min(poetryItem["num"], poetryMax));
			}
		}
		return lastGold;
	}
	public void fn_OpenBuyWindow(BuyButton_OpenWin.BuyButtonMode buyMode, int contentID, int itemID)
	{
		// While the guide is unfinished its panels are closed first; hero and equipment purchases
		// restart it at the end, soldiers do not.
		if (!UI.inst.AVATAR.isDoneNewGuide())
		{
			UI_ShowMode.self.fn_CloseAllGuidePanels();
		}
		MainSound.self.fn_ClickSound();
		this.Frame_Buy.parent.gameObject.SetActive(true);
		this.BuyContentID = contentID;
		this.BuyItemID = itemID;
		Text titleText = this.Frame_Buy.FindChild("Bottom/LabBottom/Text").GetComponent<Text>();
		Text contentText = this.Frame_Buy.FindChild("Text_Content").GetComponent<Text>();
		Transform strengthLabel = this.Frame_Buy.FindChild("Text_Strength").GetComponent<Transform>();
		Image heroTypeIcon = this.Frame_Buy.FindChild("Icon_HeroType").GetComponent<Image>();
		RectTransform previewIcons = this.Frame_Buy.FindChild("LastIcon").GetComponent<RectTransform>();
		// Every preview icon is hidden so only the one for this content type is shown below.
		foreach (RectTransform icon in previewIcons)
		{
			icon.gameObject.SetActive(false);
		}
		Text poetryLabel = this.Toggle_UsePoetry.transform.Find("Label").GetComponent<Text>();
		switch (contentID)
		{
		case 1:
		{
			titleText.text = Localization.Get("IDS_INTERNAL_RecruitHero");
			RectTransform heroIcon = previewIcons.FindChild("Sprite_Hero").GetComponent<RectTransform>();
			heroIcon.gameObject.SetActive(true);
			// Icon and type sprite arrays are indexed by ID minus 1, so IDs here start at 1.
			heroIcon.FindChild("Sprite_Icon").GetComponent<Image>().sprite = GeneralResources.self.HeroIcon[itemID - 1];
			JsonData tableRow = JSonLoader.self.GetTableRow(JSonLoader.self.HeroSkillList, itemID);
			string heroNameID = tableRow["heroName"].ToString();
			strengthLabel.GetChild(0).GetComponent<Text>().text = tableRow["strength"].ToString();
			heroTypeIcon.gameObject.SetActive(true);
			int typeID = int.Parse(tableRow["heroType"].ToString());
			heroTypeIcon.sprite = GeneralResources.self.HeroType[typeID - 1];
			UI.fn_SetExtText(contentText.transform, Localization.Get("IDS_INTERNAL_AskBuyHero").Replace("xxx", Localization.Get(heroNameID)), string.Empty, string.Empty, string.Empty, string.Empty);
			int poetryMax = int.Parse(tableRow["poetryMax"].ToString());
			int poetryClassID = int.Parse(tableRow["poetryClass"].ToString());
			Dictionary<string, int> poetryItem = UI.inst.AVATAR.fn_FindPoetryItem(typeID, poetryClassID);
			int poetryNum;
			if (poetryItem != null)
			{
				poetryNum = poetryItem["num"];
			}
			else
			{
				poetryNum = 0;
			}
			// The label shows owned against usable poems, for example "(3 / 5)" after the type
			// name.
			poetryLabel.text = UI_ShowMode.self.fn_GetPoetryTypeKeyName(typeID, poetryClassID) + " (" + poetryNum + " / " + poetryMax + ")";
			// The toggle is turned on and made usable only when at least one poem is owned;
			// otherwise its check mark is hidden.
			this.Toggle_UsePoetry.isOn = (poetryNum > 0);
			this.Toggle_UsePoetry.interactable = (poetryNum > 0);
			this.Toggle_UsePoetry.graphic.enabled = (poetryNum > 0);
			this.Toggle_UsePoetry.gameObject.SetActive(true);
			// The gold price is computed after the toggle is set and BuyItemID is stored, because
			// fn_GetLastGold_ByHeroData reads both.
			this.fn_SetButtonsAlignMode(buyMode, int.Parse(tableRow["copper"].ToString()), this.fn_GetLastGold_ByHeroData());
			UI_ShowMode.self.fn_StartNewGuide();
			break;
		}
		case 2:
		{
			titleText.text = Localization.Get("IDS_INTERNAL_TrainSoldier");
			Image soldierIcon = previewIcons.FindChild("Sprite_Soldier").GetComponent<Image>();
			soldierIcon.gameObject.SetActive(true);
			soldierIcon.sprite = GeneralResources.self.SoldierIcon[itemID - 1];
			JsonData tableRow = JSonLoader.self.GetTableRow(JSonLoader.self.HeroSoldierList, itemID);
			string nameID = tableRow["name"].ToString();
			strengthLabel.GetChild(0).GetComponent<Text>().text = tableRow["class"].ToString();
			heroTypeIcon.gameObject.SetActive(false);
			UI.fn_SetExtText(contentText.transform, Localization.Get("IDS_INTERNAL_AskBuySoldier").Replace("xxx", Localization.Get(nameID)), string.Empty, string.Empty, string.Empty, string.Empty);
			this.fn_SetButtonsAlignMode(buyMode, int.Parse(tableRow["copper"].ToString()), int.Parse(tableRow["gold"].ToString()));
			this.Toggle_UsePoetry.gameObject.SetActive(false);
			break;
		}
		case 3:
		{
			titleText.text = Localization.Get("IDS_INTERNAL_BuyEquip");
			Image equipIcon = previewIcons.FindChild("Sprite_Equip/Equip").GetComponent<Image>();
			equipIcon.transform.parent.gameObject.SetActive(true);
			equipIcon.sprite = GeneralResources.self.EquipIcon[itemID - 1];
			JsonData tableRow = JSonLoader.self.GetTableRow(JSonLoader.self.HeroEquipList, itemID);
			string nameID = tableRow["equipName"].ToString();
			strengthLabel.GetChild(0).GetComponent<Text>().text = tableRow["strength"].ToString();
			heroTypeIcon.gameObject.SetActive(false);
			UI.fn_SetExtText(contentText.transform, Localization.Get("IDS_INTERNAL_AskBuyEquip").Replace("xxx", Localization.Get(nameID)), string.Empty, string.Empty, string.Empty, string.Empty);
			this.fn_SetButtonsAlignMode(buyMode, int.Parse(tableRow["copper"].ToString()), int.Parse(tableRow["gold"].ToString()));
			this.Toggle_UsePoetry.gameObject.SetActive(false);
			UI_ShowMode.self.fn_StartNewGuide();
			break;
		}
		}
	}
	/// <summary>
	/// Both price labels are always written. Only COPPER, GOLD and BOTH change which buttons show
	/// and where; other modes keep the previous layout.
	/// </summary>
	private void fn_SetButtonsAlignMode(BuyButton_OpenWin.BuyButtonMode buyMode, int Copper, int Glod)
	{
		RectTransform buttonBar = this.Frame_Buy.FindChild("Bottom_Red").GetComponent<RectTransform>();
		RectTransform copperButton = buttonBar.FindChild("Button_Copper").GetComponent<RectTransform>();
		RectTransform goldButton = buttonBar.FindChild("Button_Gold").GetComponent<RectTransform>();
		RectTransform cancelButton = buttonBar.FindChild("Button_Cancel").GetComponent<RectTransform>();
		copperButton.FindChild("Text_Num").GetComponent<Text>().text = Copper.ToString();
		goldButton.FindChild("Text_Num").GetComponent<Text>().text = Glod.ToString();
		switch (buyMode)
		{
		case BuyButton_OpenWin.BuyButtonMode.COPPER:
			copperButton.gameObject.SetActive(true);
			goldButton.gameObject.SetActive(false);
			copperButton.anchoredPosition = new Vector2(-110f, 0f);
			cancelButton.anchoredPosition = new Vector2(110f, 0f);
			break;
		case BuyButton_OpenWin.BuyButtonMode.GOLD:
			copperButton.gameObject.SetActive(false);
			goldButton.gameObject.SetActive(true);
			goldButton.anchoredPosition = new Vector2(-110f, 0f);
			cancelButton.anchoredPosition = new Vector2(110f, 0f);
			break;
		case BuyButton_OpenWin.BuyButtonMode.BOTH:
			copperButton.gameObject.SetActive(true);
			goldButton.gameObject.SetActive(true);
			// With both currencies, the three buttons sit at x -170, 0 and 170; with one, the pay
			// button sits at -110 and Cancel at 110.
			copperButton.anchoredPosition = new Vector2(-170f, 0f);
			goldButton.anchoredPosition = new Vector2(0f, 0f);
			cancelButton.anchoredPosition = new Vector2(170f, 0f);
			break;
		}
	}
	/// <summary>
	/// 0 pays in copper and 1 in gold; the value also selects the sound. Heroes paid in gold with the
	/// poetry toggle on send UsePoetry instead.
	/// </summary>
	public void click_BuyOK(int Copper_Gold_0_1)
	{
		// 0 plays the coin sound and any other value plays the gold sound.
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
		// Closes the backdrop parent opened in fn_OpenBuyWindow and any guide panels.
		this.Frame_Buy.parent.gameObject.SetActive(false);
		UI_ShowMode.self.fn_CloseAllGuidePanels();
	}
	public void fn_OpenUseItemEnter(int itemID)
	{
		Text titleText = this.Frame_UseItem.FindChild("Frame/Bottom/LabBottom/Text").GetComponent<Text>();
		Text contentText = this.Frame_UseItem.FindChild("Frame/Bottom/ContentBoard/Text_Content").GetComponent<Text>();
		string nameID = JSonLoader.self.GetTableInfo(JSonLoader.self.HeroSkillList, UI.inst.AVATAR.CurHeroID_Base, "heroName").ToString();
		this.UseItemID = itemID;
		// Only items 32, 33 and 34 open the frame; any other ID is still stored but nothing is
		// shown. The current hero's name replaces "xxx" in each text.
		if (itemID == 32)
		{
			titleText.text = Localization.Get("IDS_EQUIPTABLE_Name32");
			UI.fn_SetExtText(contentText.transform, Localization.Get("IDS_USEITEM_RenShen").Replace("xxx", Localization.Get(nameID)), string.Empty, string.Empty, string.Empty, string.Empty);
			this.Frame_UseItem.gameObject.SetActive(true);
		}
		else if (itemID == 33)
		{
			titleText.text = Localization.Get("IDS_EQUIPTABLE_Name33");
			UI.fn_SetExtText(contentText.transform, Localization.Get("IDS_USEITEM_NengLiZhiShu").Replace("xxx", Localization.Get(nameID)), string.Empty, string.Empty, string.Empty, string.Empty);
			this.Frame_UseItem.gameObject.SetActive(true);
		}
		else if (itemID == 34)
		{
			titleText.text = Localization.Get("IDS_EQUIPTABLE_Name34");
			UI.fn_SetExtText(contentText.transform, Localization.Get("IDS_USEITEM_JinJiZhiShu").Replace("xxx", Localization.Get(nameID)), string.Empty, string.Empty, string.Empty, string.Empty);
			this.Frame_UseItem.gameObject.SetActive(true);
		}
	}
	public void Click_UseItem()
	{
		UI.inst.AVATAR.reqUseItem(this.UseItemID);
		this.Frame_UseItem.gameObject.SetActive(false);
	}
	public int fn_GetLastGold_SubPoetry(int Gold, int poetryClass, int poetryNum)
	{
		// Poetry class 1 takes 10 gold off per poem, class 2 takes 50, and any other class takes
		// 100. Example: 500 gold with class 3 and 2 poems gives 500 - 200 = 300.
		int goldPerItem = (poetryClass == 1) ? 10 : ((poetryClass == 2) ? 50 : 100);
		return Gold - poetryNum * goldPerItem;
	}
}
