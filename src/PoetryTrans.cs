/*
 * Runs a panel that converts poems of one hero type into another type at the same class.
 * fn_OpenPanel sets the labels, fills a dropdown with every other hero type, takes the first entry
 * as the target, sets the slider range and shows the panel with the list closed. Choosing an entry
 * updates TargetHeroType and its label, and a marker is moved onto the entry whose ItemID matches.
 * InputValue keeps the slider and the text in step. Click_SendOK sends the source type, target
 * type, class and amount.
 */
using UnityEngine;
using UnityEngine.UI;

public class PoetryTrans : MonoBehaviour {
    public static PoetryTrans self;
    public Text Text_Poetry, Text_ToPoetry, Text_MinNum, Text_MaxNum, InputText;
    public int InputValue;
    public Slider slider;
    public int CurHeroType;
    public RectTransform TransItem_Scroll;
    private int ClassLV = 1;
    public int MinNum = 1;
    public int MaxNum = 100;
    public int TargetHeroType = 1;
    /// <summary>
    /// Set in fn_OpenPanel before fn_SetDownList and fn_SelectPoetryItem read it for their labels.
    /// </summary>
    string ClassKeyTo = string.Empty;
    public void fn_Init() {
        self = this;
    }
    // Use this for initialization
    void Start() {
    }
    private int fn_GetMaxGlodLimit(int CurPoetryNum) {
        // Each conversion costs two poems, so holding 9 gives a maximum of 4.
        int MaxGlodLimit = CurPoetryNum / 2;
        slider.maxValue = MaxGlodLimit;
        Text_MaxNum.text = MaxGlodLimit.ToString();
        return MaxGlodLimit;
    }
    public void fn_OpenPanel(int heroType, int classLv, int CurPoetryNum) {
        ClassLV = classLv;
        // Classes 1 and 2 have their own keys, and any other class falls to the third.
        ClassKeyTo = (classLv == 1 ? "IDS_FRAMEINFO_HasPoetry1" : classLv == 2 ? "IDS_FRAMEINFO_HasPoetry2" : "IDS_FRAMEINFO_HasPoetry3");
        CurHeroType = heroType;
        Text_Poetry.text = UI_ShowMode.self.fn_GetPoetryTypeKeyName(heroType, classLv) + ": " + CurPoetryNum;
        fn_SetDownList(heroType);
        // fn_SetDownList writes its first entry to child 1, so this is the first type other than
        // the current one; for example, heroType 1 makes 2 the default target.
        TargetHeroType = TransItem_Scroll.GetChild(1).GetComponent<Item_Parament>().ItemID;
        string TypeName = Localization.Get(UI_ShowMode.self.fn_GetHeroTypeKeyName(TargetHeroType));
        Text_ToPoetry.text = Localization.Get(ClassKeyTo).Replace("xxx", TypeName);
        Text_MinNum.text = MinNum.ToString();
        slider.minValue = MinNum;
        MaxNum = fn_GetMaxGlodLimit(CurPoetryNum);
        InputValue = MinNum;
        fn_UpdateInOutShow();
        // The list starts hidden each time the panel opens.
        Click_CloseDownList();
        this.transform.gameObject.SetActive(true);
    }
    private void fn_UpdateInOutShow() {
        slider.value = InputValue;
        InputText.text = InputValue.ToString();
    }
    public void Drag_Slider() {
        InputValue = (int)slider.value;
        fn_UpdateInOutShow();
    }
    public void Click_AddMoney(int value) {
        InputValue = Mathf.Clamp(InputValue + value * 1, MinNum, MaxNum);
        fn_UpdateInOutShow();
    }
    private void fn_SetDownList(int RemoveHeroType) {
        // Types 1 to 10 go into consecutive children starting at index 1, skipping the current
        // type; for example, RemoveHeroType 3 puts types 1 and 2 in children 1 and 2, and types 4
        // to 10 in children 3 to 9.
        int HeroIndex = 0;
        for (int i = 1; i <= 10; i++) {
            if (i == RemoveHeroType)
                continue;
            HeroIndex++;
            string InsertStr = Localization.Get(UI_ShowMode.self.fn_GetHeroTypeKeyName(i));
            Transform ChildItem = this.TransItem_Scroll.GetChild(HeroIndex);
            ChildItem.GetComponent<Item_Parament>().ItemID = i;
            ChildItem.Find("Text_Poetry").GetComponent<Text>().text = Localization.Get(ClassKeyTo).Replace("xxx", InsertStr);
        }
    }
    public void Click_OpenDownList() {
        // The marker is placed on the current target before the list becomes visible.
        fn_SetDownListSelectPos();
        this.TransItem_Scroll.gameObject.SetActive(true);
    }
    /// <summary>
    /// 选择目标诗集类型
    /// </summary>
    /// <param name="ItemID"></param>
    public void fn_SelectPoetryItem(int ItemID) {
        TargetHeroType = ItemID;
        string TypeName = Localization.Get(UI_ShowMode.self.fn_GetHeroTypeKeyName(TargetHeroType));
        Text_ToPoetry.text = Localization.Get(ClassKeyTo).Replace("xxx", TypeName);
        fn_SetDownListSelectPos();
        Click_CloseDownList();
    }
    private void fn_SetDownListSelectPos() {
        // Starts at child 1 to match the filled entries, and the first child whose ItemID equals
        // the target wins; with no match the marker stays where it was.
        for (int i = 1; i < TransItem_Scroll.childCount; i++) {
            if (TransItem_Scroll.GetChild(i).GetComponent<Item_Parament>().ItemID == TargetHeroType) {
                TransItem_Scroll.Find("SelectingItem").GetComponent<RectTransform>().anchoredPosition = TransItem_Scroll.GetChild(i).GetComponent<RectTransform>().anchoredPosition;
                break;
            }
        }
    }
    public void Click_CloseDownList() {
        TransItem_Scroll.gameObject.SetActive(false);
    }
    public void Click_SendOK() {
        // Same rule as the combine panel: send only a positive amount, and hide the panel
        // regardless.
        if (InputValue > 0) {
            UI.inst.AVATAR.reqPoetryTranslate(CurHeroType, TargetHeroType, ClassLV, InputValue);
        }
        this.transform.gameObject.SetActive(false);
    }
}
