/*
 * Mirrors one game entity's server-defined properties into local fields and UI panels, and sends
 * the entity's requests to the server through baseCall and cellCall. The set_ handlers receive the
 * previous value, read the new one with getDefinedProperty, and pass it on to playerScript,
 * UI_ShowMode.self or RandomMap.self; several of them drop negative values. A battle runs in this
 * order: battleDataInit resets state and stores the initial soldiers and soldier library,
 * fn_InitSetPlayerAvatar binds a PlayerScript, fn_InitCreate uses the stored data, reqBeReady and
 * battleStart begin play, and roundStart and roundEnd alternate. OperateID advances after each
 * action request.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using LitJson;
using Event = KBEngine.Event;
using KBEngine;

namespace KBEngine
{
    public partial class Avatar : GameObject
    {
        /// <summary>
        /// Written from the "nameB" property in fn_Init, from "name" in ResetAvatar, and from the
        /// confirmed name in respChangeName, so its source depends on which of these ran last.
        /// </summary>
        public string avatarName;
        /// <summary>
        /// Filled in fn_Init by unboxing the "UID" property, so that property must hold a boxed
        /// UInt64 or the cast throws.
        /// </summary>
        public UInt64 selfID = 0;
        public int Country = 0;
        public int Official;
        public int CityNum;
        int HeroNum;
        int LaunchNum;
        int BaseReputation = 0;
        public int Reputation = 0;
        int Achievement = 0;
        /// <summary>
        /// Cached copy of the "copper" property, written only by set_copper when the new value is
        /// not negative; fn_SyncAvatar_Copper shows this cached value again without reading the
        /// property.
        /// </summary>
        public int Copper = 0;
        /// <summary>
        /// Cached copy of the "gold" property, kept by set_gold under the same non-negative rule as
        /// Copper.
        /// </summary>
        public int Gold;
        int AttackCitys;
        int JoinAttackCitys;
        public int winCount = 0;
        int ChampionWon;
        int SingleWon;
        int GroupWon;
        int MonarchDay;
        int UnifyingChina;
        bool isCourtListOpen = false;
        int CurCourtList;
        int StorageListTime = 30;
        int OpenStorageListTime;
        public List<string> initDnyInfoShowList = new List<string>();

        /// <summary>
        /// Bound in fn_InitSetPlayerAvatar. The property handlers check it for null, but the battle
        /// methods call it directly, so it must be bound before any battle message arrives.
        /// </summary>
        public PlayerScript playerScript;

        /// <summary>
        /// True only when battleDataInit receives the byte 1; it also sets the starting OperateID
        /// to 1 rather than 2.
        /// </summary>
        public bool Offensive;
        /// <summary>
        /// Set by roundStart when the current player's entity id equals this entity's id, and
        /// cleared by roundEnd after it has chosen which PlayerScript ends its round.
        /// </summary>
        public bool isSelfRound;
        public int LimitSoldierLV;
        public bool inBattle;
        public bool isLoadedBattle;
        public bool isWaitingReq;
        /// <summary>
        /// Cleared by ResetAvatar at each battleDataInit and set by battleStart, so it is true only
        /// between the server's start command and the next battle's initialisation.
        /// </summary>
        public bool isBattleStart;
        public int HeroID_Battle;
        public int HeroHp;
        public int HeroAp;
        public int HeroPower;
        public int BaoZhuHp;
        public int Stamina;
        /// <summary>
        /// RedRound1 and Dec1 are only stored by onFatigueReduce; nothing else here reads them.
        /// </summary>
        public int RedRound1;
        public int Dec1;
        /// <summary>
        /// Read from the "spaceType" property in battleStart; the value 4 keeps the preparation
        /// title visible.
        /// </summary>
        int spaceType;
        public bool isSurrender;
        public int ForceValue;
        UInt64 Challenger;
        string ChallengerName = string.Empty;
        public UInt64 curTalkID;
        /// <summary>
        /// These defaults of 30, 200 and 3 apply only until fn_Init replaces them with the local
        /// configuration values.
        /// </summary>
        public int MaxTalkCount = 30;
        int MaxFriendNum = 200;
        int ListID = -1;
        int ReqAddID = -1;
        public List<Dictionary<string, int>> FriendList_ID = new List<Dictionary<string, int>>();
        public Dictionary<int, FriendInfo> FriendList_Info = new Dictionary<int, FriendInfo>();
        public List<Dictionary<string, int>> ReqAddList_ID = new List<Dictionary<string, int>>();
        public Dictionary<int, ReqAddInfo> ReqAddList_Info = new Dictionary<int, ReqAddInfo>();
        bool isInitLoadReq = true;
        Dictionary<string, object> PlayerDetailsInfo = new Dictionary<string, object>();
        public List<Dictionary<string, int>> List_Hero = new List<Dictionary<string, int>>();
        public List<Dictionary<string, int>> List_Hero_Still = new List<Dictionary<string, int>>();
        Dictionary<int, int> HeroID_LastDate = new Dictionary<int, int>();
        public List<Dictionary<string, int>> List_Soldier = new List<Dictionary<string, int>>();
        public List<Dictionary<string, int>> List_Soldier_Still = new List<Dictionary<string, int>>();
        Dictionary<int, int> SoldierID_CanUse = new Dictionary<int, int>();
        public List<Dictionary<string, int>> List_Equip = new List<Dictionary<string, int>>();
        public List<Dictionary<string, int>> List_Equip_Still = new List<Dictionary<string, int>>();
        Dictionary<int, int> EquipID_CanUse = new Dictionary<int, int>();
        public int CurHeroID_Base;
        public List<Dictionary<string, int>> List_Shop = new List<Dictionary<string, int>>();
        public List<Dictionary<string, int>> List_Charge = new List<Dictionary<string, int>>();
        public Dictionary<int, int> Equip_Status = new Dictionary<int, int>();
        public List<int> StrategyList = new List<int>();
        int DismissDayNum = 3;
        float CurTime_For_respSetSoldierDown;
        public int con_MaxScore = 1800;
        public List<Dictionary<string, int>> FriendRankList_ID = new List<Dictionary<string, int>>();
        public Dictionary<int, MatchListInfo> FriendRankList_Info = new Dictionary<int, MatchListInfo>();
        public List<Dictionary<string, int>> TopRankList_ID = new List<Dictionary<string, int>>();
        public Dictionary<int, MatchListInfo> TopRankList_Info = new Dictionary<int, MatchListInfo>();
        public int CurMatchPanel = 1;
        public int CurMatchList = 1;
        public float BackTime_QY = -60f;
        public float BackTime_DF = -60f;
        int Month;
        int Week;
        public int MatchMode = -1;
        public int MatchMode_old = -1;
        public int LevelRank = -1;
        int LevelScore = -1;
        int LevelScore_Min = -1;
        int LevelScore_Max = -1;
        int CopperAward_Base = -1;
        int Title_Base = -1;
        string Title_BaseStr = string.Empty;
        int WorldRank = -1;
        int TotalScore = -1;
        int TotalScore_Min = -1;
        int TotalScore_Max = -1;
        int CopperAward_Top = -1;
        public int Title_Top = -1;
        string Title_TopStr = string.Empty;
        int ComboWin;
        /// <summary>
        /// Starts with hasData false, so readers can tell that no ranking data has arrived yet.
        /// </summary>
        public RankParament rankPara = new RankParament() { hasData = false };
        bool isLoadedRules;
        public List<int[]> MatchAwards = new List<int[]>();
        public List<Dictionary<string, int>> List_Poetrys = new List<Dictionary<string, int>>();
        public int[] MapParamArray = new int[7];
        public List<object> MapList = new List<object>();
        List<object> ItemsList = new List<object>();
        List<object> BATTLES;
        public int SpID;
        public bool usedRevive;
        public Dictionary<string, object> DB_BATTLE_INFOS = new Dictionary<string, object>();
        public int Normal_ReConnect;
        int LingShangID = -1;
        public List<Dictionary<string, int>> List_LingShang = new List<Dictionary<string, int>>();
        public List<Dictionary<string, int>> List_Quests = new List<Dictionary<string, int>>();
        public bool isNeedChooseState;
        public int[] StatesSalary = new int[7];
        public List<int[]> QuestTipsList = new List<int[]>();
        public int[] LevelUpInfo = new int[3];
        public Dictionary<string, object> AllTips = new Dictionary<string, object>();
        bool isFirstEntry = true;
        public bool isFirstDoneTut;
        public bool isDoneBaseLevel;
        public List<int> DoneLevelsList = new List<int>();
        public int guide;
        Text[,] BlockText = new Text[6, 6];


        public void reqCourtList()
        {
        }
        public void respCourtList()
        {
        }
        public void reqSendTalk(string talk)
        {
            // Sends the raw text to the base entity method "reqSendTalk"; no length or count check
            // is made here.
            baseCall("reqSendTalk", talk);
        }

        // Called at the end of all __init__ calls.
        public override void __init__()
        {
            // The local player's entity alone starts JSON configuration loading; other entities do
            // nothing during init.
            if (isPlayer())
            {
                JSonLoader.self.fn_Init();
                Debug.Log("AVATAR __init__  isRobot:"+ getDefinedProperty("isRobot"));
            }
        }
        public void fn_Init()
        {
            // Both properties are read without a null check, so "nameB" and "UID" must already be
            // set when fn_Init is called.
            avatarName = getDefinedProperty("nameB").ToString();
            selfID =(UInt64) getDefinedProperty("UID");

            // These limits replace the field defaults with local configuration.
            MaxFriendNum = JSonLoader.self.GetLocalConfigure("MaxFriendNum");
            MaxTalkCount = JSonLoader.self.GetLocalConfigure("MaxTalkCount");
            DismissDayNum = JSonLoader.self.GetLocalConfigure("DismissDayNum");
            isSurrender = false;
            // Caches the tutorial step in guide at this moment; set_tutorialID only logs, so guide
            // does not follow later changes.
            guide = get_tutorialID();
            Debug.Log("Init Avatar ----------------- " + avatarName);
        }

        // Called when script is destroyed.
        public override void onDestroy()
        {
            // Only the player's entity deregisters its event handlers, which matches __init__ and
            // onEnterWorld acting for the player alone.
            if (isPlayer())
            {
                // 注销所有的外部事件
                Event.deregisterIn(this);
            }
        }
        public override void onEnterWorld()
        {
            // The base handler runs first so that the entity has entered the world before
            // listeners get the "onAvatarEnterWorld" event with the account uuid, entity id and
            // this object.
            base.onEnterWorld();
            if (isPlayer())
            {
                Event.fireOut("onAvatarEnterWorld", new object[] { KBEngineApp.app.entity_uuid, id, this});
            }
        }

        public void fn_SyncAvatar_Copper()
        {
            // Shows the cached Copper again without reading the property; fn_SyncAvatar_Gold does
            // the same for Gold.
            UI_ShowMode.self.fn_SetCopper(Copper);
        }

        public void fn_SyncAvatar_Gold()
        {
            UI_ShowMode.self.fn_SetGold(Gold);
        }

        public UI_ShowMode GetUI_ShowScript()
        {
            // Returns the shared static instance; set_copper and set_gold test its truth value and
            // skip the UI update when no usable instance is present.
            return UI_ShowMode.self;
        }

        public void set_heroMN(object old)
        {
            // Change handler for "heroMN". Negative values are dropped, and the value is passed to
            // playerScript only once one is bound. The two handlers below follow the same pattern
            // for skill uses and cooldown.
            int temp_heroMN = (int)getDefinedProperty("heroMN");
            if (temp_heroMN < 0)
            {
                return;
            }
            if (playerScript != null)
            {
                playerScript.fn_SetMoveNum(temp_heroMN);
            }
        }
        public void set_heroSkillUseRemain(object old)
        {
            int temp_RSkill = (int)getDefinedProperty("heroSkillUseRemain");
            if (temp_RSkill < 0)
            {
                return;
            }
            if (playerScript != null)
            {
                playerScript.fn_SetSkillNum(temp_RSkill);
            }
            Debug.Log(avatarName + "  改变heroSkillUseRemain：" + temp_RSkill);
        }

        public void set_skillCoolDown(object old)
        {
            int temp_CoolDown = (int)getDefinedProperty("skillCoolDown");
            if (temp_CoolDown < 0)
            {
                return;
            }
            if (playerScript != null)
            {
                playerScript.fn_SetSkillCoolDown(temp_CoolDown);
            }
            Debug.Log(avatarName + "  改变skillCoolDown：" + temp_CoolDown);
        }

        public void set_heroIDB(object old)
        {
            // A negative hero id leaves CurHeroID_Base unchanged; any other value replaces it.
            int temp_SetCurID = (int)getDefinedProperty("heroIDB");
            if (temp_SetCurID < 0)
            {
                return;
            }
            CurHeroID_Base = temp_SetCurID;
        }
        public void set_copper(object old)
        {
            int temp_copper = (int)getDefinedProperty("copper");
            // The log is written before the negative check, so rejected values still show up in
            // the log.
            string Info = "改变copper：" + temp_copper + "  old:" + old;//后端改变值
            Debug.Log(Info);
            if (temp_copper < 0)
            {
                return;
            }
            Copper = temp_copper;
            if (GetUI_ShowScript())
            {
                // The UI gets the difference and the new total. For example, old 100 and new 150
                // gives fn_ChangeCopper(50, 150). The cast of old expects a boxed int.
                GetUI_ShowScript().fn_ChangeCopper(temp_copper - (int)old, temp_copper);
            }
        }
        public void set_gold(object old)
        {
            int temp_gold = (int)getDefinedProperty("gold");
            string Info = "改变gold：" + temp_gold + "  old:" + old;//后端改变值
            Debug.Log(Info);
            if (temp_gold < 0)
            {
                return;
            }
            Gold = temp_gold;
            if (GetUI_ShowScript())
            {
                // Same difference rule as copper: old 20 and new 5 gives fn_ChangeGold(-15, 5).
                GetUI_ShowScript().fn_ChangeGold(temp_gold - (int)old, temp_gold);
            }
        }

        public void set_currSalary(object old)
        {
            int currSalary = (int)getDefinedProperty("currSalary");
            Debug.Log(avatarName + "  " + "同步俸禄：" + currSalary);
            // Only the kind code is passed on: 1 here and 2 in set_noviceSalary. The property
            // value itself is only logged.
            fn_AddSetSalary(1);
        }
        public void set_noviceSalary(object old)
        {
            int noviceSalary = (int)getDefinedProperty("noviceSalary");
            Debug.Log(avatarName + "  " + "同步初期赏赐：" + noviceSalary);
            fn_AddSetSalary(2);
        }

        //CellApp 改变AIStatus
        public void set_AIStatus(object old)
        {
            // The change is passed on only for a non-player entity that has a bound playerScript;
            // the local player's own AI status is only logged.
            int AIStatus = (int)getDefinedProperty("AIStatus");
            Debug.Log(avatarName + "  改变AIStatus：" + AIStatus + "  AIStatus:" + old);
            if (playerScript && !isPlayer())
            {
                playerScript.fn_TestAIFull_RoundEnd(AIStatus);
            }
        }

        public void set_ladderBattleNum(object old)
        {
            // Only logged; no field or UI follows this property.
            int ladderBattleNum = (int)getDefinedProperty("ladderBattleNum");
            Debug.Log(avatarName + "  改变ladderBattleNum：" + ladderBattleNum + "  ladderBattleNum:" + old);
        }

        public void set_winCount(object old)
        {
        }
        public void set_winCountC(object old)
        {
        }


        public void set_illusoryHP(object old)
        {
            int temp_Value = (int)getDefinedProperty("illusoryHP");
            Debug.Log(avatarName + "  set_illusoryHP：" + temp_Value + "  old:" + old);
            // Each illusory handler updates RandomMap.self only when it exists, and otherwise
            // drops the change. The fragment handler passes no value, so the map must read it
            // itself.
            if (RandomMap.self)
            {
                RandomMap.self.fn_SetHpShow(temp_Value);
            }
        }
        public void set_illusoryMaxHP(object old)
        {
            int temp_Value = (int)getDefinedProperty("illusoryMaxHP");
            Debug.Log(avatarName + "  set_illusoryMaxHP：" + temp_Value + "  old:" + old);

            if (RandomMap.self)
            {
                RandomMap.self.fn_SetMaxHpShow(temp_Value);
            }
        }
        public void set_illusoryPower(object old)
        {
            int temp_Value = (int)getDefinedProperty("illusoryPower");
            Debug.Log(avatarName + "  set_illusoryPower：" + temp_Value + "  old:" + old);
            if (RandomMap.self)
            {
                RandomMap.self.fn_SetPowerShow(temp_Value);
            }
        }
        public void set_illusoryHPFragment(object old)
        {
            int temp_Value = (int)getDefinedProperty("illusoryHPFragment");
            Debug.Log(avatarName + "  set_illusoryHPFragment：" + temp_Value + "  old:" + old);
            if (RandomMap.self)
            {
                RandomMap.self.fn_SetHPFragmentShow();
            }
        }

        public void set_lastWatchAddTimestamp(object old)
        {
            // Both timestamps are unboxed as uint and only logged.
            uint temp_Value = (uint)getDefinedProperty("lastWatchAddTimestamp");
            Debug.Log(avatarName + "  set_lastWatchAddTimestamp：" + temp_Value + "  old:" + old);
        }
        public void set_lastTakeResetTimestamp(object old)
        {
            uint temp_Value = (uint)getDefinedProperty("lastTakeResetTimestamp");
            Debug.Log(avatarName + "  set_lastTakeResetTimestamp：" + temp_Value + "  old:" + old);
        }

        public void set_tutorialID(object old)
        {
            int temp_TutorialID = (int)getDefinedProperty("tutorialID");
            Debug.Log("tutorialID：" + temp_TutorialID + "  old:" + old);
        }

        public int get_tutorialID()
        {
            // Unboxes the "tutorialID" property on every call instead of using the cached guide
            // field.
            return (int)getDefinedProperty("tutorialID");
        }

        public bool isDoneNewGuide()
        {
            // The new-player guide counts as done only when the tutorial id is exactly 100; any
            // other value, higher or lower, returns false.
            return get_tutorialID() == 100;
        }

        //反馈意见
        public void reqSendSuggest(string content, string connect)
        {
            // Sends the content and the contact text to the base entity unchanged.
            baseCall("reqSendSuggest", content, connect);
        }

        public void set_inBattle(object old)
        {
            // Only logs the byte; the inBattle field here is set by ResetAvatar, not by this
            // property.
            Byte temp_inBattle = (Byte)getDefinedProperty("inBattle");
            Debug.Log(avatarName + "  inBattle：" + temp_inBattle + "  old:" + old);
        }

        //CellApp 系统问题，玩家请求改名被拒绝返回错误
        //1：状态错误 (不能改名)
        //2：名称重复
        public void reqChangeName(string name)
        {
            Debug.Log("reqChangeName: " + name);
            // The outcome comes back later through respChangeName rather than as a return value.
            baseCall("reqChangeName", name);
        }
        public void respChangeName(int erroeCode, string Name)
        {
            // Code 0 updates avatarName and refreshes three UI panels; codes 1 to 4 only queue a
            // localized message, so avatarName stays unchanged. Any other code does nothing.
            if (erroeCode == 0)
            {
                RandomMap.self.fn_OpenFrame_Tips(Localization.Get("IDS_PLAYERINFO_ModifOK"), null);
                avatarName = Name;
                UI_ShowMode.self.fn_ModifPlayerName();
                PlayerInfo.self.fn_respMoidName();
            }
            else if (erroeCode == 1)
            {
                DnyamicInfoManager.self.fn_AddShowDnyInfo(Localization.Get("IDS_PLAYERINFO_StateError"));
            }
            else if (erroeCode == 2)
            {
                DnyamicInfoManager.self.fn_AddShowDnyInfo(Localization.Get("IDS_PLAYERINFO_SameName"));
            }
            else if (erroeCode == 3)
            {
                DnyamicInfoManager.self.fn_AddShowDnyInfo(Localization.Get("IDS_PLAYERINFO_NotGold"));
            }
            else if (erroeCode == 4)
            {
                DnyamicInfoManager.self.fn_AddShowDnyInfo(Localization.Get("IDS_LOGIN_HasName"));
            }
            return;
        }

        #region ======================战斗========================
        //--------------------------------------------
        //初始化战斗所需属性、方法、以及每回合操作
        //--------------------------------------------

        /// <summary>
        /// 操作ID：主要用于阻止异步的操作数据，主要是玩家需要知道当前最大的ID
        /// </summary>
        int OperateID = 1; //主要用于区分顺序的操作ID，使得操作不会发生错乱
        /// <summary>
        /// OperateID starts at 1 for the offensive side and 2 for the other. Each step is 2 or 100,
        /// both even, so the offensive side keeps odd ids and the other side keeps even ids.
        /// </summary>
        public int GetOperateID { get { return OperateID; } }
        
        /// <summary>
        /// For example, an offensive player starts at 1, a move brings it to 3 and a skill then
        /// brings it to 103.
        /// </summary>
        void AddOperateID(int AddValue = 2) { OperateID += AddValue; }

        public int BaoZhuHp_Max = 0;

        /// <summary>
        /// 重置Avatar所记录的战斗数据状态
        /// </summary>
        void ResetAvatar()
        {
            //重置Avatar数据，每次都需要发生
            inBattle = true; //开始战斗：则为玩家模式开始
            curTalkID = 0;
            OperateID = 1;
            BaoZhuHp_Max = 0;
            SoldierLibraryID.Clear();

            // Reads "name" here rather than "nameB" as fn_Init does. OperateID is set to 1 above,
            // and battleDataInit then resets it by side.
            avatarName = getDefinedProperty("name").ToString();

            //重置房间模式下修改的变量
            isBattleStart = false;
            isSurrender = false;
            HeroID_Battle = (int)getDefinedProperty("heroID");
        }

        public void fn_SetHeroHp_All(int value, bool isRelogin = false)
        {
            Debug.Log(avatarName + "  设置初始HP：" + value);
            fn_SetAvatarHp(value);
            // playerScript must already be bound. The first non-zero call also sets the maximum,
            // because the maximum is only written while it is still 0.
            playerScript.fn_SetHeroHP(value);
            if (playerScript.HitPoints_Max == 0)
            {
                playerScript.fn_SetHeroHpMax(value);
            }
        }

        public void fn_SetAvatarHp(int value)
        {
            HeroHp = value;
        }

        public void fn_SetHeroAp_All(int value)
        {
            Debug.Log(avatarName + "  设置初始AP：" + value);
            // Only AP is clamped: -3 becomes 0, while HP and power values pass through as
            // received.
            if (value < 0)
            {
                value = 0;
            }
            fn_SetAvatarAp(value);
            playerScript.fn_SetHeroAp(value);
        }

        public void fn_SetAvatarAp(int value)
        {
            HeroAp = value;
        }

        public void fn_SetHeroPw_All(int value)
        {
            Debug.Log(avatarName + "  设置初始Power：" + value);
            fn_SetAvatarPw(value);
            playerScript.fn_SetHeroPower(value);
        }

        public void fn_SetAvatarPw(int value)
        {
            HeroPower = value;
        }

        public void onUpdateHp(int oid, int meHp, int oppHp)
        {
            Debug.Log(avatarName + "  收到血量更新消息  oID" + oid + "  meHp:" + meHp + "  oppHp:" + oppHp);
            // An oid of -10 applies both values at once, to this side and through oppScript.AVATAR
            // to the opponent. Any other oid queues the pair as [me, opp] under that operation id
            // in playerScript.
            if (oid == -10)
            {
                fn_SetHeroHp_All(meHp, false);
                playerScript.oppScript.AVATAR.fn_SetHeroHp_All(oppHp, false);
            }
            else
            {
                playerScript.fn_AddSyncHeroHp(oid, new int[] { meHp, oppHp });
            }
        }

        public void onUpdateAp(int oid, int meAp)
        {
            Debug.Log(avatarName + "  收到机动更新消息  oID" + oid + "  meAp:" + meAp);
            // Same -10 rule as onUpdateHp, but only this side's AP is sent, so the opponent's AP
            // is not touched.
            if (oid == -10)
            {
                fn_SetHeroAp_All(meAp);
            }
            else
            {
                playerScript.fn_AddSyncHeroAp(oid, meAp);
            }
        }

        public void onUpdatePower(int oid, int mePw, int oppPw)
        {
            Debug.Log(avatarName + "  收到气力更新消息  oID" + oid + "  mePw:" + mePw + "  oppPw:" + oppPw);
            // Mirrors onUpdateHp: -10 applies power to both sides directly, and other oids queue
            // [mePw, oppPw].
            if (oid == -10)
            {
                fn_SetHeroPw_All(mePw);
                playerScript.oppScript.AVATAR.fn_SetHeroPw_All(oppPw);
            }
            else
            {
                playerScript.fn_AddSyncHeroPw(oid, new int[] { mePw, oppPw });
            }
        }

        public void onFatigueReduce(int redRound1, int dec1)
        {
            Debug.Log(avatarName + "  收到疲劳受损参数：  redRound1:" + redRound1 + "  dec1:" + dec1);
            RedRound1 = redRound1;
            Dec1 = dec1;
        }

        public void reqBattleDataInit()
        {
            Debug.Log("--重新请求战斗初始数据 reqBattleDataInit");
            // Asks the cell to send the initial battle data again; the reply arrives in
            // battleDataInit.
            cellCall("reqBattleDataInit");
        }

        /// <summary>
        /// 玩家们的第一个Block确认到战场并初始化；还未能监听血量、气力、状态的参数
        /// </summary>
        public void battleDataInit(Byte offensive, System.Collections.Generic.Dictionary<string, object> Soldier3Info, List<object> SoldierLibrary, int mapID, int bgmID, int LimitLV)
        {
            // The disconnect flag, background music and map are touched only by the player's
            // entity. ResetAvatar runs before the side is chosen, so the OperateID it sets is then
            // replaced.
            if (isPlayer())
                UI.inst.isBeforeVS_Disconnected = false;
            ResetAvatar();

            Offensive = (offensive == (Byte)1) ? true : false;
            OperateID = (Offensive) ? 1 : 2;
            LimitSoldierLV = LimitLV;
            if (isPlayer())
            {
                World.self.fn_SetBGM_id(bgmID);
                World.self.fn_SetMap_id(mapID);
            }
            // Soldier3Info must hold a "values" entry that is a List<object>, or this cast or the
            // lookup throws.
            Init3Soldiers = (List<object>)Soldier3Info["values"];
            
            Debug.Log("战斗初始数据:" + avatarName + "  先后手：" + Offensive + "  兵库数量：" + SoldierLibrary.Count + "  mapID:" + mapID
                + "  musicID:" +bgmID + "  LimitLV:" + LimitLV + "  Soldier3Info:" + Init3Soldiers.Count);

            //Soldier3值为：军团1,城墙1,军团2
            //library值为：随机兵库
            foreach (int libraryID in SoldierLibrary)
            {
                // Each library element is unboxed to int by the foreach, so a non-int element
                // throws. The list was cleared in ResetAvatar, so data from an earlier battle does
                // not pile up.
                SoldierLibraryID.Add(libraryID);
            }
        }

        /// <summary>
        /// Holds the initial soldiers from battleDataInit until fn_InitCreate hands them to
        /// playerScript and replaces the list with an empty one.
        /// </summary>
        List<object> Init3Soldiers = new List<object>();
        public List<int> SoldierLibraryID = new List<int>();
        public void fn_InitSetPlayerAvatar(PlayerScript SetPlayerScript, bool HeroInit = true)
        {
            playerScript = SetPlayerScript;
            // playerScript is assigned before fn_InitPlayer runs, so the script can already reach
            // this avatar through it.
            playerScript.fn_InitPlayer(this, HeroInit);
        }

        public void fn_InitEquip(bool isInit)
        {
            // Unboxes "equipID" and passes the caller's isInit flag on unchanged.
            playerScript.fn_SetEquip_Init((int)getDefinedProperty("equipID"), isInit);
        }


        public void fn_InitCreate()
        {
            // Blocks are created only when the PlayerScript has no children, so calling this again
            // does not duplicate them.
            if (playerScript.transform.childCount == 0)
            {
                playerScript.fn_CreateAllBlocks();
            }

            // An empty library skips this whole block and leaves Init3Soldiers in place; otherwise
            // the soldiers are used once and the stored list is emptied.
            if (SoldierLibraryID.Count > 0)
            {
                playerScript.fn_SetSoldierLibrary(SoldierLibraryID);
                playerScript.fn_InitSoldiers(Init3Soldiers);
                Init3Soldiers = new List<object>();
            }

        }

        public bool fn_HasInit3Soldiers()
        {
            // True only between battleDataInit and the fn_InitCreate call that uses the soldiers.
            return Init3Soldiers.Count > 0;
        }

        /// <summary>
        /// 玩家们准备完成：两个玩家都发送reqBeReady，表明都转场完毕
        /// </summary>
        public void reqBeReady()
        {
            // Sent to the cell; battleStart follows from the server once both players have sent
            // it.
            Debug.Log("准备完成：两个玩家都通过标题进入战场");
            cellCall("reqBeReady");
        }

        /// <summary>
        /// 通知玩家们的战斗开始：当两个玩家都转场完毕，服务器发送battleStart
        /// </summary>
        public void battleStart()
        {
            Debug.Log("战斗开始：服务器最终发送的开始命令");

            // Starts the battle music before checking the space type, so it plays in every space
            // type.
            World.self.bg_bgm.fn_PlayBattleBGM();

            isBattleStart = true;

            spaceType = (int)getDefinedProperty("spaceType");
            if (spaceType != 4)
            {
                playerScript.MainScript.HideTitle();//隐藏准备标题
            }
        }

        //服务器通知：双方都发送结束回合消息后（或者回合时间到）进入下一个回合状态，在这个方法里处理【自己回合和对手回合的逻辑分水岭】
        public void roundStart(int roundNum, int CurPlayer_eid, float roundTime, int CurPlayerIsSupply)
        {
            // During a relogin the round message is ignored completely, including the isSelfRound
            // update.
            if (UI.inst.startRelogin)
            {
                //什么都不做
                return;
            }
            isSelfRound = (CurPlayer_eid == this.id);
            PlayerScript curPlayerScript = (isSelfRound) ? this.playerScript : this.playerScript.oppScript;

            Debug.Log("回合开始  " + curPlayerScript.AVATAR.avatarName + "  回合数：" + roundNum + "  回合时间：" + roundTime + "  回合补兵："+ CurPlayerIsSupply);
            if (roundTime == -1)
            {
                // A roundTime of -1 waits three preparation periods instead. For example, a
                // PreIncenseTime of 20 gives 60.
                roundTime = playerScript.MainScript.PreIncenseTime * 3;
                //假如对方断线重进，则等待对方操作，预留三倍焚香时间(比倒计时大)
            }
            // The supply flag counts only when it equals 1, and the round is started on whichever
            // side's script owns this round.
            curPlayerScript.fn_PlayerRoundStart(roundNum, CurPlayerIsSupply == 1, isSelfRound, roundTime);
        }

        public void resetBarrack(Dictionary<string, object> SOLDIERS_INFO_LIST)
        {
            // Ignored during a relogin. Otherwise the barrack is cleared before being refilled,
            // and only the player's entity shows it.
            if (UI.inst.startRelogin)
                return;

            playerScript.fn_ClearBarrackSoldiers();
            List<object> soldierValues = (List<object>)SOLDIERS_INFO_LIST["values"];
            playerScript.fn_ResetBarrack(soldierValues);
            if (isPlayer())
                playerScript.fn_BarrackShow();
        }

        public void roundEnd()
        {
            if (UI.inst.startRelogin)
                return;

            // Relies on isSelfRound from the matching roundStart; if a relogin skipped that
            // roundStart, the flag may still hold its earlier value.
            PlayerScript curPlayerScript = (isSelfRound) ? this.playerScript : this.playerScript.oppScript;
            Debug.Log("结束回合：" + curPlayerScript.AVATAR.avatarName + "  isSelfRound:"+ isSelfRound);
            curPlayerScript.fn_PlayerRoundEnd(isSelfRound);
            isSelfRound = false;
        }

        public void battleSupply(Dictionary<string, object> SOLDIERS_INFO_LIST, int Start_End)
        {
            if (UI.inst.startRelogin)
                return;

            List<object> soldierValues = (List<object>)SOLDIERS_INFO_LIST["values"];
            Debug.Log(">>>>>>收到回合补兵 avatarName:" + avatarName + "  Start_End：" + Start_End + "  startRelogin:" + UI.inst.startRelogin + "  Count:" + soldierValues.Count);
            // Start_End equal to 1 is passed as true; every other value is passed as false.
            playerScript.fn_SetBattleSupplySoldiers(soldierValues, Start_End == 1);
        }

        /// <summary>
        /// 请求结束回合
        /// </summary>
        public void reqRoundEnd()
        {
            Debug.Log(avatarName + "  reqRoundEnd  inWorld:" + inWorld);
            Debug.Log("reqRoundEnd >> isReloginSetting:" + UI.inst.isReloginSetting + "  startRelogin:" + UI.inst.startRelogin);
            // Nothing is sent while a relogin is under way, so the round is not ended on the
            // server.
            if (!UI.inst.startRelogin)
            {
                cellCall("reqRoundEnd");
            }
        }

        /// <summary>
        /// 请求移动
        /// </summary>
        public void reqSoldierMove(int oID, int sID, int area, int posID)
        {
            Debug.Log("请求移动 reqSoldierMove： oID:" + oID + "  sID:" + sID);
            // Each action request is sent first and OperateID advances afterwards; the trailing 1
            // marks the request as a march move.
            cellCall("reqSoldierMove", oID, sID, area, posID, 1);//1代表是行军移动
            AddOperateID();
        }
        public void reqSoldiersWarp(int oID, int sID1, int sID2)//兵种交换位置
        {
            cellCall("reqSoldiersWarp", oID, sID1, sID2, 1);//1代表是行军移动
            AddOperateID();
        }
        /// <summary>
        /// 请求小队移动（旧版）
        /// </summary>
        public void reqTeamMove(int oID, int teamID, int offsetValue)
        {
            // Same send-then-advance order, with the step of 2.
            Debug.Log("请求小队移动  oID：" + oID + "  teamID:" + teamID + "  offsetValue:" + offsetValue);
            cellCall("reqTeamMove", oID, teamID, offsetValue, 1);
            AddOperateID();
        }
        public void reqMoveHero(int oID, int offsetPos)
        {
            cellCall("reqMoveHero", oID, offsetPos, 1);
            AddOperateID();
        }
        /// <summary>
        /// 请求攻击
        /// </summary>
        public void reqStartAttack(int oID, int pickID, int destID)
        {
            // The attack request has no trailing mode flag, unlike the move requests.
            Debug.Log("请求攻击 reqStartAttack");
            cellCall("reqStartAttack", oID, pickID, destID);
            AddOperateID();
        }
        /// <summary>
        /// 请求技能
        /// </summary>
        public void reqSkill(int oID, int para1, int para2, int para3, Vector2 pos1, Vector2 pos2)
        {
            // Skills advance OperateID by 100 instead of 2. Because 100 is even, each side keeps
            // the parity of its ids.
            Debug.Log("发送服务器技能数据： oID：" + oID + "  para1:" + para1 + " para2:" + para2 + " para3:" + para3 + " pos1:" + pos1 + " pos2:" + pos2);
            cellCall("reqSkill", oID, para1, para2, para3, pos1, pos2);
            AddOperateID(100);
        }
        #endregion
    }
}
