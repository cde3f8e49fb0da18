using UnityEngine;

/// <summary>
/// 战斗图标上的双剑：可挑战（已走到跟前）时来回摆动，fn_SetOffset错开各图标的相位
/// </summary>
public class SwordRot : MonoBehaviour
{
	public bool isActive;
	int Offset;

	public void fn_SetOffset(int offset)
	{
		Offset = offset;
	}
	void Update()
	{
		// One swing a second, 12 phase units a cycle (RandomMap gives 0, 2 ... 10), ±9 degrees.
		transform.localEulerAngles = new Vector3(0, 0, isActive ? (Mathf.PingPong(Time.time * 12 + Offset, 6) - 3) * 3 : 0);
	}
}
