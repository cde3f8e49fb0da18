/*
 * Fills each pay row from AVATAR.List_LingShang: the salary amount, an introduction key chosen by
 * ItemID, and a claim button bound to the matching request.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ZhengWu1_SetParament : CopyItem.Root_SetParament
{
	/// <summary>
	/// 给UI按钮取值的脚本 - 
	/// </summary>
	public static ZhengWu1_SetParament self;
	
	void Awake()
	{
		fn_SetInitParament();
	}
	
	public override List<Dictionary<string, int>> fn_Init_GetListData()
	{
		// self is set here, so it stays null until this list getter runs.
		self = this;
		return AVATAR.List_LingShang;
	}

	/// <summary>
	/// 单筆的參數設置(独立功能)
	/// </summary>
	/// <param name="i">元件編號（标准：从0开始）</param>
	public override void fn_SetParament(int i, RectTransform CurItem = null)
	{
		//先判斷這個數值要給誰- 
		if(i < CurStartPos)
		{
			return;
		}

		//找控件-
		if(CurItem == null)
			CurItem = fn_GetItemRect(i);

		Text Text_AwardNum = CurItem.FindChild("Text_AwardNum").GetComponent<Text>();
		Text_AwardNum.text = DictList[i]["Salary"].ToString();

		Transform Text_Introduce = CurItem.FindChild("Text_Introduce");
		int itemId =  DictList[i]["ItemID"];

		// ItemID 1 and 2 have text keys; any other id gets the literal key "??".
		UI.fn_SetTextKey(Text_Introduce, itemId == 1 ? 
		                 "IDS_QUEST_SalaryIntroduce" : 
		                 itemId == 2 ? 
		                 "IDS_QUEST_NoviceIntroduce" : "??");

		// The claim button asks for this row's reward: 1 the salary, 2 the novice pay.
		Button Button_LingQu = CurItem.FindChild("Button_LingQu").GetComponent<Button>();
		// Rows are reused, so old listeners are cleared before binding. Any ItemID other than 1
		// binds the novice request.
		Button_LingQu.onClick.RemoveAllListeners();
		Button_LingQu.onClick.AddListener(itemId == 1 ? (UnityEngine.Events.UnityAction)AVATAR.reqReceiveStateSalary : AVATAR.reqReceiveNoviceSalary);
		CurItem.GetComponent<Item_Parament>().ItemID = itemId;
	}
}
