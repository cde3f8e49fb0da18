/*
 * Fills the friend list from the avatar's FriendList_ID rows. Each row's "id" indexes
 * FriendList_Info for the name, new-chat flag and player id. The friend currently being talked to
 * gets the talk sprite. fn_UpdateItem refills a single on-screen row in place.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Friends_SetParament : CopyItem.Root_SetParament
{
    public static Friends_SetParament self;

    public Sprite StandardImg;
    public Sprite TalkImg;

    public override List<Dictionary<string, int>> fn_Init_GetListData()
    {
        self = this;
        // The avatar's own list object is returned, so the scroll reads the same list the avatar
        // holds.
        return AVATAR.FriendList_ID;
    }

    //设置滚动条的内容，这个函数很重要哦
    public override void fn_SetParament(int i, RectTransform CurItem = null)
    {
        if (i < CurStartPos) return;
        if (CurItem == null) CurItem = fn_GetItemRect(i);

        RectTransform FriendRect = CurItem.FindChild("F_Friend").GetComponent<RectTransform>();
        Text ZJ_Name = FriendRect.FindChild("Text_Name").GetComponent<Text>();
        int listID = DictList[i]["id"];

        ZJ_Name.text = AVATAR.FriendList_Info[listID].name;
        GameObject ZJ_Flag = CurItem.FindChild("Sprite_CornerIcon").gameObject;
        ZJ_Flag.SetActive(AVATAR.FriendList_Info[listID].hasNewChat);

        Button_ParaIDs thisScr = FriendRect.GetComponent<Button_ParaIDs>();
        thisScr.pID = AVATAR.FriendList_Info[listID].pID;
        // ListID is stored so that fn_UpdateItem can later find this pooled item again.
        thisScr.ListID = listID;

        if (thisScr.pID == AVATAR.curTalkID)
        {
            FriendRect.GetComponent<Image>().sprite = TalkImg;
        }
        else
        {
            FriendRect.GetComponent<Image>().sprite = StandardImg;
        }

    }

    public void fn_UpdateItem(int listID)
    {
        // Only items currently under Scrooll_ItemParent are searched, so a friend without a
        // populated item is not updated. The first match is converted back to its list position
        // before being refilled.
        foreach (RectTransform rect in Scrooll_ItemParent)
        {
            if (rect.FindChild("F_Friend").GetComponent<Button_ParaIDs>().ListID == listID)
            {
                fn_SetParament(AVATAR.fn_GetListPosID_Friend(listID), rect);
                break;
            }
        }
    }
}
