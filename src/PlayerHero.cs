//主将编号：值即武将ID
public enum PlayerHero
{
	秦始皇 = 1
}
