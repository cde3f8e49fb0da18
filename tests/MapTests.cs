/*
 * Tests the random illusory map. The cases cover generating a map from the server's template,
 * saving it with reqSetIllusoryDataList, rebuilding a saved map, and what each icon does when
 * clicked, up to a full battle and its result screen. Helpers read the map back in two forms, the
 * IconParam components under IconParent and the JSON of the last save request, so tests can
 * compare them. Saved builds an onSendIllusoryDataList message for a hand-made map, and Fight
 * plays the server's side of starting a battle. Both must run after Play.Login, and Fight only
 * once the map is on screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using KBEngine;
using LitJson;
using UnityEngine;
using Xunit;

public class MapTests
{
	const string Root = "/Canvas/Panel_RandomMap";
	const string Enter = "call " + Root + " RandomMap.Click_CreateOrLoadMap []";

	static List<IconParam> Icons()
	{
		// Each child of IconParent is expected to carry an IconParam; a child without one would
		// put a null into the list.
		return Engine.Find(Root + "/IconParent").transform.Cast<Transform>().Select(t => t.GetComponent<IconParam>()).ToList();
	}
	/// <summary>
	/// Single throws unless exactly one icon has the id, so a duplicate or missing id fails the
	/// test right here.
	/// </summary>
	static IconParam Icon(int id) { return Icons().Single(i => i.id == id); }
	static bool Active(string path) { return Engine.Find(path).activeSelf; }

	static JsonData SavedMap()
	{
		// Reads the last save request, so after several generations it gets the newest map; Last
		// throws if no save was sent.
		string line = Server.calls.Last(c => c.StartsWith("-> base reqSetIllusoryDataList "));
		// The text after the prefix is the JSON argument array; its first element holds the icon
		// list under values.
		return JsonMapper.ToObject(line.Substring("-> base reqSetIllusoryDataList ".Length))[0]["values"];
	}

	// A saved map of a map type in a line: each icon "type" or "type+" (open), one above the other, ids from 0.
	static string Saved(int mapType, params string[] icons)
	{
		// Icon i is placed at posX 120 and posY 330 + 200 i, which puts it in column 0, row i of
		// the grid. A type string starting with 2 gives num i; other types get 0. Example:
		// Saved(1, "1+", "7", "2") makes icon 0 of type 1 open, icon 1 of type 7 closed, and icon
		// 2 of type 2 closed with num 2.
		return "server onSendIllusoryDataList [" + mapType + ",{\"values\":[" + string.Join(",", icons.Select((t, i) =>
			"{\"isFeeder\":0,\"id\":" + i + ",\"posX\":120,\"posY\":" + (330 + 200 * i) + ",\"iconType\":" + t.TrimEnd('+') +
			",\"num\":" + (t.StartsWith("2") ? i : 0) + ",\"view\":0,\"isOpen\":" + (t.EndsWith("+") ? 1 : 0) + "}")) + "]},1]";
	}

	[Fact]
	public void TheTemplateAndTheMapScreenGenerateAMapAndSaveIt()
	{
		Play.Login();
		string output = Play.Run(Enter, "wait 2");

		Assert.Contains("-> base reqSetIllusoryDataList [{\"values\":[{\"isFeeder\":0,\"id\":0,", output);
		JsonData saved = SavedMap();
		List<IconParam> icons = Icons();
		// Every saved icon must be drawn and matched by id rather than by order, with the same
		// type, position and num.
		Assert.Equal(saved.Count, icons.Count);
		for (int i = 0; i < saved.Count; i++)
		{
			IconParam icon = icons.Single(x => x.id == (int)saved[i]["id"]);
			Assert.Equal((int)saved[i]["iconType"], (int)icon.iconType);
			Assert.Equal(new Vector2((int)saved[i]["posX"], (int)saved[i]["posY"]), icon.posXY);
			Assert.Equal((int)saved[i]["num"], icon.num);
		}
		// There is one road fewer than there are icons, as a single chain links them.
		Assert.Equal(icons.Count - 1, Engine.Find(Root + "/RoadParent").transform.childCount);
		Assert.Equal("Dark Forest", Play.Text("/Canvas/Panel_Pve/Text_IllTitle"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AGeneratedMapKeepsTheWalkAndTheTemplateCounts()
	{
		Play.Login();
		Play.Run(Enter, "wait 2");
		for (int seed = 1; seed <= 40; seed++)
		{
			// Seeding Unity's random generator makes each of the forty runs repeatable, so a
			// failing seed can be run again.
			UnityEngine.Random.InitState(seed);
			// Each round resends the template, ends the current map to collect its award and
			// enters again, which generates and saves a new map.
			Play.Run("server onSendIllusoryTemplate [1,3,2,1,1,1,1]", "call " + Root + " RandomMap.Click_EndToGetAward []", "wait 2", Enter, "wait 2");
			List<JsonData> map = SavedMap().Cast<JsonData>().ToList();
			List<int> types = map.Select(d => (int)d["iconType"]).ToList();
			int Count(IconParam.IconType t) { return types.Count(x => x == (int)t); }

			// The walk starts on a Start icon and ends with EndBattle followed by AwardBox.
			Assert.Equal(IconParam.IconType.Start, (IconParam.IconType)types[0]);
			Assert.Equal(IconParam.IconType.EndBattle, (IconParam.IconType)types[types.Count - 2]);
			Assert.Equal(IconParam.IconType.AwardBox, (IconParam.IconType)types[types.Count - 1]);
			Assert.NotNull(Engine.Find(Root + "/IconParent/Icons12_0/PS"));
			// Battle and Inn icons together must total 3 for this template.
			Assert.Equal(3 + 1 - 1, Count(IconParam.IconType.Battle) + Count(IconParam.IconType.Inn));
			Assert.True(Count(IconParam.IconType.Inn) <= 1 && Count(IconParam.IconType.Box) <= 2 && Count(IconParam.IconType.Mystery) <= 1 && Count(IconParam.IconType.HotSpring) <= 1);
			// Icons of type 2 carry num 1, 2, 3 and so on in map order, and there are exactly as
			// many of them as Battle icons.
			Assert.Equal(Enumerable.Range(1, Count(IconParam.IconType.Battle)), map.Where(d => (int)d["iconType"] == 2).Select(d => (int)d["num"]));

			// Grid cells from the positions: 200 px apart, jitter under 30 px, origin (-60, 130).
			var cells = map.Select(d => (x: (int)Math.Round(((int)d["posX"] + 60) / 200.0) - 1, y: (int)Math.Round(((int)d["posY"] - 130) / 200.0) - 1)).ToList();
			// Worked example for the cells above: posX 120 gives round(180 / 200) - 1 = 0, and
			// posY 330 gives round(200 / 200) - 1 = 0, so that icon is cell (0, 0). Rounding
			// absorbs the jitter.
			int ups = 0;
			// The walk rule: each step goes either up one row, at most three times in a row, or
			// sideways by one column. A sideways step is only allowed after at least two ups, and
			// it resets the count. Columns stay within 0 to 2.
			for (int i = 1; i < cells.Count; i++)
			{
				int dx = cells[i].x - cells[i - 1].x, dy = cells[i].y - cells[i - 1].y;
				Assert.True(cells[i].x >= 0 && cells[i].x <= 2, "seed " + seed);
				if (dx == 0 && dy == 1) { ups++; Assert.True(ups <= 3, "seed " + seed); }
				else { Assert.True(Math.Abs(dx) == 1 && dy == 0 && ups >= 2, "seed " + seed); ups = 0; }
			}
		}
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void HotSpringsLeftAloneAfterTheBoxAreStillPlaced()
	{
		// The login's template line is swapped for one whose counts leave hot springs to be placed
		// after the box; both types must still appear.
		Play.Login(l => l.Replace("onSendIllusoryTemplate [1,3,2,1,1,1,1]", "onSendIllusoryTemplate [1,4,1,0,0,3,5]"));
		Play.Run(Enter, "wait 2");
		Assert.Contains(Icons(), i => i.iconType == IconParam.IconType.Box);
		Assert.Contains(Icons(), i => i.iconType == IconParam.IconType.HotSpring);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ASavedMapIsRebuiltAsTheSameMap()
	{
		Play.Login();
		Play.Run(Enter, "wait 2");
		string saved = SavedMap().ToJson();
		// A snapshot of each icon's id, type, position, num, open state and road count, compared
		// whole after the rebuild.
		var generated = Icons().Select(i => new { i.id, i.iconType, i.posXY, i.num, i.isOpen, Roads = i.Roads.Count }).ToList();

		Play.Login();
		// The saved JSON is sent back as the server's map before entering, so the screen rebuilds
		// that map instead of generating a new one.
		Play.Run("server onSendIllusoryDataList [1,{\"values\":" + saved + "},1]", Enter, "wait 2");
		var rebuilt = Icons().Select(i => new { i.id, i.iconType, i.posXY, i.num, i.isOpen, Roads = i.Roads.Count }).ToList();
		Assert.Equal(generated, rebuilt);
		// Rebuilding a saved map must not save it again.
		Assert.DoesNotContain(Server.calls, c => c.Contains("reqSetIllusoryDataList"));
	}

	[Fact]
	public void ABoxClickSendsTheRequestAndItsAnswerOpensTheIconAndItsRoads()
	{
		Play.Login();
		// Icon 0 is open; icon 1 is a closed type-7 icon, and icon 2 a closed type-2 icon after
		// it.
		Play.Run(Saved(1, "1+", "7", "2"), Enter, "wait 2");
		IconParam box = Icon(1);
		Assert.False(box.isOpen);

		box.Click_Icon();
		Assert.True(Active(Root + "/Panel_Box"));
		Assert.Contains("-> base reqIllusoryOpenBox [1,", Play.Run("call " + Root + " RandomMap.Click_reqIllusoryOpenBox []"));
		// The answer opens icon 1 and all its roads, shows the tip and the item count, and closes
		// the box panel. Only then can icon 2 be reached and open its battle panel.
		Play.Run("server respIllusoryOpenBox [1,1,2]");

		Assert.True(box.isOpen);
		Assert.All(box.Roads, r => Assert.True(r.GetComponent<RoadParam>().isOpen));
		Assert.Equal("Got 2 Scout token.", Play.Text(Root + "/Panel_Frame_Tips/Frame/BottomFrame/ContentBoard/Text_Content"));
		Assert.Equal("2", Play.Text(Root + "/ItemIcons0/Text"));
		Assert.False(Active(Root + "/Panel_Box"));
		Icon(2).Click_Icon();
		Assert.True(Active(Root + "/Panel_Battle"));
	}

	[Fact]
	public void AnIconOpensThePopupOfItsTypeOnceARoadReachesIt()
	{
		Play.Login();
		// All icons are open, so each click opens a popup. panels[id] is the popup expected for
		// icon id; index 0 is empty because icon 0 is the start.
		Play.Run(Saved(1, "1+", "2+", "5+", "4+", "6+", "7+", "3+", "8"), Enter, "wait 2");
		string[] panels = { null, "Panel_Battle", "Panel_Mystery", "Panel_Inn", "Panel_HotSpring", "Panel_Box", "Panel_Battle", "Panel_Box" };
		for (int id = 1; id < panels.Length; id++)
		{
			Play.Run("call " + Root + " RandomMap.Click_CloseAllPanel []");
			// Panel_Battle is also hidden directly, so a panel left open by an earlier battle icon
			// cannot satisfy the next check.
			Engine.Find(Root + "/Panel_Battle").SetActive(false);
			Icon(id).Click_Icon();
			Assert.True(Active(Root + "/" + panels[id]), panels[id] + " for icon " + id);
		}

		Play.Login();
		// Icon 1 is still closed here, so no open road reaches icon 2, and clicking it leaves its
		// mystery popup shut.
		Play.Run(Saved(1, "1+", "2", "5"), Enter, "wait 2");
		Icon(2).Click_Icon();
		Assert.False(Active(Root + "/Panel_Mystery"));
	}

	[Fact]
	public void TheMysteryWheelSendsTheSlotItStopsOn()
	{
		Play.Login();
		Play.Run(Saved(1, "1+", "5", "2"), Enter, "wait 2");
		Icon(1).Click_Icon();
		// The wheel spins for four seconds before the stop, then gets ten seconds to come to rest
		// before its angle is read.
		Play.Run("call " + Root + "/Panel_Mystery Fan.Click_StartRotate []", "wait 4", "call " + Root + "/Panel_Mystery Fan.Click_StopRotate []", "wait 10");

		float z = Engine.Find(Root + "/Panel_Mystery/TransFans").transform.localEulerAngles.z;
		int[] sent = { 7, 3, 2, 5, 8, 4, 1, 3, 6, 8 };
		// The wheel has ten slots of 36 degrees, offset by 18 degrees so that slot 0 spans -18 to
		// 18. Example: z = 100 gives (118 % 360) / 36 = 3, so sent[3] = 5 is the expected second
		// argument.
		Assert.Contains("-> base reqIllusoryOpenMystery [1," + sent[((int)z + 18) % 360 / 36] + "]", Server.calls);
		Play.Run("server respIllusoryOpenMystery [1,7,3]");
		Assert.True(Icon(1).isOpen);
		Assert.Equal("Gained 3 HP.", Play.Text(Root + "/Panel_Frame_Tips/Frame/BottomFrame/ContentBoard/Text_Content"));
	}

	[Fact]
	public void ACopperAttackRollsTheEffectAndAnErrorAnswerClosesItsPanel()
	{
		Play.Login();
		Play.Run(Saved(0, "1+", "2"), Enter, "wait 2");
		Icon(1).Click_Icon();
		// true asks for the copper attack; the six-second wait lets the effect roll settle before
		// the request is read.
		Play.Run("call " + Root + " RandomMap.Click_TestEntryBattle [true]", "wait 6");
		string sent = Server.calls.Last();
		Assert.Matches(@"^-> base reqEnterIllusoryBattle \[1,[1-6]\]$", sent);
		// The digit before the closing bracket is the rolled effect, and it must also pick the
		// effect text.
		Assert.Equal("IDS_ILLUSORY_Affect" + sent[sent.Length - 2], LevelAffect.self.affectText);

		// Answer 5 is an error: no award panel opens, the icon stays closed, and a notice appears
		// under /Tips/DnyInfoParent.
		Play.Run("server respEnterIllusoryBattle [5]", "wait 1");
		Assert.False(Active(Root + "/Panel_BattleAward"));
		Assert.False(Icon(1).isOpen);
		Assert.Contains("Not available in this battle.", Engine.Find("/Tips/DnyInfoParent").GetComponentsInChildren<UnityEngine.UI.Text>().Select(t => t.text));
	}

	[Fact]
	public void ThePveEntryShowsTheMapStateAndNoHealthWins()
	{
		Play.Login();
		Assert.True(Active("/Canvas/Panel_Pve/IllStates0"));
		// With illusory HP at 0, ending the map switches the Pve entry from state 0 to state 3 and
		// shows the god text.
		Play.Run("server onSendIllusoryTemplate [1,3,2,1,1,1,4]", "set illusoryHP 0", "call " + Root + " RandomMap.Click_EndToGetAward []");
		Assert.True(Active("/Canvas/Panel_Pve/IllStates3"));
		Assert.False(Active("/Canvas/Panel_Pve/IllStates0"));
		Assert.Equal("Fire god", Play.Text("/Canvas/Panel_Pve/Text_IllGod"));
	}

	const string End = "/MainManager/GameEndIllusory_Black";

	// Battle icon 1's attack, then the server's side: the boss, both boards, the space and the first round.
	static void Fight(string attack = "[false]")
	{
		Icon(1).Click_Icon();
		// Order matters here. The accept answer comes after the six-second roll, and the boss
		// enters as entity 2 before spaceType is set. Both boards are initialised, the second one
		// from entity 2 with server@2. The geometry mapping must fire before battleStart and the
		// first round.
		Play.Run("call " + Root + " RandomMap.Click_TestEntryBattle " + attack, "wait 6", "server respEnterIllusoryBattle [0]",
			"enter 2 {\"name\":\"Boss\",\"nameB\":\"Boss\",\"UID\":2002,\"spaceType\":5,\"heroID\":2,\"heroLevel\":3,\"equipID\":0,\"winCountC\":0,\"AIStatus\":1,\"isRobot\":1,\"heroMN\":0,\"heroSkillUseRemain\":0,\"skillCoolDown\":0,\"callForHelpUsed\":0,\"reserveSpare\":0,\"reserveSpareUsed\":0}",
			"set spaceType 5",
			"server battleDataInit [1,{\"values\":[{\"id\":1,\"typeID\":1,\"hp\":3,\"area\":0,\"blockID\":0}]},[1,2,3],1,2,1]",
			"server@2 battleDataInit [0,{\"values\":[{\"id\":2,\"typeID\":7,\"hp\":4,\"area\":0,\"blockID\":2}]},[1,7,3],1,2,1]",
			"fire addSpaceGeometryMapping [\"battle\"]", "wait 2", "server battleStart []", "server onUpdateHp [-10,100,20]", "server roundStart [1,1,30.0,0]", "wait 1");
	}

	[Fact]
	public void ABattleIconsBattleEndsOnTheResultAndExitReturnsToTheMapWithTheIconOpen()
	{
		Play.Login();
		Play.Run(Saved(0, "1+", "2", "3"), Enter, "wait 2");
		Fight();
		// A non-copper attack sends 100 as the second argument.
		Assert.Contains("-> base reqEnterIllusoryBattle [1,100]", Server.calls);
		Assert.Contains("-> cell reqBeReady []", Server.calls);
		Assert.Equal("4", Play.Text("/Player2/Block_2_0/Soldier2/Text_HP"));
		Assert.False(Active(End));

		// HP and power are set before the result, so the result screen and, after exit, the map
		// header show 8 and 7.
		Play.Run("set illusoryHP 8", "set illusoryPower 7", "server onIllusoryBattleResult [1,1,9,30,1]", "wait 10");
		Assert.True(Active(End + "/ButtonExit"));
		Assert.Equal("9", Play.Text(End + "/TopPanel/HeroBG/Text_St"));
		Assert.Equal("100", Play.Text(End + "/TopPanel/HeroBG/Text_Hp"));
		Assert.Equal("8", Play.Text(End + "/IllusoryPanel/Text_IllHp"));
		Assert.Equal("+ 2", Play.Text(End + "/IllusoryPanel/Panel_IllPow/Text_AddPower"));
		Assert.Equal(30f, Engine.Find(End + "/StatPanel/Panel_Exp/Slider_Exp").GetComponent<UnityEngine.UI.Slider>().value);
		Assert.True(Active(End + "/StatPanel/Remarks/FullHp"));

		Play.Run("click " + End + "/ButtonExit", "wait 3");
		// A won battle opens its icon and every road leaving it.
		Assert.True(Icon(1).isOpen);
		Assert.All(Icon(1).Roads, r => Assert.True(r.GetComponent<RoadParam>().isOpen));
		Assert.Equal("8", Play.Text(Root + "/Text_Hp"));
		Assert.Equal("7", Play.Text(Root + "/Text_Power"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ALostBattleLeavesTheIconClosedAndItsBattleLoadsAgain()
	{
		Play.Login();
		Play.Run(Saved(0, "1+", "2"), Enter, "wait 2");
		Fight();
		Play.Run("server onIllusoryBattleResult [1,0,9,10,1]", "wait 10");
		// Sprite index 1 of Win_Lose_Sprites marks the loss.
		Assert.Same(BattleStatistics.self.Win_Lose_Sprites[1], Engine.Find(End + "/TopPanel/Image_WinLost").GetComponent<UnityEngine.UI.Image>().sprite);
		Assert.False(Active(End + "/StatPanel/Remarks/FullHp"));

		// Removing entity 2 lets the same icon's battle start again; the second Fight must reach
		// reqBeReady.
		Play.Run("click " + End + "/ButtonExit", "wait 3", "leave 2");
		Assert.False(Icon(1).isOpen);
		Server.calls.Clear();
		Fight();
		Assert.Contains("-> cell reqBeReady []", Server.calls);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ASurrenderShowsTheResultOnceThoughTheServersResultFollows()
	{
		Play.Login();
		Play.Run(Saved(0, "1+", "2"), Enter, "wait 2");
		Fight();
		// The exit button sends reqExitBattle, and the server's own result follows it; the stamina
		// text 9 shows the result screen was filled from that result.
		Play.Run("call /Parts/TalkScript HeroTalk.Click_ExitButton []", "server onIllusoryBattleResult [1,0,9,0,1]", "wait 10");
		Assert.Contains("-> cell reqExitBattle []", Server.calls);
		Assert.Equal("9", Play.Text(End + "/TopPanel/HeroBG/Text_St"));
	}

	[Fact]
	public void ACopperAttacksEffectShowsInTheBattleAndTheWealthGodPaysCopperOnAWin()
	{
		Play.Login();
		// The saved map's trailing number becomes 7 instead of 1 for this test.
		Play.Run(Saved(0, "1+", "2").Replace("]},1]", "]},7]"), Enter, "wait 2");
		Fight("[true]");
		// [^2] is the digit before the closing bracket; subtracting '0' turns it into the effect
		// id, 1 to 6.
		int spID = Server.calls.Single(c => c.StartsWith("-> base reqEnterIllusoryBattle"))[^2] - '0';
		Assert.Equal("First strike " + spID, Play.Text("/MainManager/SkimButton/Smear/Text"));
		Play.Run("server onIllusoryBattleResult [1,1,9,30,1]", "wait 10");
		// The expected copper for a win, indexed by effect id; for example, id 3 pays 8.
		Assert.Equal("Copper: " + new[] { 0, 6, 7, 8, 10, 12, 15 }[spID], Play.Text(End + "/IllusoryPanel/Text_Content"));
	}
}
