using UnityEngine;

/// <summary>
/// 按钮参数: the player id and list id of a friend or rank row, read by SmallMenu and by a friend request row's buttons.
/// </summary>
public class Button_ParaIDs : MonoBehaviour
{
	public ulong pID;
	public int ListID;

	// 好友请求行的同意(1)/拒绝(0)按钮
	public void Click_ReplyAddFriend(int Yes_No)
	{
		SendTalks_Friend.self.fn_replyAddFriend(pID, Yes_No);
	}
}
