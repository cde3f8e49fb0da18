using UnityEngine;
using System.Collections;

/// <summary>
/// 花铜钱进幻境战斗前的先手效果转盘（Panel_BattleAward上，先打开面板再fn_StartRun）。
/// 光标逐格变慢停在抽中的效果上，然后带效果ID（1-6）进战斗；affectText留给战斗里的先手按钮。
/// </summary>
public class LevelAffect : MonoBehaviour
{
	public static LevelAffect self;
	public RectTransform[] Affects = new RectTransform[6];
	public RectTransform Cursor;
	[HideInInspector]
	public string affectText;

	void Awake()
	{
		self = this;
	}
	public void fn_StartRun()
	{
		StartCoroutine(IE_Run());
	}
	IEnumerator IE_Run()
	{
		int afId = Random.Range(1, Affects.Length + 1);
		// Two full turns, then on to the drawn slot; the last step lands on Affects[afId - 1].
		int steps = Affects.Length * 2 + afId;
		for (int i = 1; i <= steps; i++)
		{
			Cursor.position = Affects[(i - 1) % Affects.Length].position;
			yield return new WaitForSeconds(0.05f + 0.25f * i / steps);
		}
		affectText = "IDS_ILLUSORY_Affect" + afId;
		yield return new WaitForSeconds(1);
		RandomMap.self.fn_reqEntryBattle(afId);
	}
}
