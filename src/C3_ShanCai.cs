/*
 * Keeps a money slider and a draw-count slider in step with their number labels, with the count's
 * upper limit following the money. fn_InitOpenValue, run from Start, resets both to their
 * minimums. Button steps go through fn_AddMoney and fn_AddCount, and drags go through the two
 * Drag_ methods. Every change to the money ends in fn_SetMaxCount.
 */
using UnityEngine;
using UnityEngine.UI;

public class C3_ShanCai : MonoBehaviour 
{
	//金币拉霸范围
	const int MinMoney = 100;
	const int MaxMoney = 50000;
	//抽卡次数范围
	const int MinCount = 10;
	const int LimitMoney = 1000;

	//显示数据：当前金币、当前抽卡次数
	int CurMoney;
	int CurCount = 50;
	int MaxCount = 100;

	//拖动条2D数据
	public Slider Slider_Money;
	public Slider Slider_Count;
	//显示文字-金币
	public Text Text_CurMoney;
	public Text Text_MinMoney;
	public Text Text_MaxMoney;
	//显示文字-抽卡
	public Text Text_CurCount;
	public Text Text_MinCount;
	public Text Text_MaxCount;

	void Start () 
	{
		fn_InitOpenValue();
	}

	/// <summary>
	/// 重设（main）
	/// </summary>
	public void fn_InitOpenValue()
	{
		//初始化
		CurMoney = MinMoney;
		Text_CurMoney.text = CurMoney.ToString();
		Slider_Money.minValue = MinMoney;
		Slider_Money.maxValue = MaxMoney;
		Slider_Money.value = CurMoney;

		CurCount = MinCount;
		Text_CurCount.text = CurCount.ToString();
		Slider_Count.minValue = MinCount;
		fn_SetMaxCount();
		Slider_Count.value = CurCount;
	}

	/// <summary>
	/// 计算 抽卡的最高抽卡次数根据 当前押了多少钱
	/// </summary>
	public void fn_AddMoney(int value)
	{
		//由于UI显示特性，扣除最小货币物品，只显示金币、银币倍数
		int Remainder = CurMoney % MinMoney;
		//+：扣除不足一单位的钱以向上取100的倍数
		if(value > 0)
			value = MinMoney - Remainder;
		//-：扣除不足一单位的钱以向下取100的倍数
		else if(Remainder > 0)
			value = -Remainder;

		// A positive step goes up to the next multiple of 100, and a negative one first drops the
		// odd part. So 250 becomes 300 or 200, while 300 becomes 400, or 300 plus the passed
		// negative value. A zero value with a remainder also rounds down. The result is then
		// clamped to 100..50000.
		CurMoney = Mathf.Clamp(CurMoney + value, MinMoney, MaxMoney);
		//由于换算关系，3个数值要串起来，要先算金钱显示，算文字，再算滑块参数
		Slider_Money.value = CurMoney;
		Text_CurMoney.text = CurMoney.ToString();

		//决定最大拉霆次数
		fn_SetMaxCount();
	}

	/// <summary>
	/// 计算 抽卡的最大允许次数
	/// </summary>
	void fn_SetMaxCount()
	{
		//不满1000金币，抽卡以十次起算;1000以上一律100抽
		if(CurMoney < LimitMoney)
		{
			// Ten draws per whole 100 coins, so 350 gives 3 * 10 = 30 and 100 gives exactly
			// MinCount. At 1000 or more the cap stays at 100.
			MaxCount = CurMoney / MinMoney * MinCount;
		}
		else
		{
			MaxCount = LimitMoney / MinMoney * MinCount;
		}
		Slider_Count.maxValue = MaxCount;
		Text_MaxCount.text = MaxCount.ToString();
	}

	/// <summary>
	/// 货币滑杆-拖曳
	/// </summary>
	public void Drag_Slider_Money()
	{
		// Drag values are not snapped to 100, which is why fn_AddMoney has to work out a
		// remainder.
		CurMoney = (int)Slider_Money.value;
		Text_CurMoney.text = CurMoney.ToString();
		//决定最大拉霆次数
		fn_SetMaxCount();
	}

	/// <summary>
	/// 抽卡滑杆-增加与减少
	/// </summary>
	public void fn_AddCount(int value)
	{
		CurCount = Mathf.Clamp(CurCount + value, MinCount, MaxCount);
		Slider_Count.value = CurCount;
		Text_CurCount.text = CurCount.ToString();
	}

	/// <summary>
	/// 抽卡滑杆-拖曳滑动
	/// </summary>
	public void Drag_Slider_Count()
	{
		CurCount = (int)Slider_Count.value;
		Text_CurCount.text = CurCount.ToString();
	}


}
