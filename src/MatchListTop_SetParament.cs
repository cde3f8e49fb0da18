/*
 * Fills the top ranking list rows from AVATAR.TopRankList_ID and TopRankList_Info. It works like
 * the friend list except in how the rank text is produced. fn_SetParament writes name, flag sprite
 * and point, then tags the row's Button_ParaIDs with pID and ListID. fn_UpdateItem uses that tag
 * to find a shown row, and AVATAR.fn_GetListPosID_MatchTop gives the row's list position for a
 * refresh. fn_ClearAllItem empties the scroll content.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MatchListTop_SetParament : CopyItem.Root_SetParament
{
    public static MatchListTop_SetParament self;

	private LitJson.JsonData MatchJson;

	public override List <Dictionary<string, int>> fn_Init_GetListData() 
	{
		self = this;
		MatchJson = JSonLoader.self.RankLevel;
		return AVATAR.TopRankList_ID;
	}

    public override void fn_SetParament(int i, RectTransform CurItem = null)
    {
        if (i < CurStartPos)
            return;

        if (CurItem == null)
            CurItem = fn_GetItemRect(i);

		int ListID = DictList[i]["id"];

		KBEngine.Avatar.MatchListInfo PlayerInfo = AVATAR.TopRankList_Info[ListID];
		
		Text Rank = CurItem.GetChild(1).GetChild(0).GetComponent<Text>();
		// Here the rank text is the list id itself, not a RankLevel lookup.
		Rank.text = ListID.ToString();
		
		Text Name = CurItem.GetChild(2).GetChild(0).GetComponent<Text>();
		Name.text = PlayerInfo.name;
		
		Image Level = CurItem.GetChild(3).GetComponent<Image>();
		Level.sprite = ResScript.FlagSprites[PlayerInfo.state];
		
		Text Point = CurItem.GetChild(5).GetComponent<Text>();
		Point.text = PlayerInfo.point.ToString();

		// These ids are what fn_UpdateItem matches on, so every filled row must set them.
		CurItem.GetComponent<Button_ParaIDs>().pID = PlayerInfo.pID;
		CurItem.GetComponent<Button_ParaIDs>().ListID = ListID;
    }

	public void fn_UpdateItem (int listID)
	{
		foreach (RectTransform Item in Scrooll_ItemParent)
		{
			if (Item.GetComponent<Button_ParaIDs>().ListID == listID)
			{
				fn_SetParament (AVATAR.fn_GetListPosID_MatchTop(listID),Item);
				break;
			}
		}
	}
    

    public void fn_ClearAllItem ()
    {
        for (int i = Scrooll_ItemParent.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(Scrooll_ItemParent.GetChild(i).gameObject);
        }
        fn_ResetScroollSize();
    }

	void Update ()
	{
		if (Input.GetKeyDown(KeyCode.R))
		{
		}
	}
}
