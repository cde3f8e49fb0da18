/*
 * Part of the Avatar entity that handles server messages for country choice, salary and reward
 * collection, daily quests, queued timed tips, tutorial levels and a debug grid view of battle
 * blocks. Methods named req* send a remote call through KBEngine baseCall or cellCall. Methods
 * named resp* and on* apply the reply to shared state: List_LingShang (entries of Salary and
 * ItemID), List_Quests (entries of questID and questSchedule), AllTips (category name mapped to a
 * List<int> of ids) and DoneLevelsList. They then refresh whichever UI singletons exist.
 * fn_CheckCornShow recalculates the court indicators from List_LingShang and List_Quests after
 * those lists change.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using KBEngine;
namespace KBEngine
{
	public partial class Avatar : GameObject
	{
		/// <summary>
		/// ReqAddInfo, FriendInfo and MatchListInfo are plain data holders with public fields and
		/// no behaviour.
		/// </summary>
		public class ReqAddInfo
		{
			public ulong pID;
			public string name;
			public int country;
		}

		public class FriendInfo
		{
			public ulong pID;
			public int eID;
			public string name;
			public int chatID;
			public bool hasNewChat;
			public List<Dictionary<string, string>> talks;
		}

		public class MatchListInfo
		{
			public ulong pID;
			public string name;
			public int rank;
			public int state;
			public int point;
			public int status;
		}


		//上阵武将信息
		public void fn_SetPlayerHero(Dictionary<string, object> player, int actionAvatarID, int roundNum)
		{
			// Each field is read from the boxed values in the player dictionary with a direct
			// cast. A missing key or a value of another type throws.
			int avatarID = (int)player["avatarID"];
			this.selfID = (uint)avatarID;
			int remainTime = (int)player["remainTime"];
			int actionPoint = (int)player["actionPoint"];
			isSelfRound = (avatarID == actionAvatarID);

			Dictionary<string, object> heroInfo = (Dictionary<string, object>)player["heroInfo"];
			int heroID = (int)heroInfo["heroID"];
			int heroHp = (int)heroInfo["heroHp"];
			int heroPos = (int)heroInfo["heroPos"];
			int heroPower = (int)heroInfo["heroPower"];
			int heroForce = (int)heroInfo["heroForce"];
			Dictionary<string, object> heroInfoSkill = (Dictionary<string, object>)heroInfo["heroSkill"];
			List<object> entryBuffs = (List<object>)heroInfoSkill["buffList"];
			List<object> entryIDs = (List<object>)heroInfoSkill["idList"];
			int spaceType = (int)getDefinedProperty("spaceType");
			Debug.Log("heroID:" + heroID);
			// The hero is replaced by 0 when this avatar is not the player and spaceType is 4, or
			// spaceType is 5 and the tutorial level is above 100. In every other case heroID is
			// used as it is.
			int fitHeroID = (!isPlayer() && (spaceType == 4 || (spaceType == 5 &&  TutorialLevel.self.fn_GetCurLevel() > 100 ) ) ) ? 0 : heroID; 
			Debug.Log("fn_SetHero_Init  在重载战斗数据中设置  newHeroID:" + fitHeroID);
			// Runs in this order: set up the hero, then its skills, then the player, then restore
			// buffs from the relogin data, and finally set hp, action points, power and force.
			playerScript.fn_SetHero_Init(fitHeroID, heroPos);
			playerScript.fn_HeroSkill_Init(fitHeroID);
			playerScript.fn_InitPlayer2();
			playerScript.SkillScript.fn_SetRelogin(entryBuffs, entryIDs);
			fn_SetHeroHp_All(heroHp, true);
			fn_SetHeroAp_All(actionPoint);
			fn_SetHeroPw_All(heroPower);
			fn_SetHeroFc_All(heroForce);
			Debug.Log(avatarName + "  isSelfRound:" + isSelfRound + "  isPlayer():" + isPlayer() + "  spaceType:" + spaceType + 
				"  id:" + avatarID + "  actionAvatarID:" + actionAvatarID + "  heroPos:" + heroPos + "  remainTime:" + remainTime);
			// The round timer starts only for the side whose turn it is. The last argument
			// compares the entity id with the acting avatar's id.
			if (isSelfRound)
			{
				playerScript.fn_BurnerStart(roundNum, remainTime, (id == actionAvatarID));
			}
		}

		public void onNeedChooseState(List<object> stateSalary)
		{
			Debug.Log("需要选择国家:" + stateSalary.Count);
			isNeedChooseState = true;
			for (int i = 0; i < stateSalary.Count; i++)
			{
				// Copies by index. StatesSalary must already hold at least stateSalary.Count
				// slots.
				StatesSalary[i] = (int)stateSalary[i];
			}
		}

		public void reqChooseState(int StateId)
		{
			Debug.Log("reqChooseState:" + StateId);
			baseCall("reqChooseState", new object[]{StateId});
		}

		public void respChooseState(int StateId, int errorId)
		{
			Debug.Log("返回选择国家：  StateId:" + StateId + "  errorId:" + errorId);
			// A failed choice keeps the panel open for another one.
			if (errorId != 0)
			{
				DnyamicInfoManager.self.fn_AddShowDnyInfo(Localization.Get("IDS_PLAYERINFO_StateError"));
				return;
			}
			// On success the country is stored, the choose flag is cleared, tutorial ID 1 is
			// requested and the guide starts. After that the selection panel closes if it is open.
			Country = StateId;
			isNeedChooseState = false;
			UI.inst.AVATAR.reqSetTutorialID(1);
			UI_ShowMode.self.fn_StartNewGuide();
			if (Z_SelectCountry.self)
			{
				Z_SelectCountry.self.fn_CloseSelectCountry(StateId);
			}
			// The shop lists the new country's own item.
			if (Eq_SetParament.self)
			{
				Eq_SetParament.self.fn_SetInitParament();
			}
		}

		/* 增加设置俸禄
	     * @param {int} itemID : 类型
	   */
		public void fn_AddSetSalary(int itemID)
		{
			int Salary = (int)getDefinedProperty("currSalary");
			// ItemID 2 reads noviceSalary and every other ID reads currSalary. A value of 0 means
			// nothing can be collected, so no entry is added.
			if (itemID == 2)
			{
				Salary = (int)getDefinedProperty("noviceSalary");
			}
		
			if (Salary == 0)
			{
				return;
			}

			Dictionary<string, int> ItemInfo = new Dictionary<string, int>();
			ItemInfo["Salary"] = Salary;
			ItemInfo["ItemID"] = itemID;
			// Only one entry is kept per ItemID. If one already exists, its Salary is left as it
			// was and the panel is only refreshed. Example: itemID 1 with currSalary 50 and an
			// empty list adds {Salary: 50, ItemID: 1}.
			if (getLingShangItem(itemID) == -1)
			{
				this.List_LingShang.Add(ItemInfo);
				if (ZhengWu1_SetParament.self)
				{
					ZhengWu1_SetParament.self.fn_AddItem();
					ZhengWu1_SetParament.self.fn_RefurbishItems();
				}
			}
			else if(ZhengWu1_SetParament.self)
			{
				ZhengWu1_SetParament.self.fn_RefurbishItems();
			}

			this.fn_CheckCornShow();
		}

		/* 请求领取俸禄
	   */
		public void reqReceiveStateSalary()
		{
			Debug.Log("请求领取俸禄");
			baseCall("reqReceiveStateSalary", new object[]{});
		}

		public void respReceiveStateSalary(int errorCode)
		{
			Debug.Log("返回领取俸禄  errorCode：" + errorCode);
			if (errorCode == 0)
			{
				// Needs an ItemID 1 entry in List_LingShang. Its Salary replaces "xxx" in the tip,
				// and the entry is then removed.
				RandomMap.self.fn_OpenFrame_Tips(Localization.Get("IDS_OPENFRAME_GetSalary").Replace("xxx", this.List_LingShang[getLingShangItem(1)]["Salary"].ToString()), MainSound.self.Sound_Coin);

				this.List_LingShang.RemoveAt(getLingShangItem(1));
				if (ZhengWu1_SetParament.self)
				{
					ZhengWu1_SetParament.self.fn_CheckRemoveOneItem();
				}
				this.fn_CheckCornShow();
			}
		}

		/// <summary>
		/// Linear search that returns the index of the first entry with this ItemID, or -1 when
		/// there is none.
		/// </summary>
		private int getLingShangItem(int ItemID)
		{
			for (int i = 0; i < List_LingShang.Count; i++)
			{
				Dictionary<string, int> salaryInfo = List_LingShang[i];
				if (salaryInfo["ItemID"] == ItemID)
				{
					return i;
				}
			}
			return -1;
		}

		public void fn_CheckCornShow()
		{
			// Does nothing when the court panel does not exist.
			if (C_CourtMain.self == null)
			{
				return;
			}

			bool hasNewSalary = false;
			bool hasNewQuest = false;
			if (this.List_LingShang.Count > 0)
			{
				hasNewSalary = true;
			}

			foreach (Dictionary<string, int> item in this.List_Quests)
			{
				int nowSchedule = item["questSchedule"];
				// A quest counts as ready when its schedule has reached the "limit" from the Quest
				// table. For example, schedule 3 with limit 3 sets the flag. The loop stops at the
				// first ready quest.
				int limit = int.Parse(JSonLoader.self.GetTableInfo(JSonLoader.self.Quest, item["questID"], "limit").ToString());
				if (nowSchedule >= limit)
				{
					hasNewQuest = true;
					break;
				}
			}

			C_CourtMain.self.fn_ShowCourtCornShow(hasNewSalary, hasNewQuest);
		}

		/* 请求领取奖赏
	   */
		public void reqReceiveNoviceSalary()
		{
			Debug.Log("请求领赏");
			baseCall("reqReceiveNoviceSalary", new object[]{});
		}

		public void respReceiveNoviceSalary(int errorCode)
		{
			Debug.Log("返回领取俸禄  errorCode：" + errorCode);
			if (errorCode == 0)
			{
				RandomMap.self.fn_OpenFrame_Tips(Localization.Get("IDS_OPENFRAME_GetNovice").Replace("xxx", this.List_LingShang[getLingShangItem(2)]["Salary"].ToString()), MainSound.self.Sound_Coin);
				this.List_LingShang.RemoveAt(getLingShangItem(2));
				if (ZhengWu1_SetParament.self)
				{
					ZhengWu1_SetParament.self.fn_CheckRemoveOneItem();
				}
				this.fn_CheckCornShow();
			}
		}

		/* 增加任务状态信息
		    @param {int} heroID_questID : 任务对应的武将id(be 0: 功勋任务), 
		    @param {int} oldValue : 旧的状态值, 
		    @param {int} newValue : 新的状态值
		  */
		public void fn_AddShowTipsInfo(int heroID_questID, int oldValue, int newValue)
		{
			// Queues the ID with its old and new value. The tip loop starts only when both UI
			// singletons exist; otherwise the entry waits in QuestTipsList.
			this.QuestTipsList.Add(new int[]{heroID_questID, oldValue, newValue});
			if (LevelUpQuestTips.self && UI_ShowMode.self)
			{
				LevelUpQuestTips.self.Shell_StartLoopQuestTipsShow();
			}
		}

		//更新任务字典
		public void onUpdateQuestInfo(List<object> QuestData)
		{
			Debug.Log("更新任务列表 onUpdateQuestInfo:" + QuestData.Count);
			foreach (Dictionary<string, object> item in QuestData)
			{
				int questID = (int)item["questID"];
				int questSchedule = (int)item["questSchedule"];
				Dictionary<string, int> questInfo = this.fn_GetListInfo_Quest(questID);
				// An unknown quest is appended, and a "DAYQUESTS" tip with id 0 is queued for it.
				if (questInfo == null)
				{
					Dictionary<string, int> info = new Dictionary<string, int>();
					info["questID"] = questID;
					info["questSchedule"] = questSchedule;
					Debug.Log("新加任务onUpdateQuestInfo - questSchedule:" + questSchedule);
					this.List_Quests.Add(info);
					this.fn_AddTimeEndTips("DAYQUESTS", 0);
					if (ZhengWu2_SetParament.self)
					{
						ZhengWu2_SetParament.self.fn_AddItem();
					}

				}
				else if (questInfo["questSchedule"] != questSchedule)
				{
					Debug.Log("更新任务onUpdateQuestInfo - questSchedule_org:" + questInfo["questSchedule"] + "  questSchedule:" + questSchedule);
					// A changed schedule queues a tip with the old and new values, then overwrites
					// the value in place. questInfo is the same dictionary held in List_Quests, so
					// the list sees the change.
					this.fn_AddShowTipsInfo(questID, questInfo["questSchedule"], questSchedule);
					questInfo["questSchedule"] = questSchedule;
				}
			}
			if (ZhengWu2_SetParament.self)
			{
				ZhengWu2_SetParament.self.fn_RefurbishItems();
			}
			this.fn_CheckCornShow();
		}

		/* 请求领取任务奖励
		 * @param {int} questID : 任务ID
	   */
		public void reqGetQuestAwards(int questID)
		{
			Debug.Log("请求领取任务奖励：" + questID);
			baseCall("reqGetQuestAwards", new object[]{questID});
		}

		/* 返回领取任务奖励
		 * @param {int} questID : 任务ID
		 * @param {int} awardID : 奖励ID
		 * @param {int} num : 奖励数量
		 * @param {int} errorID : 错误码
	   */
		public void respGetQuestAwards(int questID, int awardID, int num, int errorID)
		{
			Debug.Log("收到领取任务奖励  questID：" + questID + "  awardID:" + awardID + "  num:" + num + "  errorID:" + errorID);
			if (errorID == 0)
			{
				// On success "xxx" becomes the amount and "yyy" the localized award name, then the
				// quest is removed. Error codes 1 and 2 are only logged.
				string awardName = JSonLoader.self.GetTableInfo(JSonLoader.self.Quest, questID, "awardName").ToString();
				RandomMap.self.fn_OpenFrame_Tips(Localization.Get("IDS_OPENFRAME_QuestAward").Replace("xxx",num.ToString()).Replace("yyy", Localization.Get(awardName)), MainSound.self.Sound_Down);

				this.fn_RemoveOneQuest(questID);
			}
			else if (errorID == 1)
			{
				Debug.Log("没有找到任务项  questID：" + questID);
			}
			else if (errorID == 2)
			{
				Debug.Log("该任务还没有完成  questID：" + questID + "  num:" + num);
			}
		}
			
		/* 获取ListInfo - 任务
		 * @param {int} questID : 任务ID
	   */
		private Dictionary<string, int> fn_GetListInfo_Quest(int questID)
		{
			// Returns the stored dictionary itself, not a copy, so callers can change the quest in
			// place.
			foreach (Dictionary<string, int> questInfo in this.List_Quests)
			{
				if (questInfo["questID"] == questID)
				{
					return questInfo;
				}
			}
			return null;
		}

		/* 移除Item - 任务
		 * @param {int} questID : 任务ID
	   */
		private void fn_RemoveOneQuest(int questID)
		{
			foreach (Dictionary<string, int> questInfo in this.List_Quests)
			{
				if (questID == questInfo["questID"])
				{
					this.List_Quests.Remove(questInfo);
					// The break must follow Remove: going on with a List foreach after changing
					// the list throws InvalidOperationException.
					break;
				}
			}
			// The indicators are refreshed only when the quest panel exists.
			if (ZhengWu2_SetParament.self)
			{
				ZhengWu2_SetParament.self.fn_CheckRemoveOneItem();
				this.fn_CheckCornShow();
			}
		}

		public void onLoginHeroInfosChange(List<object> STILLHEROS, List<object> STILLEQUIPS, List<object> USEEQUIPS, List<object> USESOLDIERS)
		{
			Debug.Log("STILLHEROS Count:" + STILLHEROS.Count + 
				"  STILLEQUIPS Count:" + STILLEQUIPS.Count + "  USEEQUIPS Count:" + USEEQUIPS.Count +
				"  USESOLDIERS Count:" + USESOLDIERS.Count);
			// Each element must be a boxed int for the foreach cast. Every ID is appended under
			// its category key.
			foreach (int heroID in STILLHEROS)
			{
				fn_AddTimeEndTips("STILLHEROS", heroID);
			}
			foreach (int equipID in STILLEQUIPS)
			{
				fn_AddTimeEndTips("STILLEQUIPS", equipID);
			}
			foreach (int equipID in USEEQUIPS)
			{
				fn_AddTimeEndTips("USEEQUIPS", equipID);
			}
			foreach (int soldierID in USESOLDIERS)
			{
				fn_AddTimeEndTips("USESOLDIERS", soldierID);
			}
		}

		public void fn_AddTimeEndTips(string ParaName, int id)
		{
			List<int> idList = new List<int>();
			// Appends to the existing list for this category or starts a new one. Duplicate ids
			// are kept.
			if (AllTips.ContainsKey(ParaName))
			{
				idList = (List<int>)AllTips[ParaName];
			}
			idList.Add(id);
			AllTips[ParaName] = idList;
		}
		public void fn_RemoveTimeEndTips(string ParaName)
		{
			if (AllTips.ContainsKey(ParaName))
			{
				AllTips.Remove(ParaName);
			}
		}
		public KeyValuePair<string, object> fn_GetNextTimeEndTips()
		{
			string messStr = "MESSAGE";
			string matchF_Str = "MATCH_QY";
			string matchB_Str = "MATCH_DF";
			string HeroSTr = "STILLHEROS";
			string EquipSTr = "STILLEQUIPS";
			string UseEquipSTr = "USEEQUIPS";
			string UseSoldierSTr = "USESOLDIERS";
			string questStr = "DAYQUESTS";
			// Categories are checked in a fixed order of priority, and the first one present is
			// returned with its whole id list. When none are present, the result is a default pair
			// with a null Key and Value.
			if (AllTips.ContainsKey(messStr))
			{
				return new KeyValuePair<string, object>(messStr, AllTips[messStr]);
			}
			else if (AllTips.ContainsKey(matchF_Str))
			{
				return new KeyValuePair<string, object>(matchF_Str, AllTips[matchF_Str]);
			}
			else if (AllTips.ContainsKey(matchB_Str))
			{
				return new KeyValuePair<string, object>(matchB_Str, AllTips[matchB_Str]);
			}
			else if (AllTips.ContainsKey(HeroSTr))
			{
				return new KeyValuePair<string, object>(HeroSTr, AllTips[HeroSTr]);
			}
			else if (AllTips.ContainsKey(EquipSTr))
			{
				return new KeyValuePair<string, object>(EquipSTr, AllTips[EquipSTr]);
			}
			else if (AllTips.ContainsKey(UseEquipSTr))
			{
				return new KeyValuePair<string, object>(UseEquipSTr, AllTips[UseEquipSTr]);
			}
			else if (AllTips.ContainsKey(UseSoldierSTr))
			{
				return new KeyValuePair<string, object>(UseSoldierSTr, AllTips[UseSoldierSTr]);
			}
			else if (AllTips.ContainsKey(questStr))
			{
				return new KeyValuePair<string, object>(questStr, AllTips[questStr]);
			}
			return new KeyValuePair<string, object>();
		}

		public bool fn_isFirstEntryStory()
		{
			// Read-and-clear: it returns true at most once until isFirstEntry is set again.
			bool wasFirstEntry = isFirstEntry;
			isFirstEntry = false;
			return wasFirstEntry;
		}

		public void onNoviceRoundEnd(int state)
		{
			Debug.Log("onNoviceRoundEnd:" + state);
			// Every state is forwarded to TutorialBattle, but only state 3 records the current
			// level as done.
			if (state == 0)
			{
				Debug.Log("普通操作");
			}
			else if (state == 1)
			{
				Debug.Log("操作错误");
			}
			else if (state == 2)
			{
				Debug.Log("操作正确");
			}
			else if (state == 3)
			{
				Debug.Log("成功过关");
				int curLevel = TutorialLevel.self.fn_GetCurLevel();
				this.fn_AddDoneLevel(curLevel);
			}
			TutorialBattle.self.fn_SetNoviceResult(state);
		}
		public void reqEnterNovice(int level)
		{
			Debug.Log(">>请求进入教学关<<  " + level);
			this.baseCall("reqEnterNovice", new object[]{level});
		}
		public void respEnterNovice(int level, int isNext)
		{
			Debug.Log("返回的进入教学关消息：" + level + "  isNext:" + isNext);
			// isNext 1 retries the battle, 2 moves to the next level, and any other value does
			// nothing.
			if (isNext == 1)
			{
				World.self.fn_RetryNoviceBattle();
			}
			else if (isNext == 2)
			{
				World.self.Shell_NextTutorialLevel();
			}
		}
			
		public void reqLeaveNovice()
		{
			Debug.Log("请求离开教学关  HeroHp：" + HeroHp);
			this.baseCall("reqLeaveNovice", new object[]{});
			// Local battle state is cleared and the main UI restored right after sending, without
			// waiting for a reply.
			isLoadedBattle = false;
			UI.inst.fn_ResetToMainUI();
		}
		public void reqResetNovice()
		{
			Debug.Log("请求复位教学关");
			this.baseCall("reqResetNovice", new object[]{});
		}
		public void onNoviceLevelsCompletely(List<object> levelList)
		{
			string levelStr = string.Empty;
			Debug.Log("LevelsList:" + levelList.Count);
			foreach (int level in levelList)
			{
				levelStr += (level + ", ");
				// Merges the server list without duplicates, then sorts it ascending before the
				// base-level flag is recalculated and the main UI is built.
				if (!DoneLevelsList.Contains(level))
				{
					DoneLevelsList.Add(level);
				}
			}
			DoneLevelsList.Sort();
			TutorialLevel.self.fn_PlayBGM(null);
			this.isDoneBaseLevel = this.fn_CheckBaseLevelIsDone();
			UI.inst.CreateMainUI(this);
			Debug.Log("DoneLevelsList:" + levelStr + "  isDoneBaseLevel:" + isDoneBaseLevel);
		}
		//更新指导 界面关卡状态
		public void fn_GetLevelListSetLabs()
		{
			foreach (int level in DoneLevelsList)
			{
				Tut.self.fn_SetLevelDone(level);
			}
		}
		//增加完成的教学关
		public void fn_AddDoneLevel(int level)
		{
			// baseLevelAlready is always true, so isFirstDoneTut is set only on the call where
			// isDoneBaseLevel changes from false to true. Example: with the flag false, adding
			// level 200 sets both true; the next call leaves isFirstDoneTut false.
			bool baseLevelAlready = true;
			bool saveDoneBaseLevel = this.isDoneBaseLevel;
			this.DoneLevelsList.Add(level);
			this.isDoneBaseLevel = this.fn_CheckBaseLevelIsDone();
			this.isFirstDoneTut = (!saveDoneBaseLevel && this.isDoneBaseLevel == baseLevelAlready);
			Debug.Log("增加完成关卡：" + level + "  isDoneBaseLevel：" + isDoneBaseLevel + "  saveDoneBaseLevel:" + saveDoneBaseLevel +
				"  isFirstDone:" + this.isFirstDoneTut);
		}
		public bool fn_isDoneLevel(int level)
		{
			return DoneLevelsList.Contains(level);
		}
		public bool fn_CheckBaseLevelIsDone()
		{
			return this.DoneLevelsList.Contains(200);
		}
		/* 请求当前处理的ID
		 * @param {int} tutorialID : 指导ID
	    */
		public void reqSetTutorialID(int tutorialID)
		{
			Debug.Log("reqSetTutorialID:" + tutorialID);
			// guide is set locally as soon as the request is sent, not on a reply.
			baseCall("reqSetTutorialID", new object[]{tutorialID});
			this.guide = tutorialID;
		}

		/* 请求测试 充值岁月名刺
	    */
		public void reqDebugResetActionPoint()
		{
			// The debug requests go to the cell part through cellCall, while the ladder requests
			// further down use baseCall.
			cellCall("reqDebugResetActionPoint", new object[]{});
		}

		public void reqDebugHeroPowerAdd()
		{
			cellCall("reqDebugHeroPowerAdd", new object[]{});
		}

		/* 请求测试 武卒殿
	    */
		public void reqDebugResetBarrack()
		{
			cellCall("reqDebugResetBarrack", new object[]{});
		}

		/* 请求强制布阵
	    */
		public void reqDebugAlignment(string name)
		{
			cellCall("reqDebugAlignment", new object[]{name});
		}

		/* 请求立即 布阵
	    */
		public void reqDebugAlignmentNow()
		{
			cellCall("reqDebugAlignmentNow", new object[]{});
		}
		public void onDebugAlignmentResult(Byte isFinish, Dictionary<string, object> SoldiersInfo)
		{
			// Ignored while a relogin is in progress. When isFinish is 0 no layout was found, so
			// the current soldiers are left in place.
			if (UI.inst.startRelogin)
			{
				return;
			}
			Debug.Log("强制排兵");
			List<object> infos = (List<object>)SoldiersInfo["values"];
			if (isFinish == 0)
			{
				Debug.Log("阵型没有找到！");
				return;
			}
			Debug.Log("排兵数据量：" + infos.Count);
			playerScript.fn_TempClearAllSoldiers();
			playerScript.fn_InitSoldiers(infos);
		}

		public void onBlocksInfo(int oID, Dictionary<string, object> Blocks_Soldiers)
		{
			if (UI.inst.startRelogin)
			{
				return;
			}
			List<object> infos = (List<object>)Blocks_Soldiers["values"];
			Debug.Log(avatarName + "  当前布局信息数：" + infos.Count);
			// The layout is stored only when oID is not negative, but the grid text is updated in
			// every case.
			if (oID > -1)
			{
				playerScript.AddBlocksInfo(oID, infos);
			}
			fn_ShowBattleInfo(infos);
		}
			
		private void fn_ShowBattleInfo(List<object> infos)
		{
			if (UI.inst.startRelogin)
			{
				return;
			}
			Dictionary<int, int> blockInfos = new Dictionary<int, int>();
			foreach (Dictionary<string, object> item in infos)
			{
				// Dictionary.Add throws if two entries share a blockID.
				blockInfos.Add((int)item["blockID"], (int)item["soldierID"]);
			}
			for (int i = 0; i < 6; i++)
			{
				for (int j = 0; j < 6; j++)
				{
					// 6x6 grid with i as the row and j as the column. blockID = i*6 + j, and the
					// label is BlockText[j, i]. For example, i=2 and j=3 give blockID 15, shown in
					// BlockText[3, 2].
					int blockID = i*6 + j;
					if (!blockInfos.ContainsKey(blockID))
					{
						if (BlockText[j, i])
						{
							BlockText[j, i].text = string.Empty;
						}
						continue;
					}
					// A block is left blank when it has no entry, or when its soldier ID is
					// missing from SoldiersSets. Otherwise it shows the type, the ID and the hit
					// points.
					SoldierScript soldierScript = playerScript.SoldiersSets.ContainsKey(blockInfos[blockID]) ? playerScript.SoldiersSets[blockInfos[blockID]] : null;
					if (soldierScript)
					{
						if (blockInfos.ContainsKey(blockID))
						{
							if (BlockText[j, i])
							{
								BlockText[j, i].color = Color.white;
							}
						}
						else
						{
							if (BlockText[j, i])
							{
								BlockText[j, i].color = Color.red;
							}
							else
							{
								Debug.Log("BlockText[x, y]:" + BlockText[j, i]);
							}
						}
						if (BlockText[j, i])
						{
							BlockText[j, i].text = soldierScript.soldierType + " " + blockInfos[blockID] + " hp:" + soldierScript.HitPoint; 
						}
						else
						{
							Debug.Log("BlockText[x, y]:" + BlockText[j, i]);
						}
					}
					else if (BlockText[j, i])
					{
						BlockText[j, i].text = string.Empty;
					}
				}
			}
		}
		public void fn_CreateSetBlockText()
		{
			// Must run before fn_ShowBattleInfo or fn_BlockText_OnOff, since it fills BlockText.
			// It creates one label per block, hidden at first.
			RectTransform textParent = playerScript.ComboRect.parent.Find("Debug_Panel/DebugBlocksText").GetComponent<RectTransform>();
			Transform sample = Resources.Load<Transform>("Text_BlockInfo");
			for (int i = 0; i < 6; i++)
			{
				for (int j = 0; j < 6; j++)
				{
					UnityEngine.UI.Text blockText = UnityEngine.Object.Instantiate<Transform>(sample).GetComponent<UnityEngine.UI.Text>();
					RectTransform textRect = blockText.GetComponent<RectTransform>();
					textRect.SetParent(textParent);
					textRect.localScale = Vector3.one;
					// The block's world position is turned into a screen point, converted by
					// UI.inst.fn_GetRealPos, and shifted by (360, 640) to give the anchored
					// position.
					Vector2 textPos = UI.inst.fn_GetRealPos(Camera.main.WorldToScreenPoint(playerScript.Blocks[j, i].transform.position), true) - new Vector2(360, 640);
					textRect.anchoredPosition = textPos;
					BlockText[j, i] = blockText;
					blockText.text = string.Empty;
					BlockText[j, i].enabled = false;
				}
			}
		}
		public void fn_BlockText_OnOff()
		{
			for (int i = 0; i < 6; i++)
			{
				for (int j = 0; j < 6; j++)
				{
					// Flips each label on its own, so all 36 must already exist.
					BlockText[j, i].enabled = !(BlockText[j, i].enabled);
				}
			}
		}
		/* 请求AI模拟
		 * @param {int} step
	    */
		public void reqDebugAISimulation(int step)
		{
			Debug.Log("发送AI：" + step);
			cellCall("reqDebugAISimulation", new object[]{step});
		}
		public void onRoundID(int randomRoundID)
		{
			if (MainManager.self)
			{
				MainManager.self.Temp_RandomID.text = randomRoundID.ToString();
			}
		}

		/* 请求强制设置积分
	    */
		public void reqDebugSetLadderPoint(int mode, int score)
		{
			Debug.Log("发送reqDebugSetLadderPoint：" + score);
			baseCall("reqDebugSetLadderPoint", new object[]{mode, score});
		}

		/* 获取天梯最终奖励
	   */
		public void reqCheckGetLadderFinalRewards(int ladderMode)
		{
			// Mode 0 picks the first label for the log and any other mode the second.
			Debug.Log("请求最终奖励" + (ladderMode == 0 ? "群英：" : "巅峰："));
			baseCall("reqCheckGetLadderFinalRewards", new object[]{ladderMode});
		}

		/// <summary>
		/// Plain value container for rank-change data. hasData tells whether the rest is filled.
		/// </summary>
		public struct RankParament
		{
			public bool hasData;
			public int matchMode;
			public int oldScore;
			public int newScore;
			public int oldMin;
			public int oldMax;
			public int comboWin;
			public string oldTitleStr;
			public int oldTitleNum;
			public int rankUpDown;
			public int nextNewScore;
			public int nextNewMin;
			public int nextNewMax;
			public string newTitleStr;
			public int newTitleNum;
		}
	}
}
