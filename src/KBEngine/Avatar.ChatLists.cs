/*
 * Client-side handlers on the Avatar entity keep local copies of friends, private chats, heroes,
 * soldier types, equipment and the shop, and push changes to UI panels through their static self
 * instances. Requests go to the server through baseCall, and the matching resp/on methods apply
 * the replies. The login lists (onHeroInfoList, onBarrackInfoList, onEquipInfoList) fill the
 * collections and the lookup dictionaries HeroID_LastDate, SoldierID_CanUse and EquipID_CanUse.
 * The later onUpdate handlers read those dictionaries to decide which list an item sits in. The
 * fn_Translate methods turn raw server dictionaries into Dictionary<string,int> records, making
 * positive lastDate values relative to LocalTime.GetDateNum(). curTalkID ties the friend list to
 * the open chat, and isWaitingReq is raised by requests and cleared by their replies.
 */
namespace KBEngine
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    //注意前置文件  using KBEngine 不能出现报错。表明 Entity 脚本解析器没有正常工作。

    public partial class Avatar : GameObject {

        #region  好友部分
        /// <summary>
        ///  收到删除好友
        /// </summary>
        /// <param name="pID"></param>
        /// <param name="errorID"></param>
        public void respRemoveFriend(System.UInt64 pID , int errorID )
        {
            UnityEngine.Debug.Log("收到删除好友：" + pID+"  errorID:"+errorID);
            // A nonzero errorID ends the handler here, so on failure neither local lists nor any
            // panel are touched.
            if (errorID != 0) return;
            UnityEngine.Debug.Log("删除好友原始： FriendsName_List:" + FriendList_ID.Count );
            // The lookup returns a default pair (Key 0, Value null) on a miss, so the test is on
            // Value: a Key of 0 can also belong to a real entry.
            KeyValuePair<int, FriendInfo> removedFriend = GetFriendInfo_byUID(pID);
            if (removedFriend.Value != null)
            {
                // A friend lives in two collections: FriendList_Info keyed by a position key, and
                // FriendList_ID, whose dictionaries carry the same key under "id" and hold the
                // display order. Both must be cleaned.
                FriendList_Info.Remove(removedFriend.Key);
                foreach (Dictionary<string, int> item in FriendList_ID)
                {
                    if (item["id"] == removedFriend.Key)
                    {
                        FriendList_ID.Remove(item);
                        // The break is required: removing from a List<T> while enumerating it
                        // makes the next MoveNext throw InvalidOperationException, and only one
                        // matching entry is expected.
                        break;
                    }
                }
                UnityEngine.Debug.Log("删除好友结果： FriendsName_List:" + FriendList_ID.Count + "  Friends_List:" + FriendList_ID.Count + "  删除：" + removedFriend.Value.name);
            }
            // The panel is refreshed even when the friend was not found locally, so the UI
            // re-checks its items after every successful server removal.
            if(Friends_SetParament.self)
                Friends_SetParament.self.fn_CheckRemoveOneItem();
            //删除的对象
            if(Check_IsCurTalkAndOpenFriend(pID))
            {
                // Resetting curTalkID to 0 means later chat notifications for the removed player
                // no longer match the open conversation.
                curTalkID = 0;
                SendTalks_Friend.self.fn_ClearAllTalk();
                SendTalks_Friend.self.fn_ActiveTalkInput(false);
            }
            if (SendTalks_Friend.self)
                SendTalks_Friend.self.fn_UpdateFriendNumShow();
        }
        /// <summary>
        ///  回复邀请添加好友
        /// </summary>
        /// <param name="reqID"></param>
        public void replyAddFriend( System.UInt64 reqID ,int Yes_No  )
        {
            UnityEngine.Debug.Log("接收方确认邀请：" + (Yes_No == 1) + "  reqID：" + reqID);
            // The reply carries the request ID and 1 or another value for accept/decline, as the
            // log above reads it.
            baseCall("replyAddFriend", reqID, Yes_No);
            // The local pending request is dropped as soon as the answer is sent, without waiting
            // for any server confirmation.
            fn_RemoveReqFriendsList(reqID);//仅仅把addOneItem 的额物品展示删除
        }


        /// <summary>
        /// 收到服务器返回，确认增加好友
        /// </summary>
        /// <param name="pID"></param>
        /// <param name="pName"></param>
        /// <param name="errorID"></param>
        public void respAddFriend(System.UInt64 pID, string pName, int errorID )
        {
            UnityEngine.Debug.Log("增加好友返回：" + pID + "  " + pName + "  errorID：" + errorID );
            // Only errorID 0 changes local data. Codes 4, 5, 2 and 3 show a localized notice, and
            // any other code is only logged.
            if (errorID == 0)
            {
                fn_AddFriend(pID, pName);
                UnityEngine.Debug.Log("总好友数：" + FriendList_ID.Count);
                if (SendTalks_Friend.self)
                    SendTalks_Friend.self.fn_UpdateFriendNumShow();
            }
            else if (errorID == 4) //已经是我的好友
            {
                DnyamicInfoManager.self.fn_AddShowDnyInfo(Localization.Get("IDS_DNYINFO_OldFriend"));
            }
            else if (errorID == 5)//添加自己
            {
                DnyamicInfoManager.self.fn_AddShowDnyInfo(Localization.Get("IDS_DNYINFO_ReqSelf"));
            }
            else if (errorID == 2| errorID==3)
            {
                DnyamicInfoManager.self.fn_AddShowDnyInfo(Localization.Get("IDS_DNYINFO_NoFindPlayer"));
            }
        }
        /// <summary>
        /// Linear scan by name that returns the matching entry's key in FriendList_Info, or -1 when
        /// no friend has that name. It uses a sentinel, unlike GetFriendInfo_byUID.
        /// </summary>
        public int HasFriendPos_byName( string name )
        {
            foreach (KeyValuePair<int, FriendInfo> item in FriendList_Info)
            {
                if(name == item.Value.name)
                {
                    return item.Key;
                }
            }
            return -1;
        }
        /// <summary>
        /// Same scan as HasFriendPos_byName but over pending add requests in ReqAddList_Info. It
        /// returns -1 when none match.
        /// </summary>
        public int HasReqAddPos_byName(string name)
        {
            foreach (KeyValuePair<int, ReqAddInfo> item in ReqAddList_Info)
            {
                if (name == item.Value.name)
                {
                    return item.Key;
                }
            }
            return -1;
        }
       
        /// <summary>
        ///  通过UID查找到对应好友列表的位置和值
        /// </summary>
        /// <param name="pId"></param>
        /// <returns></returns>
        private KeyValuePair<int, FriendInfo> GetFriendInfo_byUID(System.UInt64 pId)
        {
            // Linear scan by player ID. On a miss it logs and returns default(KeyValuePair), whose
            // Value is null, so every caller must test Value before use.
            foreach (KeyValuePair<int, FriendInfo> item in FriendList_Info)
            {
                if (pId == item.Value.pID)
                {
                    return item;
                }
            }
            UnityEngine.Debug.Log("没有找到KeyValuePair的相同值");
            return new KeyValuePair<int, FriendInfo>();
        }
        private KeyValuePair<int, ReqAddInfo> GetReqAddInfo_byUID(System.UInt64 pId)
        {
            // Counterpart of GetFriendInfo_byUID for pending requests, with the same default-pair
            // result on a miss.
            foreach (KeyValuePair<int, ReqAddInfo> item in ReqAddList_Info)
            {
                if (pId == item.Value.pID)
                {
                    return item;
                }
            }
            UnityEngine.Debug.Log("没有找到KeyValuePair的相同值");
            return new KeyValuePair<int, ReqAddInfo>();
        }


        #endregion


        #region  聊天记录部分
        /// <summary>
        /// 自己发送新建聊天
        /// </summary>
        /// <param name="recID"></param>
        /// <param name="talkText"></param>
        public void sendPrivateChat( System.UInt64 recID , string talkText )
        {
            UnityEngine.Debug.Log("发送聊天：" + talkText + "  recID:"+recID);
            // Nothing is stored locally here. The conversation history is filled only from
            // respGetPrivateChat.
            baseCall("sendPrivateChat", recID, talkText);
            
            
        }
        /// <summary>
        /// 接收到有新聊天
        /// </summary>
        /// <param name="ID_LIST"></param>
        public void onReciveNewChat(List<object> ID_LIST)
        {
            
            // Each element of ID_LIST is unboxed with (UInt64) below, so the list must hold boxed
            // UInt64 values; any other boxed type throws InvalidCastException.
            UnityEngine.Debug.Log("新对话数量：" + ID_LIST.Count);

            foreach (object item in ID_LIST)
            {
                UInt64 tarID = (UInt64)item;
                KeyValuePair<int, FriendInfo> oppFriend = GetFriendInfo_byUID(tarID);
                // IDs not in the friend list skip the reordering but still reach the chat update
                // below.
                if(oppFriend.Value !=null)
                {
                    //更新好友列表顺序
                    oppFriend.Value.hasNewChat = true;
                    if (Friends_SetParament.self)
                    {
                        // Reordering happens only while the small menu is not shown.
                        // SmallMenu.self is read here without a presence check.
                        if (!SmallMenu.self.fn_GetMenuShow())
                        { 
                            //如果不是好友面板和聊天，不用刷新排序
                            Dictionary<string, int> friendItem = FriendList_ID[ fn_GetListPosID_Friend(oppFriend.Key) ];
                            FriendList_ID.Remove(friendItem);
                            // Remove then Insert(0) moves the friend to the top of the display
                            // order, e.g. [A,B,C] with a new chat from C becomes [C,A,B].
                            FriendList_ID.Insert(0, friendItem);
                        }
                        if (Friends_SetParament.self)
                        {
                            //所有情况都通知客户端刷新显示
                            Friends_SetParament.self.fn_RefurbishItems();
                        }
                            
                    }
                }
                //更新聊天
                if (Check_IsCurTalkAndOpenFriend(tarID))
                {
                    reqGetPrivateChat(tarID);
                }
                else if(SendTalks_Friend.self)
                {
                    SendTalks_Friend.self.fn_ShowFrdBtnCornIcon(true);
                    SendTalks_Friend.self.fn_NewTalkSoundTips();
                }
            }
        }
        /// <summary>
        /// 设置当前聊天并刷新
        /// </summary>
        /// <param name="pId"></param>
        public void fn_SetCurTalk(UInt64 pId)
        {
            // curTalkID is the value Check_IsCurTalkAndOpenFriend compares against. Setting it
            // here decides which incoming chats are fetched immediately. Friends_SetParament.self
            // is used unchecked, so the friend panel must exist.
            curTalkID = pId;
            Friends_SetParament.self.fn_RefurbishItems();
        }
        /// <summary>
        /// 通过玩家ID找到名字
        /// </summary>
        /// <param name="pId"></param>
        /// <returns></returns>
        public string fn_GetFriendName(UInt64 pId)
        {
            // Returns string.Empty rather than null when no friend has this ID.
            foreach (KeyValuePair<int, FriendInfo> item in FriendList_Info)
            {
                if (pId == item.Value.pID)
                {
                    return item.Value.name;
                }
            }
            return string.Empty;
        }
        /// <summary>
        ///  显示本地缓存对话
        /// </summary>
        /// <param name="pId"></param>
        public void fn_ShowLocalTalk(UInt64 pId)
        {
            // pId must belong to a friend in FriendList_Info: on a miss the lookup yields a null
            // Value and the next line dereferences it.
            FriendInfo oppInfo = GetFriendInfo_byUID(pId).Value;
            UnityEngine.Debug.Log("读取本地存储的对话，数量：" + oppInfo.talks.Count + "  当前对话curTalkID：" + curTalkID + "  pId:" + pId);
            List<string[]> tempTalks = new List<string[]>();
            foreach (Dictionary<string, string> item in oppInfo.talks)
            {
                // Each stored talk is a {"name","content"} dictionary, flattened to a two-element
                // string array for the display call.
                tempTalks.Add(new string[] { item["name"], item["content"] });
            }
            SendTalks_Friend.self.Shell_CreateAllTalks(tempTalks);
        }
        /// <summary>
        /// 请求服务器更新聊天
        /// </summary>
        public void reqGetPrivateChat( UInt64 pId )
        {
            FriendInfo oppInfo = GetFriendInfo_byUID(pId).Value;
            UnityEngine.Debug.Log("请求对话内容：" + pId + "  curTalkID:" + curTalkID);
            if (oppInfo != null)
            {
                // The friend's stored chatID is sent as the start position, and respGetPrivateChat
                // advances it after each batch.
                int startPos=oppInfo.chatID;
                UnityEngine.Debug.Log("curTalkID:"+curTalkID+"  chatID:"+ startPos);
                baseCall("reqGetPrivateChat", pId, startPos);
                // isWaitingReq stays true until respGetPrivateChat arrives. An unknown pId sends
                // nothing and leaves the flag unchanged.
                isWaitingReq = true;
            }
            else
            {
                UnityEngine.Debug.Log("请求错误，玩家ID：" + pId);
            }
        }
        /// <summary>
        /// 收到服务器的聊天内容
        /// </summary>
        /// <param name="CHAT_INFO_LIST"></param>
        public void respGetPrivateChat( Dictionary<string, object> CHAT_INFO_LIST )
        {
            //设置对话，消息
            List<object> talks = (List<object>)CHAT_INFO_LIST["values"];

            UnityEngine.Debug.Log("请求到的对话量:  " + talks.Count + "  curTalkID:" + curTalkID);
            // The wait flag is cleared before the empty check, so an empty reply still ends the
            // wait.
            isWaitingReq = false;

            if (talks.Count == 0) return;
            // Sorts ascending by the boxed int chatID so the last element is the newest; e.g.
            // chatIDs 7,5,6 become 5,6,7 and newChatID is 7.
            talks.Sort(delegate (object dic1, object dic2) {
                Dictionary<string, object> dic_1 = (Dictionary<string, object>)dic1;
                Dictionary<string, object> dic_2 = (Dictionary<string, object>)dic2;
                return ((int)dic_1["chatID"]).CompareTo((int)dic_2["chatID"]);
            });
            Dictionary<string, object> LastTalk = (Dictionary<string, object>)talks[talks.Count - 1];
            UInt64 senderID = (UInt64)LastTalk["senderID"];
            UInt64 reciverID = (UInt64)LastTalk["reciverID"];
            int newChatID = (int)LastTalk["chatID"];
            // The partner is whichever side of the newest message is not selfID; e.g. selfID 10,
            // sender 10, receiver 20 gives oppID 20. The whole batch is stored under that one
            // partner.
            UInt64 oppID = (senderID != selfID) ? senderID : reciverID;
            UnityEngine.Debug.Log("对话量:  " + talks.Count + "  oppID:" + oppID+ "  LastSenderID:" + senderID + "  LastReciverID:" + reciverID + "  selfID:" + selfID);
            //找到关于自己存储的对话
            KeyValuePair<int, FriendInfo> newTalkInfo = GetFriendInfo_byUID(oppID);
            // chatsInfo is null when oppID is not a friend. The loop then stores nothing and
            // newTalks stays empty.
            FriendInfo chatsInfo = newTalkInfo.Value;
            List<string[]> newTalks = new List<string[]>();

            foreach (Dictionary<string, object> item in talks)
            {
                string oneName = item["senderName"].ToString();
                string oneTalkText = item["content"].ToString();
                //聊天超过MAX_Num，就删除第一条
                if (chatsInfo != null)
                {
                    // With MaxTalkCount 50 and 50 stored talks, index 0 is dropped before the add,
                    // so the history never grows past the cap once it is at or below it.
                    if (chatsInfo.talks.Count >= MaxTalkCount)
                    {
                        chatsInfo.talks.RemoveAt(0);
                    }
                    Dictionary<string, string> oneTalk = new Dictionary<string, string>();
                    oneTalk.Add("name", oneName);
                    oneTalk.Add("content", oneTalkText);
                    // Every pass writes the same newest chatID. The next reqGetPrivateChat for
                    // this friend starts from it.
                    chatsInfo.chatID = newChatID;
                    chatsInfo.talks.Add(oneTalk);
                    newTalks.Add(new string[]{ oneName, oneTalkText });
                }
            }
            //显示的可能是朋友，也可能是自己
            if (Check_IsCurTalkAndOpenFriend(oppID))
            {
                chatsInfo.hasNewChat = false;
                Friends_SetParament.self.fn_UpdateItem(newTalkInfo.Key);
                UnityEngine.Debug.Log("最终请求对话量显示：" + chatsInfo.talks.Count);
                SendTalks_Friend.self.Shell_CreateAllTalks(newTalks);
            }
            // The friend-button corner icon is hidden only when both checks report nothing
            // outstanding. SendTalks_Friend.self is used unchecked here.
            if(!fn_HasUnclear_ReqFriend() && !fn_HasUnclear_FriendTalk())
                SendTalks_Friend.self.fn_ShowFrdBtnCornIcon(false);
        }
        /// <summary>
        ///  检查是否是此聊天记录是否是当前好友，需要打开好友面板
        /// </summary>
        /// <param name="talkId"></param>
        /// <returns></returns>
        bool Check_IsCurTalkAndOpenFriend( UInt64 talkId)
        {
            // Combines the ID match with the chat panel's presence through the object's boolean
            // conversion, so a closed panel always yields false.
            return ((curTalkID == talkId) && SendTalks_Friend.self);
        }

        /// <summary>
        ///客户端请求查看好友信息
        /// </summary>
        /// <param name="uId"></param>
        public void reqPlayerDetailsInfo( System.UInt64 uId)
        {
            UnityEngine.Debug.Log("请求查看好友信息：" +uId);
            // The reply comes back through respPlayerDetailsInfo.
            baseCall("reqPlayerDetailsInfo", uId);
        }
        /// <summary>
        ///收到服务端玩家信息
        /// </summary>
        /// <param name="PLAYER_DETAILS_INFO"></param>
        public void respPlayerDetailsInfo( Dictionary<string, object> PLAYER_DETAILS_INFO)
        {
            UnityEngine.Debug.Log("玩家数据信息量:  " + PLAYER_DETAILS_INFO.Count);
            // The server dictionary is kept by reference in PlayerDetailsInfo and handed to the
            // PlayerInfo panel, which must exist.
            PlayerDetailsInfo = PLAYER_DETAILS_INFO;
            PlayerInfo.self.fn_ViewPlayerInfo(PLAYER_DETAILS_INFO);

        }
        #endregion
        /// <summary>
        /// 收到武将信息
        /// </summary>
        /// <param name="HERO_INFO_LIST"></param>
        public void onHeroInfoList(Dictionary<string, object> HERO_INFO_LIST)
        {
            // Fills hero lists from the login data. HeroID_LastDate.Add throws ArgumentException
            // on a repeated HeroID, including a second call without clearing.
            List<object> HEROLIST = (List<object>)HERO_INFO_LIST["values"];
            foreach (Dictionary<string, object> item in HEROLIST)
            {
                int HeroID = (int)item["HeroID"];
                Dictionary<string, int> HERO_INFO = fn_Translate_Hero(item);
                // This is the translated lastDate: -1 goes to List_Hero and a positive remainder
                // to List_Hero_Still. Other values are recorded but listed nowhere. For example,
                // raw 90 with GetDateNum 95 becomes -5 and is listed nowhere.
                int lastDate = HERO_INFO["lastDate"];
                HeroID_LastDate.Add(HeroID, lastDate);//武将ID，冷却时间
                if (lastDate == -1) {
                    List_Hero.Add(HERO_INFO);
                }
                else if (lastDate > 0) {
                    List_Hero_Still.Add(HERO_INFO);
                }
            }
            UnityEngine.Debug.Log("--打印所有主将配置："+ List_Hero.Count+ "  静候："+ List_Hero_Still.Count);
        }
        /// <summary>
        /// 收到兵种信息
        /// </summary>
        /// <param name="BARRACK_INFO_LIST"></param>
        public void onBarrackInfoList(Dictionary<string, object> BARRACK_INFO_LIST)
        {
            // Each typeID is recorded in SoldierID_CanUse with Add, so a repeated typeID throws
            // ArgumentException.
            List<object> BARRACKLIST = (List<object>)BARRACK_INFO_LIST["values"];
            foreach (Dictionary<string, object> item in BARRACKLIST)
            {
                Dictionary<string, int> BARRACK_INFO = fn_Translate_Soldier(item);
                int TypeID = (int)item["typeID"];
                // canUse arrives as a boxed byte and must be unboxed as byte before widening to
                // int; a direct (int) unbox would throw.
                int CanUse = (byte)item["canUse"];//拿出来的是byte类型，强制转换为int类型
                SoldierID_CanUse.Add(TypeID, CanUse);
                // canUse 1 means usable and goes to List_Soldier. Any other value goes to
                // List_Soldier_Still.
                if (CanUse == 1) {
                    List_Soldier.Add(BARRACK_INFO);
                }
                else {
                    List_Soldier_Still.Add(BARRACK_INFO);
                }
            }

            UnityEngine.Debug.Log("兵种数：" + List_Soldier.Count);
            foreach (Dictionary<string, int> item in List_Soldier)
            {
                string tempStr = "" + getJsonSoldierName(item["typeID"]);
                foreach (KeyValuePair<string, int> pair in item)
                {
                    tempStr += ("  " + pair.Key + ":" + pair.Value);
                }
            }
        }
        /// <summary>
        /// 收到装备列表信息
        /// </summary>
        /// <param name="EQUIP_INFO_LIST"></param>
        public void onEquipInfoList(Dictionary<string, object> EQUIP_INFO_LIST)
        {
            // Builds both equipment lists from the login data and then sorts List_Equip with
            // fn_SortEquipList.
            List<object> EQUIPLIST = (List<object>)EQUIP_INFO_LIST["values"];
            foreach (Dictionary<string, object> item in EQUIPLIST)
            {
                Dictionary<string, int> EQUIP_INFO = fn_Translate_Equip(item);
                int EquipID = (int)item["equipID"];
                int num = (int)item["num"];//目前在装备库中的数量
                int CanUse = (byte)item["canUse"];//拿出来的是byte类型，强制转换为int类型
                int lastDate = EQUIP_INFO["lastDate"];
        
                // Only cooling items are recorded in EquipID_CanUse. onUpdateEquipInfo finds any
                // other item in the list that holds it.
                if (lastDate > 0)//lastDate= -1 解锁中；lastDate= -2 未解锁 ；lastDate>0 冷却中 
                {
                    // EquipID_CanUse.Add throws on a repeated equipID among cooling items.
                    EquipID_CanUse.Add(EquipID, CanUse);
                }
                // Stock counts as well as canUse: an item with canUse 0 but num 2 still goes to
                // List_Equip.
                if (CanUse == 1|| num>0)
                {
                    List_Equip.Add(EQUIP_INFO);
                }
                else
                {
                    List_Equip_Still.Add(EQUIP_INFO);
                }
            }
            fn_SortEquipList();
            UnityEngine.Debug.Log("装备数：" + List_Equip.Count);
            string tempStr;
            string stillStr;
            // Logs one line per item: the localized name followed by every key:value pair of its
            // record.
            foreach (Dictionary<string, int> item in List_Equip)
            {
                tempStr = string.Empty + Localization.Get(getJsonEquipName(item["equipID"]));
                foreach (KeyValuePair<string, int> pair in item)
                {
                    tempStr = tempStr + "  " + pair.Key + ":" + pair.Value;
                }
                UnityEngine.Debug.Log(tempStr);
            }
            foreach (Dictionary<string, int> item in List_Equip_Still)
            {
                stillStr = string.Empty + Localization.Get(getJsonEquipName(item["equipID"]));
                foreach (KeyValuePair<string, int> pair in item)
                {
                    stillStr = stillStr + "  " + pair.Key + ":" + pair.Value;
                }
                UnityEngine.Debug.Log(stillStr);
            }
        }
        //商店
        /// <summary>
        ///  生成商店装备列表信息
        /// </summary>
        public void fn_onShopList()
        {
            // Rebuilds List_Shop from the HeroEquipList table. Rows with inShop 1 are always
            // listed, and rows with inShop 2 only when their id is the soul item for the avatar's
            // Country.
            List_Shop.Clear();
            for (int i = 0; i < JSonLoader.self.HeroEquipList.Count; i++)
            {
                LitJson.JsonData item = JSonLoader.self.HeroEquipList[i];
                Dictionary<string, int> shopItem = new Dictionary<string, int>();
                int equipID = int.Parse(item["id"].ToString());
                int inShop = int.Parse(item["inShop"].ToString());
                bool isSoul = false;
                if (inShop == 2)
                {
                    int mySoulEquipID = 0;
                    // Country values 1 to 7 each select one equip id. Any other Country leaves
                    // mySoulEquipID at 0, so an inShop 2 row qualifies only if its id is 0.
                    switch (Country)
                    {
                        case 1:
                            mySoulEquipID = 24;
                            break;
                        case 2:
                            mySoulEquipID = 18;
                            break;
                        case 3:
                            mySoulEquipID = 29;
                            break;
                        case 4:
                            mySoulEquipID = 6;
                            break;
                        case 5:
                            mySoulEquipID = 3;
                            break;
                        case 6:
                            mySoulEquipID = 14;
                            break;
                        case 7:
                            mySoulEquipID = 23;
                            break;
                    }
                    if (equipID == mySoulEquipID)
                    {
                        isSoul = true;
                    }
                }
                if (inShop == 1 || isSoul)
                {
                    shopItem.Add("id", equipID);
                    shopItem.Add("strength", int.Parse(item["strength"].ToString()));
                    shopItem.Add("copper", int.Parse(item["copper"].ToString()));
                    shopItem.Add("gold", int.Parse(item["gold"].ToString()));
                    shopItem.Add("inShop", inShop);
                    int useId = int.Parse(item["useId"].ToString());
                    shopItem.Add("useId", useId);

                    int num = 0;
                    int lastDate = 0;
                    // Owned count and cooldown come from the player's equipment lists and default
                    // to 0 when the item is not owned. Run this after onEquipInfoList for the
                    // counts to reflect holdings.
                    Dictionary<string, int> equipInfo = fn_GetListInfo_Equip(equipID);
                    if (equipInfo != null)
                    {
                        num = equipInfo["num"];
                        lastDate = equipInfo["lastDate"];
                    }
                    shopItem.Add("num", num);//这个数量是已有数量或者特殊数量
                    shopItem.Add("lastDate", lastDate);
                    List_Shop.Add(shopItem);
                    
                }

            }
            Dictionary<string, int> soulEquip = new Dictionary<string, int>();
            int soulPos = 0;
            int usePosWeapon = 0;
            // Scans in table order. soulPos takes the last inShop==2 entry seen before the first
            // useId==0 entry, and the scan stops at that first useId==0 entry. With no inShop==2
            // entry (no country yet) nothing is moved.
            for (int i = 0; i < List_Shop.Count; i++)
            {
                if (List_Shop[i]["inShop"] == 2)
                {
                    soulPos = i;
                }
                else if (List_Shop[i]["useId"] == 0)
                {
                    usePosWeapon = i;
                    break;
                }
            }
            // soulPos stays 0 when no soul row was seen, so this test on row 0 detects the case
            // and leaves the order unchanged.
            if (List_Shop[soulPos]["inShop"] != 2) return;
            soulEquip = List_Shop[soulPos];
            List_Shop.RemoveAt(soulPos);
            // Removing the soul row (which sits before usePosWeapon) shifts later rows left by
            // one, so usePosWeapon-1 lands it just before the first useId 0 row. E.g. [X,S,Y,W]
            // with soulPos 1 and usePosWeapon 3 gives [X,Y,S,W].
            List_Shop.Insert(usePosWeapon - 1, soulEquip);
        }
        /// <summary>
        ///  当装备改变，更新商店信息
        /// </summary>
        /// <param name="shopList"></param>
        private void fn_UpdateShopList(Dictionary<string, int> shopList)
        {
            UnityEngine.Debug.Log("在商店中查找并更新：");
            // The update record uses "equipID" while shop rows use "id". Every matching shop row
            // gets the new lastDate and num, and an equip not in the shop changes nothing.
            int equipID = shopList["equipID"];
            for (int i = 0; i < List_Shop.Count; i++)
            {
                if (List_Shop[i]["id"] == equipID)
                {
                    List_Shop[i]["lastDate"] = shopList["lastDate"];
                    List_Shop[i]["num"] = shopList["num"];
                }
            }
        }
        /// <summary>
        /// 登录--主将数据解析
        /// </summary>
        /// <param name="HERO_INFO"></param>
        private Dictionary<string, int> fn_Translate_Hero (Dictionary<string, object> HERO_INFO)
        {
            // Each field is unboxed directly as int, so the server must send these as boxed ints
            // or the cast throws.
            int HeroID = (int)HERO_INFO["HeroID"];
            int EquipID = (int)HERO_INFO["EquipID"];
            int SoldierID1 = (int)HERO_INFO["SoldierID1"];
            int SoldierID2 = (int)HERO_INFO["SoldierID2"];
            int SoldierID3 = (int)HERO_INFO["SoldierID3"];
            int SoldierID4 = (int)HERO_INFO["SoldierID4"];
            int SoldierID5 = (int)HERO_INFO["SoldierID5"];
            int Stamina = (int)HERO_INFO["Stamina"];
            int HeroHp = (int)HERO_INFO["HeroHp"];
            int Level = (int)HERO_INFO["Level"];
            int Exp = (int)HERO_INFO["Exp"];

            int lastDate = (int)HERO_INFO["lastDate"];
            // A positive lastDate is an absolute date number turned into days remaining. -1 and
            // other non-positive markers pass through unchanged.
            if(lastDate>0)
                lastDate -= LocalTime.GetDateNum();

            int recruitPriceType = (int)HERO_INFO["recruitPriceType"];
            int recruitPrice = (int)HERO_INFO["recruitPrice"];
            int recruitDate = (int)HERO_INFO["recruitDate"];
            if (recruitDate>0)
                recruitDate = recruitDate+ DismissDayNum - LocalTime.GetDateNum();
            List<object> Abilities = (List<object>)HERO_INFO["Abilities"];
            int AbilityPoint = (int)HERO_INFO["AbilityPoint"];

            Dictionary<string, int> HERO_INFO_temp = new Dictionary<string, int>();
            HERO_INFO_temp.Add("HeroID", HeroID);
            HERO_INFO_temp.Add("EquipID", EquipID);
            HERO_INFO_temp.Add("SoldierID1", SoldierID1);
            HERO_INFO_temp.Add("SoldierID2", SoldierID2);
            HERO_INFO_temp.Add("SoldierID3", SoldierID3);
            HERO_INFO_temp.Add("SoldierID4", SoldierID4);
            HERO_INFO_temp.Add("SoldierID5", SoldierID5);
            HERO_INFO_temp.Add("Stamina", Stamina);
            HERO_INFO_temp.Add("HeroHp", HeroHp);
            HERO_INFO_temp.Add("Level", Level);
            HERO_INFO_temp.Add("Exp", Exp);
            HERO_INFO_temp.Add("lastDate", lastDate);
            HERO_INFO_temp.Add("recruitPriceType", recruitPriceType);
            HERO_INFO_temp.Add("recruitPrice", recruitPrice);
            HERO_INFO_temp.Add("recruitDate", recruitDate);

            HERO_INFO_temp.Add("AbilityPoint", AbilityPoint);
            // Records without abilities end here, so they lack the eight ability keys and readers
            // of those keys must allow for their absence.
            if (Abilities.Count == 0)//未解锁武将，没有技能返回
            {
                return HERO_INFO_temp;
            }
            UnityEngine.Debug.Log("------Abilities------  " + Abilities.Count + "  " + string.Join("  ", Abilities));
            // Adds one key per ability type 1 to 8, named from the ability table and valued with
            // the hero's highest owned level of that type, or 0 if none.
            HERO_INFO_temp.Add(GetAbilityName_ByType(1), GetAbilityMaxLevel(Abilities, 1));
            HERO_INFO_temp.Add(GetAbilityName_ByType(2), GetAbilityMaxLevel(Abilities, 2));
            HERO_INFO_temp.Add(GetAbilityName_ByType(3), GetAbilityMaxLevel(Abilities, 3));
            HERO_INFO_temp.Add(GetAbilityName_ByType(4), GetAbilityMaxLevel(Abilities, 4));
            HERO_INFO_temp.Add(GetAbilityName_ByType(5), GetAbilityMaxLevel(Abilities, 5));
            HERO_INFO_temp.Add(GetAbilityName_ByType(6), GetAbilityMaxLevel(Abilities, 6));
            HERO_INFO_temp.Add(GetAbilityName_ByType(7), GetAbilityMaxLevel(Abilities, 7));
            HERO_INFO_temp.Add(GetAbilityName_ByType(8), GetAbilityMaxLevel(Abilities, 8));
            UnityEngine.Debug.Log("HeroID" + HeroID + "  Ability_Equip:" + HERO_INFO_temp[GetAbilityName_ByType(1)]
                + "  Ability_Soldier:" + HERO_INFO_temp[GetAbilityName_ByType(2)]
                + "  Ability_BackSoldier:" + HERO_INFO_temp[GetAbilityName_ByType(3)]
                + "  Ability_CallHelp:" + HERO_INFO_temp[GetAbilityName_ByType(4)]
                + "  Ability_CallHelpPos:" + HERO_INFO_temp[GetAbilityName_ByType(5)]
                + "  Ability_MoraleAttack:" + HERO_INFO_temp[GetAbilityName_ByType(6)]
                + "  Ability_SuperStamina:" + HERO_INFO_temp[GetAbilityName_ByType(7)]);
            return HERO_INFO_temp;
        }
        public string GetAbilityName_ByID(int id)
        {
            // Reads the "name" field for this ability id from HeroAbilityList through
            // JSonLoader.GetTableInfo.
            return JSonLoader.self.GetTableInfo(JSonLoader.self.HeroAbilityList, id, "name").ToString();
        }
        public string GetAbilityName_ByType(int typeID)
        {
            // Takes the name from the HeroAbilityList row that GetTableRow_ByValue returns for
            // this type, compared as a string.
            return JSonLoader.self.GetTableRow_ByValue(JSonLoader.self.HeroAbilityList, "type", typeID.ToString())["name"].ToString();
        }
        //返回指定类型，等级的数值
        public int GetValue_ByType_ByLevel( int Type , int Level)
        {
            // Returns maxForce from the first table row matching both type and level, or 0 when no
            // row matches.
            for (int i = 0; i < JSonLoader.self.HeroAbilityList.Count; i++)
            {
                LitJson.JsonData item = JSonLoader.self.HeroAbilityList[i];
                int type_temp = int.Parse(item["type"].ToString());
                int level_temp = int.Parse(item["level"].ToString());
                if (type_temp == Type && level_temp == Level)
                {
                    return int.Parse(item["maxForce"].ToString());
                }
            }
            return 0;
        }
        //遍历整张表，根据属于的类型取出最大的等级
        public int GetAbilityMaxLevel(List<object> HeroAbilities, int typeID)
        {
            // Scans the ability table for rows the hero owns (HeroAbilities holds boxed ints
            // compared by Contains) of the given type and returns the highest level, or 0.
            bool hasBeTrue = false;
            int AbilityLevelMax = 0;
            for(int i=0; i < JSonLoader.self.HeroAbilityList.Count; i++)
            {
                LitJson.JsonData item = JSonLoader.self.HeroAbilityList[i];
                int AbilityId = int.Parse(item["id"].ToString());
                int type = int.Parse(item["type"].ToString());
                if (HeroAbilities.Contains(AbilityId) && type == typeID )
                {
                    hasBeTrue = true;
                    int level = int.Parse(item["level"].ToString());
                    if (level > AbilityLevelMax)
                        AbilityLevelMax = level;
                }else if(hasBeTrue)
                {
                    // The scan stops at the first non-qualifying row after a hit. If a hero owns
                    // levels 1 and 3 of a type but not 2, the result is 1.
                    break;
                }
            }
            return AbilityLevelMax;
        }
        /// <summary>
        /// 登录--兵种数据解析
        /// </summary>
        /// <param name="BARRACK_INFO"></param>
        /// <returns></returns>
        private Dictionary<string, int> fn_Translate_Soldier(Dictionary<string, object> BARRACK_INFO)
        {
            int TypeID = (int)BARRACK_INFO["typeID"];
            int CanUse = (byte)BARRACK_INFO["canUse"];//拿出来的是byte类型，强制转换为int类型
            // Like heroes, a positive lastDate is made relative to today, and canUse is unboxed
            // from byte.
            int lastDate = (int)BARRACK_INFO["lastDate"];
            if(lastDate>0)
                lastDate -= LocalTime.GetDateNum();
            Dictionary<string, int> BARRACK_INFO_Temp = new Dictionary<string, int>();
            BARRACK_INFO_Temp.Add("typeID", TypeID);
            BARRACK_INFO_Temp.Add("lastDate", lastDate);
            BARRACK_INFO_Temp.Add("canUse", CanUse);
            return BARRACK_INFO_Temp;
        }
        /// <summary>
        /// 登录--装备数据解析
        /// </summary>
        /// <param name="EQUIP_INFO"></param>
        /// <returns></returns>
        private Dictionary<string, int> fn_Translate_Equip(Dictionary<string, object> EQUIP_INFO)
        {
            int equipID = (int)EQUIP_INFO["equipID"];
            int CanUse = (byte)EQUIP_INFO["canUse"];//拿出来的是byte类型，强制转换为int类型
            int lastDate = (int)EQUIP_INFO["lastDate"];
            // Positive lastDate becomes days remaining. The -1 and -2 markers described in
            // onEquipInfoList are kept as they are.
            if (lastDate > 0)
                lastDate -= LocalTime.GetDateNum();
            int useRec1 = (int)EQUIP_INFO["useRec1"];
            int useRec2 = (int)EQUIP_INFO["useRec2"];
            int useCurr = (int)EQUIP_INFO["useCurr"];
            if (useRec1 > 0 || useRec2 > 0)
            {
                UnityEngine.Debug.Log("useRec1:" + useRec1 + "  useRec2:" + useRec2 + "  useCurr:" + useCurr);
            }
            int num = (int)EQUIP_INFO["num"];

            Dictionary<string, int> EQUIP_INFO_temp = new Dictionary<string, int>();
            EQUIP_INFO_temp.Add("equipID", equipID);
            EQUIP_INFO_temp.Add("canUse", CanUse);
            EQUIP_INFO_temp.Add("lastDate", lastDate);

            EQUIP_INFO_temp.Add("useRec1", useRec1);
            EQUIP_INFO_temp.Add("useRec2", useRec2);
            EQUIP_INFO_temp.Add("useCurr", useCurr);
            EQUIP_INFO_temp.Add("num", num);
            return EQUIP_INFO_temp;
        }

        /// <summary>
        /// 收到服务器更改部分武将的信息  封印.解封
        /// </summary>
        /// <param name="HERO_INFO"></param>
        public void onUpdateHeroInfo(Dictionary<string, object> HERO_INFO)
        {
            // Heroes not present in HeroID_LastDate fall through every branch and the update is
            // ignored.
            int HeroID = (int)HERO_INFO["HeroID"];
            UnityEngine.Debug.Log("onUpdateHeroInfo:" + HeroID + "  LastDate:"+ (HeroID_LastDate.ContainsKey(HeroID) ? HeroID_LastDate[HeroID] : 0));
            Dictionary<string, int> HERO_INFO_temp = fn_Translate_Hero(HERO_INFO);//刷新信息
            // The stored state says which list holds the hero. A new lastDate of the other kind
            // (above 0: sealed, -1: unsealed) moves it to the other list and is stored.
            if (HeroID_LastDate.ContainsKey(HeroID))
            {
                // Of the stored value, only -1 versus positive is used. A stored 0 or other
                // non-positive value that is not -1 matches no branch.
                if (HeroID_LastDate[HeroID] == -1 && HERO_INFO_temp["lastDate"] > 0)//封印
                {
                    List_Hero.RemoveAt(fn_GetListPosID_Hero(HeroID));
                    if (Hero_SetParament.self)
                    {
                        Hero_SetParament.self.fn_CheckRemoveOneItem();
                    }
                    List_Hero_Still.Add(HERO_INFO_temp);
                    if (StayHero_SetParament.self)
                    {
                        StayHero_SetParament.self.fn_AddItem();
                        StayHero_SetParament.self.fn_RefurbishItems();
                    }
                    HeroID_LastDate[HeroID] = HERO_INFO_temp["lastDate"];
                }
                else if (HeroID_LastDate[HeroID] > 0 && HERO_INFO_temp["lastDate"] == -1)//解封
                {
                    List_Hero_Still.RemoveAt(fn_GetListPosID_HeroStill(HeroID));
                    if (StayHero_SetParament.self)
                    {
                        StayHero_SetParament.self.fn_CheckRemoveOneItem();
                    }
                    List_Hero.Add(HERO_INFO_temp);
                    if (Hero_SetParament.self)
                    {
                        Hero_SetParament.self.fn_AddItem();
                        Hero_SetParament.self.fn_RefurbishItems();
                    }
                    HeroID_LastDate[HeroID] = -1;
                }
                else if (HeroID_LastDate[HeroID] == -1)
                {
                    // The hero stays unsealed: its record is replaced in place, and an open hero
                    // panel redraws the item and re-shows CurHeroID_Base.
                    List_Hero[fn_GetListPosID_Hero(HeroID)]= HERO_INFO_temp; //HERO_INFO_temp的ID位置可能和表格中的位置不一样
                    UnityEngine.Debug.Log("更新主将信息：" + HeroID +"  "+ Hero_SetParament.self);
                    if (Hero_SetParament.self && Hero_SetParament.self.transform)
                    {
                        //在封印页面调出的解封面板，然后更冷却时间
                        Hero_SetParament.self.fn_UpdateItem(HeroID);
                        Hero_SetParament.self.fn_ChangeHero_Show(CurHeroID_Base, true);
                    }

                }
                else if (HeroID_LastDate[HeroID] > 0)
                {
                    UnityEngine.Debug.Log("id范围错误  HeroID："+ HeroID);
                    UnityEngine.Debug.Log("id范围错误 ListPos:" + fn_GetListPosID_HeroStill(HeroID));
                    // The hero stays sealed: the record is replaced in the waiting list. The
                    // stored positive lastDate is left as it was, since only its sign is read.
                    List_Hero_Still[fn_GetListPosID_HeroStill(HeroID)] = HERO_INFO_temp;
                    //更新静候列表
                    if (StayHero_SetParament.self)
                    {
                        StayHero_SetParament.self.fn_UpdateItem(HeroID);
                    }
                }
            }

        }
        public void onUpdateBarrackInfo(Dictionary<string, object> BARRACK_INFO)
        {
            // The update is translated first. canUse and lastDate are also read raw for the log
            // and the branch choice.
            Dictionary<string, int> BARRACK_INFO_temp = fn_Translate_Soldier(BARRACK_INFO);
            int TypeID = (int)BARRACK_INFO["typeID"];
            int CanUse = (byte)BARRACK_INFO["canUse"];//拿出来的是byte类型，强制转换为int类型
            int lastDate = (int)BARRACK_INFO["lastDate"];
            UnityEngine.Debug.Log("onUpdateBarrackInfo:  typeID:" + TypeID + "  canUse:" + CanUse + "  lastDate:" + lastDate);
            if (SoldierID_CanUse.ContainsKey(TypeID))
            {
                // The stored canUse says which list holds this type: 1 means List_Soldier,
                // anything else List_Soldier_Still.
                if (SoldierID_CanUse[TypeID] == 1)//更新的兵种本身为解锁
                {
                    if (CanUse == 1)//更新后没有冷却，设置兵种
                    {
                        List_Soldier[fn_GetListPosID_Soldier(TypeID)]= BARRACK_INFO_temp;
                        if (Soldier_SetParament.self)
                        {
                            Soldier_SetParament.self.fn_UpdateItem(TypeID);
                        }
                        
                    }
                    else //更新后处于冷却中，转移列表
                    {
                        List_Soldier.RemoveAt(fn_GetListPosID_Soldier(TypeID));
                        //改变当前背包面板
                        if (Soldier_SetParament.self)
                        {
                            //封印/分解兵种
                            Soldier_SetParament.self.fn_CheckRemoveOneItem();
                        }
                        List_Soldier_Still.Add(BARRACK_INFO_temp);
                        //如果静候面板打开，添加新物品，并刷新显示
                        if (StaySoldier_SetParament.self)
                        {
                            //静候面板增加 
                            StaySoldier_SetParament.self.fn_AddItem();
                            StaySoldier_SetParament.self.fn_RefurbishItems();
                        }
                        // A usable type going into cooldown also queues an end-of-time tip for it
                        // and asks UI_ShowMode to open the tip sequence after 2.0.
                        fn_AddTimeEndTips("USESOLDIERS", TypeID);
                        if (UI_ShowMode.self)
                        {
                            UI_ShowMode.self.fn_WaitOpenTipsSequence(2.0f);
                        }
                    }
                }
                else if (CanUse == 1)//该兵种本身为冷却状态，冷却结束，转移列表
                {
                    // A cooling type that becomes usable moves back to List_Soldier, and both
                    // panels are refreshed if present.
                    List_Soldier_Still.RemoveAt(fn_GetListPosID_SoldierStill(TypeID));
                    if (StaySoldier_SetParament.self)
                    {
                        StaySoldier_SetParament.self.fn_CheckRemoveOneItem();
                    }
                    List_Soldier.Add(BARRACK_INFO_temp);
                    if (Soldier_SetParament.self)
                    {
                        Soldier_SetParament.self.fn_AddItem();
                        Soldier_SetParament.self.fn_RefurbishItems();
                    }
                }
                else//该兵种本身为冷却状态
                {
                    List_Soldier_Still[fn_GetListPosID_SoldierStill(TypeID)] = BARRACK_INFO_temp;
                    //更新静候列表信息
                    if (StaySoldier_SetParament.self)
                    {
                        StaySoldier_SetParament.self.fn_UpdateItem(TypeID);
                    }
                }
                // The stored canUse is updated after every branch so the next update looks in the
                // right list.
                SoldierID_CanUse[TypeID] = CanUse;
            }
            else//该兵种本身为新兵
            {
                UnityEngine.Debug.Log("新解锁兵种："+ TypeID);
                // An unseen typeID is recorded with its canUse and always appended to
                // List_Soldier, whatever that value is.
                SoldierID_CanUse.Add(TypeID, CanUse);
                List_Soldier.Add(BARRACK_INFO_temp);
                if (Soldier_SetParament.self)
                {
                    Soldier_SetParament.self.fn_AddItem();
                    Soldier_SetParament.self.fn_RefurbishItems();
                }
            }
        }
        public void onUpdateEquipInfo(Dictionary<string, object> EQUIP_INFO)
        {
            Dictionary<string, int> EQUIP_INFO_temp = fn_Translate_Equip(EQUIP_INFO);
            int equipID = (int)EQUIP_INFO["equipID"];
            UnityEngine.Debug.Log("更换装备信息:" + equipID);
            // The shop rows and the Eq_SetParament panel are refreshed for every update before the
            // owned lists are touched.
            fn_UpdateShopList(EQUIP_INFO_temp);
            if (Eq_SetParament.self)
            {
                Eq_SetParament.self.fn_UpdateItem(equipID);
            }
            // EquipID_CanUse holds only items that were cooling at login, and this method never
            // writes it. Their stored canUse picks the list for the in-place replace.
            if (EquipID_CanUse.ContainsKey(equipID))
            {
                if (EquipID_CanUse[equipID] == 1)
                {
                    List_Equip[fn_GetListPosID_Equip(equipID)] = EQUIP_INFO_temp;
                    if (Equip_SetParament.self)
                    {
                        Equip_SetParament.self.fn_UpdateItem(equipID);
                    }
                }
                else
                {
                    List_Equip_Still[fn_GetListPosID_EquipStill(equipID)] = EQUIP_INFO_temp;
                    if (StayEquip_SetParament.self)
                    {
                        StayEquip_SetParament.self.fn_UpdateItem(equipID);
                    }
                }
            }
            else if (fn_GetListInfo_EquipStill(equipID) != null)//未解锁且没有库存，在静候列表中
            {
                List_Equip_Still[fn_GetListPosID_EquipStill(equipID)] = EQUIP_INFO_temp;
                if (StayEquip_SetParament.self)
                {
                    StayEquip_SetParament.self.fn_UpdateItem(equipID);
                }
            }
            else if (fn_GetListInfo_Equip(equipID) == null)//新获得的装备
            {
                List_Equip.Add(EQUIP_INFO_temp);
                // A new item is appended and the list re-sorted before the panel adds and redraws
                // it.
                fn_SortEquipList();
                if (Equip_SetParament.self)
                {
                    Equip_SetParament.self.fn_AddItem();
                    Equip_SetParament.self.fn_RefurbishItems();
                }
            }
            else
            {
                List_Equip[fn_GetListPosID_Equip(equipID)] = EQUIP_INFO_temp;
                if (Equip_SetParament.self)
                {
                    Equip_SetParament.self.fn_UpdateItem(equipID);
                }
            }
        }
        //所有改变武将装备的请求的黑屏
        public void fn_ShowFullScreenBlack(bool On_Off)
        {
            // The flag both dims the screen (0.2 on, 0 off) and sets isWaitingReq, so each request
            // that turns it on needs a reply handler that turns it off.
            if (On_Off)
            {
                UI_ShowMode.self.fn_StartFullScreenBlack(0.2f); ;
            }
            else
            {
                UI_ShowMode.self.fn_StartFullScreenBlack(0f); ;
            }
            isWaitingReq = On_Off;
        }
        /// <summary>
        /// 客户请求主将
        /// </summary>
        /// <param name="HeroID"></param>
        public void reqChangeHero(int HeroID)
        {
            // The black screen and wait flag stay on until respChangeHero.
            fn_ShowFullScreenBlack(true);
            baseCall("reqChangeHero", HeroID);
        }
        /// <summary>
        /// 发起更改主将请求-的返回
        /// </summary>
        /// <param name="HeroID"></param>
        /// <param name="errorID"></param>
        public void respChangeHero(int HeroID , int errorID )
        {
            UnityEngine.Debug.Log("收到替换主将：" + HeroID + "  errorID:" + errorID+ "  Hero_SetParament.self:"+Hero_SetParament.self+ "  get_tutorialID:"+get_tutorialID());
            if (errorID == 0)
            {
                // CurHeroID_Base changes only on success. onUpdateHeroInfo later re-shows this
                // hero.
                CurHeroID_Base = HeroID;
                if (Hero_SetParament.self)
                {
                    Hero_SetParament.self.fn_ChangeHero_Show(HeroID, true);
                    // Tutorial step 3 advances to 4 only when the change succeeds while the hero
                    // panel is present.
                    if (guide == 3)
                    {
                        reqSetTutorialID(4);
                        UI_ShowMode.self.fn_StartNewGuide();
                    }
                }
            }
            // Runs on success and failure alike, so a failed change still clears the black screen
            // and the wait flag.
            fn_ShowFullScreenBlack(false);
        }
        /// <summary>
        /// 主将更改兵种
        /// </summary>
        /// <param name="HeroID"></param>
        /// <param name="SlotID"></param>
        /// <param name="TypeID"></param>
        public void reqSetSoldier(int HeroID, int SlotID, int TypeID)
        {
            // The black screen and isWaitingReq are raised here until a reply turns them off
            // through fn_ShowFullScreenBlack(false).
            fn_ShowFullScreenBlack(true);
            baseCall("reqSetSoldier", HeroID, SlotID, TypeID);
        }
    }
}
