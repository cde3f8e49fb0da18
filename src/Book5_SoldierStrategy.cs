using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Book5_SoldierStrategy : CopyItem.Root_SetParament
{
    public static Book5_SoldierStrategy self;

    public Text Text_Num;
    void Awake()
    {
        fn_SetInitParament();    //初始化
    }

    /// <summary>
    /// Copies id and numId of every soldier strategy row and sets the static instance.
    /// </summary>
    public override List<Dictionary<string, int>> fn_Init_GetListData()
    {
        self = this;    //初始化个单利

        List<Dictionary<string, int>> result = new List<Dictionary<string, int>>();

        for (int i = 0; i < JSonLoader.self.Book5_SoldierStrList.Count; i++)
        {
            LitJson.JsonData result2 = JSonLoader.self.Book5_SoldierStrList[i];

            Dictionary<string, int> newDict = new Dictionary<string, int>();
            newDict.Add("id", int.Parse(result2["id"].ToString()));
            newDict.Add("numId", int.Parse(result2["numId"].ToString()));

            result.Add(newDict);
        }

        return result;
    }

    //设置滚动条的内容，这个函数很重要哦
    public override void fn_SetParament(int i, RectTransform CurItem = null)
    {
        if (i < CurStartPos) return;
        if (CurItem == null) CurItem = fn_GetItemRect(i);

        GameObject Goto = CurItem.GetChild(0).gameObject;
        GameObject GoToClose = CurItem.GetChild(1).gameObject;
        GameObject GoToExist = CurItem.GetChild(2).gameObject;

        int ListDictID = DictList[i]["id"];
        int posID = int.Parse(jsonScript.GetTableInfo(jsonScript.Book5_SoldierStrList, ListDictID, "numId").ToString());
        string content = jsonScript.GetTableInfo(jsonScript.Book5_SoldierStrList, ListDictID, "introduce").ToString();

        // A numId of 0 marks a heading row: text only, no number.
        if (posID == 0)
        {
            Goto.SetActive(true);
            GoToClose.gameObject.SetActive(false);
            GoToExist.SetActive(false);
            Goto.GetComponent<Text>().text = content;
        }
        else
        {
            fn_SetNum(GoToClose.GetComponent<Text>(), posID);
            // Every numbered soldier strategy is shown as known; no ownership is checked.
            bool canUse = true;
            if (canUse == false)
            {
                Goto.SetActive(true);
                GoToClose.gameObject.SetActive(true);
                GoToExist.SetActive(false);
                Goto.GetComponent<Text>().text = "未 知";
            }
            else
            {
                Goto.SetActive(false);
                GoToClose.gameObject.SetActive(true);
                GoToExist.SetActive(true);
                GoToExist.GetComponent<Text>().text = content;
            }
        }

    }

    /// <summary>
    /// No counter is kept for this page.
    /// </summary>
    public override void fn_RefurbishShow()
    {

    }

    public override void fn_PlaySound_SetParament()
    {
        SoundScript.fn_PlayEffectSound(SoundScript.Sound_DaDa, true);
    }


}
