// The host's stand-in for the scene files, which are not written: which root objects each scene
// holds, with which scripts (children named after the fields that reach them), and how many blank
// images each art array gets.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Scenes
{
	public const string First = "Start";

	static SceneObject O(string name, params Type[] scripts) { return new SceneObject(name, scripts); }

	public static void Define()
	{
		SceneRegistry.Define(First,
			O("UI", typeof(UI), typeof(UI_Manager), typeof(JSonLoader)),
			O("World", typeof(World)),
			O("TutorialLevel", typeof(TutorialLevel)));

		SceneRegistry.Define("MainUI",
			O("Resources", typeof(GeneralResources)),
			O("Canvas", typeof(Camera), typeof(UI_ShowMode), typeof(MainSound)).Add(
				O("A_MainCity", typeof(Drag_City)),
				O("B_HeroSetting", typeof(HeroConfig)),
				O("C_Court", typeof(C_CourtMain)),
				O("D_Home", typeof(Finding)).Add(O("Door", typeof(Touch3DDoor)), O("Box", typeof(Touch3DBox))),
				O("E_Guide", typeof(ZJ_ShareScript)),
				O("F_Friends", typeof(ChallengeFriend), typeof(SendTalks_Friend)).Add(
					O("FriendList", typeof(Friends_SetParament)), O("AddList", typeof(AddFriends_SetParament))),
				O("G_Shop", typeof(G_MainShop)).Add(O("Shop", typeof(Eq_SetParament)), O("Charge", typeof(Charge_SetParament))),
				O("J_Match", typeof(MatchScript)).Add(O("Text_HeroSoldier", typeof(LocalizationText)), O("Text_Equip", typeof(LocalizationText)), O("Text_NoRuler", typeof(LocalizationText))),
				O("N_PlayerData", typeof(PlayerInfo)),
				O("O_Setting", typeof(O_Setting)),
				O("M_Map", typeof(RandomMap)),
				O("Panel_Pve", typeof(UI_PVE)),
				O("Black_Ability", typeof(HeroAbility)),
				O("Panel_SelectCountry", typeof(Z_SelectCountry)),
				O("Panel_PoetrysScroll").Add(O("List", typeof(Poetrys_SetParament)), O("Combine", typeof(PoetryCombine)).Add(O("Text_Introduce", typeof(LocalizationText))), O("Trans", typeof(PoetryTrans))),
				O("TransCopper", typeof(TransCopper)),
				O("SoldierHierarchy", typeof(UI_TouchSoldierAnim)),
				O("Frame_Buy", typeof(BuyManager))),
			O("Tips", typeof(DnyamicInfoManager), typeof(LevelUpQuestTips), typeof(SmallMenu)),
			O("Tutorial", typeof(Tut)));

		// The battle: World binds the roots MainManager, Player1, Player2 and BG_BGM. The players' blocks
		// are their only children; what their fields reach is under /Parts/PlayerN.
		SceneRegistry.Define("BattleLand",
			O("MainManager", typeof(MainManager), typeof(BattleStatistics), typeof(AudioSource)).Add(
				O("StatPanel").Add(O("Remarks").Add(new[] { "FullHp", "OneHp", "Quick", "Killer", "Skilled", "Stronger" }.Select(n => O(n, typeof(CanvasGroup))).ToArray()))),
			O("Player1", typeof(PlayerScript)).At("/Parts/Player1").Link("oppScript", "/Player2"),
			O("Player2", typeof(PlayerScript)).At("/Parts/Player2").Link("oppScript", "/Player1"),
			O("BG_BGM", typeof(BG_BGM), typeof(AudioSource)),
			O("Parts", typeof(Camera)).Add(
				O("Player1").Add(O("SkillButtonScript", typeof(UnityEngine.UI.Button), typeof(Button_Skill))),
				O("Player2").Add(O("SkillButtonScript", typeof(UnityEngine.UI.Button), typeof(Button_Skill))),
				O("TitleScript", typeof(Animation), typeof(BattleTitle)),
				O("TalkScript", typeof(UnityEngine.UI.Button), typeof(HeroTalk)).Add(
					"TalkArray0 TalkArray1 TalkArray2 TalkArray3 TalkArray4 TalkFrameSelf TalkFrameOpp TalkThinkOpp".Split(' ').Select(n => O(n).Inactive().Add(O("Text", typeof(UnityEngine.UI.Text)))).ToArray())
					.Add(O("TalkExit").Inactive(), O("SurrenderWindow").Inactive()),
				O("TextNumScript", typeof(Text2DMove))),
			O("Tips", typeof(DnyamicInfoManager), typeof(LevelUpQuestTips)));

		// Art arrays: one blank image per row of the table that indexes them (hero ids reach 71 with
		// the tutorial opponent, equip ids 36), or per value of the index the code uses.
		foreach (string a in "HeroIcon:71 HeroType:4 PoetryIcon:8 EquipIcon:36 SoldierIcon:11 ConerIcon:4 BuyButtons:3 SoldierPrefabs:11 Icon_Frame:4 FlagSprites:8 FightButton:2 FightButtonText:2".Split(' '))
			SceneRegistry.ArraySizes["GeneralResources." + a.Split(':')[0]] = int.Parse(a.Split(':')[1]);
		foreach (string a in ("MainSound.BG_Scenes:21 UI_ShowMode.CountryTextImages:8 UI_ShowMode.OfficialTextImages:8 UI_ShowMode.BGPic:21 " +
			"Drag_City.ButtonParentArray:6 Drag_City.ButtonArray:6 ZJ_ShareScript.LableArray:3 ZJ_ShareScript.ScroollArray:3 " +
			"SmallMenu.RectBottomArray:7 SmallMenu.ButtonsArray:6 MatchScript.LabSprites:2 KXJ_SetParament.FlagSprites:8 KXJ_SetParament.ButtonSprites:4 " +
			"RandomMap.Icons:13 RandomMap.ItemIcons:6 LevelAffect.Affects:6 UI_PVE.IllStates:3 Tut.LabBigs:3 TutorialBattle.NoviceResults:2 " +
			"BattleStatistics.Win_Lose_Sprites:2 BattleTitle.Img_Offensive:2 BG_BGM.BGs:4 BG_BGM.BGMs:4 HeroTalk.TalkArray:5 " +
			"MainManager.HeroIcon:71 MainManager.EquipIcon:36 MainManager.SoldierPrefabs:11").Split(' '))
			SceneRegistry.ArraySizes[a.Split(':')[0]] = int.Parse(a.Split(':')[1]);
	}
}
