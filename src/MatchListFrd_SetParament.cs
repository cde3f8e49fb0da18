/*
 * Fills the friend ranking list rows. fn_Init_GetListData stores the static self, caches RankLevel
 * and returns FriendRankList_ID as the row data. fn_SetParament maps row i to a list id through
 * DictList[i]["id"], reads that friend's info and writes it to the row. It also stores pID and
 * ListID on Button_ParaIDs, which lets fn_UpdateItem find the row again. fn_ClearAllItem destroys
 * every row and resets the scroll size.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MatchListFrd_SetParament : CopyItem.Root_SetParament
{
    public static MatchListFrd_SetParament self;

	private LitJson.JsonData MatchJson;

	public override List <Dictionary<string, int>> fn_Init_GetListData() 
	{
		self = this;
		MatchJson = JSonLoader.self.RankLevel;
		return AVATAR.FriendRankList_ID;
	}

    public override void fn_SetParament(int i, RectTransform CurItem = null)
    {
        if (i < CurStartPos)
            return;

        if (CurItem == null)
            CurItem = fn_GetItemRect(i);
		int ListID = DictList[i]["id"];

		KBEngine.Avatar.MatchListInfo PlayerInfo = AVATAR.FriendRankList_Info[ListID];
		
		Text Rank = CurItem.GetChild(1).GetChild(0).GetComponent<Text>();
		// PlayerInfo.rank is not shown directly; it is used as a string key into RankLevel, and
		// that entry's "rank" field is displayed.
		Rank.text = MatchJson[PlayerInfo.rank.ToString()]["rank"].ToString();;
		
		Text Name = CurItem.GetChild(2).GetChild(0).GetComponent<Text>();
		Name.text = PlayerInfo.name;
		
		Image Level = CurItem.GetChild(3).GetComponent<Image>();
		Level.sprite = ResScript.FlagSprites[PlayerInfo.state];
		
		Text Point = CurItem.GetChild(5).GetComponent<Text>();
		Point.text = PlayerInfo.point.ToString();

		CurItem.GetComponent<Button_ParaIDs>().pID = PlayerInfo.pID;
		CurItem.GetComponent<Button_ParaIDs>().ListID = ListID;
    }


	public void fn_UpdateItem (int listID)
	{
		// Stops at the first row with this ListID; if no row carries it, nothing changes.
		foreach (RectTransform Item in Scrooll_ItemParent)
		{
			if (Item.GetComponent<Button_ParaIDs>().ListID == listID)
			{
				fn_SetParament (AVATAR.fn_GetListPosID_MatchFriend(listID),Item);
				break;
			}
		}
	}
    
    
    public void fn_ClearAllItem ()
    {
        // Goes backwards because DestroyImmediate removes the child at once, which would shift the
        // indices of a forward loop.
        for (int i = Scrooll_ItemParent.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(Scrooll_ItemParent.GetChild(i).gameObject);
        }
        fn_ResetScroollSize();
    }
}
