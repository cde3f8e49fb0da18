/*
 * Builds the hero-strategy book list from the loaded JSON table and fills each visible row. Each
 * cached row keeps only its table id and numId. fn_SetParament looks the id up again for numId and
 * introduce text, then shows the row as a heading, a locked entry or an unlocked one, depending on
 * numId and whether the avatar owns that strategy. fn_RefurbishShow writes the owned/total
 * counter.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Book4_HeroStrategy : CopyItem.Root_SetParament
{
    public static Book4_HeroStrategy self;

    public Text Text_Num;
    void Awake()
    {
        fn_SetInitParament();    //初始化
    }

    public override List<Dictionary<string, int>> fn_Init_GetListData()
    {
        // self is only assigned once this method has run.
        self = this;    //初始化个单利

        List<Dictionary<string, int>> strategyRows = new List<Dictionary<string, int>>();

        for (int i = 0; i < JSonLoader.self.Book4_HeroStrList.Count; i++)
        {
            LitJson.JsonData tableRow = JSonLoader.self.Book4_HeroStrList[i];

            Dictionary<string, int> newDict = new Dictionary<string, int>();
            // int.Parse throws if a row's id or numId is not an integer string, which stops the
            // whole list from being built.
            newDict.Add("id", int.Parse(tableRow["id"].ToString()));
            newDict.Add("numId", int.Parse(tableRow["numId"].ToString()));

            strategyRows.Add(newDict);
        }

        return strategyRows;
    }

    //设置滚动条的内容，这个函数很重要哦
    public override void fn_SetParament(int i, RectTransform CurItem = null)
    {
        if (i < CurStartPos) return;
        if (CurItem == null) CurItem = fn_GetItemRect(i);

        GameObject Title = CurItem.GetChild(0).gameObject;
        GameObject Num = CurItem.GetChild(1).gameObject;
        GameObject Introduce = CurItem.GetChild(2).gameObject;

        int ListDictID = DictList[i]["id"];
        int numID = int.Parse(jsonScript.GetTableInfo(jsonScript.Book4_HeroStrList, ListDictID, "numId").ToString());
        string content = jsonScript.GetTableInfo(jsonScript.Book4_HeroStrList, ListDictID, "introduce").ToString();

        // A numId of 0 marks a heading row: only the title is shown, carrying the introduce text,
        // and no number.
        if (numID == 0)
        {
            Title.SetActive(true);
            Num.gameObject.SetActive(false); 
            Introduce.SetActive(false);
            Title.GetComponent<Text>().text = content;
        }
        else
        {
            fn_SetNum(Num.GetComponent<Text>(), numID);
            // Strategies the avatar lacks keep their number but show "未 知" in place of the
            // introduce text.
            bool canUse = AVATAR.fn_InStrategy_Hero(numID);
            if (canUse == false)
            {
                Title.SetActive(true);
                Num.gameObject.SetActive(true);
                Introduce.SetActive(false);
                Title.GetComponent<Text>().text = "未 知";
            }
            else
            {
                Title.SetActive(false);
                Num.gameObject.SetActive(true);
                Introduce.SetActive(true);
                Introduce.GetComponent<Text>().text = content;
            }
        }

    }

    public override void fn_RefurbishShow()
    {
        // For example, 3 owned strategies over 20 list rows reads "获得主将策略: 3 / 20".
        Text_Num.text = "获得主将策略: " + AVATAR.StrategyList.Count + " / " + DictList.Count;
    }

    public override void fn_PlaySound_SetParament()
    {
        SoundScript.fn_PlayEffectSound(SoundScript.Sound_DaDa, true);
    }


}
