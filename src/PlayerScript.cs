using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using LitJson;
using System.Collections;
using System.Collections.Generic;

//角色脚本-----------------------------
public partial class PlayerScript : MonoBehaviour
{
    #region --- 常量数据定义 ---
    public static int LISTNUM_X = 6;
    public static int LISTNUM_Y = 6;
    public static int PreIncenseTime = 20;
    const int SkillIconID_ShuFu = 22;
    const int SkillIconID_XinCheng = 23;
    const int SkillIconID_ZhenShe = 21;
    const int RenTu_CellPow = 20;
    private Animator Anim;//动画播放器
    [HideInInspector]
    public AnimState CurAnimState;
    private void fn_SetHeroAnimInit()
    {
        Anim = HeroTrans.FindChild("HeroParent").GetComponent<Animator>();
        // Clears attack triggers left pending from before, so a reinitialised hero does not start
        // with an attack.
        Anim.ResetTrigger("AttackTrigger");
        Anim.ResetTrigger("InvertAttackTrigger");
        // The lose animation must keep playing; forcing Idle here would cut it off when the hero
        // is set up again after a loss.
        if (!Anim.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.ZhuJiang_Lose")) //该动画需要强制播放
        {
            fn_SetAnimState(AnimState.Idel);
        }
    }
    /// <summary>
    /// 设置动画状态
    /// </summary>
    public void fn_SetAnimState(AnimState animState)
    {
        if (Anim)
        {
            AnimatorStateInfo animInfo = Anim.GetCurrentAnimatorStateInfo(0);
            switch (animState)
            {
                case AnimState.Idel:
                    Anim.SetInteger("State", 0);
                    break;
                case AnimState.Attack:
                    // Attack triggers fire only from the idle state. A trigger set during another
                    // state would stay pending and fire later at the wrong moment.
                    if (animInfo.IsName("Base Layer.ZhuJiang_Idel"))
                        Anim.SetTrigger("AttackTrigger");
                    break;
                case AnimState.InvertAttack:
                    if (animInfo.IsName("Base Layer.ZhuJiang_Idel"))
                        Anim.SetTrigger("InvertAttackTrigger");
                    break;
                case AnimState.Lose:
                    Anim.SetInteger("State", 1);
                    break;
            }
            // CurAnimState records the requested state even when the trigger was skipped, so it
            // can differ from what the Animator actually shows.
            CurAnimState = animState;
        }
    }

    public void fn_SetMoveNum(int value)
    {
        MoveNum = value;
        // Changing the move count recalculates right away whether the hero can move, and updates
        // the display to match.
        fn_HeroMovableShow(fn_TestHeroMoveble());
    }
    #endregion

    #region --- 角色属性定义 ---
    /// <summary>//这两个ID是相同的
    /// HeroID_Battle AVATAR.HeroID_Battle
    /// </summary>
    public KBEngine.Avatar AVATAR;
    public bool ActivePlayer;
    /// <summary>
    /// 允许自己行动的属性
    /// </summary>
    public bool GetSet_ActivePlayer{
        get{
            return ActivePlayer;
        }
        set{
            ActivePlayer = value;
        }
    }

    // 当前将领所有士兵存放集合
    public Dictionary<int, SoldierScript> SoldiersSets = new Dictionary<int, SoldierScript>();
    /// <summary>
    /// 停留或攻击震屏 ,判断是否有效触屏
    /// </summary>
    private float InitTouchPosY = -1;
    [HeaderAttribute("Players")]
    public MainManager MainScript;
    private Transform Player;
    private Transform oppPlayer;
    public PlayerScript oppScript;
    public Transform GroupLink;
    public Text2DMove TextNumScript;
    public RectTransform ComboRect;
    public Transform PickFrame;
    private Transform PickFrame_Row;
    private Transform PickFrame_Column;
    public bool MouseDown;
    public OperaMode operaMode;
    [HeaderAttribute("Blocks")]
    public BlockScript[,] Blocks;
    [HeaderAttribute("Blocks")]
    public BlockScript[,] oppBlocks;
    private Transform PickBlock_1;
    private Transform PickBlock_2;
    public Transform Barrack;
    public Transform BattleLine;
    public Transform[] SoldierLibrary;

    // 英雄计算 ================================
    [HeaderAttribute("Hero")]
    public MainManager.CountryName Country;
    public Text Text_HeroName;
    public Image Img_HeroPic;
    public Image Img_EquipPic;
    [HideInInspector]
    public Sprite EmptySlotSprite;//空装备图标
    public Image Text_HeroMoveGem;
    public Transform HeroTrans;
    private float HeroInitZ;
    public Material Mtl_HeroPiFeng;
    private Color HeroInitColor;
    public int HeroPos1 = 2;
    public int HeroPos2 = 3;
    public PlayerHero playerHero = PlayerHero.秦始皇;

    public int HitPoint;
    public int HitPoints_Max;
    public Text Text_HitPoint;
    public Text Text_ActionPoint;
    public int ActionPoints;

    public RectTransform InjuredLight;
    public RectTransform Icon_TanHao;
    public RectTransform InfoShow_Player;
    public RectTransform InfoShow_Soldier;

    private int MoveNum;
    public RectTransform DragArrow;      //指示箭头
    private float DragArrowOrgW;
    [HideInInspector]
    public int IncenseNum;
    [HideInInspector]
    public EventSystem EvtSys;
    [HideInInspector]
    public int spaceType;
    private bool isNextAddAP;
    public GameObject AttackArrow;
    private float SliderAmount;
    private bool TouchOK;
    private bool Attackable;
    private float curHeroDamageColorValue;
    private float ClickTolerance_Time = 0f;
    private int DoubleClickCount = 0;
    private FX_Hole skl_FrontHole;

    /// <summary>
    /// 霸主之力
    /// </summary>
    public int ForceValue;
    private int Force_Max;
    public Slider Sld_Force;            // 霸主之力 滑动条
    public Text CurForceText;           // 霸主之力 当前值 text component
    public Text MaxForceText;           // 霸主之力 最大值 text component
    private bool isHasForceAbility;                       //该英雄是否拥携带霸主之力主动技能
    private bool isHPShowLoop;          // 生命加减动画
    private bool HeartJump;
    private bool isAPShowLoop;          // 行动加减点动画

    //军械===============
    [HeaderAttribute("Equips")]
    public GameObject Icon_Shield;     //护盾显示
    private Text ShieldHPText;
    [HideInInspector]
    public int ShieldHP;
    private Vector3 WallBasePos;
    public GameObject PS_LightWall;
    private bool HasWarning;
    private bool isDanger;
    public PlayerEquip playerEquip;
    public PlayerEquip playerEquip2;

    private JsonData HeroEquipData;

    //附兵===============
    [HeaderAttribute("SupplySoldiers")]
    public RectTransform Text_SupplySoldiers;
    public GameObject Button_CallForHel_Parent;
    public Text SkillDragText;
    public GameObject Button_BarrackSpare;
    private List<object> WD_BattleSupplySoldiers;
    private int ExdSupplyNum;
    private bool isStartEndSupply;

    [HideInInspector]
    public bool isLoopBehavior;//连续操作状态
    private bool isAttackDone;
    private float AttackDelay = 0.44f;
    public List<SoldierScript> AttackSoldiers = new List<SoldierScript>();
    // WD 技能属性---------------------------------
    private int ErrorCount;
    [HideInInspector]
    public int BufferCount;
    private bool skl_HeroIsUseXC;
    private int skl_XC_RoundNum;
    private int skl_SkillSealRound;
    public RectTransform Rect_SealLock;
    private int skl_BindHeroRound;
    public Transform Panel_RenTu;
    /// <summary>
    /// 是否使用 忍 图
    /// </summary>
    [HideInInspector]
    public bool UsingRenTu;
    public int LastPower;
    private int RenTu_Pow;

    // 技能 =====================--
    [HeaderAttribute("Skills")]
    public Button_Skill SkillButtonScript;
    public GameObject BT_ConerR;                //右下角的按钮
    private Text Text_FreezeRound;
    public GameObject BT_Power;                 //右下角的能量槽按钮
    private RectTransform Rect_PowerBar;
    private RectTransform Rect_AddPowerText;
    private Text Text_SkillConsume;
    private Text Text_PowerCur;
    private Text Text_PowerMax;
    private bool isLoopAddPower;
    private Vector2 SkillTalk_OrgPos;
    public HeroTalk TalkScript;

    // 技能数据--------------------------
    private int SkillConsume;
    private int SkillConsume_Org;
    public int UseSkillNum;//本局角色点击技能图标显示技能详细的次数
    [HideInInspector]
    public int SkillFreezeRound;    //技能冷却时间
    private int SkillFreezeRound_Max;
    private int SkillNum;
    private bool Click_Drag;    //技能的类型
    private bool isSkillPowerMode;      //能量控制模式
    public int SkillPower;
    private int SkillPower_Max;
    private bool isSkillMode;//技能状态
    private bool isCallHelpPosMode;//技能状态
    private int FarMoveNum;
    public int SkillLimitSoldierLV = 3;
    [HideInInspector]
    public int MaxSkillNum = 1;
    private int pickOne_DragTow = 1;


    // 技能执行脚本
    public HeroClass.Skill_Base SkillScript;

    /// <summary>
    /// 技能描述
    /// </summary>
    public JsonData HeroSkillData;
    public Animation SkillTextAnim;
    public Transform Ref_Trail;
    public int AttackHeroOderID;
    [HideInInspector]
    public int KillNum;

    #region ---  定义 摄像机相关  ---
    public Camera mainCamera;
    public Camera battleCamera;
    #endregion
    #region --- 材质贴图 带选中表示颜色属性的定义--
    //行动方格，可移动的地方用小格子表示并设置精灵！  内存开销！
    public Transform MoveObject;           //限定区域移动阵营方格
    #endregion
    #region --- 临时位置对象变量 ---
    public Transform CheckObject;
    #endregion

    #endregion

    #region --- 兵粮相关 ---
    [HeaderAttribute("Skill_Other")]
    public Transform[] HeroBuffers = new Transform[4];
    // 背水找零 相关访问的SoldierSlotNum值

    private int SoldierSlotNum = 3;
    #endregion

    #region --- 文件行为 集合数据 ---
    // 连击相关数据 ===========================
    // 连击数据 声明
    private int ComboNum = -1;
    private bool[] ConnectDone = new bool[36];
    private int[] CrossStatus = new int[36];
    private int[] LineConnect = new int[6];
    public BlockScript[] slfBlocks = new BlockScript[42];
    // 计时器定义
    private ArrayList PowerBowArray = new ArrayList();
    // 计时器定义2
    private ArrayList PowArray = new ArrayList();
    private bool isFirst = true; //是否第一次出去动画检测
    private Dictionary<int, int> DecHpDict_Lao = new Dictionary<int, int>();
    // WD 数据保存 ==============
    private Dictionary<int, int[]> WD_SyncHeroFc = new Dictionary<int, int[]>();
    private Dictionary<int, int[]> WD_SyncHeroHp = new Dictionary<int, int[]>();
    private Dictionary<int, int> WD_SyncHeroAp = new Dictionary<int, int>();
    private Dictionary<int, int[]> WD_SyncHeroPw = new Dictionary<int, int[]>();
    // 各阶段数据变量声明 （HP）
    private List<int> HPArray = new List<int>();
    // 各阶段数据变量声明 （AP）
    private List<int> APArray = new List<int>();
    // 行为序列数据存储 Base2层   （当无法续建时先清除Base1层，并对Base0赋值）
    public List<object> WD_BehaviorSequence = new List<object>();            // 后台专属数据 ;
    // 格子文字 积累保存 ==============
    private Dictionary<int, List<object>> WD_BlocksResultData = new Dictionary<int, List<object>>();

    private Dictionary<int, Dictionary<int, Dictionary<string, int>>> WD_OperateResultList = new Dictionary<int, Dictionary<int, Dictionary<string, int>>>();
    private int backOID = -100;
    // 队伍的结算数据   key:（播放时的阵营队伍ID）  必须返回KEY1
    private Dictionary<int, List<Dictionary<int, int>>> WD_FroutOrder_AverageHP = new Dictionary<int, List<Dictionary<int, int>>>();
    // 队伍等待时间
    private Dictionary<int, List<object>> WD_TeamWaitTime = new Dictionary<int, List<object>>();
    #endregion

    #region ---  系统方法  ---
    // Use this for initialization
    void Awake()
    {
        Player = transform;
        oppPlayer = oppScript.transform;
        fn_InitPickFrame();
        DragArrowOrgW = DragArrow.sizeDelta.x;
        EvtSys = EventSystem.current;
        Awake_SetSkillUI();
        Img_HeroPic.enabled = false;
        Text_HitPoint.enabled = false;
        // The equip image's starting sprite is kept as the empty-slot icon, which is put back on
        // reconnect.
        EmptySlotSprite = Img_EquipPic.sprite;
        // A fresh empty object is made per player and named after it, to hold the movement cells
        // for this side.
        MoveObject = new GameObject().transform;
        MoveObject.name = Player.name + "_MoveObject";
    }

    public void fn_RoundObjectShow(bool OnOff)
    {
        if (!OnOff)
        {
            // At round end the action points display is reset to 0 and the reserve button is
            // hidden.
            Text_ActionPoint.text = "0";
            fn_ActiveBarrackSpareBtn(false);
        }
        // The opponent's action text is shown only when the avatar for this side is not the local
        // player.
        if (OnOff && !AVATAR.isPlayer())
        {
            StartCoroutine(MainScript.IE_ShowOppActionText());
        }
        // Only the Player1 side manages the call-for-help button when a round starts or ends.
        if (fn_isPlayer1())
        {
            fn_SetCallHelpButton_Init();
            fn_ActiveCallHelpBtn(OnOff);
        }
    }
    public void fn_ViewObjectShow(bool OnOff)
    {
        MainScript.Burner.SetActive(OnOff);
        fn_ActiveCallHelpBtn(OnOff);
        fn_ActiveBarrackSpareBtn(OnOff);
    }

    /// <summary>视野RefText显示
    /// 
    /// </summary>
    public void fn_ViewTextNumHide()
    {
        foreach(Transform trans in MainScript.TextNum_Parent)
        {
            trans.gameObject.SetActive(false);
        }
    }
    public void fn_ActiveCallHelpBtn(bool OnOff)
    {
        // The button only shows if the current hero has the call-for-help ability (ability type 4)
        // with a value above zero; otherwise nothing is changed and the button keeps its current
        // state.
        bool isActiveCall = AVATAR.List_Hero.Count > 0 && AVATAR.GetHeroInfoDict((int)playerHero)[AVATAR.GetAbilityName_ByType(4)] > 0;
        if (Button_CallForHel_Parent == null || !isActiveCall)
            return;
        if (OnOff)
            fn_CallHelpBtn_Follow();
        bool isNotCallHelp = (int)AVATAR.getDefinedProperty("callForHelpUsed") == 0;
        UnityEngine.Debug.Log("callForHelpUsed  OnOff:" + OnOff + "  " + (int)AVATAR.getDefinedProperty("callForHelpUsed") + "  Ability_CallHelp:" + AVATAR.List_Hero[AVATAR.fn_GetListPosID_Hero((int)playerHero)][AVATAR.GetAbilityName_ByType(4)] + "  Ability_CallHelpPos:" + AVATAR.List_Hero[AVATAR.fn_GetListPosID_Hero(AVATAR.CurHeroID_Base)][AVATAR.GetAbilityName_ByType(5)] + "  isActiveCall:" + isActiveCall);
        // The button needs more than 1 hero HP, an unused call-for-help, and at least one empty
        // cell in the hero's front columns.
        Button_CallForHel_Parent.SetActive(OnOff && Button_CallForHel_Parent != null && AVATAR.HeroHp > 1 && isActiveCall && isNotCallHelp&& Check_HeroFrontHasEmpty());
    }
    /// <summary>
    /// 主将是否前置还有空位
    /// </summary>
    /// <returns></returns>
    bool Check_HeroFrontHasEmpty()
    {
        for (int x = HeroPos1; x <= HeroPos2; x++)
        {
            for (int y = 0; y < LISTNUM_Y; y++)
            {
                // Returns on the first empty cell found in the hero's two columns.
                if (Blocks[x, y].soldierScript == null)
                    return true;
            }
        }
        return false;
    }
    void fn_ActiveBarrackSpareBtn(bool OnOff)
    {
        UnityEngine.Debug.Log(Player.name + "  fn_ActiveBarrackSpareBtn:" + OnOff + "  " + AVATAR.getDefinedProperty("reserveSpareUsed") + "  " + AVATAR.getDefinedProperty("reserveSpareUsed") + "  playerHero:" + playerHero);
        if (Button_BarrackSpare == null)
            return;
        bool isActiveSpare = AVATAR.List_Hero.Count > 0 && AVATAR.GetHeroInfoDict((int)playerHero)[AVATAR.GetAbilityName_ByType(3)] > 0;
        // Here a reserveSpareUsed value of 1 allows the button, so 1 means the reserve is still
        // open, not that it has been used.
        bool isNotOpenSpare = (int)AVATAR.getDefinedProperty("reserveSpareUsed") == 1;
        bool HasSpare = (int)AVATAR.getDefinedProperty("reserveSpare") > 0;
        // The reserve button appears only when the barrack holds no soldiers.
        Button_BarrackSpare.SetActive(OnOff && isNotOpenSpare && isActiveSpare && HasSpare && fn_GetBarrackSoldiersCount() == 0);
    }
    /// <summary>
    /// 是否为1位置玩家
    /// </summary>
    /// <returns></returns>
    public bool fn_isPlayer1()
    {
        // The side is identified by the GameObject name, so renaming "Player1" in the scene
        // changes this result.
        return Player.name.Equals("Player1");
    }

    /// <summary>
    /// 设置自己和对手的信息显示
    /// </summary>
    public void fn_SetHeroInfoShow()
    {
        string soldierStr = string.Empty;
        // Space for five troop names; a SoldierLibraryID list longer than five would overflow this
        // array.
        string[] soldiers = new string[5];
        for (int i = 0; i < AVATAR.SoldierLibraryID.Count; i++)
        {
            string soldierName = JSonLoader.self.GetTableInfo(JSonLoader.self.HeroSoldierList, AVATAR.SoldierLibraryID[i], "simName").ToString();
            soldierStr += soldierName;
            soldiers[i] = soldierName;
        }
        Transform TitelInfoShow_Parent = MainScript.TitleScript.transform.FindChild(fn_isPlayer1() ? "TitelInfoShow_me" : "TitelInfoShow_opp");
        string HeroName = JSonLoader.self.GetTableInfo(JSonLoader.self.HeroSkillList, (int)playerHero, "heroName").ToString();
        UI.fn_SetTextKey(TitelInfoShow_Parent.FindChild("Img_HeroName/Text_HeroName"), HeroName);
        TitelInfoShow_Parent.FindChild("Text_PlayerName").GetComponent<Text>().text = AVATAR.avatarName;
        // With no equipment, the "none" text key is shown instead of a table lookup.
        string str2 = (int)playerEquip > 0 ? JSonLoader.self.GetTableInfo(JSonLoader.self.HeroEquipList, (int)playerEquip, "equipName").ToString() : "IDS_GENERAL_None";
        UI.fn_SetTextKey(TitelInfoShow_Parent.FindChild("Img_Equip/Text_EquipName"), str2);
        UI.fn_SetExtText(TitelInfoShow_Parent.FindChild("Img_Soldier/Text_Soldiers"), soldiers[0], soldiers[1], soldiers[2], soldiers[3], soldiers[4]);
        TitelInfoShow_Parent.FindChild("Img_Wins/Text_WinsNum").GetComponent<Text>().text = AVATAR.getDefinedProperty("winCountC").ToString();
        TitelInfoShow_Parent.FindChild("HeroGroup/HeroPic").GetComponent<Image>().sprite = MainScript.HeroIcon[(int)playerHero - 1];
        if ((int)playerEquip != 0)
            TitelInfoShow_Parent.FindChild("HeroGroup/EquipBG/Icon_Equip").GetComponent<Image>().sprite = MainScript.EquipIcon[(int)playerEquip - 1];
        int HeroLevel = (int)AVATAR.getDefinedProperty("heroLevel");
        if (fn_isPlayer1())
        {
            // Player1 works on a clone of the info panel, moved to y = -688. InfoShow_Player then
            // points to the clone, so later writes go to the copy.
            RectTransform rect = Instantiate(InfoShow_Player.gameObject).GetComponent<RectTransform>();
            rect.SetParent(InfoShow_Player.parent);
            rect.anchoredPosition = new Vector2(InfoShow_Player.anchoredPosition.x, -688f);
            InfoShow_Player = rect;
            
            Dictionary<string, int> Team_Hero_Dict = AVATAR.fn_GetListInfo_Hero(AVATAR.CurHeroID_Base);
            // Player1 shows the level of the current team hero rather than the avatar's heroLevel
            // property.
            HeroLevel = Team_Hero_Dict["Level"];
            UnityEngine.Debug.Log(">>>>>> fn_SetHeroInfoShow:  Stamina:" + Team_Hero_Dict["Stamina"] + "  HeroHp:" + Team_Hero_Dict["HeroHp"] + "  HeroID:" + AVATAR.CurHeroID_Base);
            // Space types 4 and 5 use the IllusoryBattle statistics; all others use
            // BattleStatistics.
            if (spaceType != 4 && spaceType != 5)
                MainScript.GetComponent<BattleStatistics>().fn_SetHeroInfo(Team_Hero_Dict["Stamina"], Team_Hero_Dict["HeroHp"], AVATAR.CurHeroID_Base - 1);
            else
                MainScript.GetComponent<IllusoryBattle>().fn_SetHeroInfo(Team_Hero_Dict["Stamina"]);
        }
        else
        {
            MainScript.GetComponent<BattleStatistics>().fn_SetOppInfo(Text_HeroName.GetComponent<Text>().text, HeroLevel, (int)playerHero - 1, AVATAR.avatarName);
        }

        // 主武将以外的武将显示 =================== 
        UnityEngine.Debug.Log(InfoShow_Player + "  " + HeroSkillData);
        InfoShow_Player.FindChild("Text_HeroName").GetComponent<Text>().text = Text_HeroName.text;
        UI.fn_SetTextKey(InfoShow_Player.FindChild("Text_SkillName"), HeroSkillData["skillName"].ToString());
        UI.fn_SetTextKey(InfoShow_Player.FindChild("Text_SkillIntroduce"), HeroSkillData["skillIntroduce"].ToString());
        UI.fn_SetTextKey(InfoShow_Player.FindChild("Text_EquipName"), str2);
        // HeroEquipData is only loaded for equipment IDs above zero, so it is read only when
        // equipment is set.
        if ((int)playerEquip != 0)
            UI.fn_SetTextKey(InfoShow_Player.FindChild("Text_EquipIntroduce"), HeroEquipData["equipIntroduce"].ToString());
        UI.fn_SetExtText(InfoShow_Player.FindChild("Text_Soldiers"), soldiers[0], soldiers[1], soldiers[2], soldiers[3], soldiers[4]);
        InfoShow_Player.FindChild("Text_HeroLV").GetComponent<Text>().text = HeroLevel.ToString();
    }

    void fn_OpenSoldierInfo(SoldierScript.SoldierType soldierType)
    {
        MainScript.fn_PlaySound(MainScript.Sound_Click);
        // Soldier type enums are 0-based, while the soldier table rows start at 1.
        int TableID = (int)soldierType + 1;
        JsonData jd = JSonLoader.self.GetTableRow(JSonLoader.self.HeroSoldierList, TableID);
        RectTransform Text_Special = InfoShow_Soldier.FindChild("ScrollParent/Text_Special").GetComponent<RectTransform>();
        Text Text_Restrain = InfoShow_Soldier.FindChild("Text_Restrain").GetComponent<Text>();
        UI.fn_SetExtText(InfoShow_Soldier.FindChild("Text_Title"), jd["name"].ToString(), "IDS_SOLDIERINFO_TeXing", string.Empty, string.Empty, string.Empty);
        UI.fn_SetTextKey(Text_Special, jd["specialIntroduce"].ToString());
        Text_Restrain.text = Localization.Get(jd["Restrain"].ToString());


        InfoShow_Soldier.gameObject.SetActive(true);
    }
    #endregion

    /// <summary>
    /// 玩家初始化
    /// </summary>
    public void fn_InitPlayer(KBEngine.Avatar selfAvatar, bool InitSkill)
    {
        AVATAR = selfAvatar;
        spaceType = (int)AVATAR.getDefinedProperty("spaceType");                                                                                                                    
        UnityEngine.Debug.Log(">>> fn_InitPlayer    spaceType:" + spaceType + "  HeroID:" + AVATAR.CurHeroID_Base + "  InitSkill:" + InitSkill);
        // The hero is always placed with pos1 = 2 here, so it sits in columns 2 and 3.
        fn_SetHero_Init(AVATAR.HeroID_Battle, 2);
        if (InitSkill)
            fn_HeroSkill_Init(AVATAR.HeroID_Battle);
        else
            fn_ActiveForceUI(false);
    }
    /// <summary>
    /// 动态创建格子
    /// </summary>
    public void fn_CreateAllBlocks()
    {
        fn_CreateBattleBlocks();
        for (int i = 0; i < 42; i++)
            slfBlocks[i] = Blocks[i % 6, i / 6];
        fn_CreateBarrackBlocks();
    }
    /// <summary>
    /// 角色初始化设置
    /// </summary>
    public void fn_SetHero_Init(int hID, int pos1 = 2)
    {
        if (hID > 0)
        {
            // Icon arrays are 0-based while hero and equip IDs start at 1, hence the - 1.
            Img_HeroPic.sprite = MainScript.HeroIcon[hID - 1];
            UnityEngine.Debug.Log(AVATAR.avatarName + " 主将编号：" + hID + "  pos1:" + pos1+ "  HeroPic"+Img_HeroPic.sprite);
            playerHero = (PlayerHero)hID;
        }
        else
        {
            // With no hero ID, sprite slot 70 is used, the same slot the tutorial opponent uses.
            Img_HeroPic.sprite = MainScript.HeroIcon[70];
        }
        if (!Img_HeroPic.enabled)
            Img_HeroPic.enabled = true;
        Mtl_HeroPiFeng.SetColor("_MainColor", MainScript.CountryColor[(int)Country]);
        HeroInitColor = MainScript.CountryColor[(int)Country];
        fn_SetHeroAnimInit();
        // The first recorded z is kept; a repeated init reads the z the hero already has and must
        // not drift from it.
        if (HeroInitZ == 0)
        {
            HeroInitZ = HeroTrans.position.z;
        }
        // The two sides face each other, so the x offset is mirrored: pos1 = 3 puts Player1 at x =
        // 1 and the opponent at x = -1.
        int ef = (fn_isPlayer1() ? 1 : -1);
        HeroTrans.position = new Vector3((pos1 - 2) * ef, 0, HeroInitZ);
        HeroPos1 = pos1;
        // The hero covers two adjacent columns, HeroPos1 and HeroPos1 + 1; Check_HeroFrontHasEmpty
        // scans exactly these columns.
        HeroPos2 = pos1 + 1;
    }

    public void fn_HeroSkill_Init(int hID)
    {
        SkillButtonScript.fn_ResetButton();
        fn_AddSkillComponent(hID);
        fn_SetSkillParament(hID);
    }
    public void fn_SetHero_Tutoria()
    {
        bool isPlayer1 = AVATAR.isPlayer();
        UnityEngine.Debug.Log("fn_SetHero_Tutoria - spaceType:" + spaceType + "  " + isPlayer1 + "  " + TutorialLevel.self.fn_GetCurLevel());
        if (isPlayer1)
        {
        }
        else
        {
            // The tutorial opponent always uses icon slot 70, and its name comes from the tutorial
            // level table.
            int OppHeroId = 70;
            string HeroName = JSonLoader.self.GetTableInfo(JSonLoader.self.TutorialLevelJson, TutorialLevel.self.fn_GetCurLevel(), "oppHeroName").ToString();
            Text_HeroName.text = Localization.Get(HeroName);
            Img_HeroPic.sprite = MainScript.HeroIcon[OppHeroId];
        }
    }

    public void fn_SetEquip_Init(int eID, bool isInit)
    {
        playerEquip = (PlayerEquip)eID;
        if (eID > 0)
        {
            Img_EquipPic.sprite = MainScript.EquipIcon[eID - 1];
            HeroEquipData = JSonLoader.self.GetTableRow(JSonLoader.self.HeroEquipList, eID);
            AVATAR.BaoZhuHp_Max = (int)HeroEquipData["maxValue"];
            // Equipment HP is refilled to its maximum only at first init. On a later call only the
            // maximum is updated and the current value is kept.
            if (isInit)
                AVATAR.BaoZhuHp = AVATAR.BaoZhuHp_Max;
            UnityEngine.Debug.Log(AVATAR.avatarName + "  equipID:" + playerEquip + "  isInit:" + isInit);
            fn_AddEquipEffect_Init(true, playerEquip);
        }
    }

    public void fn_InitPlayer2()
    {
        // This must run after the opponent has built its Blocks, since only the array reference is
        // copied.
        oppBlocks = oppScript.Blocks;
        #region ---  技能属性注入  ---
        // The skill script gets its parameters before the button, which receives both this player
        // and the skill script.
        SkillScript.fn_SetInitParament(this);
        SkillButtonScript.fn_SetInitParament(this, SkillScript, Click_Drag);
        UnityEngine.Debug.Log(AVATAR.avatarName + "  SkillConsume：" + SkillConsume);
        #endregion ------ 技能属性设置结束 -----
        fn_RoundObjectShow(false);
        fn_ActiveBarrackSpareBtn(false);
        fn_SetSkillMode(false);
        fn_SetSkillConsume(SkillConsume);
        SkillButtonScript.fn_ButtonDisabled();
        if (spaceType == 4)
            Img_HeroPic.GetComponent<ShowHeroInfo>().enabled = false;
        // Called after the skill and button setup above.
        AVATAR.fn_CreateSetBlockText();
    }

    /// <summary>重新连接后清除
    /// 
    /// </summary>
    public void fn_Relogin_ClearAll()
    {
        ActivePlayer = false;
        ComboNum = -1;
        MainScript.fn_StopLoopSound();
        // In space type 4 the operation results and team wait times survive a reconnect; every
        // other mode starts them fresh.
        if (spaceType != 4)
        {
            WD_OperateResultList = new Dictionary<int, Dictionary<int, Dictionary<string, int>>>();
            WD_TeamWaitTime = new Dictionary<int, List<object>>();
        }
        fn_ClearWD_AP();
        WD_BehaviorSequence = new List<object>();
        WD_FroutOrder_AverageHP = new Dictionary<int, List<Dictionary<int, int>>>();
        WD_BlocksResultData = new Dictionary<int, List<object>>();
        MainScript.fn_ShowErrorText(false, string.Empty, 0);
        Text_SupplySoldiers.gameObject.SetActive(false);
        SkillTextAnim.gameObject.SetActive(false);
        fn_ResetDecHp_Lao();

        // 清空格子
        for (int x = 0; x < LISTNUM_X; x++)
        {
            // The loop runs to LISTNUM_Y inclusive because the grid has one more row than
            // LISTNUM_Y; the extra row is cleared as well.
            for (int y = 0; y < LISTNUM_Y + 1; y++)
            {
                Blocks[x, y].fn_ChangeDisplayState(BlockScript.DisplayState.NORMAL);
                SoldierScript soldierScript = Blocks[x, y].soldierScript;
                if (soldierScript == null)
                    continue;
                // A soldier that has switched sides is still registered with the opponent, so it
                // must be removed through oppScript's sets or the opponent's dictionary keeps a
                // stale entry.
                if (soldierScript.fn_NotTraitor())
                    DestroyRemoveSoldierSets(soldierScript.sID);
                else
                    oppScript.DestroyRemoveSoldierSets(soldierScript.sID);
            }
        }
        // 清空大营
        for (byte i = 0; i < 3; i++)
        {
            BlockScript barrackBlock = Barrack.GetChild(i).GetComponent<BlockScript>();
            barrackBlock.fn_ChangeDisplayState(BlockScript.DisplayState.NORMAL);
            if (barrackBlock.soldierScript)
                DestroyRemoveSoldierSets(barrackBlock.soldierScript.sID);
        }
        // 清空临时数字文字
        Transform Debug_ScoreSave = ComboRect.parent.Find("Debug_Panel/DebugBlocksText");
        if (Debug_ScoreSave)
        {
            // Children are destroyed from last to first so removing them does not shift the
            // indexes still to be visited.
            for (int i = Debug_ScoreSave.childCount - 1; i >= 0; i--)
                DestroyImmediate(Debug_ScoreSave.GetChild(i).gameObject);
        }
        for (byte i = 0; i < LISTNUM_X; i++)
        {
            Transform soldierParent = BattleLine.GetChild(i);
            if (soldierParent.childCount > 0)
            {
                // Only the first child of each battle line slot is removed per pass.
                DestroyImmediate(soldierParent.GetChild(0).gameObject);
                continue;
            }
        }
        Transform Box_Skills = MainScript.SkillObjects_Parent;
        // Destroys children back to front so the shrinking child list does not skip any.
        for (int i = Box_Skills.childCount - 1; i >= 0; i--)
            DestroyImmediate(Box_Skills.GetChild(i).gameObject);
        fn_RemoveAllBuffer();
        playerEquip = PlayerEquip.无;
        playerEquip2 = PlayerEquip.无;
        Img_EquipPic.sprite = EmptySlotSprite;
        // Equipment is dropped on reconnect, so equipment HP goes to zero and the shield is hidden
        // with it.
        AVATAR.BaoZhuHp = 0;
        fn_HideShield();
        AttackArrow.SetActive(false);
    }
    /// <summary>
    /// 烧香准备
    /// </summary>
    public void fn_BurnerStart(int RoundNum, float roundTime, bool isSelfRound)
    {
        bool onPlayer = AVATAR.isPlayer();
        MainManager.self.fn_SetCurrentPlayer(onPlayer);
        MainManager.self.fn_RoundReady(RoundNum, onPlayer, roundTime);
        UnityEngine.Debug.Log("fn_BurnerStart:" + roundTime);
        if (onPlayer)
        {
            MainManager.self.fn_ShowBurner_Light(true);
        }
        // The burner timer runs in all modes except 4 and 5; in mode 5 it runs only for tutorial
        // levels below 100.
        if ((spaceType != 4 && spaceType != 5) || (spaceType == 5 && TutorialLevel.self.fn_GetCurLevel() < 100))
            MainManager.self.Burner_RunStop(true);
    }
}
