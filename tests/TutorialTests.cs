/*
 * Plays tutorial levels through the same harness: a login edited to a new player with a chosen set
 * of done levels, a map whose icons open a level's popup, and battles built from scripted server
 * messages. Login, Enter and the Opp and Info constants make up one fixed sequence that every
 * battle test replays, so tests differ only in the done levels and the messages sent afterwards.
 * The checks cover the map's Swords marks, the popup text, the talk and result panels, the
 * requests in Server.calls and the guide's positions on each screen.
 */
using System.Linq;
using KBEngine;
using UnityEngine;
using Xunit;

public class TutorialTests
{
	const string Map = "/Canvas/Panel_RandomMap", Popup = Map + "/Black_TutBattleFrame/Frame/BottomFrame";
	/// <summary>
	/// The "enter 2" line brings in the opponent entity, a robot named Bandit, which the battle
	/// then shows as Bandit Chief.
	/// </summary>
	const string Opp = "enter 2 {\"name\":\"Bandit\",\"nameB\":\"Bandit\",\"UID\":0,\"spaceType\":4,\"heroID\":0,\"heroLevel\":1,\"equipID\":0,\"winCountC\":0,\"AIStatus\":0,\"isRobot\":1,\"heroMN\":0,\"heroSkillUseRemain\":0,\"skillCoolDown\":0,\"callForHelpUsed\":0,\"reserveSpare\":0,\"reserveSpareUsed\":0}";
	/// <summary>
	/// BLOCK stands in player1's only soldier's blockID, so one template serves both entering, with
	/// 0, and resetting, with 4, which puts the soldier under Block_0_0 or Block_4_0.
	/// </summary>
	const string Info = "server respBattleInfo [{\"space\":{\"spaceType\":4,\"roundNum\":1,\"actionAvatarID\":1,\"redRound\":0,\"dec\":0,\"mapID\":1,\"musicID\":2}," +
		"\"player1\":{\"avatarID\":1,\"remainTime\":30,\"actionPoint\":3,\"heroInfo\":{\"heroID\":1,\"heroHp\":10,\"heroPos\":2,\"heroPower\":0,\"heroForce\":0,\"heroSkill\":{\"buffList\":[],\"idList\":[]}}," +
		"\"soldiersInfoList\":{\"values\":[{\"id\":1,\"typeID\":1,\"hp\":3,\"area\":0,\"blockID\":BLOCK}]},\"barrackInfoList\":{\"values\":[]},\"enrageList\":[],\"teamsInfoList\":{\"values\":[]},\"reserveList\":[1,2,3],\"equipInfo\":{\"equipID\":0,\"baozhuValue\":0}}," +
		"\"player2\":{\"avatarID\":2,\"remainTime\":0,\"actionPoint\":0,\"heroInfo\":{\"heroID\":2,\"heroHp\":8,\"heroPos\":2,\"heroPower\":0,\"heroForce\":0,\"heroSkill\":{\"buffList\":[],\"idList\":[]}}," +
		"\"soldiersInfoList\":{\"values\":[{\"id\":2,\"typeID\":1,\"hp\":3,\"area\":0,\"blockID\":5}]},\"barrackInfoList\":{\"values\":[]},\"enrageList\":[],\"teamsInfoList\":{\"values\":[]},\"reserveList\":[1,2,3],\"equipInfo\":{\"equipID\":0,\"baozhuValue\":0}}},0]";

	// The README's login as a new player (guide step 0) with these tutorial levels done.
	static void Login(string levels)
	{
		// string.Replace leaves the text unchanged when a pattern is missing, so if the login ever
		// lacks either exact substring, the test runs with the stock tutorial state.
		Play.Login(l => l.Replace("\"tutorialID\":100", "\"tutorialID\":0").Replace("[[101,102,103,104,200]]", "[[" + levels + "]]"));
	}

	/// <summary>
	/// Icons are found by number alone, Icons1_ followed by num, so icon 2 is the icon for level
	/// 102 in these tests.
	/// </summary>
	static string Icon(int num) { return Map + "/IconParent/Icons1_" + num; }
	static bool Active(string path) { return Engine.Find(path).activeSelf; }

	// The level's popup from the map, entering it, and the server's answer, opponent and space loading its battle.
	static void Enter(int num, int level)
	{
		// The order matters: the popup must open before its entry button, and the battle info is
		// sent only after the space type, the opponent and the map mapping, with a wait between
		// each stage.
		Play.Run("call " + Icon(num) + " IconParam.Click_Icon []", "call " + Map + " RandomMap.Click_Entry5TutBattle []",
			"server respEnterNovice [" + level + ",0]", "set spaceType 4", Opp, "fire addSpaceGeometryMapping [\"tutorial\"]", "wait 1", Info.Replace("BLOCK", "0"), "wait 1");
	}

	[Fact]
	public void ALevelFromTheTutorialMapLoadsItsBattleWithTalksShowsItsResultAndLeavesBackToTheMap()
	{
		Login("101");
		Assert.True(Active(Map));
		// With only 101 done, the Swords mark sits on icon 2 and not on the done icon 1.
		Assert.False(Active(Icon(1) + "/Swords"));
		Assert.True(Active(Icon(2) + "/Swords"));

		Play.Run("call " + Icon(2) + " IconParam.Click_Icon []");
		Assert.Equal("Attack", Play.Text(Popup + "/LabBottom/Text"));
		Assert.Equal("Line up to attack.", Play.Text(Popup + "/ContentBoard/Text_Content"));
		Enter(2, 102);
		Assert.Contains("-> base reqEnterNovice [102]", Server.calls);
		Assert.Equal("Line up three to attack.", Play.Text("/TutorialBattle/Panel_Talk/Text_Talk"));
		Assert.Equal("Bandit Chief", Play.Text("/Parts/Player2/Text_HeroName"));
		// No reqBeReady is sent while the opening talk is shown; it goes out only once
		// Click_NextTalk closes the talk.
		Assert.DoesNotContain("-> cell reqBeReady []", Server.calls);

		Play.Run("call /TutorialBattle TutorialBattle.Click_NextTalk []", "wait 1");
		Assert.False(Active("/TutorialBattle/Panel_Talk"));
		Assert.Equal("Attack", Play.Text("/TutorialBattle/Text_Title"));
		Assert.Equal("Line up to attack.", Play.Text("/TutorialBattle/Text_Tip"));
		Assert.Contains("-> cell reqBeReady []", Server.calls);

		// A round end of 3 shows NoviceResults2, the state minus one.
		Play.Run("server battleStart []", "server onNoviceRoundEnd [3]", "wait 1");
		Assert.True(Active("/TutorialBattle/NoviceResults2"));

		Play.Run("call /Parts/TalkScript HeroTalk.Click_LeaveNovice []", "leave 2", "wait 3");
		Assert.Contains("-> base reqLeaveNovice []", Server.calls);
		// Leaving tears down MainManager and brings back the map, with the Swords mark moved from
		// icon 2 to icon 3.
		Assert.Null(Engine.Find("/MainManager"));
		Assert.True(Active(Map));
		Assert.False(Active(Icon(2) + "/Swords"));
		Assert.True(Active(Icon(3) + "/Swords"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void OnlyALevelWhoseRoadIsOpenedByTheDoneLevelsBeforeItOpens()
	{
		Login("101");
		// Icon 3's road is not opened by 101 alone, so clicking it opens no popup, while the done
		// icon 1 still does.
		Play.Run("call " + Icon(3) + " IconParam.Click_Icon []");
		Assert.False(Active(Map + "/Black_TutBattleFrame"));
		Play.Run("call " + Icon(1) + " IconParam.Click_Icon []");
		Assert.Equal("First Steps", Play.Text(Popup + "/LabBottom/Text"));
	}

	[Fact]
	public void EachRoundResultShowsItsOwnMarkOnlyAPassDoesTheLevelAndAResetStartsItOver()
	{
		Login("101");
		Enter(2, 102);
		for (int state = 1; state <= 3; state++)
		{
			Play.Run("server onNoviceRoundEnd [" + state + "]");
			// For each state from 1 to 3, exactly NoviceResults(state-1) is active, and only state
			// 3 marks 102 done.
			Assert.Equal(new[] { state == 1, state == 2, state == 3 }, Enumerable.Range(0, 3).Select(i => Active("/TutorialBattle/NoviceResults" + i)));
			Assert.Equal(state == 3, UI.inst.AVATAR.fn_isDoneLevel(102));
		}

		// The reset is answered by a new respEnterNovice and battle info with BLOCK as 4, so the
		// soldier must appear under Block_4_0 and no longer under Block_0_0.
		Play.Run("server onNoviceRoundEnd [1]", "call /TutorialBattle TutorialBattle.Click_ResetNovice []", "server respEnterNovice [102,1]", "wait 1", Info.Replace("BLOCK", "4"), "wait 1");
		Assert.Contains("-> base reqResetNovice []", Server.calls);
		Assert.False(Active("/TutorialBattle/NoviceResults0"));
		Assert.NotNull(Engine.Find("/Player1/Block_4_0/Soldier1"));
		Assert.Null(Engine.Find("/Player1/Block_0_0/Soldier1"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AfterLeavingALevelTheNextOneLoadsItsOwnBattle()
	{
		Login("101");
		Enter(2, 102);
		Play.Run("call /Parts/TalkScript HeroTalk.Click_LeaveNovice []", "leave 2", "wait 3");
		// Entering the same level again after leaving must rebuild the talk and the soldier, not
		// reuse the torn-down battle.
		Enter(2, 102);
		Assert.Equal("Line up three to attack.", Play.Text("/TutorialBattle/Panel_Talk/Text_Talk"));
		Assert.NotNull(Engine.Find("/Player1/Block_0_0/Soldier1"));
	}

	[Fact]
	public void TheGuideStepChosenByTheCountryShowsItsHandAndTipInItsPlaceOnEachScreen()
	{
		// With every listed level done, the login sends reqChooseState, and the reply [3,0] leads
		// to reqSetTutorialID [1].
		Login("101,102,103,104,200");
		Assert.Contains(Server.calls, c => c.StartsWith("-> base reqChooseState ["));
		Play.Run("server respChooseState [3,0]", "wait 1.2");
		Assert.Contains("-> base reqSetTutorialID [1]", Server.calls);
		// The guide's centre and the hand share the position (-250, -20) on the first screen, and
		// the tip frame stays hidden there.
		Assert.Equal(new Vector2(-250, -20), Engine.Find("/Canvas/GuideFrame/Guide_Center").GetComponent<RectTransform>().anchoredPosition);
		Assert.Equal(new Vector2(-250, -20), Engine.Find("/Canvas/HandRect").GetComponent<RectTransform>().anchoredPosition);
		Assert.False(Active("/Canvas/TextFrame_Tips"));

		Play.Run("call /Canvas UI_ShowMode.Click_SwitchUIScene [1]", "wait 1.2");
		// On scene 1 the guide moves to (-220, 24) and shows its tip; scene 2 hides the guide
		// frame.
		Assert.Equal(new Vector2(-220, 24), Engine.Find("/Canvas/GuideFrame/Guide_Center").GetComponent<RectTransform>().anchoredPosition);
		Assert.True(Active("/Canvas/HandRect"));
		Assert.Equal("Go and find a hero.", Play.Text("/Canvas/TextFrame_Tips/Text_Content"));

		Play.Run("call /Canvas UI_ShowMode.Click_SwitchUIScene [2]");
		Assert.False(Active("/Canvas/GuideFrame"));
		Assert.Empty(Engine.Exceptions);
	}
}
