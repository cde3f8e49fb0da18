/*
 * Drives the end-of-battle results screen. Callers fill in state through the fn_Set... methods:
 * experience, stamina and HP changes, score values, and hero and opponent info. fn_Init must have
 * run first so that the UI references found under TopPanel, OppPanel and StatPanel exist.
 * IE_ShowEndPanel then plays the sequence. It shows the win or lose art, floats the stamina and HP
 * changes, fills the experience slider (twice across a level-up), lists the earned remarks on a
 * win, and finally shows the exit button.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class BattleStatistics : MonoBehaviour
{
    /// <summary>
    /// Set by fn_InitSelf or fn_Init, and stays null until one of them runs.
    /// </summary>
    public static BattleStatistics self = null;
    /// <summary>
    /// Index 0 is shown on a win and index 1 on a loss, as chosen in IE_ShowEndPanel.
    /// </summary>
    public Sprite[] Win_Lose_Sprites = new Sprite[2];

    public RectTransform TopPanel, OppPanel, StatPanel;

    /// <summary>
    /// Filled by the fn_Set... methods before the end panel plays. The Next... values and NewLV
    /// default to 0, and NewLV above 0 is what triggers the second experience pass.
    /// </summary>
    public int MatchMode = 0,
               OldScore = 0, NewScore = 0, OldMin = 0, OldMax = 0, RankUpDown = 0, NextNewScore = 0, NextNewMin = 0, NextNewMax = 0,
               OldExp = 0, NewExp = 0, NextNewExp = 0, OldLV = 0, NewLV = 0,
               ComboWin = 0, AddScore = 0;

    public string OldTitle = "", NewTitle = "";


    Text Text_ST, Text_HP;
    /// <summary>
    /// DecST and DecHP are added to ST and HP in fn_ShowHpDec, so a negative value lowers the shown
    /// number. initHP keeps the starting HP for the full-HP remark, and BattleTime is copied from
    /// MainManager in fn_SetWinLose.
    /// </summary>
    int ST = 0, HP = 0, initHP = 0, DecST = 0, DecHP = 0, BattleTime = 0;
    string OppAvtName = string.Empty;


    Text Text_LV, Text_Score;
    Slider ExpSlider;
    Image HeroPic, OppHeroPic, Image_WinLose;
    Text Text_OppHeroName, Text_OppLV;
    Button AddFriendButton;
    RectTransform PanelHello_Win, PanelHello_Lose, CurPanelHello;

    /// <summary>
    /// Compared against the player's level and strength in fn_ShowRemarks.
    /// </summary>
    int OppLV = 0, OppStrength = 0;

    public HeroTalk TalkScript;

    void Start()
    {

    }

    public void fn_InitSelf()
    {
        self = this;
    }

    /// <summary>
    /// Resolves each child by path; if a path does not match, FindChild returns null and the
    /// GetComponent call throws. All remark entries are hidden here so that only the earned ones
    /// appear later.
    /// </summary>
    public void fn_Init()
    {
        self = this;
        HeroPic = TopPanel.FindChild("HeroBG/HeroPic").GetComponent<Image>();
        Text_ST = TopPanel.FindChild("HeroBG/Text_St").GetComponent<Text>();
        Text_HP = TopPanel.FindChild("HeroBG/Text_Hp").GetComponent<Text>();
        Image_WinLose = TopPanel.FindChild("Image_WinLost").GetComponent<Image>();

        OppHeroPic = OppPanel.FindChild("Panel_OppPlayer/OppBG/OppPic").GetComponent<Image>();
        Text_OppHeroName = OppPanel.FindChild("Panel_OppPlayer/Text_OppHeroName").GetComponent<Text>();
        AddFriendButton = OppPanel.FindChild("Panel_OppPlayer/Button_Req").GetComponent<Button>();
        Text_OppLV = OppPanel.FindChild("Panel_OppPlayer/Text_OppLV").GetComponent<Text>();
        PanelHello_Win = OppPanel.FindChild("PanelHello_Win").GetComponent<RectTransform>();
        PanelHello_Lose = OppPanel.FindChild("PanelHello_Lose").GetComponent<RectTransform>();
        ExpSlider = StatPanel.FindChild("Panel_Exp/Slider_Exp").GetComponent<Slider>();
        Text_LV = StatPanel.FindChild("Panel_Exp/Text_LV").GetComponent<Text>();
        Remarks = StatPanel.FindChild("Remarks").GetComponent<RectTransform>();
        foreach (RectTransform child in Remarks)
            child.gameObject.SetActive(false);
        Text_Score = StatPanel.FindChild("Panel_Score/Text_Score").GetComponent<Text>();
        ExitButton = StatPanel.parent.FindChild("ButtonExit").GetComponent<Button>();
        ExitButton.onClick.AddListener(UI.inst.fn_ResetToMainUI);
    }

    /// <summary>
    /// When true, IE_ShowEndPanel skips the HP, experience and remark steps and only shows the exit
    /// button.
    /// </summary>
    bool isFriendFight = false;
    /// <summary>
    /// Records the visible greeting panel in CurPanelHello, which Click_ReqBattleAffterTalk later
    /// locks, and snapshots the battle time for the quick-win remark.
    /// </summary>
    public void fn_SetWinLose(bool win_lose)
    {
        if (win_lose == true)
        {
            PanelHello_Win.gameObject.SetActive(true);
            PanelHello_Lose.gameObject.SetActive(false);
            CurPanelHello = PanelHello_Win;
        }
        else
        {
            PanelHello_Win.gameObject.SetActive(false);
            PanelHello_Lose.gameObject.SetActive(true);
            CurPanelHello = PanelHello_Lose;
        }
        BattleTime = MainManager.self.fn_GetBattleTime();
    }

    /// <summary>
    /// A newLV of 0 (the default) means no level-up happened.
    /// </summary>
    public void fn_SetExpParament(int oldExp, int newExp, int oldLV, int nextNewExp = 0, int newLV = 0)
    {
        OldExp = oldExp;
        OldLV = oldLV;
        NewExp = newExp;
        NextNewExp = nextNewExp;
        NewLV = newLV;
    }

    public void fn_SetParament_StaminaHP(int decSt, int decHp)
    {
        DecST = decSt;
        DecHP = decHp;
    }

    /// <summary>
    /// Only stores and logs the values. The rank and next-tier fields default to 0 and the new
    /// title to an empty string.
    /// </summary>
    public void fn_SetStatisticsParament(int matchMode, int oldScore, int newScore, int oldMin, int oldMax, int comboWin, string oldTitle, int rankUpDown = 0, int nextNewScore = 0, int nextNewMin = 0, int nextNewMax = 0, string newTitle = "")
    {
        MatchMode = matchMode;
        OldScore = oldScore;
        NewScore = newScore;
        Debug.Log("OldScore:" + OldScore + "  NewScore:" + NewScore);
        OldMin = oldMin;
        OldMax = oldMax;
        OldTitle = oldTitle;
        ComboWin = comboWin;
        RankUpDown = rankUpDown;
        NextNewScore = nextNewScore;
        NextNewMin = nextNewMin;
        NextNewMax = nextNewMax;
        NewTitle = newTitle;
    }

    /// <summary>
    /// hp is also kept in initHP and compared later with AVATAR.HeroHp for the untouched remark.
    /// heroID indexes MainManager.HeroIcon on this same GameObject.
    /// </summary>
    public void fn_SetHeroInfo(int sta, int hp, int heroID)
    {
        ST = sta;
        HP = hp;
        initHP = hp;
        Text_ST.text = ST.ToString();
        Text_HP.text = HP.ToString();
        HeroPic.sprite = base.GetComponent<MainManager>().HeroIcon[heroID];
    }

    public void fn_SetOppInfo(string oppHeroName, int oppLV, int heroID, string oppAvtName)
    {

        OppHeroPic.sprite = base.GetComponent<MainManager>().HeroIcon[heroID];
        OppAvtName = oppAvtName;
        Text_OppHeroName.text = oppAvtName;
        Text_OppLV.text = oppLV.ToString();
        OppLV = oppLV;
        // Strength is read from HeroSkillList at row heroID + 1 and parsed with int.Parse, so a
        // non-numeric entry makes it throw.
        OppStrength = int.Parse(JSonLoader.self.GetTableInfo(JSonLoader.self.HeroSkillList, heroID + 1, "strength").ToString());

        // Both lookups return -1 when the name is absent. The button is enabled only when the
        // opponent is neither a friend nor already has a pending request.
        bool isNotFriend = (UI.inst.AVATAR.HasFriendPos_byName(OppAvtName) == -1 && UI.inst.AVATAR.HasReqAddPos_byName(OppAvtName) == -1);

        Debug.Log(OppAvtName + "不是朋友isNotFriend:" + isNotFriend);
        AddFriendButton.interactable = isNotFriend;

    }

    /// <summary>
    /// Sends the request and then disables the button, so further clicks send nothing. The guard
    /// skips everything when UI.inst is missing.
    /// </summary>
    public void Click_ReqAddFriend()
    {
        if (UI.inst)
        {
            Debug.Log("请求好友:" + Text_OppHeroName.text);
            UI.inst.AVATAR.reqAddFriend(0, OppAvtName);
            AddFriendButton.interactable = false;
        }
    }


    /// <summary>
    /// Shows the chosen talk line, then disables every button in the current greeting panel and
    /// dims each label to alpha 0.2 so only one reply can be given. fn_SetWinLose must have set
    /// CurPanelHello first, and each label is taken from the button's first child.
    /// </summary>
    public void Click_ReqBattleAffterTalk(int tID)
    {
        TalkScript.fn_ShowTalk_Me(tID);

        Button[] Btns = CurPanelHello.GetComponentsInChildren<Button>();
        foreach (Button Btn in Btns)
        {
            Btn.interactable = false;
            Text label = Btn.transform.GetChild(0).GetComponent<Text>();
            label.color = new Color(label.color.r, label.color.g, label.color.b, 0.2f);
        }
    }

    /// <summary>
    /// Restores the pre-battle level text and experience bar on a 0 to 100 range, and hides the
    /// exit button until the animation ends.
    /// </summary>
    void fn_ResetBars()
    {
        Text_LV.text = Localization.Get("IDS_HEROINFO_Level") + " " + OldLV.ToString();
        fn_ResetSlider(ExpSlider, OldExp, 0, 100);
        ExitButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// waitTime passes after the greeting panel is chosen but before the music switches and the
    /// panel appears.
    /// </summary>
    public IEnumerator IE_ShowEndPanel(bool win_lose, float waitTime = 0)
    {
        fn_SetWinLose(win_lose);
        yield return new WaitForSeconds(waitTime);
        BG_BGM.self.fn_SwitchEndSound(win_lose);
        fn_ResetBars();
        Image_WinLose.sprite = Win_Lose_Sprites[win_lose ? 0 : 1];
        MainManager.self.EndPanel.SetActive(true);

        if (isFriendFight == false)
        {
            // The extra half-second pause happens only when there is a change to show.
            if (DecST != 0 || DecHP != 0)
            {
                yield return new WaitForSeconds(0.5f);
                fn_ShowHpDec();
            }
            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(IE_BarNumShow(ExpSlider, OldExp, NewExp));
            Debug.Log(ExpSlider.name + "  OldExp:" + OldExp + "  NewExp:" + NewExp);
            // On a level-up the bar first fills to NewExp, then the label switches to NewLV, the
            // bar resets to 0 and fills to NextNewExp. For example, OldExp 80, NewExp 100 and
            // NextNewExp 30 fill 80 to 100, then 0 to 30.
            if (NewLV > 0)
            {
                LevelUpQuestTips.self.Shell_ShowLevelUp(false);
                Text_LV.text = Localization.Get("IDS_HEROINFO_Level") + " " + NewLV.ToString();
                fn_ResetSlider(ExpSlider, 0, 0, 100);
                yield return StartCoroutine(IE_BarNumShow(ExpSlider, 0, NextNewExp));
                Debug.Log(ExpSlider.name + "  NextNewExp:" + NextNewExp);
            }
            if (win_lose == true)
            {
                yield return StartCoroutine(fn_ShowRemarks());
            }
        }


        // Reached on both paths, so the player can always leave once the sequence ends.
        ExitButton.gameObject.SetActive(true);
    }

    RectTransform Remarks;
    /// <summary>
    /// Builds an ordered list from Remarks children 0 to 5, then reveals the entries one after
    /// another, each waiting for the previous one. Children 0 (HP unchanged) and 1 (exactly 1 HP
    /// left) exclude each other. The other thresholds are BattleTime of at most 3, at least 30
    /// kills, at least 6 skill uses, and an opponent at least 5 levels or 3 strength above the
    /// player.
    /// </summary>
    public IEnumerator fn_ShowRemarks()
    {
        List<Transform> RemarksState = new List<Transform>();

        int curHp = UI.inst.AVATAR.HeroHp;
        if (curHp == initHP)
            RemarksState.Add(Remarks.GetChild(0));
        else if (curHp == 1)
            RemarksState.Add(Remarks.GetChild(1));

        if (BattleTime <= 3)
            RemarksState.Add(Remarks.GetChild(2));

        if (UI.inst.AVATAR.playerScript.KillNum >= 30)
            RemarksState.Add(Remarks.GetChild(3));

        if (UI.inst.AVATAR.playerScript.UseSkillNum >= 6)
            RemarksState.Add(Remarks.GetChild(4));

        // The player's strength uses CurHeroID_Base as the row, with no +1 added.
        int meStrength = int.Parse(JSonLoader.self.GetTableInfo(JSonLoader.self.HeroSkillList, UI.inst.AVATAR.CurHeroID_Base, "strength").ToString());
        if (OppLV - OldLV >= 5 || OppStrength - meStrength >= 3)
            RemarksState.Add(Remarks.GetChild(5));

        Debug.Log("ShowRemarks - curHp:" + curHp + "  initHP:" + initHP + "  BattleTime:" + BattleTime + "  KillNum:" + UI.inst.AVATAR.playerScript.KillNum + "  UseSkillNum:" + UI.inst.AVATAR.playerScript.UseSkillNum + "  OppLV-OldLV:" + (OppLV - OldLV) + "  OppStrength-meStrength:" + (OppStrength - meStrength));

        // The list index, not the child index, sets the vertical slot, so the earned remarks stack
        // without gaps.
        for (int i = 0; i < RemarksState.Count; i++)
        {
            Transform child = RemarksState[i];
            if (child != null)
            {
                yield return StartCoroutine(IE_ShowRemark(child, i));
            }
        }
    }

    /// <summary>
    /// Plays a sound and places the remark at y = i * -32, so the third one sits at -64. delay
    /// rises by 3 per second, so over about 0.33 s alpha goes from 0 to 1 and scale shrinks from 2
    /// to 1.
    /// </summary>
    public IEnumerator IE_ShowRemark(Transform remark, int i)
    {
        MainManager.self.fn_PlayGlobalSound(MainManager.self.Sound_Sharp);
        float delay = 0;
        CanvasGroup cg = remark.GetComponent<CanvasGroup>();
        cg.alpha = 0;
        remark.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, i * -32);
        remark.gameObject.SetActive(true);
        while (delay < 1)
        {
            delay = Mathf.Clamp01(delay + Time.deltaTime * 3);
            cg.alpha = delay;
            remark.localScale = Vector3.one * Mathf.Lerp(2, 1, delay);

            yield return null;
        }
    }

    Button ExitButton;
    /// <summary>
    /// When min equals max, min becomes 0 so the range is not empty. The label shows "value / max"
    /// below con_MaxScore and only the value at or above it.
    /// </summary>
    void fn_ResetSlider(Slider slider, float oldScore, float min, float max, Text Text_Num = null)
    {
        slider.minValue = min != max ? min : 0;
        slider.maxValue = max;
        slider.value = oldScore;
        if (Text_Num)
        {
            if (oldScore < UI.inst.AVATAR.con_MaxScore)
                Text_Num.text = ((int)oldScore).ToString() + " / " + max.ToString();
            else
                Text_Num.text = ((int)oldScore).ToString();
        }
    }

    IEnumerator IE_BarNumShow(Slider slider, float oldScore, float newValue, Text Text_Num = null)
    {
        // Without a label the bar moves 50 units per second, so 0 to 100 takes 2 seconds; with a
        // label it moves 10 units per second. The loop waits for an exact match, so newValue must
        // lie within the slider's range because Slider clamps its value.
        float speed = Text_Num != null ? 1 : 5;
        while (slider.value != newValue)
        {
            slider.value = Mathf.MoveTowards(slider.value, newValue, Time.deltaTime * 10 * speed);
            if (Text_Num)
            {
                Text_Num.text = ((int)slider.value).ToString() + " / " + slider.maxValue.ToString();
            }
            yield return null;
        }
    }
    /// <summary>
    /// Counts the score text toward newValue at 20 units per second; MoveTowards lands exactly on
    /// the target, which ends the loop.
    /// </summary>
    IEnumerator IE_NumShow(float oldScore, float newValue)
    {
        while (oldScore != newValue)
        {
            oldScore = Mathf.MoveTowards(oldScore, newValue, Time.deltaTime * 20);
            Text_Score.text = ((int)oldScore).ToString();
            yield return null;
        }
    }

    /// <summary>
    /// Floats each nonzero change at its label, offset half the label's height downward, white for
    /// stamina and red for HP, then adds it to the shown value. For example, ST 10 with DecST -2
    /// shows 8.
    /// </summary>
    void fn_ShowHpDec()
    {
        if (DecST != 0)
        {
            float y = Text_ST.transform.GetComponent<RectTransform>().sizeDelta.y * -0.5f;
            MainManager.self.Player1.TextNumScript.fn_NumTextShow(Text_ST.transform.position, new Vector2(0, y), Text2DMove.NumberColor.White, DecST, -1, 1.5f, string.Empty);
            ST += DecST;
            Text_ST.text = ST.ToString();
        }
        if (DecHP != 0)
        {
            float y = Text_HP.transform.GetComponent<RectTransform>().sizeDelta.y * -0.5f;
            MainManager.self.Player1.TextNumScript.fn_NumTextShow(Text_HP.transform.position, new Vector2(0, y), Text2DMove.NumberColor.Red_Normal, DecHP, -1, 1.5f, string.Empty);
            HP += DecHP;
            Text_HP.text = HP.ToString();
        }
    }

}
