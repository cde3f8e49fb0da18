/*
 * Fills a scrolling list of hero entries from HeroSkillList and draws each one by whether the
 * player owns it. fn_Init_GetListData turns the table into one id-only entry per row.
 * fn_SetParament reads the entry at a list position and fills the matching item. fn_RefurbishShow
 * writes the owned-over-total count to Text_Num and passes it to ZJ_ShareScript under flag 1.
 * Whenever the object is enabled or the language changes, the items are redrawn through
 * fn_RefurbishItems.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//武将：
public class Book1_Heros : CopyItem.Root_SetParament
{
    public static Book1_Heros self;
    public Text Text_Num;


    void Awake()
    {
        // Parameter setup runs before fn_RefurbishShow, which reads DictList.Count for the total.
        fn_SetInitParament();//设置脚本参数信息
        fn_RefurbishShow();//设置界面状态表现

    }

    public override List<Dictionary<string, int>> fn_Init_GetListData()
    {
        // The static instance is set here rather than in Awake, so self stays null until list data
        // has been requested.
        self = this;
        List<Dictionary<string, int>> DictList = new List<Dictionary<string, int>>();

        for (int i = 0; i < JSonLoader.self.HeroSkillList.Count; i++)
        {
            LitJson.JsonData Data = JSonLoader.self.HeroSkillList[i];
            Dictionary<string, int> Dict = new Dictionary<string, int>();

            // Each entry keeps only the parsed id, in table order; int.Parse throws if a row's id
            // is not an integer.
            Dict.Add("id", int.Parse(Data["id"].ToString()));
            DictList.Add(Dict);
        }

        return DictList;
    }


    //设置Item的参数
    public override void fn_SetParament(int i, RectTransform CurItem = null)
    {
        // Positions before CurStartPos are skipped and their item is left untouched.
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
        string heroName = jsonScript.GetTableInfo(jsonScript.HeroSkillList, id, "heroName").ToString();
        string skillIntroduce = jsonScript.GetTableInfo(jsonScript.HeroSkillList, id, "skillIntroduce").ToString();
        int heroType = int.Parse(jsonScript.GetTableInfo(jsonScript.HeroSkillList, id, "heroType").ToString());
        int Strength = int.Parse(jsonScript.GetTableInfo(jsonScript.HeroSkillList, id, "strength").ToString());

        //设置编号
        fn_SetNum(Num.GetComponent<Text>(), id);
        // State 0 shows the unknown placeholder and any other value shows full details; 1 grays
        // the icon, 2 restores the normal material, and any other non-zero state keeps whatever
        // material the icon had.
        int InState = AVATAR.fn_GetHeroHaveState(id);

        /////////////////////////////根据获取状态设置外观////////////////////////////////
        if (InState == 0)//未获得
        {
            BackGround.SetActive(true);
            Title.SetActive(true);
            Title.GetComponent<Text>().text = Localization.Get("IDS_BOOKTABLE_Unknown");
            Introduce.SetActive(false);
            Num.SetActive(true);

            // Unowned entries cannot be clicked through to hero info.
            CurItem.GetComponent<ClickHeroIcon>().enabled = false;
        }
        else//已获得
        {
            BackGround.SetActive(false);
            Title.SetActive(false);
            Introduce.SetActive(true);
            Num.SetActive(true);


            Introduce.GetComponent<Text>().text = Localization.Get(skillIntroduce);

            Introduce.transform.FindChild("Text_Name").GetComponent<Text>().text = Localization.Get(heroName);
            Image Temp_HierIcon = Introduce.transform.FindChild("Sprite_Icon").GetComponent<Image>();
            Text Temp_Strength = Introduce.transform.FindChild("Text_StrengthNum").GetComponent<Text>();
            // heroType is 1-based: type 1 picks HeroType[0].
            Introduce.transform.FindChild("Icon_HeroType").GetComponent<Image>().sprite = ResScript.HeroType[heroType - 1];

            // The icon is picked by list position i, not by id, so HeroIcon has to follow
            // HeroSkillList's row order.
            Temp_HierIcon.sprite = ResScript.HeroIcon[i];

            Temp_Strength.text = Strength.ToString();//1-9

            ////////////////////////////////根据状态设置灰度////////////////////////////////
            if (InState == 1)//上阵
                Temp_HierIcon.material = ResScript.GrayMaterial;
            else if (InState == 2)//未上阵
                Temp_HierIcon.material = ResScript.NormalMaterial; ;


            CurItem.GetComponent<ClickHeroIcon>().enabled = true;
            // The click handler receives the list position i as HeroId, the same index used for
            // the icon above.
            CurItem.GetComponent<ClickHeroIcon>().HeroId = i;

        }
    

        // Scroll arrows are updated only while this page is active.
        if (gameObject.activeSelf)
            ZJ_ShareScript.self.fn_SetScrollArrowShow(Scrooll_ItemParent, 0, 0);
    }

    public override void fn_RefurbishShow()
    {
        // For example, 3 owned heroes against 40 table rows gives "3 / 40", shown after the
        // localized prefix and also passed to the shared page.
        string countText = AVATAR.List_Hero.Count + " / " + DictList.Count;
        Text_Num.text = Localization.Get("IDS_BOOKTABLE_HaveHero") + countText;


        ZJ_ShareScript.self.fn_ShowText_Flag(1, countText);
    }

    //播放音效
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
        // Subscribing and then calling OnLocalize at once redraws every item each time the page is
        // shown, so the text matches a language change made while it was hidden.
        LocalizationManager.OnLocalize += OnLocalize;
        OnLocalize();
    }
    protected void OnDisable()
    {
        // Unsubscribing on disable keeps a hidden page from redrawing on language changes.
        if (LocalizationManager.OnLocalize != null)
        {
            LocalizationManager.OnLocalize -= OnLocalize;
        }
    }
}
