using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 装备信息
/// </summary>
public class EquipInfo : MonoBehaviour 
{
	
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	/// <summary>
	/// Empty body; calling it changes nothing.
	/// </summary>
	public void fn_SetEquipInfo(int EquipId)
	{
		
	}
}
