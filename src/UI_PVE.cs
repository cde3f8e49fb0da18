/*
 * Sets the PVE menu's illusory-map entry from RandomMap: it shows one state object and the
 * localized map title and god. fn_Init must run first to set self.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 主城的PVE菜单：迷途幻境入口显示当前地图的标题、神和状态
/// </summary>
public class UI_PVE : MonoBehaviour
{
	public static UI_PVE self;
	public Text Text_IllTitle, Text_IllGod;
	// One per RandomMap.GetIllusoryState: 1 no map, 2 unfinished, 3 done, 4 no HP.
	public GameObject[] IllStates = new GameObject[4];

	public void fn_Init()
	{
		self = this;
		fn_SetSoldierMenuInfo_PVE();
	}
	public void fn_SetSoldierMenuInfo_PVE()
	{
		RandomMap map = RandomMap.self;
		int state = map.GetIllusoryState();
		for (int i = 0; i < IllStates.Length; i++)
		{
			// Object i shows for state i+1; any other state hides them all.
			IllStates[i].SetActive(i + 1 == state);
		}
		// Only the first title entry is shown.
		Text_IllTitle.text = Localization.Get(map.GetIllusoryTitle()[0]);
		Text_IllGod.text = Localization.Get(map.GetIllusoryGod());
	}
}
