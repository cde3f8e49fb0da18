using System.Collections.Generic;
using UnityEngine;
using System;


/***************************************
 * KBEngine服务端的Avatar会映射到这里	*
 **************************************/
using System.Runtime.CompilerServices;
using LitJson;

namespace KBEngine
{
    public partial class Avatar : KBEngine.GameObject
    {
        /////////////////诗集//////////////////////////////////////////////

        public bool fn_SetPoetryItem(int poetryType, int poetryClass, int poetryNum)
        {
            bool isAdd = true;

            // Looks up the entry matching both type and class. An existing entry only has its
            // count raised, and the method returns false. A miss appends a new {type, class, num}
            // dictionary to List_Poetrys and returns true.
            Dictionary<string, int> poetry = fn_FindPoetryItem(poetryType, poetryClass);
            if(poetry != null)
            {               
                poetry["num"] += poetryNum;
                isAdd = false;
                Debug.Log("更改 " + poetryType + " 系诗集数量：" + poetryNum);
            }
            else
            {
                //新增诗集
                Dictionary<string, int> newPoetry = new Dictionary<string, int>();
                newPoetry.Add("type",poetryType);
                newPoetry.Add("class", poetryClass);
                newPoetry.Add("num", poetryNum);
                List_Poetrys.Add(newPoetry);
                Debug.Log("增加 " + poetryType + " 系诗集：" + poetryClass + "  num:"+poetryNum);
            }
            return isAdd;
        }
        public void onPoetryRemove(int poetryType, int poetryClass, int removeNum)
        {
            Debug.Log("onPoetryRemove:" + poetryType + "  " + poetryClass + "  " + removeNum);
            // Counts are decreased in place. Once a count reaches zero or below, the entry is
            // dropped from List_Poetrys. Example: num 3 minus removeNum 5 gives -2, so the entry
            // is removed. An unknown type/class pair is ignored.
            Dictionary<string , int> poetry = fn_FindPoetryItem(poetryType, poetryClass);
            if (poetry != null)
            {
                poetry["num"] -= removeNum;
                if (poetry["num"] <= 0)
                {
                    List_Poetrys.Remove(poetry);
                    // The poetry panel is told to recheck its items only when its singleton
                    // reference tests true.
                    if(Poetrys_SetParament.self)
                    Poetrys_SetParament.self.fn_CheckRemoveOneItem();
                }
            }
        }

        //////////////////////////////////////////////////////////////////////
        //迷途幻镜//
        //地牢基础地图//S
        public void onSendIllusoryTemplate(int MapType, int Battles, int Boxs, int Mystery, int Inn, int HotSpring,int GodType = 0)
        {
            Debug.Log("#收到创建地图参数！  MapType:" + MapType + "  Battles:" + Battles + "  Boxs:" + Boxs + "  Mystery:" + Mystery + "  Inn:" + Inn + "  HotSpring:" + HotSpring + "  GodType:" + GodType);
            // Slots 0 to 6 of MapParamArray hold, in order, map type, battles, boxes, mystery
            // rooms, inns, hot springs and god type, so the array needs at least seven entries;
            // reqIllusoryRefresh allocates seven.
            MapParamArray[0] = MapType;
            MapParamArray[1] = Battles;
            MapParamArray[2] = Boxs;
            MapParamArray[3] = Mystery;
            MapParamArray[4] = Inn;
            MapParamArray[5] = HotSpring;
            MapParamArray[6] = GodType;
            // A template starts a new map, so any previous node list is replaced by an empty one.
            MapList = new List<object>();
        }
        public void onSendIllusoryDataList(int MapType, Dictionary<string, object> ILLUSORY_DATA_LIST,int GodType = 0)
        {
            // Only map type and god type are overwritten here; slots 1 to 5 keep whatever the last
            // template set.
            MapParamArray[0] = MapType;
            MapParamArray[6] = GodType;
            // The server wraps the node list in a dictionary under "values". MapList keeps that
            // same list object, so later isOpen and view edits change the received data. An empty
            // list means the client has to generate the map itself.
            MapList = (List<object>)ILLUSORY_DATA_LIST["values"];
            Debug.Log("#1 收到PVE地图数据：" + MapList.Count + "  MapType:" + MapType+"  GodType:"+GodType);
            if (MapList.Count == 0)
            {
                Debug.Log("需要客户端生成地图！");
            }
            else
            {
                Debug.Log("读取原有地图！");
            }
            string levelsLog = "levels:";
            // Each node must carry an int "id"; this loop only builds a log line.
            for (int i = 0; i < MapList.Count; i++)
            {
                Dictionary<string, object> dict = (Dictionary<string, object>)MapList[i];
                levelsLog += "  " + dict["id"];
            }
            Debug.Log(levelsLog);
        }
        public void onSendIllusoryItemList(Dictionary<string, object> ILILLUSORY_ITEM_LIST)
        {
            // Replaces the whole item list, and the map view reloads its item display from it when
            // that view exists.
            ItemsList = (List<object>)ILILLUSORY_ITEM_LIST["values"];
            Debug.Log("#2 收到物品数据：" + ItemsList.Count);
            if (RandomMap.self)
            {
                RandomMap.self.fn_ResetItemsData();
            }
        }
        public void fn_GetItems()
        {
            // Pushes every stored item count to the map view and then refreshes the blood display.
            // RandomMap.self is not checked here, so it must exist.
            foreach (Dictionary<string, object> dict in ItemsList)
            {
                RandomMap.self.fn_SetItem((int)dict["id"], (int)dict["num"],true);
            }
            RandomMap.self.fn_SetBloodState();
        }
        public int fn_GetItemNum(int itemID)
        {
            // Linear search by id; an item never received counts as 0.
            foreach (Dictionary<string, object> dict in ItemsList)
            {
                if ((int)dict["id"] == itemID)
                {
                    return (int)dict["num"];
                }
            }
            return 0;
        }
        public void fn_SetItemNum(int itemID, int num)
        {
            // Overwrites the first item with this id. When no item matches, a new {id, num} entry
            // is appended, so ItemsList must already be set.
            foreach (Dictionary<string, object> dict in ItemsList)
            {
                if ((int)dict["id"] == itemID)
                {
                    dict["num"] = num;
                    return;
                }
            }
            //新增一个物品
            Dictionary<string, object> newItem = new Dictionary<string, object>();
            newItem.Add("id", itemID);
            newItem.Add("num", num);
            ItemsList.Add(newItem);
        }
        public void onSendIllusoryBattleDataList(Dictionary<string, object> ILLUSORY_BATTLE_DATA)
        {
            // BATTLES keeps the battle definitions that fn_GetBattleConfig searches later; each
            // definition is logged key by key.
            BATTLES = (List<object>)ILLUSORY_BATTLE_DATA["values"];
            Debug.Log("#3 收到战场数据：" + BATTLES.Count);
            foreach (Dictionary<string, object> dict in BATTLES)
            {
                string battleLog = string.Empty;
                foreach (KeyValuePair<string, object> keyInfo in dict)
                {
                    battleLog += keyInfo.Key + "  " + keyInfo.Value + "  ";
                }
                Debug.Log(battleLog);
            }
        }
        public string[] fn_GetBattleConfig(int id)
        {
            // Result layout: [0] localized hero name, [1] hero HP as text, [2] space-separated
            // localized soldier names, [3] localized equipment name or the None text. If no battle
            // has this id, all four slots stay null.
            string[] battleInfo = new string[4];
            foreach (Dictionary<string, object> dict in BATTLES)
            {
                if ((int)dict["id"] == id)
                {
                    string soldiersLS = string.Empty;
                    // The first three soldier slots are always read. Slot 4 is added only when it
                    // is positive, and slot 5 only when slot 4 was added as well. Example:
                    // soldierID4 = 0 and soldierID5 = 12 yields just three names. The fifth name
                    // gets no trailing space.
                    soldiersLS = soldiersLS + Localization.Get(JSonLoader.self.GetTableInfo(JSonLoader.self.HeroSoldierList, (int)dict["soldierID1"], "simName").ToString()) + " ";
                    soldiersLS = soldiersLS + Localization.Get(JSonLoader.self.GetTableInfo(JSonLoader.self.HeroSoldierList, (int)dict["soldierID2"], "simName").ToString()) + " ";
                    soldiersLS = soldiersLS + Localization.Get(JSonLoader.self.GetTableInfo(JSonLoader.self.HeroSoldierList, (int)dict["soldierID3"], "simName").ToString()) + " ";
                    if ((int)dict["soldierID4"] > 0)
                    {
                        soldiersLS = soldiersLS + Localization.Get(JSonLoader.self.GetTableInfo(JSonLoader.self.HeroSoldierList, (int)dict["soldierID4"], "simName").ToString()) + " ";
                        if ((int)dict["soldierID5"] > 0)
                        {
                            soldiersLS = soldiersLS + Localization.Get(JSonLoader.self.GetTableInfo(JSonLoader.self.HeroSoldierList, (int)dict["soldierID5"], "simName").ToString()) + string.Empty;
                        }
                    }
                    // Hero and equipment names come from the JSON tables as localization keys and
                    // are localized only when written into the result.
                    string heroName = JSonLoader.self.GetTableInfo(JSonLoader.self.HeroSkillList, (int)dict["heroID"], "heroName").ToString();
                    string heroHP = dict["hp"].ToString();
                    string baozhu = string.Empty;
                    if ((int)dict["equipID"] > 0)
                    {
                        baozhu = JSonLoader.self.GetTableInfo(JSonLoader.self.HeroEquipList, (int)dict["equipID"], "equipName").ToString();
                    }

                    battleInfo[0] = Localization.Get(heroName);
                    battleInfo[1] = heroHP;
                    battleInfo[2] = soldiersLS;
                    // An equipID of zero or less leaves baozhu empty, which selects the
                    // IDS_GENERAL_None key instead.
                    battleInfo[3] = Localization.Get(baozhu != string.Empty ? baozhu : "IDS_GENERAL_None");
                    return battleInfo;
                }
            }
            return battleInfo;
        }
        public void reqSetIllusoryDataList(List<object> mapList)
        {
            Debug.Log("请求存储地图数据  reqSetIllusoryDataList：" + mapList.Count);
            // The local map is replaced before sending. The list is wrapped under "values", the
            // same shape onSendIllusoryDataList reads back.
            MapList = mapList;
            Dictionary<string, object> illusoryDataList = new Dictionary<string, object>();
            illusoryDataList.Add("values", mapList);
            baseCall("reqSetIllusoryDataList", illusoryDataList);
        }
        public void respSetIllusoryDataList(int erroCode)  //随机地图key重复报错，基础地图不应该重新创建。
        {
            // Code 1 means the server kept the earlier map, so the client keeps using its data;
            // any other code counts as success.
            if (erroCode == 1)
            {
                Debug.Log("需要继续之前的数据，不可新建");
                return;
            }
            Debug.Log("新建地图成功");
        }
        public void reqEnterIllusoryBattle(int id, int spID)
        {
            // SpID is stored before either path, so the chosen effect is kept even when no server
            // request follows.
            SpID = spID;
            Debug.Log("请求进入战场" + id+ "  效果："+spID);
            // On the tutorial map the level is entered locally and the server is not contacted.
            if (RandomMap.self.Tut_Ill)
            {
                TutorialLevel.self.fn_EntryLevel(id);
            }
            else
            {
                TutorialLevel.self.fn_SetCurLevel(id);
                // The current level is set first. A node already marked open is then reported as
                // passed, and no request is sent.
                if (fn_isLevelDone(id))
                {
                    DnyamicInfoManager.self.fn_AddShowDnyInfo(Localization.Get("IDS_DNYINFO_LevelEarlyPass"));
                    return;
                }
                baseCall("reqEnterIllusoryBattle", id, spID);
            }
        }
        public void respEnterIllusoryBattle(int errorCode)
        {
            if (errorCode == 5 )   //5：免战休息，进入战场出错(ERR_SPACE_PVE_INBATTLE)
            {
                RandomMap.self.fn_OpenBattleAffectFrame(false);
                DnyamicInfoManager.self.fn_AddShowDnyInfo(Localization.Get("IDS_DNYINFO_NoInBattle5"));
            }
            else if(errorCode > 0)
            {
                // Codes 5 and every other positive code both close the effect frame; only the
                // message differs. Zero or negative codes only log.
                RandomMap.self.fn_OpenBattleAffectFrame(false); 
                DnyamicInfoManager.self.fn_AddShowDnyInfo(Localization.Get("IDS_DNYINFO_NoInBattle"));
            }
            Debug.Log("返回进入战场 errorCode:" + errorCode);
        }
        public void onIllusoryBattleResult(int id, int open, int stamina, int addExp, int newLv)
        {
            Debug.Log("onIllusoryBattleResult: "+id +"  open:"+ open + "  stamina:" + stamina + "  addExp："+addExp + "  newLv：" + newLv);
            //更新迷途角色耐力值
            Dictionary<string, int> heroInfo = fn_GetListInfo_Hero(CurHeroID_Base);
            // The old stats are read before anything is updated, because they feed both the
            // stamina delta and the exp animation.
            int oldStamina = heroInfo["Stamina"];
            int oldHeroHP = heroInfo["HeroHp"];
            // The stamina change is passed, not the new value: old 5 and new 3 give -2. HP is
            // written back unchanged through oldHeroHP.
            IllusoryBattle.self.fn_SetParament_StaminaHP(stamina - oldStamina, 0); 
            fn_SetAvatar_isOpen(id,open);
            fn_SetCurHeroStaminaHp(stamina,oldHeroHP);
            //增加经验值
            int oldExp = heroInfo["Exp"];
            int oldLV = heroInfo["Level"];
            // Exp is kept on a 0 to 99 scale: old 80 plus 50 gives 30. The level always comes from
            // the server's newLv, not from this sum.
            int newExp = (oldExp + addExp) % 100;
            int levelUpGrid = newLv - oldLV;
            // Without a level change, the bar animates from oldExp to newExp. With one,
            // LevelUpInfo records hero, old level and new level, and the bar fills to 100 at the
            // old level before continuing to newExp at newLv.
            if(levelUpGrid == 0)
            {
                Debug.Log("增加经验值(迷途)：  oldExp:" + oldExp + "  newExp:" + newExp + "  oldLV:" + oldLV);
                IllusoryBattle.self.fn_SetExpParament(oldExp,newExp,oldLV,0,0);
            }
            else
            {
                Debug.Log("增加经验值升级(迷途)：  oldExp:" + oldExp + "  newExp:" + newExp + "  oldLV:" + oldLV);
                LevelUpInfo = new int[] { CurHeroID_Base, oldLV, newLv };
                IllusoryBattle.self.fn_SetExpParament(oldExp, 100, oldLV, newExp, newLv);
            }
            // The hero dictionary is updated only after the animation parameters were built from
            // the old values.
            heroInfo["Exp"] = newExp;
            heroInfo["Level"] = newLv;
            // Clearing isLoadedBattle lets fn_SetBattleInfos set up the battle background again on
            // a later reconnect.
            inBattle = false;
            isLoadedBattle = false;
            // A surrender has already shown the result (HeroTalk.Click_ExitButton); an opened icon is a win.
            if (!isSurrender)
                IllusoryBattle.self.shell_ShowResult_Illusory(open == 1 ? playerScript : playerScript.oppScript);
        }
        public void reqIllusoryOpenBox(int boxID,int itemID)
        {
            Debug.Log("请求打开宝箱：" + boxID +"  itemID:" + itemID);
            baseCall("reqIllusoryOpenBox", boxID,itemID);
        }
        public void respIllusoryOpenBox(int boxID, int itemID,int addNum)
        {
            Debug.Log("收到宝箱回复：" + boxID + "  itemID:" + itemID + "  addNum:" + addNum);
            // The box node is marked open even when it yields nothing (itemID 0).
            fn_SetAvatar_isOpen(boxID, 1);
            if(itemID == 0)
            {
                return;
            }
            // Item ids are 1-based, so ItemNameKey[itemID - 1] gives the name key. In the
            // template, xxx becomes the count and yyy the item name.
            RandomMap.self.fn_OpenFrame_Tips(Localization.Get("IDS_OPENFRAME_BoxItem").Replace("xxx", addNum.ToString()).Replace("yyy", Localization.Get(RandomMap.self.ItemNameKey[itemID - 1])), null);
            Sub_SetOpenBoxAndMystery(boxID, itemID,addNum);
        }
        public void reqIllusoryOpenMystery(int mystID, int rotatePosID)
        {
            //mystID 秘屋象限ID
            //rotatePosID 代入公式的参数
            Debug.Log("请求打开秘屋：" + mystID + "  rotatePosID:" + rotatePosID);
            baseCall("reqIllusoryOpenMystery", mystID, rotatePosID);
        }
        public void respIllusoryOpenMystery(int mystID, int itemID,int addNum)
        {
            Debug.Log("收到秘屋回复：" + mystID + "  itemID:" + itemID + "  num:" + addNum);
            // Same flow as boxes, except that ids 7 and 8 change the HP cap: they only show their
            // tip and return before any item is added.
            fn_SetAvatar_isOpen(mystID, 1);
            if (itemID == 0)
            {
                return;
            }
            if (itemID == 7) //增加血上限
            {
                RandomMap.self.fn_OpenFrame_Tips(Localization.Get("IDS_OPENFRAME_RoomHpUp").Replace("xxx", addNum.ToString()), null);
                return;
            }
            else if (itemID == 8)  //减少血上限
            {
                RandomMap.self.fn_OpenFrame_Tips(Localization.Get("IDS_OPENFRAME_RoomHpDn").Replace("xxx",addNum.ToString()), null);
                return;
            }
            else
            {
                RandomMap.self.fn_OpenFrame_Tips(Localization.Get("IDS_OPENFRAME_BoxItem").Replace("xxx", addNum.ToString()).Replace("yyy", Localization.Get(RandomMap.self.ItemNameKey[itemID - 1])), null);
            }

            // Only regular items reach this line.
            Sub_SetOpenBoxAndMystery(mystID, itemID, addNum);
        }
        private void Sub_SetOpenBoxAndMystery(int ID,int itemID, int addNum)
        {
            // Adds addNum of the item to the map view with the false flag, whereas stored counts
            // in fn_GetItems use true. Callers already return on itemID 0, so only a negative id
            // reaches the failure log.
            if (itemID > 0)
            {
                RandomMap.self.fn_SetItem(itemID, addNum,false);
            }
            else
            {
                Debug.Log("打开失败！");
            }
        }
        public void reqUseHotSpring(int id)
        {
            Debug.Log("请求使用温泉  " + id);
            baseCall("reqUseHotSpring", id);
        }
        public void respUseHotSpring(int id, int errorCode)
        {
            Debug.Log("接收使用温泉");
            // Codes 1 and 2 only log. The spring node is marked open and the tip is shown only on
            // success.
            if(errorCode == 1)
            {
                Debug.Log("类型发送错误！");
                return;
            }
            if(errorCode == 2)
            {
                Debug.Log("温泉已被使用过！");
                return;
            }
            fn_SetAvatar_isOpen(id, 1);
            RandomMap.self.fn_OpenFrame_Tips(Localization.Get("IDS_OPENFRAME_UseSpring"),null);
        }
        public void reqTakeReset()
        {
            Debug.Log("请求内务休息");
            baseCall("reqTakeReset");
        }
        public void respTakeReset(int Sta, int errorCode)
        {
            Debug.Log("接收内务休息 Sta：" + Sta + "  errorCode:" + errorCode);
            // The hero name is looked up first because both the stamina-full tip and the success
            // tip insert it.
            string heroName = JSonLoader.self.GetTableInfo(JSonLoader.self.HeroSkillList, CurHeroID_Base, "heroName").ToString();
            if (errorCode == 1)
            {
                Debug.Log("耐力满值！");
                RandomMap.self.fn_OpenFrame_Tips(Localization.Get("IDS_OPENFRAME_NotSleep").Replace("xxx", Localization.Get(heroName)), null);
                return;
            }
            if(errorCode == 2)
            {
                DnyamicInfoManager.self.fn_AddShowDnyInfo(Localization.Get("IDS_DNYINFO_InnNoUse"));
                return;
            }
            // On success, Sta is shown in the tip and the sleep animation starts.
            RandomMap.self.fn_OpenFrame_Tips(Localization.Get("IDS_OPENFRAME_Sleep").Replace("xxx", Localization.Get(heroName)).Replace("yyy",Sta.ToString()), null);
            Sleep.self.fn_StartShowSleep();
        }
        public void reqUseInn(int id)
        {
            Debug.Log("请求使用客栈");
            baseCall("reqUseInn",id);
        }
        public void respUseInn(int id,int hp, int errorCode)
        {
            Debug.Log("接收使用客栈  "+errorCode);
            string heroName = JSonLoader.self.GetTableInfo(JSonLoader.self.HeroSkillList, CurHeroID_Base, "heroName").ToString();
            // Code 1 (HP already full) and code 2 show short messages. Otherwise the tip shows the
            // localized hero name followed by the restored hp.
            if (errorCode == 1)
            {
                Debug.Log("血量充足不需要休息！");
                DnyamicInfoManager.self.fn_AddShowDnyInfo(Localization.Get("IDS_DNYINFO_InnNoSleep"));
                return;
            }
            if(errorCode == 2)
            {
                DnyamicInfoManager.self.fn_AddShowDnyInfo(Localization.Get("IDS_DNYINFO_InnNoUse"));
                return;
            }
            RandomMap.self.fn_OpenFrame_Tips(Localization.Get(heroName) + Localization.Get("IDS_OPENFRAME_IllSleep").Replace("xxx", hp.ToString()), null);
        }
        public void reqIllusoryUseItem(int itemID,int battleID)
        {
            Debug.Log("请求使用物品：" + itemID +"  battleID:" + battleID );
            baseCall("reqIllusoryUseItem", itemID, battleID);
        }
        public void respIllusoryUseItem(int itemID, int battleID,int errorCode,int itemCount)
        {
            Debug.Log("收到使用物品：" + itemID + "  battleID:" + battleID + "  errorCode:" + errorCode + "  itemCount:"+ itemCount);
            // Any positive code aborts without changing items; code 3 (HP full) is only logged.
            if (errorCode > 0)
            {
                if(errorCode == 3)  //圣水已满
                {
                    Debug.Log("当前血量满值");
                }
                return;
            }
            // Item 3 sets the revive flag, and item 5 marks the battle node battleID as open.
            if(itemID == 3)  //复活类道具
            {
                usedRevive = true;
            }
            else if(itemID == 5) //驱祟印
            {
                fn_SetAvatar_isOpen(battleID, 1);
            }
            // itemCount is passed with the true flag, the same flag fn_GetItems uses for stored
            // counts, and fn_UsedItem is called afterwards.
            RandomMap.self.fn_SetItem(itemID, itemCount,true);
            RandomMap.self.fn_UsedItem(itemID);
        }
        private void fn_SetAvatar_isOpen(int id, int open)
        {
            // Updates only the first node with this id and refreshes its icon when the map view
            // exists; an unknown id changes nothing. Ids must be boxed ints, or the cast throws.
            for (int i = 0; i < MapList.Count; i++)
            {
                Dictionary<string, object> dict = (Dictionary<string, object>)MapList[i];
                if ((int)dict["id"] == id)
                {
                    dict["isOpen"] = open;
                    Debug.Log("fn_SetAvatar_isOpen - open:" + open + "  RandomMap:" + RandomMap.self);
                    if (RandomMap.self)
                    {
                        RandomMap.self.fn_SetIconOpen(id, open == 1);
                    }
                    return;
                }
            }
        }
        public void fn_SetView(int id,int view)
        {
            for (int i = 0; i < MapList.Count; i++)
            {
                Dictionary<string, object> dict = (Dictionary<string, object>)MapList[i];
                if ((int)dict["id"] == id)
                {
                    // Only the stored view flag changes; no icon is refreshed here.
                    dict["view"] = view;
                    return;
                }
            }
        }
        private bool fn_isLevelDone(int id)
        {
            // Every node is scanned, so with duplicate ids the level counts as done if any copy is
            // open. Each node needs an int isOpen, or the cast throws.
            foreach (Dictionary<string, object> dict in MapList)
            {
                if ((int)dict["id"] == id)
                {
                    if ((int)dict["isOpen"] == 1) //可能服务端计算地图重叠
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        public bool fn_isLevelView(int id)
        {
            // Same full scan as fn_isLevelDone, but it tests the view flag instead of isOpen.
            foreach (Dictionary<string, object> dict in MapList)
            {
                if ((int)dict["id"] == id)
                {
                    if ((int)dict["view"] == 1) //可能服务端计算地图重叠
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        public bool fn_isMapDone()
        {
            bool hasEndBattle = false;
            // The map counts as done only when an AwardBox node is open. A map with no AwardBox,
            // or with none open, returns false.
            foreach(Dictionary<string,object> dict in MapList)
            {
                if((int)dict["iconType"] == (int)IconParam.IconType.AwardBox)
                {
                    hasEndBattle = true;
                    Debug.Log("hasEndBattle:"+ hasEndBattle + "  isOpen:" + ((int)dict["isOpen"] == 1));
                    if ((int)dict["isOpen"] == 1)
                    {
                        return true;
                    }  
                }
            }
            if (!hasEndBattle)
            {
                //服务端地图生成计算结果是没有终末战场
                return false;
            }
            return false;
        }
        public int fn_GetIllusoryHP()
        {
            // Reads illusoryHP from the avatar held by UI.inst rather than from this instance.
            return (int)UI.inst.AVATAR.getDefinedProperty("illusoryHP");
        } 
        //金板刷新
        public void reqIllusoryRecovery()
        {
            Debug.Log("请求金板复活");
            // Gold is checked locally first; with none, the request is never sent.
            if((int)getDefinedProperty("gold")<= 0)
            {
                DnyamicInfoManager.self.fn_AddShowDnyInfo(Localization.Get("IDS_DNYINFO_NoGoldRefresh"));
                return;
            }
            baseCall("reqIllusoryRecovery");
            
        }
        public void respIllusoryRecovery(int errorCode)
        {
            Debug.Log("回应金板复活");
            // Code 1 means the hero is not dead, and code 2 is the server's own no-gold reply.
            // Success reloads the Illusory scene.
            if(errorCode == 1)
            {
                Debug.Log("你还活着！");
                return;
            }
            if(errorCode == 2)
            {
                DnyamicInfoManager.self.fn_AddShowDnyInfo(Localization.Get("IDS_DNYINFO_NoGoldRefresh"));
                return;
            }
            Debug.Log("成功复活！");
            UI_ShowMode.self.fn_SwitchUIScene( UI_ShowMode.SwitchedScene.M_Illusory, false);
        }
        //重生刷新
        public void reqIllusoryRefresh()
        {
            Debug.Log("胜利后请求金板刷新");
            // The local map parameters and nodes are cleared before the gold check, so even a
            // refused request leaves them empty until new map data arrives.
            MapParamArray = new int[7];
            MapList = new List<object>();
            if ((int)getDefinedProperty("gold") <= 0)
            {
                DnyamicInfoManager.self.fn_AddShowDnyInfo(Localization.Get("IDS_DNYINFO_NoGoldRefresh"));
                return;
            }
            baseCall("reqIllusoryRefresh");
            
        }
        public void respIllusoryRefresh(int errorCode)
        {
            Debug.Log("回应金板刷新");
            // Code 1 means the battle has not ended, and code 2 repeats the no-gold message;
            // success reloads the Illusory scene.
            if (errorCode == 1)
            {
                Debug.Log("战场还没结束！");
                return;
            }
            if (errorCode == 2)
            {
                DnyamicInfoManager.self.fn_AddShowDnyInfo(Localization.Get("IDS_DNYINFO_NoGoldRefresh"));
                return;
            }
            Debug.Log("成功刷新！");
            UI_ShowMode.self.fn_SwitchUIScene( UI_ShowMode.SwitchedScene.M_Illusory, false);
        }
        //奖励
        public void onIllusoryAward(int awardType, int awardID,int lastDate,int num,int errorID)
        {
            Debug.Log("迷途幻境奖励  awardType：" + awardType + "  awardID:" + awardID + "  lastTime:"+(lastDate - LocalTime.GetDateNum()) + "  num:"+ num + "  errorID:"+ errorID);
            // Only errorID 0 grants anything. Types above 1 first go through sub_respRecruitEquip
            // with lastDate, then every valid type shows its frame. The log prints lastDate minus
            // the current date number.
            if (errorID == 0)
            {
                if (awardType > 1)
                {
                    sub_respRecruitEquip(awardID, lastDate, num);
                }
                open_IllusoryAward(awardType, awardID, num);
            }
            else
            {
                Debug.Log("遇到错误：" + errorID);
            }
        }
        public void open_IllusoryAward(int awardType, int awardID, int num)
        {
            // The node currently selected in RandomMap is marked open before the award is shown.
            fn_SetAvatar_isOpen(RandomMap.self.CurIconID, 1);
            // Types: 0 copper, 1 map-complete text from the IllusoryJson row whose MapType equals
            // awardID, 2 equipment name, 3 item count, 4 special count. Any other type only marks
            // the node.
            switch (awardType)
            {
                case 0:
                    RandomMap.self.fn_OpenFrame_Award(Localization.Get("IDS_OPENFRAME_AwardCopper").Replace("xxx",num.ToString()));
                    break;
                case 1:                                                              //游戏达成奖励
                    JsonData mapTypeRow = JSonLoader.self.GetTableRow_ByValue(JSonLoader.self.IllusoryJson, "MapType", awardID.ToString());
                    string doneContent = mapTypeRow["DoneContent"].ToString();
                    RandomMap.self.fn_OpenFrame_Award(Localization.Get(doneContent));
                    break;
                case 2:                                                               //武器
                    string name = JSonLoader.self.GetTableInfo(JSonLoader.self.HeroEquipList, awardID, "equipName").ToString();
                    RandomMap.self.fn_OpenFrame_Award(Localization.Get("IDS_OPENFRAME_AwardEquip").Replace("xxx",Localization.Get(name)));
                    break;
                case 3:                                                              //道具
                    RandomMap.self.fn_OpenFrame_Award(Localization.Get("IDS_OPENFRAME_AwardRenShen").Replace("xxx",num.ToString()));
                    break;
                case 4:                                     //特殊次数
                    RandomMap.self.fn_OpenFrame_Award(Localization.Get("IDS_OPENFRAME_AwardTanChaLing").Replace("xxx", num.ToString()));
                    break;
            }
        }
        //战场重连接-S
        public void reqBattleInfo()
        {
            Debug.Log("请求战斗信息  reqBattleInfo inBattle:"+ inBattle);
            // Sent to the cell side with argument 1; the reply arrives in respBattleInfo.
            cellCall("reqBattleInfo",1);
        }
        public void respBattleInfo(Dictionary<string, object> BATTLE_INFOS, int normal_reConnect)
        {
            Debug.Log("收到respBattleInfo：" + BATTLE_INFOS.Count + "  normal_reConnect:" + normal_reConnect);
            // Only stores the snapshot and the reconnect kind. fn_SetBattleInfos applies them
            // later and must run after this.
            DB_BATTLE_INFOS = BATTLE_INFOS;
            Normal_ReConnect = normal_reConnect;
            UI.inst.startRelogin = false;
        }
        public void fn_SetBattleInfos()
        {
            // Expects space, player1 and player2 keys. The snapshot is replaced by an empty
            // dictionary at the end, so a second call without a fresh respBattleInfo throws on
            // these lookups.
            Dictionary<string, object> space = (Dictionary<string, object>)DB_BATTLE_INFOS["space"];
            Dictionary<string, object> player1 = (Dictionary<string, object>)DB_BATTLE_INFOS["player1"];
            Dictionary<string, object> player2 = (Dictionary<string, object>)DB_BATTLE_INFOS["player2"];

            int player1AvatarID = (int)player1["avatarID"];
            int spaceType = (int)space["spaceType"];;            
            int roundNum = (int)space["roundNum"];
            int actionAvatarID = (int)space["actionAvatarID"];
            int redRound = (int)space["redRound"];
            int dec = (int)space["dec"];
            RedRound1 = redRound;
            Dec1 = dec;
            int mapID = (int)space["mapID"];
            int musicID = (int)space["musicID"];
            BG_BGM bg = World.self.bg_bgm;
            // Battlefield and music are set only when the background object exists and the battle
            // scene is not loaded yet. Arena space type 4 always uses land map 1; other types use
            // mapID.
            if (bg && !isLoadedBattle) //战斗重新加载未完成的重联
            {
                if (spaceType == 4) //竞技场
                {
                    World.self.bg_bgm.fn_SetBattleLandMap(1);
                    World.self.bg_bgm.fn_SetBattleBGM(musicID);
                }
                else
                {
                    World.self.bg_bgm.fn_SetBattleLandMap(mapID);
                    World.self.bg_bgm.fn_SetBattleBGM(musicID);
                }
                bg.fn_PlayBattleBGM();
            }
            
            Debug.Log("处理respBattleInfo：  roundNum:"+ roundNum + "  actionAvatarID:" + actionAvatarID+"  bg_bgm:"+bg);
            //解算出你是谁，优化代码方向应该在服务端
            if (id == player1AvatarID)
            {
                // This avatar is player1 when its id matches. Its own data goes to this avatar and
                // the other side's to the opponent avatar. Soldier state is applied to both sides
                // before either hero, and both get the same actionAvatarID and roundNum.
                fn_SetPlayerBattle(player1);

                playerScript.oppScript.AVATAR.fn_SetPlayerBattle(player2);

                fn_SetPlayerHero(player1,actionAvatarID,roundNum);
                playerScript.oppScript.AVATAR.fn_SetPlayerHero(player2,actionAvatarID,roundNum);
            }
            else
            {
                fn_SetPlayerBattle(player2);

                playerScript.oppScript.AVATAR.fn_SetPlayerBattle(player1);

                fn_SetPlayerHero(player2,actionAvatarID,roundNum);
                playerScript.oppScript.AVATAR.fn_SetPlayerHero(player1,actionAvatarID,roundNum);
            }
            // Clearing the snapshot means it is applied only once.
            DB_BATTLE_INFOS = new Dictionary<string, object>();
        }
        public void fn_SetPlayerBattle(Dictionary<string, object> player)
        {
            // Name of the avatar whose side is being rebuilt, used only in the logs.
            avatarName = getDefinedProperty("name").ToString();
            //角色增加兵单位
            List<object> soldierInfoList = (List<object>)((Dictionary<string, object>)player["soldiersInfoList"])["values"]; //脚底的兵            
            // soldiersInfoList, barrackInfoList and teamsInfoList arrive wrapped under "values";
            // enrageList and reserveList are plain lists.
            List<object> barrackList = (List<object>)((Dictionary<string, object>)player["barrackInfoList"])["values"]; //回合开始时自动上场的兵
            List<object> enrageList = (List<object>)player["enrageList"]; //激怒的兵
            List<object> teamsInfoList = (List<object>)((Dictionary<string, object>)player["teamsInfoList"])["values"];
            List<object> reserveList = (List<object>)player["reserveList"];
            Dictionary<string, object> baozhuInfo = (Dictionary<string, object>)player["equipInfo"];
            Debug.Log("-SetDB: " + avatarName + "  soldiersInfoList:" + soldierInfoList.Count + "  enrageList:" + enrageList.Count + "  teamsInfoList:" + teamsInfoList.Count + "  barrackInfoList:" + barrackList.Count);
            
            // Reserve ids are copied into a fresh SoldierLibraryID list before it is handed to the
            // player script.
            SoldierLibraryID = new List<int>();
            foreach(int soldierID in reserveList)
            {
                SoldierLibraryID.Add(soldierID);
            }
            playerScript.fn_SetSoldierLibrary(SoldierLibraryID);

            // Soldiers are placed before enrage effects and teams are applied, because both look
            // soldiers up in SoldiersSets and skip any id not present.
            playerScript.fn_InitSoldiers(soldierInfoList);

            playerScript.fn_ResetBarrack(barrackList);

            foreach (int id in enrageList)
            {
                if (!playerScript.SoldiersSets.ContainsKey(id))
                {
                    continue;
                }
                playerScript.SoldiersSets[id].Relogin_JianDamageEffect();
            }
            //重置编队成员
            foreach (Dictionary<string, object> teamInfo in teamsInfoList)
            {
                // Every member already in the scene gets this team id and the team's waiting
                // count.
                int aimTeamID = (int)teamInfo["teamID"];
                int waitNum = (int)teamInfo["waitingTimes"];
                List<object> members = (List<object>)teamInfo["members"];
                int firstOne = 0;
                foreach (int aimMemberID in members)
                {
                    if (!playerScript.SoldiersSets.ContainsKey(aimMemberID))   //士兵还没有加入场景
                    {
                        continue;
                    }
                    SoldierScript soldier = playerScript.SoldiersSets[aimMemberID];
                    soldier.Team_Index = aimTeamID;
                    // firstOne counts only members already in the scene, so the first present
                    // member draws a link line to the last listed member when that one is present.
                    // Example: members [4, 9, 7] with 4 missing links 9 to 7.
                    if (firstOne == 0)
                    {
                        int lastOne = (int)members[members.Count - 1];
                        if (playerScript.SoldiersSets.ContainsKey(lastOne))
                        {
                            playerScript.fn_CreateLinkLine(soldier.transform, playerScript.SoldiersSets[lastOne].transform, false);
                        }
                    }
                    soldier.fn_SetWT(waitNum, false);
                    firstOne += 1;
                }
            }

            //设置宝物
            int equipID = (int)baozhuInfo["equipID"];
            int baozhuValue = (int)baozhuInfo["baozhuValue"];
            Debug.Log(avatarName + "  重载宝物值：  equipID:" + equipID + "  baozhuValue:" + baozhuValue + "  barrackInfoList:" + barrackList.Count);
            // Equipment is set up only for a positive equipID. BaoZhuHp is overwritten only when
            // the stored value is positive; otherwise it keeps its current value.
            if (equipID > 0)
            {
                if(baozhuValue > 0)
                {
                    BaoZhuHp = baozhuValue;
                }
                fn_InitEquip(false);

            }
        }
            //战场重连接-E
    }
}
