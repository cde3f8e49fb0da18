/*
 * Shows the hero dismissal list and a confirmation window, then sends the dismiss request.
 * fn_OpenDismissWindow stores the chosen hero id and fills the window with icon, frame, name and
 * refund. Click_DismissHero later sends that stored id to AVATAR, so the window must be opened
 * first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DismissHero : MonoBehaviour
{
    public static DismissHero self;

    public GameObject DismissList;
    public GameObject DismissAskWindow;

    public Dismiss_SetParament dis_SetPara;


    public Text Text_Content;
    public Text Text_MoneyNum;
    public Text Text_NoBodyTips;

    public RectTransform Sprite_BG;

    int HeroID = 0;

    void Start ()
    {
        self = this;
        dis_SetPara.fn_SetInitParament();     
    }


    // 点击打开辞退列表
    public void Click_OpenDismissListWindow()
    {
        DismissList.SetActive(true);
        MainSound.self.fn_ClickSound();
        fn_CheckTipsShow();
    }
    

    public void fn_CheckTipsShow()
    {
        // The empty-list tip shows only when Dismiss_SetParament has no entries.
        Text_NoBodyTips.gameObject.SetActive(Dismiss_SetParament.self.DictList.Count == 0);  
    }



    public void fn_OpenDismissWindow(int heroId)
    {
        HeroID = heroId;
        Dictionary<string, int> heroInfo = UI.inst.AVATAR.fn_GetListInfo_Hero(heroId);

        // The refund percentage; the amount shown is the recruit price scaled by it.
        int tax = JSonLoader.self.GetLocalConfigure("RecruitRata");
        string heroName = JSonLoader.self.GetTableInfo(JSonLoader.self.HeroSkillList, heroId, "heroName").ToString();

        // Multiplying before dividing keeps precision, and integer division truncates: a price of
        // 999 at 50% gives 499.
        int moneyNum = heroInfo["recruitPrice"] * tax / 100;
        // Price type 0 is shown as copper; any other value is shown as gold.
        string MoneyType = heroInfo["recruitPriceType"] == 0 ? "铜币" : "金版";

        int Strength = int.Parse(JSonLoader.self.GetTableInfo(JSonLoader.self.HeroSkillList, heroId, "strength").ToString());

        // Icons are indexed by heroId, 1-based.
        Sprite_BG.FindChild("Sprite_Icon").GetComponent<Image>().sprite = GeneralResources.self.HeroIcon[heroId - 1];
        // Strength 1–3 picks frame 0, 4–6 picks frame 1, and 7–9 picks frame 2.
        Sprite_BG.FindChild("Sprite_Frame").GetComponent<Image>().sprite = GeneralResources.self.Icon_Frame[(Strength - 1) / 3];
        Text_Content.text = "　　确定要辞退<" + heroName + ">吗？\n将退还" + tax + "%的花费:";

        Text_MoneyNum.text = moneyNum + MoneyType + "。";

        DismissAskWindow.SetActive(true);
        MainSound.self.fn_ClickSound();
    }


    public void Click_DismissHero()
    {
        MainSound.self.fn_ClickSound();
        // Sends the id saved by fn_OpenDismissWindow; it is 0 if no window has been opened.
        UI.inst.AVATAR.reqDismissHero(HeroID);
    }


}
