/// <summary>
/// 切换语言时通知所有显示中的文字.
/// </summary>
public static class LocalizationManager
{
	public static System.Action OnLocalize;
}
