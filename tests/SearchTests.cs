/*
 * Tests the search screen, where a door rhythm finds heroes and a box gesture finds equipment.
 * Search logs in, opens the screen, starts a search in the given mode and plays the gesture. It
 * reads the logged LuckRandom digit into luck, which Sent then uses, so Sent is only right after
 * Search in the same test. The theories give each rhythm or gesture with the mode it should send,
 * or null when no request should go out.
 */
using System.Linq;
using System.Text.RegularExpressions;
using KBEngine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SearchTests
{
	const string Door = "/Canvas/D_Home/Plane_Finding/DoorUIGroup/Door", Box = "/Canvas/D_Home/Plane_Finding/BoxUIGroup/Box";
	/// <summary>
	/// A hero as the server sends it, used as the found hero in the door test.
	/// </summary>
	const string Hero3 = "{\"HeroID\":3,\"EquipID\":0,\"SoldierID1\":1,\"SoldierID2\":0,\"SoldierID3\":0,\"SoldierID4\":0,\"SoldierID5\":0,\"Stamina\":10,\"HeroHp\":100,\"Level\":1,\"Exp\":0,\"lastDate\":3,\"recruitPriceType\":0,\"recruitPrice\":0,\"recruitDate\":0,\"Abilities\":[],\"AbilityPoint\":0}";

	static int luck;

	// Login, the search screen, a search started (mode 1..4); then the gesture. Returns what the gesture printed.
	static string Search(int visitMode, params string[] gesture)
	{
		Play.Login();
		string shown = Play.Run("call /Canvas UI_ShowMode.Click_SwitchUIScene [1]", "wait 1", "call /Canvas/D_Home Finding.Click_Finding [" + visitMode + "]", "wait 3");
		// Only one digit is captured; if the line is missing, the empty group makes int.Parse
		// throw and the test stops.
		luck = int.Parse(Regex.Match(shown, @"LuckRandom:(\d)").Groups[1].Value);
		// A final one-second wait lets the last tap or release be handled before the output is
		// returned.
		return Play.Run(gesture.Concat(new[] { "wait 1" }).ToArray());
	}

	// The door taps, each after the wait (seconds) before it.
	static string[] Knocks(params string[] waits)
	{
		// The first tap comes before any wait, so n waits give n + 1 taps; for example, four waits
		// of 0.23 s make five taps.
		return new[] { "down " + Door }.Concat(waits.SelectMany(w => new[] { "wait " + w, "down " + Door })).ToArray();
	}

	static string Sent(string method, int mode)
	{
		// The second field is 0 for mode 0, 1 when the mode equals the logged luck, and 2
		// otherwise. With luck 1, mode 1 gives [0,1] and mode 3 gives [0,2].
		return "-> base " + method + " [0," + (mode == 0 ? 0 : mode == luck ? 1 : 2) + "]";
	}

	static Image Icon(string result) { return Engine.Find("/Canvas/D_Home/Plane_Finding/LastResult/" + result + "/Sprite_Icon").GetComponent<Image>(); }

	[Fact]
	public void DoorRhythmFindsAHeroThatJoinsTheWaitingList()
	{
		Search(1, Knocks("0.23", "0.23", "0.23", "0.23"));
		// Only the visit requests are compared, and exactly one must have been sent.
		Assert.Equal(new[] { Sent("reqVisitHero", 1) }, Server.calls.Where(c => c.Contains("reqVisit")));

		Play.Run("server respVisitHero [1," + Hero3 + ",0,0]", "wait 6");
		Assert.Equal("Met Yue Yi!", Play.Text("/Canvas/D_Home/Plane_Finding/Frame_Finding/ContentBottom/Text_Content"));
		Assert.Equal("HeroIcon2", Icon("Hero").sprite.name);
		Assert.True(Engine.Find("/Canvas/D_Home/LastButtons/0").activeSelf);
		// The found hero joins the avatar's waiting list, matched by HeroID.
		Assert.Contains(UI.inst.AVATAR.List_Hero_Still, h => h["HeroID"] == 3);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void BoxHoldFindsAnItemThatJoinsTheWaitingList()
	{
		// Holding the box for 1.2 seconds and then releasing counts as mode 1.
		Search(3, "down " + Box, "wait 1.2", "up " + Box);
		Assert.Equal(new[] { Sent("reqVisitEquip", 1) }, Server.calls.Where(c => c.Contains("reqVisit")));

		Play.Run("server respVisitEquip [1,{\"equipID\":3,\"canUse\":0,\"lastDate\":3,\"useRec1\":0,\"useRec2\":0,\"useCurr\":0,\"num\":1},0,0]", "wait 6");
		Assert.Equal("Found Zhao Banner!", Play.Text("/Canvas/D_Home/Plane_Finding/Frame_Finding/ContentBottom/Text_Content"));
		Assert.Equal("EquipIcon2", Icon("Equip").sprite.name);
		Assert.Contains(UI.inst.AVATAR.List_Equip_Still, e => e["equipID"] == 3);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AHeroAlreadyOwnedShowsItsIconAndThePoetryInsteadOfTheViewButton()
	{
		// The knock button skips the rhythm and sends mode 0.
		Search(1, "call " + Door + " Touch3DDoor.Click_Button_KnockDoor []");
		Assert.Contains(Sent("reqVisitHero", 0), Server.calls);
		// The answer for an already owned hero shows that hero's icon and a poetry icon, and hides
		// the button that would view a new hero.
		Play.Run("server respVisitHero [4,{\"HeroID\":1},2,0]", "wait 6");
		Assert.Equal("HeroIcon0", Icon("Hero").sprite.name);
		Assert.True(Engine.Find("/Canvas/D_Home/Plane_Finding/Frame_Finding/ContentBottom/PoetryIcon").activeSelf);
		Assert.False(Engine.Find("/Canvas/D_Home/LastButtons/0").activeSelf);
	}

	[Theory]
	[InlineData(2, "0.18 0.18 0.38 0.18 0.18")]     // six, the third gap doubled
	[InlineData(3, "0.38 0.18 0.18 0.38")]          // long, short, short, long
	[InlineData(-1, "0 0 0 0 0 0")]                 // seven hurried knocks: giving up
	[InlineData(null, "0.08 0.08 0.08 0.08")]       // too quick for any rhythm
	[InlineData(null, "0.23 0.23 1.1 0.23 0.23")]   // a pause forgets the knocks before it
	public void DoorKnockRhythms(int? mode, string waits)
	{
		string shown = Search(1, Knocks(waits.Split(' ')));
		var sent = Server.calls.Where(c => c.Contains("reqVisit")).ToArray();
		// When no mode is expected, no visit request may be sent at all.
		if (mode == null) { Assert.Empty(sent); return; }
		Assert.Equal(new[] { Sent("reqVisitHero", mode.Value) }, sent);
		// The log must name the detected mode.
		Assert.Contains("敲门模式：" + mode, shown);
	}

	[Theory]
	[InlineData(2, "down|up|down|up|down|up")]                      // three quick presses
	[InlineData(3, "down|drag 0 300|up")]                           // a swipe up
	[InlineData(-1, "down|drag -50 0|drag 50 0|drag -50 0|drag 50 0|drag -50 0|drag 50 0|drag -50 0|up")]   // seven shakes: giving up
	[InlineData(null, "down|wait 0.5|up")]                          // a short press
	[InlineData(null, "down|drag 0 400|drag 0 300|up")]             // a swipe that falls back
	[InlineData(null, "down|up|wait 1.1|down|up|down|up")]          // presses too far apart
	public void BoxGestures(int? mode, string gesture)
	{
		// Each step gets the box path: wait steps stay as they are, drag 0 300 becomes drag <Box>
		// 0 300, and down becomes down <Box>.
		string shown = Search(3, gesture.Split('|').Select(g => g.StartsWith("wait") ? g : g.Contains(" ") ? g.Replace("drag ", "drag " + Box + " ") : g + " " + Box).ToArray());
		var sent = Server.calls.Where(c => c.Contains("reqVisit")).ToArray();
		if (mode == null) { Assert.Empty(sent); return; }
		Assert.Equal(new[] { Sent("reqVisitEquip", mode.Value) }, sent);
		Assert.Contains("开箱模式：" + mode, shown);
	}
}
