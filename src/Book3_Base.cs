/*
 * Lists strategy entries from Book3_BaseList, where numId 0 marks a basic entry that is always
 * shown and any other numId ties the entry to a hero. Basic entries show only their localized text
 * as a brown title. Hero entries show a name and description once AVATAR reports that hero's
 * strategy, and a placeholder until then. fn_RefurbishShow reports owned-over-total under flag 3,
 * and items redraw when the page is enabled or the language changes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


//战法：
public class Book3_Base : CopyItem.Root_SetParament
{
    public static Book3_Base self;

    public Text Text_Num;


    void Awake()
    {
        fn_SetInitParament();//设置脚本参数信息
    }

    public override List<Dictionary<string, int>> fn_Init_GetListData()
    {
        self = this;
        List<Dictionary<string, int>> DictList = new List<Dictionary<string, int>>();


        for (int i = 0; i < JSonLoader.self.Book3_BaseList.Count; i++)
        {
            LitJson.JsonData Data = JSonLoader.self.Book3_BaseList[i];


                Dictionary<string, int> Dict = new Dictionary<string, int>();

                Dict.Add("id", int.Parse(Data["id"].ToString()));//这是唯一id，不同tabel的id是可能重复的
                Dict.Add("numId", int.Parse(Data["numId"].ToString()));//这是武将的唯一id，不同tabel的id是可能重复的
                DictList.Add(Dict);
          
        }

        // This first label shows the row count on both sides, e.g. 12 / 12; fn_RefurbishShow
        // replaces it with StrategyList's count when called.
        Text_Num.text = "基础战法: " + DictList.Count + " / " + DictList.Count;//都是开始就知道的锦囊们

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
        GameObject Name = CurItem.FindChild("Text_Name").gameObject;
        GameObject Introduce = CurItem.FindChild("Text_Introduce").gameObject;

        //json里获取每条数据
        int ID = DictList[i]["id"];
        // Ownership and the number label use numId, while the text lookup uses id.
        int NumID = DictList[i]["numId"];

        string introduce = jsonScript.GetTableInfo(jsonScript.Book3_BaseList, ID, "introduce").ToString();//在OnLocalize里要用！！

        if (NumID == 0)//基本战法
        {
            BackGround.SetActive(false);
            Title.SetActive(true);
            Num.SetActive(false);
            Name.SetActive(false);
            Introduce.SetActive(false);

            Title.GetComponent<Text>().text = Localization.Get(introduce);
            // Both branches that show Title set its color themselves, so the text color never
            // depends on what the item showed before.
            Title.GetComponent<Text>().color = new Color(0.45f, 0.2f, 0.1f);
        }
        else//武将战法
        {
            // Hero entries show numId as their number whether or not the strategy is owned.
            fn_SetNum(Num.GetComponent<Text>(), NumID);

            if (AVATAR.fn_InStrategy_Hero(NumID))//已获得
            {
                BackGround.SetActive(false);
                Title.SetActive(false);
                Num.SetActive(true);
                Name.SetActive(true);
                Introduce.SetActive(true);

                // The localized text must contain a full-width colon: "A：B" puts A in Name and B
                // in Introduce. Anything after a second colon is dropped, and text with no colon
                // throws on strs[1].
                string[] strs = Localization.Get(introduce).Split('：');

                Name.GetComponent<Text>().text = strs[0];
                Introduce.GetComponent<Text>().text = strs[1];
            }
            else //未获得
            {
                BackGround.SetActive(true);
                Title.SetActive(true);
                Num.SetActive(true);
                Name.SetActive(false);
                Introduce.SetActive(false);

                Title.GetComponent<Text>().text = Localization.Get("IDS_BOOKTABLE_Unknown");
                Title.GetComponent<Text>().color = Color.white;
            }
        }

        if (gameObject.activeSelf)
            ZJ_ShareScript.self.fn_SetScrollArrowShow(Scrooll_ItemParent, 0, 0);
    }


    public override void fn_RefurbishShow()
    {
        // The owned count comes from AVATAR.StrategyList and the total from all rows, basic ones
        // included.
        string countText = AVATAR.StrategyList.Count + " / " + DictList.Count;
        Text_Num.text = Localization.Get("IDS_BOOKTABLE_HaveIntroduce") + countText;

        ZJ_ShareScript.self.fn_ShowText_Flag(3, countText);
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
        // Subscribing and redrawing at once keeps every item in the current language whenever the
        // page is shown.
        LocalizationManager.OnLocalize += OnLocalize;
        OnLocalize();
    }
    protected void OnDisable()
    {
        if (LocalizationManager.OnLocalize != null)
        {
            LocalizationManager.OnLocalize -= OnLocalize;
        }
    }

}
