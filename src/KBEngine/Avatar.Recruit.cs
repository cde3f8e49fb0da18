/*
 * Handles the Avatar's side of request/response exchanges with the server: placing soldiers and
 * equipment on heroes, visiting for heroes and equipment, using items, recruiting and dismissing
 * heroes, training soldiers and renting equipment. Each req method forwards its arguments through
 * baseCall, and many first call fn_ShowFullScreenBlack(true), which the matching resp method
 * undoes with false. Each resp method applies the server's outcome to the Avatar's shared
 * collections (hero, equipment and soldier lists, their still lists, and the HeroID_LastDate,
 * EquipID_CanUse and SoldierID_CanUse lookups). It then refreshes whichever UI panels currently
 * exist through their static self fields. Several responses advance the tutorial when guide sits
 * at a given step, and the onRemove methods drop expired entries and queue expiry tips.
 */
using System; 
using System.Collections.Generic; 
using UnityEngine;
using LitJson;
using UnityEngine.SceneManagement;

namespace KBEngine
{
	public partial class Avatar : GameObject
	{
		//写一些Avatar的自定义   20150915

		/////////////////////////////////////////////////////////////////////////////
		//布兵
		public void respSetSoldier(int HeroID, int SlotID, int TypeID)	//仅设置士兵的ID 20150616
		{
			// Server reply to a slot change: a positive TypeID places that soldier type, 0 empties
			// the slot, and a negative value is an error code that leaves the hero's slots
			// untouched.
			fn_ShowFullScreenBlack(false);
			UnityEngine.Debug.Log("更改士兵：  SlotID:"+SlotID+"  TypeID:"+TypeID);

			// A missing hero or a slot key the hero lacks returns at once, so no UI refresh or
			// tutorial step happens either.
			Dictionary<string, int> heroDict = fn_GetListInfo_Hero(HeroID);
			if (heroDict == null)
				return;

			string slotKey = "SoldierID"+SlotID;
			if ( ! heroDict.ContainsKey(slotKey))
				return;

			if (TypeID >= 0)
			{
				// Keeps each positive type in at most one of slots 1 to 5: if type 12 sits in slot
				// 2 and arrives for slot 4, slot 2 is set to 0 before slot 4 takes 12. The moved
				// notice is shown only while Hero_SetParament exists.
				for (int i=1; i<=5; i++)
				{
					string otherSlotKey = "SoldierID"+i;
					if (heroDict[otherSlotKey] == TypeID && TypeID>0 && SlotID!=i)
					{
						heroDict[otherSlotKey] = 0;

						if (Hero_SetParament.self != null)
						{
							Hero_SetParament.self.fn_SetSoldier_Show(HeroID, i, 0);
							DnyamicInfoManager.self.fn_AddShowDnyInfo(Localization.Get(getJsonSoldierName(TypeID))+"前移");
						}
					}
				}
				// The removal notice names the type still stored in the slot, read before the next
				// lines overwrite it. It shows only when this clear comes under 0.2 seconds after
				// the last recorded time, e.g. 10.0 then 10.1 shows it, 10.0 then 10.5 does not.
				if (TypeID == 0 && Time.time - CurTime_For_respSetSoldierDown < 0.2f)
				{
					DnyamicInfoManager.self.fn_AddShowDnyInfo(Localization.Get("IDS_DNYINFO_SoldierDownST")+Localization.Get(getJsonSoldierName(heroDict[slotKey])));
				}
				// This timestamp is shared with respSetEquip, so an equipment change also restarts
				// the 0.2 second window.
				CurTime_For_respSetSoldierDown = Time.time;
				heroDict[slotKey] = TypeID;
			}
			else
			{
				string errorText = string.Empty;
				// Codes -1 to -7 each map to their own localized message; any other negative code
				// leaves errorText empty and shows nothing.
				switch(TypeID)
				{
					case -1 : errorText = Localization.Get("IDS_DNYINFO_SoldierError1"); break;
					case -2 : errorText = Localization.Get("IDS_DNYINFO_SoldierError2"); break;
					case -3 : errorText = Localization.Get("IDS_DNYINFO_SoldierError3"); break;
					case -4 : errorText = Localization.Get("IDS_DNYINFO_SoldierError4"); break;
					case -5 : errorText = Localization.Get("IDS_DNYINFO_SoldierError5"); break;
					case -6 : errorText = Localization.Get("IDS_DNYINFO_SoldierError6"); break;
					case -7 : errorText = Localization.Get("IDS_DNYINFO_SoldierError7"); break;
				}
				if (errorText != string.Empty)
				{
					UnityEngine.Debug.Log("错误："+TypeID+"  "+errorText);
					DnyamicInfoManager.self.fn_AddShowDnyInfo(errorText);
				}
			}

			// The panel receives TypeID as passed, so an error code reaches it as well as a real
			// type.
			if (Hero_SetParament.self != null)
			{
				Hero_SetParament.self.fn_SetSoldier_Show(HeroID, SlotID, TypeID);
			}

			// Tutorial: removing a soldier moves guide step 6 to 7, placing one moves step 7 to
			// 8. An error code (below 0) moves neither.
			if (TypeID == 0)
			{
				if (guide == 6)
				{
					reqSetTutorialID(7);
					UI_ShowMode.self.fn_StartNewGuide();
				}
			}
			else if (TypeID > 0)
			{
				if (guide == 7)
				{
					reqSetTutorialID(8);
					UI_ShowMode.self.fn_StartNewGuide();
				}
			}
		}


		/////////////////////////////////////////////////////////////////////////////  20150729  以下部分已经使用
		public int fn_GetSoldier_InLib(int HeroID, int TypeID)
		{
			// Returns the first slot from 1 to 5 holding TypeID, or 0 when none does; a TypeID of
			// 0 or less always gives 0, so empty slots are never matched.
			Dictionary<string, int> heroDict = fn_GetListInfo_Hero(HeroID);
			for (int i=1; i<=5; i++)
			{
				if (heroDict["SoldierID"+i] == TypeID && TypeID>0)
				{
					return i;
				}
			}
			return 0;
		}
		public bool fn_HasMidSoldier(int HeroID) //为当前的主将，取当前位置3，判断是否为中型兵以下
		{
			// Looks only at slot 3. An empty slot gives false; otherwise the type's "class" column
			// from HeroSoldierList is parsed and class 2 or higher gives true.
			Dictionary<string, int> heroDict = fn_GetListInfo_Hero(HeroID);
			int typeID = heroDict["SoldierID"+3];
			if (typeID == 0)
			{
				return false;
			}
			int typeClass = int.Parse( JSonLoader.self.GetTableInfo(JSonLoader.self.HeroSoldierList, typeID, "class").ToString() );
			return typeClass >= 2;
		}
		public bool fn_HasSoldier(int TypeID)
		{
			// A value of 1 marks a recruited type; a type that is present with any other value, as
			// respRecruitBarrack treats found but untrained ones, counts as not owned.
			if (SoldierID_CanUse.ContainsKey(TypeID) && SoldierID_CanUse[TypeID] == 1)
				return true;
			return false;
		}

		//物品


		public bool fn_HasEquip(int EquipID)
		{
			// Value 1 marks an item held in List_Equip; any other stored value marks one still
			// waiting in List_Equip_Still.
			if (EquipID_CanUse.ContainsKey(EquipID) && EquipID_CanUse[EquipID] == 1)
				return true;
			return false;
		}

		//请求更改主将装备物品
		public void reqSetEquip(int HeroID, int EquipID)
		{
			// The black screen stays until respSetEquip turns it off.
			fn_ShowFullScreenBlack(true);
			baseCall("reqSetEquip", HeroID, EquipID);
		}
		//回复更改主将装备物品
		public void respSetEquip(int HeroID, int EquipID)
		{
			fn_ShowFullScreenBlack(false);

			UnityEngine.Debug.Log("更改宝物：  HeroID:"+HeroID+"  EquipID:"+EquipID);
			Dictionary<string, int> heroDict = fn_GetListInfo_Hero(HeroID);
			if (heroDict == null)
				return;

			// EquipID 0 unequips and announces the removal by hero name, a positive ID equips it,
			// and only a positive ID can move the tutorial from step 9 to 10.
			if (EquipID >= 0)
			{
				heroDict["EquipID"] = EquipID;

				if (EquipID == 0)
				{
					DnyamicInfoManager.self.fn_AddShowDnyInfo(Localization.Get("IDS_DNYINFO_RemoveEquip").Replace("xxx", Localization.Get(getJsonHeroName(HeroID))));
				}
				else
				{
					if (guide == 9)
					{
						reqSetTutorialID(10);
						UI_ShowMode.self.fn_StartNewGuide();
					}
				}
				// Restarts the soldier-removal timing window shared with respSetSoldier.
				CurTime_For_respSetSoldierDown = Time.time;
				if (Hero_SetParament.self != null)
				{
					Hero_SetParament.self.fn_UpdateCurItem(HeroID);
				}
			}
			else
			{
				string errorText = string.Empty;
				// Codes -1 to -3 map to messages; other negative codes show nothing.
				switch(EquipID)
				{
					case -1 : errorText = Localization.Get("IDS_DNYINFO_HeroError1"); break;
					case -2 : errorText = Localization.Get("IDS_DNYINFO_HeroError2"); break;
					case -3 : errorText = Localization.Get("IDS_DNYINFO_HeroError3"); break;
				}
				if (errorText != string.Empty)
				{
					UnityEngine.Debug.Log("错误："+EquipID+"  "+errorText);
					DnyamicInfoManager.self.fn_AddShowDnyInfo(errorText);
				}
			}

			// Called for every outcome, error codes included.
			if (Hero_SetParament.self != null)
			{
				Hero_SetParament.self.fn_respSetEquip(HeroID, EquipID);
			}
		}

		//请求寻访主将
		public void reqVisitHero(int useGold, int technicID)
		{
			UnityEngine.Debug.Log("寻访主将：  useGold:"+(useGold==1)+"  秘技："+technicID);
			// useGold is sent as an int; 1 is what the log treats as paying with gold.
			baseCall("reqVisitHero", useGold, technicID);
		}
		//回复寻访主将
		public void respVisitHero(int VisitID, Dictionary<string,object> HERO_INFO, int OtherID, int rata)
		{
			UnityEngine.Debug.Log("寻将结果：1主将2老师3兵法："+VisitID+"  OtherID:"+OtherID+"  rata:"+rata);

			// Outcome codes handled below: 0 nothing found, 1 a hero, 2 a teacher, 3 a manual, 4 a
			// hero already met. Any other value reaches Finding with empty text.
			int _VisitID = VisitID;
			string resultText = string.Empty;
			// The rata value is flagged for display only for outcome 4.
			bool b_showRata = (VisitID == 4)? true: false;
			switch(VisitID)
			{
			case 0: //一无所获
				resultText = Localization.Get("IDS_INTERNAL_FindNone");
				UnityEngine.Debug.Log("一无所获，获得运气+2  幸运为："+rata);
				break;
			case 1: //遇到主将
				int HeroID = (int)HERO_INFO["HeroID"];
				string tName = getJsonHeroName(HeroID);
				resultText = Localization.Get("IDS_INTERNAL_FindedHero").Replace("xxx", Localization.Get(tName));   //until 20150817
				// A hero already in HeroID_LastDate is only logged (value -1, set on recruitment,
				// skips even the log). A new hero is converted by fn_Translate_Hero, appended to
				// List_Hero_Still and its lastDate recorded, so a second find of it is not added
				// twice.
				if (HeroID_LastDate.ContainsKey(HeroID))
				{
					if (HeroID_LastDate[HeroID] != -1)
					{
						UnityEngine.Debug.Log("寻得静候主将："+HeroID+"  复位静候时间:"+HERO_INFO["lastDate"]+"  "+tName);
					}
				}
				else
				{
					Dictionary<string, int> newHero = fn_Translate_Hero(HERO_INFO);	//补充信息
					List_Hero_Still.Add(newHero);
					int newEndTime = newHero["lastDate"]; //new
					HeroID_LastDate.Add(HeroID, newEndTime);
					UnityEngine.Debug.Log("寻得新主将："+ HeroID+"  "+tName);

					if (StayHero_SetParament.self != null)
					{
						StayHero_SetParament.self.fn_AddItem();
						StayHero_SetParament.self.fn_RefurbishItems();
					}

					if (Book1_Heros.self != null)
					{
						Book1_Heros.self.fn_RefurbishItems();
					}
				}
				// OtherID is replaced by the hero ID so Finding receives the hero rather than the
				// original value.
				OtherID = HeroID;
				break;
			case 2: //遇到老师
				resultText = Localization.Get("IDS_INTERNAL_MasterDr");
				UnityEngine.Debug.Log("遇到礼仪老师："+OtherID);
				// OtherID 0 to 3 chooses the teacher's suffix text; other values leave just the
				// base text.
				if (OtherID == 0)
				{
					resultText += Localization.Get("IDS_INTERNAL_MasterDr0");
				}
				else if (OtherID == 1)
				{
					resultText += Localization.Get("IDS_INTERNAL_MasterDr1");
				}
				else if (OtherID == 2)
				{
					resultText += Localization.Get("IDS_INTERNAL_MasterDr2");
				}
				else if (OtherID == 3)
				{
					resultText += Localization.Get("IDS_INTERNAL_MasterDr3");
				}
				break;
			case 3: //遇到秘笈
				// Here OtherID is a numId in Book3_BaseList; its "introduce" key becomes the
				// message and fn_AddStrategy records the manual.
				JsonData bookRow = JSonLoader.self.GetTableRow_ByValue(JSonLoader.self.Book3_BaseList, "numId", OtherID.ToString());
				string tIntro = bookRow["introduce"].ToString();
				resultText = Localization.Get("IDS_INTERNAL_FindedManual") + Localization.Get(tIntro);	//until 20150817

				fn_AddStrategy(OtherID);

				UnityEngine.Debug.Log("寻得主将策略："+OtherID);
				break;
			case 4: //遇到主将
				string bName = getJsonHeroName((int)HERO_INFO["HeroID"]);
				resultText = Localization.Get("IDS_INTERNAL_HaveHero").Replace("xxx", Localization.Get(bName)).Replace("yyy", Localization.Get(UI_ShowMode.self.fn_GetHeroTypeKeyName(OtherID))); //until 20150817

				int foundHeroID = (int)HERO_INFO["HeroID"];
				UnityEngine.Debug.Log(resultText);

				// For this outcome OtherID is the hero type key used in the text and for
				// fn_SetAndAdd_Poetry, before being replaced by the hero ID for Finding.
				fn_SetAndAdd_Poetry(OtherID, 1, 1);

				OtherID = foundHeroID;
				break;
			}
			// The first argument is 1 for hero visits, while respVisitEquip passes 2.
			Finding.self.respWaitingFinding(1, _VisitID, OtherID, resultText, b_showRata);
		}

		//请求寻访装备物品
		public void reqVisitEquip(int useGold, int technicID)
		{
			UnityEngine.Debug.Log("寻访宝物：  useGold:"+(useGold==1)+"  秘技："+technicID);
			baseCall("reqVisitEquip", useGold, technicID);
		}
		//回复寻访装备物品
		public void respVisitEquip(int VisitID, Dictionary<string,object> EQUIP_INFO, int OtherID_Count, int rata)	//各种OtherID_Count的含义 20150714
		{
			// EQUIP_INFO["equipID"] is read for every outcome, including nothing found, so the
			// server must always send that key.
			UnityEngine.Debug.Log("寻宝结果：0一无所获1宝物2专家3兵法："+VisitID+"  EQUIP_ID:"+(int)EQUIP_INFO["equipID"]+"  OtherID:"+OtherID_Count+"  rata"+rata);

			string resultText = string.Empty;
			int _VisitID = VisitID;
			int EquipID = (int)EQUIP_INFO["equipID"];
			switch(VisitID)
			{
			case 0: //一无所获
				resultText = Localization.Get("IDS_INTERNAL_FindNone");
				UnityEngine.Debug.Log("　　一无所获，获得运气+2");
				break;
			case 1: //遇到装备
				string tName = getJsonEquipName(EquipID);
				resultText = Localization.Get("IDS_INTERNAL_FindedEquip").Replace("xxx", Localization.Get(tName));	//until 20150817
				// An ID already in EquipID_CanUse is only logged whether owned (1) or waiting; a
				// new one goes into List_Equip_Still and EquipID_CanUse takes its canUse value, so
				// a later find sees it as known.
				if (EquipID_CanUse.ContainsKey(EquipID))	//存在宝物（静候或已有）
				{
					if (EquipID_CanUse[EquipID] == 1)	//原有Using表
					{
						UnityEngine.Debug.Log("寻得已有宝物："+EquipID+"  返还铜币："+OtherID_Count);
					}
					else	//原有Still表
					{
						UnityEngine.Debug.Log("寻得静候宝物："+EquipID+"  复位静候时间:"+EQUIP_INFO["lastDate"]);
					}
				}
				else	//新装备，加入still表，并把state加入EquipID_CanUse对应表
				{
					Dictionary<string, int> newEquip = fn_Translate_Equip(EQUIP_INFO);
					List_Equip_Still.Add(newEquip);
					int newUseState = newEquip["canUse"];
					UnityEngine.Debug.Log("  equipID:  canUse:"+newUseState);
					EquipID_CanUse.Add(EquipID, newUseState);
					UnityEngine.Debug.Log("　　寻得新宝物："+EquipID);


					if (StayEquip_SetParament.self != null)
					{
						StayEquip_SetParament.self.fn_AddItem();
						StayEquip_SetParament.self.fn_RefurbishItems();
					}
					// Status update with mode 1 for a find; sub_respRecruitEquip uses mode 2 when
					// a waiting item is rented.
					fn_CheckAddEquipStatus(EquipID, 1);
					if (Book2_Equips.self != null)
					{
						Book2_Equips.self.fn_RefurbishItems();
					}
				}
				// Finding receives the equipment ID here instead of the server's count or refund
				// value.
				OtherID_Count = EquipID;
				break;
			case 2: //遇到专家
				resultText = Localization.Get("IDS_INTERNAL_MasterBx");
				// OtherID_Count 0 to 3 picks the expert's suffix text; other values add nothing.
				UnityEngine.Debug.Log("遇到礼仪老师："+OtherID_Count+"  输入4个秘技方法");
				if (OtherID_Count == 0)
				{
					resultText += Localization.Get("IDS_INTERNAL_MasterBx0");
				}
				else if (OtherID_Count == 1)
				{
					resultText += Localization.Get("IDS_INTERNAL_MasterBx1");
				}
				else if (OtherID_Count == 2)
				{
					resultText += Localization.Get("IDS_INTERNAL_MasterBx2");
				}
				else if (OtherID_Count == 3)
				{
					resultText += Localization.Get("IDS_INTERNAL_MasterBx3");
				}
				break;
			case 3: //遇到兵法
				JsonData bookRow = JSonLoader.self.GetTableRow_ByValue(JSonLoader.self.Book3_BaseList, "numId", OtherID_Count.ToString());
				string tIntro = bookRow["introduce"].ToString();
				resultText = Localization.Get("IDS_INTERNAL_FindedManual") + Localization.Get(tIntro);	//until 20150817

				fn_AddStrategy(OtherID_Count);	//加成策略文件
				UnityEngine.Debug.Log("寻得兵法策略 第"+OtherID_Count+"篇："+tIntro);
				break;
			case 6: //遇到众多宝物
				// For outcome 6 OtherID_Count is a quantity, inserted into the text and passed on
				// unchanged.
				resultText = Localization.Get("IDS_INTERNAL_AllEquip").Replace("xxx", OtherID_Count.ToString());
				UnityEngine.Debug.Log(resultText);
				break;
			default:
				if (VisitID == 4 ||VisitID == 5) //遇到天神，增加数量到装备表
				{
					if (VisitID == 4)
					{
						resultText = Localization.Get("IDS_INTERNAL_GetRenShen");
						UnityEngine.Debug.Log(resultText);
					}
					else if (VisitID == 5)
					{
						resultText = Localization.Get("IDS_INTERNAL_GetZhenCha");
						UnityEngine.Debug.Log(resultText);
					}

					// Outcomes 4 and 5 add one of EquipID locally through
					// fn_UpdateNewEquipOrUseItem with date 0, so a new entry gets canUse 0 and no
					// EquipID_CanUse key; values not listed in the switch fall through with empty
					// text.
					OtherID_Count = EquipID;

					int addDate = 0; //未知，默认为0， 服务器最终计算时间回传   20150810
					// One more: a new entry starts at 1, and fn_UpdateNewEquipOrUseItem adds 1 to an
					// existing count.
					int addNum = 1; //在客户端先加上对应数量   20150805

					fn_UpdateNewEquipOrUseItem(EquipID, addDate, addNum);


					if (Eq_SetParament.self != null)
					{
						Eq_SetParament.self.fn_UpdateItem(EquipID);
					}
				}
				break;
			}


			Finding.self.respWaitingFinding(2, _VisitID, OtherID_Count, resultText, false);
		}

		private void fn_UpdateNewEquipOrUseItem(int equipID, int date, int num)
		{
			// Creates or tops up an entry in List_Equip. A new entry gets canUse 1 only when date
			// is above 0, and then EquipID_CanUse.Add needs the ID to be absent, since
			// Dictionary.Add throws on a duplicate key.
			if (fn_GetListInfo_Equip(equipID) == null)	//若当前不存在
			{
				Dictionary<string, int> equipInfo = new Dictionary<string, int>();
				equipInfo["equipID"] = equipID;
				equipInfo["lastDate"] = date;
				equipInfo["num"] = num;
				equipInfo["canUse"] = (date>0? 1: 0);
				equipInfo["useRec1"] = 0;
				equipInfo["useRec2"] = 0;
				equipInfo["useCurr"] = 0;
				if (date > 0)	//若只能静候使用
				{
					EquipID_CanUse.Add(equipID, 1);

					if (Book2_Equips.self != null)
					{
						Book2_Equips.self.fn_RefurbishItems();
					}
				}
				// New entries are re-sorted right away so IDs 32 to 35 stay at the front.
				List_Equip.Add(equipInfo);
				fn_SortEquipList();

				if (Equip_SetParament.self != null)
				{
					Equip_SetParament.self.fn_AddItem();
					Equip_SetParament.self.fn_RefurbishItems();
				}
				fn_UpdateShopList(equipInfo);
			}
			else
			{
				// An existing entry takes the new date outright but adds to its count: num 3 plus
				// 2 gives 5.
				Dictionary<string, int> equipInfo = List_Equip[fn_GetListPosID_Equip(equipID)];
				equipInfo["lastDate"] = date;
				equipInfo["num"] += num;
				if (Equip_SetParament.self != null)
				{
					Equip_SetParament.self.fn_UpdateItem(equipID);
				}
				fn_UpdateShopList(equipInfo);
			}
		}

		//使用物品
		public void reqUseItem(int itemID)
		{
			UnityEngine.Debug.Log("请求使用物品："+itemID);
			baseCall("reqUseItem", itemID);
		}
		public void respUseItem(int itemID, int errorCode)
		{
			UnityEngine.Debug.Log("接收使用物品："+itemID+"  errorCode:"+errorCode);
			string heroName = getJsonHeroName(CurHeroID_Base);
			// errorCode 0 is success; of successful items only 32 and 34 trigger UI. Codes 1 to 4
			// show messages, others nothing. The hero named is always CurHeroID_Base.
			switch(errorCode)
			{
				case 0:
					if (itemID == 32) //仁神书
					{
                        RandomMap.self.fn_OpenFrame_Tips(Localization.Get("IDS_OPENFRAME_UseRenShen").Replace("xxx", Localization.Get(heroName)), MainSound.self.Sound_RenShen);
					}
					else if (itemID == 34) //升级书
					{
                        // Stores hero ID, 0 and the hero's current Level for the level-up display,
                        // read before any change arrives.
                        LevelUpInfo = new int[] {CurHeroID_Base, 0, fn_GetListInfo_Hero(CurHeroID_Base)["Level"] };
						LevelUpQuestTips.self.Shell_ShowLevelUp(true);
					}
					break;
				case 1:
					RandomMap.self.fn_OpenFrame_Tips(Localization.Get("IDS_OPENFRAME_NoItem"));
					break;
				case 2:
					RandomMap.self.fn_OpenFrame_Tips(Localization.Get("IDS_OPENFRAME_NotUse"));
					break;
				case 3:
					RandomMap.self.fn_OpenFrame_Tips(Localization.Get(heroName)+Localization.Get("IDS_OPENFRAME_NoRenShen"));
					break;
				case 4:
					RandomMap.self.fn_OpenFrame_Tips(Localization.Get(heroName)+Localization.Get("IDS_OPENFRAME_NoUpBook"));
					break;
			}
		}



		//招募主将
		public void reqRecruitHero(int heroID, int useGold)
		{
			fn_ShowFullScreenBlack(true);
			UnityEngine.Debug.Log("招募主将  useGold："+useGold+"  ID:"+heroID);
			// The black screen stays until respRecruitHero turns it off.
			baseCall("reqRecruitHero", heroID, useGold);
		}
		public void respRecruitHero(int heroID, int errorID, int recruitDate, int recruitPriceType, int recruitePrice)
		{
			fn_ShowFullScreenBlack(false);
			UnityEngine.Debug.Log((errorID==0? "招募主将成功：": "招募主将失败：")+heroID+"  错误代码："+errorID+"  查找列表："+heroID);
			// Any positive errorID returns before lists change; codes 1 and 2 are only logged, and
			// only 3 is shown to the player.
			if (errorID > 0)
			{
				if (errorID == 1)
				{
					UnityEngine.Debug.Log("您并没有寻访到这位主将！");
				}
				else if (errorID == 2)
				{
					UnityEngine.Debug.Log("您用错了货币！");
				}
				else if (errorID == 3)
				{
					DnyamicInfoManager.self.fn_AddShowDnyInfo(Localization.Get("IDS_DNYINFO_NoMoney"));
				}
				return;
			}

			// Moves the hero from List_Hero_Still to List_Hero. The break after Remove is needed:
			// continuing a foreach over a List after changing it throws InvalidOperationException.
			foreach(Dictionary<string, int> item in List_Hero_Still)
			{
				if (item["HeroID"] == heroID)
				{
					List_Hero_Still.Remove(item);

					StayHero_SetParament.self.fn_CheckRemoveOneItem();

					// Stored relative to today: recruitDate 100, DismissDayNum 3 and a date number
					// of 101 give 2.
					item["recruitDate"] = recruitDate + DismissDayNum - LocalTime.GetDateNum();
					item["recruitPriceType"] = recruitPriceType;
					item["recruitPrice"] = recruitePrice;

					List_Hero.Add(item);
					// -1 marks the hero as recruited; respVisitHero skips its log for that value.
					HeroID_LastDate[heroID] = -1;	//可以出现在寻将列表中
					if (Hero_SetParament.self != null)
					{
						Hero_SetParament.self.fn_AddItem();
						Hero_SetParament.self.fn_RefurbishItems();
						//前移相关UI
                        HeroConfig.self.fn_GotoHeroPos(fn_GetListPosID_Hero(heroID), true); //加入后移动至相关位置 20150624

                        // The tutorial moves from step 2 to 3 only while Hero_SetParament exists.
                        if (guide == 2)
                        {
                            reqSetTutorialID(3);
                            UI_ShowMode.self.fn_StartNewGuide();
                        }
					}
					if (Dismiss_SetParament.self != null)
					{
						Dismiss_SetParament.self.fn_AddNewDictList(item);
						Dismiss_SetParament.self.fn_AddItem(); //下一个上浮
						Dismiss_SetParament.self.fn_RefurbishItems();
					}
					if (Book1_Heros.self != null)
					{
						Book1_Heros.self.fn_RefurbishItems();
					}

					break;
				}
			}
		}

		public void onRemoveHeroInfo(int heroID)
		{
			// The expired hero leaves the still list and HeroID_LastDate, so finding it again
			// lists it as a new hero.
			foreach(Dictionary<string, int> item in List_Hero_Still)
			{
				// Only the first still entry with this ID is removed, with a break for the same
				// enumeration reason; recruited heroes in List_Hero are not touched.
				if (item["HeroID"] == heroID)
				{
					List_Hero_Still.Remove(item);
					HeroID_LastDate.Remove(heroID);
					if (StayHero_SetParament.self != null)
					{
						StayHero_SetParament.self.fn_CheckRemoveOneItem();
					}
					fn_AddTimeEndTips("STILLHEROS", heroID);
					if (UI_ShowMode.self != null)
					{
						UI_ShowMode.self.fn_WaitOpenTipsSequence();
					}
					break;
				}
			}
		}

		//辞退主将
		public void reqDismissHero(int heroID)
		{
			// Dismissing the current hero is refused locally, with no server call and no black
			// screen.
			if (heroID == CurHeroID_Base)
			{
				UnityEngine.Debug.Log("不能辞退当前使用的主将！");
			}
			else
			{
				fn_ShowFullScreenBlack(true);
				UnityEngine.Debug.Log("辞退主将："+heroID);
				baseCall("reqDismissHero", heroID);
			}
		}
		public void respDismissHero(int heroID, int errorID)
		{
			fn_ShowFullScreenBlack(false);
			// Only errorID 0 changes state; codes 1 to 3 are just logged.
			if (errorID == 0)
			{
				UnityEngine.Debug.Log("已成功辞退主将："+heroID);
				// Removing the HeroID_LastDate key as well lets a later visit list this hero as
				// new.
				foreach(Dictionary<string, int> item in List_Hero)
				{
					if (item["HeroID"] == heroID)
					{
						List_Hero.Remove(item);
						HeroID_LastDate.Remove(heroID);
						if (Hero_SetParament.self != null)
						{
							Hero_SetParament.self.fn_CheckRemoveOneItem();
						}
						if (Book1_Heros.self != null)
						{
							Book1_Heros.self.fn_RefurbishItems();
						}
						break;
					}
				}
				// Called even when no List_Hero entry matched.
				Dismiss_SetParament.self.fn_RemoveItem(heroID);
			}
			else if (errorID == 1)
			{
				UnityEngine.Debug.Log("你作弊，并没有招募该主将");
			}
			else if (errorID == 2)
			{
				UnityEngine.Debug.Log("已过了辞退期");
			}
			else if (errorID == 3)
			{
				UnityEngine.Debug.Log("不能辞退当前使用的主将！");
			}
		}

		//训练士兵
		public void reqRecruitBarrack(int sTypeID, int useGold)
		{
			fn_ShowFullScreenBlack(true);
			UnityEngine.Debug.Log("训练士兵：  tID:"+sTypeID+"  useGold:"+useGold);
			baseCall("reqRecruitBarrack", sTypeID, useGold);
		}
		public void respRecruitBarrack(int sTypeID, int lastDate, int errorID)
		{
			fn_ShowFullScreenBlack(false);
			UnityEngine.Debug.Log("训练士兵成功："+sTypeID+"  lastDate:"+lastDate+"  错误代码："+errorID+"  查找列表："+getJsonSoldierName(sTypeID)+"  ContType:"+SoldierID_CanUse.ContainsKey(sTypeID)+"  CanUse:"+(SoldierID_CanUse.ContainsKey(sTypeID) ? SoldierID_CanUse[sTypeID] : 0));

			// A refused training (nonzero errorID) or a type that is not a key in SoldierID_CanUse
			// changes nothing.
			if (errorID == 0 && SoldierID_CanUse.ContainsKey(sTypeID))
			{
				// Value 1 means already trained, so only the date is refreshed; otherwise the type
				// is moved from List_Soldier_Still to List_Soldier.
				if (SoldierID_CanUse[sTypeID] == 1)	//已招募
				{
					Dictionary<string, int> soldierInfo = List_Soldier[fn_GetListPosID_Soldier(sTypeID)];
					// -1 is kept as is; any other date becomes days from today, e.g. 120 with
					// today 100 gives 20.
					soldierInfo["lastDate"] = (lastDate == -1 ? -1: lastDate - LocalTime.GetDateNum());

					if (Soldier_SetParament.self != null)
					{
						Soldier_SetParament.self.fn_UpdateItem(sTypeID);
					}
				}
				else	//已发现，未招募
				{
					foreach(Dictionary<string, int> item in List_Soldier_Still)
					{
						if (item["typeID"] == sTypeID)
						{
							List_Soldier_Still.Remove(item);
							if (StaySoldier_SetParament.self != null)
							{
								StaySoldier_SetParament.self.fn_CheckRemoveOneItem();
							}
							// SoldierID_CanUse is set to 1 so fn_HasSoldier and later replies
							// treat the type as trained.
							SoldierID_CanUse[sTypeID] = 1;
							item["canUse"] = 1;
							item["lastDate"] = (lastDate == -1 ? -1: lastDate - LocalTime.GetDateNum());
							List_Soldier.Add(item);
							if (Soldier_SetParament.self != null)
							{
								Soldier_SetParament.self.fn_AddItem();
								Soldier_SetParament.self.fn_RefurbishItems();
								Soldier_SetParament.self.fn_GotoListPos(fn_GetListPosID_Soldier(sTypeID), true); //加入后移动至相关位置 20150624
							}

							break;
						}
					}
				}
			}
		}

		//招募装备
		public void reqRecruitEquip(int equipID, int useGold)	//通过eID寻找
		{
			fn_ShowFullScreenBlack(true);
			UnityEngine.Debug.Log("租赁宝物："+useGold+"  eID:"+equipID);
			baseCall("reqRecruitEquip", equipID, useGold);
		}

		public void respRecruitEquip(int equipID, int lastDate, int num, int errorID)
		{
			fn_ShowFullScreenBlack(false);
			UnityEngine.Debug.Log("购买和租赁宝物成功："+equipID+"  lastTime:"+(lastDate-LocalTime.GetDateNum())+"  errorID:"+errorID+"  是否存在："+EquipID_CanUse.ContainsKey(equipID)+"  num:"+num);
			if (errorID == 0)
			{
				sub_respRecruitEquip(equipID, lastDate, num);

				// The list scrolls only when the panel's parent object is active.
				if (Equip_SetParament.self != null && Equip_SetParament.self.transform.parent.gameObject.activeSelf)
				{
					Equip_SetParament.self.fn_GotoListPos(fn_GetListPosID_Equip(equipID), true); //加入后移动至相关位置 20150624
				}

				if (guide == 8)
				{
					reqSetTutorialID(9);
					UI_ShowMode.self.fn_StartNewGuide();
				}
			}
			else
			{
				UnityEngine.Debug.Log("遇到错误："+errorID);
			}
		}

		private void sub_respRecruitEquip(int equipID, int lastDate, int num)
		{
			// Three cases: an owned item gains count and a new date, a waiting item becomes owned
			// with count set to num rather than added, and an unknown ID is created.
			if (EquipID_CanUse.ContainsKey(equipID))	//若EquipID_CanUse容器中有该物品即为存在，否则为不存在
			{
				if (EquipID_CanUse[equipID] == 1)	//在主列表中
				{
					Dictionary<string, int> equipInfo = List_Equip[fn_GetListPosID_Equip(equipID)];
					// Dates are kept as days from today, e.g. lastDate 130 with today 100 gives
					// 30.
					equipInfo["lastDate"] = lastDate - LocalTime.GetDateNum();
					equipInfo["num"] = equipInfo["num"] + num;

					if (Equip_SetParament.self != null)
					{
						Equip_SetParament.self.fn_UpdateItem(equipID);
					}
					fn_UpdateShopList(equipInfo);
				}
				else	//在still列表中
				{
					foreach(Dictionary<string, int> item in List_Equip_Still)
					{
						if (item["equipID"] == equipID)
						{
							Dictionary<string, int> equipInfo = fn_GetListInfo_EquipStill(equipID);
							EquipID_CanUse[equipID] = 1;
							equipInfo["canUse"] = 1;
							equipInfo["lastDate"] = lastDate - LocalTime.GetDateNum();
							equipInfo["num"] = num;

							List_Equip_Still.Remove(item);
							if (StayEquip_SetParament.self != null)
							{
								StayEquip_SetParament.self.fn_CheckRemoveOneItem();
							}
							// The entry moves from List_Equip_Still to List_Equip, the list is
							// re-sorted, and the break follows the removal so the foreach ends
							// before enumerating further.
							List_Equip.Add(item);
							fn_SortEquipList();

							if (Equip_SetParament.self != null)
							{
								Equip_SetParament.self.fn_AddItem();
								Equip_SetParament.self.fn_RefurbishItems();
							}
							fn_UpdateShopList(equipInfo);
							fn_CheckAddEquipStatus(equipID, 2);
							if (Book2_Equips.self != null)
							{
								Book2_Equips.self.fn_RefurbishItems();
							}
							break;
						}
					}
				}
			}
			else
			{
				// A relative date above 0 also registers the ID in EquipID_CanUse with 1; 0 or
				// below leaves no key.
				int tDate = lastDate - LocalTime.GetDateNum();
				fn_UpdateNewEquipOrUseItem(equipID, tDate, num);
			}

			// Refreshed in every case above.
			if (Eq_SetParament.self != null)
			{
				Eq_SetParament.self.fn_UpdateItem(equipID);
			}
		}


		private void fn_SortEquipList()
		{
			// Moves entries with IDs 32 to 35 to the front in ascending ID order while the rest
			// keep their order, e.g. 5, 33, 7, 32 becomes 32, 33, 5, 7. Only the first entry per
			// ID moves, and break ends each foreach right after its Remove.
			List<Dictionary<string, int>> front_list = new List<Dictionary<string, int>>();
			for(int i=32; i<=35; i++)
			{
				foreach(var item in List_Equip)
				{
					if (item["equipID"] == i)
					{
						UnityEngine.Debug.Log("排序物品列表："+item["equipID"]);
						front_list.Add(item);
						List_Equip.Remove(item);

						break;
					}
				}
			}
			List_Equip.InsertRange(0, front_list);
		}

		//客户端回收超时的主将、主将令 20150707
		public void onRemoveEquipInfo(int equipID)
		{
			// Only still items queue an expiry tip in this branch. Owned items are removed
			// silently. Either leaves EquipID_CanUse, so finding it again lists it as new.
			if (EquipID_CanUse.ContainsKey(equipID))	//存在宝物（静候）
			{
				UnityEngine.Debug.Log("在CanUse列表 onRemoveEquipInfo:"+equipID);
				// Owned items go through Sub_RemoveEquipList; waiting items leave List_Equip_Still
				// and queue a STILLEQUIPS tip.
				if (EquipID_CanUse[equipID] == 1)	//已拥有
				{
					Sub_RemoveEquipList(equipID);
				}
				else	//未拥有（静候）
				{
					foreach(var item in List_Equip_Still)
					{
						if (item["equipID"] == equipID)
						{
							List_Equip_Still.Remove(item);
							if (StayEquip_SetParament.self != null) //已生成寻将界面，回收界面项 20150706  
							{
								StayEquip_SetParament.self.fn_CheckRemoveOneItem();
							}
							fn_AddTimeEndTips("STILLEQUIPS", equipID);
							if (UI_ShowMode.self != null)
							{
								UI_ShowMode.self.fn_WaitOpenTipsSequence();
							}
							break;
						}
					}
				}
				// The key is dropped in both branches, so a later find of this ID counts as new.
				EquipID_CanUse.Remove(equipID);
			}
			else
			{
				UnityEngine.Debug.Log("移除物品："+equipID);
				// Reached for IDs absent from EquipID_CanUse, such as counted items added with
				// date 0; a USEEQUIPS tip is queued only for IDs 31 or below.
				Sub_RemoveEquipList(equipID);

				if (equipID <= 31) //兵法书、 仁神书、 升级书、主将令   20150808
				{
					fn_AddTimeEndTips("USEEQUIPS", equipID);
					if (UI_ShowMode.self != null)
					{
						UI_ShowMode.self.fn_WaitOpenTipsSequence();
					}
				}
			}
		}
		private void Sub_RemoveEquipList(int equipID)
		{
			foreach(Dictionary<string, int> item in List_Equip)
			{
				if (item["equipID"] == equipID)
				{
					// When the table's useId column reads "0", the count and date are zeroed and
					// the shop and Eq panel refreshed before the entry leaves the list.
					string t_useID = JSonLoader.self.GetTableInfo( JSonLoader.self.HeroEquipList, equipID, "useId").ToString();
					if (t_useID == "0")	//可叠加物品，清空物品装备库数据
					{
						item["lastDate"] = 0;
						item["num"] = 0;
						fn_UpdateShopList(item);
						if (Eq_SetParament.self != null)
						{
							Eq_SetParament.self.fn_UpdateItem(equipID);
						}	
					}
					// The entry is removed whatever useId holds; break follows so the foreach
					// stops after the change.
					List_Equip.Remove(item); //移除位置
					if (Equip_SetParament.self != null)
					{
						Equip_SetParament.self.fn_CheckRemoveOneItem();
					}
					break;
				}
			}
		}

		public void reqExchangeCoin(int GoldNum)
		{
			baseCall("reqExchangeCoin", GoldNum);
			// isWaitingReq is set only after the call has been sent.
			isWaitingReq = true;
		}
	}
}
