/*
 * Handles battle and friend messages from the server on the player's Avatar and turns them into
 * queued behaviors, result screens or friend-list updates. Most combat handlers unpack the list
 * stored under "values" in each server dictionary. They pack their arguments in a fixed order into
 * a List<object> and pass it to playerScript.fn_AddBehavior under a behavior name, so whatever
 * reads that name must index the list in the same order. Requests go the other way through
 * cellCall or baseCall. Battle result handlers clear the battle flags, then end the game through
 * MainScript or save a message for later display. Friend data lives in pairs of structures, an
 * ordered list of {"id": key} dictionaries and an info dictionary under the same key, with ListID
 * and ReqAddID supplying the keys.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace KBEngine
{
	public partial class Avatar : GameObject
	{
		//———服务端响应战斗模块..........

		public void respSkill(int oID, int skillID, Dictionary<string,object> soldiersData, Dictionary<string,object> hpData, List<object> idList, Dictionary<string,object> ATTACK_SOLDIERS_LIST, UnityEngine.Vector2 pos1, UnityEngine.Vector2 pos2) {

			// While UI.inst.startRelogin is set the skill message is dropped, so nothing is queued
			// or run during a relogin.
			if ( UI.inst.startRelogin ) {
				return;
			}

			// AIStatus is read as a defined property and cast to int. A value of 0 on the player's
			// own avatar selects the immediate path below.
			int AIStatus = (int)getDefinedProperty("AIStatus");
			
			Debug.Log ( "收到服务器技能数据："+avatarName+"  oID:" + oID + "  skillID："+skillID
			          +"  pos1:"+pos1 +"  pos2:"+pos2+"  AIStatus:"+AIStatus );

			// Each server dictionary wraps its list under "values", and a dictionary without that
			// key throws here.
			List<object> soldiersList = (List<object>) soldiersData["values"];
			List<object> hpList = (List<object>) hpData["values"];
			// The attack records are regrouped by attacker and row, the same shape onStartAttack
			// queues.
			Dictionary<int, Dictionary<int, List<Dictionary<string, int>>>> AttListInfo = fn_RebuildFightList(ATTACK_SOLDIERS_LIST);

			// Positions are fixed: oID, skillID, soldiers, hp, idList, attack map, pos1, pos2. The
			// consumer reads them by index, so any reorder or insertion shifts every later field.
			List<object> behaviorList = new List<object> (){oID,skillID,soldiersList,hpList,idList,AttListInfo,
				pos1,pos2};

			// The player's own skill runs at once when AIStatus is 0. Any other case, including
			// every opponent skill, waits in the behavior queue behind earlier entries.
			if (isPlayer() && AIStatus == 0) {
				playerScript.Exe_UseSkill(behaviorList);		//主将技能直接释放
			} else {
				playerScript.fn_AddBehavior("UseSkill",behaviorList);
			}
		}

		public void onSoldierMove(int oID, int sID, int area, int pID)
		{
			if ( UI.inst.startRelogin ) {
				return;
			}
			// An sID of -1 is the server's error marker. It is logged and nothing is queued.
			if(sID == -1){
				Debug.Log ( "<color=#FF0000FF>ERROR</color>  --  收到士兵移动信息出错： oID:"+oID  );
				return;
			}
			Debug.Log ( ">>收到士兵移动信息： oID:"+oID+ "  sID："+sID +"  posID："+ pID );
			// Queued as oID, sID, area, pID in that order.
			List<object> behaviorList = new List<object> (){oID,sID,area,pID};
			playerScript.fn_AddBehavior("SoldierMove",behaviorList);
		}

		public void onSoldiersWarp(int oID, int sID1, int sID2)
		{
			if ( UI.inst.startRelogin ) {
				return;
			}
			// Only sID1 is checked for the -1 error marker; sID2 is passed through as received.
			if(sID1 == -1){
				Debug.Log ( "<color=#FF0000FF>ERROR</color>  --  收到士兵交换信息出错： oID:"+oID  );
				return;
			}
			Debug.Log ( ">>收到士兵交换信息： oID:"+oID+ "  sID1："+sID1 +"  sID2："+  sID2);
			// Queued as oID, sID1, sID2.
			List<object> behaviorList = new List<object> (){oID,sID1,sID2};
			playerScript.fn_AddBehavior("SoldiersWarp",behaviorList);
		}

		public void onTeamMove(int oID, int teamID, int offsetValue)
		{
			if ( UI.inst.startRelogin ) {
				return;
			}
			// A teamID of -1 is treated as an error, and any other value, including an offset of
			// 0, is queued.
			if(teamID == -1){
				Debug.Log ( "<color=#FF0000FF>ERROR</color>  --  收到小队移动信息出错： oID:"+oID  );
				return;
			}
			Debug.Log ( ">>收到小队移动信息： oID:"+oID+ "  teamID:"+teamID +"  offsetValue:"+offsetValue);
			List<object> behaviorList = new List<object> (){oID,teamID,offsetValue};
			playerScript.fn_AddBehavior("TeamMove",behaviorList);
		}

		public void onMoveHero(int oID, int offsetPos)
		{
			if ( UI.inst.startRelogin ) {
				return;
			}
			// An offset of 0 is treated as an error, while negative and positive offsets are both
			// queued.
			if(offsetPos == 0){
				Debug.Log ( "<color=#FF0000FF>ERROR</color>  --  收到移动主将信息出错： oID:"+oID  );
				return;
			}
			Debug.Log ( ">>收到移动主将信息： oID:"+oID +"  offsetPos:"+offsetPos);
			List<object> behaviorList = new List<object> (){oID,offsetPos};
			playerScript.fn_AddBehavior("MoveHero",behaviorList);
		}

	/// <summary>
	/// Regroups the flat server records into mySoldierID → posY → list of fights, so one attacker
	/// can hold several fights on the same row, kept in server order. Each fight is a string→int
	/// dictionary with oppSoldierID, myHpDec, oppHpDec, extend and baozhuDec.
	/// </summary>
	private Dictionary<int, Dictionary<int, List<Dictionary<string, int>>>> fn_RebuildFightList(Dictionary<string, object> ATTACK_SOLDIERS_LIST)
	{
		Dictionary<int, Dictionary<int, List<Dictionary<string, int>>>> AttListInfo 
			= new Dictionary<int, Dictionary<int, List<Dictionary<string, int>>>> ();
		List<object> listValue = (List<object>)ATTACK_SOLDIERS_LIST["values"];
		foreach(Dictionary<string, object> item in listValue)
		{
			int mID = (int)item["mySoldierID"];
			Dictionary<string, int> perFight = new Dictionary<string, int>(); 
			perFight.Add("oppSoldierID",(int)item["oppSoldierID"]);
			perFight.Add("myHpDec",(int)item["myHpDec"]);
			perFight.Add("oppHpDec",(int)item["oppHpDec"]);
			// A two-digit extend value is split into its digits: the tens digit goes to baozhuDec
			// and the units digit stays as extend, so 37 becomes extend 7 and baozhuDec 3. Values
			// with any other number of digits keep extend unchanged and get baozhuDec 0.
			int ext1 = (int)item["extend"];
			string strExt = ext1.ToString();
			int tempBaozhu = 0;
			if(strExt.Length == 2)
			{
				ext1 = int.Parse(strExt.Substring(1,1));
				tempBaozhu = int.Parse(strExt.Substring(0,1));
			}
			perFight.Add("extend",ext1);
			perFight.Add("baozhuDec",tempBaozhu);
			int aPosY = (int)item["posY"];
			// The nested containers are created the first time an attacker or row is seen, and
			// later fights are appended to the existing list.
			if(AttListInfo.ContainsKey(mID)){
				if(AttListInfo[mID].ContainsKey(aPosY)){
					AttListInfo[mID][aPosY].Add(perFight);
				}else{
					AttListInfo[mID].Add(aPosY, new List<Dictionary<string, int>> ());
					AttListInfo[mID][aPosY].Add(perFight);
				}
			}else{
				AttListInfo.Add(mID,new Dictionary<int, List<Dictionary<string, int>>>());
				AttListInfo[mID].Add(aPosY, new List<Dictionary<string, int>> ());
				AttListInfo[mID][aPosY].Add(perFight);
			}
		}

		return AttListInfo;
	}

		public void onStartAttack(int oID, int teamID, int pickID, int posID, Dictionary<string,object> ATTACK_SOLDIERS_LIST )
		{
			// The log line comes before the relogin check, so a message dropped during relogin
			// still appears in the log.
			Debug.Log ( ">>收到攻击消息  oID："+oID  );

			if ( UI.inst.startRelogin ) {
				return;
			}

			Dictionary<int, Dictionary<int, List<Dictionary<string, int>>>> AttListInfo = fn_RebuildFightList(ATTACK_SOLDIERS_LIST);
			List<object> behaviorList = new List<object> (){oID,teamID,pickID,posID,AttListInfo};
			// The behavior is queued before the loop below, and the loop only writes a readable
			// dump of the same map to the log.
			playerScript.fn_AddBehavior("StartAttack",behaviorList);
			foreach (KeyValuePair<int,Dictionary<int,List<Dictionary<string, int>>>> attacker in AttListInfo)
			{
				var dictAll = playerScript.SoldiersSets;
				string crossMark = string.Empty;
				// An attacker missing from the player's own SoldiersSets but present in the
				// opponent's is looked up there and given a text prefix in the log line.
				if(!dictAll.ContainsKey(attacker.Key) && playerScript.oppScript.SoldiersSets.ContainsKey(attacker.Key))
				{
					dictAll = playerScript.oppScript.SoldiersSets;
					crossMark = "内应 ";
				}
				string attackerStr =  crossMark + "--> "+ dictAll[attacker.Key].soldierType  + " " + attacker.Key;
				foreach (KeyValuePair<int,List<Dictionary<string, int>>> posYFights in attacker.Value)
				{
					Debug.Log(attackerStr+"  AttPosY: "+ posYFights.Key);
					foreach (Dictionary<string, int> fight in posYFights.Value)
					{
						string fightStr = "---- ";
						foreach (KeyValuePair<string, int> fightValue in fight)
						{
							// For the oppSoldierID entry, the opponent soldier's type is added in
							// front of the raw value when that ID is known.
							if(fightValue.Key.Equals("oppSoldierID") && 
							   playerScript.oppScript.SoldiersSets.ContainsKey(fightValue.Value))
							{
								fightStr += playerScript.oppScript.SoldiersSets[fightValue.Value].soldierType + "  ";
							}
							fightStr += fightValue.Key +"  "+fightValue.Value+"  ";
						}
						Debug.Log(fightStr);
					}
				}
			}
		}

		public void onUpdateAction_Show(int value)
		{
			// Passed straight to the player script, with no relogin check and no behavior queue.
			playerScript.fn_AddAP_DnyShow(value);
		}
		

		/// <summary>
		/// 战斗——改变出征队列的出征顺序——结果返回
		/// </summary>
		public void changeTeamWaitTimes(int oID, Dictionary<string,object> TEAM_WAITTIMES_INFO )
		{
			if ( UI.inst.startRelogin ) {
				return;
			}
			// The wait-time list is forwarded raw, together with oID, to fn_AddTeamTimeResult.
			List<object> waitingTimesList = (List<object>) TEAM_WAITTIMES_INFO["values"];
			Debug.Log (avatarName+ "  changeTeamWaitTimes 改变等待数： oID:"+oID+"  listCount:"+waitingTimesList.Count );
			playerScript.fn_AddTeamTimeResult(oID,waitingTimesList);
		}
		
		/// <summary>
		/// 战斗——布阵——结果返回
		/// </summary>
		public void onAlignmentInfo(int oID, Dictionary<string,object> SOLDIERS_HP_INFO_LIST, 
		                            Dictionary<string,object> SOLDIERS_TEAM_INFO_LIST, 
		                            Dictionary<string,object> NEW_TEAM_SOLDIERS_LIST)
		{
			if ( UI.inst.startRelogin ) {
				return;
			}
			List<object> soldiersHpList = (List<object>) SOLDIERS_HP_INFO_LIST["values"];
			// The team-info dictionary carries two lists, "members" and "waitingTimes", instead of
			// a single "values" list.
			List<object> soldiersTeamList = (List<object>) SOLDIERS_TEAM_INFO_LIST["members"];
			List<object> waitTimesList = (List<object>) SOLDIERS_TEAM_INFO_LIST["waitingTimes"];
			List<object> newTeamSoldiersid = (List<object>) NEW_TEAM_SOLDIERS_LIST["values"];
			Dictionary<int, Dictionary<string, int>> AllSoldierInfo = new Dictionary<int, Dictionary<string, int>> ();

			// Joins the four lists per soldier. The hp entry gives "hp", a member entry with the
			// same id gives "teamID", that team's wait entry gives "waitTime", and a new-team
			// entry whose refID matches gives "crossID". For example, sid 5 with hp 80, member {id
			// 5, teamID 2}, wait {teamID 2, waitingTimes 3} and new {refID 5, newID 9} yields {hp
			// 80, teamID 2, waitTime 3, crossID 9}. A soldier with no member entry keeps only
			// "hp".
			foreach(Dictionary<string, object> hp_item in soldiersHpList)
			{
				Dictionary<string, int> singleInfo = new Dictionary<string, int>();
				int sid = (int)hp_item["id"];
				singleInfo.Add("hp",(int)hp_item["hp"]);
				foreach(Dictionary<string, object> team_item in soldiersTeamList)
				{
					if(sid == (int)team_item["id"])
					{
						int teamID = (int)team_item["teamID"];
						singleInfo.Add("teamID",teamID);
						foreach(Dictionary<string, object> waitTImes_item in waitTimesList)
						{
							// waitCount is read before the teamID comparison, so every scanned
							// wait entry must carry a waitingTimes key.
							int waitCount = (int)waitTImes_item["waitingTimes"];
							if(teamID == (int)waitTImes_item["teamID"])
							{
								singleInfo.Add("waitTime",waitCount);
								// crossID is looked up only after the team's wait time has been
								// found, and each inner break stops at the first match.
								if(newTeamSoldiersid.Count > 0)
								{
									foreach(Dictionary<string, object> team_cross in newTeamSoldiersid)
									{
										if(sid == (int)team_cross["refID"]){
											singleInfo.Add("crossID",(int)team_cross["newID"]);
											break;
										}
									}
								}
								break;
							}
						}
						break;
					}
				}
				AllSoldierInfo.Add(sid,singleInfo);
			}
			
			Debug.Log ( "onAlignmentInfo - oID:"+oID +"  PlayerName:"+avatarName
			           + "  形成小组数"+ waitTimesList.Count
			           + "  所有成员数："+ soldiersHpList.Count
			           + "  交叉成员数："+ newTeamSoldiersid.Count
			           + "  AllSoldierInfo.Count: "+AllSoldierInfo.Count);

			// The combined per-soldier map goes to the player script along with the operation ID.
			playerScript.fn_AddOperateResult( oID, AllSoldierInfo);
		}

		public void oppFroutMoveResult(int oID, Dictionary<string,object> Soldiers_PosID, 
		                            Dictionary<string,object> Team_AverageHP)
		{
			if ( UI.inst.startRelogin ) {
				return;
			}
			List<object> soldiers_posIDList = (List<object>) Soldiers_PosID["values"];
			List<object> team_HP = (List<object>) Team_AverageHP["values"];
			Dictionary<int, int> soldiersPosDict = new Dictionary<int, int> ();
			Dictionary<int, int> teamHPDict = new Dictionary<int, int> ();
			// Builds soldierID → blockID from the position list and team id → hp from the
			// average-HP list.
			foreach(Dictionary<string, object> item in soldiers_posIDList)
			{
				soldiersPosDict.Add((int)item["soldierID"],(int)item["blockID"]);
			}
			foreach(Dictionary<string, object> item in team_HP)
			{
				teamHPDict.Add((int)item["id"],(int)item["hp"]);
			}
			Debug.Log ( "oppFroutMoveResult： oID:"+oID +"  Name:"+avatarName
			           + "  AllSoldierPosInfo:"+ soldiersPosDict.Count
			           + "  Team_AverageHP:"+ teamHPDict.Count);
			playerScript.fn_AddOrderData_AverageHP( oID, soldiersPosDict, teamHPDict );
		}

		//复位宝珠值
		public void onResetBaoZhu( int equipID, int DefValue)
		{
			// BaoZhuHp is overwritten with the server value; equipID is only logged.
			BaoZhuHp = DefValue;
			Debug.Log (avatarName+ "复位宝珠值：  equipID:"+equipID+"  宝珠值：" + DefValue);
		}

		public void reqBattleTalk(int id)
		{
			// The request is sent only while inWorld, and is dropped silently otherwise.
			if(inWorld)
				cellCall("reqBattleTalk",new object[]{id});
		}
		public void onBattleTalk( int id)
		{
			// The opponent's line is shown only while the opponent's avatar is inBattle.
			if ( playerScript.oppScript.AVATAR.inBattle){
					playerScript.TalkScript.fn_ShowTalk_Opp(id);
			}
		}

	public void reqExitBattle( int num = 1 ) 
	{	
		Debug.Log ( "请求退出" );
		// Same inWorld condition as reqBattleTalk; the num parameter is not read.
		if(inWorld)
			cellCall("reqExitBattle",new object[]{});
	}

		private void fn_SetCurHeroStaminaHp(int stamina, int Hp)
		{
			//设置主将体力值，气血值
			Dictionary<string, int> HeroInfo = fn_GetListInfo_Hero( CurHeroID_Base );
			HeroInfo["Stamina"] = stamina;
			HeroInfo["HeroHp"] = Hp;
	    }
		//返回远征最大移动力
		public int fn_GetFarMoveNum( int HeroID )
		{
			Dictionary<string, int> HeroInfo = GetHeroInfoDict(HeroID);
			// The FAR ability type is turned into its name, which is then used as the key into the
			// hero's info dictionary.
			return HeroInfo[GetAbilityName_ByType((int)ABILITY_TYPE.FAR)];
		}


		//················后备军
		public void reqUseBarrackSpare () 
		{
			Debug.Log("reqUseBarrackSpare");
			cellCall("reqUseBarrackSpare",new object[]{});
		}

		public void respUseBarrackSpare(int errorCode)
		{
			// 0 means success. Any other code is only logged.
			if (errorCode == 0)
			{
				UnityEngine.Debug.Log("成功调用后备兵");
			}else{
				UnityEngine.Debug.Log("respUseBarrackSpare: Error " + errorCode );
			}
		}

		//···············································

		//··················呼救
		public void reqCallForHelp(int oID, int posX)
		{
			// Active state is cancelled before the request is sent, and AddOperateID(2) is
			// recorded after it, the same as in reqForceAttack.
			playerScript.fn_CancelActive();
			Debug.Log ( "reqCallForHelp oID:"+ oID + "  posX:" +posX );

			cellCall("reqCallForHelp",new object[]{oID, posX});
			AddOperateID(2);
		}

		public void respCallForHelp(int oID, Dictionary<string,object> SOLDIERS_INFO_LIST)
		{
			if ( UI.inst.startRelogin ) {
				return;
			}
			List<object> soldiersInfo = (List<object>)SOLDIERS_INFO_LIST["values"];
			// An empty soldier list is the error case. It calls fn_CheckActiveAll instead of
			// queueing a CallForHelp behavior.
			if(soldiersInfo.Count == 0){
				Debug.Log ( "<color=#FF0000FF>ERROR</color>  --  呼救出错： oID:"+oID  );
				playerScript.fn_CheckActiveAll ();
				return;
			}
				   
			Debug.Log ( ">>收到求救信息： oID:" + oID );
			List<object> behaviorList = new List<object> (){oID,soldiersInfo};
			playerScript.fn_AddBehavior("CallForHelp",behaviorList);
		}
		//---------------------------------------------
		public void onLadderBattleResult(int lose_win, int addExp,  int newLv, 
			int reason, //结束原因：1，攻破宝珠，2 击溃城市， 3对方推出游戏 
		                               int stamina, int Hp)
		{
			Debug.Log ( "============收到战后经验结算：  lose_win:"+lose_win 
			           + "  reason:"+reason 
			           + "  addExp:" + addExp
			           + "  newLv:" + newLv 
			           + "  stamina:" + stamina 
			           + "  Hp：" + Hp 
			           );

			// Both battle flags are cleared first, whether or not a result screen exists.
			inBattle = false;
			isLoadedBattle = false;

			// With a BattleStatistics instance the result is shown and the game ended. Without
			// one, only reason 3 leaves a message in initDnyInfoShowList.
			if ( BattleStatistics.self )
			{
				Dictionary<string, int> HeroInfo = fn_GetListInfo_Hero( CurHeroID_Base );
				int oldStamina = HeroInfo["Stamina"];
				int oldHp = HeroInfo["HeroHp"];
				// The screen receives the changes in stamina and HP, worked out from the stored
				// values before anything overwrites them.
				BattleStatistics.self.fn_SetParament_StaminaHP( stamina - oldStamina, Hp-oldHp );
				int olderExp = HeroInfo["Exp"];
				int oldLevel = HeroInfo["Level"];
				// Experience wraps at 100 per level. From old 70 plus 50 gained, newExp is 20. If
				// newLv is 3 and oldLevel is 2, the bar fills to 100 and restarts at 20, and
				// LevelUpInfo records hero, old level and new level.
				int newExp = (olderExp + addExp) %100;
				int upLevel = newLv - oldLevel;
				if( upLevel == 0 ){
					Debug.Log("增加经验值：  oldExp:"+ olderExp + "  newExp:" + newExp  + "  oldLV:"+oldLevel);
					BattleStatistics.self.fn_SetExpParament(olderExp, newExp, oldLevel  );
				}else{
					Debug.Log("增加经验值升级：  oldExp:"+ olderExp + "  newExp:" + newExp + "  oldLV:"+oldLevel);
					LevelUpInfo = new int[]{CurHeroID_Base,oldLevel,newLv};
					BattleStatistics.self.fn_SetExpParament(olderExp, 100, oldLevel, newExp, newLv );
				}
				// For reason 1 only WinPlayer is set here: the attack that broke the orb calls
				// fn_GameEnd once it has played.
				if(reason == 1){
					playerScript.MainScript.WinPlayer = lose_win == 0 ? playerScript.oppScript : playerScript;
				} else if (reason == 2) {		//城门破了，分出胜负
					// A lose_win of 0 is a loss and hands victory to the opponent's script. The
					// loss passes 1 to fn_GameEnd, where the win passes 1.5f.
					if(lose_win == 0){
						Debug.Log(avatarName + "  战败");
						playerScript.MainScript.fn_GameEnd( playerScript.oppScript, 1);
					}else{
						Debug.Log(avatarName + "  胜利");
						playerScript.MainScript.fn_GameEnd( playerScript, 1.5f);
					}
				} else if ( reason == 3 ) {	
					// A win by reason 3 also shows the opponent-left notice and opponent talk id
					// -1 before ending.
					if (lose_win == 1) {			//对方掉线
						Debug.Log(avatarName + "  胜利  对手下线了!");
						DnyamicInfoManager.self.fn_AddShowDnyInfo( Localization.Get("IDS_DNYINFO_OppLeave") );
						playerScript.TalkScript.fn_ShowTalk_Opp(-1);
						playerScript.MainScript.fn_GameEnd(playerScript, 1.5f);
					} else {
						playerScript.MainScript.fn_GameEnd( playerScript.oppScript, 1.5f);
					}
				}
			}
			else
			{
				if(reason == 3)
				{
					// With no result screen, the localized win or loss text for reason 3 is saved
					// in initDnyInfoShowList for later display.
					string czhInfo = (lose_win == 1) ? @"IDS_DNYINFO_LastBattleWin" : @"IDS_DNYINFO_LastBattleLose";
					Debug.Log(avatarName + "  " + czhInfo);
					initDnyInfoShowList.Add( Localization.Get(czhInfo));
				}
			}
		}
		
		public void onFreeChallengeBattleResult(int lose_win, 
		                               int reason) 	//结束原因：1，攻破宝珠，2 击溃城市， 3对方推出游戏
		{
			// Follows the ladder handler's flag clearing and end branches, without the experience
			// and stamina steps.
			Debug.Log ( "============收到好友挑战结算：  lose_win:"+lose_win 
			           + "  reason:"+reason );

			inBattle = false;
			isLoadedBattle = false;

			if ( BattleStatistics.self )
			{
				// A friendly battle gives no experience or stamina result. The ends are the
				// ladder's: for reason 1 the attack that broke the orb calls fn_GameEnd.
				if(reason == 1){
					playerScript.MainScript.WinPlayer = lose_win == 0 ? playerScript.oppScript : playerScript;
				} else if (reason == 2){		//城门破了，分出胜负
					if(lose_win == 0){
						Debug.Log(avatarName + "  战败");
						playerScript.MainScript.fn_GameEnd( playerScript.oppScript, 1);
					}else{
						Debug.Log(avatarName + "  胜利");
						playerScript.MainScript.fn_GameEnd( playerScript, 1.5f);
					}
				} else if ( reason == 3 && lose_win == 1){		//对方掉线
					Debug.Log(avatarName + "  胜利  对手下线了!");
					DnyamicInfoManager.self.fn_AddShowDnyInfo( Localization.Get("IDS_DNYINFO_OppLeave") );
					playerScript.TalkScript.fn_ShowTalk_Opp(-1);
					playerScript.MainScript.fn_GameEnd(playerScript,1.5f);
				} else if ( reason == 3 ){
					playerScript.MainScript.fn_GameEnd( playerScript.oppScript, 1.5f);
				}
			}
			else
			{
				if(reason == 3)
				{
					string czhInfo = (lose_win == 1) ? @"IDS_DNYINFO_LastBattleWin" : @"IDS_DNYINFO_LastBattleLose";
					Debug.Log(avatarName + "  " + czhInfo);
					initDnyInfoShowList.Add( Localization.Get(czhInfo));
				}
			}
		}
		
		//客户端被踢下线
		public void onClientKickOff(int reason)
		{
			// Only reason 1 produces a notice; other reasons are ignored.
			if(reason == 1){
				DnyamicInfoManager.self.fn_AddShowDnyInfo( Localization.Get("IDS_DNYINFO_EarlyLogIn") );
			}
		}
		//========================势力战============

		public void onUpdateForce(int oid, int meFc, int oppFc)
		{
			Debug.Log (avatarName + "  收到势力更新消息  oID" + oid
			           + "  meFc:" + meFc + "  oppFc:" +oppFc );
			// The value -10 applies both force values at once, its own through fn_SetHeroFc_All
			// and the opponent's through its avatar. Any other oid queues a sync carrying [meFc,
			// oppFc].
			if(oid == -10){
				fn_SetHeroFc_All(meFc);
				playerScript.oppScript.AVATAR.fn_SetHeroFc_All(oppFc);
			}else{
				playerScript.fn_AddSyncHeroFc(oid,new int[]{meFc,oppFc});
			}
		}

		public void fn_SetHeroFc_All(int value)
		{
			Debug.Log (avatarName + "  设置初始Force："  + value);
			// The avatar's ForceValue is stored first, then the player script's hero force is
			// updated.
			fn_SetAvatarFc(value);
			playerScript.fn_SetHeroForce(value);
		}

		public void fn_SetAvatarFc(int value)
		{
			ForceValue = value;
		}

		public void reqForceAttack(int oID)
		{
			Debug.Log ("reqForceAttack:"+oID);
			// Records operation ID 2 after sending, as reqCallForHelp does.
			cellCall("reqForceAttack",new object[]{oID});
			AddOperateID(2);
		}

		//============================
		//------------------------自由挑战模式：好友-----主------客---
		//1.主---————————请求挑战-------------------LoginGate
		//2.主<——————回应征求挑战————————客
		//3.主——————修改参战出错信息———————————客
		//4.主——————同意征求挑战—||——不同意征求挑战


		public void reqFreeChallenge(ulong dbid, String name)
		{
			baseCall("reqFreeChallenge", new object[]{dbid, name});
		}
		//收到好友的挑战请求
		public void onReqFreeChallenge(ulong dbid, String name)
		{
			// While the challenge frame is already open on the main UI, a new challenge is ignored
			// and the stored challenger is not replaced.
			if(UI_ShowMode.self && ChallengeFriend.self.isOpen())
			{
				return;
			}
			
			// The challenger is stored so that reqReplyFreeChallenge can name them in its reply.
			Challenger = dbid;
			ChallengerName = name;
			// Before the main UI exists, the client answers at once with reply 0 and opens no
			// frame.
			if(UI_ShowMode.self == null){
				Debug.Log("收到挑战，但还没进入主界面");
				reqReplyFreeChallenge(0);
			}else{
				ChallengeFriend.self.OpenFrame(0,name, Localization.Get("IDS_FRIEND_Challenge") );
			}
		}
		
		public void respFreeChallenge(int errorID, ulong dbid, String name)
		{
			string createError = string.Empty;			
			// Codes map to text keys: 1 self in battle, 2 or 3 offline, 4 friend in battle, 5
			// refused. Any other code leaves the key empty.
			if(errorID == 1){
				createError = "IDS_DNYINFO_SelfInBattle";
			}else{
				if(errorID == 2 || errorID == 3){
					createError = "IDS_FRIEND_NoOnline";
				}else if(errorID == 4){
					createError = "IDS_FRIEND_InBattle";
				}else if(errorID == 5){
					createError = "IDS_FRIEND_ByRefuse";
				}
			}
			// The error is shown in frame mode 2, and only if the challenge frame is still open.
			if(ChallengeFriend.self.isOpen())
				ChallengeFriend.self.OpenFrame(2,name,Localization.Get(createError));
		}
		
		//4.主——————同意征求挑战
		public void reqReplyFreeChallenge(int reply)
		{
			// Sends the Challenger and ChallengerName stored by onReqFreeChallenge with the reply
			// value.
			baseCall("reqReplyFreeChallenge", new object[]{Challenger, ChallengerName, reply});
		}
		public void respReplyFreeChallenge(int errorID, ulong dbid, String name)
		{
			// Code 4 also closes the challenge frame. Codes outside 1 to 4 show nothing.
			if(errorID == 1){
				DnyamicInfoManager.self.fn_AddShowDnyInfo( Localization.Get("IDS_DNYINFO_SelfInBattle") );
			}else{
				if(errorID == 2 || errorID == 3){
					DnyamicInfoManager.self.fn_AddShowDnyInfo( Localization.Get("IDS_DNYINFO_OppNoOnLine") );
				}else if(errorID == 4){
					DnyamicInfoManager.self.fn_AddShowDnyInfo( Localization.Get("IDS_DNYINFO_OppCancel") );
					ChallengeFriend.self.CloseFrame();
				}
			}
		}
		
		//5.主 |―――请求取消征求挑战
		public void reqCancelFreeChallenge(ulong dbid)
		{
			baseCall("reqCancelFreeChallenge", new object[]{dbid});
			// The frame closes right after the request is sent, without waiting for a server
			// answer.
			ChallengeFriend.self.CloseFrame();
		}
		
		
		//============================好友系统============
		///新号创建完成进入Friend后台，取得好友数据
		public void onSendFriendsList(Dictionary<string, object> FRIEND_INFO_LIST)
		{
			// Each entry's id is cast to ulong and its name converted with ToString, then added
			// through fn_AddFriend. The friend counter display is refreshed afterwards if it
			// exists.
			List<object> friendsInfoList = (List<object>) FRIEND_INFO_LIST["values"];
			
			Debug.Log("登陆收到好友数量：" + friendsInfoList.Count);
			foreach(Dictionary<string, object> item in friendsInfoList)
			{
				ulong pID = (ulong)item["id"];
				string pName = item["name"].ToString();
				fn_AddFriend(pID,pName);
			}
			if(SendTalks_Friend.self)
				SendTalks_Friend.self.fn_UpdateFriendNumShow();
		}
		
		public void reqAddFriend(ulong reqID, string reqName)
		{
			Debug.Log("请求方名称：  reqID:" + reqID + "  name:" + reqName );
			// The notice is skipped when reqName equals the avatar's own name.
			if(reqName != avatarName){	
				DnyamicInfoManager.self.fn_AddShowDnyInfo( Localization.Get("IDS_DNYINFO_ReqAddFriend") );
			}

			// During a battle the request is sent only if the opponent's isRobot byte is 0.
			// Without a player script, or outside battle, it is always sent.
			if(playerScript && playerScript.oppScript.AVATAR.inBattle )
			{
				if((byte)playerScript.oppScript.AVATAR.getDefinedProperty("isRobot") == 0 )
					baseCall("reqAddFriend", new object[]{ reqID, reqName});
			}
			else{
				baseCall("reqAddFriend", new object[]{ reqID, reqName});
			}
		}
		public void onReqAddFriend(Dictionary<string, object> FRIEND_INFO_LIST)
		{
			List<object> friendsInfoList = (List<object>) FRIEND_INFO_LIST["values"];
			Debug.Log("请求数量：" + friendsInfoList.Count);
			foreach(Dictionary<string, object> item in friendsInfoList)
			{
				// A request from a uid already in the pending list is skipped.
				if(GetReqAddInfo_byUID((ulong)item["id"]).Value != null)
					continue;
				Debug.Log("请求方ID:"+ item["id"]+"    "+item["id"].GetType());
				ulong pID = (ulong)item["id"];
				string pName = item["name"].ToString();
				int nCountry = (int)item["state"];	
				// A popup appears only for a single request after the initial load. The first
				// batch and any batch of several requests arrive silently.
				if(!isInitLoadReq && friendsInfoList.Count == 1 )
					DnyamicInfoManager.self.fn_AddShowDnyInfo( Localization.Get("IDS_DNYINFO_ReceiveReq").Replace("xxx",pName) );
				// ReqAddID is the shared key tying the ordered ReqAddList_ID entry to its
				// ReqAddList_Info record.
				ReqAddID++;
				Dictionary<string, int> ReqInfoItem = new Dictionary<string, int> ();
				ReqInfoItem.Add("id",ReqAddID);
				ReqAddList_ID.Add(ReqInfoItem);
				ReqAddInfo reqInfo = new ReqAddInfo(){pID=pID, name=pName,country=nCountry};			
				ReqAddList_Info.Add(ReqAddID, reqInfo );
				if(AddFriends_SetParament.self){
					AddFriends_SetParament.self.fn_AddItem();
					AddFriends_SetParament.self.fn_RefurbishItems();
				}
				if(SendTalks_Friend.self){
					SendTalks_Friend.self.fn_ShowReqCornIcon(true);
					SendTalks_Friend.self.fn_ShowFrdBtnCornIcon(true);
				}
			}
			// isInitLoadReq is cleared after the first call, so later single requests get the
			// popup.
			if(isInitLoadReq)
				isInitLoadReq = false;
		}
		public bool fn_HasUnclear_ReqFriend()
		{
			// Any entry left in ReqAddList_ID counts as an unhandled request.
			return ReqAddList_ID.Count > 0;
		}
		public bool fn_HasUnclear_FriendTalk()
		{
			// Returns true at the first friend that has unread chat.
			foreach( KeyValuePair<int, FriendInfo>  item in FriendList_Info )
			{
				if(item.Value.hasNewChat)
					return true;
			}
			return false;
		}
		public int[] fn_GetFriendNum()
		{
			// Returns [current friend count, MaxFriendNum].
			return new int[]{FriendList_ID.Count, MaxFriendNum};
		}
		private void fn_ShowReqAddList()
		{
			if(AddFriends_SetParament.self){
				AddFriends_SetParament.self.fn_AddItem();
				AddFriends_SetParament.self.fn_RefurbishItems();
			}
		}

		private void fn_AddFriend(ulong pID, string pName)
		{
			// ListID is the shared key for FriendList_ID and FriendList_Info. A new friend starts
			// with eID 0, chatID 0, no unread chat and an empty talk list.
			ListID ++;
			Dictionary<string, int> pID_item = new Dictionary<string, int> ();
			pID_item.Add("id",ListID);
			FriendList_ID.Add(pID_item);
			FriendInfo pInfo = new FriendInfo
			{
				pID = pID, eID = 0, name= pName,
				chatID = 0, hasNewChat = false, talks = new List<Dictionary<string, string>> ()
			};
			FriendList_Info.Add(ListID, pInfo);
			Debug.Log("增加好友："+pName);
			if(Friends_SetParament.self){
				Friends_SetParament.self.fn_AddItem();
				Friends_SetParament.self.fn_RefurbishItems();
			}
		}

		/// <summary>
		/// Drops the request from both pending structures by uid, then refreshes the request list
		/// and the corner icons.
		/// </summary>
		private void fn_RemoveReqFriendsList(ulong reqID)
		{
			KeyValuePair<int, ReqAddInfo> tempItem =GetReqAddInfo_byUID(reqID);
			if(tempItem.Value != null)
			{
				ReqAddList_Info.Remove(tempItem.Key);
				foreach(Dictionary<string, int> item in ReqAddList_ID)
				{
					if(item["id"] == tempItem.Key)
					{
						// The loop breaks right after Remove, because changing a list during a
						// foreach makes the next step throw.
						ReqAddList_ID.Remove(item);
						break;
					}
				}
			}
			AddFriends_SetParament.self.fn_CheckRemoveOneItem();
			// The request icon clears only when no requests remain. The friend-button icon also
			// needs every friend's chat to be read.
			if(!fn_HasUnclear_ReqFriend())
			{
				SendTalks_Friend.self.fn_ShowReqCornIcon(false);
				if(!fn_HasUnclear_FriendTalk()){
					SendTalks_Friend.self.fn_ShowFrdBtnCornIcon(false);
				}
			}
		}

		public void reqRemoveFriend(ulong pID)
		{
			Debug.Log("请求删除好友："+pID);
			// Sends only the removal request; the local friend structures are not changed here.
			baseCall("reqRemoveFriend",new object[]{ pID});
		}
	}
}
