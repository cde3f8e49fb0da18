/*
 * Drives the ladder screen with scripted Play commands and fake server messages, then checks the
 * drawn texts, colours, avatar state and the exact list of requests in Server.calls. Most tests
 * log in, open the ladder scene with EnterLadder and clear Server.calls, so only the requests of
 * the step under test remain; then they run that step. Me reads the avatar the UI holds, and M is
 * the prefix of every ladder path. Several tests end by asserting that Engine.Exceptions is empty,
 * since a step can throw inside the game loop without failing the Play call.
 */
using KBEngine;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LadderTests
{
	const string M = "/Canvas/J_Match/";
	/// <summary>
	/// A second avatar, entity 7, entering the space; the fight test sends it as the opponent that
	/// ends the wait for a match.
	/// </summary>
	const string Opp = "enter 7 {\"name\":\"Cao Cao\",\"nameB\":\"Cao Cao\",\"UID\":2002,\"spaceType\":0,\"heroID\":2,\"AIStatus\":0}";

	static Avatar Me { get { return UI.inst.AVATAR; } }

	/// <summary>
	/// Clicks the quick-enter button with index 3 and waits three seconds, so the ladder screen has
	/// finished opening before any check.
	/// </summary>
	static void EnterLadder()
	{
		Play.Run("call /Canvas UI_ShowMode.Click_QuickEnterScene [3]", "wait 3");
	}

	[Fact]
	public void LadderScreenShowsRulesScoresTitlesAndRankRows()
	{
		Play.Login();
		// Login alone asks for the ladder's random rules, before the ladder screen is ever opened.
		Assert.Contains("-> base reqLadderRandomRules []", Server.calls);
		EnterLadder();
		// The server pushes, in turn, the common state, the random rules, the battle state and the
		// friend rank list; the checks below read what they drew.
		Play.Run("server onLadderCommon [3,3]", "server respLadderRandomRules [1,1,0,0,1,1,[]]", "server onLadderBattle [0,2,45,0,600,3]",
			"server respLadderFriendRankList [{\"values\":[{\"id\":2002,\"name\":\"Cao Cao\",\"ladderJuniorLevel\":1,\"state\":2,\"ladderSeniorPoint\":700}]}]");
		Assert.Equal("Only hero: <color=#FF8000>Lian Po</color>", Play.Text(M + "Text_HeroSoldier"));
		Assert.Equal(Color.white, Engine.Find(M + "WeekIconsParent/3").GetComponent<Image>().color);
		Assert.NotEqual(Color.white, Engine.Find(M + "WeekIconsParent/4").GetComponent<Image>().color);
		Assert.Equal("145/300", Play.Text(M + "Text_CurAndMax_QY"));
		Assert.Equal("Silver", Play.Text(M + "Text_TitleStr_QY"));
		Assert.Equal("600/ 1000", Play.Text(M + "Text_CurAndMax_DF"));
		Assert.Equal("Warlord", Play.Text(M + "Text_TitleStr_DF"));
		Assert.Equal("Cao Cao", Play.Text(M + "List_QY/List_Scrooll/Scrooll_ItemParent/Ref_ItemCell(Clone)/2/0"));

		// Cleared here so the assertion below sees only the four requests sent by switching to the
		// senior list and pressing the two debug keys, in that order.
		Server.calls.Clear();
		Play.Run("call " + M + " MatchScript.Click_SwitchList [2]",
			"server respLadderSeniorRankList [[{\"dbid\":9,\"name\":\"Lu Bu\",\"state\":3,\"point\":1200,\"status\":0}]]",
			"server onLadderSeniorRankStatusChange [9,1]", "key Alpha1", "key Alpha4");
		Assert.Equal(new[] { "-> base reqAddSeniorRankFollowing []", "-> base reqLadderSeniorRankList []",
			"-> base reqDebugSetLadderPoint [0,1790]", "-> base reqCheckGetLadderFinalRewards [1]" }, Server.calls);
		Assert.Equal("Lu Bu", Play.Text(M + "List_DF/List_Scrooll/Scrooll_ItemParent/Ref_ItemCell(Clone)/2/0"));
		// The status change for dbid 9 is expected to reach the avatar's senior rank info at index
		// 1.
		Assert.Equal(1, Me.TopRankList_Info[1].status);

		Play.Run("call " + M + " AwardTable.Click_OpenAwardTableDF []");
		// GetChild(1) is the second condition row of the peak award table.
		Transform row2 = Engine.Find(M + "Black_AwardTable/Frame_DianFeng/ParentDF").transform.GetChild(1);
		Assert.Equal("Score at least 500", row2.Find("Text_Condition").GetComponent<Text>().text);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void FightWaitsForAnOpponentAndCancelLeavesTheQueue()
	{
		Play.Login();
		EnterLadder();
		Server.calls.Clear();
		// After three seconds with no opponent entering, the matching panel is still up.
		Play.Run("call " + M + " MatchScript.Click_StartMatch []", "wait 3");
		Assert.True(Engine.Find(M + "Black_MatchOpp").activeSelf);
		Play.Run("call " + M + " MatchScript.Click_CancelMatch []");
		Assert.False(Engine.Find(M + "Black_MatchOpp").activeSelf);

		// Output is collected over both runs, so the regex below counts the matched text across
		// the whole fight: exactly once.
		string output = Play.Run("call " + M + " MatchScript.Click_StartMatch []", Opp, "wait 0.5");
		// Half a second after the opponent enters, the match is not yet marked complete; it is
		// only complete after the further three seconds.
		Assert.False(MatchScript.self.isMatchOK);
		output += Play.Run("wait 3");
		Assert.True(MatchScript.self.isMatchOK);
		Assert.Equal(new[] { "-> base reqAddLadderMate []", "-> base reqCancelLadderMate []", "-> base reqAddLadderMate []",
			"-> base reqRemoveSeniorRankFollowing []" }, Server.calls);
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(output, "找到敌方主将"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void PeakTierComesFromTheScoreThenFromTheWorldRank()
	{
		Play.Login();
		// Each tuple feeds a score and a world rank into onLadderBattle and expects Title_Top. A
		// score of 600 with no rank gives 2 and 100 gives 3. A score of 1200 gives 1 with world
		// rank 3 but 2 with rank 50, so the rank decides once the score is high.
		foreach (var (score, worldRank, tier) in new[] { (600, 0, 2), (100, 0, 3), (1200, 3, 1), (1200, 50, 2) })
		{
			Play.Run("server onLadderBattle [1,3,0," + worldRank + "," + score + ",0]");
			Assert.Equal(tier, Me.Title_Top);
		}
	}

	[Fact]
	public void RankResultPlaysOnceAfterABattleAndADropCountsDown()
	{
		BattleTests.Load("server onLadderBattle [0,2,10,0,600,3]", "call /Canvas UI_ShowMode.Click_QuickEnterScene [3]", "wait 3");
		Play.Run("server onLadderBattleResult [0,10,1,2,9,90]", "server onLadderBattle [0,3,90,0,600,0]", "wait 8", "click /MainManager/ButtonExit", "wait 2.5");
		Assert.Equal("Lose -20", Play.Text(M + "Panel_AddScore/0"));
		var shown = new System.Collections.Generic.List<string>();
		// Samples the score thirty times, 0.1 s apart, to catch the animated count. It must pass
		// 100 / 300, never show 111 / 300 or 50 / 100, and settle at 90 / 100, so it counts down
		// and then drops a tier.
		for (int i = 0; i < 30; i++) { Play.Run("wait 0.1"); shown.Add(Play.Text(M + "Text_CurAndMax_QY")); }
		Assert.Contains("100 / 300", shown);
		Assert.DoesNotContain("111 / 300", shown);
		Assert.DoesNotContain("50 / 100", shown);
		Assert.Equal("90 / 100", shown[29]);
		Assert.Equal("Bronze", Play.Text(M + "Text_TitleStr_QY"));

		// Reloading the main scene and entering again checks that the result plays once: the score
		// is shown in the static format without spaces, and the add-score panel stays hidden.
		SceneManager.LoadScene("MainUI");
		Play.Run("wait 1");
		EnterLadder();
		Play.Run("wait 3");
		Assert.Equal("90/100", Play.Text(M + "Text_CurAndMax_QY"));
		Assert.False(Engine.Find(M + "Panel_AddScore").activeSelf);
	}

	[Fact]
	public void RewardPopupsShowOneAfterAnother()
	{
		Play.Login();
		// Level rewards and final rewards arrive together; only the copper popup is shown first,
		// while the item popup waits its turn.
		Play.Run("server onLadderBattle [0,2,45,0,600,3]", "server onLadderLevelRewards [0,300]", "server onLadderFinalRewards [1,1,50,0,0,20]");
		Assert.Equal("300", Play.Text(M + "Black_MatchAward_Copper/Frame/Text_Copper"));
		Assert.False(Engine.Find(M + "Black_MatchAward_Item").activeSelf);

		Play.Run("call " + M + " AwardShow.Click_CloseAndCheckNextAward []");
		Assert.False(Engine.Find(M + "Black_MatchAward_Copper").activeSelf);
		Assert.Equal("Gold X 20", Play.Text(M + "Black_MatchAward_Item/Frame/ImageIcon/Text_Name"));
		Play.Run("call " + M + " AwardShow.Click_CloseAndCheckNextAward []");
		Assert.False(Engine.Find(M + "Black_MatchAward_Item").activeSelf);
		// After the second close the avatar's MatchAwards queue is empty, so no further popup is
		// pending.
		Assert.Empty(Me.MatchAwards);
	}

	[Fact]
	public void LeavingTheSeniorListStopsFollowingIt()
	{
		Play.Login();
		EnterLadder();
		Play.Run("call " + M + " MatchScript.Click_SwitchList [2]", "call " + M + " MatchScript.Click_SwitchList [1]",
			"call " + M + " MatchScript.Click_SwitchList [2]");
		Server.calls.Clear();
		// Clearing before the last switch and then waiting over a minute checks that leaving the
		// senior list sends one remove request and nothing else, not even a refresh of the list.
		Play.Run("call " + M + " MatchScript.Click_SwitchList [1]", "wait 61");
		Assert.Equal(new[] { "-> base reqRemoveSeniorRankFollowing []" }, Server.calls);
	}
}
