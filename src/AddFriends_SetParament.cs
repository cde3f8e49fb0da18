/*
 * Fills the rows of a scrolling friend-request list from the avatar's request data. The base class
 * gets the row dictionaries from fn_Init_GetListData. fn_SetParament then writes each row's flag,
 * name text and IDs onto its Button_ParaIDs. fn_UpdateItem redraws only the visible row whose
 * stored ListID matches.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AddFriends_SetParament : CopyItem.Root_SetParament
{
	public static AddFriends_SetParament self;
	private void Start()
	{
	}
	public override List<Dictionary<string, int>> fn_Init_GetListData()
	{
		// self is assigned only once the base class asks for the list data, not in Start.
		AddFriends_SetParament.self = this;
		return this.AVATAR.ReqAddList_ID;
	}
	public override void fn_SetParament(int i, RectTransform CurItem = null)
	{
		// Indexes before CurStartPos are ignored.
		if (i < base.CurStartPos)
		{
			return;
		}
		if (CurItem == null)
		{
			CurItem = this.fn_GetItemRect(i);
		}
		// The row dictionary's "id" is the key into ReqAddList_Info, not the row index.
		int listID = this.DictList[i]["id"];
		Image flagImage = CurItem.FindChild("Flag_Country").GetComponent<Image>();
		flagImage.sprite = GeneralResources.self.FlagSprites[this.AVATAR.ReqAddList_Info[listID].country];
		UI.fn_SetExtText(CurItem.FindChild("Text_Content"), "<", this.AVATAR.ReqAddList_Info[listID].name, ">", "IDS_Friend_Request", string.Empty);
		CurItem.GetComponent<Button_ParaIDs>().pID = this.AVATAR.ReqAddList_Info[listID].pID;
		CurItem.GetComponent<Button_ParaIDs>().ListID = listID;
	}
	public void fn_UpdateItem(int transListID)
	{
		foreach (RectTransform item in Scrooll_ItemParent)
		{
			if (item.GetComponent<Button_ParaIDs>().ListID == transListID)
			{
				// The row position is looked up again from the list ID, because a row's index can
				// differ from its ID.
				this.fn_SetParament(this.AVATAR.fn_GetListPosID_ReqAddFriend(transListID), item);
				break;
			}
		}
	}
}
