/*
 * Runs one side of a two-sided grid battle. It builds a board of LISTNUM_X columns with a hero row
 * behind it and a three-slot barrack, and turns the local player's press, drag and release on
 * blocks into requests on the networked avatar. Answers come back through fn_AddBehavior and wait
 * in WD_BehaviorSequence; IE_LoopBehavior plays them one at a time and waits for per-operation
 * results that other callers store under the operation ID (oID). After each entry, the hero HP,
 * power, force and action points queued under that oID are applied to both sides. Two instances
 * work together through oppScript, reading each other's blocks and soldier sets, so both must
 * create their blocks before fn_InitPlayer2. Input is allowed only while ActivePlayer is true, and
 * fn_CheckActiveAll restores it only in the side's own round once the queue is empty.
 */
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
    /// <summary>
    /// Both PlayerScript instances share these static sizes. Battle arrays are LISTNUM_X columns by
    /// LISTNUM_Y + 1 rows, and the extra row LISTNUM_Y holds the hero.
    /// </summary>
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
        // The Animator sits on the HeroParent child of HeroTrans, so HeroTrans must be assigned
        // before this runs.
        Anim = HeroTrans.FindChild("HeroParent").GetComponent<Animator>();
        // Clearing both triggers stops a trigger left over from earlier from firing an attack as
        // soon as the hero is back in idle.
        Anim.ResetTrigger("AttackTrigger");
        Anim.ResetTrigger("InvertAttackTrigger");
        // If the lose state is already playing, State is left alone so the defeat pose is not
        // replaced by idle.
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
        // Without an Animator nothing changes, not even CurAnimState.
        if (Anim)
        {
            AnimatorStateInfo animInfo = Anim.GetCurrentAnimatorStateInfo(0);
            switch (animState)
            {
                case AnimState.Idel:
                    // Idle and Lose set the integer parameter State to 0 and 1 and work from any
                    // state. The two attacks are one-shot triggers.
                    Anim.SetInteger("State", 0);
                    break;
                case AnimState.Attack:
                    // An attack trigger is set only while the idle state plays, so a request
                    // during another attack or the lose pose is dropped, yet CurAnimState still
                    // records Attack.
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
            CurAnimState = animState;
        }
    }

    /// <summary>
    /// Changing the remaining hero moves refreshes the move gem. The gem shows only while
    /// ActivePlayer is true and MoveNum is above zero.
    /// </summary>
    public void fn_SetMoveNum(int value)
    {
        MoveNum = value;
        fn_HeroMovableShow(fn_TestHeroMoveble());
    }
    #endregion

    #region --- 角色属性定义 ---
    /// <summary>//这两个ID是相同的
    /// HeroID_Battle AVATAR.HeroID_Battle
    /// </summary>
    public KBEngine.Avatar AVATAR;
    /// <summary>
    /// Gate for all local input. fn_CanOperate also requires the avatar to be the local player, and
    /// IE_LoopBehavior keeps it false while queued behaviors play.
    /// </summary>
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
    /// <summary>
    /// The other side's script. It must be assigned in the Inspector, because Awake reads its
    /// transform before any initialization call.
    /// </summary>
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
    /// <summary>
    /// Block pressed first in a normal drag. It is non-null only when it holds an own soldier or is
    /// a hero block.
    /// </summary>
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
    /// <summary>
    /// World z of the hero, read once. A value of zero marks it as not yet read.
    /// </summary>
    private float HeroInitZ;
    public Material Mtl_HeroPiFeng;
    private Color HeroInitColor;
    /// <summary>
    /// The hero covers two neighbouring columns of the last row: HeroPos1 and HeroPos2, which is
    /// HeroPos1 + 1.
    /// </summary>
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

    /// <summary>
    /// Remaining hero moves. While it is above zero during the active turn, the move gem is shown
    /// and hero drags are accepted.
    /// </summary>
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
    /// <summary>
    /// Copied from the slider's maxValue in fn_ActiveForceUI. Click_ForceAttack needs ForceValue to
    /// reach it.
    /// </summary>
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
    /// <summary>
    /// Number shown on the shield icon. fn_AddEquipEffect_Init copies it from AVATAR.BaoZhuHp each
    /// time it runs.
    /// </summary>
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
    /// <summary>
    /// Soldier infos received for the next supply. fn_PlayerRoundStart spawns them when a supply
    /// round begins.
    /// </summary>
    private List<object> WD_BattleSupplySoldiers;
    /// <summary>
    /// Count of the stored supply infos, shown as "+N".
    /// </summary>
    private int ExdSupplyNum;
    private bool isStartEndSupply;

    /// <summary>
    /// True while IE_LoopBehavior is draining the behavior queue. fn_AddBehavior starts a new loop
    /// only when it is false, and fn_CheckActiveAll keeps input off while it is true.
    /// </summary>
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
    /// <summary>
    /// When true, the next click on an own battle block picks the call-for-help column instead of
    /// the default HeroPos1.
    /// </summary>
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
    /// <summary>
    /// All 42 battle blocks in row-major order, index = row * LISTNUM_X + column, filled by
    /// fn_CreateAllBlocks. fn_GetBlock and the move and attack requests use this same index.
    /// </summary>
    public BlockScript[] slfBlocks = new BlockScript[42];
    // 计时器定义
    private ArrayList PowerBowArray = new ArrayList();
    // 计时器定义2
    private ArrayList PowArray = new ArrayList();
    private bool isFirst = true; //是否第一次出去动画检测
    private Dictionary<int, int> DecHpDict_Lao = new Dictionary<int, int>();
    // WD 数据保存 ==============
    private Dictionary<int, int[]> WD_SyncHeroFc = new Dictionary<int, int[]>();
    /// <summary>
    /// Hero values queued per operation ID. Each array is [this side, opponent], and
    /// fn_SyncHeroData applies and removes it once that operation has finished playing.
    /// </summary>
    private Dictionary<int, int[]> WD_SyncHeroHp = new Dictionary<int, int[]>();
    /// <summary>
    /// Action points are queued as a single value, for this side only.
    /// </summary>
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

    /// <summary>
    /// Per-operation soldier results keyed by oID and then by soldier ID. Each result has the key
    /// hp and may have teamID and waitTime; Wait_CheckNewTeamData waits for an entry and consumes
    /// it.
    /// </summary>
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
        // Needs oppScript already assigned, since Awake runs before any initialization call.
        oppPlayer = oppScript.transform;
        fn_InitPickFrame();
        DragArrowOrgW = DragArrow.sizeDelta.x;
        EvtSys = EventSystem.current;
        // Caches the skill and shield UI texts that the later setters write into.
        Awake_SetSkillUI();
        Button_CallForHel_Parent.GetComponentInChildren<Button>().onClick.AddListener(Click_CallForHelp);
        Button_BarrackSpare.GetComponent<Button>().onClick.AddListener(Click_BarrackSpare);
        Img_HeroPic.enabled = false;
        Text_HitPoint.enabled = false;
        // The equipment image's starting sprite is kept as the empty-slot icon that
        // fn_Relogin_ClearAll puts back.
        EmptySlotSprite = Img_EquipPic.sprite;
        // Each side creates its own empty object and names it after the side, so the two objects
        // can be told apart.
        MoveObject = new GameObject().transform;
        MoveObject.name = Player.name + "_MoveObject";
    }

    public void fn_RoundObjectShow(bool OnOff)
    {
        // Turning the round UI off zeroes the shown action points and hides the reserve button.
        if (!OnOff)
        {
            Text_ActionPoint.text = "0";
            fn_ActiveBarrackSpareBtn(false);
        }
        // While the avatar is not the local player, the opponent's action text is shown.
        if (OnOff && !AVATAR.isPlayer())
        {
            StartCoroutine(MainScript.IE_ShowOppActionText());
        }
        // Only the Player1 side handles the call-for-help controls. Position-pick mode is reset
        // before the button is checked again.
        if (fn_isPlayer1())
        {
            fn_SetCallHelpButton_Init();
            fn_ActiveCallHelpBtn(OnOff);
        }
    }
    public void fn_ViewObjectShow(bool OnOff)
    {
        // Toggles the shared burner together with both ability buttons. Each button still applies
        // its own conditions before it shows.
        MainScript.Burner.SetActive(OnOff);
        fn_ActiveCallHelpBtn(OnOff);
        fn_ActiveBarrackSpareBtn(OnOff);
    }

    /// <summary>视野RefText显示
    /// 
    /// </summary>
    public void fn_ViewTextNumHide()
    {
        // Hides every child of the shared number-text parent; nothing is destroyed.
        foreach(Transform trans in MainScript.TextNum_Parent)
        {
            trans.gameObject.SetActive(false);
        }
    }
    public void fn_ActiveCallHelpBtn(bool OnOff)
    {
        // The current hero's ability of type 4 enables the button. If the hero list is empty or
        // that ability is zero, the method returns without touching the button.
        bool isActiveCall = AVATAR.List_Hero.Count > 0 && AVATAR.GetHeroInfoDict((int)playerHero)[AVATAR.GetAbilityName_ByType(4)] > 0;
        if (Button_CallForHel_Parent == null || !isActiveCall)
            return;
        // The button is moved to the hero's screen position before it is shown.
        if (OnOff)
            fn_CallHelpBtn_Follow();
        bool isNotCallHelp = (int)AVATAR.getDefinedProperty("callForHelpUsed") == 0;
        UnityEngine.Debug.Log("callForHelpUsed  OnOff:" + OnOff + "  " + (int)AVATAR.getDefinedProperty("callForHelpUsed") + "  Ability_CallHelp:" + AVATAR.List_Hero[AVATAR.fn_GetListPosID_Hero((int)playerHero)][AVATAR.GetAbilityName_ByType(4)] + "  Ability_CallHelpPos:" + AVATAR.List_Hero[AVATAR.fn_GetListPosID_Hero(AVATAR.CurHeroID_Base)][AVATAR.GetAbilityName_ByType(5)] + "  isActiveCall:" + isActiveCall);
        // The button shows only when asked to, the hero has more than 1 HP, callForHelpUsed is 0,
        // and at least one non-hero block in the hero's two columns is empty.
        Button_CallForHel_Parent.SetActive(OnOff && Button_CallForHel_Parent != null && AVATAR.HeroHp > 1 && isActiveCall && isNotCallHelp&& Check_HeroFrontHasEmpty());
    }
    /// <summary>
    /// 主将是否前置还有空位
    /// </summary>
    /// <returns></returns>
    bool Check_HeroFrontHasEmpty()
    {
        // Scans columns HeroPos1 to HeroPos2 over rows 0 to LISTNUM_Y - 1, skipping the hero row.
        // With HeroPos1 = 2 that is columns 2 and 3, twelve blocks, and the first empty one
        // returns true.
        for (int x = HeroPos1; x <= HeroPos2; x++)
        {
            for (int y = 0; y < LISTNUM_Y; y++)
            {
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
        // The button needs ability type 3, reserveSpareUsed equal to 1, a positive reserveSpare
        // and an empty barrack. If any of these fails, the button is hidden.
        bool isActiveSpare = AVATAR.List_Hero.Count > 0 && AVATAR.GetHeroInfoDict((int)playerHero)[AVATAR.GetAbilityName_ByType(3)] > 0;
        bool isNotOpenSpare = (int)AVATAR.getDefinedProperty("reserveSpareUsed") == 1;
        bool HasSpare = (int)AVATAR.getDefinedProperty("reserveSpare") > 0;
        Button_BarrackSpare.SetActive(OnOff && isNotOpenSpare && isActiveSpare && HasSpare && fn_GetBarrackSoldiersCount() == 0);
    }
    /// <summary>
    /// 是否为1位置玩家
    /// </summary>
    /// <returns></returns>
    public bool fn_isPlayer1()
    {
        // Side identity depends on the GameObject being named exactly Player1. Every other name
        // counts as the second side.
        return Player.name.Equals("Player1");
    }

    /// <summary>
    /// 设置自己和对手的信息显示
    /// </summary>
    public void fn_SetHeroInfoShow()
    {
        string soldierStr = string.Empty;
        string[] soldiers = new string[5];
        // Collects the short name of each library soldier. The array has five slots, so the
        // library is expected to hold at most five IDs, and unfilled slots stay null.
        for (int i = 0; i < AVATAR.SoldierLibraryID.Count; i++)
        {
            string soldierName = JSonLoader.self.GetTableInfo(JSonLoader.self.HeroSoldierList, AVATAR.SoldierLibraryID[i], "simName").ToString();
            soldierStr += soldierName;
            soldiers[i] = soldierName;
        }
        // Player1 fills the title panel for itself; the other side fills the opponent panel.
        Transform TitelInfoShow_Parent = MainScript.TitleScript.transform.FindChild(fn_isPlayer1() ? "TitelInfoShow_me" : "TitelInfoShow_opp");
        string HeroName = JSonLoader.self.GetTableInfo(JSonLoader.self.HeroSkillList, (int)playerHero, "heroName").ToString();
        UI.fn_SetTextKey(TitelInfoShow_Parent.FindChild("Img_HeroName/Text_HeroName"), HeroName);
        TitelInfoShow_Parent.FindChild("Text_PlayerName").GetComponent<Text>().text = AVATAR.avatarName;
        // With no equipment, a fixed text key is shown instead of a table lookup.
        string equipName = (int)playerEquip > 0 ? JSonLoader.self.GetTableInfo(JSonLoader.self.HeroEquipList, (int)playerEquip, "equipName").ToString() : "IDS_GENERAL_None";
        UI.fn_SetTextKey(TitelInfoShow_Parent.FindChild("Img_Equip/Text_EquipName"), equipName);
        UI.fn_SetExtText(TitelInfoShow_Parent.FindChild("Img_Soldier/Text_Soldiers"), soldiers[0], soldiers[1], soldiers[2], soldiers[3], soldiers[4]);
        TitelInfoShow_Parent.FindChild("Img_Wins/Text_WinsNum").GetComponent<Text>().text = AVATAR.getDefinedProperty("winCountC").ToString();
        // Hero and equipment icons are indexed by ID - 1, so both ID ranges start at 1.
        TitelInfoShow_Parent.FindChild("HeroGroup/HeroPic").GetComponent<Image>().sprite = MainScript.HeroIcon[(int)playerHero - 1];
        if ((int)playerEquip != 0)
            TitelInfoShow_Parent.FindChild("HeroGroup/EquipBG/Icon_Equip").GetComponent<Image>().sprite = MainScript.EquipIcon[(int)playerEquip - 1];
        int HeroLevel = (int)AVATAR.getDefinedProperty("heroLevel");
        // For Player1 the info panel is cloned, and the clone replaces InfoShow_Player. Later
        // writes in this method go into the clone, placed at y -688 under the same parent.
        if (fn_isPlayer1())
        {
            RectTransform rect = Instantiate(InfoShow_Player.gameObject).GetComponent<RectTransform>();
            rect.SetParent(InfoShow_Player.parent);
            rect.anchoredPosition = new Vector2(InfoShow_Player.anchoredPosition.x, -688f);
            InfoShow_Player = rect;
            
            Dictionary<string, int> Team_Hero_Dict = AVATAR.fn_GetListInfo_Hero(AVATAR.CurHeroID_Base);
            // The shown level comes from the current team hero, overriding the heroLevel property
            // read above.
            HeroLevel = Team_Hero_Dict["Level"];
            UnityEngine.Debug.Log(">>>>>> fn_SetHeroInfoShow:  Stamina:" + Team_Hero_Dict["Stamina"] + "  HeroHp:" + Team_Hero_Dict["HeroHp"] + "  HeroID:" + AVATAR.CurHeroID_Base);
            // Space types 4 and 5 report stamina to IllusoryBattle instead of to the battle
            // statistics.
            if (spaceType != 4 && spaceType != 5)
                MainScript.GetComponent<BattleStatistics>().fn_SetHeroInfo(Team_Hero_Dict["Stamina"], Team_Hero_Dict["HeroHp"], AVATAR.CurHeroID_Base - 1);
            else
                MainScript.GetComponent<IllusoryBattle>().fn_SetHeroInfo(Team_Hero_Dict["Stamina"]);
        }
        else
        {
            // The opponent summary reuses the name already shown in Text_HeroName.
            MainScript.GetComponent<BattleStatistics>().fn_SetOppInfo(Text_HeroName.GetComponent<Text>().text, HeroLevel, (int)playerHero - 1, AVATAR.avatarName);
        }

        // 主武将以外的武将显示 =================== 
        UnityEngine.Debug.Log(InfoShow_Player + "  " + HeroSkillData);
        InfoShow_Player.FindChild("Text_HeroName").GetComponent<Text>().text = Text_HeroName.text;
        // Reads HeroSkillData, which fn_SetSkillParament sets to null for hero ID 0.
        UI.fn_SetTextKey(InfoShow_Player.FindChild("Text_SkillName"), HeroSkillData["skillName"].ToString());
        UI.fn_SetTextKey(InfoShow_Player.FindChild("Text_SkillIntroduce"), HeroSkillData["skillIntroduce"].ToString());
        UI.fn_SetTextKey(InfoShow_Player.FindChild("Text_EquipName"), equipName);
        // The equipment description needs HeroEquipData, which fn_SetEquip_Init loads only for an
        // ID above 0.
        if ((int)playerEquip != 0)
            UI.fn_SetTextKey(InfoShow_Player.FindChild("Text_EquipIntroduce"), HeroEquipData["equipIntroduce"].ToString());
        UI.fn_SetExtText(InfoShow_Player.FindChild("Text_Soldiers"), soldiers[0], soldiers[1], soldiers[2], soldiers[3], soldiers[4]);
        InfoShow_Player.FindChild("Text_HeroLV").GetComponent<Text>().text = HeroLevel.ToString();
    }

    void fn_OpenSoldierInfo(SoldierScript.SoldierType soldierType)
    {
        MainScript.fn_PlaySound(MainScript.Sound_Click);
        // Soldier type enum values start at 0 while table IDs start at 1; this matches the typeID
        // - 1 mapping in fn_InitSoldiers.
        int TableID = (int)soldierType + 1;
        JsonData soldierRow = JSonLoader.self.GetTableRow(JSonLoader.self.HeroSoldierList, TableID);
        RectTransform Text_Special = InfoShow_Soldier.FindChild("ScrollParent/Text_Special").GetComponent<RectTransform>();
        Text Text_Restrain = InfoShow_Soldier.FindChild("Text_Restrain").GetComponent<Text>();
        UI.fn_SetExtText(InfoShow_Soldier.FindChild("Text_Title"), soldierRow["name"].ToString(), "IDS_SOLDIERINFO_TeXing", string.Empty, string.Empty, string.Empty);
        UI.fn_SetTextKey(Text_Special, soldierRow["specialIntroduce"].ToString());
        Text_Restrain.text = Localization.Get(soldierRow["Restrain"].ToString());


        // The panel is shown only after all its texts are set.
        InfoShow_Soldier.gameObject.SetActive(true);
    }
    #endregion

    /// <summary>
    /// 玩家初始化
    /// </summary>
    public void fn_InitPlayer(KBEngine.Avatar selfAvatar, bool InitSkill)
    {
        // The avatar must be set first, because every later call reads AVATAR.
        AVATAR = selfAvatar;
        spaceType = (int)AVATAR.getDefinedProperty("spaceType");                                                                                                                    
        UnityEngine.Debug.Log(">>> fn_InitPlayer    spaceType:" + spaceType + "  HeroID:" + AVATAR.CurHeroID_Base + "  InitSkill:" + InitSkill);
        // The hero starts here with HeroPos1 = 2, covering columns 2 and 3.
        fn_SetHero_Init(AVATAR.HeroID_Battle, 2);
        // Without skill setup, only the force bar is hidden. SkillScript and HeroSkillData keep
        // whatever they held before.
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
        // Row-major copy into slfBlocks: index 14 maps to Blocks[2, 2] (14 % 6 = 2, 14 / 6 = 2).
        // The 42 entries cover all seven rows, the hero row included.
        for (int i = 0; i < 42; i++)
            slfBlocks[i] = Blocks[i % LISTNUM_X, i / LISTNUM_X];
        // Barrack blocks are created after the battle grid.
        fn_CreateBarrackBlocks();
    }
    /// <summary>
    /// 角色初始化设置
    /// </summary>
    public void fn_SetHero_Init(int hID, int pos1 = 2)
    {
        // An ID of 0 or below leaves playerHero unchanged and shows a fixed icon.
        if (hID > 0)
        {
            Img_HeroPic.sprite = MainScript.HeroIcon[hID - 1];
            UnityEngine.Debug.Log(AVATAR.avatarName + " 主将编号：" + hID + "  pos1:" + pos1+ "  HeroPic"+Img_HeroPic.sprite);
            playerHero = (PlayerHero)hID;
        }
        else
        {
            Img_HeroPic.sprite = MainScript.HeroIcon[70];
        }
        if (!Img_HeroPic.enabled)
            Img_HeroPic.enabled = true;
        // The cloak material takes the country's color, which is also stored in HeroInitColor.
        Mtl_HeroPiFeng.SetColor("_MainColor", MainScript.CountryColor[(int)Country]);
        HeroInitColor = MainScript.CountryColor[(int)Country];
        fn_SetHeroAnimInit();
        // Cached only on the first call, while the value is still zero, so later repositioning
        // keeps the original depth.
        if (HeroInitZ == 0)
        {
            HeroInitZ = HeroTrans.position.z;
        }
        // Player1 offsets toward +x and the other side is mirrored. pos1 = 3 puts Player1's hero
        // at x 1 and the opponent's at x -1, while pos1 = 2 places it at the centre.
        int mirror = (fn_isPlayer1() ? 1 : -1);
        HeroTrans.position = new Vector3((pos1 - 2) * mirror, 0, HeroInitZ);
        HeroPos1 = pos1;
        HeroPos2 = pos1 + 1;
    }

    public void fn_HeroSkill_Init(int hID)
    {
        // Order matters: the button is reset and fn_AddSkillComponent replaces SkillScript, then
        // the skill row is loaded, and the force bar is shown only for a real hero.
        SkillButtonScript.fn_ResetButton();
        fn_AddSkillComponent(hID);
        fn_SetSkillParament(hID);
        fn_ActiveForceUI(hID > 0);
    }
    public void fn_SetHero_Tutoria()
    {
        // Only the side that is not the local player gets a tutorial name and icon, taken from the
        // current tutorial level's row.
        bool isPlayer1 = AVATAR.isPlayer();
        UnityEngine.Debug.Log("fn_SetHero_Tutoria - spaceType:" + spaceType + "  " + isPlayer1 + "  " + TutorialLevel.self.fn_GetCurLevel());
        if (isPlayer1)
        {
        }
        else
        {
            int OppHeroId = 70;
            string HeroName = JSonLoader.self.GetTableInfo(JSonLoader.self.TutorialLevelJson, TutorialLevel.self.fn_GetCurLevel(), "oppHeroName").ToString();
            Text_HeroName.text = Localization.Get(HeroName);
            Img_HeroPic.sprite = MainScript.HeroIcon[OppHeroId];
        }
    }

    public void fn_SetEquip_Init(int eID, bool isInit)
    {
        // The equipment enum is set even for ID 0, but then the icon, data and shield keep their
        // previous state.
        playerEquip = (PlayerEquip)eID;
        if (eID > 0)
        {
            Img_EquipPic.sprite = MainScript.EquipIcon[eID - 1];
            HeroEquipData = JSonLoader.self.GetTableRow(JSonLoader.self.HeroEquipList, eID);
            // The orb maximum comes from the equipment row. On first init BaoZhuHp is filled to
            // it; otherwise the current value is kept.
            AVATAR.BaoZhuHp_Max = (int)HeroEquipData["maxValue"];
            if (isInit)
                AVATAR.BaoZhuHp = AVATAR.BaoZhuHp_Max;
            UnityEngine.Debug.Log(AVATAR.avatarName + "  equipID:" + playerEquip + "  isInit:" + isInit);
            // Shows the shield carrying the current orb value.
            fn_AddEquipEffect_Init(true, playerEquip);
        }
    }

    public void fn_InitPlayer2()
    {
        // Requires the opponent to have created its blocks already.
        oppBlocks = oppScript.Blocks;
        #region ---  技能属性注入  ---
        // Both skill objects receive this script before any round UI is touched. The button also
        // gets the skill script and the click-or-drag flag.
        SkillScript.fn_SetInitParament(this);
        SkillButtonScript.fn_SetInitParament(this, SkillScript, Click_Drag);
        UnityEngine.Debug.Log(AVATAR.avatarName + "  SkillConsume：" + SkillConsume);
        #endregion ------ 技能属性设置结束 -----
        // Starts with the round UI off, skill mode off and the skill button disabled until a round
        // begins.
        fn_RoundObjectShow(false);
        fn_ActiveBarrackSpareBtn(false);
        fn_SetSkillMode(false);
        fn_SetSkillConsume(SkillConsume);
        SkillButtonScript.fn_ButtonDisabled();
        if (spaceType == 4)
            Img_HeroPic.GetComponent<ShowHeroInfo>().enabled = false;
        AVATAR.fn_CreateSetBlockText();
    }

    /// <summary>重新连接后清除
    /// 
    /// </summary>
    public void fn_Relogin_ClearAll()
    {
        // Input is disabled and the combo reset before rebuilding from the reconnect state.
        ActivePlayer = false;
        ComboNum = -1;
        MainScript.fn_StopLoopSound();
        // In space type 4, pending operation and team-wait results survive the reconnect. In other
        // space types they are dropped.
        if (spaceType != 4)
        {
            WD_OperateResultList = new Dictionary<int, Dictionary<int, Dictionary<string, int>>>();
            WD_TeamWaitTime = new Dictionary<int, List<object>>();
        }
        // Clears every queued hero value and the HP and AP stage lists.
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
            // The loop includes the hero row, LISTNUM_Y + 1 rows in all, and resets each block's
            // display state.
            for (int y = 0; y < LISTNUM_Y + 1; y++)
            {
                Blocks[x, y].fn_ChangeDisplayState(BlockScript.DisplayState.NORMAL);
                SoldierScript soldierScript = Blocks[x, y].soldierScript;
                if (soldierScript == null)
                    continue;
                // A soldier flagged as traitor is registered in the opponent's SoldiersSets, so it
                // is removed through oppScript. Looking it up here would throw on the missing key.
                if (soldierScript.fn_NotTraitor())
                    DestroyRemoveSoldierSets(soldierScript.sID);
                else
                    oppScript.DestroyRemoveSoldierSets(soldierScript.sID);
            }
        }
        // 清空大营
        for (byte i = 0; i < 3; i++)
        {
            // The three barrack blocks are reset and emptied the same way.
            BlockScript barrackBlock = Barrack.GetChild(i).GetComponent<BlockScript>();
            barrackBlock.fn_ChangeDisplayState(BlockScript.DisplayState.NORMAL);
            if (barrackBlock.soldierScript)
                DestroyRemoveSoldierSets(barrackBlock.soldierScript.sID);
        }
        // 清空临时数字文字
        Transform Debug_ScoreSave = ComboRect.parent.Find("Debug_Panel/DebugBlocksText");
        if (Debug_ScoreSave)
        {
            // Children are destroyed from the last index down, because DestroyImmediate removes
            // each one at once and would otherwise shift the remaining indices.
            for (int i = Debug_ScoreSave.childCount - 1; i >= 0; i--)
                DestroyImmediate(Debug_ScoreSave.GetChild(i).gameObject);
        }
        for (byte i = 0; i < LISTNUM_X; i++)
        {
            // Each of the LISTNUM_X battle-line parents loses its first child, if it has one.
            Transform soldierParent = BattleLine.GetChild(i);
            if (soldierParent.childCount > 0)
            {
                DestroyImmediate(soldierParent.GetChild(0).gameObject);
                continue;
            }
        }
        Transform Box_Skills = MainScript.SkillObjects_Parent;
        // Skill objects are destroyed from the end for the same index reason.
        for (int i = Box_Skills.childCount - 1; i >= 0; i--)
            DestroyImmediate(Box_Skills.GetChild(i).gameObject);
        fn_RemoveAllBuffer();
        // Both equipment slots and the orb are reset. The shield is then hidden with ShieldHP set
        // to 0.
        playerEquip = PlayerEquip.无;
        playerEquip2 = PlayerEquip.无;
        Img_EquipPic.sprite = EmptySlotSprite;
        AVATAR.BaoZhuHp = 0;
        fn_HideShield();
        AttackArrow.SetActive(false);
    }
    /// <summary>
    /// 烧香准备
    /// </summary>
    public void fn_BurnerStart(int RoundNum, float roundTime, bool isSelfRound)
    {
        // The round owner is taken from whether this avatar is the local player, not from
        // isSelfRound.
        bool onPlayer = AVATAR.isPlayer();
        MainManager.self.fn_SetCurrentPlayer(onPlayer);
        MainManager.self.fn_RoundReady(RoundNum, onPlayer, roundTime);
        UnityEngine.Debug.Log("fn_BurnerStart:" + roundTime);
        if (onPlayer)
        {
            MainManager.self.fn_ShowBurner_Light(true);
        }
        // The burner timer runs except in space type 4. In space type 5 it runs only while the
        // tutorial level is below 100.
        if ((spaceType != 4 && spaceType != 5) || (spaceType == 5 && TutorialLevel.self.fn_GetCurLevel() < 100))
            MainManager.self.Burner_RunStop(true);
    }

    #region --- 界面初始化 ---
    void fn_InitPickFrame()
    {
        PickFrame_Row = PickFrame.FindChild("Row");
        PickFrame_Column = PickFrame.FindChild("Column");
        PickFrame.gameObject.SetActive(false);
    }
    /// <summary>
    /// 选择框 mode 0:隐藏  1:第一选择(行)  2:第二选择(列)
    /// </summary>
    public void fn_SetPickFrameShow(int mode, BlockScript block)
    {
        // The frame is visible only for mode 1 or 2 with a block. A null block hides it and
        // returns before any positioning.
        PickFrame.gameObject.SetActive(mode > 0 && block);
        if (!block)
            return;
        PickFrame.position = block.transform.position;
        // Mode 1 shows the row marker and mode 2 the column marker.
        PickFrame_Row.gameObject.SetActive(mode == 1);
        PickFrame_Column.gameObject.SetActive(mode == 2);
    }
    void Awake_SetSkillUI()
    {
        // These children must exist under the assigned buttons, because the lookups run only once,
        // in Awake.
        Text_FreezeRound = BT_ConerR.transform.FindChild("Text_FreezeRound").GetComponent<Text>();
        Rect_PowerBar = BT_Power.transform.FindChild("PowerBar").GetComponent<RectTransform>();
        Text_SkillConsume = BT_Power.transform.FindChild("Text_SkillConsume").GetComponent<Text>();
        Text_PowerCur = BT_Power.transform.FindChild("Text_PowerCur").GetComponent<Text>();
        ShieldHPText = Icon_Shield.transform.FindChild("Text_ShieldHP").GetComponent<Text>();
    }
    void fn_SetCallHelpButton_Init()
    {
        isCallHelpPosMode = false;
    }
    //呼救按钮跟随主将
    void fn_CallHelpBtn_Follow()
    {
        // The screen position is computed from the main camera each time the button is about to be
        // shown.
        Button_CallForHel_Parent.transform.position = Camera.main.WorldToScreenPoint(HeroTrans.position);
    }
    void fn_ActiveForceUI(bool OnOff)
    {
        isHasForceAbility = OnOff;
        // The maximum force comes from the slider's own range, not from table data.
        Force_Max = (int)Sld_Force.maxValue;
        MaxForceText.text = Force_Max.ToString();
        Sld_Force.gameObject.SetActive(OnOff);
    }
    void fn_HeroMovableShow(bool OnOff)
    {
        Text_HeroMoveGem.gameObject.SetActive(OnOff);
    }
    bool fn_TestHeroMoveble()
    {
        // The hero may move only during active input with moves left.
        return ActivePlayer && MoveNum > 0;
    }
    void fn_RemoveAllBuffer()
    {
        // All hero buffer icons are hidden and the buffer count returns to zero.
        foreach (Transform buffer in HeroBuffers)
            buffer.gameObject.SetActive(false);
        BufferCount = 0;
    }
    void fn_HideShield()
    {
        ShieldHP = 0;
        Icon_Shield.SetActive(false);
    }
    //军械效果：宝珠值显示在护盾上
    void fn_AddEquipEffect_Init(bool OnOff, PlayerEquip equip)
    {
        // The shield value mirrors the avatar's orb HP, and the icon appears only when equipment
        // is present.
        ShieldHP = AVATAR.BaoZhuHp;
        ShieldHPText.text = ShieldHP.ToString();
        Icon_Shield.SetActive(OnOff && equip != PlayerEquip.无);
    }
    #endregion

    #region --- 主将属性 ---
    public void fn_SetHeroHP(int value)
    {
        // Setting HP also enables the HP text, which Awake had hidden.
        HitPoint = value;
        Text_HitPoint.enabled = true;
        Text_HitPoint.text = value.ToString();
    }
    public void fn_SetHeroHpMax(int value)
    {
        HitPoints_Max = value;
    }
    public void fn_SetHeroAp(int value)
    {
        ActionPoints = value;
        Text_ActionPoint.text = value.ToString();
    }
    //气力：能量槽以技能消耗为满
    public void fn_SetHeroPower(int value)
    {
        SkillPower = value;
        Text_PowerCur.text = value.ToString();
        // The bar fills relative to the skill cost. Power 30 with cost 40 gives scale 0.75, power
        // 50 clamps to 1, and a cost of 0 shows a full bar.
        Rect_PowerBar.localScale = new Vector3(SkillConsume > 0 ? Mathf.Clamp01((float)value / SkillConsume) : 1, 1, 1);
    }
    public void fn_SetHeroForce(int value)
    {
        ForceValue = value;
        // The slider clamps the value to its range, while the text shows the raw value.
        Sld_Force.value = value;
        CurForceText.text = value.ToString();
    }
    public void fn_AddAP_DnyShow(int value)
    {
        // Floats the added action-point number up from the AP text position.
        TextNumScript.fn_NumTextShow(Text_ActionPoint.transform.position, Vector2.zero, Text2DMove.NumberColor.White, value);
    }
    #endregion

    #region --- 技能 ---
    void fn_AddSkillComponent(int hID)
    {
        // Destroy takes effect at the end of the frame, but SkillScript is reassigned at once, so
        // later calls reach only the new component.
        if (SkillScript)
            Destroy(SkillScript);
        // The subclass is named by the className column of the hero's row; hero 0 has no skill.
        Type skillType = hID > 0 ? Type.GetType(JSonLoader.self.GetTableInfo(JSonLoader.self.HeroSkillList, hID, "className").ToString()) : null;
        SkillScript = (HeroClass.Skill_Base)gameObject.AddComponent(skillType ?? typeof(HeroClass.Skill_Base));
    }
    void fn_SetSkillParament(int hID)
    {
        // The skill row is null for hero 0.
        HeroSkillData = hID > 0 ? JSonLoader.self.GetTableRow(JSonLoader.self.HeroSkillList, hID) : null;
    }
    public void fn_SetSkillMode(bool OnOff)
    {
        isSkillMode = OnOff;
        SkillDragText.gameObject.SetActive(OnOff);
        // Entering skill mode resets the skill's selection. Leaving it clears all block highlights
        // and the pick frame.
        if (OnOff)
            SkillScript.fn_SkillMode_Reset();
        else
            fn_ClearAllShow();
    }
    void fn_SetSkillConsume(int value)
    {
        SkillConsume = value;
        Text_SkillConsume.text = value.ToString();
    }
    public void fn_SetSkillNum(int value)
    {
        SkillNum = value;
        SkillButtonScript.fn_SetShow(SkillNum, SkillFreezeRound);
    }
    public void fn_SetSkillCoolDown(int value)
    {
        SkillFreezeRound = value;
        // With zero rounds left, no number is shown.
        Text_FreezeRound.text = value > 0 ? value.ToString() : string.Empty;
        SkillButtonScript.fn_SetShow(SkillNum, SkillFreezeRound);
    }
    public void fn_reqUseSkill_Server(int para1, int para2, int para3, Vector2 pos1, Vector2 pos2)
    {
        // Input is locked and skill mode left before sending. The result comes back as a UseSkill
        // behavior.
        fn_CancelActive();
        fn_SetSkillMode(false);
        AVATAR.reqSkill(AVATAR.GetOperateID, para1, para2, para3, pos1, pos2);
    }
    /// <summary>
    /// 释放技能：行为数据为 oID,skillID,soldiersList,hpList,idList,FightList,pos1,pos2
    /// </summary>
    public void Exe_UseSkill(List<object> behaviorList)
    {
        // Plays outside the behavior queue, so isLoopBehavior is not set and input is restored
        // only by the fn_CheckActiveAll at the end.
        StartCoroutine(IE_UseSkill(behaviorList));
    }
    IEnumerator IE_UseSkill(List<object> behaviorList)
    {
        SkillTextAnim.gameObject.SetActive(true);
        SkillTextAnim.Play();
        // Entries are 0 oID, 1 skill ID, 2 to 4 lists and 5 the fight dictionary. The skill
        // script's coroutine is awaited before syncing.
        yield return StartCoroutine(SkillScript.fn_SkillOut((int)behaviorList[0], (int)behaviorList[1], (List<object>)behaviorList[2], (List<object>)behaviorList[3], (List<object>)behaviorList[4], (Dictionary<int, Dictionary<int, List<Dictionary<string, int>>>>)behaviorList[5]));
        // Inside the queue the loop syncs the same oID again. That second pass finds nothing,
        // because applied entries are removed.
        fn_SyncAll((int)behaviorList[0]);
        fn_CheckActiveAll();
    }
    #endregion

    #region --- 格子 ---
    void fn_CreateBattleBlocks()
    {
        // Seven rows: row 0 is the front row next to the opponent, and row LISTNUM_Y is the hero
        // row.
        Blocks = new BlockScript[LISTNUM_X, LISTNUM_Y + 1];
        Transform sample = Resources.Load<Transform>("Block");
        for (int y = 0; y <= LISTNUM_Y; y++)
            for (int x = 0; x < LISTNUM_X; x++)
                Blocks[x, y] = fn_NewBlock(sample, Player, new Vector3(x - 2.5f, 0, -y), x, y, 0);
    }
    void fn_CreateBarrackBlocks()
    {
        Transform sample = Resources.Load<Transform>("Block");
        for (int i = 0; i < 3; i++)
            fn_NewBlock(sample, Barrack, new Vector3(i - 1.5f, 0, 0), i, 0, 1);
    }
    BlockScript fn_NewBlock(Transform sample, Transform parent, Vector3 pos, int x, int y, int areaID)
    {
        BlockScript block = Instantiate(sample).GetComponent<BlockScript>();
        block.transform.SetParent(parent, false);
        block.transform.localPosition = pos;
        // Battle blocks are named Block_x_y and barrack blocks Block_x.
        block.name = "Block_" + x + (areaID == 0 ? "_" + y : string.Empty);
        block.Coord_X = x;
        block.Coord_Y = y;
        block.AreaID = areaID;
        block.playerScript = this;
        return block;
    }
    //自己的战场格、对方的战场格与大营格
    IEnumerable<BlockScript> fn_AllBlocks()
    {
        // Yields this side's 42 battle blocks, then the opponent's 42, then this side's barrack
        // blocks. The opponent's barrack is not included.
        foreach (BlockScript block in slfBlocks)
            yield return block;
        foreach (BlockScript block in oppScript.slfBlocks)
            yield return block;
        for (int i = 0; i < Barrack.childCount; i++)
            yield return Barrack.GetChild(i).GetComponent<BlockScript>();
    }
    /// <summary>
    /// 可选格子：技能亮起（或已选中）的战场格子；isSelf为true时须是自己的，否则须是对方的
    /// </summary>
    public bool fn_IsBlockPickable(BlockScript block, bool isSelf)
    {
        // A block is pickable when it is on a battlefield, not in NORMAL display state, and owned
        // by the chosen side.
        return block && block.AreaID == 0 && block.displayState != BlockScript.DisplayState.NORMAL && block.playerScript == (isSelf ? this : oppScript);
    }
    /// <summary>
    /// side 1:自己的战场  2:对方的战场
    /// </summary>
    public void fn_ClearBlocksShow(int side)
    {
        // Side 1 selects this script; any other value selects the opponent.
        foreach (BlockScript block in (side == 1 ? this : oppScript).slfBlocks)
            block.fn_ChangeDisplayState(BlockScript.DisplayState.NORMAL);
    }
    public void fn_ClearAllShow()
    {
        foreach (BlockScript block in fn_AllBlocks())
            block.fn_ChangeDisplayState(BlockScript.DisplayState.NORMAL);
        fn_SetPickFrameShow(0, null);
    }
    //高亮自己的单兵（不在小队中）
    public void fn_ShowSoldiers_Single()
    {
        foreach (BlockScript block in slfBlocks)
        {
            // Team_Index 0 marks a soldier that is not in a team.
            if (block.soldierScript && block.soldierScript.Team_Index == 0)
                block.fn_ChangeDisplayState(BlockScript.DisplayState.HIGHLIGHT);
        }
    }
    #endregion

    #region --- 操作 ---
    //本地玩家在自己回合、没有待播放的行为时才能操作
    bool fn_CanOperate()
    {
        return AVATAR.isPlayer() && ActivePlayer;
    }
    //主将站在最后一行的HeroPos1、HeroPos2两格
    bool fn_IsHeroBlock(BlockScript block)
    {
        // A hero block is in the battle area, on row LISTNUM_Y, in a column from HeroPos1 to
        // HeroPos2.
        return block.AreaID == 0 && block.Coord_Y == LISTNUM_Y && block.Coord_X >= HeroPos1 && block.Coord_X <= HeroPos2;
    }
    /// <summary>
    /// 拖动的落点：按屏幕上一格的宽度换算，向上为向前，越过前排为对方战场；大营的兵只取列
    /// </summary>
    BlockScript fn_GetDragBlock(BlockScript from, Vector2 delta)
    {
        // The cell width in pixels is the screen distance between columns 0 and 1 of row 0. If the
        // board is mirrored on screen it comes out negative, and the column formula still holds.
        float screenX0 = Camera.main.WorldToScreenPoint(Blocks[0, 0].transform.position).x;
        float cell = Camera.main.WorldToScreenPoint(Blocks[1, 0].transform.position).x - screenX0;
        // Example with a 100 px cell: a press on column 2 (screenX0 + 200) dragged 110 px right
        // gives round(3.1) = column 3.
        int x = Mathf.RoundToInt((Camera.main.WorldToScreenPoint(from.transform.position).x + delta.x - screenX0) / cell);
        // Up is forward: from row 3, a 240 px upward drag gives 3 - round(2.4) = row 1. Drags from
        // the barrack always take row LISTNUM_Y - 1.
        int y = from.AreaID == 0 ? from.Coord_Y - Mathf.RoundToInt(delta.y / Mathf.Abs(cell)) : LISTNUM_Y - 1;
        // Valid rows run from LISTNUM_Y down to -1 - LISTNUM_Y. Any column outside 0 to LISTNUM_X
        // - 1 gives null.
        if (x < 0 || x >= LISTNUM_X || y > LISTNUM_Y || y < -1 - LISTNUM_Y)
            return null;
        // Negative rows land on the opponent's grid, mirrored: row -1 at column 0 is the
        // opponent's row 0 at column 5.
        return y >= 0 ? Blocks[x, y] : oppBlocks[LISTNUM_X - 1 - x, -1 - y];
    }
    //该列从前排起第一个空格：兵向前排靠拢
    BlockScript fn_GetColumnEnd(int x)
    {
        // Returns the first empty block from the front row backward, skipping the hero row.
        // Returns null when the column is full.
        for (int y = 0; y < LISTNUM_Y; y++)
        {
            if (!Blocks[x, y].soldierScript)
                return Blocks[x, y];
        }
        return null;
    }
    /// <summary>
    /// 按下：自己的兵（战场或大营）或主将为第一选择；技能模式下交给技能
    /// </summary>
    public void fn_PickDown(BlockScript block)
    {
        if (!fn_CanOperate())
            return;
        // In skill mode the press is handed to the skill script and normal picking is skipped.
        if (isSkillMode)
        {
            SkillScript.fn_SetPick1(block.transform);
            SkillScript.fn_SkillMode_PickDown();
            return;
        }
        // Only an own soldier or a hero block starts a drag; anything else clears the first pick.
        PickBlock_1 = block.playerScript == this && (block.soldierScript || fn_IsHeroBlock(block)) ? block.transform : null;
        fn_SetPickFrameShow(PickBlock_1 ? 1 : 0, block);
    }
    public void fn_PickDrag(BlockScript block, Vector2 delta)
    {
        if (!fn_CanOperate())
            return;
        BlockScript dest = fn_GetDragBlock(block, delta);
        if (isSkillMode)
        {
            SkillScript.fn_SetPick2(dest ? dest.transform : null);
            SkillScript.fn_SkillMode_Drag();
        }
        else if (PickBlock_1)
        {
            // The drag target is only shown here; the request is decided on release.
            PickBlock_2 = dest ? dest.transform : null;
            fn_SetPickFrameShow(2, dest);
        }
    }
    /// <summary>
    /// 松开：主将左右移动；小队越过前排出击，或左右移动；单兵与单兵换位，或移到该列末尾
    /// </summary>
    public void fn_PickUp(BlockScript block, Vector2 delta)
    {
        if (!fn_CanOperate())
            return;
        if (isSkillMode)
        {
            // In skill mode, release lets the skill script check the skill and send it.
            SkillScript.fn_isSkillUseable();
            return;
        }
        fn_SetPickFrameShow(0, null);
        BlockScript dest = fn_GetDragBlock(block, delta);
        // Both picks are cleared before any branch, so a rejected drop leaves no selection behind.
        bool picked = PickBlock_1;
        PickBlock_1 = PickBlock_2 = null;
        if (!picked || !dest)
            return;
        int oID = AVATAR.GetOperateID;
        SoldierScript soldier = block.soldierScript;
        // Column offset of the drop. For a barrack soldier, Coord_X is its barrack slot.
        int offset = dest.Coord_X - block.Coord_X;
        // end is the first empty block of the drop column. Dropping a single soldier on an empty
        // spot moves it there, from the barrack to any column, or on the field only across
        // columns.
        BlockScript end = fn_GetColumnEnd(dest.Coord_X);
        if (!soldier)
        {
            // A hero move needs moves left and both new columns on the board. With HeroPos1 at 2,
            // an offset of 3 would put HeroPos2 at 6, so it is refused.
            if (dest.playerScript == this && offset != 0 && fn_TestHeroMoveble() && HeroPos1 + offset >= 0 && HeroPos2 + offset < LISTNUM_X)
                AVATAR.reqMoveHero(oID, offset);
        }
        else if (dest.playerScript != this)
        {
            // A drop on the opponent's grid starts an attack only for a team member with no wait
            // left. The target index is the opponent's row * LISTNUM_X + column.
            if (soldier.Team_Index > 0 && soldier.WaitTimes == 0)
                AVATAR.reqStartAttack(oID, soldier.sID, dest.Coord_Y * LISTNUM_X + dest.Coord_X);
        }
        else if (dest.Coord_Y == LISTNUM_Y)
            return;
        else if (soldier.Team_Index > 0)
        {
            // A team moves sideways by the offset; dropping in the same column does nothing.
            if (offset != 0)
                AVATAR.reqTeamMove(oID, soldier.Team_Index, offset);
        }
        else if (dest.soldierScript)
        {
            // A single soldier swaps only with another single soldier, never with a team member or
            // itself.
            if (dest.soldierScript != soldier && dest.soldierScript.Team_Index == 0)
                AVATAR.reqSoldiersWarp(oID, soldier.sID, dest.soldierScript.sID);
        }
        else if (end && (block.AreaID == 1 || offset != 0))
            AVATAR.reqSoldierMove(oID, soldier.sID, 0, end.Coord_Y * LISTNUM_X + end.Coord_X);
    }
    //呼救选位：点自己战场的格子定下呼救的列
    public void fn_PickClick(BlockScript block)
    {
        // Works only while position-pick mode is on, and the mode is cleared before the request.
        if (fn_CanOperate() && isCallHelpPosMode && block.playerScript == this && block.AreaID == 0)
        {
            isCallHelpPosMode = false;
            AVATAR.reqCallForHelp(AVATAR.GetOperateID, block.Coord_X);
        }
    }
    //呼救按钮：有呼救位置能力时先点选列，否则援兵在主将前方
    public void Click_CallForHelp()
    {
        if (!fn_CanOperate())
            return;
        Button_CallForHel_Parent.SetActive(false);
        // With ability type 5 the player picks the column next. Without it, help is requested at
        // the hero's first column.
        if (AVATAR.GetHeroInfoDict((int)playerHero)[AVATAR.GetAbilityName_ByType(5)] > 0)
            isCallHelpPosMode = true;
        else
            AVATAR.reqCallForHelp(AVATAR.GetOperateID, HeroPos1);
    }
    //后备军按钮
    public void Click_BarrackSpare()
    {
        if (!fn_CanOperate())
            return;
        // The button is hidden before the request is sent.
        Button_BarrackSpare.SetActive(false);
        AVATAR.reqUseBarrackSpare();
    }
    //结束回合
    public void Click_RoundEnd()
    {
        if (!fn_CanOperate())
            return;
        fn_CancelActive();
        AVATAR.reqRoundEnd();
    }
    //霸主之力满时强制出击
    public void Click_ForceAttack()
    {
        // Needs the force ability and a full gauge. Input is locked before sending.
        if (!fn_CanOperate() || !isHasForceAbility || ForceValue < Force_Max)
            return;
        fn_CancelActive();
        AVATAR.reqForceAttack(AVATAR.GetOperateID);
    }
    #endregion

    #region --- 士兵 ---
    public void fn_SetSoldierLibrary(List<int> libraryIDs)
    {
        SoldierLibrary = new Transform[libraryIDs.Count];
        for (int i = 0; i < libraryIDs.Count; i++)
            SoldierLibrary[i] = MainScript.SoldierPrefabs[libraryIDs[i] - 1];
    }
    /// <summary>
    /// 按服务器的士兵信息建兵（开局、重连、大营、呼救、强制布阵）
    /// </summary>
    public void fn_InitSoldiers(List<object> soldierInfos)
    {
        UnityEngine.Debug.Log(Player.name + "  fn_InitSoldiers:" + soldierInfos.Count);
        foreach (Dictionary<string, object> info in soldierInfos)
        {
            // Each info must hold typeID, id, hp, area and blockID. Type IDs start at 1.
            int typeID = (int)info["typeID"];
            SoldierScript soldier = Instantiate(MainScript.SoldierPrefabs[typeID - 1]).GetComponent<SoldierScript>();
            soldier.sID = (int)info["id"];
            soldier.name = "Soldier" + soldier.sID;
            soldier.soldierType = (SoldierScript.SoldierType)(typeID - 1);
            soldier.playerScript = this;
            soldier.fn_SetHP((int)info["hp"]);
            soldier.fn_SetWT(0, false);
            // The soldier is registered by its info id; a repeated id replaces the earlier
            // dictionary entry.
            SoldiersSets[soldier.sID] = soldier;
            // For area 0, blockID indexes slfBlocks; otherwise it picks a barrack child.
            BlockScript block = fn_GetBlock((int)info["area"], (int)info["blockID"]);
            fn_SetSoldierBlock(soldier, block);
            // The soldier is placed at once, with no move animation.
            soldier.transform.position = block.transform.position;
        }
    }
    /// <summary>
    /// area 0:战场（blockID = 行 * 6 + 列） 1:大营
    /// </summary>
    BlockScript fn_GetBlock(int area, int blockID)
    {
        return area == 0 ? slfBlocks[blockID] : Barrack.GetChild(blockID).GetComponent<BlockScript>();
    }
    public void fn_ResetBarrack(List<object> soldierInfos)
    {
        fn_InitSoldiers(soldierInfos);
    }
    public void fn_ClearBarrackSoldiers()
    {
        for (int i = 0; i < Barrack.childCount; i++)
        {
            SoldierScript soldier = Barrack.GetChild(i).GetComponent<BlockScript>().soldierScript;
            if (soldier)
                DestroyRemoveSoldierSets(soldier.sID);
        }
    }
    //大营重置后刷新后备军按钮
    public void fn_BarrackShow()
    {
        // Rechecks the reserve button against the current input state.
        fn_ActiveBarrackSpareBtn(ActivePlayer);
    }
    int fn_GetBarrackSoldiersCount()
    {
        int count = 0;
        for (int i = 0; i < Barrack.childCount; i++)
        {
            if (Barrack.GetChild(i).GetComponent<BlockScript>().soldierScript)
                count++;
        }
        return count;
    }
    public void fn_SetBattleSupplySoldiers(List<object> soldierInfos, bool isStart)
    {
        // The infos are kept until the next supply round start. A count of 0 hides the label.
        WD_BattleSupplySoldiers = soldierInfos;
        isStartEndSupply = isStart;
        ExdSupplyNum = soldierInfos.Count;
        Text_SupplySoldiers.GetComponent<Text>().text = "+" + ExdSupplyNum;
        Text_SupplySoldiers.gameObject.SetActive(ExdSupplyNum > 0);
    }
    public void DestroyRemoveSoldierSets(int sID)
    {
        // The ID must be registered on this side, or the dictionary indexer throws.
        SoldierScript soldier = SoldiersSets[sID];
        SoldiersSets.Remove(sID);
        // Every block that points at the soldier is emptied, including blocks on the opponent's
        // grid.
        foreach (BlockScript block in fn_AllBlocks())
        {
            if (block.soldierScript == soldier)
                block.soldierScript = null;
        }
        Destroy(soldier.gameObject);
    }
    public void fn_TempClearAllSoldiers()
    {
        // The keys are copied first, because removing from a dictionary while enumerating it would
        // throw.
        foreach (int sID in new List<int>(SoldiersSets.Keys))
            DestroyRemoveSoldierSets(sID);
    }
    void fn_SetSoldierBlock(SoldierScript soldier, BlockScript block)
    {
        // The old block is emptied only if it still points to this soldier. In a swap whose
        // partner already took that block, the partner keeps it.
        if (soldier.curBlock && soldier.curBlock.soldierScript == soldier)
            soldier.curBlock.soldierScript = null;
        block.soldierScript = soldier;
        soldier.curBlock = block;
        // Parenting the soldier under the block makes it follow the block.
        soldier.transform.SetParent(block.transform);
    }
    IEnumerator IE_MoveSoldier(SoldierScript soldier, BlockScript block)
    {
        // Occupancy changes before the animation, so game logic sees the new block at once.
        fn_SetSoldierBlock(soldier, block);
        yield return StartCoroutine(fn_SubSoldierMove(soldier.transform, block.transform.position, 10f));
    }
    public IEnumerator fn_SubSoldierMove(Transform trans, Vector3 DestPos, float speed)
    {
        // Moves at speed units per second, about 0.17 per frame at speed 10 and 60 fps. It stops
        // early if the transform is destroyed.
        while (trans && trans.position != DestPos)
        {
            trans.position = Vector3.MoveTowards(trans.position, DestPos, Time.deltaTime * speed);
            yield return null;
        }
    }
    //小队连线：从首个成员连到最后一个
    public void fn_CreateLinkLine(Transform first, Transform last, bool isAnim)
    {
        Transform link = Instantiate(GroupLink);
        // The link is parented to the first member, placed at the world midpoint, and given a
        // z-scale equal to the distance between the two members.
        link.SetParent(first, false);
        link.position = (first.position + last.position) / 2;
        link.localScale = new Vector3(1, 1, Vector3.Distance(first.position, last.position));
        if (isAnim)
            link.GetComponent<Animation>().Play();
    }
    #endregion

    #region --- 回合 ---
    public void fn_PlayerRoundStart(int roundNum, bool isSupply, bool isSelfRound, float roundTime)
    {
        // Order of steps: the timer first, then the pending supply soldiers, the round UI, the
        // talk check, the skill's round-start hook, and finally the input check.
        fn_BurnerStart(roundNum, roundTime, isSelfRound);
        //回合补兵：上场收到的补兵
        if (isSupply && ExdSupplyNum > 0)
        {
            // Spawns the stored supply and then empties the pending list, keeping the start flag.
            fn_InitSoldiers(WD_BattleSupplySoldiers);
            fn_SetBattleSupplySoldiers(new List<object>(), isStartEndSupply);
        }
        fn_RoundObjectShow(true);
        TalkScript.fn_StartCheckTalkWait(!isSelfRound);
        SkillScript.fn_SkillUsed_RoundStart();
        fn_CheckActiveAll();
    }
    public void fn_PlayerRoundEnd(bool isSelfRound)
    {
        // Input and the timer stop first; the skill's round-end coroutine runs last.
        ActivePlayer = false;
        MainScript.Burner_RunStop(false);
        MainScript.fn_ShowBurner_Light(false);
        fn_RoundObjectShow(false);
        fn_SetSkillMode(false);
        fn_HeroMovableShow(false);
        SkillButtonScript.fn_ButtonDisabled();
        TalkScript.fn_StartCheckTalkWait(isSelfRound);
        StartCoroutine(SkillScript.fn_SkillUsed_RoundEnd());
    }
    //重连后由当前回合的一方继续
    public void fn_ReloginStart()
    {
        fn_RoundObjectShow(true);
        fn_CheckActiveAll();
    }
    //发出请求后等待服务器结果，暂停操作
    public void fn_CancelActive()
    {
        ActivePlayer = false;
        fn_ClearAllShow();
        fn_HeroMovableShow(false);
        SkillButtonScript.fn_ButtonDisabled();
    }
    //自己回合且没有待播放的行为时恢复操作
    public void fn_CheckActiveAll()
    {
        // Input returns only in this side's own round, and only when no behavior is playing.
        ActivePlayer = AVATAR.isSelfRound && !isLoopBehavior;
        fn_HeroMovableShow(fn_TestHeroMoveble());
        SkillButtonScript.fn_SetShow(SkillNum, SkillFreezeRound);
    }
    public void fn_TestAIFull_RoundEnd(int AIStatus)
    {
        UnityEngine.Debug.Log(Player.name + "  fn_TestAIFull_RoundEnd  AIStatus:" + AIStatus);
    }
    public void fn_StopAllCoroutines()
    {
        // Stopping all coroutines would otherwise leave isLoopBehavior true for good. Queued
        // entries are not cleared; they play when the next fn_AddBehavior starts a loop.
        StopAllCoroutines();
        isLoopBehavior = false;
    }
    #endregion

    #region --- 行为序列 ---
    /// <summary>
    /// 服务器返回的行为依次播放
    /// </summary>
    public void fn_AddBehavior(string behavior, List<object> behaviorList)
    {
        // Each entry is [name, list], with list[0] the operation ID.
        WD_BehaviorSequence.Add(new List<object> { behavior, behaviorList });
        // Starts the player only if none is running; otherwise the entry waits its turn.
        if (!isLoopBehavior)
            StartCoroutine(IE_LoopBehavior());
    }
    IEnumerator IE_LoopBehavior()
    {
        isLoopBehavior = true;
        // Input stays off for the whole drain.
        ActivePlayer = false;
        while (WD_BehaviorSequence.Count > 0)
        {
            List<object> behavior = (List<object>)WD_BehaviorSequence[0];
            // First in, first out. The head is removed before it plays, so new arrivals append
            // behind it.
            WD_BehaviorSequence.RemoveAt(0);
            List<object> behaviorList = (List<object>)behavior[1];
            switch ((string)behavior[0])
            {
                case "UseSkill":
                    yield return StartCoroutine(IE_UseSkill(behaviorList));
                    break;
                case "SoldierMove":
                    MainScript.fn_PlayGlobalSound(MainScript.Sound_Move);
                    // SoldierMove uses 1 soldier ID, 2 area and 3 blockID, then waits for the team
                    // data of this oID.
                    yield return StartCoroutine(IE_MoveSoldier(SoldiersSets[(int)behaviorList[1]], fn_GetBlock((int)behaviorList[2], (int)behaviorList[3])));
                    yield return StartCoroutine(Wait_CheckNewTeamData((int)behaviorList[0]));
                    break;
                case "SoldiersWarp":
                    // SoldiersWarp uses entries 1 and 2 as the soldier IDs whose blocks are
                    // swapped.
                    yield return StartCoroutine(IE_SoldiersWarp(SoldiersSets[(int)behaviorList[1]].curBlock, SoldiersSets[(int)behaviorList[2]].curBlock));
                    yield return StartCoroutine(Wait_CheckNewTeamData((int)behaviorList[0]));
                    break;
                case "TeamMove":
                    // TeamMove uses 1 as the team ID and 2 as the column offset.
                    yield return StartCoroutine(IE_TeamMove((int)behaviorList[1], (int)behaviorList[2]));
                    yield return StartCoroutine(Wait_CheckNewTeamData((int)behaviorList[0]));
                    break;
                case "StartAttack":
                    // StartAttack takes the fight dictionary from entry 4. Afterwards the opponent
                    // applies its front reorder and team HP, then this side's team data is
                    // applied.
                    yield return StartCoroutine(IE_StartAttack((Dictionary<int, Dictionary<int, List<Dictionary<string, int>>>>)behaviorList[4]));
                    yield return StartCoroutine(oppScript.Wait_FroutOrder_AverageHP((int)behaviorList[0]));
                    yield return StartCoroutine(Wait_CheckNewTeamData((int)behaviorList[0]));
                    break;
                case "MoveHero":
                    yield return StartCoroutine(IE_MoveHero((int)behaviorList[1]));
                    break;
                case "CallForHelp":
                    // CallForHelp spawns the soldiers listed in entry 1 without waiting.
                    fn_InitSoldiers((List<object>)behaviorList[1]);
                    break;
                default:
                    UnityEngine.Debug.Log(Player.name + "  behavior:" + behavior[0] + "  oID:" + behaviorList[0]);
                    break;
            }
            // After each entry, hero values for its operation are applied to both sides.
            fn_SyncAll((int)behaviorList[0]);
        }
        isLoopBehavior = false;
        // With the queue empty, input may return.
        fn_CheckActiveAll();
    }
    //两格的兵互换，其中一格可为空
    IEnumerator IE_SoldiersWarp(BlockScript block1, BlockScript block2)
    {
        SoldierScript soldier1 = block1.soldierScript;
        SoldierScript soldier2 = block2.soldierScript;
        // Both blocks are emptied first, so fn_SetSoldierBlock cannot clear the partner's new
        // block.
        block1.soldierScript = block2.soldierScript = null;
        // The second soldier's move is not awaited; only the first soldier's is. If block1 was
        // empty, the method ends at once.
        if (soldier2)
            StartCoroutine(IE_MoveSoldier(soldier2, block1));
        if (soldier1)
            yield return StartCoroutine(IE_MoveSoldier(soldier1, block2));
    }
    //小队左右移动offsetValue列，与目标格的兵互换
    IEnumerator IE_TeamMove(int teamID, int offsetValue)
    {
        Coroutine last = null;
        // Iterates over a copy of the values. Each team member swaps with the block offsetValue
        // columns away in its own row.
        foreach (SoldierScript soldier in new List<SoldierScript>(SoldiersSets.Values))
        {
            if (soldier.Team_Index == teamID)
                last = StartCoroutine(IE_SoldiersWarp(soldier.curBlock, Blocks[soldier.curBlock.Coord_X + offsetValue, soldier.curBlock.Coord_Y]));
        }
        // Waits only for the last swap started.
        yield return last;
    }
    /// <summary>
    /// 出击：攻击者冲向对方的兵，双方按服务器的减血显示；宝珠减值扣在对方护盾上
    /// </summary>
    IEnumerator IE_StartAttack(Dictionary<int, Dictionary<int, List<Dictionary<string, int>>>> fightList)
    {
        fn_SetAnimState(AnimState.Attack);
        foreach (KeyValuePair<int, Dictionary<int, List<Dictionary<string, int>>>> attacker in fightList)
        {
            // 内应登记在对方
            SoldierScript soldier = SoldiersSets.ContainsKey(attacker.Key) ? SoldiersSets[attacker.Key] : oppScript.SoldiersSets[attacker.Key];
            // Each attacker's fight lists are walked in dictionary order.
            foreach (List<Dictionary<string, int>> fights in attacker.Value.Values)
            {
                foreach (Dictionary<string, int> fight in fights)
                {
                    // If a defender is already gone, the charge and its damage are skipped, but
                    // the attacker's own loss and any orb loss still apply.
                    if (oppScript.SoldiersSets.ContainsKey(fight["oppSoldierID"]))
                    {
                        SoldierScript oppSoldier = oppScript.SoldiersSets[fight["oppSoldierID"]];
                        // The attacker charges to the defender before the damage is shown.
                        yield return StartCoroutine(fn_SubSoldierMove(soldier.transform, oppSoldier.transform.position, 10f));
                        MainScript.fn_PlayGlobalSound(MainScript.Sound_Blade);
                        oppSoldier.fn_UpdateHP(-fight["oppHpDec"], string.Empty);
                        oppSoldier.fn_CheckDestroy(false, SoldierScript.PowerAddTo.Both);
                    }
                    soldier.fn_UpdateHP(-fight["myHpDec"], string.Empty);
                    // Orb damage lowers the opponent's BaoZhuHp and refreshes its shield number.
                    if (fight["baozhuDec"] > 0)
                    {
                        oppScript.AVATAR.BaoZhuHp -= fight["baozhuDec"];
                        oppScript.fn_AddEquipEffect_Init(true, oppScript.playerEquip);
                    }
                }
            }
            // After all its fights, the attacker returns to its block and is then checked for
            // death.
            yield return StartCoroutine(fn_SubSoldierMove(soldier.transform, soldier.curBlock.transform.position, 10f));
            soldier.fn_CheckDestroy(false, SoldierScript.PowerAddTo.Both);
        }
        // Back to idle. If a winner was recorded meanwhile, the game ends now, with a delay of 1.5
        // when the winner is the local player and 1 otherwise.
        fn_SetAnimState(AnimState.Idel);
        // 宝珠被攻破(结算原因1只记下胜者)：出击演完才结束战斗
        if (MainScript.WinPlayer)
            MainScript.fn_GameEnd(MainScript.WinPlayer, MainScript.WinPlayer.AVATAR.isPlayer() ? 1.5f : 1);
    }
    //主将左右移动offsetPos列
    IEnumerator IE_MoveHero(int offsetPos)
    {
        // HeroPos1 and HeroPos2 keep the old columns until the slide, at speed 5, has finished.
        int pos1 = HeroPos1 + offsetPos;
        yield return StartCoroutine(fn_SubSoldierMove(HeroTrans, new Vector3((pos1 - 2) * (fn_isPlayer1() ? 1 : -1), 0, HeroInitZ), 5f));
        HeroPos1 = pos1;
        HeroPos2 = pos1 + 1;
    }
    public void fn_AddOperateResult(int oID, Dictionary<int, Dictionary<string, int>> AllSoldierInfo)
    {
        // Stored per oID; a later result for the same oID overwrites the earlier one.
        WD_OperateResultList[oID] = AllSoldierInfo;
    }
    public void fn_AddTeamTimeResult(int oID, List<object> waitingTimesList)
    {
        WD_TeamWaitTime[oID] = waitingTimesList;
    }
    public void fn_AddOrderData_AverageHP(int oID, Dictionary<int, int> soldiersPosDict, Dictionary<int, int> teamHPDict)
    {
        WD_FroutOrder_AverageHP[oID] = new List<Dictionary<int, int>> { soldiersPosDict, teamHPDict };
    }
    public void AddBlocksInfo(int oID, List<object> infos)
    {
        WD_BlocksResultData[oID] = infos;
    }
    /// <summary>
    /// 等待布阵结果：血量、小队与出征等待回合
    /// </summary>
    public IEnumerator Wait_CheckNewTeamData(int oID)
    {
        // Polls once per frame, with no timeout, until fn_AddOperateResult has stored this oID.
        while (!WD_OperateResultList.ContainsKey(oID))
            yield return null;
        foreach (KeyValuePair<int, Dictionary<string, int>> item in WD_OperateResultList[oID])
        {
            // Results for soldiers not in this side's set are ignored.
            if (!SoldiersSets.ContainsKey(item.Key))
                continue;
            SoldierScript soldier = SoldiersSets[item.Key];
            soldier.fn_SetHP(item.Value["hp"]);
            // No teamID means the soldier is single now.
            soldier.Team_Index = item.Value.ContainsKey("teamID") ? item.Value["teamID"] : 0;
            if (item.Value.ContainsKey("waitTime"))
                soldier.fn_SetWT(item.Value["waitTime"], true);
        }
        // Consumed entries are removed, so each result is applied once.
        WD_OperateResultList.Remove(oID);
        if (WD_TeamWaitTime.ContainsKey(oID))
        {
            foreach (Dictionary<string, object> team in WD_TeamWaitTime[oID])
                fn_SetTeamWaitTimes((int)team["teamID"], (int)team["waitingTimes"]);
            WD_TeamWaitTime.Remove(oID);
        }
    }
    void fn_SetTeamWaitTimes(int teamID, int waitingTimes)
    {
        foreach (SoldierScript soldier in SoldiersSets.Values)
        {
            if (soldier.Team_Index == teamID)
                soldier.fn_SetWT(waitingTimes, true);
        }
    }
    /// <summary>
    /// 等待前移结果：士兵移到新格子（blockID = 行 * 6 + 列），小队血量取平均值
    /// </summary>
    public IEnumerator Wait_FroutOrder_AverageHP(int oID)
    {
        // Runs on the attacked side's script and waits for that side's own reorder data.
        while (!WD_FroutOrder_AverageHP.ContainsKey(oID))
            yield return null;
        List<Dictionary<int, int>> orderData = WD_FroutOrder_AverageHP[oID];
        WD_FroutOrder_AverageHP.Remove(oID);
        // Entry 0 maps soldier ID to new blockID. Soldiers slide there without the move being
        // awaited.
        foreach (KeyValuePair<int, int> item in orderData[0])
        {
            SoldierScript soldier = SoldiersSets[item.Key];
            fn_SetSoldierBlock(soldier, slfBlocks[item.Value]);
            StartCoroutine(fn_SubSoldierMove(soldier.transform, slfBlocks[item.Value].transform.position, 10f));
        }
        // Entry 1 maps team ID to the HP given to every member of that team.
        foreach (KeyValuePair<int, int> item in orderData[1])
        {
            foreach (SoldierScript soldier in SoldiersSets.Values)
            {
                if (soldier.Team_Index == item.Key)
                    soldier.fn_SetHP(item.Value);
            }
        }
    }
    #endregion

    #region --- 主将数值同步 ---
    public void fn_AddSyncHeroHp(int oID, int[] values)
    {
        WD_SyncHeroHp[oID] = values;
    }
    public void fn_AddSyncHeroAp(int oID, int value)
    {
        WD_SyncHeroAp[oID] = value;
    }
    public void fn_AddSyncHeroPw(int oID, int[] values)
    {
        WD_SyncHeroPw[oID] = values;
    }
    public void fn_AddSyncHeroFc(int oID, int[] values)
    {
        WD_SyncHeroFc[oID] = values;
    }
    // The values of an operation may be queued on either side's script, so both are applied.
    void fn_SyncAll(int oID)
    {
        fn_SyncHeroData(oID);
        oppScript.fn_SyncHeroData(oID);
    }
    /// <summary>
    /// 行为播放完后同步该操作ID的主将数值（自己, 对方）
    /// </summary>
    void fn_SyncHeroData(int oID)
    {
        // Each pair is [this side, opponent]: a queued [100, 80] sets own HP to 100 and the
        // opponent's to 80. Entries are removed once applied.
        if (WD_SyncHeroHp.ContainsKey(oID))
        {
            AVATAR.fn_SetHeroHp_All(WD_SyncHeroHp[oID][0]);
            oppScript.AVATAR.fn_SetHeroHp_All(WD_SyncHeroHp[oID][1]);
            WD_SyncHeroHp.Remove(oID);
        }
        if (WD_SyncHeroPw.ContainsKey(oID))
        {
            AVATAR.fn_SetHeroPw_All(WD_SyncHeroPw[oID][0]);
            oppScript.AVATAR.fn_SetHeroPw_All(WD_SyncHeroPw[oID][1]);
            WD_SyncHeroPw.Remove(oID);
        }
        if (WD_SyncHeroFc.ContainsKey(oID))
        {
            AVATAR.fn_SetHeroFc_All(WD_SyncHeroFc[oID][0]);
            oppScript.AVATAR.fn_SetHeroFc_All(WD_SyncHeroFc[oID][1]);
            WD_SyncHeroFc.Remove(oID);
        }
        if (WD_SyncHeroAp.ContainsKey(oID))
        {
            // Action points are set for this side only.
            AVATAR.fn_SetHeroAp_All(WD_SyncHeroAp[oID]);
            WD_SyncHeroAp.Remove(oID);
        }
    }
    public void fn_ClearWD_AP()
    {
        // Drops every queued value without applying it.
        WD_SyncHeroHp.Clear();
        WD_SyncHeroAp.Clear();
        WD_SyncHeroPw.Clear();
        WD_SyncHeroFc.Clear();
        HPArray.Clear();
        APArray.Clear();
    }
    void fn_ResetDecHp_Lao()
    {
        DecHpDict_Lao.Clear();
    }
    #endregion
}
