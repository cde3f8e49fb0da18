/*
 * Supplies the avatar's friend id list as row data and records the static instance; fn_SetParament
 * only resolves the row's RectTransform and fills nothing in.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class EncFriends_SetParament : CopyItem.Root_SetParament {

	public static EncFriends_SetParament self;
	
	public override List<Dictionary<string, int>> fn_Init_GetListData() {
		self = this;
		return AVATAR.FriendList_ID;
	}

	public override void fn_SetParament (int i, RectTransform CurItem = null) {
		if (i < CurStartPos)return;
		if (CurItem == null)CurItem = fn_GetItemRect (i);
	}
}
