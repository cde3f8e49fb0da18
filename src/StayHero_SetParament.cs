/*
 * Fills one row per hero in the avatar's List_Hero_Still for a scrolling list run by the
 * CopyItem.Root_SetParament base. fn_Init_GetListData supplies that list, and fn_SetParament
 * writes the name, introduction, icon, days value, strength, type corner, poetry count and gold
 * price into row i. fn_UpdateItem redraws the one row that matches an ItemID. Enabling the
 * component subscribes to localization changes and refreshes every row at once, and disabling it
 * unsubscribes.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using LitJson;

public class StayHero_SetParament : CopyItem.Root_SetParament
{
	public static StayHero_SetParament self;

	void Start()
	{
	}

	public override List<Dictionary<string, int>> fn_Init_GetListData()
	{
		// self is assigned only when the base asks for the list data.
		self = this;
		return AVATAR.List_Hero_Still;
	}

	public override void fn_SetParament(int i, RectTransform CurItem = null)
	{
		// Indices before CurStartPos are skipped, and when no row is passed in, the row for index
		// i is looked up.
		if (i < CurStartPos) {
			return;
		}
		else if (CurItem == null) {
			CurItem = fn_GetItemRect (i);
		}

		if (DictList[i] == null) {
			Debug.Log("空："+i);
			return;
		}
		int heroID = DictList[i]["HeroID"];
		
		Text textName = CurItem.Find("Text_Name").GetComponent<Text>();
		textName.text =  Localization.Get( jsonScript.GetTableInfo(jsonScript.HeroSkillList, heroID, "heroName").ToString() );
		
		Text textIntroduce = CurItem.Find("Text_Introduce").GetComponent<Text>();
		textIntroduce.text = Localization.Get(jsonScript.GetTableInfo(jsonScript.HeroSkillList, heroID, "skillIntroduce").ToString());
		
		Image heroImg = CurItem.Find("Sprite_BG/Sprite_Icon").GetComponent<Image>();
		// Icons and type sprites are indexed by the hero ID or heroType minus 1.
		heroImg.sprite = ResScript.HeroIcon[heroID-1];
		
		Text DayStr = CurItem.Find("Text_DayStr").GetComponent<Text>();
		DayStr.gameObject.SetActive(true);
		int lastdate = DictList[i]["lastDate"]; 
		Text Text_Specific = DayStr.transform.GetChild(0).GetComponent<Text>();
		Text_Specific.text = lastdate.ToString();
		
		Image Img_StrBg = CurItem.Find("Img_Strength").GetComponent<Image>();
		Text Text_Str = Img_StrBg.transform.Find("Text_Str").GetComponent<Text>();
		Text Text_Num = Img_StrBg.transform.Find("Text_Num").GetComponent<Text>();
		
		int heroStrNum = int.Parse(jsonScript.GetTableInfo(jsonScript.HeroSkillList, heroID, "strength").ToString());
		Text_Str.text = Localization.Get("IDS_ITEM_Strength");
		Text_Num.text = heroStrNum.ToString();
		
		//--------兵种类型
		Image HeroTypeImgCorner = CurItem.FindChild("Icon_HeroType").GetComponent<Image>();
		int _heroType = int.Parse( jsonScript.GetTableInfo(jsonScript.HeroSkillList, heroID, "heroType").ToString() );
		HeroTypeImgCorner.sprite = ResScript.HeroType[_heroType-1];

		//-------需求银锭----
		BuyButton_OpenWin buyButton = CurItem.Find("BuyButton_Both").GetComponent<BuyButton_OpenWin>();
		int gold = int.Parse(jsonScript.GetTableInfo(jsonScript.HeroSkillList, heroID, "gold").ToString());

		int PoetryMax = int.Parse( jsonScript.GetTableInfo(jsonScript.HeroSkillList, heroID, "poetryMax").ToString() );
		int PoetryClass = int.Parse( jsonScript.GetTableInfo(jsonScript.HeroSkillList, heroID, "poetryClass").ToString() );
		
		int PoetryNum = 0;
		Dictionary<string, int> Poetry = AVATAR.fn_FindPoetryItem(_heroType, PoetryClass);
		if (Poetry != null) {
			PoetryNum = Poetry["num"];
		}

		Text TextPoetry = CurItem.Find("Text_Poetry").GetComponent<Text>();
		TextPoetry.text = UI_ShowMode.self.fn_GetPoetryTypeKeyName( _heroType, PoetryClass);

		Text TextNum = TextPoetry.transform.Find("Text_Num").GetComponent<Text>();
		TextNum.text = "(" + PoetryNum + " / " + PoetryMax + ")";
		
		// Poetry beyond the maximum is capped for pricing only, while the text above shows the
		// uncapped count; for example, 12 owned with a max of 10 displays (12 / 10) but prices
		// with 10.
		if (PoetryNum > PoetryMax) {
			PoetryNum = PoetryMax;
		}
		// BuyManager works out the gold still owed after the owned poetry is counted, and the buy
		// button shows that amount.
		int lastGold = BuyManager.self.fn_GetLastGold_SubPoetry(gold, PoetryClass, PoetryNum);
		buyButton.fn_SetBuyButtonMode(BuyButton_OpenWin.BuyButtonMode.GOLD, lastGold);
		
		// fn_UpdateItem matches rows on this ItemID.
		CurItem.GetComponent<Item_Parament>().ItemID = heroID;
	}

	/// <summary>
	/// 刷新显示卡牌
	/// </summary>
	/// <param name="EquipID">装备ID</param>
	public void fn_UpdateItem(int EquipID){
		foreach (RectTransform Item in Scrooll_ItemParent) {
			if (Item.GetComponent<Item_Parament>().ItemID == EquipID){
				// The list index is looked up again from the avatar, so the row is redrawn with
				// that hero's current data.
				fn_SetParament(AVATAR.fn_GetListPosID_HeroStill( EquipID ), Item);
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
		// Subscribing and refreshing right away keeps the rows in the current language even if the
		// language changed while the list was disabled.
		LocalizationManager.OnLocalize += OnLocalize;
		OnLocalize();
	}
	
	protected void OnDisable()
	{
		if ( LocalizationManager.OnLocalize != null )
			LocalizationManager.OnLocalize -= OnLocalize;
	}
}
