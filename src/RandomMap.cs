/*
 * Builds, saves, reloads and shows a node map on a scrolling UI panel, either a fixed tutorial
 * layout or a random layout taken from the avatar's map parameters. It also routes popup windows,
 * item use and battle entry to the avatar's requests. A new map runs fn_CreateNew: fn_Init first
 * resets the counters, the occupancy grid and the child icons. Then a random walk over a
 * three-column grid places icons through fn_CreateIcon_Master and fn_CopyIcon and links them with
 * fn_CopyRoad, and MasterTatal, FeederTatal and CurFeederGapID decide each icon's type. Each icon
 * is recorded by fn_AddSaveData and sent once by fn_SaveData. A saved map is rebuilt by
 * fn_LoadData in list order, and both paths depend on fn_Init running first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using LitJson;

public class RandomMap : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other scripts can reach the live instance only after this object has woken;
    /// fn_SetItem checks it before touching UI.
    /// </summary>
    public static RandomMap self;

    /// <summary>
    /// ScrollParent carries the icons and roads; ScrollBranch is a second layer whose size and
    /// position are scaled by BranchDeep in fn_SetLastMapSizePos and Drag_ScrollMap.
    /// </summary>
    public RectTransform ScrollParent, ScrollBranch;
    /// <summary>
    /// Parallax factor: with 1.5, a ScrollParent offset of 100 becomes 150 on ScrollBranch, and a
    /// map height of 1000 becomes 1500.
    /// </summary>
    public float BranchDeep = 1.5f;
    /// <summary>
    /// Templates cloned by fn_CopyIcon and fn_CopyRoad; each clone is parented under IconParent or
    /// RoadParent.
    /// </summary>
    public RectTransform IconRef, RoadRef;
    public RectTransform IconParent, RoadParent;
    public RectTransform Panel_RandomMap;
    public GameObject BottomPanel;
    /// <summary>
    /// Particle object that fn_SetIcon moves onto the award box icon; fn_Init pulls it back under
    /// this transform before destroying icons.
    /// </summary>
    public Transform PS;
    /// <summary>
    /// Sprites are picked by index in fn_SetIcon, and the chosen sprite's texture size becomes the
    /// icon size.
    /// </summary>
    public Sprite[] Icons = new Sprite[12];
    public Text Text_Hp, Text_MaxHp, Text_Power, Text_MaxPower;
    /// <summary>
    /// Fill image whose fillAmount is the fragment count times PerHPFragment.
    /// </summary>
    public Image Fragment;
    #region BaseData
    /// <summary>
    /// Main-path slots still to place during generation. fn_Init sets it to Battles + Inn +
    /// OneLastAward, each main icon after the start takes one, and the generation loop stops at
    /// zero.
    /// </summary>
    public int MasterTatal = 0;
    /// <summary>
    /// Side icons (boxes, mysteries, hot springs) still to place; starts at their sum in fn_Init.
    /// </summary>
    int FeederTatal;
    /// <summary>
    /// The value 3 sets the grid rows per battle, the save lag in fn_CreateNew, the cap on
    /// FeederMinGap and the two-step limit of a branch in fn_TryCreateFeeder.
    /// </summary>
    int FeederFollowDist3 = 3;
    /// <summary>
    /// Counts copied from MapParamArray indexes 1 to 5; Inn is spent as inns are placed.
    /// </summary>
    class MapData
    {
        public int Battles, Boxs, Mystery, Inn, HotSpring;
    }
    /// <summary>
    /// Occupancy grid: the first index is the column 0..2 and the second is the row; 1 marks a cell
    /// already holding an icon, so walks never overlap.
    /// </summary>
    int[,] GirdArray;
    /// <summary>
    /// CurRowID counts sideways steps in a row and CurCluID counts forward steps in a row;
    /// fn_CreateIcon_Master updates both after each icon, and fn_RandomDir_Master reads them to
    /// limit turns.
    /// </summary>
    int CurRowID = 0;
    int CurCluID = 0;
    /// <summary>
    /// Main icons placed since the last side icon, clamped to 0..4 and reset to 0 whenever a side
    /// icon takes a main slot.
    /// </summary>
    int ConnectBattlesNum = 0;
    /// <summary>
    /// Main icons since the last side icon; each step raises the side-icon chance by 30 points in
    /// fn_CreateIcon_Master.
    /// </summary>
    int CurFeederGapID = 0;
    /// <summary>
    /// Minimum gap before a side icon may appear. With Battles 10, Inn 1 and 4 side icons:
    /// MasterTatal 12, 12/4-1 = 2, min(2, 2) = 2. Integer division gives 0 once side icons are at
    /// least half of MasterTatal.
    /// </summary>
    int FeederMinGap;
    /// <summary>
    /// Largest absolute y reached by a placed icon, written in fn_CopyIcon; fn_SetLastMapSizePos
    /// turns it into the scroll height.
    /// </summary>
    public int backPosY;
    /// <summary>
    /// Added to every generated icon position after the grid step and the jitter.
    /// </summary>
    Vector2 OrgOffset = new Vector2(-60, 130);
    MapData mapData = new MapData();
    /// <summary>
    /// Each entry is {kind, index, 1} with kind 1 box, 2 mystery, 3 hot spring; fn_SetRandomFeeder
    /// removes an entry once it is used, so each side icon appears once.
    /// </summary>
    List<List<int>> FeederData = new List<List<int>>();
    /// <summary>
    /// Grid cell in generation, a jitter pair for offsets, and a pixel position when fn_LoadData
    /// reuses it.
    /// </summary>
    public struct CroodXY
    {
        public int x, y;
    }
    /// <summary>
    /// Per-icon record kept during fn_CreateNew so that saving can trail placement.
    /// </summary>
    struct IconData
    {
        public int PosX, PosY;
        public CroodXY OffsetPos;
        public RectTransform IconRect;
    }
    #endregion

    #region IllusoryData
    /// <summary>
    /// True selects the tutorial map; fn_LoadTutMap sets it and fn_CreateOrLoadMap clears it.
    /// fn_Init, fn_SetIcon, sub_SetIcon and fn_LoadData branch on it.
    /// </summary>
    public bool Tut_Ill = true;
    /// <summary>
    /// isTutLoaded and isIllLoaded stop a second entry from rebuilding the same map; each load
    /// clears the other flag, and Click_EndToGetAward clears isIllLoaded so that the next entry
    /// rebuilds.
    /// </summary>
    public bool isTutLoaded = false;
    public bool isIllLoaded = false;
    private KBEngine.Avatar avatar;
    /// <summary>
    /// Copper price of the skim attack, shown on its button in Start and checked in
    /// Click_TestEntryBattle.
    /// </summary>
    private int illBattleCopper;
    /// <summary>
    /// Minutes that must pass before the inn's OK button unlocks; compared with fn_GetModTime.
    /// </summary>
    private int SleepTime = 60;
    /// <summary>
    /// Fill per fragment: a configured illusoryHPFragment of 5 gives 0.2, so 3 fragments fill 60%
    /// of the bar.
    /// </summary>
    public float PerHPFragment;
    /// <summary>
    /// Per-instance copy of the map background material, made once in fn_SetMapColor so that the
    /// shader values set here stay off the shared asset.
    /// </summary>
    private Material MapMat;
    #endregion

    #region UI
    public RectTransform Panel_Mystery, Panel_Battle, Panel_BattleAward, Panel_Box, Panel_Inn, Panel_HotSpring;//弹出窗口
    public RectTransform Panel_Frame_Award, Panel_ItemFrame;
    public RectTransform Black_TutBattleFrame;//新手礼包汤姆玩法讲解
    /// <summary>
    /// Values match the itemID 1..5 used by fn_SetItem, fn_UsedItem and Click_Items; here the enum
    /// only labels the log line.
    /// </summary>
    public enum ItemType { 侦察令 = 1, 灵药 = 2, 回魂丹 = 3, 鸡血 = 4, 火药 = 5, }
    /// <summary>
    /// One main slot held back for the closing pair: at MasterTatal 1 the icon becomes EndBattle
    /// and at 0 AwardBox, and side icons and inns need MasterTatal above it.
    /// </summary>
    private const int OneLastAward = 1;
    public RectTransform PlayerRect, Panel_Frame_Tips, Panel_Frame_Help;
    public struct ItemsData
    {
        public int search;
        public int drugs;
        public int revive;
        public int chickenBlood;
        public int gunpowder;
    }
    /// <summary>
    /// Local item counts kept in step by fn_SetItem and shown on the item icons and battle buttons.
    /// </summary>
    public ItemsData itemsData;
    public string[] ItemNameKey = new string[] { "IDS_ILLUSORY_ItemName1", "IDS_ILLUSORY_ItemName2", "IDS_ILLUSORY_ItemName3", "IDS_ILLUSORY_ItemName4", "IDS_ILLUSORY_ItemName5" };
    /// <summary>
    /// Indexed by itemID - 1.
    /// </summary>
    public Transform[] ItemIcons = new Transform[5];//0侦察令，  1灵药 ，  2回魂丹， 3鸡血，  4火药
    #endregion

    #region Event
    /// <summary>
    /// Id of the icon last clicked, set by fn_SetClickIconID and sent with every map request.
    /// </summary>
    public int CurIconID;
    IconParam CurIconParam;
    #endregion

    #region Battle
    /// <summary>
    /// Icons the player marker has already moved to; fn_SetCurBattlePos moves the marker only the
    /// first time an icon is added.
    /// </summary>
    List<RectTransform> IconRectList = new List<RectTransform>();
    #endregion
    /// <summary>
    /// Running number given to main-path Battle icons as they are saved; fn_Init resets it to 0.
    /// </summary>
    private int SequenceNum = 0;
    #region SaveData
    /// <summary>
    /// One icon in save or load form; the fields mirror the keys written by fn_AddSaveData and read
    /// by fn_SetData_AndLoad.
    /// </summary>
    struct IconSaveData
    {
        public RectTransform rect;
        public bool isFeeder;
        public int id, posX, posY;
        public IconParam.IconType iconType;
        public int num;
        public int view;
        public bool isOpen;
    }
    /// <summary>
    /// tutData holds the fixed tutorial layout, loadData the converted saved map, and saveData the
    /// dictionaries sent to the avatar.
    /// </summary>
    private List<IconSaveData> tutData = new List<IconSaveData>();
    private List<IconSaveData> loadData = new List<IconSaveData>();
    private List<object> saveData = new List<object>();
    #endregion

    public GameObject Text_TutTip;
    /// <summary>
    /// Steps 0, 2, ..., 10 and wraps, so neighbouring battle icons start their sword animation at
    /// different offsets.
    /// </summary>
    private int SwordAnimOffset;

    void Awake()
    {
        // Assigned in Awake rather than Start so that callers in other Start methods find it; the
        // avatar may still be null here, and fn_Init allows for that.
        self = this;
        avatar = UI.inst.AVATAR;
    }
    /// <summary>
    /// Reads row 1 of BaseSetting; each value is parsed with int.Parse, so a non-integer entry
    /// throws before the UI is filled.
    /// </summary>
    void Start()
    {
        JSonLoader jsn = JSonLoader.self;
        illBattleCopper = int.Parse(jsn.GetTableInfo(jsn.BaseSetting, 1, "illBattleCopper").ToString());
        SleepTime = int.Parse(jsn.GetTableInfo(jsn.BaseSetting, 1, "SleepTime").ToString());
        // The 1.0f numerator makes the division a float division; an int numerator would give 0
        // for any count above 1.
        PerHPFragment = 1.0f / int.Parse(jsn.GetTableInfo(jsn.BaseSetting, 1, "illusoryHPFragment").ToString());
        Panel_Battle.FindChild("Frame/Bottom/Button_AttackSkim/Text_skimNum").GetComponent<Text>().text = illBattleCopper.ToString();
        fn_SetMaxPowerShow(int.Parse(jsn.GetTableInfo(jsn.BaseSetting, 1, "IllusoryPowerMax").ToString()));
        fn_SetHPFragmentShow();
    }
    #region ******************Load******************
    //返回当前要进入的地图类型
    public int GetIllusoryState()
    {
        int illState = 0;
        int illusoryHP = UI.inst.AVATAR.fn_GetIllusoryHP();
        Debug.Log("GetIllusoryState:  MapCount:" + avatar.MapList.Count + "  isIllLoaded:" + isIllLoaded + "  illusoryHP:" + illusoryHP);
        if (illusoryHP > 0)
        {
            if (avatar.MapList.Count == 0)
            {
                illState = 1;
            }
            else if (!avatar.fn_isMapDone())
            {
                illState = 2;
            }
            else
            {
                illState = 3;
            }
        }
        else
        {
            illState = 4;
        }
        Debug.Log("illusoryState:" + illState);
        return illState;
    }
    //返回当前地图类型的标题和内容
    public string[] GetIllusoryTitle()
    {
        // Index 0 of MapParamArray is the map type, matched against the MapType column of
        // IllusoryJson to find the row.
        int MapType = avatar.MapParamArray[0];
        JsonData mapRow = JSonLoader.self.GetTableRow_ByValue(JSonLoader.self.IllusoryJson, "MapType", MapType.ToString());
        string Title = mapRow["Title"].ToString();
        string Content = mapRow["Content"].ToString();
        Debug.Log("GetIllusoryTitle:  MapType:" + MapType + "  Title:" + Title);
        return new string[] { Title, Content };
    }
    public string GetIllusoryGod()
    {
        // Index 6 of MapParamArray is the god type, used directly as the IllusoryJson row for the
        // God text.
        int GodType = avatar.MapParamArray[6];
        Debug.Log("GetIllusoryGod:  GodType:" + GodType);
        string godText = JSonLoader.self.GetTableInfo(JSonLoader.self.IllusoryJson, GodType, "God").ToString();
        Debug.Log("GetIllusoryGod2: GodText:" + godText);
        return godText;
    }
    /// <summary>
    /// The story picture and Tut_Ill are set even when the tutorial is already built; only the
    /// rebuild is skipped, and the HP, power and item parts are then hidden.
    /// </summary>
    public void fn_LoadTutMap()
    {
        Debug.Log("fn_LoadTutMap  isTutLoaded:" + isTutLoaded);
        fn_ShowStoryPic(0);
        Debug.Log("----------这里需开启底条界面判断----------");
        Tut_Ill = true;
        if (isTutLoaded)
            return;
        isTutLoaded = true;
        isIllLoaded = false;
        InitTut();
        fn_LoadData(tutData);
        fn_SetModePartShow(false, false);
    }
    //这个方法应该在每次打开入口时执行,若没有地图则创建新地图，否则读取之前的地图
    public void fn_CreateOrLoadMap()
    {
        Debug.Log(">>>>>>>>>>>>>>>>>>>>fn_CreateOrLoadMap  isIllLoaded:" + isIllLoaded + "  Tut_Ill:" + Tut_Ill + "  MapList:" + avatar.MapList.Count);
        Tut_Ill = false;
        if (isIllLoaded) return;

        isTutLoaded = false;
        isIllLoaded = true;
        if (avatar.MapList.Count == 0)
        {
            fn_CreateNew();
        }
        else
        {
            fn_SetData_AndLoad(avatar.MapList);
        }
        bool isIllusory = avatar.MapParamArray[0] == 0;
        fn_SetModePartShow(true, isIllusory);
    }
    #endregion

    #region *1********************初始化数据********************

    /// <summary>
    /// Resets every generation counter, rebuilds the counts and grid from MapParamArray, clears old
    /// icons and roads, and refreshes the HP, power and colour display; fn_CreateNew and
    /// fn_LoadData both call it first.
    /// </summary>
    private void fn_Init()
    {
        Debug.Log("初始化");
        CurRowID = 0; CurCluID = 0; CurFeederGapID = 0; backPosY = 0;
        ConnectBattlesNum = 0;
        SequenceNum = 0;
        // Starts empty; with no avatar the God type stays 0 and the array is never filled.
        int[] MapParamArr = new int[] { };
        int GodType = 0;
        if (avatar != null)
        {
            MapParamArr = avatar.MapParamArray;
            GodType = MapParamArr[6];
        }

        mapData = new MapData();
        // Counts, grid and side list are rebuilt only when the battle count is above zero;
        // otherwise they keep their previous values.
        if (MapParamArr[1] > 0)
        {
            mapData = new MapData() { Battles = MapParamArr[1], Boxs = MapParamArr[2], Mystery = MapParamArr[3], Inn = MapParamArr[4], HotSpring = MapParamArr[5] };
            FeederTatal = mapData.Boxs + mapData.Mystery + mapData.HotSpring;
            // With Battles 10 and Inn 1, MasterTatal becomes 12: ten battles, one inn and the slot
            // for the end pair.
            MasterTatal = mapData.Battles + mapData.Inn + OneLastAward;
            FeederMinGap = FeederTatal > 0 ? Mathf.Min(MasterTatal / FeederTatal - 1, FeederFollowDist3 - 1) : 0;//支线最小间距

            FeederData.Clear();
            // Three columns and three rows per battle, so with 10 battles the walk can reach row
            // 29.
            GirdArray = new int[3, mapData.Battles * FeederFollowDist3];//棋盘数组

            // Side entries are added boxes first, then mysteries, then hot springs, each numbered
            // from 1 within its kind.
            for (int i = 1; i <= mapData.Boxs; i++)
            {
                FeederData.Add(new List<int>() { 1, i, 1 });
            }
            for (int i = 1; i <= mapData.Mystery; i++)
            {
                FeederData.Add(new List<int>() { 2, i, 1 });
            }
            for (int i = 1; i <= mapData.HotSpring; i++)
            {
                FeederData.Add(new List<int>() { 3, i, 1 });
            }
            Debug.Log("FeederMinGap:" + FeederMinGap + "  FeederTatal:" + FeederTatal + "  MasterTatal:" + MasterTatal + "  BattlesCount:" + mapData.Battles);
        }
        if (avatar != null)
            Debug.Log("fn_Init  illusoryHP:" + (int)avatar.getDefinedProperty("illusoryHP"));
        // The award box's particles are taken out first, so they outlive its icon for the next
        // award box. Children are destroyed immediately and from the back. That way childCount is
        // already zero when fn_CopyIcon numbers the new icons.
        PS.parent = transform;
        for (int i = IconParent.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(IconParent.GetChild(i).gameObject);
        }
        for (int i = RoadParent.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(RoadParent.GetChild(i).gameObject);
        }
        // Scroll back to the top before the new map is sized and centred.
        ScrollParent.anchoredPosition = Vector2.zero;
        if (avatar != null)
        {
            fn_SetHpShow((int)avatar.getDefinedProperty("illusoryHP"));
            fn_SetMaxHpShow((int)avatar.getDefinedProperty("illusoryMaxHP"));
            fn_SetPowerShow((int)avatar.getDefinedProperty("illusoryPower"));
            fn_SetHPFragmentShow();
            avatar.fn_GetItems();
        }
        // The tutorial always uses colour set 0, whatever the avatar's god type.
        fn_SetMapColor(Tut_Ill ? 0 : GodType);
    }
    /// <summary>
    /// Creates the material copy on first use, then writes hue, saturation and value for the god
    /// type; a type without a case keeps hue 0, saturation 1 and value 1.
    /// </summary>
    private void fn_SetMapColor(int GodType)
    {
        if (MapMat == null)
        {
            Image image = ScrollParent.GetChild(0).GetComponent<Image>();
            MapMat = Instantiate(image.material);
            image.material = MapMat;
        }

        int _Hue = 0;
        float _Saturation = 1;
        float _Value = 1;
        switch (GodType)
        {
            case 0: _Hue = 156; _Saturation = 0.9f; _Value = 0.7f; break;
            case 1: _Hue = 112; _Saturation = 0.9f; break;
            case 2: _Hue = 150; _Saturation = 0.9f; break;
            case 3: _Hue = 190; _Saturation = 0.7f; break;
            case 4: _Hue = 32; _Saturation = 0.9f; break;
            case 5: _Hue = 306; break;
            case 6: _Hue = 335; break;
            case 7: _Hue = 350; _Saturation = 1.2f; break;
        }
        Debug.Log(MapMat.name + "  GodType:" + GodType + "  Hue:" + _Hue + "  Sat:" + _Saturation + "  Val:" + _Value);
        MapMat.SetInt("_Hue", _Hue);
        MapMat.SetFloat("_Saturation", _Saturation);
        MapMat.SetFloat("_Value", _Value);
    }
    #endregion

    #region ****************2****************开始生成****************
    /// <summary>
    /// Does nothing when the avatar's battle count is 0. Otherwise it starts in a random column at
    /// row 0, walks until MasterTatal reaches 0, saves the layout, and opens roads from the start
    /// icon.
    /// </summary>
    public void fn_CreateNew()
    {
        Debug.Log("创建新地图");
        if (avatar != null && avatar.MapParamArray[1] == 0) return;

        fn_Init();
        saveData.Clear();
        // Random.Range with ints excludes the upper bound, so the column is 0, 1 or 2.
        CroodXY curCrood = new CroodXY() { x = Random.Range(0, 3), y = 0 };
        CroodXY backCrood = curCrood;
        CroodXY offset = new CroodXY();
        int id = 0;
        // The start icon: with a null back rect it becomes Start and takes no main slot.
        RectTransform newRect = fn_CreateIcon_Master(curCrood.x, curCrood.y, null, backCrood, 0, ref offset);
        RectTransform oldRect = newRect;
        RectTransform curRect = newRect;
        List<IconData> iconDataList = new List<IconData>();
        int FeederPos = 0;
        // The start icon is always the first saved entry, which fn_LoadData relies on.
        fn_AddSaveData(false, newRect.GetComponent<IconParam>());
        // Each pass places one main icon. A side icon gives its slot back, so the loop runs one
        // extra pass for every side icon placed.
        while (MasterTatal > 0)
        {
            int dir = fn_RandomDir_Master(curCrood.x, curCrood.y);
            switch (dir)
            {
                case 0: curCrood.x--; break;
                case 1: curCrood.y++; break;
                case 2: curCrood.x++; break;
                case 3: curCrood.y--; break;
            }
            id++;
            // offset is passed by ref, so the jitter not re-rolled for this step carries over from
            // the last one.
            newRect = fn_CreateIcon_Master(curCrood.x, curCrood.y, curRect, backCrood, id, ref offset);
            fn_CopyRoad(curCrood.x, curCrood.y, newRect, curRect, backCrood);
            // Copied after the road is made, because fn_CopyRoad needs the previous cell to tell a
            // sideways step from a forward one.
            backCrood = new CroodXY() { x = curCrood.x, y = curCrood.y };
            curRect = newRect;
            //------存储到列表
            iconDataList.Add(new IconData()
            {
                PosX = curCrood.x,
                PosY = curCrood.y,
                OffsetPos = offset,
                IconRect = newRect
            });
            // Saving trails placement by three icons: at id 4, FollowDistNum is 1 and the icon
            // with id 1 at list index 0 is saved, then FeederPos becomes 1.
            int FollowDistNum = id - FeederFollowDist3;
            if (FollowDistNum > 0)
            {
                //------存储支线
                Debug.Log(">>FeederPos:" + FollowDistNum);
                IconData feederData = iconDataList[FollowDistNum - 1];
                fn_AddSaveData(false, feederData.IconRect.GetComponent<IconParam>());
                FeederPos = FollowDistNum;
            }
        }
        // Saves the icons still held back: if the last id is 12, FeederPos is 9 and indexes 9 to
        // 11 are saved. With three or fewer icons, FeederPos stays 0 and all are saved here.
        for (int i = FeederPos; i < iconDataList.Count; i++)
        {
            fn_AddSaveData(false, iconDataList[i].IconRect.GetComponent<IconParam>());
        }
        fn_SaveData();
        //-----设置滚动范围
        fn_SetLastMapSizePos();
        //---------------开放战斗-----------------
        oldRect.GetComponent<IconParam>().fn_OpenRoad(null);
        fn_SetBattleIconActive();
        //---------------人物位置-----------------
        PlayerRect.gameObject.SetActive(true);
        fn_SetScrollCenterPos();
    }

    /// <summary>
    /// Height is |backPosY| + 400; with backPosY 2330 the content is 2730 high and the branch layer
    /// 4095. Both child layers are reset to the origin.
    /// </summary>
    private void fn_SetLastMapSizePos()
    {
        Debug.Log("backPosY:" + backPosY + "  FeederTatal:" + FeederTatal);
        int backPos = Mathf.Abs(backPosY) + 400;
        ScrollParent.sizeDelta = new Vector2(ScrollParent.sizeDelta.x, backPos);
        ScrollBranch.sizeDelta = new Vector2(ScrollParent.sizeDelta.x, backPos * BranchDeep);
        RoadParent.anchoredPosition = Vector2.zero;
        IconParent.anchoredPosition = Vector2.zero;
    }

    /// <summary>
    /// Direction codes are 0 for x-1, 1 for y+1, 2 for x+1 and 3 for y-1. The first step after the
    /// start is always 1, and sideways moves need at least two forward steps in a row.
    /// </summary>
    private int fn_RandomDir_Master(int curX, int curY)
    {
        Debug.Log("RandomDir:" + curX + "  " + curY);
        if (IconParent.childCount <= 1)
        {
            return 1;
        }
        List<int> dirArray = new List<int> { 0, 1, 2, 3 };
        // Short-circuit keeps curX - 1 from being read at column 0, and curX + 1 from being read
        // at column 2 on the next line.
        if (curX == 0 || GirdArray[curX - 1, curY] != 0 || CurCluID <= 1) { dirArray.Remove(0); }
        if (curX == 2 || GirdArray[curX + 1, curY] != 0 || CurCluID <= 1) { dirArray.Remove(2); }
        // Going back is dropped at row 0, after one or two sideways steps in a row, or when the
        // cell below is taken.
        if (curY == 0 || CurRowID == 2 || (curY > 0 && GirdArray[curX, curY - 1] != 0 || CurRowID == 1)) { dirArray.Remove(3); }
        // After three forward steps in a row forward is dropped, which forces a turn.
        if (CurCluID == 3 || GirdArray[curX, curY + 1] != 0) { dirArray.Remove(1); }
        string textArray = string.Empty;
        foreach (int dir in dirArray)
        {
            textArray += dir + " ";
        }
        // Random.Range(0, Count) excludes Count, so every remaining direction is equally likely.
        int randomDir = dirArray[Random.Range(0, dirArray.Count)];
        Debug.Log("dirArray:" + textArray + "  randomDir:" + randomDir + "  CurID:" + CurRowID);
        return randomDir;
    }

    /// <summary>
    /// Marks the cell, rolls new jitter on the axis of the step, places the icon, and picks its
    /// type. Pixel position is (x+1, y+1)*200 + offset*10 + OrgOffset; for cell (1, 2) and offset
    /// (1, -2) that gives (400, 600) + (10, -20) + (-60, 130) = (350, 710).
    /// </summary>
    RectTransform fn_CreateIcon_Master(int posX, int posY, RectTransform backRect, CroodXY backCrood, int count, ref CroodXY backOffset)
    {
        Debug.Log("------ Create: " + posX + "  " + posY + "  count:" + count);
        GirdArray[posX, posY] = 1;
        // A forward or back step re-rolls the y jitter; a sideways step re-rolls the x jitter.
        if (posY != backCrood.y)
        {
            backOffset.y = fn_GetRandomOffset();
        }
        else
        {
            backOffset.x = fn_GetRandomOffset();
        }
        Vector2 pos = new Vector2((posX + 1), (posY + 1)) * 200 + new Vector2(backOffset.x, backOffset.y) * 10 + OrgOffset;
        RectTransform newRect = fn_CopyIcon(pos, backRect ? (int)backRect.anchoredPosition.y : 0, backRect);
        if (backRect == null)
        {
            // The start icon hides child 0, the number badge that fn_SetIconNumText uses.
            newRect.GetChild(0).gameObject.SetActive(false);
            fn_SetIcon(newRect, IconParam.IconType.Start, 0, true);
            Debug.Log("空块位置1：" + posX + "  " + posY);
        }
        else
        {
            CurFeederGapID++;
            MasterTatal--;
            int feederRoll = Random.Range(0, 100);
            Debug.Log("RandomEmpty:" + feederRoll + "  childCount:" + IconParent.childCount + "  MasterTatal:" + MasterTatal + "  FeederTatal:" + FeederTatal);
            // A side icon needs entries left, a gap above FeederMinGap, a roll of at most 30 per
            // gap step, and MasterTatal above 1. With a gap of 2, rolls 0..60 pass, a 61% chance.
            if (FeederData.Count > 0 && CurFeederGapID > FeederMinGap && feederRoll <= CurFeederGapID * 30 && MasterTatal > OneLastAward)
            {
                fn_SetRandomFeeder(newRect);
                // MasterTatal++ returns the slot taken above, so side icons never count against
                // the main total.
                CurFeederGapID = 0; MasterTatal++; FeederTatal--; ConnectBattlesNum = 0;
            }
            else
            {
                // An inn needs a slot left before the end pair, less than 70% of the battle count
                // left, and a roll at or above the left share minus 30. With 10 battles and
                // MasterTatal 5, the bar is 50-30 = 20, so rolls 20..99 pass, an 80% chance.
                if (mapData.Inn > 0 && MasterTatal > OneLastAward && MasterTatal < mapData.Battles * 0.7f && Random.Range(0, 100) >= ((float)MasterTatal / mapData.Battles * 100 - 30))
                {
                    fn_SetIcon(newRect, IconParam.IconType.Inn, 0, true);
                    mapData.Inn--;
                }
                else if (MasterTatal > OneLastAward)
                {
                    fn_SetIcon(newRect, IconParam.IconType.Battle, count);
                }
                else if (MasterTatal == OneLastAward)
                {
                    fn_SetIcon(newRect, IconParam.IconType.EndBattle, count);
                }
                else if (MasterTatal == 0)
                {
                    fn_SetIcon(newRect, IconParam.IconType.AwardBox, count);
                }
                ConnectBattlesNum = Mathf.Clamp(ConnectBattlesNum + 1, 0, 4);
            }
        }
        // A step up starts a new forward run and ends any sideways run; a change of column does
        // the opposite. A step down changes neither counter.
        if (posY > backCrood.y)
        {
            CurRowID = 0;
            CurCluID++;
        }
        else if (backCrood.x != posX)
        {
            CurRowID++; CurCluID = 0;
        }
        Debug.Log("------ EndCreate CurRowID:" + CurRowID + "  CurCluID:" + CurCluID);
        return newRect;
    }
    /// <summary>
    /// Like fn_CreateIcon_Master but with y negated and the jitter doubled: cell (1, 2) with offset
    /// (1, 0) gives (400, -600) + (20, 0) + (-60, 130) = (360, -470). The back rect must not be
    /// null.
    /// </summary>
    RectTransform fn_CreateIcon_Feeder(int posX, int posY, CroodXY backCrood, ref CroodXY backOffset, RectTransform backRect)
    {
        Debug.Log("CreateFeeder: " + posX + "  " + posY);
        GirdArray[posX, posY] = 1;
        if (posY != backCrood.y)
        {
            backOffset.y = fn_GetRandomOffset();
        }
        else
        {
            backOffset.x = fn_GetRandomOffset();
        }
        Vector2 pos = new Vector2((posX + 1), -(posY + 1)) * 200 + new Vector2(backOffset.x, backOffset.y) * 20 + OrgOffset;
        return fn_CopyIcon(pos, (int)backRect.anchoredPosition.y, backRect);
    }
    #endregion

    #region Icon和Road
    /// <summary>
    /// Maps the icon type to a sprite index, sets the alternate sprite, swords and particles,
    /// writes the number, and sizes the icon to its sprite. The number badge is shown only for
    /// Battle, and swords appear on Battle and EndBattle icons only while they are not open.
    /// </summary>
    private void fn_SetIcon(RectTransform IconRect, IconParam.IconType iconType, int num = 0, bool open = false)
    {
        RectTransform swords = IconRect.FindChild("Swords").GetComponent<RectTransform>();
        bool showNum = false;
        int spriteID = 0;
        switch (iconType)
        {
            case IconParam.IconType.Empty:
                spriteID = 0;
                // Empty and Start icons turn off their Button, so they cannot be clicked.
                IconRect.GetComponent<Button>().enabled = false;
                break;
            case IconParam.IconType.Start:
                spriteID = 6;
                IconRect.GetComponent<Button>().enabled = false;
                break;
            case IconParam.IconType.Battle:
                spriteID = 1; showNum = true;
                IconRect.GetComponent<IconParam>().fn_SetIcon2Sprite(Icons[1], Icons[8]);
                swords.localScale = new Vector3(0.9f, 0.9f, 1);
                if (!open) swords.gameObject.SetActive(true);
                break;
            case IconParam.IconType.EndBattle:
                spriteID = 7;
                IconRect.GetComponent<IconParam>().fn_SetIcon2Sprite(Icons[7], Icons[8]);
                swords.localScale = new Vector3(0.7f, 0.7f, 1);
                swords.anchoredPosition = new Vector2(-12, 0);
                if (!open) swords.gameObject.SetActive(true);
                break;
            case IconParam.IconType.Inn:
                spriteID = 5;
                break;
            case IconParam.IconType.Mystery:
                spriteID = 3;
                break;
            case IconParam.IconType.HotSpring:
                spriteID = 4;
                IconRect.GetComponent<IconParam>().fn_SetIcon2Sprite(Icons[4], Icons[11]);
                break;
            case IconParam.IconType.Box:
                spriteID = 2;
                IconRect.GetComponent<IconParam>().fn_SetIcon2Sprite(Icons[2], Icons[9]);
                break;
            case IconParam.IconType.AwardBox:
                spriteID = 12;
                IconRect.GetComponent<IconParam>().fn_SetIcon2Sprite(Icons[12], Icons[9]);
                if (PS)
                {
                    // The particles are re-parented under the award box and centred on it.
                    PS.parent = IconRect;
                    PS.localPosition = Vector3.zero;
                    PS.gameObject.SetActive(true);
                }
                break;
        }
        IconRect.FindChild("NumBottom").gameObject.SetActive(showNum);

        // While a fresh random map is being generated, the passed number is replaced by the main
        // slots used so far: with a total of 12 and MasterTatal 9, the number is 3.
        if (!Tut_Ill && avatar.MapList.Count == 0)
        {
            num = mapData.Battles + mapData.Inn + OneLastAward - MasterTatal;
        }
        if (iconType == IconParam.IconType.Battle || iconType == IconParam.IconType.EndBattle)
        {
            fn_SetIconNumText(IconRect, num, iconType == IconParam.IconType.Battle);
            // Shared across icons, so each new battle icon's offset is 2 ahead of the one before.
            SwordAnimOffset = (SwordAnimOffset + 2) % 12;
            IconRect.FindChild("Swords").GetComponent<SwordRot>().fn_SetOffset(SwordAnimOffset);
        }
        else if (iconType == IconParam.IconType.Box)
        {
            fn_SetIconNumText(IconRect, num);
        }
        Sprite icon = Icons[spriteID];
        // The name uses IconParam.num, which fn_SetIconNumText has just set for battles and boxes;
        // other types keep whatever num they had.
        IconRect.name = icon.name + "_" + IconRect.GetComponent<IconParam>().num;
        IconRect.GetComponent<IconParam>().iconType = iconType;
        IconRect.GetComponent<Image>().sprite = icon;
        // The sprite's texture size becomes the rect size, so each icon shows at its native pixel
        // size.
        IconRect.sizeDelta = new Vector2(icon.texture.width, icon.texture.height);
        IconRect.GetComponent<IconParam>().fn_SetIconOpen_Show(open);
    }
    /// <summary>
    /// Stores the number on IconParam and writes it to child 0's text. The badge is visible only
    /// when the number is nonzero and show is true, so box numbers are stored but hidden.
    /// </summary>
    void fn_SetIconNumText(RectTransform IconRect, int num, bool show = false)
    {
        IconParam icon = IconRect.GetComponent<IconParam>();
        icon.num = num;
        Transform NumRect = IconRect.GetChild(0);
        NumRect.gameObject.SetActive(num != 0 && show);
        NumRect.GetChild(0).GetComponent<Text>().text = num.ToString();
    }
    /// <summary>
    /// Places a road halfway between the two icons, stretched to their distance and turned 90
    /// degrees when x changes. From (350, 710) to (350, 510) the road sits at (350, 610) and is 200
    /// long. The road is registered on both icons.
    /// </summary>
    private RectTransform fn_CopyRoad(int posX, int posY, RectTransform curRect, RectTransform backRect, CroodXY backPos, bool isFeeder = false)
    {
        RectTransform newRect = Instantiate(RoadRef);
        newRect.SetParent(RoadParent);
        newRect.localScale = Vector3.one;
        Vector3 pos = (curRect.GetComponent<IconParam>().posXY + backRect.anchoredPosition) / 2;
        newRect.anchoredPosition3D = pos;
        // The road's number comes from the child count after parenting, so numbering starts at 0.
        newRect.name = RoadRef.name + (RoadParent.childCount - 1);
        int dist = (int)Vector2.Distance(curRect.GetComponent<IconParam>().posXY, backRect.anchoredPosition);
        newRect.sizeDelta = new Vector2(newRect.sizeDelta.x, dist);
        bool isRotate = backPos.x != posX;
        if (isRotate) { newRect.localEulerAngles = new Vector3(0, 0, 90); }
        newRect.GetComponent<Image>().color = new Color(1, 1, 1, 0.2f);
        curRect.GetComponent<IconParam>().fn_AddRoad(newRect);
        backRect.GetComponent<IconParam>().fn_AddRoad(newRect);
        return newRect;
    }
    /// <summary>
    /// Clones the icon template, gives it an id and position, tracks the furthest y, and links it
    /// both ways with the back icon. Without an explicit id, the id is the child index; fn_Init's
    /// immediate destroy makes the first new icon 0.
    /// </summary>
    private RectTransform fn_CopyIcon(Vector2 pos, int backY, RectTransform backRect, int childOrder_ID = -1)
    {
        RectTransform newRect = Instantiate(IconRef);
        newRect.SetParent(IconParent);
        newRect.localScale = Vector3.one;
        newRect.anchoredPosition3D = pos;
        if (childOrder_ID == -1)
        {
            childOrder_ID = IconParent.childCount - 1;
        }
        newRect.GetComponent<IconParam>().id = childOrder_ID;
        newRect.GetComponent<IconParam>().posXY = pos;
        if (backRect)
        {
            Debug.Log("fn_CopyIcon:" + backRect + "  pos.y:" + pos.y + "  backRect Y:" + backRect.anchoredPosition.y);
        }

        // backPosY moves only when the new icon lies further from the origin in y than its back
        // icon.
        if (Mathf.Abs(pos.y) > Mathf.Abs(backRect ? backRect.anchoredPosition.y : 0))
        {
            backPosY = (int)pos.y;
        }
        if (backRect)
        {
            backRect.GetComponent<IconParam>().fn_AddIcon(newRect);
            newRect.GetComponent<IconParam>().fn_AddIcon(backRect);
        }
        return newRect;
    }
    #endregion

    #region 支线出现
    /// <summary>
    /// Grows a branch of up to two icons from a fork icon at the given cell. It returns early when
    /// the fork's id is below 2, when no side icons are left, when the gap is below FeederMinGap,
    /// or on a 31% roll while the gap is within two of the minimum.
    /// </summary>
    private void fn_TryCreateFeeder(int posX, int posY, RectTransform backRectOld, CroodXY backOffsetOld)
    {
        if (backRectOld.GetComponent<IconParam>().id < 2) return;
        Debug.Log("TryCreateFeeder  CurFeederGapID:" + CurFeederGapID + "  MasterTatal:" + MasterTatal + "  FeederTatal:" + FeederTatal + "  posX:" + posX + "  posY:" + posY);
        if (FeederTatal == 0)
            return;
        if (MasterTatal > 0)
        {
            if (CurFeederGapID < FeederMinGap)
                return;

            if (CurFeederGapID <= FeederMinGap + 2 && Random.Range(0, 100) <= 30)
                return;
        }
        else
        {
            Debug.Log("--------------------MasterTatal为0了--------------------");
        }
        CroodXY curCrood = new CroodXY() { x = posX, y = posY };
        CroodXY backOffset = backOffsetOld;
        RectTransform backRect = backRectOld;
        // FeederFollowDist3 - 1 gives two branch steps; posX and posY move with each step, while
        // curCrood keeps the previous cell for road direction.
        for (int feederPos = 0; feederPos < FeederFollowDist3 - 1; feederPos++)
        {
            int randomDir = fn_RandomDir_Feeder(posX, posY, feederPos);
            if (randomDir > -1)
            {
                CurFeederGapID = 0;
            }
            switch (randomDir)
            {
                case 0: posX--; break;
                case 1: posY++; break;
                case 2: posX++; break;
                case 3: posY--; break;
                // Boxed in on the second step: the first branch icon becomes a side icon, its slot
                // is given back, and its save entry, the last one, is rewritten as a side entry.
                case -1:
                    if (feederPos == 1)
                    {
                        MasterTatal++;
                        fn_SetRandomFeeder(backRect);
                        saveData.RemoveAt(saveData.Count - 1);
                        fn_AddSaveData(true, backRect.GetComponent<IconParam>());
                    }
                    return;
            }
            Debug.Log("支线第" + (feederPos + 1) + "次  MasterTatal:" + MasterTatal + "  FeederTatal:" + FeederTatal);
            RectTransform newRect = fn_CreateIcon_Feeder(posX, posY, curCrood, ref backOffset, backRect);
            fn_CopyRoad(posX, posY, newRect, backRect, curCrood, true);
            curCrood = new CroodXY() { x = posX, y = posY };
            backRect = newRect;
            // The first branch icon is a side battle while more than two main slots remain;
            // otherwise it becomes a side icon and the branch stops after saving it.
            if (feederPos == 0)
            {
                backRectOld.GetComponent<IconParam>().FeederrRect = newRect;
                FeederTatal--;
                if (MasterTatal > 2)
                {
                    MasterTatal--;
                    fn_SetIcon(newRect, IconParam.IconType.Battle);
                    newRect.GetComponent<IconParam>().isFeeder = true;
                }
                else
                {
                    fn_SetRandomFeeder(newRect);
                    fn_AddSaveData(true, newRect.GetComponent<IconParam>());
                    return;
                }
            }
            else
            {
                fn_SetRandomFeeder(newRect);
            }
            fn_AddSaveData(true, newRect.GetComponent<IconParam>());
        }
    }
    /// <summary>
    /// Draws a random entry from FeederData, sets the matching icon type and number, and removes
    /// the entry. An empty list leaves the icon unchanged.
    /// </summary>
    private void fn_SetRandomFeeder(RectTransform CurRect)
    {
        if (FeederData.Count == 0)
            return;
        List<int> RandomData = FeederData[Random.Range(0, FeederData.Count)];
        IconParam.IconType iconType = IconParam.IconType.Start;
        switch (RandomData[0])
        {
            case 1:
                iconType = IconParam.IconType.Box;
                break;
            case 2:
                iconType = IconParam.IconType.Mystery;
                break;
            case 3:
                // Hot springs are only taken once two or fewer feeders are left, or when only hot
                // springs are left. Otherwise the pick is drawn again.
                if (FeederData.Count > 2 && FeederData.Exists(d => d[0] != 3))
                {
                    fn_SetRandomFeeder(CurRect);
                    return;
                }
                iconType = IconParam.IconType.HotSpring;
                break;
        }
        // A kind outside 1..3 leaves the type as Start; no icon is set, but the entry is still
        // removed.
        if (iconType != IconParam.IconType.Start)
        {
            fn_SetIcon(CurRect, iconType, RandomData[1]);
        }
        // List.Remove matches by reference, so only the drawn list is removed, even if another
        // entry has the same values.
        FeederData.Remove(RandomData);
    }
    /// <summary>
    /// Same direction codes as fn_RandomDir_Master, limited only by the grid edges and occupied
    /// cells. On the second branch step (one_Two 1) a move back into row 0 is also dropped. Returns
    /// -1 when no direction is left.
    /// </summary>
    private int fn_RandomDir_Feeder(int curX, int curY, int one_Two)
    {
        Debug.Log("RandomDir2:" + curX + "  " + curY);
        List<int> dirArray = new List<int> { 0, 1, 2, 3 };
        if (curX == 0 || GirdArray[curX - 1, curY] != 0) { dirArray.Remove(0); }
        if (curX == 2 || GirdArray[curX + 1, curY] != 0) { dirArray.Remove(2); }
        if (curY == 0 || (curY > 0 && (GirdArray[curX, curY - 1] != 0 || (one_Two == 1 && curY - 1 == 0)))) { dirArray.Remove(3); }//如果在最左边或前方有图标则取消-1
        if ((GirdArray[curX, curY + 1] != 0)) { dirArray.Remove(1); }
        string textArray = string.Empty;
        foreach (int dir in dirArray)
        {
            textArray += dir + " ";
        }
        Debug.Log("dirArray2:" + textArray);
        if (dirArray.Count == 0)
        {
            return -1;
        }
        else
        {
            int randomDir = dirArray[Random.Range(0, dirArray.Count)];
            Debug.Log("dirArray2:" + textArray + "  randomDir:" + randomDir + "  CurRowID:" + CurRowID);
            return randomDir;
        }
    }
    #endregion

    #region Other
    /// <summary>
    /// Integer Random.Range excludes 3, so the jitter is -2 to 2 inclusive.
    /// </summary>
    private int fn_GetRandomOffset()
    {
        return Random.Range(-2, 3);
    }
    /// <summary>
    /// Keeps the branch layer's x equal to the map's x and scales its y by BranchDeep.
    /// </summary>
    public void Drag_ScrollMap()
    {
        ScrollBranch.anchoredPosition = new Vector2(ScrollParent.anchoredPosition.x, ScrollParent.anchoredPosition.y * BranchDeep);
    }
    void Update()
    {
        if (Panel_RandomMap.gameObject.activeSelf)
        {
            // PingPong over 0.5 times 30 gives 0 to 15, so the marker bobs between y -30 and -45.
            PlayerRect.GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -30 - Mathf.PingPong(Time.time, 0.5f) * 30);
        }
    }
    //设置道具数量
    public void fn_SetItem(int itemID, int addNum, bool Abs_Rel = false)
    {
        int num = 0;
        switch (itemID)
        {
            case 1:
                itemsData.search = Abs_Rel ? addNum : itemsData.search + addNum;
                num = itemsData.search;
                avatar.fn_SetView(CurIconID, 1);
                break;
            case 2:
                itemsData.drugs = Abs_Rel ? addNum : itemsData.drugs + addNum;
                num = itemsData.drugs;
                break;
            case 3:
                itemsData.revive = Abs_Rel ? addNum : itemsData.revive + addNum;
                num = itemsData.revive;
                break;
            case 4:
                itemsData.chickenBlood = Abs_Rel ? addNum : itemsData.chickenBlood + addNum;
                num = itemsData.chickenBlood;
                fn_SetBloodState();
                break;
            case 5:
                itemsData.gunpowder = Abs_Rel ? addNum : itemsData.gunpowder + addNum;
                num = itemsData.gunpowder;
                break;
        }
        Debug.Log("物品变更 Abs_Rel:" + Abs_Rel + "  item:" + (ItemType)itemID + "  " + (Abs_Rel ? addNum : num + addNum));

        // Unity's overloaded bool test treats a destroyed object as false, so a torn-down map
        // skips the UI writes.
        if (self && self.transform)
        {
            ItemIcons[itemID - 1].FindChild("Text").GetComponent<Text>().text = num.ToString();
            // Battle buttons are refreshed only while the battle panel is open.
            if (Panel_Battle.gameObject.activeSelf)
            {
                if (itemID == 1) Sub_SetButton_Search(true);
                else if (itemID == 5) Sub_SetButton_Gunpowder();
            }
        }
        avatar.fn_SetItemNum(itemID, num);
    }
    public void fn_ResetItemsData()
    {
        itemsData.search = 0;
        itemsData.drugs = 0;
        itemsData.revive = 0;
        itemsData.chickenBlood = 0;
        itemsData.gunpowder = 0;
    }
    /// <summary>
    /// The used mark on item 4 shows only while illusoryChickenbloodUsed is 1.
    /// </summary>
    public void fn_SetBloodState()
    {
        Image UsedImg = ItemIcons[3].FindChild("Image_Used").GetComponent<Image>();
        UsedImg.enabled = (int)avatar.getDefinedProperty("illusoryChickenbloodUsed") == 1;
    }
    /// <summary>
    /// Item 1 reveals the current battle's details, and item 5 closes the battle panel and opens
    /// the current icon directly; items 2 and 4 only show a message, and item 3 has no case.
    /// </summary>
    public void fn_UsedItem(int itemID)
    {
        switch (itemID)
        {
            case 1:
                fn_SetBattleFrameText(true);
                break;
            case 2:
                DnyamicInfoManager.self.fn_AddShowDnyInfo(Localization.Get("IDS_DNYINFO_UsedLingYao")); break;
            case 4:
                DnyamicInfoManager.self.fn_AddShowDnyInfo(Localization.Get("IDS_DNYINFO_UsedJiXue")); break;
            case 5:
                Panel_Battle.gameObject.SetActive(false);
                DnyamicInfoManager.self.fn_AddShowDnyInfo(Localization.Get("IDS_DNYINFO_UsedHuoYao"));
                CurIconParam.respOpenIcon(true);
                break;
        }
    }

    public void fn_SetClickIconID(int iconID, IconParam iconParam)
    {
        CurIconID = iconID;
        CurIconParam = iconParam;
    }
    /// <summary>
    /// The marker moves only the first time an icon is passed in; later calls for the same icon are
    /// ignored.
    /// </summary>
    public void fn_SetCurBattlePos(RectTransform iconRect)
    {
        if (!IconRectList.Contains(iconRect))
        {
            IconRectList.Add(iconRect);
            PlayerRect.anchoredPosition = iconRect.anchoredPosition;
        }
    }
    /// <summary>
    /// Acts only when the id matches the icon last clicked, so late replies for other icons are
    /// dropped.
    /// </summary>
    public void fn_SetIconOpen(int id, bool open)
    {
        if (CurIconParam && CurIconParam.id == id)
        {
            CurIconParam.respOpenIcon(open);
        }
    }
    #endregion

    #region 弹出窗口
    //汤姆的简介窗口
    public void fn_OpenTutBattleFrame(bool open)
    {
        Black_TutBattleFrame.gameObject.SetActive(open);
        if (!open) return;
        MainSound.self.fn_PlayEffectSound(MainSound.self.Sound_ListOpen, true);

        Text TitleInfo = Black_TutBattleFrame.FindChild("Frame/BottomFrame/LabBottom/Text").GetComponent<Text>();
        Text ContentInfo = Black_TutBattleFrame.FindChild("Frame/BottomFrame/ContentBoard/Text_Content").GetComponent<Text>();
        TitleInfo.text = Localization.Get(JSonLoader.self.GetTableInfo(JSonLoader.self.TutorialLevelJson, CurIconID, "levelName").ToString());
        ContentInfo.text = Localization.Get(JSonLoader.self.GetTableInfo(JSonLoader.self.TutorialLevelJson, CurIconID, "introduce").ToString());
    }
    //战斗窗口
    public void fn_OpenBattleFrame()
    {
        if (avatar.CurHeroID_Base == 0)
        {
            Debug.Log("必须配置主将");
            return;
        }
        if (avatar.Stamina == 0)
        {
            fn_OpenFrame_Tips(Localization.Get("IDS_OPENFRAME_NoStamina"));
            return;
        }
        if ((int)avatar.getDefinedProperty("illusoryHP") == 0)
        {
            Debug.Log("没有足够血量了");
            return;
        }
        MainSound.self.fn_PlayEffectSound(MainSound.self.Sound_ListOpen, true);
        Panel_Battle.gameObject.SetActive(true);
        bool isview = avatar.fn_isLevelView(CurIconID);
        Debug.Log("是否被侦察：" + isview);
        fn_SetBattleFrameText(isview);
        Sub_SetButton_Gunpowder();
    }
    /// <summary>
    /// Gunpowder can be used only with a positive count and never on the EndBattle icon;
    /// CurIconParam must already be set by a click.
    /// </summary>
    void Sub_SetButton_Gunpowder()
    {
        Button Button_Gunpowder = Panel_Battle.FindChild("Frame/Bottom/Button_Gunpowder").GetComponent<Button>();
        Text ItemText = Button_Gunpowder.transform.FindChild("ItemsNum").GetComponent<Text>();
        ItemText.text = "(" + itemsData.gunpowder + ")";
        Debug.Log(Button_Gunpowder + "  CurIconParam：" + CurIconParam + "  itemsData：" + itemsData);
        Button_Gunpowder.interactable = itemsData.gunpowder > 0 && !(CurIconParam.iconType == IconParam.IconType.EndBattle);
    }
    /// <summary>
    /// Search is allowed only with a positive count and while the details are still hidden.
    /// </summary>
    void Sub_SetButton_Search(bool show)
    {
        Button Button_Search = Panel_Battle.FindChild("Frame/Bottom/Button_Search").GetComponent<Button>();
        Text ItemText = Button_Search.transform.FindChild("ItemsNum").GetComponent<Text>();
        ItemText.text = "(" + itemsData.search + ")";
        Button_Search.interactable = itemsData.search > 0 && !show;
    }
    /// <summary>
    /// Hidden details show the localized unknown text in all four fields; revealed ones take
    /// indexes 0 to 3 of the avatar's battle config.
    /// </summary>
    void fn_SetBattleFrameText(bool show)
    {
        Text Text_Hero = Panel_Battle.FindChild("Frame/Text_Hero").GetComponent<Text>();
        Text Text_Hp = Panel_Battle.FindChild("Frame/Text_Hp").GetComponent<Text>();
        Text Text_Soldier = Panel_Battle.FindChild("Frame/Text_Soldier").GetComponent<Text>();
        Text Text_Equip = Panel_Battle.FindChild("Frame/Text_Equip").GetComponent<Text>();

        Sub_SetButton_Search(show);

        if (!show)
        {
            Text_Equip.text = Text_Soldier.text = Text_Hp.text = Text_Hero.text = Localization.Get("IDS_GENERAL_Unknown");
        }
        else
        {
            string[] battleConfig = avatar.fn_GetBattleConfig(CurIconID);
            Text_Hero.text = battleConfig[0];
            Text_Hp.text = battleConfig[1];
            Text_Soldier.text = battleConfig[2];
            Text_Equip.text = battleConfig[3];
        }
    }
    //先打开再starRun层升级
    public void fn_OpenBattleAffectFrame(bool open)
    {
        // The level effect runs only for map type 0.
        Panel_BattleAward.gameObject.SetActive(open);
        if (open && avatar.MapParamArray[0] == 0)
        {
            LevelAffect.self.fn_StartRun();
        }
    }

    public void fn_OpenBoxFrame(bool open)
    {
        Panel_Box.gameObject.SetActive(open);
    }
    /// <summary>
    /// Opening starts the countdown coroutine; closing only hides the panel.
    /// </summary>
    public void fn_OpenInnFrame(bool open)
    {
        Panel_Inn.gameObject.SetActive(open);
        if (open) StartCoroutine(IE_ShowInnTime());
    }
    /// <summary>
    /// Keeps the OK button locked and moves the slider with elapsed minutes until SleepTime is
    /// reached or the panel is no longer active; then it sets the ready text, fills the slider and
    /// unlocks OK.
    /// </summary>
    IEnumerator IE_ShowInnTime()
    {
        Text Text_SleepTime = Panel_Inn.transform.FindChild("Frame/Text_SleepTime").GetComponent<Text>();
        Slider sld_Time = Panel_Inn.transform.FindChild("Frame/Slider_Time").GetComponent<Slider>();
        Button Button_Ok = Panel_Inn.transform.FindChild("Frame/Bottom/Button_Ok").GetComponent<Button>();

        Button_Ok.interactable = false;
        Text_SleepTime.text = Localization.Get("IDS_ILLUSORY_NotTime");
        while (Panel_Inn && Panel_Inn.gameObject.activeSelf && fn_GetModTime() < SleepTime)
        {
            sld_Time.value = fn_GetModTime();
            yield return null;
        }

        Text_SleepTime.text = Localization.Get("IDS_ILLUSORY_BeTime");
        sld_Time.value = sld_Time.maxValue;
        Button_Ok.interactable = true;
    }
    private float fn_GetModTime()
    {
        // Minutes since lastWatchAddTimestamp: 150 seconds gives 2.5. The property is unboxed as
        // uint, so it must be stored as that type.
        return (float)(LocalTime.GetLongTime() - (uint)avatar.getDefinedProperty("lastWatchAddTimestamp"))/60;        
    }
    public void fn_OpenHotSpringFrame(bool open)
    {
        Panel_HotSpring.gameObject.SetActive(open);
    }

    public void fn_OpenMysteryFrame(bool open)
    {
        Panel_Mystery.gameObject.SetActive(open);
    }

    /// <summary>
    /// Closes all other panels before showing the tip, so only one popup is visible.
    /// </summary>
    public void fn_OpenFrame_Tips(string str, AudioClip audio = null)
    {
        if (audio) MainSound.self.fn_PlayEffectSound(audio, true);
        Click_CloseAllPanel();
        Text InfoText = Panel_Frame_Tips.FindChild("Frame/BottomFrame/ContentBoard/Text_Content").GetComponent<Text>();
        InfoText.text = str;
        Panel_Frame_Tips.gameObject.SetActive(true);
    }

    public void fn_OpenFrame_Help(string title, string str)
    {
        Click_CloseAllPanel();
        Text TitleText = Panel_Frame_Help.FindChild("Frame/LabBottom/Text").GetComponent<Text>();
        TitleText.text = Localization.Get(title);
        Text InfoText = Panel_Frame_Help.FindChild("Frame/ContentBoard/Scroll_Parent/Text_Content").GetComponent<Text>();
        Debug.Log(str);
        InfoText.text = Localization.Get(str);
        // Sizing the text to its preferred height lets the scroll area fit the whole help text.
        InfoText.rectTransform.sizeDelta = new Vector2(InfoText.rectTransform.sizeDelta.x, InfoText.preferredHeight);
        Panel_Frame_Help.gameObject.SetActive(true);
    }
    public void fn_OpenFrame_Award(string str)
    {
        Debug.Log("打开奖励窗口，需要装饰图标");
        MainSound.self.fn_PlayEffectSound(MainSound.self.Sound_Awards, true);
        Text InfoText = Panel_Frame_Award.FindChild("Frame/BottomFrame/ContentBoard/Text_Content").GetComponent<Text>();
        InfoText.text = str;
        Panel_Frame_Award.gameObject.SetActive(true);
    }
    #endregion

    #region 按钮回调
    /// <summary>
    /// The inn is closed through fn_OpenInnFrame(false), which starts no coroutine.
    /// </summary>
    public void Click_CloseAllPanel()
    {
        Panel_Frame_Tips.gameObject.SetActive(false);
        Panel_Frame_Help.gameObject.SetActive(false);
        fn_OpenBoxFrame(false);
        fn_OpenMysteryFrame(false);
        fn_OpenHotSpringFrame(false);
        fn_OpenInnFrame(false);
    }
    /// <summary>
    /// Only items 2 and 4 get a use button, and for them the close button shifts 100 to the right.
    /// Item 4 can be used only if it has not been used yet.
    /// </summary>
    public void Click_Items(int itemID)
    {
        Text TitleInfo = Panel_ItemFrame.FindChild("Frame/BottomFrame/LabBottom/Text").GetComponent<Text>();
        Text ContentInfo = Panel_ItemFrame.FindChild("Frame/BottomFrame/ContentBoard/Text_Content").GetComponent<Text>();
        Transform Bottom = Panel_ItemFrame.FindChild("Frame/Bottom");
        RectTransform Button_Close = Bottom.FindChild("Button_Close").GetComponent<RectTransform>();
        Button Button_UseDrugs = Bottom.FindChild("Button_UseDrugs").GetComponent<Button>();
        Button Button_UseBlood = Bottom.FindChild("Button_UseBlood").GetComponent<Button>();
        Button_UseDrugs.gameObject.SetActive(false);
        Button_UseBlood.gameObject.SetActive(false);
        switch (itemID)
        {
            case 1:
                TitleInfo.text = Localization.Get("IDS_ILLUSORY_ItemName1");
                ContentInfo.text = Localization.Get("IDS_ILLUSORY_ItemExplain1");
                Button_Close.anchoredPosition = Vector2.zero;
                break;
            case 2:
                TitleInfo.text = Localization.Get("IDS_ILLUSORY_ItemName2");
                ContentInfo.text = Localization.Get("IDS_ILLUSORY_ItemExplain2");
                Button_UseDrugs.gameObject.SetActive(true);
                Button_UseDrugs.interactable = UI.inst.AVATAR.fn_GetItemNum(2) > 0;
                Button_Close.anchoredPosition = new Vector2(100f, 0f);
                break;
            case 3:
                TitleInfo.text = Localization.Get("IDS_ILLUSORY_ItemName3");
                ContentInfo.text = Localization.Get("IDS_ILLUSORY_ItemExplain3");
                Button_Close.anchoredPosition = Vector2.zero;
                break;
            case 4:
                TitleInfo.text = Localization.Get("IDS_ILLUSORY_ItemName4");
                ContentInfo.text = Localization.Get("IDS_ILLUSORY_ItemExplain4");
                Button_UseBlood.gameObject.SetActive(true);
                Button_UseBlood.interactable = UI.inst.AVATAR.fn_GetItemNum(4) > 0 && (int)UI.inst.AVATAR.getDefinedProperty("illusoryChickenbloodUsed") == 0;
                Button_Close.anchoredPosition = new Vector2(100f, 0f);
                break;
            case 5:
                TitleInfo.text = Localization.Get("IDS_ILLUSORY_ItemName5");
                ContentInfo.text = Localization.Get("IDS_ILLUSORY_ItemExplain5");
                Button_Close.anchoredPosition = Vector2.zero;
                break;
        }
        Panel_ItemFrame.gameObject.SetActive(true);
    }
    /// <summary>
    /// The panel closes in every case; the server request is sent only when the avatar holds at
    /// least one of the item.
    /// </summary>
    public void Click_UseItem(int itemID)
    {
        switch (itemID)
        {
            case 1:
                Debug.Log("使用侦察 CurIconID:" + CurIconID + "  ItemNum:" + avatar.fn_GetItemNum(itemID));
                break;
            case 2:
                Debug.Log("使用灵药");
                break;
            case 4:
                Debug.Log("使用鸡血");
                break;
            case 5:
                Debug.Log("使用火药 CurIconID:" + CurIconID);
                break;
        }
        Panel_ItemFrame.gameObject.SetActive(false);
        if (avatar.fn_GetItemNum(itemID) > 0)
        {
            avatar.reqIllusoryUseItem(itemID, CurIconID);
        }
    }
    public void Click_reqIllusoryOpenBox()
    {
        // Integer Random.Range gives a level from 1 to 5.
        int LevelID = Random.Range(1, 6);
        avatar.reqIllusoryOpenBox(CurIconID, LevelID);
    }
    //进入汤姆的战斗
    public void Click_Entry5TutBattle()
    {
        MainSound.self.fn_ClickSound();
        TutorialLevel.self.fn_EntryLevel(CurIconID);
    }
    //进入幻境战斗
    public void Click_TestEntryBattle(bool useSkim)
    {
        if (avatar.CurHeroID_Base == 0)
        {
            Debug.Log("必须配置主将");
            return;
        }
        if (avatar.Stamina == 0)
        {
            fn_OpenFrame_Tips(Localization.Get("IDS_OPENFRAME_NoStamina"));
            return;
        }
        if ((int)avatar.getDefinedProperty("illusoryHP") == 0)
        {
            Debug.Log("没有足够血量了");
            return;
        }
        if (useSkim)
        {
            if ((int)avatar.getDefinedProperty("copper") < illBattleCopper)
            {
                fn_OpenFrame_Tips(Localization.Get("IDS_OPENFRAME_NoCopper"));
                return;
            }
            fn_OpenBattleAffectFrame(true);
        }
        else
        {
            avatar.reqEnterIllusoryBattle(CurIconID, 100);
        }
    }
    public void Click_EndToGetAward()
    {
        // Clearing the flag makes the next fn_CreateOrLoadMap rebuild the map.
        isIllLoaded = false;
        Panel_Frame_Award.gameObject.SetActive(false);
        UI_PVE.self.fn_SetSoldierMenuInfo_PVE();
        UI_ShowMode.self.fn_SwitchUIScene(UI_ShowMode.SwitchedScene.A_MainCity, false);
    }
    public void fn_reqIllusoryOpenMystery(int rotatePosID)
    {
        avatar.reqIllusoryOpenMystery(CurIconID, rotatePosID);
    }
    //传递关卡ID和幻化ID进入幻境战斗
    public void fn_reqEntryBattle(int afId)
    {
        avatar.reqEnterIllusoryBattle(CurIconID, afId);
    }
    public void Click_reqUseHotSpring()
    {
        avatar.reqUseHotSpring(CurIconID);
    }
    public void Click_reqUseInn()
    {
        avatar.reqTakeReset();
    }
    public void Click_reqIllusoryRecovery()
    {
        avatar.reqIllusoryRecovery();
    }
    public void Click_reqIllusoryRefresh()
    {
        avatar.reqIllusoryRefresh();
    }
    //打开或刷新幻境地图
    public void Click_CreateOrLoadMap()
    {
        UI_ShowMode.self.fn_QuickEnterScene(UI_ShowMode.SwitchedScene.M_Illusory);
    }
    #endregion
    #region 地图UI变化
    public void fn_SetHpShow(int value)
    {
        Text_Hp.text = value.ToString();
    }
    public void fn_SetMaxHpShow(int value)
    {
        Text_MaxHp.text = value.ToString();
    }
    public void fn_SetPowerShow(int value)
    {
        Text_Power.text = value.ToString();
    }
    public void fn_SetMaxPowerShow(int value)
    {
        Text_MaxPower.text = value.ToString();
    }
    public void fn_SetHPFragmentShow()
    {
        Fragment.fillAmount = PerHPFragment * (int)avatar.getDefinedProperty("illusoryHPFragment");
    }
    #endregion
    /// <summary>
    /// Six fixed main icons up the middle: Start id 0, then battles 101 to 104 and 200 numbered 1
    /// to 5. isOpen here is replaced in sub_SetIcon, which checks done levels by id in tutorial
    /// mode.
    /// </summary>
    public void InitTut()
    {
        tutData.Clear();
        KBEngine.Avatar avata = UI.inst.AVATAR;
        tutData.Add(new IconSaveData() { isFeeder = false, id = 0, posX = 360, posY = 160, iconType = IconParam.IconType.Start, num = 0, isOpen = true });
        tutData.Add(new IconSaveData() { isFeeder = false, id = 101, posX = 360, posY = 320, iconType = IconParam.IconType.Battle, num = 1, isOpen = avata.DoneLevelsList.Contains(101) });
        tutData.Add(new IconSaveData() { isFeeder = false, id = 102, posX = 360, posY = 520, iconType = IconParam.IconType.Battle, num = 2, isOpen = avata.DoneLevelsList.Contains(102) });
        tutData.Add(new IconSaveData() { isFeeder = false, id = 103, posX = 360, posY = 720, iconType = IconParam.IconType.Battle, num = 3, isOpen = avata.DoneLevelsList.Contains(103) });
        tutData.Add(new IconSaveData() { isFeeder = false, id = 104, posX = 360, posY = 900, iconType = IconParam.IconType.Battle, num = 4, isOpen = avata.DoneLevelsList.Contains(104) });
        tutData.Add(new IconSaveData() { isFeeder = false, id = 200, posX = 360, posY = 1100, iconType = IconParam.IconType.Battle, num = 5, isOpen = avata.DoneLevelsList.Contains(200) });
        PS.gameObject.SetActive(false);
    }
    /// <summary>
    /// Each dictionary value is unboxed with a cast to int, so a value stored as any other numeric
    /// type throws InvalidCastException.
    /// </summary>
    public void fn_SetData_AndLoad(List<object> MapList)
    {
        Debug.Log("读取原地图 LoadData:" + MapList.Count);
        loadData.Clear();
        foreach (Dictionary<string, object> data in MapList)
        {
            loadData.Add(new IconSaveData()
            {
                isFeeder = (int)data["isFeeder"] == 1,
                id = (int)data["id"],
                posX = (int)data["posX"],
                posY = (int)data["posY"],
                iconType = (IconParam.IconType)(int)data["iconType"],
                num = (int)data["num"],
                isOpen = (int)data["isOpen"] == 1
            });
        }
        fn_LoadData(loadData);
    }

    /// <summary>
    /// Replays entries in order. A main entry chains from the previous main icon, and a side entry
    /// chains from the last icon on the current branch, which restarts at each main entry. The
    /// first entry must be a main icon, because it becomes the start whose roads are opened.
    /// </summary>
    private void fn_LoadData(List<IconSaveData> loadData)
    {
        fn_Init();
        RectTransform OrgIconRect = null;
        RectTransform curIconRect = null;
        CroodXY backCrood = new CroodXY();
        RectTransform backFeederRect = null;
        CroodXY backFeederCrood = new CroodXY();
        for (int i = 0; i < loadData.Count; i++)
        {
            IconSaveData data = loadData[i];
            if (!data.isFeeder)
            {
                // Saved ids are passed through, so rebuilt icons keep the ids the server knows.
                RectTransform newRect = fn_CopyIcon(new Vector2(data.posX, data.posY), backCrood.y, curIconRect, data.id);
                sub_SetIcon(newRect, data);
                if (i == 0)
                {
                    OrgIconRect = newRect;
                }
                else
                {
                    fn_CopyRoad(data.posX, data.posY, newRect, curIconRect, backCrood);
                }
                backCrood = new CroodXY() { x = data.posX, y = data.posY };
                curIconRect = newRect;
                backFeederCrood = backCrood;
                backFeederRect = newRect;
            }
            else
            {
                RectTransform newRect = fn_CopyIcon(new Vector2(data.posX, data.posY), backFeederCrood.y, backFeederRect, data.id);
                sub_SetIcon(newRect, data);
                fn_CopyRoad(data.posX, data.posY, newRect, backFeederRect, backFeederCrood, true);
                backFeederCrood = new CroodXY() { x = data.posX, y = data.posY };
                backFeederRect = newRect;
            }
        }
        fn_SetLastMapSizePos();
        OrgIconRect.GetComponent<IconParam>().fn_OpenRoad(null);
        fn_SetBattleIconActive();
        fn_SetScrollCenterPos();
        // The revive tip is checked only on the random map.
        if (!Tut_Ill)
        {
            fn_CheckUseRevive();
        }
    }
    /// <summary>
    /// Offsets the scroll so the marker sits 640 in from the top, clamped to 0 to height - 1280.
    /// With height 2730 and marker y 710, the offset is 1380, inside 0 to 1450.
    /// </summary>
    private void fn_SetScrollCenterPos()
    {
        Debug.Log(ScrollParent.name + "  PlayerRectPosY:" + PlayerRect.anchoredPosition.y + "  Size:" + ScrollParent.sizeDelta.y + "  newPos:" + (Mathf.Abs(PlayerRect.anchoredPosition.y) - 640));
        ScrollParent.anchoredPosition = new Vector2(0, Mathf.Clamp(ScrollParent.sizeDelta.y - PlayerRect.anchoredPosition.y - 640, 0, ScrollParent.sizeDelta.y - 1280));//centerPoint
    }

    /// <summary>
    /// A Battle icon's swords animate only when it has both an open road and a closed one, marking
    /// a fight reachable but not yet passed.
    /// </summary>
    public void fn_SetBattleIconActive()
    {
        // Iterating a Transform yields its direct children, so every icon is checked once.
        foreach (RectTransform Icon in IconParent)
        {
            IconParam IconParam = Icon.GetComponent<IconParam>();
            if (IconParam.iconType == IconParam.IconType.Battle)
            {
                int openCount = 0; int closeCount = 0;
                foreach (RectTransform RoadTrans in IconParam.Roads)
                {
                    if (RoadTrans.GetComponent<RoadParam>().isOpen) openCount++; else closeCount++;
                }
                Icon.FindChild("Swords").GetComponent<SwordRot>().isActive = (openCount > 0 && closeCount > 0);
            }
        }
    }

    /// <summary>
    /// The revive tip is shown once and the avatar flag is then cleared.
    /// </summary>
    private void fn_CheckUseRevive()
    {
        if (avatar.usedRevive)
        {
            fn_OpenFrame_Tips(Localization.Get("IDS_OPENFRAME_Revive"));
            avatar.usedRevive = false;
        }
    }
    private void sub_SetIcon(RectTransform newRect, IconSaveData data)
    {
        // In the tutorial, done-level state by id replaces the saved open flag.
        bool isOpen = Tut_Ill ? avatar.fn_isDoneLevel(data.id) : data.isOpen;
        fn_SetIcon(newRect, data.iconType, data.num, isOpen);
        newRect.GetComponent<IconParam>().isFeeder = data.isFeeder;
    }

    /// <summary>
    /// Turns an icon into a save dictionary. Only main-path Battle icons get the next SequenceNum
    /// as their number; side icons and every other type are set to 0 before saving.
    /// </summary>
    private void fn_AddSaveData(bool IsFeeder, IconParam iconPara)
    {
        Vector2 pos = iconPara.GetComponent<RectTransform>().anchoredPosition;
        Dictionary<string, object> iconDic = new Dictionary<string, object>();
        iconDic.Add("isFeeder", IsFeeder ? 1 : 0);
        iconDic.Add("id", iconPara.id);
        iconDic.Add("posX", (int)pos.x);
        iconDic.Add("posY", (int)pos.y);
        iconDic.Add("iconType", (int)iconPara.iconType);
        bool isBattle = iconPara.iconType == IconParam.IconType.Battle;
        if (!IsFeeder && isBattle)
        {
            SequenceNum++;
            Debug.Log("id:" + iconPara.id + "  NewNum:" + SequenceNum + "  iconType:" + iconPara.iconType);
            fn_SetIconNumText(iconPara.GetComponent<RectTransform>(), SequenceNum, isBattle);
        }
        else
        {
            iconPara.num = 0;
            fn_SetIconNumText(iconPara.GetComponent<RectTransform>(), 0);
        }
        iconDic.Add("num", iconPara.num);
        // view is always saved as 0.
        iconDic.Add("view", 0);
        iconDic.Add("isOpen", iconPara.isOpen ? 1 : 0);
        saveData.Add(iconDic);
    }
    /// <summary>
    /// Without an avatar the list is built but not sent.
    /// </summary>
    private void fn_SaveData()
    {
        if (avatar != null)
        {
            avatar.reqSetIllusoryDataList(saveData);
        }
        Debug.Log("存储地图数据");
    }

    /// <summary>
    /// showHp drives HP, items and the fragment bar; isIllusory drives the power text and the skim
    /// button. The tutorial tip is hidden in every case.
    /// </summary>
    public void fn_SetModePartShow(bool showHp, bool isIllusory)
    {
        Text_Hp.gameObject.SetActive(showHp);
        Text_MaxHp.gameObject.SetActive(showHp);
        Text_Power.gameObject.SetActive(isIllusory);
        Text_MaxPower.gameObject.SetActive(isIllusory);
        Button Button_Skim = Panel_Battle.FindChild("Frame/Bottom/Button_AttackSkim").GetComponent<Button>();
        Button_Skim.interactable = isIllusory;
        Button_Skim.gameObject.SetActive(isIllusory);
        foreach (Transform item in ItemIcons)
        {
            item.gameObject.SetActive(showHp);
        }
        Fragment.transform.parent.gameObject.SetActive(showHp);
        Text_TutTip.SetActive(false);
    }

    [Header("Story Pic")]
    public GameObject StoryPicsPanel;
    public GameObject EnterButton;
    /// <summary>
    /// Id 0 shows the intro and only on a first story entry; any other id shows the ending text
    /// with the picture's child 0 visible. The enter button stays hidden until the text finishes.
    /// </summary>
    public void fn_ShowStoryPic(int id)
    {
        bool isIntro = id == 0;
        if (isIntro && !avatar.fn_isFirstEntryStory())
        {
            return;
        }
        StoryPicsPanel.SetActive(true);
        Text Text_Title = StoryPicsPanel.transform.FindChild("Panel_Title/Text_Title").GetComponent<Text>();
        RectTransform rectPic = StoryPicsPanel.transform.FindChild("PicFrame/Pic").GetComponent<RectTransform>();
        string title = Localization.Get(isIntro ? "IDS_TUTSTORY_StartTitle" : "IDS_TUTSTORY_EndTitle");
        string content = Localization.Get(isIntro ? "IDS_TUTSTORY_StartContent" : "IDS_TUTSTORY_EndContent");
        Text Text_Content = StoryPicsPanel.transform.FindChild("Text_Info").GetComponent<Text>();
        Text_Title.text = title;
        id = Mathf.Abs(id);
        if (isIntro)
        {
            rectPic.GetChild(0).gameObject.SetActive(false);
        }
        else
        {
            rectPic.GetChild(0).gameObject.SetActive(true);
        }
        EnterButton.SetActive(false);
        StartCoroutine(Anim_ZoomPic(rectPic));
        StartCoroutine(Anim_DnyTextShow(Text_Content, content));
    }
    /// <summary>
    /// Adds one character every 0.02 seconds, so 100 characters take about 2 seconds. The sound
    /// plays for all but the last two characters, and the enter button appears 0.5 seconds after
    /// the loop ends.
    /// </summary>
    IEnumerator Anim_DnyTextShow(Text text, string AllString)
    {
        text.text = string.Empty;
        text.gameObject.SetActive(true);
        string CurString = string.Empty;
        while (StoryPicsPanel.activeSelf && text && CurString.Length != AllString.Length)
        {
            CurString += AllString[CurString.Length];
            text.text = CurString;
            if (CurString.Length < AllString.Length - 2)
            {
                TutorialLevel.self.fn_PlayFX(1);
            }
            yield return new WaitForSeconds(0.02f);
        }
        yield return new WaitForSeconds(0.5f);
        EnterButton.SetActive(true);
    }
    /// <summary>
    /// Scale swings between 0.95 and 1, taking 8 seconds each way, and stops once the story panel
    /// is gone or inactive.
    /// </summary>
    IEnumerator Anim_ZoomPic(RectTransform rectPic)
    {
        float curTime = Time.time;
        while (StoryPicsPanel && StoryPicsPanel.activeSelf)
        {
            rectPic.localScale = Vector3.one * Mathf.Lerp(0.95f, 1, Mathf.PingPong((Time.time - curTime) / 8, 1f));
            yield return null;
        }
    }
}
