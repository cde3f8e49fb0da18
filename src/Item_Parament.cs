using UnityEngine;

/// <summary>
/// 行参数: the id a list row shows, read back by its buttons. contentID is set on the prefab (buy window:
/// 1 hero, 2 soldier, 3 equip).
/// </summary>
public class Item_Parament : MonoBehaviour
{
	public int ItemID;
	public int contentID;
	public bool isUseItem;
}
