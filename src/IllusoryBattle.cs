/*
 * Drives the end-of-battle result panel for the illusory mode. Widgets are cached once in Awake,
 * and pre-battle values come in through fn_SetHeroInfo, fn_SetExpParament and
 * fn_SetParament_StaminaHP. shell_ShowResult_Illusory then starts one coroutine that shows the
 * pre-battle state and animates each change in turn: stamina and HP, fragment fill, illusory HP,
 * power gain, experience, an optional level-up refill and, on a win, the remarks. The exit button
 * is enabled last. Each change is found by comparing the stored snapshot with fresh reads of the
 * avatar's defined properties.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;
using System.Collections.Generic;

public class IllusoryBattle : MonoBehaviour
{
    /// <summary>
    /// Set in fn_Init, so it points to the most recently awakened instance.
    /// </summary>
    public static IllusoryBattle self;

    public RectTransform SkimButton;
    Button ButtonExit;
	public RectTransform GameEndIllusory_Black;

	/// <summary>
	/// Filled by fn_SetExpParament; a NewLV of 0 skips the second experience fill in the result
	/// coroutine.
	/// </summary>
	public int OldExp, NewExp, NextNewExp;
	public int OldLV, NewLV;

    Text Text_ST, Text_HP;
    /// <summary>
    /// ST and HP are the displayed values that fn_ShowHpDec adds the deltas to; initHP keeps the
    /// starting HP so fn_ShowRemarks can detect an undamaged win.
    /// </summary>
    int ST, HP, initHP;
    /// <summary>
    /// DecST and DecHP are signed deltas added on display; BattleTime is read when the result
    /// coroutine starts and used by the remarks.
    /// </summary>
    int DecST, DecHP, BattleTime;

    Text Text_LV;
    Slider ExpSlider;

    /// <summary>
    /// Snapshot taken in fn_SetHeroInfo and compared after battle to work out the changes shown.
    /// </summary>
    int illPow, IllHP;
    int illPowMax = 100, IllHPMax = 10;
    Slider PowSlider;
    Text Text_POW, Text_AddPOW, Text_IllHp, Text_IllHpMax, Text_Content;
    Image Fragment, HeroPic; // 幻境碎片
    RectTransform Panel_IllPow, Remarks;
    Image Image_WinLose; //战胜失败标签

    void Awake()
    {
        fn_Init();
    }
    void fn_Init()
    {
        self = this;

        // Replaces the default cap with the entry from row 1 of the base settings table; int.Parse
        // throws if that entry is not an integer string, which stops the rest of the setup.
        illPowMax = int.Parse(JSonLoader.self.GetTableInfo
                               (JSonLoader.self.BaseSetting, 1, "IllusoryPowerMax").ToString());

        // Every widget is found by child path under the end panel; a renamed child makes FindChild
        // return null and the GetComponent call throw.
        RectTransform TopPanel = GameEndIllusory_Black.FindChild("TopPanel").GetComponent<RectTransform>();
        HeroPic = TopPanel.FindChild("HeroBG/HeroPic").GetComponent<Image>();
        Text_ST = TopPanel.FindChild("HeroBG/Text_St").GetComponent<Text>();
        Text_HP = TopPanel.FindChild("HeroBG/Text_Hp").GetComponent<Text>();
        Image_WinLose = TopPanel.FindChild("Image_WinLost").GetComponent<Image>();

        RectTransform StatPanel = GameEndIllusory_Black.FindChild("StatPanel").GetComponent<RectTransform>();
        ExpSlider = StatPanel.FindChild("Panel_Exp/Slider_Exp").GetComponent<Slider>();
        Text_LV = StatPanel.FindChild("Panel_Exp/Text_LV").GetComponent<Text>();

        ButtonExit = GameEndIllusory_Black.FindChild("ButtonExit").GetComponent<Button>();
        // Exit stays hidden until the result sequence finishes; clicking it returns to the main
        // UI.
        ButtonExit.gameObject.SetActive(false);
        ButtonExit.onClick.AddListener(UI.inst.fn_ResetToMainUI);

        RectTransform IllusoryPanel = GameEndIllusory_Black.FindChild("IllusoryPanel").GetComponent<RectTransform>();
        Text_IllHp = IllusoryPanel.FindChild("Text_IllHp").GetComponent<Text>();
        Text_IllHpMax = IllusoryPanel.FindChild("Text_IllHpMax").GetComponent<Text>();
        Text_Content = IllusoryPanel.FindChild("Text_Content").GetComponent<Text>();
        Panel_IllPow = IllusoryPanel.FindChild("Panel_IllPow").GetComponent<RectTransform>();
        Fragment = IllusoryPanel.FindChild("Fragment_Bottom/Fragment").GetComponent<Image>();
        Text_POW = Panel_IllPow.FindChild("Text_illPower").GetComponent<Text>();
        Text_AddPOW = Panel_IllPow.FindChild("Text_AddPower").GetComponent<Text>();
        PowSlider = Panel_IllPow.FindChild("Slider_Power").GetComponent<Slider>();

        // 战斗后台话
        Remarks = StatPanel.FindChild("Remarks").GetComponent<RectTransform>();
        // All remark children start hidden; fn_ShowRemarks chooses which ones to play.
        foreach( RectTransform child in Remarks)
        {
            child.gameObject.SetActive(false);
        }
    }

    void Start()
    {
    }

    /// <summary>
    /// nextNewExp and newLV default to 0, meaning no level-up. This must be called before the
    /// result coroutine reaches the experience step, which reads these fields.
    /// </summary>
    public void fn_SetExpParament(int oldExp, int newExp, int oldLV, int nextNewExp = 0, int newLV = 0)
    {
        OldExp = oldExp; OldLV = oldLV;
        NewExp = newExp;
        NextNewExp = nextNewExp; NewLV = newLV;
    }
    /// <summary>
    /// Restores the pre-battle look: level text and exp bar at the old values on a 0..100 scale,
    /// power bar at the snapshot with its text, exit hidden.
    /// </summary>
    void fn_ResetBars()
    {
        Text_LV.text = Localization.Get("IDS_HEROINFO_Level") + " " + OldLV.ToString();
        Debug.Log("fn_ResetBars  OldExp:" + OldExp);
        fn_ResetSlider(ExpSlider, OldExp, 0, 100);

        fn_ResetSlider(PowSlider, illPow, 0, illPowMax, Text_POW);

        ButtonExit.gameObject.SetActive(false);
    }

    /// <summary>
    /// When min equals max the minimum falls back to 0, so min 5 and max 5 give a 0..5 range. With
    /// a text, scores below the avatar's con_MaxScore show as "value / max", otherwise as the value
    /// alone.
    /// </summary>
    void fn_ResetSlider(Slider slider, float oldScore, float min, float max, Text Text_Num = null)
    {
        slider.minValue = min != max ? min : 0;
        slider.maxValue = max;
        slider.value = oldScore;

        if(Text_Num)
        {
            if(oldScore < UI.inst.AVATAR.con_MaxScore)
                 Text_Num.text = ((int)oldScore).ToString() + " / " + max.ToString();
            else Text_Num.text = ((int)oldScore).ToString(); 
        }

    }
    /// <summary>
    /// Moves the bar toward newValue at 10 units per second when a text is given, updating it as
    /// "value / max", and at 50 per second otherwise. The loop also ends once the bar hits its
    /// maximum, so a target above max stops at max; oldScore is not read.
    /// </summary>
    IEnumerator IE_BarNumShow(Slider slider, float oldScore, float newValue, Text Text_Num = null)
    {
        float speed = Text_Num ? 1 : 5;
        while (slider.value != newValue && slider.value < slider.maxValue)
        {
            slider.value = Mathf.MoveTowards(slider.value, newValue, Time.deltaTime * 10 * speed);
            if(Text_Num)
                Text_Num.text = ((int)(slider.value)).ToString() + " / " + slider.maxValue.ToString();
            yield return null;
        }
    }
    public void shell_ShowResult_Illusory(PlayerScript Winner, float waitTime = 1)
    {
        // A win is decided only by the winner's object being named Player1.
        bool win_lose = Winner.name.Equals("Player1");
        StartCoroutine(Wait_ShowResult_Illusory(win_lose, waitTime));
    }
 
    IEnumerator Wait_ShowResult_Illusory(bool win_lose, float waitTime)
    {
        // Read before the delay; fn_ShowRemarks uses it for the short-battle remark.
        BattleTime = MainManager.self.fn_GetBattleTime();

        yield return new WaitForSeconds(waitTime);

        Debug.Log("迷途幻境 结束战斗对话框  win_lose:" + win_lose + "  DecST:" + DecST);
        BG_BGM.self.fn_SwitchEndSound(win_lose);
        
        fn_SetGodText(win_lose);
        GameEndIllusory_Black.gameObject.SetActive(true);

        // The panel first shows the pre-battle values so the animations below start from them.
        fn_ResetBars();

        // Sprite index 0 is used for a win, 1 for a loss.
        Image_WinLose.sprite = BattleStatistics.self.Win_Lose_Sprites[win_lose ? 0 : 1];

        if (DecST != 0)
        {
            yield return new WaitForSeconds(0.5f);
            fn_ShowHpDec();
        }

        // Compares the fill set in fn_SetHeroInfo with the current fragment value.
        float oldHPFrag = Fragment.fillAmount;
        float newHPFrag = GetIllHPFragment();
        if (oldHPFrag != newHPFrag)
        {
            yield return new WaitForSeconds(0.5f);
            // A target of 0 is animated up to full instead of down, and the bar is cleared further
            // below; for example, a fill of 0.8 rises to 1 at one unit per second, then resets to
            // 0.
            if (newHPFrag == 0)
                newHPFrag = 1f;
               
            while (Fragment.fillAmount != newHPFrag)
            {
                Fragment.fillAmount = Mathf.MoveTowards(Fragment.fillAmount, newHPFrag, Time.deltaTime);
                yield return null;
            }
        }

        // Compares current illusory HP with the snapshot from fn_SetHeroInfo.
        if( GetIllHP() - IllHP != 0)
        {
            yield return new WaitForSeconds(0.5f);
            fn_ShowIllHpDec();
        }
        
        Text_IllHpMax.text = "/" + GetIllHPMax().ToString();
        
        // Clears a bar that ended full, whether it was driven there from a 0 target or the new
        // value was exactly 1.
        if ( newHPFrag == 1)
        {
            Fragment.fillAmount = 0;
        }
        yield return new WaitForSeconds(0.5f);
        int newPower = GetIllPower();
        // Shows the gain against the snapshot, then animates the power bar; a snapshot of 40 and a
        // current value of 55 show "+ 15" and move the bar from 40 to 55.
        fn_ShowAddPower(newPower - illPow);
        yield return StartCoroutine(IE_BarNumShow(PowSlider, illPow, newPower, Text_POW));


        // 经验条国际惯例
        yield return StartCoroutine(IE_BarNumShow(ExpSlider, OldExp, NewExp));
        Debug.Log( ExpSlider.name+"  OldExp:" + OldExp + "  NewExp:" + NewExp);
        
        // On a level-up the level text switches to NewLV and the bar restarts from 0 to fill to
        // NextNewExp.
        if(NewLV > 0)
        {
            LevelUpQuestTips.self.Shell_ShowLevelUp(false);

            Text_LV.text = Localization.Get("IDS_HEROINFO_Level") + " " + NewLV.ToString();

            fn_ResetSlider(ExpSlider, 0f, 0, 100);
            yield return StartCoroutine(IE_BarNumShow(ExpSlider, 0, NextNewExp));
            Debug.Log(ExpSlider.name + "  NextNewExp:" + NextNewExp);
        }


        // Remarks play only after a win, and the exit button appears only once they have all
        // finished.
        if (win_lose)
        {
            yield return StartCoroutine(fn_ShowRemarks());
        }
        ButtonExit.gameObject.SetActive(true);
    }

    void fn_SetGodText(bool win_lose)
    {
        // The power panel is visible only when the first map parameter is 0.
        Panel_IllPow.gameObject.SetActive(UI.inst.AVATAR.MapParamArray[0] == 0);

        if (win_lose)
        {
            int spID = UI.inst.AVATAR.SpID;
            // spID indexes the table below directly, so it must be 1..6 here; any larger value
            // other than 100 throws IndexOutOfRangeException.
            if (UI.inst.AVATAR.MapParamArray[6] == 7 && spID > 0 && spID != 100)
            {
                int[] copperBySpID = { 0, 6, 7, 8, 10, 12, 15 };

                // Appends the table entry for spID; for example, spID 3 appends 8.
                Text_Content.text = Localization.Get("IDS_ILLUSORY_CopperText") + copperBySpID[spID] ;

            }
            else
            {
                Text_Content.gameObject.SetActive(false);
            }

            
        }
        else
        {
            Text_Content.gameObject.SetActive(false);
        }
    }

   
    /// <summary>
    /// 幻境属性
    /// </summary>
    /// <returns></returns>
    int GetIllPower()
    {
        // Reads the avatar property and truncates it to int; the two getters below work the same
        // way.
        return (int)UI.inst.AVATAR.getDefinedProperty("illusoryPower");
    }
    int GetIllHP()
    {
        return (int)UI.inst.AVATAR.getDefinedProperty("illusoryHP");
    }
    int GetIllHPMax()
    {
        return (int)UI.inst.AVATAR.getDefinedProperty("illusoryMaxHP");
    }
    float GetIllHPFragment()
    {
        // Fill is the per-fragment step from RandomMap times the fragment count; a step of 0.25
        // with 3 fragments gives 0.75.
        return RandomMap.self.PerHPFragment * ((int)UI.inst.AVATAR.getDefinedProperty("illusoryHPFragment"));
    }

    /// <summary>
    /// Takes the pre-battle snapshot that the result sequence compares against, so it must run
    /// before the result is shown. HP comes from the current hero's info, and the icon is taken
    /// from the MainManager on this object, indexed by hero ID minus 1.
    /// </summary>
    public void fn_SetHeroInfo(int sta)
    {
        ST = sta;
        HP = UI.inst.AVATAR.fn_GetListInfo_Hero(UI.inst.AVATAR.CurHeroID_Base)["HeroHp"];
        initHP = HP;

        Text_ST.text = ST.ToString();
        Text_HP.text = HP.ToString();
        HeroPic.sprite = GetComponent<MainManager>().HeroIcon[UI.inst.AVATAR.CurHeroID_Base - 1];

        illPow = GetIllPower();
        IllHP = GetIllHP();
        IllHPMax = GetIllHPMax();
        Text_IllHp.text = IllHP.ToString();
        Text_IllHpMax.text = "/" + IllHPMax.ToString();
       
        Fragment.fillAmount = GetIllHPFragment();

        Text_AddPOW.gameObject.SetActive(false);
    }

    /// <summary>
    /// Stores signed deltas that fn_ShowHpDec adds to the displayed values, so a decrease arrives
    /// as a negative number.
    /// </summary>
    public void fn_SetParament_StaminaHP(int decSt, int decHp)
    {
        Debug.Log("decSt:" + decSt + "  decHp:" + decHp);
        DecST = decSt;
        DecHP = decHp;
    }

    // 体力血量变化
    void fn_ShowHpDec()
    {
        if(DecST != 0)
        {
            // The floating number starts half the text's height below the text's position.
            float offsetY = Text_ST.transform.GetComponent<RectTransform>().sizeDelta.y * -0.5f ;
            MainManager.self.Player1.TextNumScript.fn_NumTextShow(Text_ST.transform.position, new Vector2(0, offsetY), Text2DMove.NumberColor.White, DecST);
            ST += DecST;
            Text_ST.text = ST.ToString();
        }
        if (DecHP != 0)
        {
            float offsetY = Text_HP.transform.GetComponent<RectTransform>().sizeDelta.y * -0.5f;
            MainManager.self.Player1.TextNumScript.fn_NumTextShow(Text_HP.transform.position, new Vector2(0, offsetY), Text2DMove.NumberColor.Red_Normal, DecHP);
            HP += DecHP;
            Text_HP.text = HP.ToString();
        }
        
    }

    void fn_ShowIllHpDec()
    {
        int curIllHP = GetIllHP();
        // Signed change since the fn_SetHeroInfo snapshot; a drop appears as a negative number.
        int Dec = curIllHP - IllHP;

        if (Dec != 0)
        {
            float offsetY = Text_IllHp.transform.GetComponent<RectTransform>().sizeDelta.y * -0.5f;
            MainManager.self.Player1.TextNumScript.fn_NumTextShow(Text_IllHp.transform.position, new Vector2(0, offsetY), Text2DMove.NumberColor.Red_Normal, Dec);
            Text_IllHp.text = curIllHP.ToString();
        }
    }

    void fn_ShowAddPower(int DecPW)
    {
        if (DecPW != 0)
        {
            // With a zero change the text stays hidden, as set in fn_SetHeroInfo.
            Text_AddPOW.text = "+ " + DecPW;
            Text_AddPOW.gameObject.SetActive(true);
        }
    }

    #region Boss 先手
    public void fn_ShowBossSkim()
    {
        int spid = UI.inst.AVATAR.SpID;
        // spID 0 and 100 hide the button; any other value shows it with the localized text named
        // by LevelAffect.
        if (spid == 0 || spid == 100)
        {
            SkimButton.gameObject.SetActive(false); return;
        }
        else
        {
            SkimButton.gameObject.SetActive(true);
            SkimButton.FindChild("Smear/Text").GetComponent<Text>().text = Localization.Get(LevelAffect.self.affectText);
        }
    }
    #endregion

    IEnumerator fn_ShowRemarks()
    {
        // Child indexes: 0 for ending undamaged, 1 for ending at 1 HP (only checked when not
        // undamaged), 2 for battle time of at most 3, 3 for at least 30 kills, 4 for at least 6
        // skill uses.
        List<Transform> RemarksState = new List<Transform>();

        #region 加入后台话
        int curHp = UI.inst.AVATAR.playerScript.HitPoint;
        if ( curHp == initHP)
        {
            RemarksState.Add(Remarks.GetChild(0)); //未受到伤害
        }
        else if(curHp == 1)
        {
            RemarksState.Add(Remarks.GetChild(1)); //HP<=1 
        }
     
        if( BattleTime <= 3)
        {
            RemarksState.Add(Remarks.GetChild(2));
        }

        if (UI.inst.AVATAR.playerScript.KillNum >= 30)
        {
            RemarksState.Add(Remarks.GetChild(3));
        }

        if (UI.inst.AVATAR.playerScript.UseSkillNum >= 6)
        {
            RemarksState.Add(Remarks.GetChild(4));
        }

        Debug.Log("ShowRemarks - curHp:" + curHp + "  initHP:" + initHP + "  BattleTime:" + BattleTime
                + "  KillNum:" + UI.inst.AVATAR.playerScript.KillNum 
                + "  UseSkillNum:" + UI.inst.AVATAR.playerScript.UseSkillNum);

        #endregion

        // Plays the chosen remarks one after another, passing each one's position in this list
        // rather than its child index.
        for (int i = 0; i < RemarksState.Count; i++)
        {
            Transform child = RemarksState[i];
            if (child != null)
            {
                yield return StartCoroutine(BattleStatistics.self.IE_ShowRemark(child, i));
            }
        }

    }
}
