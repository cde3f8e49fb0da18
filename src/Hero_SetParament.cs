/*
 * Drives the hero roster list and the hero configuration view. Each list item shows a hero's
 * portrait, name, stamina, HP, level, experience, ability points, five soldier slots, equipment
 * and strength, filled from one row of AVATAR.List_Hero plus table lookups in jsonScript. The
 * request methods (fn_reqChangeHero, fn_reqSetSoldier, fn_reqSetEquip) only forward to AVATAR, and
 * the matching display methods update the UI separately. fn_SetSoldier_Show and fn_respSetEquip
 * write into CurRectItem, so fn_SetCurRectItem must be called before them. While the component is
 * enabled, a localization change refills the items through OnLocalize.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using LitJson;


public class Hero_SetParament : CopyItem.Root_SetParament
{   
	/// <summary>
	/// Set in fn_Init_GetListData, so it stays null until that method has run.
	/// </summary>
	public static Hero_SetParament self=null;	
    public RectTransform HeroPortrait_Parent;
    public Sprite AbilityOn;
    public Sprite AbilityOff;


    /// <summary>
    /// These three are cached in fn_Init_GetListData; fn_ChangeHero_Show uses the two texts and
    /// fails if it is called before then.
    /// </summary>
    private UI_ShowMode UI_ShowScript;
    private Text Text_HeroHP;
    private Text Text_HeroST;

    /// <summary>
    /// The item currently opened for configuration. It is set through fn_SetCurRectItem and read by
    /// fn_SetSoldier_Show and fn_respSetEquip.
    /// </summary>
    public RectTransform CurRectItem=null;

    public override List<Dictionary<string, int>> fn_Init_GetListData ()
	{
        self = this;
        UI_ShowScript = UI_ShowMode.self;
        Text_HeroHP = HeroPortrait_Parent.FindChild("Text_Hero_HP").GetComponent<Text> ();
		Text_HeroST = HeroPortrait_Parent.FindChild ("Text_Hero_ST").GetComponent<Text> ();
		return AVATAR.List_Hero;
    }
    

    public override void fn_SetParament (int i, RectTransform CurItem = null)
	{
       if(i < CurStartPos)
        {return ;}

        if ( CurItem == null)
        { CurItem = fn_GetItemRect(i); }

        // The item equal to HeroConfig.self.AlternateItem is left untouched here. When
        // fn_UpdateItem meets an item named AlternateItem, it refills the hero through
        // HeroConfig.self.CurRectItem instead.
        if ( CurItem == HeroConfig.self.AlternateItem)
        { return; }

        int HERO_ID = DictList [i] ["HeroID"];

        //[------------ 头像 --------------]
        Transform Transform_BG = CurItem.Find("Sprite_BG");
        Transform Transform_Hp = Transform_BG.Find("Sprite_StaHp");
        Text Component_Text_name = Transform_Hp.transform.Find("Text_Name").GetComponent<Text>();
        Component_Text_name.text = Localization.Get( jsonScript.GetTableInfo(jsonScript.HeroSkillList, HERO_ID, "heroName").ToString() );

        Image Component_Icon_Image = Transform_BG.Find("Sprite_Icon").GetComponent<Image>();
        Component_Icon_Image.sprite = ResScript.HeroIcon[HERO_ID - 1];

        Image ImageCheckmark = CurItem.Find("Sprite_Checkmark").GetComponent<Image>();
        // Only the hero matching AVATAR.CurHeroID_Base shows the checkmark.
        ImageCheckmark.enabled = AVATAR.CurHeroID_Base == HERO_ID;
        
        //Stamina
        int StaminaNum = DictList[i]["Stamina"];
        Text Component_Sta = Transform_Hp.transform.Find("Text_Sta").GetComponent<Text>();
        Component_Sta.text = StaminaNum.ToString();

		//HpNum		
		int HpNum = DictList[i]["HeroHp"];
        Text Component_Hp = Transform_Hp.transform.Find("Text_HP").GetComponent<Text>();
        Component_Hp.text = HpNum.ToString ();
		
		//[----------  经验和等级 -------------]
		//当前Level 相关
        int LevelNum = DictList[i]["Level"];
        Text LevelText = CurItem.FindChild ("Level_Bottom/Text_LevelNum").GetComponent<Text> ();
        LevelText.text = LevelNum.ToString();

		int ExpNum = DictList[i]["Exp"];
        Slider ValueSlider = CurItem.Find("ExpBar_Bottom").GetComponent<Slider>();
	    // Exp is scaled by 100, so an Exp of 45 sets the slider value to 0.45.
	    ValueSlider.value = ExpNum / 100f;

		//[----------- 能力矩阵 ------------]
        Transform SoldierAbi = CurItem.FindChild("Abilitys/Abi_Soldier");
        Transform EquipAbi = CurItem.FindChild("Abilitys/Abi_Equip");

        // Type 1 feeds the equipment flag and type 2 the soldier flag. The listener captures this
        // item's HERO_ID, and clearing the old listeners first stops a reused item from opening
        // panels for heroes it showed earlier.
        fn_SetAbilityFlagShow(EquipAbi, 1, HERO_ID);
        fn_SetAbilityFlagShow(SoldierAbi, 2, HERO_ID);		
        Button AbilityButton = CurItem.FindChild("Abilitys").GetComponent<Button>();
        AbilityButton.onClick.RemoveAllListeners();
        AbilityButton.onClick.AddListener(() => HeroAbility.self.fn_OpenAbilityPanel(HERO_ID));


        //[----------- 士兵栏 ------------]
        List<int> SoldierIndex_List = new List<int> {
            DictList[i]["SoldierID1"],
            DictList[i]["SoldierID2"],
            DictList[i]["SoldierID3"],
            DictList[i]["SoldierID4"],
            DictList[i]["SoldierID5"]
        };
        Transform SoldierShow_Parent = CurItem.FindChild("Soldiers_Bottom");
        // A soldier ID above zero picks SoldierIcon[ID - 1] and makes the slot draggable, so ID 3
        // shows SoldierIcon[2]. An ID of 0 shows the empty Soldier_Slot sprite and blocks
        // dragging.
        for (int s = 0; s < SoldierIndex_List.Count; s++)
        {
            Image ImageComponent = SoldierShow_Parent.GetChild(s).GetComponent<Image>();
            ImageComponent.sprite = SoldierIndex_List[s] > 0 ? ResScript.SoldierIcon[SoldierIndex_List[s]-1] : ResScript.Soldier_Slot;
			ImageComponent.GetComponent<Icon_Drag>().PickableOn = SoldierIndex_List[s] > 0;

            //士兵栏处理要作特殊化处理
            if (s == 4)
            {
                // The fifth slot shows its lock while the hero's type 3 ability is 0.
                bool IsLock = DictList[i][AVATAR.GetAbilityName_ByType(3)] == 0;
                SoldierShow_Parent.GetChild(4).Find("Sprite_Lock").gameObject.SetActive(IsLock);
            }
        }
		
		//宠物转换器--[Slot5] 箭头注入效果----
		fn_SetSlotArrow (SoldierShow_Parent, SoldierIndex_List[4]);
		




        //[------------------ 装备栏 ---------------------]
        Transform Equip_Parent = CurItem.Find("Equip");
        Image ImageComponent_Equip = Equip_Parent.Find("Equip_Icon").GetComponent<Image>();
        Text EquipName_Text = Equip_Parent.Find("Text_Name").GetComponent<Text>();
        int EquipID = DictList[i]["EquipID"];
		// An EquipID of 0 means an empty slot: no dragging, the Soldier_Slot sprite and frame 0.
		bool PickOn = EquipID > 0;
		ImageComponent_Equip.GetComponent<Icon_Drag>().PickableOn = PickOn;
		
        EquipName_Text.text = Localization.Get(jsonScript.GetTableInfo(jsonScript.HeroEquipList, EquipID, "equipName").ToString());
        ImageComponent_Equip.sprite = PickOn ? ResScript.EquipIcon[EquipID - 1] : ResScript.Soldier_Slot;

        //装备栏 头像 上的 Frame 效果
        Image ImageComponent_Equip_Frame = Equip_Parent.Find("Sprite_Frame").GetComponent<Image>();
        int FrameNum = 0;//frame:0~3
        if (PickOn)
        {
            int Equip_strength = int.Parse(jsonScript.GetTableInfo(jsonScript.HeroEquipList, EquipID, "strength").ToString());
            // Maps strength to frames 0 to 3 in steps of three. Strength 7 gives CeilToInt(2.33) -
            // 1 = 2, the same index that (strength - 1) / 3 yields for the hero frame below.
            FrameNum = Mathf.CeilToInt(Equip_strength / 3f) - 1;
        }
        ImageComponent_Equip_Frame.sprite = ResScript.Icon_Frame[FrameNum];


        //------------- 武将 Strength 栏---------------
        Image StraImg = CurItem.Find("Sprite_Strength").GetComponent<Image>();
        Text StraText = StraImg.transform.Find("Text_Str").GetComponent<Text>();
        Text StraNumText = StraImg.transform.Find("Text_Num").GetComponent<Text>();
        int Hero_Strength = int.Parse(jsonScript.GetTableInfo(jsonScript.HeroSkillList, HERO_ID, "strength").ToString());
        StraText.text = Localization.Get( "IDS_ITEM_Strength" );
        StraNumText.text = Hero_Strength.ToString();
        Image Component_Frame_Image = Transform_BG.Find("Sprite_Frame").GetComponent<Image>();
        Component_Frame_Image.sprite = ResScript.Icon_Frame[(Hero_Strength - 1) / 3]; //frame:0~3


		//武将类型
		Image Component_HeroType_Image = CurItem.FindChild("Icon_HeroType").GetComponent<Image>();
		int Hero_HeroType = int.Parse(jsonScript.GetTableInfo(jsonScript.HeroSkillList, HERO_ID, "heroType").ToString());
		// heroType starts at 1, so type 1 uses HeroType[0].
		Component_HeroType_Image.sprite = ResScript.HeroType[Hero_HeroType - 1];


        //--------------
        CurItem.GetComponent<Item_Parament> ().ItemID = HERO_ID;
	}




    
    private void fn_SetAbilityFlagShow(Transform flagTrans, int type, int HeroId)
    {
        // Point1 is always lit. A value above 1 also lights Point2, and a value above 2 lights
        // Point3, so 2 shows two lit points and 3 or more shows all three.
        flagTrans.Find("Point1").GetComponent<Image>().sprite = AbilityOn;
        flagTrans.Find("Point2").GetComponent<Image>().sprite = AbilityOff;
        flagTrans.Find("Point3").GetComponent<Image>().sprite = AbilityOff;

        // Reads the ability from AVATAR's dictionary for HeroId rather than from the list row.
        Dictionary<string, int> heroInfoDict = AVATAR.GetHeroInfoDict(HeroId);

        int AbilityKeyValue = heroInfoDict[AVATAR.GetAbilityName_ByType(type)];

        if (AbilityKeyValue > 1)
        {
            flagTrans.Find("Point2").GetComponent<Image>().sprite = AbilityOn;
        }
        if (AbilityKeyValue > 2)
        {
            flagTrans.Find("Point3").GetComponent<Image>().sprite = AbilityOn;
        }
    }


    //------------------ 处理点击后的显示效果 -------------------
    public void fn_reqChangeHero (int HeroID)
	{
        if (AVATAR != null)
        {
            AVATAR.reqChangeHero(HeroID);
        }
	}

	public void fn_ChangeHero_Show (int HeroID, bool PlaySound=true)
	{
        if(PlaySound)
            SoundScript.fn_PlayEffectSound(SoundScript.Sound_Down, true);

        // If no hero is found, the portrait, texts and checkmarks stay unchanged, but the sound,
        // if requested, has already played.
        Dictionary<string, int> HeroInfo = AVATAR.fn_GetListInfo_Hero(HeroID);
		if(HeroInfo != null)
		{
			Text_HeroHP.text = HeroInfo["HeroHp"].ToString();
            Text_HeroST.text = HeroInfo["Stamina"].ToString ();
            // Re-parses the text just written, so the stored stamina equals HeroInfo["Stamina"].
            UI.inst.AVATAR.Stamina = int.Parse(Text_HeroST.text);

            Debug.Log(HeroPortrait_Parent.name + "  HeroID:" + HeroID + "  CurUseHeroID:" + AVATAR.CurHeroID_Base );
			HeroPortrait_Parent.FindChild ("Hero_Portrait").GetComponent<Image> ().sprite = ResScript.HeroIcon [HeroID - 1];
			fn_ChangePortraitColor(true);


			//修改英雄列表中的 选中图片效果
			foreach (Transform Item_Trans in transform.FindChild("Scrooll_Parent")) {
				if(Item_Trans.GetComponent<Item_Parament>())
	           	{
	            	Item_Trans.FindChild("Sprite_Checkmark").GetComponent<Image>().enabled = Item_Trans.GetComponent<Item_Parament>().ItemID==HeroID;
				}
			}
		}
	}


	public void fn_ChangePortraitColor (bool isColor)
	{
		// White shows the portrait in its normal colors, while black tints it black.
		HeroPortrait_Parent.FindChild ("Hero_Portrait").GetComponent<Image> ().color = isColor ? Color.white : Color.black ;
	}

	public void fn_reqSetSoldier (int HeroID, int SlotID, int TypeID)
	{
        if (AVATAR != null)
            AVATAR.reqSetSoldier(HeroID, SlotID, TypeID);
	}
	public void fn_SetSoldier_Show (int HeroID, int SlotID, int TypeID)
	{
		// SlotID counts from 1, so slot 1 is child 0 of Soldiers_Bottom.
		Transform ObjCur = CurRectItem.FindChild("Soldiers_Bottom").GetChild(SlotID - 1);
		// A negative TypeID leaves the sprite (and the slot-5 arrow) unchanged and only re-enables
		// dragging when the slot is not empty.
		if(TypeID >= 0)
		{
			// A TypeID of 0 empties the slot and disables dragging; a TypeID of 4 shows
			// SoldierIcon[3].
			SoundScript.fn_PlayEffectSound(SoundScript.Sound_Down,false);
			bool PickOn = TypeID>0;
			ObjCur.GetComponent<Image>().sprite = PickOn ? ResScript.SoldierIcon[TypeID - 1] : ResScript.Soldier_Slot;
			ObjCur.GetComponent<Icon_Drag>().PickableOn = PickOn;
		}
		else if(ObjCur.GetComponent<Image>().sprite != ResScript.Soldier_Slot)
        {
			ObjCur.GetComponent<Icon_Drag>().PickableOn = true;
		}
		
		//处理 Slot5 箭头的指向问题		
		if(SlotID==5 && TypeID >= 0)
		{
			Transform SoldierBottom = CurRectItem.FindChild("Soldiers_Bottom");
			fn_SetSlotArrow(SoldierBottom, TypeID);
		}
	}
	//宠物转换器自定义栏位箭头注入效果
	public void fn_SetSlotArrow (Transform SoldierBottom, int SwitchSlot5)
	{
		RectTransform SlotArrow = SoldierBottom.Find("SlotArrow").GetComponent<RectTransform>();
		// The arrow width follows the soldier's class from HeroSoldierList: class 1 sets 420,
		// class 2 sets 285 and class 3 sets 150. Any other class keeps the previous width, and the
		// height is never changed.
		if(SwitchSlot5 > 0)
		{
			SlotArrow.gameObject.SetActive(true);
			int SlotClass = int.Parse(jsonScript.GetTableInfo(jsonScript.HeroSoldierList, SwitchSlot5, "class").ToString());
			if(SlotClass == 1)
			{ SlotArrow.sizeDelta = new Vector2(420.0f, SlotArrow.sizeDelta.y); }
			else if(SlotClass == 2)
            { SlotArrow.sizeDelta = new Vector2(285.0f, SlotArrow.sizeDelta.y); }
			else if(SlotClass == 3)
            { SlotArrow.sizeDelta = new Vector2(150.0f, SlotArrow.sizeDelta.y); }
		}
		else{ SlotArrow.gameObject.SetActive(false); }
		
	}

	
	public void fn_reqSetEquip (int HeroID, int EquipID)
	{
        if (AVATAR != null)
        {
            AVATAR.reqSetEquip(HeroID, EquipID);
        }
	}

	public void fn_respSetEquip (int HeroID, int EquipID)
	{
		Transform ObjCur = CurRectItem.FindChild("Equip");
		Image EquipIcon = ObjCur.Find("Equip_Icon").GetComponent<Image>();
		// Follows the same rules as fn_SetSoldier_Show. An ID of 0 empties the equipment slot, a
		// positive ID shows EquipIcon[ID - 1], and a negative ID only re-enables dragging when an
		// icon is already shown.
		if(EquipID >= 0 )
		{
			SoundScript.fn_PlayEffectSound(SoundScript.Sound_Down,false);
			bool PickOn = EquipID>0;
			EquipIcon.sprite = PickOn ? ResScript.EquipIcon[EquipID - 1] : ResScript.Soldier_Slot;
	        EquipIcon.GetComponent<Icon_Drag>().PickableOn = PickOn;
		}				
		else if(EquipIcon.sprite != ResScript.Soldier_Slot)
        {
	        EquipIcon.GetComponent<Icon_Drag>().PickableOn = true;
		}
	}


	//################ 点击当前武将进入配置界面   ###########    
    public void  fn_SetCurRectItem(RectTransform curRect)
    {
        CurRectItem = curRect;
    }


    //配上士兵时--- 上面更新此武将
    public void fn_UpdateCurItem (int HeroID)
	{
		// Refills the row that AVATAR.fn_GetListPosID_Hero returns and lets fn_SetParament locate
		// the item itself.
		fn_SetParament ( AVATAR.fn_GetListPosID_Hero( HeroID), null);
	}
    //当配好士兵退回时---更新此武将
    public void fn_UpdateItem (int HeroID)
	{
        Debug.Log("fn_UpdateItem:" + HeroID + "  Scrooll_ItemParent:" + Scrooll_ItemParent);
        if (Scrooll_ItemParent)
        {
            // Stops at the first item showing HeroID or the first item named AlternateItem,
            // whichever comes first. The AlternateItem case is refilled through
            // HeroConfig.self.CurRectItem.
            foreach (RectTransform Item in Scrooll_ItemParent)
            {
                Item_Parament ItemParant = Item ? Item.GetComponent<Item_Parament>() : null;
                if (ItemParant && ItemParant.ItemID == HeroID)
                {
                    fn_SetParament(AVATAR.fn_GetListPosID_Hero(HeroID), Item);
                    break;
                }
                else if (Item.name == "AlternateItem")
                {
                    fn_SetParament(AVATAR.fn_GetListPosID_Hero(HeroID), HeroConfig.self.CurRectItem);
                    break;
                }
            }
        }
    }
    public void OnLocalize()
    {
        // Runs on each LocalizationManager.OnLocalize event while the component is enabled.
        fn_RefurbishItems();
    }

    protected void OnEnable()
    {
        LocalizationManager.OnLocalize += OnLocalize;
    }

    protected void OnDisable()
    {
        // Unsubscribes so that a disabled list is not refilled on later language changes.
        if (LocalizationManager.OnLocalize != null)
            LocalizationManager.OnLocalize -= OnLocalize;
    }
}
