//军械编号：值即军械ID，0为无
public enum PlayerEquip
{
	无 = 0
}
