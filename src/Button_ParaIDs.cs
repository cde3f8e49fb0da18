using UnityEngine;

/// <summary>
/// 按钮参数: the player id and list id of a friend or rank row, read by SmallMenu.
/// </summary>
public class Button_ParaIDs : MonoBehaviour
{
	public ulong pID;
	public int ListID;
}
