using UnityEngine;

/// <summary>
/// 武将信息 panel (UI_ShowMode.K_HeroData).
/// </summary>
public class HeroInfo : MonoBehaviour
{
	/// <summary>
	/// Empty body, like EquipInfo.fn_SetEquipInfo: the panel is not filled yet (暂未加入).
	/// </summary>
	public void fn_SetHeroInfo(int HeroId)
	{
	}
}
