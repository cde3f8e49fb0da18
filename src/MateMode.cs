//天梯模式: 0群英, 1巅峰
public enum MateMode
{
	DianFeng = 1,
}
