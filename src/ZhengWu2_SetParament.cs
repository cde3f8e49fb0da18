/*
 * Fills each quest row from AVATAR.List_Quests. The row gives the quest id and progress, and the
 * quest table gives the goal, the introduction and the reward, which is either copper or a number
 * of one equipment item. The claim button is enabled and relabelled once progress reaches the
 * goal.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ZhengWu2_SetParament : CopyItem.Root_SetParament
{
	/// <summary>
	/// 给UI按钮取值的脚本 - 
	/// </summary>
	public static ZhengWu2_SetParament self;
	
	void Awake()
	{
		fn_SetInitParament();
	}
	
	public override List<Dictionary<string, int>> fn_Init_GetListData()
	{
		// self is set here, so it stays null until this getter runs.
		self = this;
		return AVATAR.List_Quests;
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

		//提取表单数据-
		int id = DictList[i]["questID"];
		int count = DictList[i]["questSchedule"];		//目前达成数

		// Table values go through ToString and int.Parse, so a non-numeric entry throws here.
		int needCount = int.Parse(jsonScript.GetTableInfo(jsonScript.Quest, id, "limit").ToString()); 	//需要的总数
		int equipID = int.Parse(jsonScript.GetTableInfo(jsonScript.Quest, id, "equipId").ToString());
		string intro = jsonScript.GetTableInfo(jsonScript.Quest, id, "questIntroduce").ToString(); 		//介绍文字
		int award = int.Parse(jsonScript.GetTableInfo(jsonScript.Quest, id, "copper").ToString());	 	//奖励数量
		// A copper amount above 0 wins. With 0, the reward shown is equipNum and the icon is
		// EquipIcon[equipId - 1].
		bool isCopper = award > 0;
		if(award == 0)
		award = int.Parse(jsonScript.GetTableInfo(jsonScript.Quest, id, "equipNum").ToString()); 	//铜钱与装备只会有一种

		//具体指定控件数据-
		Transform Text_Introduce = CurItem.FindChild("Text_Introduce");
		Image Icon_Award = CurItem.FindChild("Icon_Award").GetComponent<Image>();
		Text Text_AwardNum = CurItem.FindChild("Text_AwardNum").GetComponent<Text>();
		Text Text_CurNum = CurItem.FindChild("Text_CurNum").GetComponent<Text>();
		Text Text_MaxNum = CurItem.FindChild("Text_Max").GetComponent<Text>();
		Button Button_LingQu = CurItem.FindChild("Button_LingQu").GetComponent<Button>();
		UI.fn_SetTextKey(Text_Introduce, intro);
		Text_AwardNum.text = award.ToString();
		Text_CurNum.text = count.ToString();
		Text_MaxNum.text = needCount.ToString();
		if(isCopper)
		{
		Icon_Award.sprite = ResScript.IconCopper;
		}
		else
		{
		Icon_Award.sprite = ResScript.EquipIcon[equipID - 1];
		}
		
		// E.g. with limit 5, progress 3 leaves the button off with the not-yet label, and progress
		// 5 enables it.
		Button_LingQu.interactable = count >= needCount;
		Button_LingQu.transform.Find("Text").GetComponent<LocalizationText>().KeyString = 
		count >= needCount ? "IDS_GENERAL_Receive" : "IDS_GENERAL_NoReceive";
		Button_LingQu.onClick.RemoveAllListeners();
		// The lambda captures this call's own id, so each row claims its own quest. Clearing first
		// keeps reused rows from stacking handlers.
		Button_LingQu.onClick.AddListener(() => AVATAR.reqGetQuestAwards(id));

		CurItem.GetComponent<Item_Parament>().ItemID = id;
	}
}
