/*
 * Fills scroll rows for three book layouts chosen by copyMode, reading strings from the shared 2D
 * base array by row. Each item has three children: a locked or heading view, a number label, and a
 * revealed view with text and icons, which each mode switches on or off. Hero rows also enable the
 * click handler and pass it the row index. Equipment rows set an icon sprite, and book rows pick
 * unknown or known from a flag character.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZJ_SetParament : CopyItem.Root_SetParament
{
    private GeneralResources ResourceScript;
    public ZJ_ShareScript ShareScript;       //父级脚本  
    public GameObject Panel_HeroInfo;
    /// <summary>
    /// The book layout is used unless another mode is set in the inspector.
    /// </summary>
    public CopyMode copyMode = CopyMode.BOOK;
    void Awake()
    {
        // This needs a scene object named "UIManager" that carries GeneralResources; otherwise
        // GetComponent is called on null and Awake throws.
        ResourceScript = GameObject.Find("UIManager").GetComponent<GeneralResources>();
    }

    //设置滚动条的内容，这个函数很重要哦
    public override void fn_SetParament(int i, RectTransform CurItem = null)
    {
        if (i < CurStartPos) return;
        if (CurItem == null) CurItem = fn_GetItemRect(i);

        GameObject Goto = CurItem.GetChild(0).gameObject;
        GameObject GoToClose = CurItem.GetChild(1).gameObject;
        GameObject GoToExist = CurItem.GetChild(2).gameObject;

        #region 武将
        if (copyMode == CopyMode.HERO)
        {
            string text_Name = Array2D_Base[1, i];
            string text_Intro = Array2D_Base[2, i];
            string text_Eng = Array2D_Base[3, i];
            // Column 6 holds the hero's state: 0 is locked, 1 is shown dark and 2 is shown in
            // normal colour. Any other value keeps the icon colour from the item's last use.
            int needPower = int.Parse(Array2D_Base[6, i]);

            // Numbers are one-based, so row 0 shows 1.
            fn_SetNum(GoToClose.GetComponent<Text>(), i + 1);
            if (needPower == 0)
            {//没有实力值
                Goto.SetActive(true);
                GoToExist.SetActive(false);
                GoToClose.gameObject.SetActive(true);
                // Locked heroes switch off the click handler, so tapping them does nothing.
                CurItem.GetComponent<ClickHeroIcon>().enabled = false;
            }
            else
            {
                Goto.SetActive(false);
                GoToExist.SetActive(true);
                GoToClose.gameObject.SetActive(true);

                //设置文本信息
                GoToExist.GetComponent<Text>().text = text_Eng;
                GoToExist.transform.GetChild(0).GetComponent<Text>().text = text_Name;

                //设置图标
                Image BG = GoToExist.transform.GetChild(1).GetComponent<Image>();
                Image Icon = GoToExist.transform.GetChild(2).GetComponent<Image>();
                Image Border = GoToExist.transform.GetChild(3).GetComponent<Image>();
                Image TypeIcon = GoToExist.transform.GetChild(4).GetComponent<Image>();

                TypeIcon.sprite = ResourceScript.HeroType[1]; //1是主将
                Icon.sprite = ResourceScript.HeroIcon[i];

                // Background colours cycle through the palette: with 5 colours, row 7 uses colour
                // 2.
                BG.color = ResourceScript.Hero_BGColor[i % (ResourceScript.Hero_BGColor.Length)];
                if (needPower == 1)
                {
                    Icon.color = Color.black;
                }
                else if (needPower == 2)
                {
                    Icon.color = Color.white;
                }

                // Locked rows only switch the click component off and don't reset HeroId, so a
                // reused item keeps its last id; shown rows switch it back on.
                CurItem.GetComponent<ClickHeroIcon>().enabled = true;
                CurItem.GetComponent<ClickHeroIcon>().HeroId = i;   //关联游戏对象模板的脚本属性 
            }
        }
        #endregion

        #region 装备
        else if (copyMode == CopyMode.EQUIP)
        {
            string name = Array2D_Base[1, i];
            string Intro = Array2D_Base[2, i];
            // A nonzero column 3 reveals the equipment; 0 keeps it locked, showing only its
            // number.
            int NeedID = int.Parse(Array2D_Base[3, i]);

            fn_SetNum(GoToClose.GetComponent<Text>(), i + 1);
            
            if (NeedID == 0)
            { 
                Goto.SetActive(true);
                GoToExist.SetActive(false);
                GoToClose.gameObject.SetActive(true);
            }
            else
            {
                Goto.SetActive(false);
                GoToExist.SetActive(true);
                GoToClose.gameObject.SetActive(true);

                //设置文本
                GoToExist.GetComponent<Text>().text = Intro;
                GoToExist.transform.GetChild(0).GetComponent<Text>().text = name;

                //补充控件
                Image BG = GoToExist.transform.GetChild(1).GetComponent<Image>();
                Image Icon = GoToExist.transform.GetChild(2).GetComponent<Image>();

                //设置图片
                BG.sprite = ResourceScript.EquipIcon[i];
            }
        }
        #endregion

        #region 图鉴
        else if (copyMode == CopyMode.BOOK)
        {
            string ID = Array2D_Base[0, i];
            string content = Array2D_Base[1, i];
            // Only the first character of column 2 is read, so that column must not be empty. "0"
            // means unknown, "1" means known, and anything else leaves the three views as they
            // were.
            string posID = Array2D_Base[2, i].Substring(0, 1);

            // An ID of "0" marks a heading row: the number is hidden and the content text goes
            // into the locked view.
            if (ID == "0")
            {
                GoToClose.gameObject.SetActive(false);
                Goto.SetActive(true);
                GoToExist.SetActive(false);
                Goto.GetComponent<Text>().text = content;
            }
            else
            {
                // Book rows show their table ID rather than i+1.
                fn_SetNum(GoToClose.GetComponent<Text>(), int.Parse(ID));

                if (posID == "0") //未知
                {
                    GoToClose.gameObject.SetActive(true);
                    Goto.SetActive(true);
                    GoToExist.SetActive(false);
                    Goto.GetComponent<Text>().text = "未 知";
                }
                else if (posID == "1") //有
                {
                    GoToClose.gameObject.SetActive(true);
                    Goto.SetActive(false);
                    GoToExist.SetActive(true);
                    GoToExist.GetComponent<Text>().text = content;
                }
            }
        }

        #endregion
    }

    public override void fn_PlaySound_SetParament()
    {
        ShareScript.SoundScript.fn_PlayEffectSound(ShareScript.SoundScript.Sound_DaDa, true);
    }

    public enum CopyMode
    {
        HERO, EQUIP, BOOK
    }

}
