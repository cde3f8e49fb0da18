using UnityEngine;

/// <summary>
/// 幻境地图上的路，两端图标之一打开后路就通了
/// </summary>
public class RoadParam : MonoBehaviour
{
	public bool isOpen;
}
