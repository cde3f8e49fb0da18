/*
 * Each call adds another soldier model copy; earlier copies are kept.
 */
using UnityEngine;

//查看兵种模型-----------------------------
public class UI_TouchSoldierAnim : MonoBehaviour
{
	/// <summary>
	/// 在SoldierParent下复制一个兵种模型（兵种序号从0开始）
	/// </summary>
	public void fn_CopyViewSoldier(int soldierIndex)
	{
		Transform soldier = Instantiate(GeneralResources.self.SoldierPrefabs[soldierIndex]);
		soldier.SetParent(transform.Find("SoldierParent"), false);
	}
}
