/*
 * Checks what logging in builds: the main screen's lists, header, money and guide tip, and that a
 * later change to copper reaches the header. A second test shows that an avatar which is not the
 * player is kept as opp and never becomes World.self.me.
 */
using KBEngine;
using UnityEngine;
using Xunit;

public class LoginTests
{
	/// <summary>
	/// Starts with a comma and ends with ]}] so it appends a second, waiting hero object and closes
	/// the arrays that the replaced login text closed.
	/// </summary>
	const string Waiting = ",{\"HeroID\":3,\"EquipID\":0,\"SoldierID1\":0,\"SoldierID2\":0,\"SoldierID3\":0,\"SoldierID4\":0,\"SoldierID5\":0,\"Stamina\":10,\"HeroHp\":80,\"Level\":1,\"Exp\":0,"
		+ "\"lastDate\":99999,\"recruitPriceType\":1,\"recruitPrice\":150,\"recruitDate\":0,\"Abilities\":[2],\"AbilityPoint\":0}]}]";

	// A hero with one ability and a waiting hero, at guide step 2: every list is drawn and the guide asks to recruit.
	[Fact]
	public void LoginOpensTheMainScreenWithTheHeaderAndMoneyFollowsTheServer()
	{
		// The login line is rewritten: the tutorial step becomes 2, and the first hero keeps one
		// ability, with the waiting hero added after it.
		Play.Login(l => l.Replace("\"tutorialID\":100", "\"tutorialID\":2").Replace("\"Abilities\":[1,3],\"AbilityPoint\":0}]}]", "\"Abilities\":[1],\"AbilityPoint\":0}" + Waiting));
		Assert.Contains("Text_Name \"Cao Cao\"", Play.Run("show /Canvas/F_Friends/FriendList"));
		Play.Run("call /Canvas UI_ShowMode.Click_SwitchUIScene [7]", "wait 1.2");
		Assert.Equal("100", Play.Text("/Canvas/B_HeroSetting/List_Heros/List_Heros_Main/HeroPortrait_Parent/Text_Hero_HP"));
		Assert.Equal("None", Play.Text("/Canvas/B_HeroSetting/List_Heros/List_Heros_Main/Scrooll_Parent/Ref_ItemCell(Clone)/Equip/Text_Name"));
		Assert.Equal("Yue Yi", Play.Text("/Canvas/B_HeroSetting/List_Heros/List_Waiting/Scrooll_Parent/Ref_ItemCell(Clone)/Text_Name"));
		Assert.Equal("Recruit the hero.", Play.Text("/Canvas/TextFrame_Tips/Text_Content"));
		Assert.Equal("Liu Bei", Play.Text("/Canvas/IF_PlayerInfo/Text_PlayerName"));
		Assert.Equal("500", Play.Text("/Canvas/IF_MoneyInfo/I_Bottom_Copper/Icon_Copper/0"));
		Assert.Equal("20", Play.Text("/Canvas/IF_MoneyInfo/I_Bottom_Gold/Icon_Gold/0"));
		// The entity the network layer calls the player is the same object that World keeps as me.
		Assert.Same(KBEngineApp.app.player(), World.self.me);

		Play.Run("set copper 800", "wait 1");
		Assert.Equal("800", Play.Text("/Canvas/IF_MoneyInfo/I_Bottom_Copper/Icon_Copper/0"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AnotherPlayersAvatarEnteringIsNotThePlayer()
	{
		// The host is started without a login: the entering avatar is stored as opp, me stays
		// null, and no UI canvas is created.
		Host.Start();
		Play.Run("enter 7 {\"name\":\"Cao Cao\",\"nameB\":\"Cao Cao\",\"UID\":2002,\"spaceType\":0,\"heroID\":2,\"AIStatus\":0}", "wait 1");
		Assert.Null(World.self.me);
		Assert.Null(Engine.Find("/Canvas"));
		Assert.Equal(7, World.self.opp.id);
	}
}
