/*
 * Runs the tabbed book panel: three scroll views in ScroollArray, each with a matching tab in
 * LableArray, both addressed by one-based indexes. fn_MoveZhuJian starts two coroutines together:
 * one fades and lifts the tabs, the other slides the new scroll in as the old one slides out.
 * isFlagMoving blocks further switches until the slide ends. fn_Init must run first so Flag_Back
 * and the arrow base heights are set. Update bobs the scroll hint arrows and maps keys 1 and 2 to
 * tab switches.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ZJ_ShareScript : MonoBehaviour
{

    /// <summary>
    /// Horizontal distance in anchored units that an incoming scroll starts from and an outgoing
    /// scroll ends at.
    /// </summary>
    private const float SliderDistance = 720f;
    private const int ItemHeight = 100;

    public static ZJ_ShareScript self;
    //--Component--
    public GeneralResources ResourceScript;
    public MainSound SoundScript;
    private RectTransform NewScrooll;
    private RectTransform Scrooll3;
    public UI_ShowMode UIScript;

    [Header("--Flag--")]
    public Color DeepColor;

    public RectTransform[] LableArray = new RectTransform[3];
    public RectTransform ScrollArrowUP;
    public RectTransform ScrollArrowDN;

    public RectTransform[] ScroollArray = new RectTransform[3];
    /// <summary>
    /// One-based index of the scroll being shown; it starts at 1 because ScroollArray[0] is the one
    /// visible at first.
    /// </summary>
    private int CurZhuJianIndex = 1;
    public AnimationCurve SliderCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
    //--Private--
    private RectTransform Flag_Back;
    private bool isFlagMoving = false;
    private float yPosUp = 0;
    private float yPosDn = 0;

    void Awake()
    {
        NewScrooll = ScroollArray[0];
        Scrooll3 = ScroollArray[2];

        //初始添加提示按钮
        fn_SetScrollArrowShow(NewScrooll.GetChild(0).GetComponent<RectTransform>());
    }

    public void fn_Init()
    {
        self = this;

        // Each scroll's counters are refreshed while the panel is switched on. Then every scroll
        // after the first is hidden and the panel is switched off again.
        this.gameObject.SetActive(true);
        for (int i = 1; i < ScroollArray.Length; i++)
        {
            ScroollArray[i].GetComponent<CopyItem.Root_SetParament>().fn_RefurbishShow();
            ScroollArray[i].gameObject.SetActive(false);
        }
        ScroollArray[0].GetComponent<CopyItem.Root_SetParament>().fn_RefurbishShow();
        this.gameObject.SetActive(false);

        Flag_Back = LableArray[0];
        // The arrows' base heights are captured here; until fn_Init runs, Update bobs the arrows
        // around y 0.
        yPosUp = ScrollArrowUP.anchoredPosition.y;
        yPosDn = ScrollArrowDN.anchoredPosition.y;
    }

    public void fn_SetScrooll3Pos(int posId)
    {
        LitJson.JsonData tableRow = JSonLoader.self.GetTableRow_ByValue(JSonLoader.self.Book3_BaseList, "numId", posId.ToString());
        // The content is offset by the matching row's id times the cell height: a row id of 4 with
        // 100-high cells gives y 400.
        Scrooll3.GetChild(0).GetComponent<RectTransform>().anchoredPosition =
                new Vector2(0, int.Parse(tableRow["id"].ToString()) * Book3_Base.self.Ref_ItemCell.GetComponent<RectTransform>().sizeDelta.y);
    }

    public void fn_MoveZhuJian(int Index)
    {
        // IE_MoveZhuJian sets the flag before its first yield, so a second call in the same frame
        // is already refused.
        if (isFlagMoving == true || Index == CurZhuJianIndex) return;

        fn_ShowText(Index);
        SoundScript.fn_PlayEffectSound(SoundScript.Sound_Click, true);
        StartCoroutine(IE_FlagMove(Index));
        StartCoroutine(IE_MoveZhuJian(Index));
    }

    void fn_ShowText(int Index)
    {
        // With no avatar the counters are not refreshed, but the switch still animates.
        if (UI.inst.AVATAR == null)
        {
            return;
        }

        switch (Index)
        {
            case 1:
                {
                    Book1_Heros.self.fn_RefurbishShow();
                    
                }break;
            case 2:
                {
                    Book2_Equips.self.fn_RefurbishShow();
                 
                } break;
            case 3:
                {
                    Book3_Base.self.fn_RefurbishShow();

                }break;
        }
    }

    public void fn_ShowText_Flag(int Index, string text)
    {
        RectTransform curFlag = LableArray[Index - 1];
        Text Flag_Msg = curFlag.GetChild(1).GetComponent<Text>();
        Flag_Msg.text = text;

    }

    IEnumerator IE_FlagMove(int Index)
    {
        RectTransform Flag_Curr = LableArray[Index - 1];
        Text FlagName_Curr = Flag_Curr.GetChild(0).GetComponent<Text>();
        Text FlagNum_Curr = Flag_Curr.GetChild(1).GetComponent<Text>();
        Text FlagName_Back = Flag_Back.GetChild(0).GetComponent<Text>();
        Text FlagNum_Back = Flag_Back.GetChild(1).GetComponent<Text>();

        float delay = 0;
        while (delay < 1)
        {
            // Dividing by 0.2 makes the tab change take about 0.2 seconds, well within the
            // one-second slide.
            delay += Time.deltaTime / 0.2f;

            Flag_Curr.anchoredPosition = new Vector2(Flag_Curr.anchoredPosition.x, Mathf.Lerp(20, 0, delay));
            FlagName_Curr.rectTransform.anchoredPosition = new Vector2(FlagName_Curr.rectTransform.anchoredPosition.x, Mathf.Lerp(-38, -31, delay));
            Flag_Curr.GetComponent<Image>().color = Color.Lerp(DeepColor, Color.white, delay);
            FlagName_Curr.color = Color.Lerp(DeepColor, Color.white, delay);
            FlagNum_Curr.color = Color.Lerp(DeepColor, Color.white, delay);

            // Flag_Back is null until fn_Init has run, and in that case only the new tab animates.
            if (Flag_Back != null)
            {
                Flag_Back.anchoredPosition = new Vector2(Flag_Back.anchoredPosition.x, Mathf.Lerp(0, 20, delay));
                FlagName_Back.rectTransform.anchoredPosition = new Vector2(FlagName_Back.rectTransform.anchoredPosition.x, Mathf.Lerp(-31, -38, delay));
                Flag_Back.GetComponent<Image>().color = Color.Lerp(Color.white, DeepColor, delay);
                FlagName_Back.color = Color.Lerp(Color.white, DeepColor, delay);
                FlagNum_Back.color = Color.Lerp(Color.white, DeepColor, delay);
            }

            yield return null;
        }
        Flag_Back = Flag_Curr;
    }

    IEnumerator IE_MoveZhuJian(int Index)
    {
        isFlagMoving = true;

        // Moving to a lower index slides in from the left: going from 3 to 1 gives Dir -1 and a
        // start x of -720, while moving higher starts at +720.
        int Dir = (Index < CurZhuJianIndex) ? -1 : 1;
        RectTransform BackScrooll = ScroollArray[CurZhuJianIndex - 1];
        NewScrooll = ScroollArray[Index - 1];
        float MovePos = SliderDistance * Dir;

        NewScrooll.anchoredPosition = new Vector2(MovePos, 0);
        NewScrooll.gameObject.SetActive(true);
        fn_SetScrollArrowShow(NewScrooll.GetChild(0).GetComponent<RectTransform>());
        float TimeProceed = 0;
        while (TimeProceed < 1)
        {
            // MoveTowards advances by frame time, so the slide takes about one second whatever the
            // frame rate.
            TimeProceed = Mathf.MoveTowards(TimeProceed, 1, Time.deltaTime);
            NewScrooll.anchoredPosition = new Vector2((1 - SliderCurve.Evaluate(TimeProceed)) * MovePos, 0);
            // The old scroll stays exactly one SliderDistance behind the new one and ends at
            // -MovePos when the curve reaches 1.
            BackScrooll.anchoredPosition = NewScrooll.anchoredPosition + new Vector2(-MovePos, 0);
            yield return null;
        }

        BackScrooll.gameObject.SetActive(false);
        CurZhuJianIndex = Index;
        isFlagMoving = false;
    }

    public void pb_OpenHeroInfo(int HeroId)
    {
        print("OpenHeroInfo: 暂未加入(竹简)");
        UIScript.fn_SwitchUIScene(UI_ShowMode.SwitchedScene.K_HeroInfo, false);
        Debug.Log("传递当前主将ID，这里还没加入");
    }

    public void fn_SetScrollArrowShow(RectTransform scrooll,int curID = 0,int Count =0)//根据滚动框位置显示或隐藏上下提示符。
    {
        float yPos = scrooll.anchoredPosition.y;        
        // The up arrow hides once the content is within 101 units of its top. The down arrow hides
        // when the visible bottom is within 101 units of the content's end: with content 1000
        // high, a viewport of 600 and y 350, 950 > 899, so it hides.
        ScrollArrowUP.gameObject.SetActive(!(yPos < 101));
        ScrollArrowDN.gameObject.SetActive(!(yPos + scrooll.parent.GetComponent<RectTransform>().sizeDelta.y > scrooll.sizeDelta.y - 101));
    }

    void Update()  //这个是让提示符上下移动的。
    {
        // PingPong keeps the offset between 0 and 15, completing a bounce every 1.2 seconds, with
        // the two arrows moving in opposite directions.
        ScrollArrowUP.anchoredPosition = new Vector2(0, yPosUp + Mathf.PingPong(Time.time * 25, 15));
        ScrollArrowDN.anchoredPosition = new Vector2(0, yPosDn - Mathf.PingPong(Time.time * 25, 15));

        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            fn_MoveZhuJian(1);
        }
        else if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            fn_MoveZhuJian(2);
        }
    }

}
