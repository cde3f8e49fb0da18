/*
 * Handles the player entity's server requests and callbacks for ladder matches, treasure ownership
 * states, strategy ids, hero ability activation, list position lookups and poetry items. Requests
 * go out through baseCall, and responses update fields of this partial class and then refresh UI
 * singletons, most of them only when the singleton exists. A ladder result flows from
 * onLadderBattle into fn_SetParament, which reads RankLevel rows into scores, bounds and titles,
 * and then into fn_SetRankParament, which keeps a before/after snapshot in rankPara for
 * fn_SetInitMatchAllParament to replay on MatchScript. onLadderCommon must have set con_MaxScore
 * before senior ranks are computed, because fn_GetRank_Top compares scores against it. Rank lists
 * are rebuilt in full on each response and keyed by their 1-based position.
 */
namespace KBEngine {
	public partial class Avatar : GameObject {
		public void respExchangeCoin(int Copper, int errorID) {
			UnityEngine.Debug.Log("金版换铜币：" + Copper + "  errorID:" + errorID);
			// isWaitingReq is cleared whatever errorID the server sends, so the wait ends on
			// failure as well as on success.
			isWaitingReq = false;
		}
		#region 宝物状态

		/// <summary>
		/// The payload wraps its entries under "values", and each entry is a dictionary holding
		/// boxed ints for equipID and status.
		/// </summary>
		public void onEquipCollection(System.Collections.Generic.Dictionary<string, object> EQUIP_COLLECTION_LIST) {
			System.Collections.Generic.List<object> statusList = (System.Collections.Generic.List<object>)EQUIP_COLLECTION_LIST["values"];

			foreach (System.Collections.Generic.Dictionary<string, object> data in statusList) {
				int equipID = (int)data["equipID"];
				int status = (int)data["status"];
				// Dictionary.Add throws on a key that is already present, so this expects
				// Equip_Status to hold none of the ids sent, for example right after a fresh
				// login.
				Equip_Status.Add(equipID, status);
			}
			UnityEngine.Debug.Log("收到宝物状态表：" + Equip_Status.Count);
		}
		/// <summary>
		/// Status 1 is added only when the id is absent, so an entry already at 2 is never lowered
		/// to 1. Status 2 overwrites or adds. Any other value is ignored.
		/// </summary>
		private void fn_CheckAddEquipStatus(int equipID, int value) {
			if (value == 1) {
				if (!Equip_Status.ContainsKey(equipID)) {
					Equip_Status.Add(equipID, 1);
				}
			} else if (value == 2) {
				if (Equip_Status.ContainsKey(equipID)) {
					Equip_Status[equipID] = 2;
				} else {
					Equip_Status.Add(equipID, 2);
				}
			}
		}
		/// <summary>
		/// Returns the stored status, or 0 when the equip id has no entry.
		/// </summary>
		public int fn_GetEquipHaveState(int EquipID) {
			int Equip_Have_State = 0;

			if (Equip_Status.ContainsKey(EquipID)) {
				Equip_Have_State = Equip_Status[EquipID];
			}
			return Equip_Have_State;
		}
		#endregion

		#region 策略
		/// <summary>
		/// The parameter shadows the StrategyList field, which is why the log line reads
		/// this.StrategyList. Each element is unboxed to int by the foreach, so elements of any
		/// other type throw InvalidCastException.
		/// </summary>
		public void onHearsayStrategy(System.Collections.Generic.List<object> StrategyList) {
			foreach (int sty in StrategyList) {
				fn_AddStrategy(sty);
			}
			UnityEngine.Debug.Log("收到策略消息：" + this.StrategyList.Count);
		}

		private void fn_AddStrategy(int StraID) {
			// Appends without a duplicate check, so receiving the same id twice leaves two copies
			// in the list. Contains still finds the id either way.
			StrategyList.Add(StraID);
		}
		public bool fn_InStrategy_Hero(int numId) {
			return StrategyList.Contains(numId);
		}
		#endregion

		#region 天赋

		public void reqActivateHeroAbility(int HeorID, int AbilityID) {
			UnityEngine.Debug.Log("reqActivateHeroAbility");
			baseCall("reqActivateHeroAbility", HeorID, AbilityID);
		}
		/// <summary>
		/// On ErrorCode 0 the hero's cached dictionary takes the new AbilityPoint, and the
		/// ability's level from HeroAbilityList is stored under the key returned by
		/// GetAbilityName_ByID. Nonzero codes 1 to 6 each show a message, and any other code shows
		/// nothing.
		/// </summary>
		public void respActivateHeroAbility(int HeroID, int AbilityID, int AbilityPoint, int ErrorCode) {
			UnityEngine.Debug.Log("respActivateHeroAbility  ErrorCode：" + ErrorCode + "  HeorID:" + HeroID + "  AbilityID:" + AbilityID + "  AbilityPoint:" + AbilityPoint);

			if (ErrorCode == 0) {
				// GetHeroInfoDict falls back to index 0 when HeroID is not in List_Hero, so an
				// unknown id would write into the first hero's dictionary.
				System.Collections.Generic.Dictionary<string, int> HeroInfo = GetHeroInfoDict(HeroID);
				HeroInfo["AbilityPoint"] = AbilityPoint;

				int Level;
				Level = int.Parse(JSonLoader.self.GetTableInfo(JSonLoader.self.HeroAbilityList, AbilityID, "level").ToString());
    			HeroInfo[GetAbilityName_ByID(AbilityID)] = Level;

				//刷新界面
				if (HeroAbility.self) {
					HeroAbility.self.fn_AbilityLevelUp(HeroID, AbilityID);

					//新手引导
					if (guide == 4) {
						reqSetTutorialID(5);
						UI_ShowMode.self.fn_StartNewGuide();
					} else if (guide == 5) {
						reqSetTutorialID(6);
						UI_ShowMode.self.fn_StartNewGuide();
					}
				}
			} else {
				switch (ErrorCode) {
					case 1:
						DnyamicInfoManager.self.fn_AddShowDnyInfo("ER 1,没有这个主将：" + HeroID);
						break;
					case 2:
						DnyamicInfoManager.self.fn_AddShowDnyInfo("ER 2,还没获得这个主将：" + HeroID);
						break;
					case 3:
						DnyamicInfoManager.self.fn_AddShowDnyInfo("ER 3,主将已经有了这个能力：" + HeroID + "  " + AbilityID);
						break;
					case 4:
						DnyamicInfoManager.self.fn_AddShowDnyInfo("ER 4,没有这个能力的设定：" + AbilityID);
						break;
					case 5:
						DnyamicInfoManager.self.fn_AddShowDnyInfo("ER 5,还没有解锁前置能力：" + AbilityID);
						break;
					case 6:
						DnyamicInfoManager.self.fn_AddShowDnyInfo("ER 6,能力点不足：" + AbilityPoint);
						break;
				}
			}
		}
		#endregion

		#region 私人数据

		/// <summary>
		/// Looks up by position through fn_GetListPosID_Hero rather than returning null like
		/// fn_GetListInfo_Hero, so a missing id yields the dictionary at index 0.
		/// </summary>
		public System.Collections.Generic.Dictionary<string, int> GetHeroInfoDict(int HeroID) {
			return List_Hero[fn_GetListPosID_Hero(HeroID)];
		}
		/// <summary>
		/// Returns 1 when the stored value is positive, 2 when it is exactly -1, and 0 when the id
		/// is absent, the value is 0, or it is any other negative number.
		/// </summary>
		public int fn_GetHeroHaveState(int HeroID) {
			int Hero_Have_State = 0;
			if (HeroID_LastDate.ContainsKey(HeroID)) {
				if (HeroID_LastDate[HeroID] > 0) {
					Hero_Have_State = 1;
				} else if (HeroID_LastDate[HeroID] == -1) {
					Hero_Have_State = 2;
				}
			}
			return Hero_Have_State;
		}


		/// <summary>
		/// A linear scan that compares the IdKey entry of each dictionary with id. It returns 0
		/// both for a match at the first entry and for no match at all. A dictionary that lacks
		/// IdKey throws KeyNotFoundException.
		/// </summary>
		private int GetListPos(System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, int>> List, int id, string IdKey) {
			for (int i = 0; i < List.Count; i++) {
				if (List[i][IdKey] == id) {
					return i;
				}
			}
			return 0;
		}
		public int fn_GetListPosID_Hero(int HeroID) {
			return GetListPos(List_Hero, HeroID, "HeroID");
		}
		public int fn_GetListPosID_HeroStill(int HeroID) {
			return GetListPos(List_Hero_Still, HeroID, "HeroID");
		}
		public int fn_GetListPosID_Soldier(int TypeID) {
			return GetListPos(List_Soldier, TypeID, "typeID");
		}
		public int fn_GetListPosID_SoldierStill(int TypeID) {
			return GetListPos(List_Soldier_Still, TypeID, "typeID");
		}
		public int fn_GetListPosID_Equip(int EquipID) {
			return GetListPos(List_Equip, EquipID, "equipID");
		}
		public int fn_GetListPosID_EquipStill(int EquipID) {
			return GetListPos(List_Equip_Still, EquipID, "equipID");
		}

		public int fn_GetListPosID_Shop(int EquipID) {
			return GetListPos(List_Shop, EquipID, "id");
		}
		public int fn_GetListPosID_Charge(int id) {
			return GetListPos(List_Charge, id, "id");
		}
		public int fn_GetListPosID_Friend(int FriendID) {
			// FriendRankList_ID and TopRankList_ID hold only {"id": position} dictionaries built
			// by the rank list responses. For those two lists the id passed in is the 1-based rank
			// position, and the result is that position minus one.
			return GetListPos(FriendList_ID, FriendID, "id");
		}
		public int fn_GetListPosID_ReqAddFriend(int FriendID) {
			return GetListPos(ReqAddList_ID, FriendID, "id");
		}
		public int fn_GetListPosID_MatchFriend(int FriendID) {
			return GetListPos(FriendRankList_ID, FriendID, "id");
		}
		public int fn_GetListPosID_MatchTop(int PlayerID) {
			return GetListPos(TopRankList_ID, PlayerID, "id");
		}

		/// <summary>
		/// These return null when nothing matches, unlike the fn_GetListPosID_ helpers, which fall
		/// back to index 0.
		/// </summary>
		public System.Collections.Generic.Dictionary<string, int> fn_GetListInfo_Hero(int HeroID) {
			foreach (System.Collections.Generic.Dictionary<string, int> data in List_Hero) {
				if (data["HeroID"] == HeroID) {
					return data;
				}
			}
			return null;
		}
		public System.Collections.Generic.Dictionary<string, int> fn_GetListInfo_Equip(int EquipID) {
			foreach (System.Collections.Generic.Dictionary<string, int> data in List_Equip) {
				if (data["equipID"] == EquipID) {
					return data;
				}
			}
			return null;
		}
		public System.Collections.Generic.Dictionary<string, int> fn_GetListInfo_EquipStill(int EquipID) {
			foreach (System.Collections.Generic.Dictionary<string, int> data in List_Equip_Still) {
				if (data["equipID"] == EquipID) {
					return data;
				}
			}
			return null;
		}
		private string getJsonHeroName(int HeroID) {
			return JSonLoader.self.GetTableInfo(JSonLoader.self.HeroSkillList, HeroID, "heroName").ToString();
		}
		private string getJsonSoldierName(int TypeID) {
			return JSonLoader.self.GetTableInfo(JSonLoader.self.HeroSoldierList, TypeID, "name").ToString();
		}
		private string getJsonEquipName(int EquipID) {
			return JSonLoader.self.GetTableInfo(JSonLoader.self.HeroEquipList, EquipID, "equipName").ToString();
		}
		#endregion

		#region 协议-阶段匹配

		//竞技场
		/// <summary>
		/// 请求匹配(需要有英雄)
		/// </summary>
		public void reqAddLadderMate() {
			// The log records Time.time so the request can be matched against later ladder
			// callbacks.
			UnityEngine.Debug.Log("请求匹配:  Time:" + UnityEngine.Time.time);

			baseCall("reqAddLadderMate");


			// At tutorial step 10 the match request also ends the guide: the step moves to 100,
			// every guide panel closes, and scrolling is re-enabled.
			if (guide == 10) {

				reqSetTutorialID(100);
				UI_ShowMode.self.fn_CloseAllGuidePanels();
				UI_ShowMode.self.fn_EnableAllScrolls(true);
			}
		}
		public void reqCancelLadderMate() {
			baseCall("reqCancelLadderMate");
		}

		/// <summary>
		/// Only the first eight arguments are needed when the rank did not change. The trailing
		/// ones default to 0 and an empty string, so a zero rankUpDown means the snapshot holds no
		/// new band. hasData stays true from then on.
		/// </summary>
		private void fn_SetRankParament(int matchMode,
			int oldScore, int newScore,
			int oldMin, int oldMax, int comboWin,
			string oldTitleStr, int oldTitleNum,
			int rankUpDown = 0,
			int nextNewScore = 0, int nextNewMin = 0, int nextNewMax = 0,
			string newTitleStr = "", int newTitleNum = 0) {
			UnityEngine.Debug.Log("fn_SetRankParament  matchMode:" + matchMode + "  oldScore:" + oldScore + "  newScore:" + newScore + "  oldMin:" + oldMin + "  oldMax:" + oldMax);
			rankPara.hasData = true;
			rankPara.matchMode = matchMode;

			rankPara.oldScore = oldScore;
			rankPara.newScore = newScore;
			rankPara.oldMin = oldMin;
			rankPara.oldMax = oldMax;
			rankPara.comboWin = comboWin;
			rankPara.oldTitleStr = oldTitleStr;
			rankPara.oldTitleNum = oldTitleNum;

			rankPara.rankUpDown = rankUpDown;
			rankPara.nextNewScore = nextNewScore;
			rankPara.nextNewMin = nextNewMin;
			rankPara.nextNewMax = nextNewMax;
			rankPara.newTitleStr = newTitleStr;
			rankPara.newTitleNum = newTitleNum;
		}

		/// <summary>
		/// 通用参数设定
		/// </summary>
		public void onLadderCommon(int month, int week) {
			UnityEngine.Debug.Log("onLadderCommon --  month:" + month + "  week:" + week);
			Month = month;
			Week = week;
			isLoadedRules = false;
			con_MaxScore = int.Parse(JSonLoader.self.GetTableInfo(JSonLoader.self.RankLevel, 11, "baseScore").ToString());

			fn_SetUIMatchTimeParament();
		}
		/// <summary>
		/// 比赛结果
		/// </summary>
		/// <param name="matchMode">0:群英,1:巅峰</param>
		/// <param name="levelRank">群英段位排名,1开始</param>
		/// <param name="score_base">段位积分（不含最小值）</param>
		/// <param name="worldRank">排名,1开始</param>
		/// <param name="score_top">总积分</param>
		/// <param name="comboWin">连胜数</param>
		public void onLadderBattle(int matchMode, int levelRank, int score_base, int worldRank, int score_top, int comboWin) {
			// MatchMode == -1 marks the first result received, which only loads the fields and
			// refreshes both panels. Later results copy the old mode, ranks, score, band bounds
			// and title first, because fn_SetParament overwrites them all.
			UnityEngine.Debug.Log("onLadderBattle --  new MatchMode:" + matchMode + "  old MatchMode:" + MatchMode + "  new levelRank:" + levelRank + "  old LevelRank:" + LevelRank + "  score_base:" + score_base + "  worldRank:" + worldRank + "  score_top:" + score_top + "  comboWin:" + comboWin);

			if (MatchMode == -1) {
				fn_SetParament(matchMode, levelRank, score_base, worldRank, score_top, comboWin);
				fn_SetUIMatchParament(2);
			} else {
				MatchMode_old = MatchMode;

				int LevelRank_old = LevelRank;
				int WorldRank_old = WorldRank;

				bool isBase_Old = MatchMode_old == 0;

				//整个显示逻辑暂定为..：以变化之前的"段位"为主，然后再判断是否“升/降段”
				int Score_old = isBase_Old ? LevelScore : TotalScore;
				int Score_Min_old = isBase_Old ? LevelScore_Min : TotalScore_Min;
				int Score_Max_old = isBase_Old ? LevelScore_Max : TotalScore_Max;


				string Title_oldStr = isBase_Old ? Title_BaseStr : Title_TopStr;

				// Both senior titles are computed here, while TotalScore and WorldRank still hold
				// the old values. TopRankTitle uses the incoming score_top and worldRank.
				int TopRankTitle_old = fn_GetRank_Top(TotalScore, WorldRank);
				int TopRankTitle = fn_GetRank_Top(score_top, worldRank);

				// A positive difference means the junior rank number went down. For example, an
				// old LevelRank of 5 and a new levelRank of 4 give 1.
				int LevelRankUpDown = LevelRank - levelRank;         //虽然段位越往后越小，但是这个段位值1是最小值
				int TopRankUpDown = TopRankTitle_old - TopRankTitle;

				UnityEngine.Debug.Log("TopRankTitle_old:" + TopRankTitle_old + "  TopRankTitle:" + TopRankTitle + "  Title_Top:" + Title_Top + "  TotalScore:" + TotalScore);
				fn_SetParament(matchMode, levelRank, score_base, worldRank, score_top, comboWin);

				// rankPara is filled only while BattleStatistics exists. Otherwise the fields are
				// updated and no before/after snapshot is kept.
				if (BattleStatistics.self) {
					if (MatchMode_old == 0) {
						if (LevelRankUpDown == 0) {
							// With no rank change, only the score moves, and every other argument
							// already holds the current values after fn_SetParament.
							fn_SetRankParament(0,
								Score_old, LevelScore,
								LevelScore_Min, LevelScore_Max, ComboWin,
								Title_BaseStr, LevelRank);
						} else {
							UnityEngine.Debug.Log("Score_old:" + Score_old + "  Score_Min_old:" + Score_Min_old + "  Score_Max_old:" + Score_Max_old + "  LevelRank_old:" + LevelRank_old + "  Title_Base:" + LevelRank + "  LevelRankUpDown:" + LevelRankUpDown + "  LevelScore:" + LevelScore + "  LevelScore_Min:" + LevelScore_Min + "  LevelScore_Max:" + LevelScore_Max);

							// On a junior rank change, the stored new score is the old band's
							// maximum. The new band's score, bounds and title go into the trailing
							// next-band arguments, and LevelRank is already the new rank at this
							// point.
							fn_SetRankParament(0,
							Score_old, Score_Max_old,
							Score_Min_old, Score_Max_old, ComboWin,
							Title_oldStr, LevelRank_old,
							LevelRankUpDown, LevelScore, LevelScore_Min, LevelScore_Max,

							Title_BaseStr, LevelRank);
						}

					} else if (MatchMode_old == 1) {
						UnityEngine.Debug.Log("TopRankUpDown:" + TopRankUpDown + "  WorldRank_old:" + WorldRank_old + "  Title_Top:" + Title_Top);
						if (TopRankUpDown == 0) {
							// In this branch oldTitleNum receives Title_Top, the senior title rank
							// that fn_SetParament just read. The changing branch below passes the
							// old computed rank, TopRankTitle_old, instead.
							fn_SetRankParament(1,
								Score_old, TotalScore,
								TotalScore_Min, TotalScore_Max, ComboWin,
								Title_TopStr, Title_Top);
						} else {
							fn_SetRankParament(1,
							Score_old, TotalScore,
							Score_Min_old, Score_Max_old, ComboWin,
							Title_oldStr, TopRankTitle_old,
							TopRankUpDown, TotalScore, TotalScore_Min, TotalScore_Max,

							Title_TopStr, Title_Top);
						}
					}
				}
			}
		}
		private void fn_SetParament(int matchMode, int levelRank, int score_base, int worldRank, int score_top, int comboWin) {
			UnityEngine.Debug.Log("fn_SetParament  matchMode:" + matchMode + "  levelRank:" + levelRank + "  score_base:" + score_base);

			// The senior title is derived from score_top and worldRank, then mapped to a RankLevel
			// row id by fn_GetTitleID. The junior row is keyed directly by levelRank.
			int TopRankTitleID = fn_GetRank_Top(score_top, worldRank);

			LitJson.JsonData tableData = JSonLoader.self.RankLevel;

			//群英
			string id = levelRank.ToString();
			// tableData[id] indexes the RankLevel JSON object by the string key, so a levelRank
			// with no matching row key fails here before any field changes.
			LevelScore_Min = int.Parse(tableData[id]["baseScore"].ToString());
			LevelScore_Max = int.Parse(tableData[id]["lastScore"].ToString());
			CopperAward_Base = int.Parse(tableData[id]["copper"].ToString());

			Title_BaseStr = tableData[id]["title"].ToString();
			Title_Base = int.Parse(tableData[id]["rank"].ToString());

			UnityEngine.Debug.Log("当前群英段位  levelRankID：" + id + "  LevelScore_Min:" + LevelScore_Min + "  LevelScore_Max:" + LevelScore_Max);


			//巅峰
			string id_Top = fn_GetTitleID(TopRankTitleID).ToString();
			TotalScore_Min = int.Parse(tableData[id_Top]["baseScore"].ToString());
			TotalScore_Max = int.Parse(tableData[id_Top]["lastScore"].ToString());
			CopperAward_Top = int.Parse(tableData[id_Top]["copper"].ToString());
			Title_TopStr = tableData[id_Top]["title"].ToString();
			Title_Top = int.Parse(tableData[id_Top]["rank"].ToString());

			UnityEngine.Debug.Log("当前巅峰段位：" + TopRankTitleID + "  TopRankTitleID:" + id_Top + "  score_top:" + score_top + "  worldRank:" + worldRank + "  TotalScore_Min:" + TotalScore_Min + "  TotalScore_Max:" + TotalScore_Max + "  Title_Top:" + Title_Top);


			//----
			MatchMode = matchMode;
			LevelRank = levelRank;
			// score_base arrives without the band minimum. For example, score_base 30 in a band
			// with baseScore 100 gives a LevelScore of 130.
			LevelScore = score_base + LevelScore_Min;
			WorldRank = worldRank;
			TotalScore = score_top;
			UnityEngine.Debug.Log("TotalScore:" + TotalScore);
			ComboWin = comboWin;
		}

		/// <summary>
		/// 的到当前排名的巅峰段位
		/// </summary>
		private int fn_GetRank_Top(int score, int worldRank) {
			// The scan keeps table order and considers only mode "1" rows. Below con_MaxScore, the
			// first row whose baseScore is at most score wins, so the row order decides the
			// result. At or above it, the first row with 0 < worldRank <= levelPoint wins, and
			// worldRank 0 matches only a row whose levelPoint is 0. The method returns 0 when no
			// row matches.
			for (int i = 0; i < JSonLoader.self.RankLevel.Count; i++) {
				LitJson.JsonData tableData = JSonLoader.self.RankLevel[i];
				if (tableData["mode"].ToString() == "1") {           //巅峰
					int rankID = int.Parse(tableData["rank"].ToString());
					if (score < con_MaxScore) {
						int baseScore = int.Parse(tableData["baseScore"].ToString());
						if (score >= baseScore) {
							return rankID;
						}
					} else {
						int levelPoint = int.Parse(tableData["levelPoint"].ToString());
						if (worldRank > 0 && worldRank <= levelPoint) {
							return rankID;
						} else if (worldRank == 0 && levelPoint == 0) {
							return rankID;
						}
					}
				}
			}
			return 0;
		}
		/// <summary>
		/// The reverse of the rank lookup: returns the id column of the mode "1" row whose rank
		/// equals topRankTitle, or 0 when none matches.
		/// </summary>
		public int fn_GetTitleID(int topRankTitle) {
			for (int i = 0; i < JSonLoader.self.RankLevel.Count; i++) {
				LitJson.JsonData tableData = JSonLoader.self.RankLevel[i];
				if (tableData["mode"].ToString() == "1" && tableData["rank"].ToString() == topRankTitle.ToString()) {
					return int.Parse(tableData["id"].ToString());
				}
			}
			return 0;
		}

		public void fn_SetInitMatchAllParament() {
			fn_SetUIMatchTimeParament();

			// Without a snapshot, both panels show the current values. With one, the panel of the
			// snapshot's mode starts from the stored old values, and the other panel is refreshed
			// from the current fields.
			if (!rankPara.hasData) {
				fn_SetUIMatchParament(2);
			} else {
				if (MatchScript.self) {
					if (rankPara.matchMode == 0) {
						UnityEngine.Debug.Log("oldScore:" + rankPara.oldScore + "  newScore:" + rankPara.newScore);
						// For the junior mode the stored number is the old level rank; its title is
						// the rank of that RankLevel row, as fn_SetParament reads it.
						MatchScript.self.fn_SetQunYingParament(
							rankPara.oldScore, rankPara.oldMin, rankPara.oldMax, rankPara.oldTitleNum, int.Parse(JSonLoader.self.RankLevel[rankPara.oldTitleNum.ToString()]["rank"].ToString()), rankPara.oldTitleStr,
							rankPara.comboWin);
						// The argument selects the opposite panel from the one just filled,
						// because setMode 1 updates the senior panel and 0 the junior panel.
						fn_SetUIMatchParament(1);
					} else if (rankPara.matchMode == 1) {
						UnityEngine.Debug.Log("oldScore:" + rankPara.oldScore + "  oldMin:" + rankPara.oldMin + "  oldMax:" + rankPara.oldMax + "  oldTitleNum:" + rankPara.oldTitleNum + "  oldTitleStr:" + rankPara.oldTitleStr);
						MatchScript.self.fn_SetDianFengParament(
							rankPara.oldScore, rankPara.oldMin, rankPara.oldMax, WorldRank, rankPara.oldTitleNum, rankPara.oldTitleStr, rankPara.comboWin);
						fn_SetUIMatchParament(0);
					}
				}
			}
		}
		private void fn_SetUIMatchTimeParament() {
			if (MatchScript.self) {
				//比赛
				MatchScript.self.fn_SetTimeShow(0, Week);
				//结算
				MatchScript.self.fn_SetTimeShow(1, Month);
			}
		}
		/// <summary>
		/// 设定UI比赛界面显示参数
		/// </summary>
		/// <param name="setMode">0：群英,1:巅峰,2:全部</param>
		public void fn_SetUIMatchParament(int setMode) {
			if (MatchScript.self) {
				UnityEngine.Debug.Log("setMode:" + setMode);
				// Mode 2 runs both branches. Any value outside 0 to 2 updates nothing.
				if (setMode == 0 || setMode == 2) {
					UnityEngine.Debug.Log("SetUIMatch:" + LevelScore + "  oldScore:" + rankPara.oldScore + "  newScore:" + rankPara.newScore);
					MatchScript.self.fn_SetQunYingParament(
						LevelScore, LevelScore_Min, LevelScore_Max, LevelRank, Title_Base, Title_BaseStr,
						ComboWin);
				}

				if (setMode == 1 || setMode == 2) {
					MatchScript.self.fn_SetDianFengParament(TotalScore, TotalScore_Min, TotalScore_Max, WorldRank, Title_Top, Title_TopStr, ComboWin);
				}
			}
		}
		/// <summary>
		/// 请求阶段随机规则
		/// </summary>
		public void reqLadderRandomRules() {
			UnityEngine.Debug.Log("reqLadderRandomRules");
			baseCall("reqLadderRandomRules");
		}
		public void respLadderRandomRules(int HeroR1, int HeroR2, int SoldierR1, int SoldierR2, int EquipR1, int EquipR2, System.Collections.Generic.List<object> SoldiersList) {
			// Each rule comes as a class code (R1) and a detail value (R2). Code 0 means no rule
			// and leaves the detail text empty. The R1 values are looked up as rule classes 1, 2
			// and 3 for hero, soldier and equip.
			isLoadedRules = true;
			UnityEngine.Debug.Log("竞技场规则：  HeroR1:" + HeroR1 + "  HeroR2:" + HeroR2 + "  SoldierR1:" + SoldierR1 + "  SoldierR2:" + SoldierR2 + "  EquipR1:" + EquipR1 + "  EquipR2:" + EquipR2);


			//武将规则显示
			string heroName = fn_GetRulesText(1, HeroR1);
			string heroCharge = string.Empty;

			if (HeroR1 == 0) {

			} else if (HeroR1 == 1 || HeroR1 == 2) {     //指定/排除主将
				heroCharge = JSonLoader.self.GetTableInfo(JSonLoader.self.HeroSkillList, HeroR2, "heroName").ToString();
			} else if (HeroR1 == 3) {       //不常出的将领规则
				heroCharge = fn_GetRulesText(13, HeroR2);		//对应id的type里有说明，因为里面的第一个说明和当前的不同
			}

			//士兵规则显示
			string soldierName = fn_GetRulesText(2, SoldierR1);
			string soldierTacticName = string.Empty;
			string soldierCharge = string.Empty;
			if (SoldierR1 == 0) {

			} else if (SoldierR1 == 1) {   //战术规则
				string ruleText = fn_GetRulesText(21, SoldierR2);
				soldierTacticName = fn_GetRulesText(21, SoldierR2, "Title");
				soldierCharge = ruleText;
			} else if (SoldierR1 == 2) {   //禁用兵种
				string ruleText = fn_GetRulesText(22, SoldierR2);
				soldierTacticName = fn_GetRulesText(22, SoldierR2, "Title");
				soldierCharge = ruleText;
			} else if (SoldierR1 == 3) {   //新兵
				// The localized soldier names are joined with no separator between them.
				string soldierNames = string.Empty;

				foreach (int soldierType in SoldiersList) {
					string simName = JSonLoader.self.GetTableInfo(JSonLoader.self.HeroSoldierList, soldierType, "simName").ToString();
					soldierNames += Localization.Get(simName);
				}
				soldierCharge = soldierNames;
			}

			//宝物规则显示
			string equipName = fn_GetRulesText(3, EquipR1);
			string equipCharge = string.Empty;

			if (EquipR1 == 0) {

			} else if (EquipR1 == 1 || EquipR1 == 2 || EquipR1 == 3) {  //指定/排除宝物
				equipCharge = JSonLoader.self.GetTableInfo(JSonLoader.self.HeroEquipList, EquipR2, "equipName").ToString();
			}

			//设定显示
			if (MatchScript.self) {
				string textColorStart = "IDS_MATCH_TABLE_ColorStart1";		//具体指定的改为橙色
				string textColorEnd = "IDS_MATCH_TABLE_ColorEnd";

				// The hero and soldier rules share one text line, and a hero rule takes
				// precedence, so a soldier rule is shown only when HeroR1 is 0. The soldier form
				// passes its tactic title first and the rule name second.
				if (HeroR1 > 0) {
					MatchScript.self.Text_HeroSoldier.fn_SetExtText(heroName, textColorStart, heroCharge, textColorEnd, string.Empty);
				} else if (SoldierR1 > 0) {
					MatchScript.self.Text_HeroSoldier.fn_SetExtText(soldierTacticName, soldierName, textColorStart, soldierCharge, textColorEnd);
				}
				if (EquipR1 > 0) {
					MatchScript.self.Text_Equip.fn_SetExtText(equipName, textColorStart, equipCharge, textColorEnd, string.Empty);
				}
			}

		}
		/// <summary>
		/// Scans MatchRegulation for the row whose Class and Regulation match when compared as
		/// strings. It returns that row's key column, which is "Introduce" unless another key is
		/// given, or an empty string when no row matches.
		/// </summary>
		private string fn_GetRulesText(int rulesClass, int regulation, string key = "Introduce") {
			//默认值获取说明

			LitJson.JsonData jTable = JSonLoader.self.MatchRegulation;
			for (int i = 0; i < jTable.Count; i++) {
				LitJson.JsonData data = jTable[i];
				if (data["Class"].ToString() == rulesClass.ToString() && data["Regulation"].ToString() == regulation.ToString()) {
					return data[key].ToString();
				}
			}

			return string.Empty;
		}
		/// <summary>
		/// 请求群英匹配的排名表:40
		/// </summary>
		public void reqLadderFriendRankList() {
			baseCall("reqLadderFriendRankList");
		}
		/// <summary>
		/// 请求群英匹配的排名表:收到数据,并直接刷新
		/// </summary>
		/// <param name="INFO_LIST"></param>
		public void respLadderFriendRankList(System.Collections.Generic.Dictionary<string, object> INFO_LIST) {
			// Both the position list and the info map are cleared first, so each response replaces
			// the previous ranking outright.
			System.Collections.Generic.List<object> m_idList = (System.Collections.Generic.List<object>)INFO_LIST["values"];
			FriendRankList_ID.Clear();
			FriendRankList_Info.Clear();

			int Id = 0;
			foreach (System.Collections.Generic.Dictionary<string, object> m_details in m_idList) {
				// Id is the 1-based order of the entry in the response. It becomes both the "id"
				// in FriendRankList_ID and the key in FriendRankList_Info, so the two stay aligned
				// by position.
				Id++;

				MatchListInfo m_FriendInfo_Set = new MatchListInfo();
				m_FriendInfo_Set.pID = (ulong)m_details["id"];
				m_FriendInfo_Set.name = m_details["name"].ToString();
				m_FriendInfo_Set.rank = (int)m_details["ladderJuniorLevel"];
				m_FriendInfo_Set.state = (int)m_details["state"];
				m_FriendInfo_Set.point = (int)m_details["ladderSeniorPoint"];		//群英积分不显示积分,只显示段位即可,段位经常改变,直接显示不合理
				m_FriendInfo_Set.status = 0;


				System.Collections.Generic.Dictionary<string, int> FriendListInfo_Set = new System.Collections.Generic.Dictionary<string, int>();
				FriendListInfo_Set.Add("id", Id);
				FriendRankList_ID.Add(FriendListInfo_Set);


				FriendRankList_Info.Add(Id, m_FriendInfo_Set);
			}

			MatchListFrd_SetParament m_MatchListFrd = MatchListFrd_SetParament.self;
			if (m_MatchListFrd) {
				// The list UI is cleared and rebuilt from scratch instead of being updated row by
				// row.
				m_MatchListFrd.fn_ClearAllItem();
				m_MatchListFrd.fn_CopyItem();
			}
		}

		/// <summary>
		/// 请求巅峰排名
		/// </summary>
		public void reqLadderSeniorRankList() {
			baseCall("reqLadderSeniorRankList");
		}
		public void respLadderSeniorRankList(System.Collections.Generic.List<object> INFO_LIST) {
			UnityEngine.Debug.Log("收到巅峰排名：" + INFO_LIST.Count + "个");
			TopRankList_ID.Clear();
			TopRankList_Info.Clear();

			int Id = 0;
			foreach (System.Collections.Generic.Dictionary<string, object> m_details in INFO_LIST) {
				Id++;

				MatchListInfo m_TopInfo_Set = new MatchListInfo();
				m_TopInfo_Set.pID = (ulong)m_details["dbid"];
				m_TopInfo_Set.name = m_details["name"].ToString();
				m_TopInfo_Set.state = (int)m_details["state"];
				m_TopInfo_Set.point = (int)m_details["point"];	//巅峰积分需要显示
				// The 1-based position is passed as the world rank, so a player's senior title
				// depends on both their points and their place in this list. The rank number is
				// then mapped to a RankLevel row id.
				m_TopInfo_Set.rank = fn_GetTitleID(fn_GetRank_Top(m_TopInfo_Set.point, Id));
				m_TopInfo_Set.status = (int)m_details["status"];


				System.Collections.Generic.Dictionary<string, int> TopListInfo_Set = new System.Collections.Generic.Dictionary<string, int>();
				TopListInfo_Set.Add("id", Id);
				TopRankList_ID.Add(TopListInfo_Set);


				TopRankList_Info.Add(Id, m_TopInfo_Set);
			}

			MatchListTop_SetParament m_MatchListTop = MatchListTop_SetParament.self;
			if (m_MatchListTop) {
				m_MatchListTop.fn_ClearAllItem();
				m_MatchListTop.fn_CopyItem();
			}
		}
		public void reqAddSeniorRankFollowing() {
			baseCall("reqAddSeniorRankFollowing");
		}

		public void reqRemoveSeniorRankFollowing() {
			baseCall("reqRemoveSeniorRankFollowing");
		}

		public void onLadderSeniorRankStatusChange(ulong uid, int status) {
			// When no player matches uid, the lookup returns a default pair with key 0 and a null
			// value, and the null check skips the update.
			System.Collections.Generic.KeyValuePair<int, Avatar.MatchListInfo> matchData = Sub_GetTopPlayerInfo(uid);

			if (matchData.Value != null) {
				TopRankList_Info[matchData.Key].status = status;

				if (MatchListTop_SetParament.self) {
					MatchListTop_SetParament.self.fn_UpdateItem(matchData.Key);
				}
			}
		}
		private System.Collections.Generic.KeyValuePair<int, Avatar.MatchListInfo> Sub_GetTopPlayerInfo(ulong pId) {
			foreach (System.Collections.Generic.KeyValuePair<int, Avatar.MatchListInfo> data in TopRankList_Info) {
				if (pId == data.Value.pID) {
					return data;
				}
			}
			return new System.Collections.Generic.KeyValuePair<int, Avatar.MatchListInfo>();
		}
		/// <summary>
		/// 阶段切换时
		/// </summary>
		public void onLadderLevelRewards(int ladderMode, int copper) {
			UnityEngine.Debug.Log("收到阶段铜币  " + (ladderMode == 0 ? "群英：" : "巅峰：") + copper);

			// A stage reward is stored as three numbers with 0 first, followed by the mode and the
			// copper amount. AwardShow reads MatchAwards when it opens its frame.
			MatchAwards.Add(new int[] { 0, ladderMode, copper });
			if (AwardShow.self) {
				AwardShow.self.fn_CheckOpenFrame();
			}
		}
		/// <summary>
		/// 月达到后
		/// </summary>
		public void onLadderFinalRewards(int ladderMode, int awardTypeID, int reputation, int itemID, int lastDate, int num) {
			UnityEngine.Debug.Log("收到最终奖励  " + (ladderMode == 0 ? "群英：" : "巅峰：") + "  reputation:" + reputation + "  awardTypeID:" + awardTypeID + "  itemID:" + itemID + "  lastDate:" + lastDate + "  num:" + num);

			// A final reward is stored as six numbers beginning with awardTypeID, which keeps the
			// same order as the parameters.
			MatchAwards.Add(new int[] { awardTypeID, ladderMode, reputation, itemID, lastDate, num });

			// Types 2 and 3 go through the treasure recruit path. Type 4 passes itemID as the
			// poetry type and lastDate as the poetry class.
			if (awardTypeID == 2 || awardTypeID == 3) {   //分配新宝物碎片，处理
				sub_respRecruitEquip(itemID, lastDate, num);
			} else if (awardTypeID == 4) {
				fn_SetAndAdd_Poetry(itemID, lastDate, num);
			}
			if (AwardShow.self) {
				AwardShow.self.fn_CheckOpenFrame();
			}
		}

		/// <summary>
		/// 段位发生改变，排行也发生改变,引动最终重置
		/// </summary>
		private void fn_ResetCurParament() {
			// LevelScore contains LevelScore_Min, and score_base is taken without it.
			fn_SetParament(MatchMode, LevelRank, LevelScore - LevelScore_Min, WorldRank, TotalScore, ComboWin);
		}
		#endregion

		#region 诗集

		//收到诗集
		public void onPoetryInfoList(System.Collections.Generic.List<object> POETRY_LIST) {
			// A new list replaces the old one, so poetry absent from the payload disappears.
			List_Poetrys = new System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, int>>();
			foreach (System.Collections.Generic.Dictionary<string, object> poetry in POETRY_LIST) {
				System.Collections.Generic.Dictionary<string, int> hero_poetry = new System.Collections.Generic.Dictionary<string, int>();
				hero_poetry.Add("type", (int)poetry["type"]);
				hero_poetry.Add("class", (int)poetry["class"]);
				hero_poetry.Add("num", (int)poetry["num"]);
				List_Poetrys.Add(hero_poetry);
			}
			fn_SortPoetrysList();
		}
		private void fn_SortPoetrysList() {
			List_Poetrys.Sort((a, b) => {
				// CompareTo on ints yields -1, 0 or 1, so doubling the type result makes it
				// outweigh the class result. For example, type 1 class 3 against type 2 class 1
				// gives -2 + 1 = -1, so the type 1 item sorts first.
				return a["type"].CompareTo(b["type"])*2+ a["class"].CompareTo(b["class"]);
			});
		}
		/// <summary>
		/// Returns the first item matching both type and class, or null when neither the combine
		/// nor the translate path has produced it yet.
		/// </summary>
		public System.Collections.Generic.Dictionary<string, int> fn_FindPoetryItem(int poetryType, int poetryClass) {
			foreach (System.Collections.Generic.Dictionary<string, int> item in List_Poetrys) {
				if (item["type"] == poetryType && item["class"] == poetryClass) {
					return item;
				}
			}
			return null;
		}

		/// <summary>
		/// 诗集合并
		/// </summary>
		public void reqPoetryCombine(int poetryType, int poetryClass, int poetryNum) {
			UnityEngine.Debug.Log("reqPoetryCombine:" + poetryType + "  " + poetryClass + "  " + poetryNum);
			baseCall("reqPoetryCombine", poetryType, poetryClass, poetryNum);
		}

		public void respPoetryCombine(int poetryType, int poetryClass, int poetryNum, int errorCode) {
			UnityEngine.Debug.Log("respPoetryCombine:" + poetryType + "  " + poetryClass + "  " + poetryNum + "  error:" + errorCode);
			// On success the server's type, class and count go straight to fn_SetAndAdd_Poetry.
			// Error codes 1 and 2 are only logged, and other codes do nothing.
			if (errorCode == 0) {
				fn_SetAndAdd_Poetry(poetryType, poetryClass, poetryNum);
			} else if (errorCode == 1) {
				UnityEngine.Debug.Log("参数错误");
			} else if (errorCode == 2) {
				UnityEngine.Debug.Log("诗集数量不足");
			}
		}
		private void fn_SetAndAdd_Poetry(int poetryType, int poetryClass, int poetryNum) {
			// fn_SetPoetryItem reports whether a new item had to be created. Only then is a UI row
			// added, and the list is re-sorted before both panels refresh.
			bool needAdd = fn_SetPoetryItem(poetryType, poetryClass, poetryNum);
			fn_SortPoetrysList();
			if (needAdd) {
				Poetrys_SetParament.self.fn_AddItem();
			}
			Poetrys_SetParament.self.fn_RefurbishItems();
			StayHero_SetParament.self.fn_RefurbishItems();  //在否有新的诗集

		}
		/// <summary>
		/// 诗集转换,对应诗集减少，目标诗集增加
		/// </summary>
		public void reqPoetryTranslate(int poetryOrgType, int poetryNewType, int poetryClass, int poetryNum) {
			UnityEngine.Debug.Log("reqPoetryTranslate:" + poetryOrgType + "  " + poetryNewType + "  " + poetryClass + "  " + poetryNum);
			baseCall("reqPoetryTranslate", poetryOrgType, poetryNewType, poetryClass, poetryNum);
		}

		public void respPoetryTranslate(int poetryType, int poetryClass, int poetryNum, int errorCode) {
			UnityEngine.Debug.Log("respPoetryTranslate:" + poetryType + "  " + poetryClass + "  " + poetryNum + "  error:" + errorCode);
			// Only the target poetry is reported here. The reduction of the source poetry that the
			// request describes is not applied in this handler.
			if (errorCode == 0) {
				fn_SetAndAdd_Poetry(poetryType, poetryClass, poetryNum);
			} else if (errorCode == 1) {
				UnityEngine.Debug.Log("参数错误");
			} else if (errorCode == 2) {
				UnityEngine.Debug.Log("诗集数量不足");
			}
		}
		#endregion
	}
}
