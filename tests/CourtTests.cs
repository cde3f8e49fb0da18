/*
 * Drives the court screens through scripted sessions: each test logs in, feeds server messages and
 * UI calls through Play.Run, then checks the scene through Engine.Find and the outgoing calls
 * recorded in Server.calls. The tests cover choosing a country, claiming salaries and claiming
 * quest awards.
 */
using KBEngine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CourtTests
{
	const string Panel = "/Canvas/Panel_SelectCountry", Court = "/Canvas/C_Court";
	/// <summary>
	/// Both list paths point at a parent whose children are one row each, which lets ClickClaim
	/// pick a row by its child index.
	/// </summary>
	const string Salaries = Court + "/ZhengWu_Black/Frame_LingShang/List_Salary/Scrooll_ItemParent", Quests = Court + "/ZhengWu_Black/Frame_ZhengWu/List_Quest/Scrooll_ItemParent";

	/// <summary>
	/// Reads the player entity of the running KBEngine app; the cast expects the logged-in player
	/// to be an Avatar.
	/// </summary>
	static Avatar Me { get { return (Avatar)KBEngineApp.app.player(); } }
	static bool Shown(string path) { return Engine.Find(path).activeSelf; }
	static void ClickClaim(string list, int i) { Engine.Click(Engine.Find(list).transform.GetChild(i).Find("Button_LingQu").gameObject); }

	[Fact]
	public void ChoosingACountrySendsItAndItsAnswerSetsTheCountryAndClosesThePanel()
	{
		Play.Login();
		// Seven values, one per country index 0 to 6. Indices 1 and 4 are 0, and the smallest
		// non-zero value is 60 at index 3, so the checks below expect index 3 to be preselected.
		Play.Run("server onNeedChooseState [[100,0,80,60,0,90,70]]", "call /Canvas UI_ShowMode.Click_AskSelectState");
		Assert.True(Shown(Panel));
		// The lowest salary is preselected; the countries with none are greyed and cannot be clicked.
		Assert.Equal("Han", Play.Text(Panel + "/Text_Name"));
		Assert.Equal("60", Play.Text(Panel + "/CountryListParent/3/Text_Num"));
		foreach (string i in new[] { "1", "4" })
			Assert.False(Engine.Find(Panel + "/SelectCountryParent/" + i).GetComponent<Button>().enabled);

		// Selecting country 5 updates the introduction text, and Click_Enter sends reqChooseState
		// with that index.
		Play.Run("call " + Panel + " Z_SelectCountry.Click_SelectCountry [5]", "call " + Panel + " Z_SelectCountry.Click_Enter");
		Assert.Equal("Famed horsemen.", Play.Text(Panel + "/Text_Introduce"));
		Assert.Contains("-> base reqChooseState [5]", Server.calls);
		// An answer of [5,0] closes the panel and stores 5 as the avatar's country; the next test
		// sends [5,2] instead.
		Play.Run("server respChooseState [5,0]");
		Assert.False(Shown(Panel));
		Assert.Equal(5, Me.Country);
	}

	[Fact]
	public void AFailedChoiceKeepsThePanelOpenAndShowsItsNotice()
	{
		Play.Login();
		// With 2 as the second value, the country stays 0 and a notice is added under
		// DnyInfoParent instead of the panel closing.
		Play.Run("server onNeedChooseState [[100,90,80,60,50,90,70]]", "call /Canvas UI_ShowMode.Click_AskSelectState", "server respChooseState [5,2]");
		Assert.True(Shown(Panel));
		Assert.Equal(0, Me.Country);
		Assert.Equal("Cannot change now.", Play.Text("/Tips/DnyInfoParent/Ref_DnyInfo(Clone)/3"));
	}

	[Fact]
	public void WaitingSalariesShowRowsAndBadgesAndAClaimsAnswerRemovesItsRow()
	{
		Play.Login();
		Assert.False(Shown(Court + "/Icon_CourtCorn"));
		// Setting the salaries raises the court badge and the LS tab badge but not the ZW badge,
		// which the quest test raises.
		Play.Run("set currSalary 100", "set noviceSalary 50");
		Assert.True(Shown(Court + "/Icon_CourtCorn") && Shown(Court + "/Icon_ButCorn_LS"));
		Assert.False(Shown(Court + "/Icon_ButCorn_ZW"));

		Play.Run("call /Canvas UI_ShowMode.Click_QuickEnterScene [0]", "wait 2", "call " + Court + " C_CourtMain.Click_OpenFrame [1]");
		Assert.Equal("100", Play.Text(Salaries + "/Ref_ItemCell(Clone)/Text_AwardNum"));
		// Child 1 is the novice row and child 0 the state row. Claiming child 1 first keeps child
		// 0 at the same index for the second claim.
		ClickClaim(Salaries, 1);
		Assert.Contains("-> base reqReceiveNoviceSalary []", Server.calls);
		Play.Run("server respReceiveNoviceSalary [0]");
		Assert.Equal("Got 50 novice pay.", Play.Text("/Canvas/Panel_RandomMap/Panel_Frame_Tips/Frame/BottomFrame/ContentBoard/Text_Content"));
		ClickClaim(Salaries, 0);
		Assert.Contains("-> base reqReceiveStateSalary []", Server.calls);
		Play.Run("server respReceiveStateSalary [0]");
		// Once both answers arrive, no row is left and both badges are off.
		Assert.Equal(0, Engine.Find(Salaries).transform.childCount);
		Assert.False(Shown(Court + "/Icon_CourtCorn") || Shown(Court + "/Icon_ButCorn_LS"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void QuestRowsFollowTheirProgressWithOnePopupAndOnlyAFinishedOneCanBeClaimed()
	{
		Play.Login();
		// Both quests are at schedule 1 and unfinished, so the first claim below must send
		// nothing.
		Play.Run("server onUpdateQuestInfo [[{\"questID\":1,\"questSchedule\":1},{\"questID\":2,\"questSchedule\":1}]]");
		Assert.True(Shown(Court + "/Icon_ButCorn_ZW"));
		Play.Run("call /Canvas UI_ShowMode.Click_QuickEnterScene [0]", "wait 2", "call " + Court + " C_CourtMain.Click_OpenFrame [2]");
		Transform second = Engine.Find(Quests).transform.GetChild(1);
		Assert.Equal("Recruit a hero.", second.Find("Text_Introduce").GetComponent<Text>().text);
		Assert.Same(GeneralResources.self.EquipIcon[31], second.Find("Icon_Award").GetComponent<Image>().sprite);

		ClickClaim(Quests, 0);
		Assert.DoesNotContain("-> base reqGetQuestAwards [1]", Server.calls);

		// Quest 1 reaching 3 shows the update popup once. The same update repeated after it closes
		// does not show it again, but the row's count text still follows.
		Play.Run("server onUpdateQuestInfo [[{\"questID\":1,\"questSchedule\":3}]]", "wait 0.2");
		Assert.True(Shown("/Tips/Panel_QuestUpdate"));
		Assert.Equal("Win 3 battles.", Play.Text("/Tips/Panel_QuestUpdate/Text_Introduce"));
		Play.Run("wait 3", "server onUpdateQuestInfo [[{\"questID\":1,\"questSchedule\":3}]]", "wait 0.2");
		Assert.False(Shown("/Tips/Panel_QuestUpdate"));
		Assert.Equal("3", Play.Text(Quests + "/Ref_ItemCell(Clone)/Text_CurNum"));

		ClickClaim(Quests, 0);
		Assert.Contains("-> base reqGetQuestAwards [1]", Server.calls);
		// The award answer removes quest 1's row, which leaves quest 2 as the only child.
		Play.Run("server respGetQuestAwards [1,0,300,0]");
		Assert.Equal("Recruit a hero.", Play.Text(Quests + "/Ref_ItemCell(Clone)/Text_Introduce"));
		Assert.Equal(1, Engine.Find(Quests).transform.childCount);
		Assert.Empty(Engine.Exceptions);
	}
}
