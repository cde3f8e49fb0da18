/*
 * Backs a settings panel with four battle display toggles stored in PlayerPrefs, language
 * switching, and a suggestion form with a send quota. fn_Init must run before the toggle handlers,
 * since it finds the toggles, loads their saved states, reads the quota from the BaseSetting table
 * and resets the sent count on a new login day. Each stored toggle uses 0 for never saved, 1 for
 * on and 2 for off.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 通用设置
/// </summary>
public class O_Setting : MonoBehaviour 
{
	private Toggle Toggle_ShowGrid;//显示格子
	private Toggle Toggle_ShowOutline;//显示描边
	private Toggle Toggle_ShowView;//显示视距
	private Toggle Toggle_ShowShadow;//显示影子
	/// <summary>
	/// Message quota, replaced in fn_Init by the table value.
	/// </summary>
	private int MessageNum = 3;
	/// <summary>
	/// Kept in memory only, so the same-text check covers only the last message sent from this
	/// instance.
	/// </summary>
	private string backMessage = string.Empty;//记录上次发送的意见
	public InputField InputField_Message;
	public InputField InputField_Email;
	public Text Text_NumShow;

	void Start()
	{
	}

	/// <summary>
	/// V2-游戏设置->初始化
	/// </summary>
	public void fn_Init()
	{
		Toggle_ShowGrid = transform.FindChild("Frame/Bottom/Group1/Toggle_ShowGrid").GetComponent<Toggle>();
		Toggle_ShowOutline = transform.FindChild("Frame/Bottom/Group1/Toggle_ShowOutline").GetComponent<Toggle>();
		Toggle_ShowShadow = transform.FindChild("Frame/Bottom/Group1/Toggle_ShowShadow").GetComponent<Toggle>();
		Toggle_ShowView = transform.FindChild("Frame/Bottom/Group1/Toggle_ShowView").GetComponent<Toggle>();
		// The toggles are set from storage here, so the Click handlers see the saved state.
		Toggle_ShowGrid.isOn = fn_GetShowBattleGrid();
		Toggle_ShowOutline.isOn = fn_GetShowBattleOutline();
		Toggle_ShowShadow.isOn = fn_GetShowBattleShadow();
		Toggle_ShowView.isOn = fn_GetShowBattleView();
		MessageNum = int.Parse( JSonLoader.self.GetTableInfo(JSonLoader.self.BaseSetting,1,"MessageNum").ToString());
		if(UI.inst.isChangeDay_Login){
			PlayerPrefs.SetInt("MessageNum",0);
		}
		fn_SetNumShow();
	}
	void fn_SetNumShow()
	{
		Text_NumShow.text = PlayerPrefs.GetInt("MessageNum") + "/" +  MessageNum;
	}
	
	/// <summary>
	/// 战斗设置->格子显示
	/// </summary>
	private bool fn_GetShowBattleGrid()
	{
		// An unsaved grid setting is stored as 2, so the grid starts off, while the outline,
		// shadow and view settings below start on.
		if(PlayerPrefs.GetInt("ShowBattleGrid")==0){
			PlayerPrefs.SetInt("ShowBattleGrid",2);//不存在储存都为未按下
		}	
		return PlayerPrefs.GetInt("ShowBattleGrid")==1;
	}
	public void Click_ToggleChange_Grid()
	{
		PlayerPrefs.SetInt("ShowBattleGrid",Toggle_ShowGrid.isOn==true?1:2);
	}
	
	
	/// <summary>
	/// 战斗设置->描边效果
	/// </summary>
	private bool fn_GetShowBattleOutline()
	{
		if(PlayerPrefs.GetInt("ShowBattleOutline")==0){
			PlayerPrefs.SetInt("ShowBattleOutline",1);
		}
		return PlayerPrefs.GetInt("ShowBattleOutline")==1;
	}
	public void Click_ToggleChange_Outline()
	{
		PlayerPrefs.SetInt("ShowBattleOutline",Toggle_ShowOutline.isOn==true?1:2);
	}
	
	
	/// <summary>
	/// 战斗设置->阴影效果
	/// </summary>
	private bool fn_GetShowBattleShadow()
	{
		if(PlayerPrefs.GetInt("ShowBattleShadow")==0){
			PlayerPrefs.SetInt("ShowBattleShadow",1);
		}
		return PlayerPrefs.GetInt("ShowBattleShadow")==1;
	}
	public void Click_ToggleChange_Shadow()
	{
		PlayerPrefs.SetInt("ShowBattleShadow",Toggle_ShowShadow.isOn==true?1:2);
	}
	
	
	/// <summary>
	/// 战斗设置->视距效果
	/// </summary>
	private bool fn_GetShowBattleView()
	{
		if(PlayerPrefs.GetInt("ShowBattleView")==0){
			PlayerPrefs.SetInt("ShowBattleView",1);
		}
		return PlayerPrefs.GetInt("ShowBattleView")==1;
	}
	public void Click_ToggleChange_View()
	{
		PlayerPrefs.SetInt("ShowBattleView",Toggle_ShowView.isOn==true?1:2);
	}
	

	
	
	
	/// <summary>
	/// 国际化设置->
	/// </summary>
	public void Click_SwitchLanguages(string LanguageName)
	{
		Localization.SwitchLanguage(LanguageName);
	}
	
	
	/// <summary>
	/// 建议->限制输入框
	/// </summary>
	public void Input_StringLimit(bool isEnd)
	{
	
		// Removes one trailing character per call while the text's preferred height exceeds the
		// box. isEnd adds a notice when this happens at the end of editing.
		float textHeight = InputField_Message.textComponent.preferredHeight;
		if (textHeight > InputField_Message.textComponent.rectTransform.rect.height) {
			string str = InputField_Message.text;
			if(str!=string.Empty){
				InputField_Message.textComponent.text = InputField_Message.text = str.Substring(0,str.Length-1);
				if(isEnd){
					DnyamicInfoManager.self.fn_AddShowDnyInfo(Localization.Get("IDS_SETTINGS_StrLimit"));
				}
			}
		} 
	}
	
	/// <summary>
	/// 建议->发送按钮操作
	/// </summary>
	public void Click_SendMessage()
	{
		int sentNum = PlayerPrefs.GetInt("MessageNum");
		// Checks run in order: blank text, used-up quota, then a repeat of the last sent text.
		// Each shows its own notice, except blank text, which only logs.
		if(InputField_Message.text.Trim() == string.Empty){
			Debug.Log("不能发送空内容");
			return;
		}else if(sentNum >= MessageNum){
			DnyamicInfoManager.self.fn_AddShowDnyInfo(Localization.Get("IDS_SETTINGS_NumLimit"));
			return;
		}else if(InputField_Message.text == backMessage){
			DnyamicInfoManager.self.fn_AddShowDnyInfo(Localization.Get("IDS_SETTINGS_SameText"));
			return;
		}
		// The count is raised and the text remembered before the request goes out. Then the fields
		// are cleared and the counter label refreshed.
		PlayerPrefs.SetInt("MessageNum",sentNum+1);
		backMessage = InputField_Message.text;
		UI.inst.AVATAR.reqSendSuggest(InputField_Message.text,InputField_Email.text);
		InputField_Message.text = string.Empty;
		InputField_Email.text = string.Empty;
		RandomMap.self.fn_OpenFrame_Tips(Localization.Get("IDS_SETTINGS_SendSuccess"));
		fn_SetNumShow();
		
	}
	
}
