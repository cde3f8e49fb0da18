/*
 * Fills a scrolling list of charge offers from the loaded charge table. fn_Init_GetListData builds
 * one row per table entry, holding only its "id"; fn_SetParament then looks up that id's name,
 * text and gold price, sets the row's widgets, and picks the buy-button mode from the avatar's
 * gold. fn_UpdateItem redraws a single row in place, and while the component is enabled each
 * localization event redraws every row.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using LitJson;

public class Charge_SetParament : CopyItem.Root_SetParament {

	public static Charge_SetParament self;
	void Awake() {
		// Initial setup runs first. The loop then only reaches Icon_Drag components that exist,
		// and are active, under the row parent at this moment.
		fn_SetInitParament ();
		
		foreach (Icon_Drag icon in  Scrooll_ItemParent.GetComponentsInChildren<Icon_Drag>()) {
			icon.enabled = false;	
		}
	}
	
	public override List<Dictionary<string, int>> fn_Init_GetListData() {
		// The static instance is assigned whenever the list data is built, not in Awake.
		self = this;
		List<Dictionary<string, int>> chargeRows = new List<Dictionary<string, int>>();
		
		for (int i = 0; i < JSonLoader.self.ChargeList.Count; i++) {
			JsonData ItemData = JSonLoader.self.ChargeList[i];
			Dictionary<string, int> paraments = new Dictionary<string, int>();
			// The id is parsed from its string form, so a non-numeric id throws a FormatException.
			paraments.Add("id",int.Parse(ItemData["id"].ToString()));
			chargeRows.Add(paraments);
		}
		return chargeRows;
	}

	public override void fn_SetParament (int i, RectTransform CurItem = null) {
		// Indices before CurStartPos are ignored.
		if (i < CurStartPos)return;
		if (CurItem == null)CurItem = fn_GetItemRect (i);

		int ItemID = DictList [i] ["id"];

		Text Text_Name = CurItem.Find ("Text_Name").GetComponent<Text> ();
		Text_Name.text = Localization.Get(jsonScript.GetTableInfo (jsonScript.ChargeList, ItemID, "className").ToString ());

		Text Text_Introduce = CurItem.Find ("Text_Introduce").GetComponent<Text> ();
		Text_Introduce.text = Localization.Get(jsonScript.GetTableInfo (jsonScript.ChargeList, ItemID, "content").ToString ());
		int Rmb = int.Parse(jsonScript.GetTableInfo (jsonScript.ChargeList, ItemID, "rmb").ToString ());
		int Gold = int.Parse(jsonScript.GetTableInfo (jsonScript.ChargeList, ItemID, "gold").ToString ());
		string Copper = jsonScript.GetTableInfo (jsonScript.ChargeList, ItemID, "copper").ToString();
		if (Copper == "0") {
			Copper = string.Empty;	
		}

		GameObject BuyBtn_Gd = CurItem.FindChild ("BuyButton_Both").gameObject;
		GameObject BuyBtn_Copper = CurItem.FindChild ("UseButton").gameObject;
		BuyBtn_Gd.SetActive (true);
		BuyBtn_Copper.SetActive (false);

		GameObject BuyLimit = CurItem.Find ("Img_GuoBao").gameObject;
		BuyLimit.SetActive (false);

		Transform Equip = CurItem.Find ("Equip");
		Image Img_Icon = Equip.Find ("Sprite_Icon").GetComponent<Image> ();
		Image Img_Frame = Equip.Find ("Sprite_Frame").GetComponent<Image> ();
		// Every charge row shows the same icon and frame sprite, whatever its id.
		Img_Icon.sprite = ResScript.EquipIcon [35];
		Img_Frame.sprite = ResScript.Icon_Frame [0];


		CurItem.Find ("Img_Strength").gameObject.SetActive (false);
		CurItem.Find ("Text_DayStr").gameObject.SetActive (false);

		BuyButton_OpenWin curBtn = BuyBtn_Gd.GetComponent<BuyButton_OpenWin> ();

		// With 50 gold, a 30-gold offer gets TRANSLATE with 0, while an 80-gold offer gets GRAY
		// with 80.
		if (AVATAR.Gold >= Gold) {
			curBtn.fn_SetBuyButtonMode (BuyButton_OpenWin.BuyButtonMode.TRANSLATE,0);
		} else {
			curBtn.fn_SetBuyButtonMode (BuyButton_OpenWin.BuyButtonMode.GRAY,Gold);
		}
		CurItem.Find ("Text_BuyLimit").gameObject.SetActive (false);
		CurItem.Find ("Equip_UseHero").gameObject.SetActive (false);

		// The id is stored on the row so that fn_UpdateItem can find it later.
		CurItem.GetComponent<Item_Parament> ().ItemID = ItemID;
	}

	public void fn_UpdateItem(int itemID) {
		// Only direct children are searched. The first row with a matching id is redrawn at the
		// list position the avatar reports.
		foreach (RectTransform Item in Scrooll_ItemParent) {
			if (Item.GetComponent<Item_Parament>().ItemID == itemID) {
				fn_SetParament(AVATAR.fn_GetListPosID_Charge(itemID), Item);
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
		// Refreshing right after subscribing keeps the texts in the current language on every
		// enable.
		OnLocalize();
	}
	
	protected void OnDisable()
	{
		if (LocalizationManager.OnLocalize != null)
			LocalizationManager.OnLocalize -= OnLocalize;
	}
}
