/*
 * Exercises the poetry scroll: listing poems from onPoetryInfoList, combining a stack into the
 * next grade and translating it into another type. It also checks the enable rules on each row's
 * buttons and the amount limit. Every change goes through the server: the panels only send the
 * request, and the rows change when onPoetryRemove and the answer arrive.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PoetryTests
{
	const string List = "/Canvas/Panel_PoetrysScroll/List/Scrooll_ItemParent", Combine = "/Canvas/Panel_PoetrysScroll/Combine", Trans = "/Canvas/Panel_PoetrysScroll/Trans";

	// The README's login with this poetry list instead of its own.
	static void Login(string poetry)
	{
		// Only the line starting with server onPoetryInfoList is replaced; poetry is a
		// comma-separated list of type, class and num objects.
		Play.Login(l => l.StartsWith("server onPoetryInfoList") ? "server onPoetryInfoList [[" + poetry + "]]" : l);
	}

	static string[] Rows()
	{
		Transform list = Engine.Find(List).transform;
		// Each row reads as its name plus its count, for example "Archer poem II 3".
		return Enumerable.Range(0, list.childCount).Select(k => list.GetChild(k))
			.Select(r => r.Find("Text_Name").GetComponent<Text>().text + " " + r.Find("Img_Number/Text_Num").GetComponent<Text>().text).ToArray();
	}

	static Button Button(int row, string name) { return Engine.Find(List).transform.GetChild(row).Find(name).GetComponent<Button>(); }

	/// <summary>
	/// A frame is stepped after the click, so the opened panel is active before the test reads it.
	/// </summary>
	static void Click(int row, string name) { Engine.Click(Button(row, name).gameObject); Engine.Frame(); }

	[Fact]
	public void RowsCombineAndTranslateThroughTheServer()
	{
		Login("{\"type\":1,\"class\":1,\"num\":12},{\"type\":2,\"class\":2,\"num\":3}");
		Assert.Equal(new[] { "Infantry poem I 12", "Archer poem II 3" }, Rows());

		Click(0, "ButtonCombine");
		Play.Run("call " + Combine + " PoetryCombine.Click_AddMoney [1]", "call " + Combine + " PoetryCombine.Click_SendOK []");
		Assert.Contains("-> base reqPoetryCombine [1,2,2]", KBEngine.Server.calls);
		Assert.False(Engine.Find(Combine).activeSelf);
		// Removing ten leaves 12 - 10 = 2 of grade I, and the answer adds a new grade II row
		// holding 2.
		Play.Run("server onPoetryRemove [1,1,10]", "server respPoetryCombine [1,2,2,0]");
		Assert.Equal(new[] { "Infantry poem I 2", "Infantry poem II 2", "Archer poem II 3" }, Rows());

		Click(2, "ButtonTrans");
		Assert.Equal("Archer poem II: 3", Play.Text(Trans + "/Text_Poetry"));
		Play.Run("call " + Trans + " PoetryTrans.fn_SelectPoetryItem [5]", "call " + Trans + " PoetryTrans.Click_SendOK []");
		Assert.Contains("-> base reqPoetryTranslate [2,5,2,1]", KBEngine.Server.calls);
		// Two are removed, leaving 3 - 2 = 1, and the answer adds the translated row.
		Play.Run("server onPoetryRemove [2,2,2]", "server respPoetryTranslate [5,2,1,0]");
		Assert.Equal(new[] { "Infantry poem I 2", "Infantry poem II 2", "Archer poem II 1", "Shield poem II 1" }, Rows());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void CombineNeedsFiveOfGradeOneOrTwoOfGradeTwoAndTranslateTwo()
	{
		Login("{\"type\":1,\"class\":1,\"num\":5},{\"type\":1,\"class\":2,\"num\":2},{\"type\":2,\"class\":1,\"num\":4},{\"type\":2,\"class\":2,\"num\":1},{\"type\":3,\"class\":3,\"num\":9}");
		// Combine is enabled with five of grade 1 or two of grade 2, and never at grade 3;
		// translate is enabled with two or more of any grade.
		Assert.Equal(new[] { true, true, false, false, false }, Enumerable.Range(0, 5).Select(k => Button(k, "ButtonCombine").enabled));
		Assert.Equal(new[] { true, true, true, false, true }, Enumerable.Range(0, 5).Select(k => Button(k, "ButtonTrans").enabled));

		// Clicking the disabled buttons opens neither panel.
		Click(2, "ButtonCombine");
		Click(3, "ButtonTrans");
		Assert.False(Engine.Find(Combine).activeSelf);
		Assert.False(Engine.Find(Trans).activeSelf);
	}

	[Theory]
	[InlineData(1, 14, "Combine", "-> base reqPoetryCombine [1,2,2]")]
	[InlineData(2, 7, "Combine", "-> base reqPoetryCombine [1,3,3]")]
	[InlineData(1, 7, "Trans", "-> base reqPoetryTranslate [1,2,1,3]")]
	public void TheAmountStopsAtWhatTheCountAllows(int grade, int num, string panel, string sent)
	{
		Login("{\"type\":1,\"class\":" + grade + ",\"num\":" + num + "}");
		Click(0, "Button" + panel);
		string script = "/Canvas/Panel_PoetrysScroll/" + panel + " Poetry" + panel;
		// Asking for 9 is cut to what the count allows, as the last field shows: 14 at five each
		// allows 2, and 7 at two each allows 3.
		Play.Run("call " + script + ".Click_AddMoney [9]", "call " + script + ".Click_SendOK []");
		Assert.Equal(sent, KBEngine.Server.calls.Last());
	}

	[Fact]
	public void TranslateOffersTheOtherTypesAtTheSameGrade()
	{
		Login("{\"type\":3,\"class\":1,\"num\":2}");
		Click(0, "ButtonTrans");
		// The default target is type 1 at the same grade, and the list offers other types at grade
		// I.
		Assert.Equal("Infantry poem I", Play.Text(Trans + "/Text_ToPoetry"));
		Assert.Equal("Archer poem I", Play.Text(Trans + "/TransItem_Scroll/2/Text_Poetry"));
		Assert.Equal("Spear poem I", Play.Text(Trans + "/TransItem_Scroll/3/Text_Poetry"));
	}

	[Theory]
	[InlineData("respPoetryCombine [1,2,1,2]")]
	[InlineData("respPoetryTranslate [2,1,1,1]")]
	public void AnErrorAnswerChangesNothing(string answer)
	{
		Login("{\"type\":1,\"class\":1,\"num\":5}");
		string shown = Play.Run("server " + answer, "wait 1");
		// An answer ending in 2 prints one log message and any other error prints another; in both
		// cases the row and the avatar's list stay as they were.
		Assert.Contains(answer.EndsWith("2]") ? "诗集数量不足" : "参数错误", shown);
		Assert.Equal(new[] { "Infantry poem I 5" }, Rows());
		Assert.Single(UI.inst.AVATAR.List_Poetrys);
	}
}
