/*
 * Fills shop equipment rows. fn_Init_GetListData has the avatar rebuild its shop list and returns
 * it. Each row dictionary supplies id, strength, num, lastDate, copper and gold, which
 * fn_SetParament combines with the equip table's name, introduction, inShop and useId fields. The
 * buy-button mode comes from the price pair plus a purchase-limit check against the avatar's
 * official rank. fn_UpdateItem and the localization subscription redraw rows the same way as the
 * charge list.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using LitJson;

public class Eq_SetParament : CopyItem.Root_SetParament {

	public static Eq_SetParament self;
	
	/// <summary>
	/// Unlike the charge list, Awake does not call fn_SetInitParament here.
	/// </summary>
	void Awake() {
		foreach (Icon_Drag icon in  Scrooll_ItemParent.GetComponentsInChildren<Icon_Drag>()) {
			icon.enabled = false;	
		}
	}
	
	public override List<Dictionary<string, int>> fn_Init_GetListData() {
		Debug.Log("------获取商店装备信息------");
		self = this;
		AVATAR.fn_onShopList();
		return AVATAR.List_Shop;
	}

	
	public override void fn_SetParament(int i, RectTransform CurItem = null) {
		if (i < CurStartPos)return;
		if (CurItem == null)CurItem = fn_GetItemRect (i);
		int ItemID = DictList [i] ["id"];

		Text itemName = CurItem.GetChild (0).GetComponent<Text> ();
		itemName.text = Localization.Get(jsonScript.GetTableInfo (jsonScript.HeroEquipList, ItemID, "equipName").ToString ()) ;
		
		GameObject BuyLimit = CurItem.Find ("Img_GuoBao").gameObject;
		int inShop = int.Parse(jsonScript.GetTableInfo (jsonScript.HeroEquipList, ItemID, "inShop").ToString ());
		// inShop 2 marks a limited item; it also drives Text_BuyLimit and the rank check further
		// down.
		BuyLimit.SetActive (inShop == 2);	//限购
		Transform Img_TipsType = BuyLimit.transform.GetChild (0);
		Img_TipsType.GetComponent<Text>().text = Localization.Get("IDS_ITEM_GuoBao");

		Text itemIntroduce = CurItem.Find ("Text_Introduce").GetComponent<Text> ();
		itemIntroduce.text =  Localization.Get(jsonScript.GetTableInfo (jsonScript.HeroEquipList, ItemID, "equipIntroduce").ToString ()) ;

		Transform Equip = CurItem.Find ("Equip");
		Image Img_Icon = Equip.Find("Sprite_Icon").GetComponent<Image>();
		Image Img_Frame = Equip.Find ("Sprite_Frame").GetComponent<Image> ();
		// The icon index is ItemID - 1, so ids count from 1 and must stay within EquipIcon's
		// length.
		Img_Icon.sprite = ResScript.EquipIcon [ItemID - 1];
		int UseID = int.Parse(jsonScript.GetTableInfo (jsonScript.HeroEquipList, ItemID, "useId").ToString ());

		Transform Img_Strength = CurItem.Find ("Img_Strength");
		LocalizationText Text_Str = Img_Strength.Find ("Text_Str").GetComponent<LocalizationText>();
		Text Text_Have = Img_Strength.Find ("Text_Num").GetComponent<Text>();
		int Strength = DictList [i] ["strength"];
		
		// UseID 1 shows strength and UseID 0 or 2 show the owned count. UseID 3 blanks both
		// labels, and any other value leaves them unchanged.
		if (UseID == 1) {
			Text_Str.KeyString = "IDS_ITEM_Strength";
			Text_Have.text = Strength.ToString();
		} else if (UseID == 0 || UseID == 2){
			Text_Str.KeyString = "IDS_ITEM_Have";
			int HaveNum = DictList [i] ["num"];
			Text_Have.text = HaveNum.ToString();
		} else if (UseID == 3) {
			Text_Str.text = string.Empty;
			Text_Have.text = string.Empty;
		}
		
		// Strengths 1 to 3 give frame 0, 4 to 6 give frame 1, and 7 gives frame 2 (ceil(7/3) = 3,
		// minus 1). Items that are not UseID 1 always use frame 0.
		int BorderID = (UseID == 1) ? Mathf.CeilToInt(Strength / 3.0f) - 1 : 0;	//通过强度获取当前边框
		
		Img_Frame.sprite = ResScript.Icon_Frame [BorderID];	//再赋值给边框
		
		GameObject Remaind = CurItem.Find("Text_DayStr").gameObject;
		int LastDate = DictList [i] ["lastDate"];
		// The day count appears only for UseID 1 items with a positive lastDate.
		if (UseID == 1 && LastDate > 0) {
			Remaind.SetActive(true);
			Text Text_Date = Remaind.transform.GetChild(0).GetComponent<Text>();
			Text_Date.text = LastDate.ToString ();
		} else {
			Remaind.SetActive(false);
		}

		GameObject BuyBtn_Gd = CurItem.FindChild ("BuyButton_Both").gameObject;
		GameObject BuyBtn_Copper = CurItem.FindChild ("UseButton").gameObject;
		BuyBtn_Gd.SetActive (true);
		BuyBtn_Copper.SetActive (false);

		BuyButton_OpenWin curBtn = BuyBtn_Gd.GetComponent<BuyButton_OpenWin> ();



		int copper = DictList[i]["copper"];
		int gold = DictList[i]["gold"];

		// For copper 100 and gold 0 the mode is COPPER, for 0 and 20 it is GOLD, for 0 and 0 it is
		// TRANSLATE, and when both prices are positive it is BOTH.
		int CurBuyState = (copper > 0 && gold == 0) ? (int)BuyButton_OpenWin.BuyButtonMode.COPPER:
			(copper == 0 && gold > 0) ? (int)BuyButton_OpenWin.BuyButtonMode.GOLD:
				(copper == 0 && gold == 0) ? (int)BuyButton_OpenWin.BuyButtonMode.TRANSLATE:(int)BuyButton_OpenWin.BuyButtonMode.BOTH;

		int MyOfficial = AVATAR.Official;
		// This reduces to inShop != 2 || MyOfficial > 1. A limited item at official rank 1 or
		// lower gets GRAY with its gold price.
		if (inShop != 2 || (inShop == 2 && MyOfficial > 1)) {
			if (CurBuyState == (int)BuyButton_OpenWin.BuyButtonMode.COPPER) {
				curBtn.fn_SetBuyButtonMode (BuyButton_OpenWin.BuyButtonMode.COPPER, copper);
			} else if (CurBuyState == (int)BuyButton_OpenWin.BuyButtonMode.GOLD) {
				curBtn.fn_SetBuyButtonMode (BuyButton_OpenWin.BuyButtonMode.GOLD, gold);	
			} else if(CurBuyState == (int)BuyButton_OpenWin.BuyButtonMode.BOTH) {
				// BOTH mode is given only the gold price.
				curBtn.fn_SetBuyButtonMode (BuyButton_OpenWin.BuyButtonMode.BOTH, gold);
			} else if (CurBuyState == (int)BuyButton_OpenWin.BuyButtonMode.TRANSLATE) {
				curBtn.fn_SetBuyButtonMode (BuyButton_OpenWin.BuyButtonMode.TRANSLATE,0);
			}
		} else {
			curBtn.fn_SetBuyButtonMode (BuyButton_OpenWin.BuyButtonMode.GRAY, gold);
		}

		CurItem.Find ("Text_BuyLimit").gameObject.SetActive (inShop == 2);

		CurItem.Find ("Equip_UseHero").gameObject.SetActive (false);

		CurItem.GetComponent<Item_Parament> ().ItemID = ItemID;
	}

	public void fn_UpdateItem(int itemID) {
		foreach (RectTransform Item in Scrooll_ItemParent) {
			if (Item.GetComponent<Item_Parament>().ItemID == itemID) {
				fn_SetParament(AVATAR.fn_GetListPosID_Shop(itemID), Item);
				break;
			}
		}
	}

	public void OnLocalize()
	{
		fn_RefurbishItems ();
	}
	
	protected void OnEnable()
	{
		LocalizationManager.OnLocalize += OnLocalize;
		OnLocalize();
	}
	
	protected void OnDisable()
	{
		if (LocalizationManager.OnLocalize != null)
			LocalizationManager.OnLocalize -= OnLocalize;
	}
}
