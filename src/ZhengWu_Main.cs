/*
 * Switches between the government tabs by showing only the matching child of List_ZhengWu. On
 * Start it passes 2 and then 1 to AVATAR.fn_AddSetSalary.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZhengWu_Main : MonoBehaviour 
{
	public RectTransform List_ZhengWu;
	
	void Awake()
	{
	}
	
	void Start () 
	{
	   UI.inst.AVATAR.fn_AddSetSalary(2);
	   UI.inst.AVATAR.fn_AddSetSalary(1);
	}

	/// <summary>
	/// 点击标签
	/// </summary>
	public void Click_Label(int LabelId)
	{
		// A LabelId outside the child range hides every tab.
		for(int i = 0; i < List_ZhengWu.childCount; i++)
		{
			List_ZhengWu.GetChild(i).gameObject.SetActive(LabelId == i);
		}

		switch (LabelId)
		{
			//政务主
			case 0 :
			
			break;
			//新手任务
			case 1 :
			break;
			//政务奖励
			case 2 :
			
			break;
		}
	}
}
