/*
 * Fills each equipment list entry from the avatar's equipment list and the equipment table, as a
 * subclass of the shared copy-item list. fn_Init_GetListData supplies the rows, and fn_SetParament
 * writes one row's name, icon, counts, badges and buttons into a list item. fn_UpdateItem refills
 * the single item that shows a given equipment ID. Enabling the component subscribes to
 * localization changes and refreshes all items, so the text follows the language.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

//加载Config静态数据，并赋值item内容
public class Equip_SetParament : CopyItem.Root_SetParament {
	public static Equip_SetParament self;
	public Sprite NameSpace1;
	public Sprite NameSpace2;

	public override List<Dictionary<string, int>> fn_Init_GetListData ()
	{
		self = this;
		// Also stores this instance in self, so self is set once the list data is first requested.
		return AVATAR.List_Equip;
	}

	//重载填充关键值的函数;
	public override void fn_SetParament (int i, RectTransform CurItem = null)
	{
		//检测生成的Index值以下的pos
		if (i < CurStartPos) {
			return;
		}

		//如果这里传入的值为空;
		if (CurItem == null) {
			CurItem = fn_GetItemRect (i);
		}
		// Every row must hold the equipID, num, lastDate, useRec1, useRec2 and useCurr keys, since
		// the dictionary indexer throws on a missing key.
		int equipID = DictList [i] ["equipID"];
		//名称表
		Text _ItemName = CurItem.Find ("Text_Name").GetComponent<Text>();
		_ItemName.text = Localization.Get(jsonScript.GetTableInfo(jsonScript.HeroEquipList, equipID, "equipName").ToString());
		//介绍表
		Text _ItemIntro = CurItem.Find ("Text_Introduce").GetComponent<Text>();
		_ItemIntro.text = Localization.Get(jsonScript.GetTableInfo(jsonScript.HeroEquipList, equipID, "equipIntroduce").ToString());
		//图片表
		Transform img_Item = CurItem.Find ("Equip");
		Image _ItemIcon = img_Item.Find ("Sprite_Icon").GetComponent<Image>();
		Image _ItemIconFrame = img_Item.Find ("Sprite_Frame").GetComponent<Image>();
		// Equipment IDs start at 1, so ID 1 uses icon index 0.
		_ItemIcon.sprite = ResScript.EquipIcon [equipID - 1];
		int useId = int.Parse(jsonScript.GetTableInfo(jsonScript.HeroEquipList, equipID, "useId").ToString());
		// useId 1 marks wearable gear and 0 marks a usable item; any other value sets neither
		// button.
		bool isTakeOn = useId == 1;
		bool isUse = useId == 0;
		//上阵表
		Transform takeFormationNumObj = CurItem.Find("Img_Strength");
		LocalizationText strongText = takeFormationNumObj.Find ("Text_Str").GetComponent<LocalizationText> ();
		strongText.KeyString = isTakeOn ? "IDS_ITEM_Strength" : "IDS_ITEM_Have";
        //上阵数值
        int strongVal = int.Parse (jsonScript.GetTableInfo (jsonScript.HeroEquipList, equipID, "strength").ToString ());
		int hasNum = DictList [i] ["num"];
		// Wearable gear shows its strength, and other items show the owned count from the row.
		int tempStrengthVal = isTakeOn ? strongVal : hasNum;
		Text strongVal_Text = takeFormationNumObj.Find ("Text_Num").GetComponent<Text> ();
		strongVal_Text.text = tempStrengthVal.ToString ();
		//扩展功能：
		GameObject buyButton = CurItem.FindChild ("BuyButton_Both").gameObject;
		GameObject useButton = CurItem.FindChild ("UseButton").gameObject;
		GameObject treasureObj = CurItem.Find ("Img_GuoBao").gameObject;
		int inShopVal = int.Parse (jsonScript.GetTableInfo (jsonScript.HeroEquipList, equipID, "inShop").ToString ());
		// inShop 2 shows one badge, and inShop 0 with strength 9 shows another; anything else
		// hides the badge.
		if (inShopVal == 2) {
			treasureObj.SetActive (true);
			treasureObj.transform.GetChild (0).GetComponent<Text> ().text = Localization.Get ("IDS_ITEM_GuoBao");
		}
		else if (inShopVal == 0 && strongVal == 9) {
			treasureObj.SetActive (true);
			treasureObj.transform.GetChild (0).GetComponent<Text> ().text = Localization.Get ("IDS_ITEM_ZhenBao");
		} else {
			treasureObj.SetActive (false);
		}
		//是否限时
		GameObject delayText = CurItem.Find ("Text_DayStr").gameObject;
		LocalizationText delayLabel = delayText.GetComponent<LocalizationText>();
		delayLabel.KeyString = "IDS_ITEM_DelayTime";
		int lastDate = DictList [i] ["lastDate"];
		// A positive lastDate shows the remaining time, and 0 or less hides the label.
		if (lastDate > 0) {
			delayText.SetActive (true);
			Text delayDay_Text = delayText.transform.GetChild(0).GetComponent<Text>();
			delayDay_Text.text = lastDate.ToString ();
		} else {
			delayText.SetActive (false);
		}

        //背景Sprite
        if (isTakeOn)
        {
            buyButton.SetActive(true);
            useButton.SetActive(false);
            int frame = 0;
            if (isTakeOn)
            {
                // Strength picks the frame tier: 1 to 3 gives frame 0, 4 to 6 gives frame 1, and 7
                // to 9 gives frame 2.
                frame = Mathf.CeilToInt(strongVal / 3f) - 1;
            }
            _ItemIconFrame.sprite = ResScript.Icon_Frame [frame];

            BuyButton_OpenWin changeBuyBt_Css = buyButton.GetComponent<BuyButton_OpenWin> ();
            int copperVal = int.Parse (jsonScript.GetTableInfo (jsonScript.HeroEquipList, equipID, "copper").ToString ());
            int goldVal = int.Parse(jsonScript.GetTableInfo (jsonScript.HeroEquipList, equipID, "gold").ToString ());
            // Copper only gives mode 0 and gold only gives mode 1; anything else, including both
            // prices being zero, gives mode 2, which passes the gold price.
            int selectMode = copperVal > 0 && goldVal == 0 ? 0 : (copperVal == 0 && goldVal > 0 ? 1 : 2);
            if (selectMode == 0) {
                changeBuyBt_Css.fn_SetBuyButtonMode (BuyButton_OpenWin.BuyButtonMode.COPPER, copperVal);
            } else if (selectMode == 1) {
                changeBuyBt_Css.fn_SetBuyButtonMode (BuyButton_OpenWin.BuyButtonMode.GOLD, goldVal);
            } else if (selectMode == 2) {
                changeBuyBt_Css.fn_SetBuyButtonMode (BuyButton_OpenWin.BuyButtonMode.BOTH, goldVal);
            }
        }
        else if (isUse){
            buyButton.SetActive(false);
            useButton.SetActive(true);
            // The use button is clickable only while at least one item is owned.
            useButton.GetComponent<Button>().interactable = hasNum > 0;
            // Items can be filled again, so earlier listeners are cleared first; otherwise each
            // fill would add another handler.
            useButton.GetComponent<Button>().onClick.RemoveAllListeners();
            useButton.GetComponent<Button>().onClick.AddListener(() => BuyManager.self.fn_OpenUseItemEnter(equipID));
        }
        CurItem.GetComponent<Item_Parament>().isUseItem = isUse;
        CurItem.Find("Text_BuyLimit").gameObject.SetActive(false);


		//上阵人员登记列表
		fn_SetUsedHero_Equip(i, CurItem);

		// ItemID is the value fn_UpdateItem matches on to find this item later.
		CurItem.GetComponent<Item_Parament>().ItemID = equipID;
	}

	private void fn_SetUsedHero_Equip(int i, RectTransform CurItem){
		Transform heroObj = CurItem.Find ("Equip_UseHero");
		int Hero1 = DictList [i] ["useRec1"];
		int Hero2 = DictList [i] ["useRec2"];
		// The panel shows when either use record holds a hero ID above 0.
		bool heroLock = Hero1 > 0 || Hero2 > 0;
		heroObj.gameObject.SetActive (heroLock);
		if (heroLock) {
			Transform img_h1 = heroObj.Find ("Image_Hero1");
			Transform img_h2 = heroObj.Find ("Image_Hero2");
			Text hn1 = img_h1.GetChild (0).GetComponent<Text> ();
			Text hn2 = img_h2.GetChild (0).GetComponent<Text> ();
			int currHeroId = DictList [i] ["useCurr"];
			if (Hero2 > 0) {
				hn2.text = Localization.Get(jsonScript.GetTableInfo (jsonScript.HeroSkillList, Hero2, "heroName").ToString ());
				img_h2.GetComponent<Image> ().enabled = true;
				// The hero now using the item gets NameSpace1, and the other hero gets NameSpace2.
				img_h2.GetComponent<Image> ().sprite = currHeroId == Hero2 ? NameSpace1 : NameSpace2;
			} else {
				hn2.text = string.Empty;
				img_h2.GetComponent<Image> ().enabled = false;
			}
			if (Hero1 > 0) {
				hn1.text = Localization.Get(jsonScript.GetTableInfo (jsonScript.HeroSkillList, Hero1, "heroName").ToString ());
				img_h1.GetComponent<Image> ().enabled = true;
				img_h1.GetComponent<Image> ().sprite = currHeroId == Hero1 ? NameSpace1 : NameSpace2;
			} else {
				hn1.text = string.Empty;
				img_h1.GetComponent<Image> ().enabled = false;
			}
		}
	}

    //更新无关本地表的其他信息 set_Num, set_Buy;
    public void fn_UpdateItem(int itemID){
        //调用更新表;
        foreach (RectTransform item in Scrooll_ItemParent) {
            int curItemID = item.GetComponent<Item_Parament> ().ItemID;
            if (itemID == curItemID) {
                // The list position for the ID is looked up so the matching row is refilled into
                // the existing item; the loop stops at the first match and does nothing if no item
                // shows the ID.
                fn_SetParament (AVATAR.fn_GetListPosID_Equip (itemID), item);
                break;
            }
        }            
    }
    public override void fn_RefurbishShow ()
    {			
    }

	#region Update
	public void OnLocalize() {
        fn_RefurbishItems();
	}
	protected void OnEnable() {
		LocalizationManager.OnLocalize += OnLocalize;
		// Refreshes immediately on enable, because language changes made while disabled are not
		// received.
		OnLocalize();
	}
	protected void OnDisable() {
		if (LocalizationManager.OnLocalize != null) {
			LocalizationManager.OnLocalize -= OnLocalize;
		}
	}
	#endregion
}
