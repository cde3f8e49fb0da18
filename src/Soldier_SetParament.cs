/*
 * Fills the rows of the soldier list: row data comes from AVATAR.List_Soldier, and each row's
 * name, icon, frame and price come from HeroSoldierList by typeID. fn_SetParament draws one row.
 * fn_UpdateItem redraws the row showing one type. A language switch redraws every row through
 * fn_RefurbishItems.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// 兵种列表: rows from AVATAR.List_Soldier (typeID, lastDate, canUse), texts from HeroSoldierList.
/// </summary>
public class Soldier_SetParament : CopyItem.Root_SetParament
{
	public static Soldier_SetParament self;

	public override List<Dictionary<string, int>> fn_Init_GetListData()
	{
		// self is set only when this method runs.
		self = this;
		return AVATAR.List_Soldier;
	}

	public override void fn_SetParament(int i, RectTransform CurItem = null)
	{
		// Rows before CurStartPos are not drawn.
		if (i < CurStartPos)
			return;
		if (CurItem == null)
			CurItem = fn_GetItemRect(i);

		int TypeID = DictList[i]["typeID"];
		// The table's name column holds a localization key, not the display text.
		CurItem.Find("Text_Name").GetComponent<Text>().text = Localization.Get(jsonScript.GetTableInfo(jsonScript.HeroSoldierList, TypeID, "name").ToString());

		// 兵种Class 1-3 sets the frame and is shown where items show their strength
		int Clas = int.Parse(jsonScript.GetTableInfo(jsonScript.HeroSoldierList, TypeID, "class").ToString());
		// Icons are indexed by TypeID-1 and frames by class-1, so a class of 1 picks the first
		// frame.
		CurItem.Find("Equip/Sprite_Icon").GetComponent<Image>().sprite = ResScript.SoldierIcon[TypeID - 1];
		CurItem.Find("Equip/Sprite_Frame").GetComponent<Image>().sprite = ResScript.Icon_Frame[Clas - 1];
		CurItem.Find("Img_Strength/Text_Num").GetComponent<Text>().text = Clas.ToString();

		// Days left; -1 (永久) hides the label
		GameObject DayObj = CurItem.Find("Text_DayStr").gameObject;
		int DayNum = DictList[i]["lastDate"];
		// Only a positive lastDate shows the label; the number is written even when it is hidden.
		DayObj.SetActive(DayNum > 0);
		DayObj.transform.GetChild(0).GetComponent<Text>().text = DayNum.ToString();

		int Copper = int.Parse(jsonScript.GetTableInfo(jsonScript.HeroSoldierList, TypeID, "copper").ToString());
		int Gold = int.Parse(jsonScript.GetTableInfo(jsonScript.HeroSoldierList, TypeID, "gold").ToString());
		BuyButton_OpenWin BuyButton = CurItem.Find("BuyButton_Both").GetComponent<BuyButton_OpenWin>();
		// The price mode follows which prices are set. Copper 500 with gold 0 gives COPPER 500;
		// copper 0 with gold 20 gives GOLD 20; both set, or both 0, gives BOTH with the gold
		// price.
		if (Copper > 0 && Gold == 0)
			BuyButton.fn_SetBuyButtonMode(BuyButton_OpenWin.BuyButtonMode.COPPER, Copper);
		else if (Copper == 0 && Gold > 0)
			BuyButton.fn_SetBuyButtonMode(BuyButton_OpenWin.BuyButtonMode.GOLD, Gold);
		else
			BuyButton.fn_SetBuyButtonMode(BuyButton_OpenWin.BuyButtonMode.BOTH, Gold);

		// Storing the type lets fn_UpdateItem find this row again.
		CurItem.GetComponent<Item_Parament>().ItemID = TypeID;
	}

	/// <summary>
	/// Refills the row showing TypeID at its list position.
	/// </summary>
	public void fn_UpdateItem(int TypeID)
	{
		// Only rows that already exist are checked, and only the first match is redrawn.
		foreach (RectTransform Item in Scrooll_ItemParent)
		{
			if (Item.GetComponent<Item_Parament>().ItemID == TypeID)
			{
				fn_SetParament(DictList.FindIndex(d => d["typeID"] == TypeID), Item);
				break;
			}
		}
	}

	public void OnLocalize()
	{
		fn_RefurbishItems();
	}
	protected void OnEnable()
	{
		LocalizationManager.OnLocalize += OnLocalize;
		// Enabling redraws all rows, catching any language switch made while hidden.
		OnLocalize();
	}
	protected void OnDisable()
	{
		// The null check skips removal when the event has no subscribers.
		if (LocalizationManager.OnLocalize != null)
			LocalizationManager.OnLocalize -= OnLocalize;
	}
}
