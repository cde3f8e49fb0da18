/*
 * Checks the book, betting, list and stake screens after login by opening a screen through a scene
 * call or a page switch, then reading the rows under its Scrooll_ItemParent. Row, Text and Active
 * read a row's child texts and states, and each test compares them with the login data, extra
 * server messages or the data files under Resources/Lists. Setup messages must run before a screen
 * opens, because the rows are read as they were built.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BookTests
{
	const string Book = "/Canvas/E_Guide";
	const string Bets = "/Canvas/P_KeXiangJu/Bets";

	/// <summary>
	/// Rows are the item parent's children in display order, so i counts from the top.
	/// </summary>
	static Transform Row(string list, int i) { return Engine.Find(list + "/Scrooll_ItemParent").transform.GetChild(i); }
	static string Text(Transform row, string path) { return row.Find(path).GetComponent<Text>().text; }
	static bool Active(Transform row, string path) { return row.Find(path).gameObject.activeSelf; }

	[Fact]
	public void TheBookTabsSwitchPagesAndShowTheirRows()
	{
		// Rewrites the login message to add a second equipment entry with the same status, so the
		// equipment page has two known items.
		Play.Login(l => l.Replace("{\"equipID\":1,\"status\":2}", "{\"equipID\":1,\"status\":2},{\"equipID\":3,\"status\":2}"));
		Play.Run("call /Canvas UI_ShowMode.Click_SwitchUIScene [8]", "wait 2");
		Assert.Equal("Lian Po", Text(Row(Book + "/ScroollArray0", 0), "Text_Introduce/Text_Name"));
		Assert.Equal("Unknown", Text(Row(Book + "/ScroollArray0", 1), "Text_Title"));
		Assert.Equal("Heroes: 1 / 6", Play.Text(Book + "/ScroollArray0/Text_Num"));

		// Tab 2 shows page ScroollArray1 and hides page 0.
		Play.Run("call " + Book + " ZJ_ShareScript.fn_MoveZhuJian [2]", "wait 2");
		Assert.True(Engine.Find(Book + "/ScroollArray1").activeSelf);
		Assert.False(Engine.Find(Book + "/ScroollArray0").activeSelf);
		Assert.Equal("1 / 3", Play.Text(Book + "/LableArray1/1"));
		Assert.Equal("Bronze Sword", Text(Row(Book + "/ScroollArray1", 0), "Text_Introduce/Text_Name"));
		Assert.Equal("EquipIcon2", Row(Book + "/ScroollArray1", 1).Find("Text_Introduce/Sprite_Icon").GetComponent<Image>().sprite.name);
		Assert.Equal("031", Text(Row(Book + "/ScroollArray1", 2), "Text_Num"));

		Play.Run("call " + Book + " ZJ_ShareScript.fn_MoveZhuJian [3]", "wait 2");
		Assert.True(Engine.Find(Book + "/ScroollArray2").activeSelf);
		// The strategy page's first three rows are the basic tactics, a known strategy and an
		// unknown one.
		Transform basic = Row(Book + "/ScroollArray2", 0), known = Row(Book + "/ScroollArray2", 1), unknown = Row(Book + "/ScroollArray2", 2);
		Assert.Equal("Basic tactics", Text(basic, "Text_Title"));
		Assert.Equal(new[] { "Pincer", "Strike from two sides." }, new[] { Text(known, "Text_Name"), Text(known, "Text_Introduce") });
		Assert.Equal("Unknown", Text(unknown, "Text_Title"));
		Assert.Equal("Strategies: 1 / 3", Play.Text(Book + "/ScroollArray2/Text_Num"));

		// Each strategy list starts with a heading row, and its entries follow.
		Assert.Equal("Hero strategies", Text(Row(Book + "/HeroStrategies", 0), "Goto"));
		Assert.Equal("Lian Po: hold fast behind the wall.", Text(Row(Book + "/HeroStrategies", 1), "GoToExist"));
		Assert.Equal("Cavalry: strike the flank.", Text(Row(Book + "/SoldierStrategies", 1), "GoToExist"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AHerosBookStateFollowsThePlayersListsAndOnlyKnownHeroesOpenTheirInfo()
	{
		Play.Login();
		// Adds hero 2 before the book opens, so its row is built as seen but not owned.
		Play.Run("server onHeroInfoList [{\"values\":[{\"HeroID\":2,\"EquipID\":0,\"SoldierID1\":1,\"SoldierID2\":0,\"SoldierID3\":0,\"SoldierID4\":0,\"SoldierID5\":0,\"Stamina\":10,\"HeroHp\":100,\"Level\":1,\"Exp\":0,\"lastDate\":99999,\"recruitPriceType\":0,\"recruitPrice\":0,\"recruitDate\":0,\"Abilities\":[],\"AbilityPoint\":0}]}]",
			"call /Canvas UI_ShowMode.Click_SwitchUIScene [8]", "wait 2");
		Transform owned = Row(Book + "/ScroollArray0", 0), seen = Row(Book + "/ScroollArray0", 1), unknown = Row(Book + "/ScroollArray0", 2);
		GeneralResources res = GeneralResources.self;
		// Owned heroes draw with the normal material and seen ones with the gray material, while
		// unknown rows hide their introduction.
		Assert.Same(res.NormalMaterial, owned.Find("Text_Introduce/Sprite_Icon").GetComponent<Image>().material);
		Assert.Equal("Bai Qi", Text(seen, "Text_Introduce/Text_Name"));
		Assert.Same(res.GrayMaterial, seen.Find("Text_Introduce/Sprite_Icon").GetComponent<Image>().material);
		Assert.False(Active(unknown, "Text_Introduce"));

		// Clicking the first row opens the hero data, while the unknown row's click component is
		// disabled.
		Play.Run("click " + Book + "/ScroollArray0/Scrooll_ItemParent/Ref_ItemCell(Clone)", "wait 1");
		Assert.True(Engine.Find("/Canvas/K_HeroData").activeSelf);
		Assert.False(unknown.GetComponent<ClickHeroIcon>().enabled);
	}

	[Fact]
	public void TheBettingPanelShowsItsOddsRowsAndTheBetWindowTheRowsCity()
	{
		Play.Login();
		Play.Run("call /Canvas UI_ShowMode.Click_QuickEnterScene [4]", "wait 2");
		Transform even = Row(Bets, 0), attackerWon = Row(Bets, 1);
		Assert.Equal(new[] { "秦", "赵", "Changping", "63" }, new[] { Text(even, "1/0"), Text(even, "2/0"), Text(even, "3/0"), Text(even, "3/5") });
		// Children 5 and 6 are the row's two bet buttons: both work on an even row, and only child
		// 5 works on the second row.
		Assert.True(even.GetChild(5).GetComponent<Button>().interactable && even.GetChild(6).GetComponent<Button>().interactable);
		Assert.True(attackerWon.GetChild(5).GetComponent<Button>().interactable);
		Assert.False(attackerWon.GetChild(6).GetComponent<Button>().interactable);

		// Picking child 5 before opening the window decides which row's countries and city the
		// window shows.
		Play.Run("click " + Bets + "/Scrooll_ItemParent/Ref_ItemCell(Clone)/5", "call " + Bets + " KXJ_SetParament.Click_OpenBetWindow []");
		Assert.True(Engine.Find(Bets + "/BetWindow").activeSelf);
		Assert.Equal(new[] { "秦国", "赵国", "Changping", "50", "150" },
			new[] { "Text_Country1", "Text_Country2", "Text_City", "Text_BetMoney", "Text_MaxNum" }.Select(t => Play.Text(Bets + "/" + t)));
		// Adding stops at the 150 shown as the maximum, and two steps down leave the slider at
		// 130.
		Play.Run("call " + Bets + " KXJ_SetParament.Click_AddMoney [10]");
		Assert.Equal("150", Play.Text(Bets + "/InputText"));
		Play.Run("call " + Bets + " KXJ_SetParament.Click_AddMoney [-10]", "call " + Bets + " KXJ_SetParament.Click_AddMoney [-10]");
		Assert.Equal(130, Engine.Find(Bets + "/slider").GetComponent<Slider>().value);
	}

	[Fact]
	public void EachArrayListShowsTheRowsOfItsDataFile()
	{
		Play.Login();
		string lists = Path.Combine(System.AppContext.BaseDirectory, "Resources", "Lists");
		foreach (var (path, file, child) in new[] { ("/Canvas/H_Encounter/OppList", "EncOpp_SetParament", "1/0"), ("/Canvas/H_Encounter/SelfList", "EncSelf_SetParament", "1/0"),
			("/Canvas/I_Contend/Builders", "AddFriends", "1"), ("/Canvas/I_Contend/Treasures", "Gd_SetParament", "0"), ("/Canvas/I_Contend/Cards", "ZK_SetParament", "0"),
			("/Canvas/C_Court/Records", "Court_SetParament", "4") })
		{
			// Each line of the data file is one row, and the named child's text must match one of
			// its comma-separated fields.
			string[] rows = File.ReadAllLines(Path.Combine(lists, file + ".txt"));
			Assert.Equal(rows.Length, Engine.Find(path + "/Scrooll_ItemParent").transform.childCount);
			for (int i = 0; i < rows.Length; i++)
				Assert.Contains(Text(Row(path, i), child), rows[i].Split(','));
		}
		Assert.Equal("EquipIcon2", Row("/Canvas/I_Contend/Treasures", 1).GetChild(2).GetComponent<Image>().sprite.name);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TheStakeCapsTheDrawsAndTheDrawsStayWithinTheCap()
	{
		Play.Login();
		const string ShanCai = "/Canvas/P_KeXiangJu/ShanCai";
		Slider count = Engine.Find(ShanCai + "/Slider_Count").GetComponent<Slider>();
		// Adding to the stake caps the draws, so asking for 90 stops at the maximum of 20.
		Play.Run("call " + ShanCai + " C3_ShanCai.fn_AddMoney [1]", "call " + ShanCai + " C3_ShanCai.fn_AddCount [90]");
		Assert.Equal(new[] { "200", "20", "20" }, new[] { Play.Text(ShanCai + "/Text_CurMoney"), Play.Text(ShanCai + "/Text_MaxCount"), Play.Text(ShanCai + "/Text_CurCount") });

		// Setting the slider directly takes effect only through the Drag_Slider_Money call.
		Engine.Find(ShanCai + "/Slider_Money").GetComponent<Slider>().value = 4550;
		Play.Run("call " + ShanCai + " C3_ShanCai.Drag_Slider_Money []", "call " + ShanCai + " C3_ShanCai.fn_AddMoney [-1]", "call " + ShanCai + " C3_ShanCai.fn_AddCount [90]");
		Assert.Equal(new[] { "4500", "100", "100" }, new[] { Play.Text(ShanCai + "/Text_CurMoney"), Play.Text(ShanCai + "/Text_MaxCount"), Play.Text(ShanCai + "/Text_CurCount") });

		// Resetting sets the count slider's value and maximum back to 10.
		Play.Run("call " + ShanCai + " C3_ShanCai.fn_InitOpenValue []");
		Assert.Equal(new[] { 10f, 10f }, new[] { count.value, count.maxValue });
		Assert.Equal("10", Play.Text(ShanCai + "/Text_MaxCount"));
	}
}
