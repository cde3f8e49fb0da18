/*
 * Runs a player profile panel. It fills the profile fields from a details dictionary, shows the
 * rename button only on the viewer's own profile, and handles a rename dialog that needs at least
 * 50 gold. The static self is set in fn_Init, not in Start, so fn_Init must be called before other
 * code uses PlayerInfo.self. Requests go out through UI.inst.AVATAR, and fn_respMoidName copies
 * the avatar's current name into the label.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using UnityEngine.UI;
using KBEngine;
using GameObject = UnityEngine.GameObject;

/// <summary>
/// 玩家信息本框架
/// M201-M232
/// </summary>
public class PlayerInfo : MonoBehaviour
{
	public static PlayerInfo self;

	#region 属性
	public string PlayerName = "东方霸主";
	public GeneralResources.CountryName PlayerCountry = GeneralResources.CountryName.秦;
	public int ComandNum = 2;
	public int ComandNumMax = 3;
	
	#endregion
 
	public UI_ShowMode ShowScript;
	public CJ_SetParament CJScript;
	public GeneralResources ResScript;
 
	public GameObject ModifButton;
	public GameObject Black_ModifName;
	public InputField inputField_Rename;
	public bool RevoltOk = false;//这次过关斩将时是否有验证了起义 是1 否0.
	
	
	/// <summary>
	/// V2-国家->初始化
	/// </summary>
	public void fn_Init()
	{
		self = this;
	}
	
	void Start()
	{
		fn_InitPlaceholderText();
	}
	
	/// <summary>
	/// 初始化刚与名的引导文字
	/// </summary>
	void fn_InitPlaceholderText(){
		// Sets the rename box's hint text from the localized table.
		inputField_Rename.transform.Find("Placeholder").GetComponent<Text>().text = Localization.Get("IDS_LOGIN_PlayerName");
	}
	
	/// <summary>
	/// V2-国家->点击组合切换列表
	/// </summary>
	public void Click_FightList(bool Self_Other)
	{
		// Takes the first grandchild of ScroollList_State as the list content, then shows or hides
		// child 1 of each list item according to Self_Other.
		Transform tf_ListItem = transform.Find("ScroollList_State").GetChild(0).GetChild(0);
		
		for(int i = 0;i < tf_ListItem.childCount;i++){
			tf_ListItem.GetChild(i).GetChild(1).gameObject.SetActive(Self_Other);
		}
	}
	
	/// <summary>
	/// V2-国家->查看别人面板 玩家信息
	/// </summary>
	public void fn_ViewPlayerInfo(Dictionary<string,object> PLAYER_DETAILS_INFO)
	{
		Avatar avatarbase = UI.inst.AVATAR;
		// Each value is unboxed with a direct cast, so the dictionary must hold exactly an int for
		// these keys and a ulong for id, or the cast throws. A missing key also throws.
		int idTest = (int) PLAYER_DETAILS_INFO["official"];
		Transform tf_Infoframe =transform.FindChild("Bottom");
		Text Text_Name = tf_Infoframe.FindChild("PlayerName/Text_Name").GetComponent<Text>();
		Text Text_Country = tf_Infoframe.FindChild("Image_Country/Text_Value").GetComponent<Text>();
		Text Text_Official = tf_Infoframe.FindChild("Image_Official/Text_Value").GetComponent<Text>();
		Text Text_Heros = tf_Infoframe.FindChild("Image_Heros/Text_Value").GetComponent<Text>();
		Text Text_LoginDay = tf_Infoframe.FindChild("Image_LoginDay/Text_Value").GetComponent<Text>();
		Text Text_IllusoryNum = tf_Infoframe.FindChild("Image_IllusoryNum/Text_Value").GetComponent<Text>();
		Text Text_MatchWin = tf_Infoframe.FindChild("Image_MatchWin/Text_Value").GetComponent<Text>();
		Text Text_ComboNum = tf_Infoframe.FindChild("Image_ComboNum/Text_Value").GetComponent<Text>();
		Text Text_QunYingWin = tf_Infoframe.FindChild("Image_QunYingWin/Text_Value").GetComponent<Text>();
		Text Text_DianFeng3Num = tf_Infoframe.FindChild("Image_DianFeng3Num/Text_Value").GetComponent<Text>();
		Text Text_DianFeng1Num = tf_Infoframe.FindChild("Image_DianFeng1Num/Text_Value").GetComponent<Text>();
		Text_Name.text = PLAYER_DETAILS_INFO["name"].ToString();
		// The state number is turned into a display name by Z_SelectCountry.
		Text_Country.text = Z_SelectCountry.self.fn_GetStateKeyName((int)PLAYER_DETAILS_INFO["state"]);
		Text_Official.text = "士";
		Text_Heros.text = PLAYER_DETAILS_INFO["herosNum"].ToString();
		Text_LoginDay.text = PLAYER_DETAILS_INFO["loginAccDateNum"].ToString();
		Text_IllusoryNum.text = PLAYER_DETAILS_INFO["illusoryFinishTimes"].ToString();
		Text_MatchWin.text = PLAYER_DETAILS_INFO["winCount"].ToString();
		Text_ComboNum.text = PLAYER_DETAILS_INFO["ladderWinningStreak"].ToString();
		Text_QunYingWin.text = PLAYER_DETAILS_INFO["ladderJuniorChampionTimes"].ToString();
		Text_DianFeng3Num.text = PLAYER_DETAILS_INFO["ladderSeniorTopThreeTimes"].ToString();
		Text_DianFeng1Num.text = PLAYER_DETAILS_INFO["ladderSeniorChampionTimes"].ToString();
		// The rename button appears only when the profile's id matches the signed-in avatar.
		bool isSelf = avatarbase.selfID == (ulong)PLAYER_DETAILS_INFO["id"];
		ModifButton.SetActive(isSelf);	
		ShowScript.fn_SwitchUIScene(UI_ShowMode.SwitchedScene.N_PlayerInfo,false);
	}
	public void Click_ViewSelfPlayerInfo()
	{
		UI.inst.AVATAR.reqPlayerDetailsInfo(UI.inst.AVATAR.selfID);
	}
	
	/// <summary>
	/// 修改名字->部分
	/// </summary>
	public void Click_OpenModifNamePanel()
	{
		// The 50 gold rule is checked both when opening the dialog and again when confirming.
		if((int)UI.inst.AVATAR.getDefinedProperty("gold")>=50){
			Black_ModifName.SetActive(true);
		}else{
			DnyamicInfoManager.self.fn_AddShowDnyInfo(Localization.Get("IDS_PLAYERINFO_NotGold"));
		}
	}
	public void Click_ModifName()
	{
		if((int)UI.inst.AVATAR.getDefinedProperty("gold")>=50){
			// Blank names and unchanged names are refused with their own notices, and both
			// comparisons use the trimmed text.
			if(inputField_Rename.text.Trim() != string.Empty){
				if(inputField_Rename.text.Trim() != UI.inst.AVATAR.avatarName){
					// Sends the trimmed text the checks used. The dialog closes at once, without
					// waiting for the reply.
					UI.inst.AVATAR.reqChangeName(inputField_Rename.text.Trim());					
					Black_ModifName.SetActive(false);
				}else{
					DnyamicInfoManager.self.fn_AddShowDnyInfo(Localization.Get("IDS_PLAYERINFO_SameName"));
				}
			}else{
				DnyamicInfoManager.self.fn_AddShowDnyInfo(Localization.Get("IDS_DNYINFO_MustInputName"));
			}
		}
		else{
			DnyamicInfoManager.self.fn_AddShowDnyInfo(Localization.Get("IDS_PLAYERINFO_NotGold"));
		}
	}
	/// <summary>
	/// Copies UI.inst.AVATAR.avatarName into the profile's name label.
	/// </summary>
	public void fn_respMoidName()
	{
		transform.FindChild("Bottom/PlayerName/Text_Name").GetComponent<Text>().text = UI.inst.AVATAR.avatarName;
	}
}
