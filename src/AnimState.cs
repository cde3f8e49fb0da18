//主将动画状态
public enum AnimState
{
	/// <summary>
	/// Idel comes first, so it is value 0, the state a new AnimState field starts in.
	/// </summary>
	Idel,
	Attack,
	InvertAttack,
	Lose
}
