//武将能力类型(HeroAbilityList的type)
public enum ABILITY_TYPE
{
	/// <summary>
	/// 8 is the type number stored in HeroAbilityList; keep the two matching.
	/// </summary>
	FAR = 8,	//远征移动力
}
