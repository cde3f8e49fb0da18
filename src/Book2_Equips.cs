/*
 * Fills a scrolling list of equipment entries from HeroEquipList and draws each one by whether the
 * player owns it. fn_Init_GetListData keeps only rows whose useId is 1. fn_SetParament fills the
 * item at a list position from that entry's id. fn_RefurbishShow writes owned-over-total to
 * Text_Num and passes it to ZJ_ShareScript under flag 2. Items are redrawn whenever the page is
 * enabled or the language changes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


//装备：
public class Book2_Equips : CopyItem.Root_SetParament
{
    public static Book2_Equips self;
    public Text Text_Num;


    void Awake()
    {
        // Unlike the hero page, Awake only sets parameters; the count label is filled only when
        // fn_RefurbishShow is called.
        fn_SetInitParament();//设置脚本参数信息
    }

    public override List<Dictionary<string, int>> fn_Init_GetListData()
    {
        self = this;
        List<Dictionary<string, int>> DictList = new List<Dictionary<string, int>>();


        for (int i = 0; i < JSonLoader.self.HeroEquipList.Count; i++)
        {
            LitJson.JsonData Data = JSonLoader.self.HeroEquipList[i];

            // Rows with any useId other than 1 are left out, so the total counts only the kept
            // rows and list positions skip the excluded ones.
            if (int.Parse(Data["useId"].ToString()) == 1)
            {
                Dictionary<string, int> Dict = new Dictionary<string, int>();

                Dict.Add("id", int.Parse(Data["id"].ToString()));
                DictList.Add(Dict);
            }
        }

        return DictList;
    }


    //设置Item的参数
    public override void fn_SetParament(int i, RectTransform CurItem = null)
    {
        // Positions before CurStartPos are left untouched.
        if (i < CurStartPos)
            return;

        if (CurItem == null)
            CurItem = fn_GetItemRect(i);

        //引擎注册、获得注册的脚本控件对象
        GameObject BackGround = CurItem.FindChild("Sprite_BG").gameObject;
        GameObject Title = CurItem.FindChild("Text_Title").gameObject;
        GameObject Num = CurItem.FindChild("Text_Num").gameObject;
        GameObject Introduce = CurItem.FindChild("Text_Introduce").gameObject;

        //json里获取每条数据
        int id = DictList[i]["id"];
        string EquipName = jsonScript.GetTableInfo(jsonScript.HeroEquipList, id, "equipName").ToString();
        string EquipIntroduce = jsonScript.GetTableInfo(jsonScript.HeroEquipList, id, "equipIntroduce").ToString();
        int Strength = int.Parse(jsonScript.GetTableInfo(jsonScript.HeroEquipList, id, "strength").ToString());

        //设置编号
        fn_SetNum(Num.GetComponent<Text>(), id);
        // 0 shows the unknown placeholder. 1 grays the icon, 2 uses the normal material, and any
        // other non-zero state keeps the current material.
        int InState = AVATAR.fn_GetEquipHaveState(id);

        /////////////////////////////根据获取状态设置外观////////////////////////////////
        if (InState == 0)//未获得
        {
            BackGround.SetActive(true);
            Title.SetActive(true);
            Title.GetComponent<Text>().text = Localization.Get("IDS_BOOKTABLE_Unknown");
            Introduce.SetActive(false);
            Num.SetActive(true);
        }
        else//已获得
        {
            BackGround.SetActive(false);
            Title.SetActive(false);
            Introduce.SetActive(true);
            Num.SetActive(true);

            Introduce.GetComponent<Text>().text = Localization.Get(EquipIntroduce);
            Introduce.transform.FindChild("Text_Name").GetComponent<Text>().text = Localization.Get(EquipName);


            Image Temp_Icon = Introduce.transform.FindChild("Sprite_Icon").GetComponent<Image>();
            Text Temp_Strength = Introduce.transform.FindChild("Text_StrengthNum").GetComponent<Text>();

            // The icon is indexed by id, 1-based: id 1 uses EquipIcon[0], so ids must stay within
            // the icon array.
            Temp_Icon.sprite = ResScript.EquipIcon[id - 1];
            Temp_Strength.text = Strength.ToString(); //1-9
            

            ////////////////////////////////根据状态设置灰度////////////////////////////////
            if (InState == 1)//上阵
                Temp_Icon.material = ResScript.GrayMaterial;
            else if (InState == 2)//未上阵
                Temp_Icon.material = ResScript.NormalMaterial; ;
        }

        // Scroll arrows update only while the page is active.
        if (gameObject.activeSelf)
            ZJ_ShareScript.self.fn_SetScrollArrowShow(Scrooll_ItemParent, 0, 0);
    }



    public override void fn_RefurbishShow()
    {
        // The owned count comes from AVATAR.List_Equip and the total from the filtered rows; 5
        // owned of 30 kept rows shows "5 / 30".
        string countText = AVATAR.List_Equip.Count + " / " + DictList.Count;
        Text_Num.text = Localization.Get("IDS_BOOKTABLE_HaveEquip") + countText;

        ZJ_ShareScript.self.fn_ShowText_Flag(2, countText);
    }

    public override void fn_PlaySound_SetParament()
    {
        SoundScript.fn_PlayEffectSound(SoundScript.Sound_DaDa, true);
    }


    public void OnLocalize()
    {
        fn_RefurbishItems();
    }
    protected void OnEnable()
    {
        // Subscribing and then calling OnLocalize redraws every item each time the page appears.
        LocalizationManager.OnLocalize += OnLocalize;
        OnLocalize();
    }
    protected void OnDisable()
    {
        if (LocalizationManager.OnLocalize != null)
        {
            // Unsubscribing here keeps a hidden page from redrawing on language changes.
            LocalizationManager.OnLocalize -= OnLocalize;
        }
    }
}
