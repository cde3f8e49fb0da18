using System.Collections.Generic;

/// <summary>
/// 静候兵种列表: the soldiers still cooling down (AVATAR.List_Soldier_Still), rows as in Soldier_SetParament.
/// </summary>
public class StaySoldier_SetParament : Soldier_SetParament
{
	public static new StaySoldier_SetParament self;

	public override List<Dictionary<string, int>> fn_Init_GetListData()
	{
		self = this;
		return AVATAR.List_Soldier_Still;
	}
}
