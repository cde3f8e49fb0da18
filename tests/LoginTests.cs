using KBEngine;
using UnityEngine;
using Xunit;

public class LoginTests
{
	[Fact]
	public void LoginOpensTheMainScreenWithTheHeaderAndMoneyFollowsTheServer()
	{
		Play.Login();
		Assert.Equal("Liu Bei", Play.Text("/Canvas/IF_PlayerInfo/Text_PlayerName"));
		Assert.Equal("500", Play.Text("/Canvas/IF_MoneyInfo/I_Bottom_Copper/Icon_Copper/0"));
		Assert.Equal("20", Play.Text("/Canvas/IF_MoneyInfo/I_Bottom_Gold/Icon_Gold/0"));
		Assert.Same(KBEngineApp.app.player(), World.self.me);

		Play.Run("set copper 800", "wait 1");
		Assert.Equal("800", Play.Text("/Canvas/IF_MoneyInfo/I_Bottom_Copper/Icon_Copper/0"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AnotherPlayersAvatarEnteringIsNotThePlayer()
	{
		Host.Start();
		Play.Run("enter 7 {\"name\":\"Cao Cao\",\"nameB\":\"Cao Cao\",\"UID\":2002,\"spaceType\":0,\"heroID\":2,\"AIStatus\":0}", "wait 1");
		Assert.Null(World.self.me);
		Assert.Null(Engine.Find("/Canvas"));
		Assert.Equal(7, World.self.opp.id);
	}
}
