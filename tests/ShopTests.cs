/*
 * Drives the shop end to end through the Play, Engine and Server harness: a login, scripted UI
 * calls and server replies, then assertions on the visible rows, buttons and sent requests. The
 * Row, Button and Price helpers all walk the same path, from a list's root to its i-th row to the
 * row's BuyButton_Both, so each test reads its state by list path and row index. Server.calls
 * gathers every outgoing request, and Engine.Exceptions must stay empty for a flow to pass.
 */
using KBEngine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Mode = BuyButton_OpenWin.BuyButtonMode;

public class ShopTests
{
	/// <summary>
	/// Shop holds the item rows and Charge holds the gold-exchange rows; both end at the parent
	/// whose children are the rows.
	/// </summary>
	const string Shop = "/Canvas/G_Shop/List_Shop/Scrooll_ItemParent", Charge = "/Canvas/G_Shop/List_Charge/Scrooll_ItemParent";

	/// <summary>
	/// Rows are taken by child order, so index 2 is whatever row the list built third.
	/// </summary>
	static Transform Row(string list, int i) { return Engine.Find(list).transform.GetChild(i); }
	static BuyButton_OpenWin Button(string list, int i) { return Row(list, i).Find("BuyButton_Both").GetComponent<BuyButton_OpenWin>(); }
	/// <summary>
	/// Price reads the number shown on the row's button, so it is only as current as the last
	/// rebuild of that list.
	/// </summary>
	static string Price(string list, int i) { return Button(list, i).transform.Find("Text_Num").GetComponent<Text>().text; }

	[Fact]
	public void ABuyReachesTheServerAndItsAnswerTheRowAndAnExchangeTheHeader()
	{
		Play.Login();
		Play.Run("call /Canvas UI_ShowMode.Click_SwitchUIScene [2]", "wait 1");
		Assert.Equal("Book of Life", Row(Shop, 2).GetChild(0).GetComponent<Text>().text);
		// The buy has to be confirmed through BuyManager before any request leaves; the click
		// alone only opens it.
		Engine.Click(Button(Shop, 2).gameObject);
		Play.Run("call /Canvas/BuyManager BuyManager.click_BuyOK [0]");
		Assert.Contains("-> base reqRecruitEquip [32,0]", Server.calls);
		Play.Run("server respRecruitEquip [32,-1,1,0]");
		Assert.Equal("1", Row(Shop, 2).Find("Img_Strength/Text_Num").GetComponent<Text>().text);

		// Setting the gold and then reselecting label 2 shows the charge list with that amount
		// before its first row is read.
		Play.Run("set gold 100", "call /Canvas/G_Shop G_MainShop.fn_ClickCurrentLabel [2]");
		Assert.Equal("Pouch of gold", Play.Text(Charge + "/Ref_ItemCell(Clone)/Text_Name"));
		Engine.Click(Button(Charge, 0).gameObject);
		// After Click_AddMoney [39] the output reads 400, while the request sent below carries 40.
		Play.Run("call /Canvas/TransCopper TransCopper.Click_AddMoney [39]");
		Assert.Equal("400", Play.Text("/Canvas/TransCopper/OutputText"));
		// The header is checked against the gold and copper set after the reply, 60 and 900, not
		// against anything the client worked out.
		Play.Run("call /Canvas/TransCopper TransCopper.Click_SendTranslateCopper", "server respExchangeCoin [400,0]", "set gold 60", "set copper 900", "wait 1");
		Assert.Contains("-> base reqExchangeCoin [40]", Server.calls);
		Assert.Equal("900", Play.Text("/Canvas/IF_MoneyInfo/I_Bottom_Copper/Icon_Copper/0"));
		Assert.Equal("60", Play.Text("/Canvas/IF_MoneyInfo/I_Bottom_Gold/Icon_Gold/0"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ARowsButtonFollowsItsPricesTheKingsRankAndTheGold()
	{
		Play.Login();
		// With the login's state, the first three shop rows sell for copper and the fourth for
		// gold at 50.
		Assert.Equal(new[] { Mode.COPPER, Mode.COPPER, Mode.COPPER, Mode.GOLD }, new[] { Button(Shop, 0).BuyButton_Mode, Button(Shop, 1).BuyButton_Mode, Button(Shop, 2).BuyButton_Mode, Button(Shop, 3).BuyButton_Mode });
		Assert.Equal("50", Price(Shop, 3));

		// The chosen country's own item is for kings only: greyed with its gold, a click gives the notice.
		Play.Run("server respChooseState [5,0]");
		Assert.Equal("Zhao Banner", Row(Shop, 2).GetChild(0).GetComponent<Text>().text);
		Assert.Equal(Mode.GRAY, Button(Shop, 2).BuyButton_Mode);
		Assert.Equal("50", Price(Shop, 2));
		Engine.Click(Button(Shop, 2).gameObject);
		Assert.Equal("Only a king may buy this.", Play.Text("/Tips/DnyInfoParent/Ref_DnyInfo(Clone)/3"));

		// A charge row opens the exchange only when the gold suffices.
		Assert.Equal(Mode.GRAY, Button(Charge, 0).BuyButton_Mode);
		Assert.Equal("60", Price(Charge, 0));
		// At 60 gold, the first charge row's price of 60 is enough, so it switches to TRANSLATE
		// while the second stays grey.
		Play.Run("set gold 60", "call /Canvas/G_Shop G_MainShop.fn_ClickCurrentLabel [2]");
		Assert.Equal(Mode.TRANSLATE, Button(Charge, 0).BuyButton_Mode);
		Assert.Equal(Mode.GRAY, Button(Charge, 1).BuyButton_Mode);
	}

	[Fact]
	public void TheExchangeGoesUpToTheSmallerOfItsLimitAndTheGoldEachTimeItOpens()
	{
		Play.Login();
		// Adding 500 goes far past any cap, so the input settles at the cap; at the login's gold
		// that cap is 20.
		Play.Run("call /Canvas/TransCopper TransCopper.fn_OpenTransWindow", "call /Canvas/TransCopper TransCopper.Click_AddMoney [500]");
		Assert.Equal("20", Play.Text("/Canvas/TransCopper/Text_MaxNum"));
		Assert.Equal("20", Play.Text("/Canvas/TransCopper/InputText"));

		Play.Run("set gold 70", "call /Canvas/TransCopper TransCopper.fn_OpenTransWindow", "call /Canvas/TransCopper TransCopper.Click_AddMoney [500]");
		Assert.Equal("70", Play.Text("/Canvas/TransCopper/InputText"));
		// At 300 gold the maximum is 100, so here the exchange's own limit is the smaller value,
		// while at 70 gold the gold was.
		Play.Run("set gold 300", "call /Canvas/TransCopper TransCopper.fn_OpenTransWindow");
		Assert.Equal("100", Play.Text("/Canvas/TransCopper/Text_MaxNum"));
	}
}
