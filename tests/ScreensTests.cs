/*
 * Covers screen navigation from the main city. Landmark buttons open a screen and go back returns;
 * queued tips open one after another; guide mode overlays a screen. Settings store toggles, switch
 * language and send feedback, and the own profile shows server data and handles renames. Landmark
 * is a call prefix that takes the button index in brackets: [2] opens the shop and [6] opens
 * settings. Profile is a server answer reused by both profile tests.
 */
using System.Linq;
using KBEngine;
using UnityEngine;
using Xunit;

public class ScreensTests
{
	const string Landmark = "call /Canvas/A_MainCity Drag_City.fn_ClickMainButton ";
	const string Profile = "server respPlayerDetailsInfo [{\"id\":1001,\"name\":\"Liu Bei\",\"state\":5,\"official\":0,\"herosNum\":3,\"loginAccDateNum\":12," +
		"\"illusoryFinishTimes\":4,\"winCount\":7,\"ladderWinningStreak\":2,\"ladderJuniorChampionTimes\":1,\"ladderSeniorTopThreeTimes\":0,\"ladderSeniorChampionTimes\":0}]";

	static bool Active(string path) { return Engine.Find(path).activeSelf; }

	[Fact]
	public void ALandmarkOpensItsScreenGoBackReturnsAndQueuedTipsOpenOneAfterAnother()
	{
		Play.Login();
		// The hero-info change queues the tips that show after returning to the main city.
		Play.Run("server onLoginHeroInfosChange [[1],[1],[],[]]", Landmark + "[2]", "wait 2");
		Assert.True(Active("/Canvas/G_Shop"));
		Assert.False(Active("/Canvas/A_MainCity"));
		Assert.Equal("Shop", Play.Text("/Canvas/IF_UINameInfo/0"));
		Assert.True(Active("/Canvas/BT_GoBack"));
		Assert.Equal(UI_ShowMode.SwitchedScene.G_Shop, UI_Manager.self.CurSceneMode);

		Play.Run("call /Canvas UI_ShowMode.fn_GoBack []", "wait 2");
		Assert.True(Active("/Canvas/A_MainCity"));
		Assert.False(Active("/Canvas/G_Shop"));
		Assert.Equal(UI_ShowMode.SwitchedScene.A_MainCity, UI_Manager.self.CurSceneMode);
		Assert.Equal("Heroes waiting: Lian Po,", Play.Text("/Canvas/Panel_RandomMap/Panel_Frame_Tips/Frame/BottomFrame/ContentBoard/Text_Content"));
		// Each call opens the next queued tip: the hero tip comes first, then the gear tip.
		Play.Run("call /Canvas UI_ShowMode.Click_NextTipsInfo []");
		Assert.Equal("Gear waiting: Bronze Sword,", Play.Text("/Canvas/Panel_RandomMap/Panel_Frame_Tips/Frame/BottomFrame/ContentBoard/Text_Content"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void GuideModeOpensTheBookOverAScreenAndGoBackClosesIt()
	{
		Play.Login();
		Play.Run(Landmark + "[2]", "wait 2", "call /Canvas UI_ShowMode.fn_SwitchGuide []");
		Assert.True(Active("/Canvas/E_Guide"));
		// Go back closes the guide first and leaves the screen under it open.
		Play.Run("call /Canvas UI_ShowMode.fn_GoBack []", "wait 1");
		Assert.False(Active("/Canvas/E_Guide"));
		Assert.True(Active("/Canvas/G_Shop"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void SettingsOpenSaveTheTogglesSwitchLanguageAndSendFeedback()
	{
		Play.Login();
		string output = Play.Run(Landmark + "[6]", "wait 1");
		// The plain output is checked as well, since an exception logged while opening settings
		// would show there.
		Assert.DoesNotContain("Exception", output);
		Assert.True(Active("/Canvas/O_Setting"));
		Assert.False(Active("/Canvas/A_MainCity"));
		Assert.Equal("0/5", Play.Text("/Canvas/O_Setting/Text_NumShow"));

		// Each toggle is clicked and then its change handler is called; the values land in
		// PlayerPrefs.
		Play.Run("click /Canvas/O_Setting/Frame/Bottom/Group1/Toggle_ShowGrid", "call /Canvas/O_Setting O_Setting.Click_ToggleChange_Grid []",
			"click /Canvas/O_Setting/Frame/Bottom/Group1/Toggle_ShowShadow", "call /Canvas/O_Setting O_Setting.Click_ToggleChange_Shadow []");
		Assert.Equal(1, PlayerPrefs.GetInt("ShowBattleGrid"));
		Assert.Equal(2, PlayerPrefs.GetInt("ShowBattleShadow"));

		Play.Run("type /Canvas/O_Setting/InputField_Message More heroes please", "type /Canvas/O_Setting/InputField_Email liu@example.com",
			"call /Canvas/O_Setting O_Setting.Click_SendMessage []");
		Assert.Contains("-> base reqSendSuggest [\"More heroes please\",\"liu@example.com\"]", Server.calls);
		// A sent feedback raises the counter from 0 to 1 of 5.
		Assert.Equal("1/5", Play.Text("/Canvas/O_Setting/Text_NumShow"));

		// The language is switched back to cn in finally, even when an assert fails, since
		// Localization is shared by every later test.
		try
		{
			// After switching to tw and going back, opening the shop shows its title in the new
			// language.
			Play.Run("call /Canvas/O_Setting O_Setting.Click_SwitchLanguages [\"tw\"]", "call /Canvas UI_ShowMode.fn_GoBack []");
			Assert.False(Active("/Canvas/O_Setting"));
			Assert.True(Active("/Canvas/A_MainCity"));
			Play.Run(Landmark + "[2]", "wait 2");
			Assert.Equal("商店", Play.Text("/Canvas/IF_UINameInfo/0"));
		}
		finally { Localization.SwitchLanguage("cn"); }
	}

	[Fact]
	public void AnEmptyFeedbackIsRefusedAndNotCounted()
	{
		Play.Login();
		// The typed message is only spaces: it is refused with a log line, no request goes out,
		// and the counter stays at 0/5.
		string output = Play.Run(Landmark + "[6]", "type /Canvas/O_Setting/InputField_Message    ", "call /Canvas/O_Setting O_Setting.Click_SendMessage []");
		Assert.Contains("不能发送空内容", output);
		Assert.DoesNotContain(Server.calls, c => c.Contains("reqSendSuggest"));
		Assert.Equal("0/5", Play.Text("/Canvas/O_Setting/Text_NumShow"));
	}

	[Fact]
	public void TheOwnProfileShowsTheServersDetailsAndARenameReachesProfileAndHeader()
	{
		Play.Login();
		Play.Run("call /Canvas/N_PlayerData PlayerInfo.Click_ViewSelfPlayerInfo []", Profile);
		// Viewing the own profile asks for details with the player's id before the answer fills
		// the panel.
		Assert.Contains("-> base reqPlayerDetailsInfo [1001]", Server.calls);
		Assert.True(Active("/Canvas/N_PlayerData"));
		Assert.Equal("Zhao", Play.Text("/Canvas/N_PlayerData/Bottom/Image_Country/Text_Value"));
		Assert.Equal("7", Play.Text("/Canvas/N_PlayerData/Bottom/Image_MatchWin/Text_Value"));
		Assert.True(Active("/Canvas/N_PlayerData/ModifButton"));

		// Gold is set first; the rename panel closes as soon as the request is sent, before any
		// answer.
		Play.Run("set gold 60", "call /Canvas/N_PlayerData PlayerInfo.Click_OpenModifNamePanel []");
		Assert.True(Active("/Canvas/N_PlayerData/Black_ModifName"));
		Play.Run("type /Canvas/N_PlayerData/inputField_Rename Xuande", "call /Canvas/N_PlayerData PlayerInfo.Click_ModifName []");
		Assert.False(Active("/Canvas/N_PlayerData/Black_ModifName"));
		Assert.Contains("-> base reqChangeName [\"Xuande\"]", Server.calls);
		// Answer code 0 applies the new name to both the profile and the header.
		Play.Run("server respChangeName [0,\"Xuande\"]");
		Assert.Equal("Xuande", Play.Text("/Canvas/N_PlayerData/Bottom/PlayerName/Text_Name"));
		Assert.Equal("Xuande", Play.Text("/Canvas/IF_PlayerInfo/Text_PlayerName"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ARenameErrorCodeShowsItsNoticeThatRisesAndGoesAndKeepsTheName()
	{
		Play.Login();
		Play.Run("call /Canvas/N_PlayerData PlayerInfo.Click_ViewSelfPlayerInfo []", Profile, "server respChangeName [2,\"Xuande\"]", "wait 0.5");
		Transform bars = Engine.Find("/Tips/DnyInfoParent").transform;
		// Code 2 adds a notice bar whose fourth child holds the text, and both names stay
		// unchanged.
		Assert.Equal("Same name.", bars.GetChild(0).GetChild(3).GetComponent<UnityEngine.UI.Text>().text);
		Assert.Equal("Liu Bei", Play.Text("/Canvas/N_PlayerData/Bottom/PlayerName/Text_Name"));
		Assert.Equal("Liu Bei", Play.Text("/Canvas/IF_PlayerInfo/Text_PlayerName"));
		Play.Run("wait 2");
		// Two seconds later the notice has gone, and its parent has no children.
		Assert.Equal(0, bars.childCount);
	}
}
