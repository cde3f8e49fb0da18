using UnityEngine;

/// <summary>
/// 兵种信息 panel (UI_ShowMode.L_SoldierData); the soldier model is shown by UI_ShowMode.fn_SoldierViewRender.
/// </summary>
public class SoldierInfo : MonoBehaviour
{
	/// <summary>
	/// Empty body, like EquipInfo.fn_SetEquipInfo: the panel is not filled yet (暂未加入).
	/// </summary>
	public void fn_SetSoldierInfo(int SoldierId)
	{
	}
}
