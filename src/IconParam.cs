using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// 幻境地图上的一个图标：类型、编号、相邻图标和路，打开后把路通到下一个图标
/// </summary>
public class IconParam : MonoBehaviour
{
	// Saved as int (iconType); Avatar.fn_isMapDone reads 8 as the last icon, the award box.
	public enum IconType { Empty, Start, Battle, EndBattle, Inn, Mystery, HotSpring, Box, AwardBox }

	public int id, num;
	public Vector2 posXY;
	public bool isFeeder, isOpen;
	public IconType iconType;
	[HideInInspector]
	public RectTransform FeederrRect;
	public List<RectTransform> Icons = new List<RectTransform>();
	public List<RectTransform> Roads = new List<RectTransform>();
	Sprite CloseSprite, OpenSprite;

	public void fn_AddIcon(RectTransform icon)
	{
		Icons.Add(icon);
	}
	public void fn_AddRoad(RectTransform road)
	{
		Roads.Add(road);
	}
	public void fn_SetIcon2Sprite(Sprite close, Sprite open)
	{
		CloseSprite = close;
		OpenSprite = open;
	}
	//打开后换成打开的图（有的话），收起双剑
	public void fn_SetIconOpen_Show(bool open)
	{
		isOpen = open;
		if (OpenSprite) GetComponent<Image>().sprite = open ? OpenSprite : CloseSprite;
		if (open) transform.FindChild("Swords").gameObject.SetActive(false);
	}
	//服务器确认打开（或失败）
	public void respOpenIcon(bool open)
	{
		fn_SetIconOpen_Show(open);
		if (!open) return;
		fn_OpenRoad(null);
		RandomMap.self.fn_SetBattleIconActive();
	}
	/// <summary>
	/// Opens this icon's roads and goes on through every open neighbour except the one it came
	/// from, so from the start icon it reaches the last passed icon, where the player stands.
	/// </summary>
	public void fn_OpenRoad(RectTransform back)
	{
		RectTransform rect = GetComponent<RectTransform>();
		RandomMap.self.fn_SetCurBattlePos(rect);
		foreach (RectTransform road in Roads)
		{
			road.GetComponent<RoadParam>().isOpen = true;
			road.GetComponent<Image>().color = Color.white;
		}
		foreach (RectTransform icon in Icons)
		{
			IconParam next = icon.GetComponent<IconParam>();
			if (icon != back && next.isOpen) next.fn_OpenRoad(rect);
		}
	}
	//图标按钮：只有路已通到的图标能点，按类型打开对应窗口
	public void Click_Icon()
	{
		if (!Roads.Exists(r => r.GetComponent<RoadParam>().isOpen)) return;
		RandomMap map = RandomMap.self;
		map.fn_SetClickIconID(id, this);
		switch (iconType)
		{
			case IconType.Battle:
			case IconType.EndBattle:
				if (map.Tut_Ill) map.fn_OpenTutBattleFrame(true);
				else map.fn_OpenBattleFrame();
				break;
			case IconType.Box:
			case IconType.AwardBox:
				map.fn_OpenBoxFrame(true);
				break;
			case IconType.Mystery:
				map.fn_OpenMysteryFrame(true);
				break;
			case IconType.Inn:
				map.fn_OpenInnFrame(true);
				break;
			case IconType.HotSpring:
				map.fn_OpenHotSpringFrame(true);
				break;
		}
	}
}
