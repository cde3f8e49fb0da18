/*
 * Drives the ladder matchmaking screen, which has two modes: the panel selected by id 1 (fields
 * suffixed QY) and the panel selected by id 2 (suffixed DF). fn_Init wires it to the avatar,
 * restores the saved mode, list and rules/rank toggle, and requests list data. The avatar later
 * pushes scores back through fn_SetQunYingParament, fn_SetDianFengParament and fn_SetMatchedOpp.
 * Click_StartMatch starts IE_WaitMatch, which polls OppHeroId until fn_SetMatchedOpp fills it,
 * then fades to black. When a pending result exists in AVATAR.rankPara, the frame slide-in plays
 * IE_ShowRankBar after it finishes, animating the score change once.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// A single scene instance is exposed through self, which fn_Init sets; most per-screen state lives
/// in the private fields below.
/// </summary>
public class MatchScript : MonoBehaviour
{
    private const float FreezenTime = 60f;//相周秒数后可以更新List

    /// <summary>
    /// Y offset of whichever of RulesGroup and RankRowsGroup is currently shown; the other one sits
    /// at 0.
    /// </summary>
    private const int openPosY = -182;

    #region Self
    public static MatchScript self;
    #endregion

    private KBEngine.Avatar AVATAR;

    public Text Text_ComboWin;
    public Text Text_ComboWinMax;

    #region QunYing
    [Header("QunYing")]
    public RectTransform Panel_QY;
    public Button LabButton_QY;

    public RectTransform WeekIconsParent; //时间队列的父物件名字

    public Image WinBar_QY; //进度条
    public Text Text_CurAndMax_QY; //积分文字
    public Text Text_Level_QY;//阶位的编号
    public Transform Text_TitleStr_QY;//阶位的称号
    public GameObject Go_Champion;//全服冠军的文字标记
    #endregion

    #region DianFeng
    [Header("DianFeng")]
    public RectTransform Panel_DF;
    public Button LabButton_DF;

    public RectTransform MonthIconsParent;//时间队列的父物件名字

    public Image WinBar_DF;//进度条
    public Text Text_CurAndMax_DF;//积分文字
    public Text Text_Title_DF;//阶位的编号
    public Transform Text_TitleStr_DF;//阶位的称号
    public Text Text_WorldRankNum;//世界排名的数字
    #endregion

    #region List
    [Header("List")]
    private int CurPanel;
    private int CurList;
    /// <summary>
    /// While true, Update keeps calling fn_CheckUpdateList_DF, which re-requests the DF list at
    /// most once per FreezenTime.
    /// </summary>
    private bool isFollowing;

    public Button Lab_HY;

    public Button Lab_DF;
    public Sprite[] LabSprites = new Sprite[2];

    public RectTransform List_QY;
    public RectTransform List_DF;
    #endregion

    #region Rank_Switch
    [Header("Rank_Switch")]
    public RectTransform RulesGroup;
    public RectTransform RankRowsGroup;
    public RectTransform RankRows_QY;
    public RectTransform RankRows_DF;

    /// <summary>
    /// Holds "Ruler" or "Rank" and is mirrored in PlayerPrefs under the same key name by
    /// fn_Save_RulerRank.
    /// </summary>
    private string SaveSwitchRank = string.Empty;
    public GameObject Button_Switch;
    #endregion

    #region Rules
    [Header("Rules")]
    public LocalizationText Text_HeroSoldier;
    public LocalizationText Text_Equip;
    public LocalizationText Text_NoRuler;
    #endregion

    #region Macht
    [Header("Macht")]
    public Button Btn_Fight;
    public Button Btn_Cancel;
    /// <summary>
    /// Zero means no opponent yet: IE_WaitMatch loops until fn_SetMatchedOpp stores a non-zero hero
    /// id.
    /// </summary>
    private int OppHeroId;
    private float MachtTime;
    /// <summary>
    /// Seconds of waiting before the cancel button is re-enabled during matching.
    /// </summary>
    private float DelayLimit = 2f;
    /// <summary>
    /// Set to false while IE_WaitMatch is running and back to true only after the black fade
    /// completes.
    /// </summary>
    public bool isMatchOK = true;
    /// <summary>
    /// Score value sent by the debug keys 1 and 2 in Update.
    /// </summary>
    public int TestLadderPoint = 1790;
    #endregion

    #region FrameAnim
    [Header("FrameAnim")]
    private bool isListMove;
    private bool isListMove_RulerRank;
    private bool isOpenFrame;
    public AnimationCurve MoveCurveOpen = new AnimationCurve(new Keyframe[] { new Keyframe(0, 0), new Keyframe(1, 1) });
    public AnimationCurve MoveCurveClose = new AnimationCurve(new Keyframe[] { new Keyframe(0, 0), new Keyframe(1, 1) });
    public RectTransform FrameUP;
    public RectTransform FrameDN;
    #endregion

    #region RankBar
    [Header("RankBar")]
    public RectTransform Panel_AddScore;
    /// <summary>
    /// Snapshot of AVATAR.rankPara copied by fn_SetStatisticsParament so the rank bar animation
    /// works on fixed values.
    /// </summary>
    private int MatchMode;
    private int OldScore;
    private int NewScore;
    private int OldMin;
    private int OldMax;
    private int NewTitleNum;
    private int ComboWin;
    private string OldTitle;
    private string NewTitleStr;
    private int RankUpDown;
    private int NextNewScore;
    private int NextNewMin;
    private int NextNewMax;
    #endregion

    void Start()
    {
    }

    //初始化
    public void fn_Init()
    {
        // self is assigned before the early return below, so other scripts can reach this instance
        // even when UI.inst is missing.
        self = this;
        GetComponent<MatchOpponent>().fn_Init();

        if (UI.inst == null) return;

        Debug.Log("------------------Match Init------------------");

        AVATAR = UI.inst.AVATAR;

        AVATAR.reqLadderRandomRules(); //发包获取随机的规则

        AVATAR.fn_SetInitMatchAllParament();

        // A pending match result takes priority over the avatar's stored mode, so the screen opens
        // on the mode of the match just played.
        int MatchMode = AVATAR.rankPara.hasData ? AVATAR.rankPara.matchMode : AVATAR.MatchMode;
        Click_SwitchPanel(MatchMode + 1);//切换天梯或巅峰的面板显示
        Click_SwitchList(AVATAR.CurMatchList);//切换好友或世界之巅的列表显示

        //重置跟服务器的计时点
        AVATAR.BackTime_DF = -FreezenTime;
        AVATAR.BackTime_QY = -FreezenTime;

        //请求列表数据
        List_QY.FindChild("List_Scrooll").GetComponent<MatchListFrd_SetParament>().fn_SetInitParament();
        List_DF.FindChild("List_Scrooll").GetComponent<MatchListTop_SetParament>().fn_SetInitParament();

        fn_SetFightButton();

        fn_InitRulerRank();
    }
    /// <summary>
    /// Hides the score popup and snaps the rules/rank groups to the saved state. This also clears
    /// isListMove_RulerRank if a slide was interrupted, because IE_Switch_RulerRank stops once the
    /// object is inactive.
    /// </summary>
    public void OnDisable()
    {
        Panel_AddScore.gameObject.SetActive(false);
        AVATAR.fn_SetUIMatchParament(2);//另一个交换类型
        fn_SetSwitch_RulerRank(SaveSwitchRank);
    }

    //设置调频模式： 返回TRUE是巅峰  FALSE BE天梯
    private void fn_RankFollowing(bool following)
    {
        // The flag drives the polling in Update; true also sends the follow request and false
        // sends the remove request.
        isFollowing = following;
        if (following)
            AVATAR.reqAddSeniorRankFollowing();
        else
            AVATAR.reqRemoveSeniorRankFollowing();
    }

    //设置计数状态
    public void fn_SetTimeShow(int matchMode, int timeNum)
    {
        // Only mode 0 also refreshes the rule texts; any other mode only updates the month icons.
        if (matchMode == 0)
        {
            fn_SetIconEnable(WeekIconsParent, timeNum);
            fn_SetRulerTextShow(timeNum);
        }
        else fn_SetIconEnable(MonthIconsParent, timeNum);
    }
    private void fn_SetIconEnable(RectTransform Parent, int Num)
    {
        // Example: Num 3 with 7 children colours children 0 to 2 white and children 3 to 6 blue;
        // Num 0 tints them all.
        for (int i = 0; i < Parent.childCount; i++)
            Parent.GetChild(i).GetComponent<Image>().color = i < Num ? Color.white : new Color(0.2f, 0.46f, 0.62f);// 51% 118% 158%
    }
    private void fn_SetRulerTextShow(int timeNum)
    {
        // Only counts 3 and 6 show the hero/soldier and equipment rule texts; every other count
        // shows the no-rule text instead.
        bool CanShow = timeNum == 3 || timeNum == 6;
        Text_HeroSoldier.gameObject.SetActive(CanShow);
        Text_Equip.gameObject.SetActive(CanShow);
        Text_NoRuler.gameObject.SetActive(!CanShow);
    }

    public void fn_SetQunYingParament(int levelScore, int minScore, int maxScore, int levelRank, int title, string titleStr, int comboWin)
    {
        Debug.Log("fn_SetQunYingParament:  levelRank:" + levelRank + "  title:" + title + "  titleStr:" + titleStr + "  levelScore:" + levelScore + "  minScore:" + minScore + "  maxScore:" + maxScore);
        // Bar fill is the position inside the tier range. Example: score 150, min 100, max 200
        // gives (150-100)/100 = 0.5 and the text "150/200". A range of zero or less leaves the bar
        // empty and avoids dividing by zero.
        float maxNum = (float)maxScore - minScore;
        WinBar_QY.fillAmount = maxNum> 0? ((float)levelScore - minScore) / maxNum:0; 
        Text_CurAndMax_QY.text = levelScore + "/" + maxScore;
        Text_Level_QY.text = title.ToString();
        UI.fn_SetTextKey(Text_TitleStr_QY, titleStr);

        // The top rank forces the bar to 0 before fn_SetRankRows reads fillAmount, so the rank
        // slider also gets no fractional part.
        bool isTop = levelRank == 1;
        if (isTop) //如果是第一名，则进度条为空格 0
        {
            WinBar_QY.fillAmount = 0;
            UI.fn_SetTextKey(Go_Champion.transform, "IDS_MATCH_RankExplainTop");
        }
        else
        {
            UI.fn_SetTextKey(Go_Champion.transform, "IDS_MATCH_RankExplain");
        }
        fn_SetRankRows(RankRows_QY, title, WinBar_QY.fillAmount);
        fn_SetComboWinShow(comboWin);
    }

    public void fn_SetDianFengParament(int totalScore, int minScore, int maxScore, int worldRank, int title, string titleStr, int comboWin)
    {
        Debug.Log("fn_SetDianFengParament:  worldRank:" + worldRank + "  title:" + title + "  titleStr:" + titleStr);
        float maxNum = (float)maxScore - minScore;
        WinBar_DF.fillAmount = maxNum > 0 ? ((float)totalScore - minScore) / maxNum : 0;
        // At or above the avatar's con_MaxScore the "/ max" suffix is dropped. Example: 2400 with
        // max 2500 shows "2400/ 2500" when below the cap.
        bool isTop = totalScore >= UI.inst.AVATAR.con_MaxScore;
        string Part2 = isTop ? string.Empty : "/ " + maxScore.ToString();
        Text_CurAndMax_DF.text = totalScore + Part2;
        Text_Title_DF.text = title.ToString();
        UI.fn_SetTextKey(Text_TitleStr_DF, titleStr);
        Text_WorldRankNum.text = worldRank.ToString();
        fn_SetRankRows(RankRows_DF, title, WinBar_DF.fillAmount);
        fn_SetComboWinShow(comboWin);
    }

    private void fn_SetRankRows(RectTransform RankRows, int title, float fillAmount)
    {
        Slider Slider = RankRows.Find("Slider").GetComponent<Slider>();
        // Titles count down as rank rises. Example: title 7 gives rank 3; with fill 0.5 the slider
        // value is 3.5 and the arrow sits 3 * 60 = 180 units right of the slider.
        int rank = 10 - title;
        Debug.Log("title:" + title + "  rank:" + rank + "  fillAmount:" + fillAmount);
        Slider.value = rank + fillAmount;
        RectTransform RankArrow = RankRows.Find("RankArrow").GetComponent<RectTransform>();
        RankArrow.anchoredPosition = new Vector2(Slider.GetComponent<RectTransform>().anchoredPosition.x + rank * 60, RankArrow.anchoredPosition.y);
    }
    private void fn_SetFightButton()
    {
        int MatchMode = AVATAR.MatchMode;
        // Sprite index 1 and the FightDF text are used only for DianFeng; every other mode uses
        // index 0.
        Btn_Fight.GetComponent<Image>().sprite = GeneralResources.self.FightButton[MatchMode == (int)MateMode.DianFeng ? 1 : 0];
        UI.fn_SetTextKey(Btn_Fight.transform.FindChild("Text"), MatchMode == (int)MateMode.DianFeng ? "IDS_MATCH_FightDF" : "IDS_MATCH_FightQY");
    }
    private void fn_SetComboWinShow(int comboWin)
    {
        Text_ComboWin.text = comboWin.ToString();
        // The maximum comes from the avatar's defined property, so only the current combo count
        // changes per call.
        Text_ComboWinMax.text = "/" + AVATAR.getDefinedProperty("maxComboWin");
    }

    //显示的切换：1天梯  2巅峰
    #region ButClick
    public void Click_SwitchPanel(int id)
    {
        // Repeated clicks on the open tab do nothing. Ids other than 1 and 2 only update CurPanel
        // and change no visuals.
        if (CurPanel == id) return;
        CurPanel = id;

        if (id == 1)
        {
            LabButton_QY.GetComponent<Image>().color = Color.white;
            // Multiplying a Color by 0.75 also scales its alpha, so the inactive tab is both
            // darker and partly transparent.
            LabButton_DF.GetComponent<Image>().color = Color.white * 0.75f;
            Panel_QY.gameObject.SetActive(true);
            Panel_DF.gameObject.SetActive(false);
            RankRows_QY.gameObject.SetActive(true);
            RankRows_DF.gameObject.SetActive(false);
        }
        else if (id == 2)
        {
            LabButton_QY.GetComponent<Image>().color = Color.white * 0.75f;
            LabButton_DF.GetComponent<Image>().color = Color.white;
            Panel_QY.gameObject.SetActive(false);
            Panel_DF.gameObject.SetActive(true);
            RankRows_QY.gameObject.SetActive(false);
            RankRows_DF.gameObject.SetActive(true);
        }
    }

    //列表显示的切换：1好友表    2全服巅峰
    public void Click_SwitchList(int id)
    {
        if (CurList == id) return;
        CurList = id;

        if (id == 1) //好友天梯
        {
            // Elapsed time since the last friend-list request; the request below is sent only when
            // at least FreezenTime seconds have passed.
            float delayTime = Time.time - AVATAR.BackTime_QY; //计算更新一次的间隔时间
            Debug.Log("切换列表显示： 好友  delayTime:" + delayTime.ToString("f1") + "  FreezenTime:" + FreezenTime);

            Lab_HY.GetComponent<Image>().sprite = LabSprites[0];
            Lab_DF.GetComponent<Image>().sprite = LabSprites[1];
            List_QY.gameObject.SetActive(true);
            List_DF.gameObject.SetActive(false);
            // Leaving the DF list stops the follow polling in Update.
            fn_RankFollowing(false);
            if (delayTime >= FreezenTime)
            {
                Debug.Log("请求更新排名列表: 好友表：已过时间：  " + delayTime);
                AVATAR.BackTime_QY = Time.time;
                AVATAR.reqLadderFriendRankList();
            }
        }
        else if (id == 2) //全服巅峰
        {
            Debug.Log("切换列表显示： 巅峰");
            Lab_HY.GetComponent<Image>().sprite = LabSprites[1];
            Lab_DF.GetComponent<Image>().sprite = LabSprites[0];            
            List_QY.gameObject.SetActive(false);
            List_DF.gameObject.SetActive(true);
            fn_CheckUpdateList_DF();
        }
    }
    private void fn_CheckUpdateList_DF()
    {
        // Shared by Click_SwitchList and Update. BackTime_DF is stamped before the request, so
        // repeated calls within 60 seconds send nothing.
        if (Time.time - AVATAR.BackTime_DF >= FreezenTime)
        {
            AVATAR.BackTime_DF = Time.time;
            fn_RankFollowing(true);
            AVATAR.reqLadderSeniorRankList();
        }
    }

    //开启匹配
    public void Click_StartMatch()
    {
        if (UI.inst)
        {
            MainSound.self.fn_PlayEffectSound(MainSound.self.Sound_Drum, true);

            // Zero stamina only shows a message; matching still continues when a hero is chosen.
            if (AVATAR.Stamina == 0) //如果没体力
            {
                DnyamicInfoManager.self.fn_AddShowDnyInfo(Localization.Get("IDS_DNYINFO_EnterDecHP"));
            }

            if (AVATAR.CurHeroID_Base > 0) //如果选了主将
            {
                // Clearing the id before sending the request keeps an old opponent from ending
                // IE_WaitMatch at once.
                OppHeroId = 0; //先清空之前的对手的主将的ID
                AVATAR.reqAddLadderMate();
                // Stopping by name first ensures only one wait loop runs. It works because the
                // coroutine is started by the same string.
                StopCoroutine("IE_WaitMatch");
                StartCoroutine("IE_WaitMatch");
            }
            else //如果没选主将
            {
                DnyamicInfoManager.self.fn_AddShowDnyInfo(Localization.Get("IDS_DNYINFO_MustSetHero"));
            }
        }
    }

    //匹配中的进度
    IEnumerator IE_WaitMatch()
    {
        GetComponent<MatchOpponent>().fn_OpenMatchOpp();
        // The cancel button starts disabled and is re-enabled in the loop after DelayLimit
        // seconds.
        fn_DissableCancelButton();
        MachtTime = 0;
        isMatchOK = false;
        Debug.Log("OppHeroId:" + OppHeroId + "  isReloginSetting:");
        while (OppHeroId == 0)
        {
            MachtTime += Time.deltaTime;
            // A relogin marks the match as disconnected, which keeps the cancel button disabled
            // from then on.
            if (UI.inst.isReloginSetting) UI.inst.isBeforeVS_Disconnected = true;
            if (MachtTime > DelayLimit && UI.inst.isBeforeVS_Disconnected == false) Btn_Cancel.interactable = true;
            yield return null;
        }
        fn_DissableCancelButton();

        MainSound.self.fn_PlayEffectSound(MainSound.self.Sound_Drum3, true);
        Debug.Log("找到敌方主将：" + JSonLoader.self.GetTableInfo(JSonLoader.self.HeroSkillList, OppHeroId, "heroName").ToString() + "  Time:" + Time.time);

        // After an opponent is found: a one-second pause, then the full-screen fade, and only then
        // is isMatchOK restored.
        yield return new WaitForSeconds(1f);
        yield return StartCoroutine(UI_ShowMode.self.fn_FullScreenBlack(1f));

        isMatchOK = true;
    }

    public void fn_DissableCancelButton()
    {
        Btn_Cancel.interactable = false;
    }

    //在匹配中 请求服务器后 从服务器返回匹配上的主将ID ——外部方法
    public void fn_SetMatchedOpp(int oppHeroId)
    {
        Debug.Log("SetMatchedOpp:" + oppHeroId);
        // Any non-zero id ends the polling loop in IE_WaitMatch on its next frame.
        OppHeroId = oppHeroId;
        fn_RankFollowing(false);
    }

    //取消匹配，退出队列
    public void Click_CancelMatch()
    {
        if (UI.inst)
        {
            AVATAR.reqCancelLadderMate();            
            GetComponent<MatchOpponent>().fn_CloseMatchOpp();
        }
    }

    #endregion

    void Update()
    {
        // While following, this re-checks every frame, but fn_CheckUpdateList_DF throttles
        // requests to one per FreezenTime.
        if (isFollowing) fn_CheckUpdateList_DF();

        // Number keys 1 to 4 send debug requests: a win or a loss using TestLadderPoint, and two
        // reward checks with arguments 0 and 1.
        if (Input.GetKeyDown(KeyCode.Alpha1))//测试用积分  测自己增加胜场
        {
            UI.inst.AVATAR.reqDebugSetLadderPoint(0, TestLadderPoint);
        }
        if (Input.GetKeyDown(KeyCode.Alpha2))//测试用积分   增加负场
        {
            UI.inst.AVATAR.reqDebugSetLadderPoint(1, TestLadderPoint);
        }
        if (Input.GetKeyDown(KeyCode.Alpha3))//测试连胜时的领奖
        {
            UI.inst.AVATAR.reqCheckGetLadderFinalRewards(0);
        }
        if (Input.GetKeyDown(KeyCode.Alpha4))//测试补助金的领奖
        {
            UI.inst.AVATAR.reqCheckGetLadderFinalRewards(1);
        }
    }

    #region FrameAnim

    public void fn_FrameIn()
    {
        // Starts the slide only when the frames are closed and idle; otherwise it snaps both
        // frames to x 0 at once.
        if (!isOpenFrame && !isListMove)
        {
            StartCoroutine(IE_MoveFrameIn_Entry());
        }
        else
        {
            FrameUP.anchoredPosition = new Vector2(0, FrameUP.anchoredPosition.y);
            FrameDN.anchoredPosition = new Vector2(0, FrameDN.anchoredPosition.y);
        }
    }

    public IEnumerator IE_MoveFrameIn_Entry()
    {
        // Both frames are first placed off screen at x 720, then wait until the black fade alpha
        // drops to 0.2 or below.
        FrameUP.anchoredPosition = new Vector2(720, FrameUP.anchoredPosition.y);
        FrameDN.anchoredPosition = new Vector2(720, FrameDN.anchoredPosition.y);
        while (UI_ShowMode.self.UI_BlackFade.alpha > 0.2f){ yield return null;}

        // The upper frame is not awaited; the lower starts 0.1 s later and is awaited, so the rank
        // bar starts after both frames have mostly arrived.
        StartCoroutine(IE_MoveFrameIn(FrameUP));
        yield return new WaitForSeconds(0.1f);
        yield return StartCoroutine(IE_MoveFrameIn(FrameDN));

        // A pending result is shown only once, because IE_ShowRankBar clears hasData through
        // fn_SetStatisticsParament.
        if (AVATAR.rankPara.hasData)
        {
            StartCoroutine(IE_ShowRankBar());
        }
    }

    public IEnumerator IE_MoveFrameIn(RectTransform Frame)
    {
        isListMove = true;
        Frame.gameObject.SetActive(true);
        // At 1.25 progress per second the slide takes about 0.8 s. MoveTowards lands exactly on 1,
        // so the loop ends.
        float MoveSpeed = 1.25f;
        bool isPlayed = false;
        Vector2 CurPos = Frame.anchoredPosition;
        float TimeProceed = 0;
        while (TimeProceed < 1)
        {
            TimeProceed = Mathf.MoveTowards(TimeProceed, 1, Time.deltaTime * MoveSpeed);
            float PosX = Mathf.Lerp(CurPos.x, 0, MoveCurveOpen.Evaluate(TimeProceed));
            Frame.anchoredPosition = new Vector2(PosX, CurPos.y);
            yield return null;
            // The collision sound plays once, only for the upper frame, the first frame after
            // progress passes 0.65.
            if (TimeProceed > 0.65f && !isPlayed && Frame==FrameUP)
            {
                isPlayed = true;
                MainSound.self.fn_PlayEffectSound(MainSound.self.Sound_CollisionDB, true);
            }
        }
        isOpenFrame = true;
        isListMove = false;
        
    }

    public void fn_FrameOut()
    {
        // Only frames that are open and idle can slide out.
        if (isOpenFrame && !isListMove)
        {
            StartCoroutine(IE_MoveFrameOut_Entry());
        }
    }

    public IEnumerator IE_MoveFrameOut_Entry()
    {
        FrameUP.anchoredPosition = new Vector2(0, FrameUP.anchoredPosition.y);
        FrameDN.anchoredPosition = new Vector2(0, FrameDN.anchoredPosition.y);
        StartCoroutine(IE_MoveFrameOut(FrameUP));
        yield return new WaitForSeconds(0.05f);
        StartCoroutine(IE_MoveFrameOut(FrameDN));
    }

    public IEnumerator IE_MoveFrameOut(RectTransform Frame)
    {
        isListMove = true;
        // At 2.5 progress per second each frame reaches x 720 in about 0.4 s.
        float MoveSpeed = 2.5f;
        Vector2 CurPos = Frame.anchoredPosition;
        float TimeProceed = 0;
        while (TimeProceed < 1)
        {
            TimeProceed = Mathf.MoveTowards(TimeProceed, 1, Time.deltaTime * MoveSpeed);
            float PosX = Mathf.Lerp(CurPos.x, 720, MoveCurveClose.Evaluate(TimeProceed));
            Frame.anchoredPosition = new Vector2(PosX, CurPos.y);
            yield return null;
        }
        isOpenFrame = false;
        isListMove = false;
    }
    #endregion

    #region Switch RulerRank

    public void Click_Switch_RulerRank()
    {
        // Clicks during a slide are ignored; the saved state flips before the animation reads it.
        if (isListMove_RulerRank) return;

        if (SaveSwitchRank == "Ruler")
            fn_Save_RulerRank("Rank");
        else
            fn_Save_RulerRank("Ruler");

        StartCoroutine(IE_Switch_RulerRank());
    }

    private void fn_InitRulerRank()
    {
        SaveSwitchRank = PlayerPrefs.GetString("SaveSwitchRank");
        Debug.Log("SaveSwitchRank:" + SaveSwitchRank + "  ladderBattleNum:" + AVATAR.getDefinedProperty("ladderBattleNum"));

        // With fewer than 2 ladder battles, the toggle button is hidden and the view is forced to
        // "Rank" and saved.
        if ((int)AVATAR.getDefinedProperty("ladderBattleNum") < 2)
        {
            Button_Switch.SetActive(false);
            fn_Save_RulerRank("Rank");
            fn_SetSwitch_RulerRank(SaveSwitchRank);
        }
        else
        {
            Button_Switch.SetActive(true);
            // The saved value is used when one exists; otherwise "Ruler" becomes the default and
            // is saved.
            if (SaveSwitchRank != string.Empty) //如果不是第一次读取
            {
                fn_SetSwitch_RulerRank(SaveSwitchRank);
            }
            else //如果是第一次读取
            {
                fn_Save_RulerRank("Ruler");
                fn_SetSwitch_RulerRank(SaveSwitchRank);
            }
        }

    }
    private void fn_SetSwitch_RulerRank(string Ruler_Rank)
    {
        // "Ruler" places RulesGroup at openPosY and RankRowsGroup at 0; any other value does the
        // reverse.
        RulesGroup.anchoredPosition = new Vector2(0, Ruler_Rank == "Ruler" ? openPosY : 0);
        RankRowsGroup.anchoredPosition = new Vector2(0, Ruler_Rank == "Ruler" ? 0 : openPosY);
        isListMove_RulerRank = false;
    }
    private void fn_Save_RulerRank(string Ruler_Rank)
    {
        PlayerPrefs.SetString("SaveSwitchRank", Ruler_Rank);
        SaveSwitchRank = Ruler_Rank;
    }
    IEnumerator IE_Switch_RulerRank()
    {
        isListMove_RulerRank = true;
        // SaveSwitchRank already holds the new state, so rect_Open is the group being shown.
        bool isRulerOrRank = SaveSwitchRank == "Ruler";
        RectTransform rect_Open = isRulerOrRank ? RulesGroup : RankRowsGroup;
        RectTransform rect_Close = isRulerOrRank ? RankRowsGroup : RulesGroup;
        float MoveSpeed = 1.5f;
        float TimeProceed = 0;
        // The loop stops early if the object is deactivated; OnDisable then snaps both groups to
        // their final positions.
        while (gameObject && gameObject.activeSelf && TimeProceed < 1)
        {
            TimeProceed = Mathf.MoveTowards(TimeProceed, 1, Time.deltaTime * MoveSpeed);
            // The opening group samples its curve at 1.2 times the progress, so it reaches the
            // curve's end at progress of about 0.83, ahead of the closing group.
            float PosY_Open = Mathf.Lerp(0, openPosY, MoveCurveOpen.Evaluate(TimeProceed * 1.2f));
            rect_Open.anchoredPosition = new Vector2(0, PosY_Open);
            float PosY_Close = Mathf.Lerp(openPosY, 0, MoveCurveClose.Evaluate(TimeProceed));
            rect_Close.anchoredPosition = new Vector2(0, PosY_Close);
            yield return null;
        }
        isListMove_RulerRank = false;
    }
    #endregion

    #region RankBar
    private void fn_SetStatisticsParament()
    {
        var p = AVATAR.rankPara;
        // Clearing hasData here makes the pending result play only once, even if the frames slide
        // in again.
        AVATAR.rankPara.hasData = false;
        MatchMode = p.matchMode;
        OldScore = p.oldScore;
        NewScore = p.newScore;
        OldMin = p.oldMin;
        OldMax = p.oldMax;
        OldTitle = p.oldTitleStr;
        ComboWin = p.comboWin;
        RankUpDown = p.rankUpDown;
        NextNewScore = p.nextNewScore;
        NextNewMin = p.nextNewMin;
        NextNewMax = p.nextNewMax;
        NewTitleStr = p.newTitleStr;
        NewTitleNum = p.newTitleNum;
    }
    IEnumerator IE_ShowRankBar()
    {
        fn_SetStatisticsParament();
        Debug.Log("查看有没有运行到这里：  OldScore:" + OldScore + "  NewScore:" + NewScore + "  OldMin:" + OldMin + "  OldMax:" + OldMax);
        // matchMode is still read from rankPara after hasData is cleared; only the flag changes.
        bool QY_DF = AVATAR.rankPara.matchMode==0;
        float div = NextNewMax - NextNewMin;
        // Fill for the score inside the next tier. Example: 130 in 100..200 gives 0.3; an empty
        // range gives 0.
        float sliderValue = div > 0 ? (NextNewScore - NextNewMin) / div : 0;
        if (QY_DF) //如果是天梯     
        {
            if (RankUpDown != 0) //如果有排位的加减
            {
                fn_SetRankRows(RankRows_QY, NewTitleNum, sliderValue);
            }
        }
        else //如果是巅峰段位
        {
            var MatchJson0 = JSonLoader.self.RankLevel[0];
            int maxScore = int.Parse(MatchJson0["baseScore"].ToString());
            // In the DF case the QY panel is set to the first entry of RankLevel, at its base
            // score with rank 1. This makes fn_SetQunYingParament show the top label with an empty
            // bar.
            fn_SetQunYingParament(maxScore, 0, maxScore, 1, 1, Localization.Get(MatchJson0["title"].ToString()),AVATAR.rankPara.comboWin);
            if (RankUpDown != 0)
            {
                fn_SetRankRows(RankRows_DF, NewTitleNum, sliderValue);
            }            
        }

        #region Variables
        Text Text_Score = QY_DF ? Text_CurAndMax_QY : Text_CurAndMax_DF;
        Transform Text_TitleStr = QY_DF ? Text_TitleStr_QY : Text_TitleStr_DF;
        Text Text_RankNum = QY_DF ? Text_Level_QY : Text_Title_DF;
        Image RingBar = QY_DF ? WinBar_QY : WinBar_DF;
        #endregion

        //增加及扣除积分的动画
        fn_ShowAddScore();

        #region Bar and Number
        // The bar animation runs when either score is below con_MaxScore; when both are at or
        // above it, only the number counts.
        if (OldScore < UI.inst.AVATAR.con_MaxScore || NewScore < UI.inst.AVATAR.con_MaxScore)
        {
            // Without a tier change the bar runs straight to the new score; with one it first runs
            // to the old tier's max, or to its min on a drop.
            int FirstScoreMax = RankUpDown == 0 ? NewScore : RankUpDown > 0 ? OldMax : OldMin; //用来确定最大值

            // Example: old 180 in 100..200, moving up a tier with next range 200..300 and next
            // score 220. The bar first runs 180 to 200, then the title updates, the bar resets to
            // 200 and runs to 220.
            yield return StartCoroutine(IE_BarNumShow(RingBar, OldScore, FirstScoreMax, OldMin, OldMax, Text_Score));
            Debug.Log("--显示战绩1--  OldScore:" + OldScore + "  NewScore:" + NewScore + "  Min:" + OldMin + "  Max:" + OldMax + "  NewTitleStr:" + NewTitleStr + "  RankUpDown:" + RankUpDown);

            //如果排位上升或下降
            if (RankUpDown != 0)
            {
                UI.fn_SetTextKey(Text_TitleStr, NewTitleStr);
                Text_RankNum.text = NewTitleNum.ToString();

                //如果结算的积分的满积分不是0
                if (NextNewMin < NextNewMax)
                {
                    // Going up starts the new bar at the tier's min; going down starts it at the
                    // max and runs downward.
                    int resetValue = RankUpDown > 0 ? NextNewMin : NextNewMax;
                    fn_ResetSlider(RingBar, resetValue, NextNewMin, NextNewMax, Text_Score);                    
                    yield return StartCoroutine(IE_BarNumShow(RingBar, resetValue, NextNewScore, NextNewMin, NextNewMax, Text_Score));
                }
                else //如果结算的积分的满积分是0
                {
                    Debug.Log("--显示巅峰4以上A--  OldScore:" + OldScore + "  NewScore:" + NewScore);
                    yield return StartCoroutine(IE_NumShow(OldScore, NewScore, Text_Score));
                }
            }
        }
        else //如果是巅峰4以上
        {
            Debug.Log("--显示巅峰4以上B--  OldScore:" + OldScore + "  NewScore:" + NewScore);
            yield return StartCoroutine(IE_NumShow(OldScore, NewScore, Text_Score));
        }
        #endregion

    }
    void fn_ShowAddScore()
    {
        if (Panel_AddScore == null) return;
        Debug.Log("--fn_ShowAddScore--  OldScore:" + OldScore + "  NewScore:" + NewScore);
        // With a tier change, the shown difference uses the score inside the next tier. Example:
        // old 190 and next score 210 show +20.
        int AddNum = RankUpDown == 0 ? NewScore - OldScore : NextNewScore - OldScore;
        string Part1 = string.Empty;
        if (AddNum > 0)
        {
            // Positive gains use the combo-win key only when ComboWin is above 1; zero or negative
            // changes use the lose key.
            Part1 = ComboWin > 1 ? "IDS_MATCH_ConWin" : "IDS_MATCH_Win";
        }
        else
        {
            Part1 = "IDS_MATCH_Lose";
        }
        string Part2 = (AddNum > 0 ? " +" : AddNum == 0 ? " -" : " ") + AddNum;
        Panel_AddScore.GetChild(0).GetComponent<LocalizationText>().fn_SetExtText(Part1, Part2, string.Empty, string.Empty, string.Empty);
        StartCoroutine(IE_ShowAddScore());
    }

    /// <summary>
    /// The popup fades in over 0.5 s while rising from y 220 to 310, holds for 1.5 s, fades out
    /// over 0.5 s rising to 460, then hides.
    /// </summary>
    IEnumerator IE_ShowAddScore()
    {
        CanvasGroup cg = Panel_AddScore.GetComponent<CanvasGroup>();
        cg.alpha = 0;
        Panel_AddScore.anchoredPosition = new Vector2(0, 220);
        Panel_AddScore.gameObject.SetActive(true);
        Panel_AddScore.gameObject.SetActive(true);
        float delay = 0;

        while (delay < 1)
        {
            delay = Mathf.Clamp01(delay + Time.deltaTime * 2);
            cg.alpha = delay;
            Panel_AddScore.anchoredPosition = new Vector2(0, Mathf.Lerp(220, 310, delay));
            yield return null;
        }

        yield return new WaitForSeconds(1.5f);

        delay = 0;
        while (delay < 1)
        {
            delay = Mathf.Clamp01(delay + Time.deltaTime * 2);
            cg.alpha = 1 - delay;
            Panel_AddScore.anchoredPosition = new Vector2(0, Mathf.Lerp(310, 460, delay));
            yield return null;
        }

        Panel_AddScore.gameObject.SetActive(false);
    }

    void fn_ResetSlider(Image sliderBar,float oldScore,float min,float max,Text Text_Num = null)
    {
        // The caller must ensure max is greater than min; IE_ShowRankBar only calls this inside
        // its NextNewMin < NextNewMax check.
        sliderBar.fillAmount = (oldScore - min) / (max - min);
        if (Text_Num!=null)
        {
            Text_Num.text = ((int)oldScore).ToString();
            // The " / max" suffix is added only below the avatar's con_MaxScore; at the cap only
            // the score is shown.
            if (oldScore<UI.inst.AVATAR.con_MaxScore )
                Text_Num.text = Text_Num.text +" / "+ max.ToString();
        }
    }

    IEnumerator IE_BarNumShow(Image sliderBar, float oldScore, float newValue, int min, int max, Text Text_Num = null)
    {
        while (oldScore != newValue) //如果还没更新到最新数值
        {
            // Counts at 10 points per second, so 180 to 200 takes 2 s. MoveTowards lands exactly
            // on the target, which ends the loop.
            oldScore = Mathf.MoveTowards(oldScore, newValue, Time.deltaTime * 10);
            sliderBar.fillAmount = (oldScore - min) / (max - min);
            if (Text_Num)
            {
                // Unlike fn_ResetSlider, this always appends " / max", whatever the score.
                Text_Num.text = ((int)oldScore).ToString() + " / " + max.ToString();
            }
            yield return null;
        }
    }

    IEnumerator IE_NumShow(float oldScore, float newValue, Text Text_Num)
    {
        // Same 10-points-per-second count as IE_BarNumShow, but it updates only the text, with no
        // bar and no maximum.
        while (oldScore != newValue) //如果还没更新到最新数值
        {
            oldScore = Mathf.MoveTowards(oldScore, newValue, Time.deltaTime * 10);
            Text_Num.text = ((int)oldScore).ToString();            
            yield return null;
        }
    }
    #endregion
}
