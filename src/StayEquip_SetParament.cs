/*
 * Fills a list of stored equipment items from AVATAR.List_Equip_Still. Each item shows the
 * localized name and description, the icon, a strength frame, a treasure badge, the remaining days
 * and a buy button whose currency follows the copper and gold prices in HeroEquipList.
 * fn_Init_GetListData sets self and supplies the rows, fn_SetParament writes row i into an item,
 * and fn_UpdateItem refills the one item showing a given equipID. Enabling the component
 * subscribes it to localization changes and refills the items at once.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using LitJson;


public class StayEquip_SetParament : CopyItem.Root_SetParament
{
	public static StayEquip_SetParament self=null;	
    	
	public override List<Dictionary<string,int>> fn_Init_GetListData ()
	{
		self = this;
		return AVATAR.List_Equip_Still;
    }

	public override void fn_SetParament (int i, RectTransform CurItem = null)
	{		
        if(i < CurStartPos)
        {return ;}

        if (CurItem == null)
        { CurItem = fn_GetItemRect(i); }

		// Rows use the key equipID, and icons are indexed from 1, so ID 5 uses EquipIcon[4].
		int EQUP_ID = DictList[i] ["equipID"];		
		Text ComponentName = CurItem.Find ("Text_Name").GetComponent<Text>();
		ComponentName.text = Localization.Get( jsonScript.GetTableInfo(jsonScript.HeroEquipList, EQUP_ID, "equipName").ToString() ) ;

		Text ComponentIntro = CurItem.Find ("Text_Introduce").GetComponent<Text>();
		ComponentIntro.text = Localization.Get( jsonScript.GetTableInfo(jsonScript.HeroEquipList, EQUP_ID, "equipIntroduce").ToString() );


		//[-------------- Img_Achieve 属性 -------------]
		Transform Transform_Achieve = CurItem.Find ("Equip");
		Image ImageAchieve = Transform_Achieve.Find ("Sprite_Icon").GetComponent<Image>();
		Image ImageFrame = Transform_Achieve.Find ("Sprite_Frame").GetComponent<Image>();
		ImageAchieve.sprite = ResScript.EquipIcon[EQUP_ID-1];
		
		
		// useId
		// 1 可装备
		// 0 只是个道具（或者用作兑换条件或者某个套装的一部分）
		// 2 消耗品
		bool UseEquip = ( jsonScript.GetTableInfo(jsonScript.HeroEquipList, EQUP_ID, "useId").ToString()=="1" );
		int strength = int.Parse( jsonScript.GetTableInfo(jsonScript.HeroEquipList, EQUP_ID, "strength").ToString () );
		
		Transform strObj = CurItem.Find("Img_Strength");
		
		int FrameNum = 0; 
		// Only items whose useId is 1 show strength; all others keep frame 0. A strength of 9
		// gives CeilToInt(3) - 1 = 2.
		if(UseEquip)
        {
            strObj.gameObject.SetActive(true);
            strObj.Find("Text_Str").GetComponent<Text>().text = Localization.Get("IDS_ITEM_Strength");
            strObj.Find("Text_Num").GetComponent<Text>().text = strength.ToString();
            FrameNum = Mathf.CeilToInt(strength / 3f) - 1; //frame:0~3
        }
        else
        {
            strObj.gameObject.SetActive(false);
        }
		ImageFrame.sprite = ResScript.Icon_Frame[FrameNum];
		
		
		//[--------  圆的镇宝和国宝  -----------]
		GameObject GuoBaoObj = CurItem.Find("Img_GuoBao").gameObject;
		int AtShop = int.Parse( jsonScript.GetTableInfo(jsonScript.HeroEquipList, EQUP_ID, "inShop").ToString() );
		// An inShop value of 2 shows the IDS_ITEM_GuoBao label, and inShop 0 with strength 9 shows
		// IDS_ITEM_ZhenBao. Any other combination hides the badge.
		if(AtShop == 2)
        {
            GuoBaoObj.SetActive(true);
            GuoBaoObj.transform.GetChild(0).GetComponent<Text>().text = Localization.Get("IDS_ITEM_GuoBao");
        }
        else if(AtShop == 0 && strength == 9)
        {
            GuoBaoObj.SetActive(true);
            GuoBaoObj.transform.GetChild(0).GetComponent<Text>().text = Localization.Get("IDS_ITEM_ZhenBao");
        }            
        else
        {
            GuoBaoObj.SetActive(false);
        }   

		//[----------  宝物剩余时间 --------------]
		GameObject DayObj = CurItem.Find("Text_DayStr").gameObject;
		DayObj.GetComponent<LocalizationText>().KeyString = "IDS_ITEM_StayDays";
		int DayNum = DictList[i] ["lastDate"];
		// A lastDate of 0 or less hides the remaining-days text.
		if(DayNum>0)
		{
            DayObj.SetActive (true);
            Text TextDay = DayObj.transform.GetChild(0).GetComponent<Text>();
            TextDay.text = DayNum.ToString();
		}
        else
        {
            DayObj.SetActive (false);
        }

		//[----------  剩余不包含天数  ------------]
		CurItem.FindChild ("UseButton").gameObject.SetActive (false);
		
		BuyButton_OpenWin Component_BuyButton = CurItem.FindChild("BuyButton_Both").GetComponent<BuyButton_OpenWin>() ;
		int CopperPrice = int.Parse( jsonScript.GetTableInfo(jsonScript.HeroEquipList, EQUP_ID, "copper").ToString () );
		int GoldPrice = int.Parse( jsonScript.GetTableInfo(jsonScript.HeroEquipList, EQUP_ID, "gold").ToString () );
		
		// Copper only gives COPPER, gold only gives GOLD, and every other case (both prices set or
		// both zero) gives BOTH with the gold price. For example, copper 100 with gold 0 shows
		// COPPER at 100.
		int typeIndex = ( CopperPrice>0&&GoldPrice==0 )? 0 : (CopperPrice==0&&GoldPrice>0)? 1 : 2 ;			
		if(typeIndex==0)
		{ Component_BuyButton.fn_SetBuyButtonMode( BuyButton_OpenWin.BuyButtonMode.COPPER, CopperPrice ); }
		else if(typeIndex==1)
		{ Component_BuyButton.fn_SetBuyButtonMode( BuyButton_OpenWin.BuyButtonMode.GOLD, GoldPrice ); }
		else if(typeIndex==2)
		{ Component_BuyButton.fn_SetBuyButtonMode( BuyButton_OpenWin.BuyButtonMode.BOTH, GoldPrice ); }
		
		
		// These two parts are hidden for every row.
		CurItem.Find ("Text_BuyLimit").gameObject.SetActive (false);
		CurItem.Find ("Equip_UseHero").gameObject.SetActive (false);		
		
		CurItem.GetComponent<Item_Parament>().ItemID = EQUP_ID;		
	}

	public void fn_UpdateItem (int itemID)
	{
		foreach (RectTransform Item in Scrooll_ItemParent) {
			// Stops at the first item whose ItemID matches and refills it at the row index that
			// AVATAR.fn_GetListPosID_EquipStill returns.
			if(Item.GetComponent<Item_Parament>().ItemID == itemID)
			{
				fn_SetParament( AVATAR.fn_GetListPosID_EquipStill( itemID ), Item);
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
        // Refills right away so the items reflect the current language even if it changed while
        // the component was disabled.
        OnLocalize();
    }

    protected void OnDisable()
    {
        if (LocalizationManager.OnLocalize != null)
            LocalizationManager.OnLocalize -= OnLocalize;
    }
}
