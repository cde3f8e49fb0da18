using UnityEngine;

/// <summary>
/// 指导界面的教学关标签：完成标记，从战斗回来时恢复打开的大标签和滚动位置
/// </summary>
public class Tut : MonoBehaviour
{
	public static Tut self;
	// Level labs are children named by level id, each with a "Done" mark.
	public RectTransform LevelParent, ScrollContent;
	public GameObject[] LabBigs;

	void Awake()
	{
		self = this;
	}
	public void fn_SetLevelDone(int level)
	{
		LevelParent.FindChild(level + "/Done").gameObject.SetActive(true);
	}
	//flagID 0：离开时没打开过，不用恢复
	public void fn_LabReset(int flagID, int labBigID, float posY)
	{
		if (flagID == 0) return;
		for (int i = 0; i < LabBigs.Length; i++)
		{
			LabBigs[i].SetActive(i == labBigID);
		}
		ScrollContent.anchoredPosition = new Vector2(ScrollContent.anchoredPosition.x, posY);
	}
}
