/*
 * Fills each row of a recycled poem list from AVATAR.List_Poetrys, whose entries are dictionaries
 * keyed "type", "class" and "num". fn_Init_GetListData stores the static instance, initialises the
 * combine and convert panels, and returns the list data. fn_SetParament then draws row i: name,
 * description, icons, count and two action buttons. The buttons' click handlers open those panels
 * with that row's type, class and count.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Poetrys_SetParament : CopyItem.Root_SetParament {
    public static Poetrys_SetParament self;
    public PoetryCombine poetryCombineScritp;
    public PoetryTrans poetryTransScript;
    public List<Dictionary<string, int>> Temp_Poetrys = new List<Dictionary<string, int>>();

    public override List<Dictionary<string, int>> fn_Init_GetListData() {
        self = this;
        poetryCombineScritp.fn_Init();
        poetryTransScript.fn_Init();
        return AVATAR.List_Poetrys;
    }
    public override void fn_SetParament(int i, RectTransform CurItem = null) {
        // Rows below CurStartPos are left untouched.
        if (i < CurStartPos) {
            return;
        }
        // When no row transform is passed, it is looked up from the index.
        if (CurItem == null) {
            CurItem = fn_GetItemRect(i);
        }
        Text Txt_Name = CurItem.FindChild("Text_Name").GetComponent<Text>();
        Text Txt_Introduce = CurItem.FindChild("Text_Introduce").GetComponent<Text>();
        Transform TransMyBG = CurItem.FindChild("BG");
        Image Spr_Icon = TransMyBG.Find("Sprite_Icon").GetComponent<Image>();
        Image Spr_Frame = TransMyBG.Find("Sprite_Frame").GetComponent<Image>();
        Image Spr_HeroType = TransMyBG.Find("Icon_HeroType").GetComponent<Image>();
        Text Txt_Num = CurItem.FindChild("Img_Number/Text_Num").GetComponent<Text>();
        Button Btn_Combine = CurItem.FindChild("ButtonCombine").GetComponent<Button>();
        Button Btn_Trans = CurItem.FindChild("ButtonTrans").GetComponent<Button>();
        int HeroType = DictList[i]["type"];
        int Lv = DictList[i]["class"];
        int Num = DictList[i]["num"];
        string IntroduceKey = (Lv == 1 ? "IDS_POETRYLIST_Introduce1" : Lv == 2 ? "IDS_POETRYLIST_Introduce2" : "IDS_POETRYLIST_Introduce3");
        Txt_Name.text = UI_ShowMode.self.fn_GetPoetryTypeKeyName(HeroType, Lv);
        Txt_Introduce.text = Localization.Get(IntroduceKey).Replace("xxx", Localization.Get(UI_ShowMode.self.fn_GetHeroTypeKeyName(HeroType)));
        // Class and type are 1-based, so class 1 uses element 0 of each resource array.
        Spr_Icon.sprite = ResScript.PoetryIcon[Lv - 1];
        Spr_Frame.sprite = ResScript.Icon_Frame[Lv - 1];
        Spr_HeroType.sprite = ResScript.HeroType[HeroType - 1];
        Txt_Num.text = Num.ToString();
        // Combine needs 5 poems at class 1 and 2 at class 2, and is never enabled above class 2;
        // convert needs 2 at any class. For example, class 1 with 4 poems disables combine but
        // enables convert.
        Btn_Combine.enabled = (Lv == 1 ? Num >= 5 : Lv == 2 ? Num >= 2 : false);
        Btn_Trans.enabled = Num >= 2;
        // Index 0 is used whenever a button is disabled; enabled combine uses 2 and enabled
        // convert uses 1.
        Btn_Combine.GetComponent<Image>().sprite = ResScript.BuyButtons[(Btn_Combine.enabled ? 2 : 0)];
        Btn_Trans.GetComponent<Image>().sprite = ResScript.BuyButtons[(Btn_Trans.enabled ? 1 : 0)];
        Btn_Combine.transform.Find("Text").GetComponent<Text>().text = Localization.Get("IDS_FRAMEINFO_ButtonCombine") + "(" + (Lv == 1 ? 5 : 2) + ")";
        Btn_Trans.transform.Find("Text").GetComponent<Text>().text = Localization.Get("IDS_FRAMEINFO_ButtonTrans") + "(2)";
        // Rows are reused, so earlier listeners are removed first; otherwise one click would open
        // the panel once per past fill. Each lambda captures this call's locals, so every row
        // opens with its own values.
        Btn_Combine.onClick.RemoveAllListeners();
        Btn_Combine.onClick.AddListener(() => poetryCombineScritp.fn_OpenPanel(HeroType, Lv, Num));
        Btn_Trans.onClick.RemoveAllListeners();
        Btn_Trans.onClick.AddListener(() => poetryTransScript.fn_OpenPanel(HeroType, Lv, Num));


        // Stores the row's hero type in ItemID and its class in contentID.
        CurItem.GetComponent<Item_Parament>().ItemID = HeroType;
        CurItem.GetComponent<Item_Parament>().contentID = Lv;
    }
}
