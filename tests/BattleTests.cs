/*
 * Scripts whole battles through Play.Run commands (login, entity entry, property sets, server
 * messages, drags, clicks, calls and waits), then checks the scene found by Engine.Find, the texts
 * shown and the requests recorded in Server.calls. LoadAgainst builds the shared start: login, the
 * caller's setup, the opponent entering as entity 2, both boards filled from battleDataInit, the
 * space mapping fired and the battle started. Round adds the player's first round and clears
 * Server.calls, so each test sees only its own requests. Most tests end by asserting
 * Engine.Exceptions is empty, so a failure inside a handler fails the test even when the scene
 * looks right.
 */
using System.Linq;
using KBEngine;
using UnityEngine;
using Xunit;

public class BattleTests
{
	/// <summary>
	/// The opponent's entry as entity 2 with its property JSON; the first-hero test edits it with a
	/// plain string Replace, so the text "\"heroID\":2" must stay exactly as written here.
	/// </summary>
	const string Opp = "enter 2 {\"name\":\"Cao Cao\",\"nameB\":\"Cao Cao\",\"UID\":2002,\"spaceType\":1,\"heroID\":2,\"heroLevel\":3,\"equipID\":0,\"winCountC\":4,\"AIStatus\":0,\"isRobot\":0,\"heroMN\":0,\"heroSkillUseRemain\":0,\"skillCoolDown\":0,\"callForHelpUsed\":0,\"reserveSpare\":0,\"reserveSpareUsed\":0}";

	// Login, an opponent, both boards from battleDataInit, the space mapping and the title.
	internal static void Load(params string[] before)
	{
		LoadAgainst(Opp, before);
	}

	/// <summary>
	/// Runs the caller's commands after login but before the opponent enters, so values such as
	/// heroID or hero info are already in place when the boards load and the battle starts.
	/// </summary>
	static void LoadAgainst(string opp, params string[] before)
	{
		Play.Login();
		Play.Run(before);
		Play.Run(opp, "set spaceType 1",
			"server battleDataInit [1,{\"values\":[{\"id\":1,\"typeID\":1,\"hp\":3,\"area\":0,\"blockID\":0},{\"id\":3,\"typeID\":2,\"hp\":2,\"area\":0,\"blockID\":1},{\"id\":5,\"typeID\":1,\"hp\":3,\"area\":1,\"blockID\":0}]},[1,2,3],1,2,1]",
			"server@2 battleDataInit [0,{\"values\":[{\"id\":2,\"typeID\":7,\"hp\":4,\"area\":0,\"blockID\":2}]},[1,7,3],1,2,1]",
			"fire addSpaceGeometryMapping [\"battle\"]", "wait 12", "server battleStart []", "set heroMN 2");
	}

	// Load with Jing Ke (hero 6) as the player's hero, then the player's first round.
	static void Round(params string[] during)
	{
		// The during commands run between Load and roundStart, so settings such as
		// heroSkillUseRemain or skillCoolDown are in place when the round begins; clearing
		// Server.calls afterwards drops reqBeReady and other setup requests from the exact-list
		// asserts.
		Load("set heroID 6");
		Play.Run(during);
		Play.Run("server roundStart [1,1,30.0,0]", "wait 1");
		Server.calls.Clear();
	}

	/// <summary>
	/// Presence check used both ways: true means the path resolves, and false after a move or
	/// removal means the object left that place.
	/// </summary>
	static bool Has(string path)
	{
		return Engine.Find(path) != null;
	}

	[Fact]
	public void TheSpaceMappingLoadsBothBoardsAndTheRoundsAndHeroValuesShow()
	{
		Load();
		// Firing the space mapping during load is what sends reqBeReady to the cell.
		Assert.Contains("-> cell reqBeReady []", Server.calls);
		// Block names carry column then row, and these asserts fix the blockID mapping at six
		// columns per row: blockID 0 is Block_0_0, 1 is Block_1_0, 6 is Block_0_1, 10 is
		// Block_4_1.
		Assert.Equal("3", Play.Text("/Player1/Block_0_0/Soldier1/Text_HP"));
		Assert.True(Has("/Player1/Block_1_0/Soldier3"));
		// A soldier with area 1 goes into the barrack's block rather than onto the board.
		Assert.True(Has("/Parts/Player1/Barrack/Block_0/Soldier5"));
		Assert.Equal("4", Play.Text("/Player2/Block_2_0/Soldier2/Text_HP"));

		// The two values after -10 in onUpdateHp show as the player's and the opponent's hit
		// points, and the first roundStart value shows as the round number.
		Play.Run("server onUpdateHp [-10,20,18]", "server onUpdateAp [-10,3]",
			"server battleSupply [{\"values\":[{\"id\":7,\"typeID\":2,\"hp\":2,\"area\":0,\"blockID\":6}]},1]",
			"server roundStart [4,1,30.0,1]", "wait 1");
		Assert.Equal("20", Play.Text("/Parts/Player1/Text_HitPoint"));
		Assert.Equal("18", Play.Text("/Parts/Player2/Text_HitPoint"));
		Assert.Equal("3", Play.Text("/Parts/Player1/Text_ActionPoint"));
		Assert.Equal("4", Play.Text("/MainManager/Text_RoundNum"));
		Assert.True(Has("/Player1/Block_0_1/Soldier7"));
		Assert.True(World.self.me.playerScript.ActivePlayer);

		// Ending the round hands back control and shows zero action points.
		Play.Run("server roundEnd []", "wait 1");
		Assert.False(World.self.me.playerScript.ActivePlayer);
		Assert.Equal("0", Play.Text("/Parts/Player1/Text_ActionPoint"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AReconnectRebuildsTheBoardsFromTheBattleInfo()
	{
		// Firing the mapping again in the middle of a round asks for reqBattleInfo instead of
		// starting a fresh battle.
		Round();
		Play.Run("fire addSpaceGeometryMapping [\"battle\"]", "wait 1");
		Assert.Contains("-> cell reqBattleInfo [1]", Server.calls);
		Play.Run("server respBattleInfo [{\"space\":{\"spaceType\":1,\"roundNum\":3,\"actionAvatarID\":1,\"redRound\":0,\"dec\":0,\"mapID\":1,\"musicID\":2}," +
			"\"player1\":{\"avatarID\":1,\"remainTime\":20,\"actionPoint\":2,\"heroInfo\":{\"heroID\":1,\"heroHp\":18,\"heroPos\":3,\"heroPower\":2,\"heroForce\":0,\"heroSkill\":{\"buffList\":[],\"idList\":[]}}," +
			"\"soldiersInfoList\":{\"values\":[{\"id\":1,\"typeID\":1,\"hp\":3,\"area\":0,\"blockID\":4},{\"id\":9,\"typeID\":1,\"hp\":3,\"area\":0,\"blockID\":10}]},\"barrackInfoList\":{\"values\":[]},\"enrageList\":[]," +
			"\"teamsInfoList\":{\"values\":[{\"teamID\":1,\"waitingTimes\":2,\"members\":[1,9]}]},\"reserveList\":[1,2,3],\"equipInfo\":{\"equipID\":0,\"baozhuValue\":0}}," +
			"\"player2\":{\"avatarID\":2,\"remainTime\":0,\"actionPoint\":0,\"heroInfo\":{\"heroID\":2,\"heroHp\":15,\"heroPos\":2,\"heroPower\":0,\"heroForce\":0,\"heroSkill\":{\"buffList\":[],\"idList\":[]}}," +
			"\"soldiersInfoList\":{\"values\":[{\"id\":2,\"typeID\":7,\"hp\":4,\"area\":0,\"blockID\":5}]},\"barrackInfoList\":{\"values\":[]},\"enrageList\":[],\"teamsInfoList\":{\"values\":[]},\"reserveList\":[1,7,3],\"equipInfo\":{\"equipID\":0,\"baozhuValue\":0}}},1]",
			"wait 1");
		// The answer replaces rather than merges: soldier 1 now stands at blockID 4, soldier 3 is
		// gone, and the empty barrackInfoList clears soldier 5.
		Assert.False(Has("/Player1/Block_0_0/Soldier1"));
		Assert.False(Has("/Player1/Block_1_0/Soldier3"));
		Assert.False(Has("/Parts/Player1/Barrack/Block_0/Soldier5"));
		// Soldier 9's wait count comes from team 1's waitingTimes, since it is listed among that
		// team's members.
		Assert.Equal("2", Play.Text("/Player1/Block_4_1/Soldier9/Text_WT"));
		Assert.True(Has("/Player2/Block_5_0/Soldier2"));
		Assert.Equal("18", Play.Text("/Parts/Player1/Text_HitPoint"));
		Assert.Equal("3", Play.Text("/MainManager/Text_RoundNum"));
		// actionAvatarID 1 matches the player, so the rebuilt battle makes the player active.
		Assert.True(World.self.me.playerScript.ActivePlayer);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void DraggingASoldierAsksToMoveItAndTheAnswerMovesIt()
	{
		Round();
		// A drag names the start block and a column and row offset; two columns right from
		// Block_1_0 ends on the empty Block_3_0.
		Play.Run("drag /Player1/Block_1_0 2 0");
		Assert.Equal(new[] { "-> cell reqSoldierMove [1,3,0,3,1]" }, Server.calls);
		// The board changes only when the answer arrives, not when the request is sent.
		Play.Run("server onSoldierMove [1,3,0,3]", "wait 1");
		Assert.True(Has("/Player1/Block_3_0/Soldier3"));
		Assert.False(Has("/Player1/Block_1_0/Soldier3"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void WhereTheDragEndsDecidesTheRequest()
	{
		Round();
		// Exactly three of these seven drags send a request, in the listed order; the others,
		// among them the drag on the opponent's board and the one nine columns off, send nothing.
		Play.Run("drag /Player1/Block_0_0 1 0", "drag /Parts/Player1/Barrack/Block_0 0 0", "drag /Player1/Block_2_6 -1 0",
			"drag /Player1/Block_0_0 0 1", "drag /Player1/Block_3_0 1 0", "drag /Player2/Block_2_0 1 0", "drag /Player1/Block_0_0 9 0");
		Assert.Equal(new[] { "-> cell reqSoldiersWarp [1,1,3,1]", "-> cell reqSoldierMove [3,5,0,7,1]", "-> cell reqMoveHero [5,-1,1]" }, Server.calls);

		// The swap's formation joins soldiers 1 and 3 into team 1, ready to march: sideways moves the team, forward attacks.
		Play.Run("server onSoldiersWarp [1,1,3]",
			"server onAlignmentInfo [1,{\"values\":[{\"id\":1,\"hp\":5},{\"id\":3,\"hp\":5}]},{\"members\":[{\"id\":1,\"teamID\":1},{\"id\":3,\"teamID\":1}],\"waitingTimes\":[{\"teamID\":1,\"waitingTimes\":0}]},{\"values\":[]}]", "wait 1");
		// After the swap, soldier 1 stands at Block_1_0 and shows the hp from the alignment info.
		Assert.Equal("5", Play.Text("/Player1/Block_1_0/Soldier1/Text_HP"));
		Server.calls.Clear();
		// From the same team block, a sideways drag asks for reqTeamMove and a forward drag asks
		// for reqStartAttack.
		Play.Run("drag /Player1/Block_1_0 2 0", "drag /Player1/Block_1_0 0 2");
		// Once reqRoundEnd is sent, a later drag sends nothing.
		Play.Run("call /Player1 PlayerScript.Click_RoundEnd []", "drag /Player1/Block_0_0 1 0");
		Assert.Equal(new[] { "-> cell reqTeamMove [7,1,2,1]", "-> cell reqStartAttack [9,1,10]", "-> cell reqRoundEnd []" }, Server.calls);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AnAnswerArrivingWhileAnotherPlaysWaitsItsTurnAndNothingMovesMeanwhile()
	{
		Round();
		// Both drags send requests, but the third drag, made while answers are still playing,
		// sends nothing, which keeps the count at 2.
		Play.Run("drag /Player1/Block_1_0 2 0", "drag /Player1/Block_0_0 1 0",
			"server onSoldierMove [1,3,0,3]", "server onSoldiersWarp [3,1,3]", "wait 1", "drag /Player1/Block_0_0 1 0");
		Assert.Equal(2, Server.calls.Count);
		// The move plays, but the swap waits: soldier 1 stays put until the move's alignment info
		// arrives.
		Assert.True(Has("/Player1/Block_3_0/Soldier3"));
		Assert.True(Has("/Player1/Block_0_0/Soldier1"));

		Play.Run("server onAlignmentInfo [1,{\"values\":[]},{\"members\":[],\"waitingTimes\":[]},{\"values\":[]}]",
			"server onAlignmentInfo [3,{\"values\":[]},{\"members\":[],\"waitingTimes\":[]},{\"values\":[]}]", "wait 1");
		// Each onAlignmentInfo closes one answer, and only then does the queued swap play.
		Assert.True(Has("/Player1/Block_3_0/Soldier1"));
		Assert.True(Has("/Player1/Block_0_0/Soldier3"));
		Assert.True(World.self.me.playerScript.ActivePlayer);
	}

	[Fact]
	public void OnTheOpponentsTurnThePlayerCannotActAndTheOpponentsMovesShowOnItsBoard()
	{
		Round();
		// roundStart with 2 as its second value hands the turn to entity 2, so the player's drag
		// and round-end click send nothing, and the opponent's move shows on the Player2 board.
		Play.Run("server roundEnd []", "server roundStart [2,2,30.0,0]", "wait 1",
			"drag /Player1/Block_1_0 2 0", "call /Player1 PlayerScript.Click_RoundEnd []",
			"server@2 onSoldierMove [2,2,0,0]", "wait 1");
		Assert.Empty(Server.calls);
		Assert.True(Has("/Player2/Block_0_0/Soldier2"));
		Assert.True(Has("/Player1/Block_1_0/Soldier3"));
	}

	[Fact]
	public void TheSpareAndHelpButtonsShowWhenAllowedAndAsk()
	{
		Load("server onUpdateHeroInfo [{\"HeroID\":1,\"EquipID\":0,\"SoldierID1\":1,\"SoldierID2\":0,\"SoldierID3\":0,\"SoldierID4\":0,\"SoldierID5\":0,\"Stamina\":10,\"HeroHp\":100,\"Level\":1,\"Exp\":0,\"lastDate\":-1,\"recruitPriceType\":0,\"recruitPrice\":0,\"recruitDate\":0,\"Abilities\":[1,3,4,5],\"AbilityPoint\":0}]");
		// With reserveSpareUsed set, the spare button stays hidden while the help button shows.
		Play.Run("server onUpdateHp [-10,20,20]", "set reserveSpareUsed 1", "set reserveSpare 2", "server roundStart [1,1,30.0,0]", "wait 1");
		Assert.True(Engine.Find("/Parts/Player1/Button_CallForHel_Parent").activeSelf);
		Assert.False(Engine.Find("/Parts/Player1/Button_BarrackSpare").activeSelf);

		// An empty resetBarrack removes the barrack soldier.
		Play.Run("server resetBarrack [{\"values\":[]}]", "wait 1");
		Assert.False(Has("/Parts/Player1/Barrack/Block_0/Soldier5"));
		Server.calls.Clear();
		// The help button arms a pick, and the block clicked afterwards supplies the request's
		// arguments.
		Play.Run("click /Parts/Player1/Button_BarrackSpare", "click /Parts/Player1/Button_CallForHel_Parent", "click /Player1/Block_4_2");
		Assert.Equal(new[] { "-> cell reqUseBarrackSpare []", "-> cell reqCallForHelp [1,4]" }, Server.calls);
		Assert.False(Engine.Find("/Parts/Player1/Button_BarrackSpare").activeSelf);

		// The helper with blockID 4 appears at Block_4_0.
		Play.Run("server respCallForHelp [1,{\"values\":[{\"id\":21,\"typeID\":3,\"hp\":2,\"area\":0,\"blockID\":4}]}]", "wait 1");
		Assert.True(Has("/Player1/Block_4_0/Soldier21"));
		Server.calls.Clear();
		// The first force click sends nothing; only after onUpdateForce does the second click send
		// reqForceAttack.
		Play.Run("call /Player1 PlayerScript.Click_ForceAttack []", "server onUpdateForce [-10,1,0]", "call /Player1 PlayerScript.Click_ForceAttack []");
		Assert.Equal(new[] { "-> cell reqForceAttack [3]" }, Server.calls);
		Assert.Empty(Engine.Exceptions);
	}

	/// <summary>
	/// Reads the highlight state of the block at the path; the skill tests use it to see which
	/// blocks can be picked.
	/// </summary>
	static BlockScript.DisplayState State(string path)
	{
		return Engine.Find(path).GetComponent<BlockScript>().displayState;
	}

	[Fact]
	public void JingKesSkillPicksAnOwnSoldierThenAnEnemyAndTheAnswerPlaysOut()
	{
		Round("set heroSkillUseRemain 1");
		// The skill count shows the remaining uses set before the round.
		Assert.Equal("1", Play.Text("/Parts/Player1/SkillButtonScript/Text_SkillNum"));
		Play.Run("click /Parts/Player1/SkillButtonScript");
		Assert.Equal(BlockScript.DisplayState.HIGHLIGHT, State("/Player1/Block_0_0"));
		Play.Run("drag /Player1/Block_0_0 3 1");
		// The request pairs the picked own soldier 1 with the enemy soldier 2 reached by the drag.
		Assert.Equal(new[] { "-> cell reqSkill [1,1,2,0,[0.0,0.0],[2.0,0.0]]" }, Server.calls);

		// The answer removes soldier 1 and sets the enemy to hp 1; after the opponent's move
		// result and the alignment info, the turn stays with the player.
		Play.Run("server respSkill [1,1,{\"values\":[]},{\"values\":[{\"id\":2,\"hp\":1}]},[1],{\"values\":[]},[0,0],[2,0]]", "wait 2",
			"server@2 oppFroutMoveResult [1,{\"values\":[]},{\"values\":[]}]",
			"server onAlignmentInfo [1,{\"values\":[]},{\"members\":[],\"waitingTimes\":[]},{\"values\":[]}]", "wait 1");
		Assert.False(Has("/Player1/Block_0_0/Soldier1"));
		Assert.Equal("1", Play.Text("/Player2/Block_2_0/Soldier2/Text_HP"));
		Assert.True(World.self.me.playerScript.ActivePlayer);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TheSkillStartsOnlyFromALitSoldierAndLandsOnlyOnAnEnemySoldier()
	{
		// While skillCoolDown is nonzero, the click arms nothing and the drag sends nothing.
		Round("set heroSkillUseRemain 1", "set skillCoolDown 2");
		Play.Run("click /Parts/Player1/SkillButtonScript", "drag /Player1/Block_0_0 3 1");
		Assert.Empty(Server.calls);

		// With cooldown cleared, starting from an empty block, ending away from an enemy, or
		// ending on an own soldier all send nothing, and the own blocks stay lit while the enemy
		// blocks stay normal, so the pick stays open.
		Play.Run("set skillCoolDown 0", "click /Parts/Player1/SkillButtonScript",
			"drag /Player1/Block_0_1 3 2", "drag /Player1/Block_0_0 4 1", "drag /Player1/Block_0_0 1 0");
		Assert.Empty(Server.calls);
		Assert.Equal(BlockScript.DisplayState.HIGHLIGHT, State("/Player1/Block_1_0"));
		Assert.Equal(BlockScript.DisplayState.NORMAL, State("/Player2/Block_1_0"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TappingTheHeroOpensThePhrasesAndTalkGoesBothWays()
	{
		Round();
		// A press followed by a click on the hero opens the phrase panel.
		Play.Run("down /Parts/TalkScript", "click /Parts/TalkScript", "wait 1");
		Assert.True(Engine.Find("/Parts/TalkScript/TalkArray0").activeSelf);
		// Sending a phrase closes the panel; the sent and received phrases show in separate
		// frames.
		Play.Run("call /Parts/TalkScript HeroTalk.Click_SendTalk [2]", "server onBattleTalk [3]", "wait 0.5");
		Assert.False(Engine.Find("/Parts/TalkScript/TalkArray0").activeSelf);
		Assert.Equal("Hurry up!", Play.Text("/Parts/TalkScript/TalkFrameSelf/Text"));
		Assert.Equal("Nice move.", Play.Text("/Parts/TalkScript/TalkFrameOpp/Text"));
		// Phrase 5 asks to leave the battle instead of sending talk.
		Play.Run("call /Parts/TalkScript HeroTalk.Click_SendTalk [5]");
		Assert.Equal(new[] { "-> cell reqBattleTalk [2]", "-> cell reqExitBattle []" }, Server.calls);
	}

	[Fact]
	public void InABossBattleTheHeroOffersOnlyTheExitWhichAsksToSurrender()
	{
		Round("server onUpdateHp [-10,20,20]");
		// Set straight on the player script after loading, so only this battle's talk menu is
		// affected.
		World.self.me.playerScript.spaceType = 5;
		Play.Run("down /Parts/TalkScript", "click /Parts/TalkScript", "wait 1");
		Assert.True(Engine.Find("/Parts/TalkScript/TalkExit").activeSelf);
		Assert.False(Engine.Find("/Parts/TalkScript/TalkArray0").activeSelf);
		// Leaving here only opens the surrender window; no request is sent yet.
		Play.Run("call /Parts/TalkScript HeroTalk.Click_LeaveNovice []");
		Assert.True(Engine.Find("/Parts/TalkScript/SurrenderWindow").activeSelf);
		Assert.Empty(Server.calls);
	}

	[Fact]
	public void TheResultShowsTheEndPanelAndExitBringsBackTheMainScreen()
	{
		// Switching the UI scene before loading decides which screen comes back on exit: G_Shop
		// shows and A_MainCity does not.
		Load("call /Canvas UI_ShowMode.Click_SwitchUIScene [2]");
		// The asserts below tie the result values to what they show: 35 to the exp slider, 2 to
		// the level, 9 to stamina and 95 to hit points.
		Play.Run("server onUpdateHp [-10,100,20]", "server roundStart [1,1,30.0,0]", "server onLadderBattleResult [1,35,2,2,9,95]", "wait 8");
		Assert.True(Engine.Find("/MainManager/EndPanel").activeSelf);
		Assert.Equal("9", Play.Text("/MainManager/TopPanel/HeroBG/Text_St"));
		Assert.Equal("95", Play.Text("/MainManager/TopPanel/HeroBG/Text_Hp"));
		Assert.Equal("Lv. 2", Play.Text("/MainManager/StatPanel/Panel_Exp/Text_LV"));
		Assert.Equal(35f, Engine.Find("/MainManager/StatPanel/Panel_Exp/Slider_Exp").GetComponent<UnityEngine.UI.Slider>().value);
		Assert.True(Engine.Find("/Tips/Panel_LevelUp").activeSelf);
		Assert.True(Engine.Find("/MainManager/StatPanel/Remarks/FullHp").activeSelf);
		Assert.True(Engine.Find("/MainManager/OppPanel/PanelHello_Win").activeSelf);

		Play.Run("call /MainManager BattleStatistics.Click_ReqAddFriend []", "call /MainManager BattleStatistics.Click_ReqBattleAffterTalk [9]", "click /MainManager/ButtonExit", "wait 3");
		// Only friend and talk requests are kept; the friend request goes to base with the
		// opponent's name.
		Assert.Equal(new[] { "-> base reqAddFriend [0,\"Cao Cao\"]", "-> cell reqBattleTalk [9]" }, Server.calls.Where(c => c.Contains("reqAddFriend") || c.Contains("Talk")));
		Assert.False(Has("/Player1"));
		Assert.Equal("Liu Bei", Play.Text("/Canvas/IF_PlayerInfo/Text_PlayerName"));
		Assert.True(Engine.Find("/Canvas/G_Shop").activeSelf);
		Assert.False(Engine.Find("/Canvas/A_MainCity").activeSelf);
		// The fade object must exist yet be inactive once the exit wait is over.
		Assert.True(UI_Manager.self.BlackFade && !UI_Manager.self.BlackFade.gameObject.activeSelf);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AnOrbBrokenByAnAttackEndsTheBattleOnceTheAttackHasPlayed()
	{
		// Both result kinds are checked, each on a freshly loaded battle.
		foreach (string result in new[] { "onLadderBattleResult [1,35,2,1,9,95]", "onFreeChallengeBattleResult [1,1]" })
		{
			Load();
			Play.Run("server roundStart [1,1,30.0,0]", "server " + result, "wait 8");
			// A result that arrives before the orb-breaking attack has played must not open the
			// end panel, however long the wait.
			Assert.False(Engine.Find("/MainManager/EndPanel").activeSelf);
			Play.Run("server onStartAttack [1,1,1,0,{\"values\":[{\"mySoldierID\":1,\"oppSoldierID\":2,\"myHpDec\":0,\"oppHpDec\":1,\"extend\":30,\"posY\":0}]}]", "wait 8");
			Assert.True(Engine.Find("/MainManager/EndPanel").activeSelf);
		}
	}

	[Fact]
	public void AnOpponentWithTheFirstHeroLoadsAndALossShowsNoBadges()
	{
		// Swapping only the heroID checks that an opponent with hero 1 still loads and reaches
		// reqBeReady.
		LoadAgainst(Opp.Replace("\"heroID\":2", "\"heroID\":1"));
		Assert.Contains("-> cell reqBeReady []", Server.calls);
		// A leading 0 produces the lose greeting, level 1, no remark badges, the exit button and
		// no level-up tip.
		Play.Run("server onLadderBattleResult [0,10,1,2,9,90]", "wait 8");
		Assert.True(Engine.Find("/MainManager/OppPanel/PanelHello_Lose").activeSelf);
		Assert.Equal("Lv. 1", Play.Text("/MainManager/StatPanel/Panel_Exp/Text_LV"));
		Assert.DoesNotContain(Engine.Find("/MainManager/StatPanel/Remarks").GetComponentsInChildren<CanvasGroup>(true), r => r.gameObject.activeSelf);
		Assert.True(Engine.Find("/MainManager/ButtonExit").activeSelf);
		Assert.False(Engine.Find("/Tips/Panel_LevelUp").activeSelf);
		Assert.Empty(Engine.Exceptions);
	}
}
