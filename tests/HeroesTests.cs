/*
 * Exercises the hero setting screen: finding, recruiting, configuring and dismissing heroes,
 * training soldiers, renting and using items, and learning hero abilities. Helpers build the JSON
 * records the server sends and script the usual sequences: a search at home followed by a switch
 * to scene 7, a recruit through BuyManager, and opening the ability panel. Each check reads a row
 * by its scene path. Row indices shift as entries move between the waiting and owned lists, so
 * each assertion depends on the moves made before it. Server.calls is matched exactly, arguments
 * included.
 */
using KBEngine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HeroesTests
{
	/// <summary>
	/// Row is added to a list path. The tests read a bare path as the first row and a path with [1]
	/// appended as the second, so Heroes is the first owned hero row.
	/// </summary>
	const string B = "/Canvas/B_HeroSetting", Row = "/Scrooll_Parent/Ref_ItemCell(Clone)", Heroes = B + "/List_Heros/List_Heros_Main" + Row;
	const string Extend = B + "/List_Extend", Lifted = B + "/Lists/Ref_ItemCell(Clone)", Panel = "/Canvas/Black_Ability/", Dismiss = B + "/DismissHero";
	/// <summary>
	/// Read once, when the class is first used. Waiting entries are built with lastDate set to
	/// Today plus the number of days they have left.
	/// </summary>
	static readonly int Today = LocalTime.GetDateNum();

	/// <summary>
	/// Builds a hero record in the server's format. A lastDate of -1 puts the hero among the owned
	/// heroes, and Today + n lists it as waiting with n days left. HeroHp 90 is the value the
	/// portrait shows once the hero is main.
	/// </summary>
	static string Hero(int id, int lastDate, int level, int points, string abilities)
	{
		return "{\"HeroID\":" + id + ",\"EquipID\":0,\"SoldierID1\":0,\"SoldierID2\":0,\"SoldierID3\":0,\"SoldierID4\":0,\"SoldierID5\":0,\"Stamina\":8,\"HeroHp\":90,\"Level\":" + level
			+ ",\"Exp\":0,\"lastDate\":" + lastDate + ",\"recruitPriceType\":0,\"recruitPrice\":0,\"recruitDate\":0,\"Abilities\":" + abilities + ",\"AbilityPoint\":" + points + "}";
	}

	// After the login: a search at the door (1) or the box (3), with the server's answer, then the hero screen.
	static void Search(int mode, string answer)
	{
		Play.Login();
		// The answer arrives between the search and the switch to scene 7, the hero screen. The
		// waits come before each next call.
		Play.Run("call /Canvas UI_ShowMode.Click_SwitchUIScene [1]", "wait 1", "call /Canvas/D_Home Finding.Click_Finding [" + mode + "]", "wait 2",
			"server " + answer, "wait 5", "call /Canvas UI_ShowMode.Click_SwitchUIScene [7]", "wait 1");
	}
	/// <summary>
	/// The found hero is always listed as waiting with 5 days left and abilities 1 and 2.
	/// </summary>
	static void FindHero(int id, int level = 1, int points = 0) { Search(1, "respVisitHero [1," + Hero(id, Today + 5, level, points, "[1,2]") + ",0,0]"); }
	static void Recruit(int id, int price)
	{
		// Buys the first waiting row with option 1 and answers with result 0, today's date and the
		// given price; the two-second wait comes before the row is checked in the owned list.
		Play.Run("click " + B + "/List_Heros/List_Waiting" + Row + "/BuyButton_Both", "call /Canvas/BuyManager BuyManager.click_BuyOK [1]",
			"server respRecruitHero [" + id + ",0," + Today + ",1," + price + "]", "wait 2");
	}
	static void OpenAbilities(string hero, int points)
	{
		Play.Login();
		// Hero 1 arrives owned, with abilities 1 and 3 and the given points; then the ability
		// panel opens from the given hero row.
		Play.Run("server onUpdateHeroInfo [" + Hero(1, -1, 1, points, "[1,3]") + "]", "call /Canvas UI_ShowMode.Click_SwitchUIScene [7]", "wait 1", "click " + hero + "/Abilitys", "wait 1");
	}
	/// <summary>
	/// Selects the button, confirms in the add-ability frame, then feeds the given server answer.
	/// </summary>
	static void Learn(string button, string answer) { Play.Run("click " + Panel + button, "call /Canvas/Black_Ability HeroAbility.Click_EnterAddAbility []", "server " + answer, "wait 1"); }
	static Ability_Button.STATE State(string button) { return Engine.Find(Panel + button).GetComponent<Ability_Button>().state; }
	static bool Sent(string call) { return Server.calls.Contains("-> base " + call); }
	static string Notices() { return Play.Run("show /Tips/DnyInfoParent"); }

	[Fact]
	public void HeroConfigurationSetsTheMainHeroASoldierAndAnItem()
	{
		FindHero(2);
		Recruit(2, 200);
		string bai = Heroes + "[1]";
		// Dragging the second hero onto the portrait sends reqChangeHero. After the answer, the
		// checkmark moves from the first row to the second and the portrait shows hero 2's HeroHp
		// of 90.
		Play.Run("drag " + bai + "/Sprite_BG/Sprite_Icon 0 0 " + B + "/List_Heros/List_Heros_Main/HeroPortrait_Parent/Hero_Portrait", "server respChangeHero [2,0]");
		Assert.True(Sent("reqChangeHero [2]"));
		Assert.True(Engine.Find(bai + "/Sprite_Checkmark").GetComponent<Image>().enabled);
		Assert.False(Engine.Find(Heroes + "/Sprite_Checkmark").GetComponent<Image>().enabled);
		Assert.Equal("90", Play.Text(B + "/List_Heros/List_Heros_Main/HeroPortrait_Parent/Text_Hero_HP"));

		// Open_Extend with true shows the soldier list and with false the equipment list. Each
		// drag onto the lifted row sends one request, and its answer updates that row's slot
		// sprite or item name.
		Play.Run("click " + bai + "/Soldiers_Bottom", "call " + B + " HeroConfig.Click_OpenExtend [true]", "wait 3",
			"drag " + Extend + "/List_Soldiers_Main" + Row + "/Equip/Sprite_Icon 0 0 " + Lifted + "/Soldiers_Bottom/Slot2", "server respSetSoldier [2,2,1]",
			"click " + Lifted + "/Equip/Equip_Icon", "call " + B + " HeroConfig.Click_OpenExtend [false]", "wait 3",
			"drag " + Extend + "/List_Equips_Main" + Row + "/Equip/Sprite_Icon 0 0 " + Lifted + "/Equip/Equip_Icon", "server respSetEquip [2,1]",
			"call " + B + " HeroConfig.IE_fn_CloseExtend []", "wait 3");
		Assert.True(Sent("reqSetSoldier [2,2,1]") && Sent("reqSetEquip [2,1]"));
		Assert.Equal("SoldierIcon0", Engine.Find(bai + "/Soldiers_Bottom/Slot2").GetComponent<Image>().sprite.name);
		Assert.Equal("Bronze Sword", Play.Text(bai + "/Equip/Text_Name"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void RecruitingAWaitingHeroMovesItToTheHeroesAndNoMoneyShowsTheNotice()
	{
		FindHero(5);
		string waiting = B + "/List_Heros/List_Waiting" + Row;
		// A lastDate of Today + 5 shows as 5 days, and the buy frame repeats the row's price of
		// 270.
		Assert.Equal("5", Play.Text(waiting + "/Text_DayStr/0"));
		Assert.Equal("(5 / 3)", Play.Text(waiting + "/Text_Poetry/Text_Num"));
		Assert.Equal("270", Play.Text(waiting + "/BuyButton_Both/Text_Num"));
		Play.Run("click " + waiting + "/BuyButton_Both");
		Assert.Equal("270", Play.Text("/Canvas/Frame_Buy/Frame_Buy/Bottom_Red/Button_Gold/Text_Num"));
		// With option 1 here the request's second value is 2. Result 3 shows the money notice and
		// leaves the row waiting.
		Play.Run("call /Canvas/BuyManager BuyManager.click_BuyOK [1]", "server respRecruitHero [5,3,0,0,0]", "wait 1");
		Assert.True(Sent("reqRecruitHero [5,2]"));
		Assert.Contains("\"Not enough money.\"", Notices());
		Assert.NotNull(Engine.Find(waiting));

		// A successful recruit removes the waiting row and adds the hero as the second owned row.
		Recruit(5, 270);
		Assert.Null(Engine.Find(waiting));
		Assert.Equal("Zhao She", Play.Text(Heroes + "[1]/Sprite_BG/Sprite_StaHp/Text_Name"));
	}

	[Fact]
	public void TrainingAWaitingSoldierAndRentingAFoundItemMoveThemToTheOwnedLists()
	{
		Search(3, "respVisitEquip [1," + Item(31, 0, Today + 4, 0) + ",0,0]");
		// Types 2 and 3 become usable, then type 3 turns unusable with 2 days left, which lists it
		// as waiting. Label 2 switches to the soldier lists.
		Play.Run("server onUpdateBarrackInfo [{\"typeID\":2,\"canUse\":1,\"lastDate\":-1}]", "server onUpdateBarrackInfo [{\"typeID\":3,\"canUse\":1,\"lastDate\":-1}]",
			"server onUpdateBarrackInfo [{\"typeID\":3,\"canUse\":0,\"lastDate\":" + (Today + 2) + "}]", "call " + B + " HeroConfig.fn_ClickCurrentLabel [2]");
		string soldier = B + "/List_Soldiers/List_Waiting" + Row;
		Assert.Equal("Spearmen", Play.Text(soldier + "/Text_Name"));
		Assert.Equal("2", Play.Text(soldier + "/Text_DayStr/0"));
		// refused (not enough gold): the soldier stays waiting
		Play.Run("click " + soldier + "/BuyButton_Both", "call /Canvas/BuyManager BuyManager.click_BuyOK [1]", "server respRecruitBarrack [3,-1,3]", "wait 1");
		Assert.NotNull(Engine.Find(soldier));
		Play.Run("click " + soldier + "/BuyButton_Both", "call /Canvas/BuyManager BuyManager.click_BuyOK [0]", "server respRecruitBarrack [3,-1,0]", "wait 1");
		Assert.True(Sent("reqRecruitBarrack [3,0]"));
		Assert.Null(Engine.Find(soldier));
		Assert.Equal("Spearmen", Play.Text(B + "/List_Soldiers/List_Soldiers_Main" + Row + "[2]/Text_Name"));
		// the list goes to the trained soldier: its last row, at the bottom of the one-row view
		Assert.Equal(200, Engine.Find(B + "/List_Soldiers/List_Soldiers_Main/Scrooll_Parent").GetComponent<RectTransform>().anchoredPosition.y);

		string item = B + "/List_Equips/List_Waiting" + Row;
		Play.Run("call " + B + " HeroConfig.fn_ClickCurrentLabel [3]");
		Assert.Equal("4", Play.Text(item + "/Text_DayStr/0"));
		Play.Run("click " + item + "/BuyButton_Both");
		// The found item shows 4 days and its rent price on the copper button. The answer's Today
		// + 30 becomes 30 days on the owned row.
		Assert.Equal("800", Play.Text("/Canvas/Frame_Buy/Frame_Buy/Bottom_Red/Button_Copper/Text_Num"));
		Play.Run("call /Canvas/BuyManager BuyManager.click_BuyOK [0]", "server respRecruitEquip [31," + (Today + 30) + ",1,0]", "wait 1");
		Assert.True(Sent("reqRecruitEquip [31,0]"));
		Assert.Null(Engine.Find(item));
		Assert.Equal("War Drum", Play.Text(B + "/List_Equips/List_Equips_Main" + Row + "[1]/Text_Name"));
		Assert.Equal("30", Play.Text(B + "/List_Equips/List_Equips_Main" + Row + "[1]/Text_DayStr/0"));
	}

	[Fact]
	public void AHeroUpdateMovesTheHeroBetweenItsListsKeepsTheMainHeroShownAndSkipsAnUnknownHero()
	{
		FindHero(2);
		string waiting = B + "/List_Heros/List_Waiting" + Row;
		// Hero 4 was never found, and an update for it must not raise an exception.
		Assert.DoesNotContain("Exception", Play.Run("server onUpdateHeroInfo [" + Hero(4, Today + 3, 1, 0, "[]") + "]"));
		// Hero 2 with lastDate -1 leaves the waiting list and becomes the second owned row.
		Play.Run("server onUpdateHeroInfo [" + Hero(2, -1, 1, 0, "[1,2]") + "]");
		Assert.Null(Engine.Find(waiting));
		Assert.Equal("Bai Qi", Play.Text(Heroes + "[1]/Sprite_BG/Sprite_StaHp/Text_Name"));
		// an update for an active hero that is not the main one leaves the main hero's portrait
		Play.Run("server onUpdateHeroInfo [" + Hero(2, -1, 2, 0, "[1,2]") + "]");
		// The portrait keeps showing 100 rather than hero 2's 90, and the checkmark stays on the
		// first row.
		Assert.Equal("100", Play.Text(B + "/List_Heros/List_Heros_Main/HeroPortrait_Parent/Text_Hero_HP"));
		Assert.True(Engine.Find(Heroes + "/Sprite_Checkmark").GetComponent<Image>().enabled);
		// A future lastDate moves the owned hero back to waiting, here with 3 days.
		Play.Run("server onUpdateHeroInfo [" + Hero(2, Today + 3, 1, 0, "[1,2]") + "]");
		Assert.Null(Engine.Find(Heroes + "[1]"));
		Assert.Equal("3", Play.Text(waiting + "/Text_DayStr/0"));
	}

	[Fact]
	public void AWaitingSoldierThatBecomesUsableMovesToTheSoldiers()
	{
		// Login takes a rewriter for its script lines. Only the barrack list line is replaced, so
		// type 1 starts usable and type 2 waits with 3 days.
		Play.Login(l => l.StartsWith("server onBarrackInfoList") ? "server onBarrackInfoList [{\"values\":[{\"typeID\":1,\"canUse\":1,\"lastDate\":-1},{\"typeID\":2,\"canUse\":0,\"lastDate\":" + (Today + 3) + "}]}]" : l);
		// The first update makes type 2 usable. The second changes its lastDate to Today + 20,
		// which the owned row shows as 20 while no waiting row remains.
		Play.Run("call /Canvas UI_ShowMode.Click_SwitchUIScene [7]", "wait 1", "call " + B + " HeroConfig.fn_ClickCurrentLabel [2]",
			"server onUpdateBarrackInfo [{\"typeID\":2,\"canUse\":1,\"lastDate\":-1}]", "server onUpdateBarrackInfo [{\"typeID\":2,\"canUse\":1,\"lastDate\":" + (Today + 20) + "}]");
		string soldiers = B + "/List_Soldiers/List_Soldiers_Main" + Row;
		Assert.Null(Engine.Find(B + "/List_Soldiers/List_Waiting" + Row));
		Assert.Equal("Infantry", Play.Text(soldiers + "/Text_Name"));
		Assert.Equal("Archers", Play.Text(soldiers + "[1]/Text_Name"));
		Assert.Equal("20", Play.Text(soldiers + "[1]/Text_DayStr/0"));
	}

	/// <summary>
	/// Builds an item record. canUse 1 with lastDate -1 gives an owned item counted by num, and
	/// canUse 0 with a future lastDate gives a waiting one.
	/// </summary>
	static string Item(int id, int canUse, int lastDate, int num)
	{
		return "{\"equipID\":" + id + ",\"canUse\":" + canUse + ",\"lastDate\":" + lastDate + ",\"useRec1\":0,\"useRec2\":0,\"useCurr\":0,\"num\":" + num + "}";
	}

	[Fact]
	public void AnItemUpdateChangesTheItemInTheListThatHoldsItAndANewItemIsAdded()
	{
		// Starting list: item 1 owned with count 1, items 3 and 31 waiting with 2 and 5 days, and
		// item 33 with lastDate -2.
		Play.Login(l => l.StartsWith("server onEquipInfoList") ? "server onEquipInfoList [{\"values\":[" + Item(1, 1, -1, 1) + "," + Item(3, 0, Today + 2, 0) + ","
			+ Item(31, 0, Today + 5, 0) + "," + Item(33, 0, -2, 0) + "]}]" : l);
		// Item 31 changes in place to 9 days as the second waiting row. Item 34 is new and becomes
		// the first owned row with count 2, ahead of item 1.
		Play.Run("server onUpdateEquipInfo [" + Item(31, 0, Today + 9, 0) + "]", "server onUpdateEquipInfo [" + Item(33, 0, -2, 0) + "]", "server onUpdateEquipInfo [" + Item(34, 1, -1, 2) + "]",
			"call /Canvas UI_ShowMode.Click_SwitchUIScene [7]", "wait 1", "call " + B + " HeroConfig.fn_ClickCurrentLabel [3]");
		string waiting = B + "/List_Equips/List_Waiting" + Row, owned = B + "/List_Equips/List_Equips_Main" + Row;
		Assert.Equal("Zhao Banner", Play.Text(waiting + "/Text_Name"));
		Assert.Equal("9", Play.Text(waiting + "[1]/Text_DayStr/0"));
		Assert.Equal("Book of Rank", Play.Text(owned + "/Text_Name"));
		Assert.Equal("2", Play.Text(owned + "/Img_Strength/Text_Num"));
		Assert.Equal("Bronze Sword", Play.Text(owned + "[1]/Text_Name"));
	}

	[Fact]
	public void DismissingARecruitedHeroShowsItsPriceAndRemovesItEverywhere()
	{
		FindHero(2);
		Recruit(2, 200);
		string row = Dismiss + "/DismissList/List" + Row;
		// Hero 2 was recruited at 200; the dismiss text quotes 50%, and the refund text starts
		// with 100.
		Play.Run("call " + Dismiss + " DismissHero.Click_OpenDismissListWindow []");
		Assert.Equal("7", Play.Text(row + "/Text_Dismiss/Text_Num"));
		Play.Run("click " + row);
		Assert.Contains("<Bai Qi>", Play.Text(Dismiss + "/Text_Content"));
		Assert.Contains("50%", Play.Text(Dismiss + "/Text_Content"));
		Assert.Equal("100金版。", Play.Text(Dismiss + "/Text_MoneyNum"));
		// The answer removes both the dismiss row and the hero's owned row.
		Play.Run("call " + Dismiss + " DismissHero.Click_DismissHero []", "server respDismissHero [2,0]", "wait 1");
		Assert.True(Sent("reqDismissHero [2]"));
		Assert.Null(Engine.Find(row));
		Assert.Null(Engine.Find(Heroes + "[1]"));
	}

	[Fact]
	public void AHeroWhoseWaitEndedIsListedAgainWhenFoundAgain()
	{
		FindHero(2);
		// After onRemoveHeroInfo drops the waiting hero, a second search returning it with 6 days
		// must list it again.
		Play.Run("server onRemoveHeroInfo [2]", "wait 3", "call /Canvas UI_ShowMode.Click_SwitchUIScene [1]", "wait 1", "call /Canvas/D_Home Finding.Click_Finding [1]", "wait 2",
			"server respVisitHero [1," + Hero(2, Today + 6, 1, 0, "[1,2]") + ",0,0]", "wait 5", "call /Canvas UI_ShowMode.Click_SwitchUIScene [7]", "wait 1");
		Assert.Equal("6", Play.Text(B + "/List_Heros/List_Waiting" + Row + "/Text_DayStr/0"));
	}

	[Fact]
	public void AnItemWhoseWaitEndedIsListedAgainWhenFoundAgain()
	{
		string found = "respVisitEquip [1," + Item(31, 0, Today + 4, 0) + ",0,0]";
		Search(3, found);
		// The same as the hero case, for item 31 removed and then found again.
		Play.Run("server onRemoveEquipInfo [31]", "wait 3", "call /Canvas UI_ShowMode.Click_SwitchUIScene [1]", "wait 1", "call /Canvas/D_Home Finding.Click_Finding [3]", "wait 2",
			"server " + found, "wait 5", "call /Canvas UI_ShowMode.Click_SwitchUIScene [7]", "wait 1", "call " + B + " HeroConfig.fn_ClickCurrentLabel [3]");
		Assert.Equal("War Drum", Play.Text(B + "/List_Equips/List_Waiting" + Row + "/Text_Name"));
	}

	[Fact]
	public void TheMainHeroIsNotDismissed()
	{
		FindHero(2);
		Recruit(2, 200);
		// Once hero 2 is the main hero, selecting it and pressing dismiss sends nothing, and its
		// row stays.
		Play.Run("drag " + Heroes + "[1]/Sprite_BG/Sprite_Icon 0 0 " + B + "/List_Heros/List_Heros_Main/HeroPortrait_Parent", "server respChangeHero [2,0]",
			"call " + Dismiss + " DismissHero.Click_OpenDismissListWindow []", "click " + Dismiss + "/DismissList/List" + Row, "call " + Dismiss + " DismissHero.Click_DismissHero []");
		Assert.False(Sent("reqDismissHero [2]"));
		Assert.NotNull(Engine.Find(Heroes + "[1]"));
	}

	[Fact]
	public void ActivatingAnAbilityWithEnoughPointsRaisesItAndRedrawsThePanel()
	{
		// With abilities 1 and 3 and 3 points, ability 1 is on, 11 can be learned, and 12 stays
		// off until 11 is learned.
		OpenAbilities(Heroes, 3);
		Assert.Equal(Ability_Button.STATE.STATE_ON, State("Panel_Equip/Ability1"));
		Assert.Equal(Ability_Button.STATE.STATE_ACTIVABLE, State("Panel_Equip/Ability11"));
		Assert.Equal(Ability_Button.STATE.STATE_OFF, State("Panel_Equip/Ability12"));
		Assert.Equal("3", Play.Text(Panel + "Text_AbilityPoint"));
		Play.Run("click " + Panel + "Panel_Equip/Ability11");
		Assert.Equal("Learn Armory?", Play.Text(Panel + "Black_AddAbility/Frame/Bottom/ContentBoard/Text_Content"));

		// After the answer, 11 is on and 12 opens. The panel shows 1 point, and clicking 12 gives
		// the points notice instead of asking.
		Learn("Panel_Equip/Ability11", "respActivateHeroAbility [1,11,1,0]");
		Assert.True(Sent("reqActivateHeroAbility [1,11]"));
		Assert.Equal(Ability_Button.STATE.STATE_ON, State("Panel_Equip/Ability11"));
		Assert.Equal(Ability_Button.STATE.STATE_ACTIVABLE, State("Panel_Equip/Ability12"));
		Assert.Equal("1", Play.Text(Panel + "Text_AbilityPoint"));
		Play.Run("click " + Panel + "Panel_Equip/Ability12");
		Assert.Contains("\"Not enough points.\"", Notices());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AnAbilityOpensOnlyAfterItsPrerequisite()
	{
		OpenAbilities(Heroes, 3);
		// Ability 5 stays off and answers a click with a notice until ability 4 is learned.
		Assert.Equal(Ability_Button.STATE.STATE_OFF, State("Panel_CallHelpPos/Ability5"));
		Play.Run("click " + Panel + "Panel_CallHelpPos/Ability5");
		Assert.Contains("\"Learn the previous skill first.\"", Notices());
		Learn("Panel_CallHelp/Ability4", "respActivateHeroAbility [1,4,2,0]");
		Assert.Equal(Ability_Button.STATE.STATE_ACTIVABLE, State("Panel_CallHelpPos/Ability5"));
	}

	[Fact]
	public void StaminaCanBeLearnedFromHeroLevel30()
	{
		// Hero 2 is at level 30 with 2 points. The first row keeps Ability7 off, while hero 2's
		// row can learn it; that button sends ability id 8.
		FindHero(2, 30, 2);
		Recruit(2, 200);
		Play.Run("click " + Heroes + "/Abilitys", "wait 1");
		Assert.Equal(Ability_Button.STATE.STATE_OFF, State("Panel_SuperStamina/Ability7"));
		Play.Run("click " + Heroes + "[1]/Abilitys", "wait 1");
		Assert.Equal(Ability_Button.STATE.STATE_ACTIVABLE, State("Panel_SuperStamina/Ability7"));
		Learn("Panel_SuperStamina/Ability7", "respActivateHeroAbility [2,8,1,0]");
		Assert.True(Sent("reqActivateHeroAbility [2,8]"));
		Assert.Equal(Ability_Button.STATE.STATE_ON, State("Panel_SuperStamina/Ability7"));
	}

	[Fact]
	public void ThePoetryDiscountAndTheRequestFollowTheToggleAndTheButtonAndNeedPoems()
	{
		FindHero(5);
		// With the poetry toggle on, the gold price reads 300 and option 1 sends 1. Hero 2's buy
		// frame has the toggle disabled, shows 200, and option 0 sends 0.
		Play.Run("click " + B + "/List_Heros/List_Waiting" + Row + "/BuyButton_Both", "click /Canvas/Frame_Buy/Frame_Buy/Toggle_UsePoetry", "call /Canvas/BuyManager BuyManager.Click_ToggleChange_UsePoetry []");
		Assert.Equal("300", Play.Text("/Canvas/Frame_Buy/Frame_Buy/Bottom_Red/Button_Gold/Text_Num"));
		Play.Run("call /Canvas/BuyManager BuyManager.click_BuyOK [1]");
		Assert.True(Sent("reqRecruitHero [5,1]"));
		FindHero(2);
		Play.Run("click " + B + "/List_Heros/List_Waiting" + Row + "/BuyButton_Both");
		Assert.False(Engine.Find("/Canvas/Frame_Buy/Frame_Buy/Toggle_UsePoetry").GetComponent<Toggle>().interactable);
		Assert.Equal("200", Play.Text("/Canvas/Frame_Buy/Frame_Buy/Bottom_Red/Button_Gold/Text_Num"));
		Play.Run("call /Canvas/BuyManager BuyManager.click_BuyOK [0]");
		Assert.True(Sent("reqRecruitHero [2,0]"));
	}

	[Fact]
	public void UsingAnItemAsksForTheMainHeroAndTheServerCountsItDown()
	{
		// The answer starting with 4 adds item 32 as an owned row with count 1; a second identical
		// answer raises the count to 2.
		Search(3, "respVisitEquip [4,{\"equipID\":32},0,0]");
		string row = B + "/List_Equips/List_Equips_Main" + Row;
		Play.Run("call " + B + " HeroConfig.fn_ClickCurrentLabel [3]");
		Assert.Equal("Book of Life", Play.Text(row + "/Text_Name"));
		Assert.Equal("1", Play.Text(row + "/Img_Strength/Text_Num"));
		// a second one found: the count goes up by one
		Play.Run("call /Canvas UI_ShowMode.Click_SwitchUIScene [1]", "wait 1", "call /Canvas/D_Home Finding.Click_Finding [3]", "wait 2",
			"server respVisitEquip [4,{\"equipID\":32},0,0]", "wait 5", "call /Canvas UI_ShowMode.Click_SwitchUIScene [7]", "wait 1");
		Assert.Equal("2", Play.Text(row + "/Img_Strength/Text_Num"));
		Assert.False(Engine.Find("/Canvas/BuyManager/Frame_UseItem").activeSelf);
		// UseButton opens Frame_UseItem, whose question names the main hero. Confirming sends
		// reqUseItem, and the count update to 0 disables the button.
		Play.Run("click " + row + "/UseButton");
		Assert.True(Engine.Find("/Canvas/BuyManager/Frame_UseItem").activeSelf);
		Assert.Equal("Heal Lian Po?", Play.Text("/Canvas/BuyManager/Frame_UseItem/Frame/Bottom/ContentBoard/Text_Content"));
		Play.Run("call /Canvas/BuyManager BuyManager.Click_UseItem []", "server respUseItem [32,0]",
			"server onUpdateEquipInfo [" + Item(32, 0, 0, 0) + "]", "wait 1");
		Assert.True(Sent("reqUseItem [32]"));
		Assert.Contains("\"Lian Po was healed.\"", Play.Run("show /Canvas/Panel_RandomMap/Panel_Frame_Tips"));
		Assert.Equal("0", Play.Text(row + "/Img_Strength/Text_Num"));
		Assert.False(Engine.Find(row + "/UseButton").GetComponent<Button>().interactable);
	}

	[Fact]
	public void GearInARowThatShowedAUseItemCanBeGiven()
	{
		Search(3, "respVisitEquip [4,{\"equipID\":32},0,0]");
		// After item 32 is removed, the first owned equipment row holds gear again, and dragging
		// it onto the first hero's item slot sends a reqSetEquip request.
		Play.Run("server onRemoveEquipInfo [32]", "click " + Heroes + "/Equip/Equip_Icon", "call " + B + " HeroConfig.Click_OpenExtend [false]", "wait 3",
			"drag " + Extend + "/List_Equips_Main" + Row + "/Equip/Sprite_Icon 0 0 " + Lifted + "/Equip/Equip_Icon");
		Assert.True(Sent("reqSetEquip [1,1]"));
	}
}
