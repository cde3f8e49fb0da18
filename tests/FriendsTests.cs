/*
 * Exercises the friends screen by scripting logins, UI calls and server answers, then reading the
 * scene and the calls sent to the server. The tests cover adding, removing and viewing friends,
 * friend requests, private chat with its word filter, and friend challenges. OpenFriendMenu builds
 * on OpenFriends, so tests that start from the menu act on the first friend row and its id 2002.
 */
using KBEngine;
using UnityEngine;
using Xunit;

public class FriendsTests
{
	const string F = "/Canvas/F_Friends", Rows = F + "/FriendList/Scrooll_ItemParent", Row = Rows + "/Ref_ItemCell(Clone)";
	const string ReqRow = F + "/AddList/Scrooll_ItemParent/Ref_ItemCell(Clone)", Buttons = F + "/EnterPanel/Frame/Bottom_Red/";

	// Login and the friends screen; then the friend menu (SmallMenu) opened on the first friend row.
	static void OpenFriends()
	{
		Play.Login();
		Play.Run("call /Canvas UI_ShowMode.Click_SwitchUIScene [9]");
	}

	static void OpenFriendMenu()
	{
		OpenFriends();
		// Mode 2 of Click_OpenMenu opens the menu on the clicked row; the half-second wait comes
		// before any check of /Tips/MenuRect.
		Play.Run("click " + Row + "/F_Friend", "call /Tips SmallMenu.Click_OpenMenu [2]", "wait 0.5");
	}

	static bool Active(string path) { return Engine.Find(path).activeSelf; }

	[Fact]
	public void FriendsAreListedAddedByNameAndRemovedFromTheMenu()
	{
		OpenFriendMenu();
		Assert.True(Active("/Tips/MenuRect"));
		Assert.Contains("Text_Name \"Cao Cao\"", Play.Run("show " + Rows));

		// Adding by name sends id 0 with the typed name. The answer with id 2003 and result 0 adds
		// the row and raises the count from 1 to 2 of 50.
		Play.Run("type " + F + "/inputAddName Sun Quan", "call " + F + " SendTalks_Friend.click_reqAddFriend_byName []", "server respAddFriend [2003,\"Sun Quan\",0]");
		Assert.Contains("-> base reqAddFriend [0,\"Sun Quan\"]", Server.calls);
		Assert.Contains("Text_Name \"Sun Quan\"", Play.Run("show " + Rows));
		Assert.Equal("2/50", Play.Text(F + "/Text_FrientNum"));

		// Break acts on the row the menu was opened on, so it sends 2002; the removal answer
		// brings the count back to 1.
		Play.Run("call /Tips SmallMenu.Click_BreakFriend []", "server respRemoveFriend [2002,0]");
		Assert.Contains("-> base reqRemoveFriend [2002]", Server.calls);
		Assert.DoesNotContain("Cao Cao", Play.Run("show " + Rows));
		Assert.Equal("1/50", Play.Text(F + "/Text_FrientNum"));

		// a friend's profile: Go Back returns to the friends list, a second Go Back closes it
		Play.Run("click " + Row + "/F_Friend", "call /Tips SmallMenu.Click_OpenMenu [2]", "wait 0.5", "call /Tips SmallMenu.Click_ViewPlayerInfo []",
			"server respPlayerDetailsInfo [{\"id\":2003,\"name\":\"Sun Quan\",\"state\":3,\"official\":0,\"herosNum\":4,\"loginAccDateNum\":9,\"illusoryFinishTimes\":0,\"winCount\":3," +
			"\"ladderWinningStreak\":1,\"ladderJuniorChampionTimes\":0,\"ladderSeniorTopThreeTimes\":0,\"ladderSeniorChampionTimes\":0}]", "call /Canvas UI_ShowMode.fn_GoBack []", "wait 1");
		// The profile is opened over the friends list, so one fn_GoBack returns to the list and a
		// second one closes the friends screen.
		Assert.Contains("-> base reqPlayerDetailsInfo [2003]", Server.calls);
		Assert.True(Active(F) && !Active("/Canvas/N_PlayerData"));
		Play.Run("call /Canvas UI_ShowMode.fn_GoBack []", "wait 1");
		Assert.False(Active(F));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AnEmptyNameIsRefusedAndErrorsShowTheirNotices()
	{
		OpenFriends();
		// Sending with an empty input is refused before any request. The answers with result codes
		// 2 and 4 each add their own notice, so three notices end up under DnyInfoParent.
		Play.Run("call " + F + " SendTalks_Friend.click_reqAddFriend_byName []", "server respAddFriend [0,\"Nobody\",2]", "server respAddFriend [2002,\"Cao Cao\",4]", "wait 0.5");
		Assert.DoesNotContain(Server.calls, c => c.Contains("reqAddFriend"));
		string notices = Play.Run("show /Tips/DnyInfoParent");
		Assert.Contains("Enter a name.", notices);
		Assert.Contains("Player not found.", notices);
		Assert.Contains("Already a friend.", notices);
	}

	[Fact]
	public void EveryRequestIsListedAndAnsweringOneRemovesOnlyIt()
	{
		OpenFriends();
		// Two incoming requests each get a row, and both badges come on.
		Play.Run("server onReqAddFriend [{\"values\":[{\"id\":2004,\"name\":\"Zhou Yu\",\"state\":3}]}]",
			"server onReqAddFriend [{\"values\":[{\"id\":2005,\"name\":\"Lu Bu\",\"state\":2}]}]");
		string list = Play.Run("show " + F + "/AddList");
		Assert.Contains("<Zhou Yu> wants to be friends.", list);
		Assert.Contains("<Lu Bu> wants to be friends.", list);
		Assert.True(Active(F + "/Icon_ReqListCorn") && Active(F + "/Icon_FrdButtonCorn"));

		// Accepting with 1 answers the first row and moves that player into the friend list.
		// ReqRow then finds the remaining request, which is declined with 0. The list badge goes
		// off once no request is left.
		Play.Run("call " + ReqRow + " Button_ParaIDs.Click_ReplyAddFriend [1]", "server respAddFriend [2004,\"Zhou Yu\",0]");
		Assert.Contains("-> base replyAddFriend [2004,1]", Server.calls);
		Assert.DoesNotContain("Zhou Yu", Play.Run("show " + F + "/AddList"));
		Assert.Contains("Text_Name \"Zhou Yu\"", Play.Run("show " + Rows));

		Play.Run("call " + ReqRow + " Button_ParaIDs.Click_ReplyAddFriend [0]");
		Assert.Contains("-> base replyAddFriend [2005,0]", Server.calls);
		Assert.False(Active(F + "/Icon_ReqListCorn"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void PrivateChatShowsBubblesSendsFilteredLinesAndBadgesOtherTalks()
	{
		OpenFriendMenu();
		Play.Run("call /Tips SmallMenu.Click_OpenFriendTalk []",
			"server respGetPrivateChat [{\"values\":[{\"chatID\":1,\"senderID\":2002,\"reciverID\":1001,\"senderName\":\"Cao Cao\",\"content\":\"Hello\"}]}]", "wait 0.5");
		Assert.Contains("-> base reqGetPrivateChat [2002,0]", Server.calls);
		Assert.Contains("Text_Content \"Hello\"", Play.Run("show " + F + "/TalksScrooll_Parent"));

		// The first send of a line containing a listed word reaches the server with nothing; the
		// next send carries the line with the word masked.
		Play.Run("type " + F + "/InputText you idiot", "call " + F + " SendTalks_Friend.click_SendSelfTalk []");
		Assert.DoesNotContain(Server.calls, c => c.Contains("sendPrivateChat"));
		Play.Run("call " + F + " SendTalks_Friend.click_SendSelfTalk []");
		Assert.Contains("-> base sendPrivateChat [2002,\"you *****\"]", Server.calls);

		// A new chat from a friend other than the open one badges the friends button and that
		// friend's row, which then comes first in the list.
		Play.Run("server respAddFriend [2004,\"Zhou Yu\",0]", "server onReciveNewChat [[2004]]");
		Assert.True(Active(F + "/Icon_FrdButtonCorn"));
		Assert.True(Active(Row + "/Sprite_CornerIcon"));
		Assert.Equal("Zhou Yu", Play.Text(Row + "/F_Friend/Text_Name"));

		// A new chat for the open friend asks again with 1 as the second value, and an empty
		// answer must still clear isWaitingReq.
		Play.Run("server onReciveNewChat [[2002]]");
		Assert.Contains("-> base reqGetPrivateChat [2002,1]", Server.calls);
		Play.Run("server respGetPrivateChat [{\"values\":[]}]");
		Assert.False(UI.inst.AVATAR.isWaitingReq);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TheWordFilterMasksListedWordsOnlyInChinese()
	{
		Host.Start();
		// One star replaces each letter of a listed word, so a five-letter word becomes five stars
		// and a six-letter word six; text with no listed word comes back unchanged.
		Assert.Equal("you ***** and ******", DFACheck.self.fn_FilterStr("you idiot and stupid", false));
		Assert.Equal("hello", DFACheck.self.fn_FilterStr("hello", false));
		// The language is restored in finally, so a failed assertion cannot leave "en" set for
		// later tests.
		Localization.language = "en";
		try { Assert.Equal("you idiot", DFACheck.self.fn_FilterStr("you idiot", false)); }
		finally { Localization.language = "cn"; }
	}

	[Fact]
	public void AFriendChallengeIsAnsweredSentCancelledAndRefused()
	{
		OpenFriendMenu();
		// An incoming challenge opens EnterPanel; refusing sends the challenger's id and name with
		// 0 and closes the panel.
		Play.Run("server onReqFreeChallenge [2003,\"Sun Quan\"]");
		Assert.Equal("Sun Quan challenges you!", Play.Text(F + "/EnterPanel/Frame/BottomFrame/ContentBoard/Text_Content"));
		Play.Run("click " + Buttons + "Button_Not");
		Assert.Contains("-> base reqReplyFreeChallenge [2003,\"Sun Quan\",0]", Server.calls);
		Assert.False(Active(F + "/EnterPanel"));

		// Challenging from the menu opens the same panel with a Cancel button, and an answer
		// starting with 5 replaces its text with the refusal.
		Play.Run("call /Tips SmallMenu.Click_ChallengeFriend []");
		Assert.Contains("-> base reqFreeChallenge [2002,\"Cao Cao\"]", Server.calls);
		Assert.True(Active(F + "/EnterPanel") && Active(Buttons + "Button_Cancel"));
		Play.Run("server respFreeChallenge [5,2002,\"Cao Cao\"]");
		Assert.Equal("Cao Cao refused.", Play.Text(F + "/EnterPanel/Frame/BottomFrame/ContentBoard/Text_Content"));

		// Cancel sends reqCancelFreeChallenge for the challenged id and closes the panel.
		Play.Run("call /Tips SmallMenu.Click_ChallengeFriend []", "click " + Buttons + "Button_Cancel");
		Assert.Contains("-> base reqCancelFreeChallenge [2002]", Server.calls);
		Assert.False(Active(F + "/EnterPanel"));
		Assert.Empty(Engine.Exceptions);
	}
}
