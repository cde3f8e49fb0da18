// The host's stand-in for the scene files, which are not written: which root objects each scene
// holds, with which scripts (children named after the fields that reach them), and how many blank
// images each art array gets.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

static class Scenes
{
	public const string First = "Start";

	static SceneObject O(string name, params Type[] scripts) { return new SceneObject(name, scripts); }
	// A list (CopyItem.Root_SetParament): its content first, then its inactive row template.
	static SceneObject L(string name, Type list, params SceneObject[] row) { return O(name, list).Add(O("Scrooll_ItemParent"), O("Ref_ItemCell").Inactive().Add(row)); }
	// A list (CopyItem.Root_SetParament): its content "Scrooll_Parent" and its row template, whose buy button opens the buy window's content.
	static SceneObject List(string name, Type script, int content, params SceneObject[] row)
	{
		return O(name, script).Set("Scrooll_ItemParent", "Scrooll_Parent").Add(O("Scrooll_Parent"),
			O("Ref_ItemCell", typeof(Image), typeof(Item_Parament)).Set("contentID", content).Inactive().Add(row));
	}
	static SceneObject Drag(string name, params Type[] more) { return O(name, new[] { typeof(Image), typeof(Icon_Drag) }.Concat(more).ToArray()); }
	static SceneObject Ab(int id) { return O("Ability" + id, typeof(Image), typeof(Ability_Button)).Set("AbilityID", id); }
	static SceneObject Buy() { return O("BuyButton_Both", typeof(Image), typeof(BuyButton_OpenWin)); }

	public static void Define()
	{
		// In Unity a scene's objects come from its saved scene asset, and no SceneRegistry exists;
		// in this stub, Define is where a scene's root objects are named in code.
		SceneRegistry.Define(First,
			O("UI", typeof(UI), typeof(UI_Manager), typeof(JSonLoader), typeof(DFACheck)),
			O("World", typeof(World)),
			O("TutorialLevel", typeof(TutorialLevel)));

		SceneRegistry.Define("MainUI",
			O("Resources", typeof(GeneralResources)),
			O("Canvas", typeof(Camera), typeof(UI_ShowMode), typeof(MainSound)).Add(
				O("A_MainCity", typeof(Drag_City)),
				O("B_HeroSetting", typeof(HeroConfig)).Set("List_Heros_Main", "List_Heros/List_Heros_Main").Set("Scrooll_Hero", "List_Heros/List_Heros_Main/Scrooll_Parent")
					.Set("List_Soldiers_Main", "List_Soldiers/List_Soldiers_Main").Set("Scrooll_Soldier", "List_Soldiers/List_Soldiers_Main/Scrooll_Parent")
					.Set("Scrooll_SoldierWait", "List_Soldiers/List_Waiting/Scrooll_Parent").Set("List_Equips_Main", "List_Equips/List_Equips_Main")
					.Set("Scrooll_Equip", "List_Equips/List_Equips_Main/Scrooll_Parent").Set("Scrooll_EquipWait", "List_Equips/List_Waiting/Scrooll_Parent").Add(
					O("Lists"),
					O("List_Heros").Add(List("List_Heros_Main", typeof(Hero_SetParament), 0, O("Sprite_BG").Add(Drag("Sprite_Icon", typeof(Button))), O("Abilitys", typeof(Button)),
							O("Soldiers_Bottom", typeof(Button)).Add(Drag("Slot1"), Drag("Slot2"), Drag("Slot3"), Drag("Slot4"), Drag("Slot5"), O("SlotArrow")), O("Equip").Add(Drag("Equip_Icon", typeof(Button)))),
						List("List_Waiting", typeof(StayHero_SetParament), 1, Buy())),
					O("List_Soldiers").Add(List("List_Soldiers_Main", typeof(Soldier_SetParament), 2, O("Equip").Add(Drag("Sprite_Icon")), Buy()),
						List("List_Waiting", typeof(StaySoldier_SetParament), 2, Buy())),
					O("List_Equips").Add(List("List_Equips_Main", typeof(Equip_SetParament), 3, O("Equip").Add(Drag("Sprite_Icon")), Buy(), O("UseButton", typeof(Button))),
						List("List_Waiting", typeof(StayEquip_SetParament), 3, Buy())),
					O("DismissHero", typeof(DismissHero)).Add(O("DismissAskWindow").Inactive(), O("DismissList").Inactive().Add(List("List", typeof(Dismiss_SetParament), 0,
						O("Text_Name", typeof(Text)), O("Text_Introduce", typeof(Text)), O("Sprite_BG", typeof(Image)).Add(O("Sprite_Frame", typeof(Image)), O("Sprite_Icon", typeof(Image))))))),
				O("C_Court", typeof(C_CourtMain)).Add(L("Records", typeof(Court_SetParament)), O("ZhengWu_Black", typeof(ZhengWu_Main)).Inactive().Add(
					O("Frame_LingShang").Add(O("List_Salary", typeof(ZhengWu1_SetParament))), O("Frame_ZhengWu").Add(O("List_Quest", typeof(ZhengWu2_SetParament))))),
				O("D_Home", typeof(Finding)).Add(O("Plane_Finding").Add(O("Frame_Finding").Add(O("ContentBottom").Add(O("Text_Content", typeof(UnityEngine.UI.Text)), O("PoetryIcon"))),
					O("Tale").Add(O("Text_Tale", typeof(UnityEngine.UI.Text))), O("DoorUIGroup").Add(O("Door", typeof(Touch3DDoor))), O("BoxUIGroup").Add(O("Box", typeof(Touch3DBox))),
					O("LastResult").Add(O("Light"), O("Hero"), O("Equip"), O("Scroll")))),
				O("E_Guide", typeof(ZJ_ShareScript)).Inactive().Add(L("ScroollArray0", typeof(Book1_Heros)), L("ScroollArray1", typeof(Book2_Equips)), L("ScroollArray2", typeof(Book3_Base)),
					L("HeroStrategies", typeof(Book4_HeroStrategy), O("Goto", typeof(UnityEngine.UI.Text)), O("GoToClose", typeof(UnityEngine.UI.Text)), O("GoToExist", typeof(UnityEngine.UI.Text))),
					L("SoldierStrategies", typeof(Book5_SoldierStrategy), O("Goto", typeof(UnityEngine.UI.Text)), O("GoToClose", typeof(UnityEngine.UI.Text)), O("GoToExist", typeof(UnityEngine.UI.Text)))),
				O("H_Encounter").Add(L("OppList", typeof(EncOpp_SetParament)), L("SelfList", typeof(EncSelf_SetParament))),
				O("I_Contend").Add(L("Builders", typeof(AddFriends)), L("Treasures", typeof(Gd_SetParament)), L("Cards", typeof(ZK_SetParament))),
				O("P_KeXiangJu").Add(L("Bets", typeof(KXJ_SetParament)).Add(O("BetWindow", typeof(P_BetWindow)).Inactive()), O("ShanCai", typeof(C3_ShanCai))),
				O("F_Friends", typeof(ChallengeFriend), typeof(SendTalks_Friend)).Add(
					O("FriendList", typeof(Friends_SetParament)).Add(O("Ref_ItemCell").Inactive().Add(O("F_Friend", typeof(UnityEngine.UI.Button)))),
					O("AddList", typeof(AddFriends_SetParament)), O("EnterPanel").Inactive()),
				O("G_Shop", typeof(G_MainShop)).Add(O("List_Shop", typeof(Eq_SetParament)).Add(O("Ref_ItemCell", typeof(Item_Parament)).Set("contentID", 3)), O("List_Charge", typeof(Charge_SetParament))),
				O("J_Match", typeof(MatchScript), typeof(MatchOpponent), typeof(AwardShow), typeof(AwardTable)).Add(O("Text_HeroSoldier", typeof(LocalizationText)), O("Text_Equip", typeof(LocalizationText)), O("Text_NoRuler", typeof(LocalizationText)),
					O("Text_TitleStr_QY", typeof(LocalizationText)), O("Text_TitleStr_DF", typeof(LocalizationText)), O("Panel_DF").Inactive(), O("RankRows_QY").Add(O("Slider", typeof(UnityEngine.UI.Slider)).Set("maxValueField", 10)), O("RankRows_DF").Inactive().Add(O("Slider", typeof(UnityEngine.UI.Slider)).Set("maxValueField", 10)),
					O("WeekIconsParent").Add(O("1"), O("2"), O("3"), O("4"), O("5"), O("6"), O("7")), O("MonthIconsParent").Add(O("1"), O("2"), O("3"), O("4")),
					O("Panel_AddScore").Inactive(), O("Black_MatchOpp").Inactive(), O("Black_MatchAward_Copper").Inactive(), O("Black_MatchAward_Item").Inactive(), O("Black_AwardTable").Inactive()),
				O("N_PlayerData", typeof(PlayerInfo)).Add(O("Black_ModifName").Inactive()).Inactive(),
				O("O_Setting", typeof(O_Setting)).Inactive(),
				O("Panel_RandomMap", typeof(RandomMap), typeof(Sleep)).Add(
					O("IconRef", typeof(IconParam), typeof(UnityEngine.UI.Button), typeof(UnityEngine.UI.Image)).Add(O("Num").Inactive().Add(O("Text", typeof(UnityEngine.UI.Text))), O("NumBottom"), O("Swords", typeof(SwordRot)).Inactive()),
					O("RoadRef", typeof(RoadParam), typeof(UnityEngine.UI.Image)),
					O("Panel_Battle").Inactive(), O("Panel_BattleAward", typeof(LevelAffect)).Inactive(), O("Panel_Box").Inactive(), O("Panel_Mystery", typeof(Fan)).Inactive(),
					O("Panel_Inn").Inactive(), O("Panel_HotSpring").Inactive(), O("Panel_ItemFrame").Inactive(), O("Panel_Frame_Tips").Inactive(), O("Panel_Frame_Award").Inactive(),
					O("Fragment_Bottom").Add(O("Fragment", typeof(UnityEngine.UI.Image))), O("Black_TutBattleFrame").Inactive()),
				O("Panel_Pve", typeof(UI_PVE)),
				O("Black_Ability", typeof(HeroAbility)).Inactive().Add(O("Panel_Equip").Add(Ab(1), Ab(11), Ab(12)), O("Panel_Soldier").Add(Ab(2), Ab(13)),
					O("Panel_BackSoldier").Add(Ab(3)), O("Panel_CallHelp").Add(Ab(4), Ab(14)), O("Panel_CallHelpPos").Add(Ab(5), Ab(15)), O("Panel_MoraleAttack").Add(Ab(6)),
					O("Panel_SuperStamina").Add(Ab(7)), O("Panel_FarMove").Add(Ab(9)), O("Black_AddAbility").Inactive()),
				O("Panel_SelectCountry", typeof(Z_SelectCountry)).Inactive(),
				O("Panel_PoetrysScroll").Add(O("List", typeof(Poetrys_SetParament)), O("Combine", typeof(PoetryCombine)).Add(O("Text_Introduce", typeof(LocalizationText))).Inactive(), O("Trans", typeof(PoetryTrans)).Add(O("TransItem_Scroll").Add(O("SelectingItem"))).Inactive()),
				O("TransCopper", typeof(TransCopper)).Inactive(),
				O("SoldierHierarchy", typeof(UI_TouchSoldierAnim)),
				O("BuyManager", typeof(BuyManager)).Set("Frame_Buy", "../Frame_Buy/Frame_Buy").Set("Toggle_UsePoetry", "../Frame_Buy/Frame_Buy/Toggle_UsePoetry").Add(O("Frame_UseItem").Inactive()),
				O("Frame_Buy").Inactive().Add(O("Frame_Buy").Add(O("Toggle_UsePoetry", typeof(Toggle)))),
				O("GuideFrame").Inactive().Add(O("Guide_Center").Inactive(), O("Guide_Center2").Inactive()),
				O("UI_BlackFade", typeof(CanvasGroup)).Set("alphaField", 0f).Inactive()),
			O("Tips", typeof(DnyamicInfoManager), typeof(LevelUpQuestTips), typeof(SmallMenu)).Add(O("MenuRect").Inactive(), O("Panel_QuestUpdate").Inactive(), O("Panel_LevelUp").Inactive()),
			O("Tutorial", typeof(Tut)));

		// The battle: World binds the roots MainManager, Player1, Player2 and BG_BGM. The players' blocks
		// are their only children; what their fields reach is under /Parts/PlayerN. The fade to the main
		// screen draws under its root Canvas.
		SceneRegistry.Define("BattleLand",
			O("Canvas"),
			O("MainManager", typeof(MainManager), typeof(BattleStatistics), typeof(IllusoryBattle), typeof(AudioSource)).Add(
				O("EndPanel").Inactive(), O("ButtonExit", typeof(UnityEngine.UI.Button)).Inactive(), O("StatPanel").Add(O("Remarks").Add(new[] { "FullHp", "OneHp", "Quick", "Killer", "Skilled", "Stronger" }.Select(n => O(n, typeof(CanvasGroup))).ToArray())),
				O("GameEndIllusory_Black").Inactive().Add(O("StatPanel").Add(O("Remarks").Add(new[] { "FullHp", "OneHp", "Quick", "Killer", "Skilled" }.Select(n => O(n, typeof(CanvasGroup))).ToArray())))),
			O("Player1", typeof(PlayerScript)).At("/Parts/Player1").Set("oppScript", "/Player2"),
			O("Player2", typeof(PlayerScript)).At("/Parts/Player2").Set("oppScript", "/Player1"),
			O("BG_BGM", typeof(BG_BGM), typeof(AudioSource)),
			O("Parts", typeof(Camera)).Add(
				O("Player1").Add(O("SkillButtonScript", typeof(UnityEngine.UI.Button), typeof(Button_Skill))),
				O("Player2").Add(O("SkillButtonScript", typeof(UnityEngine.UI.Button), typeof(Button_Skill))),
				O("TitleScript", typeof(Animation), typeof(BattleTitle)),
				O("TalkScript", typeof(UnityEngine.UI.Button), typeof(HeroTalk)).Add(
					"TalkArray0 TalkArray1 TalkArray2 TalkArray3 TalkArray4 TalkFrameSelf TalkFrameOpp TalkThinkOpp".Split(' ').Select(n => O(n).Inactive().Add(O("Text", typeof(UnityEngine.UI.Text)))).ToArray())
					.Add(O("TalkExit").Inactive(), O("SurrenderWindow").Inactive()),
				O("TextNumScript", typeof(Text2DMove))),
			O("Tips", typeof(DnyamicInfoManager), typeof(LevelUpQuestTips)).Add(O("Panel_LevelUp").Inactive()),
			O("TutorialBattle", typeof(TutorialBattle)).Add(O("Panel_Talk").Inactive().Add(O("Text_Talk", typeof(UnityEngine.UI.Text))), O("Text_Title", typeof(UnityEngine.UI.Text)).Inactive(), O("Text_Tip", typeof(UnityEngine.UI.Text)).Inactive()));

		// Art arrays: one blank image per row of the table that indexes them (hero ids reach 71 with
		// the tutorial opponent, equip ids 36), or per value of the index the code uses.
		foreach (string a in "HeroIcon:71 HeroType:10 PoetryIcon:8 EquipIcon:36 SoldierIcon:11 ConerIcon:4 BuyButtons:3 SoldierPrefabs:11 Icon_Frame:4 FlagSprites:8 FightButton:2 FightButtonText:2".Split(' '))
			SceneRegistry.ArraySizes["GeneralResources." + a.Split(':')[0]] = int.Parse(a.Split(':')[1]);
		foreach (string a in ("MainSound.BG_Scenes:21 UI_ShowMode.CountryTextImages:8 UI_ShowMode.OfficialTextImages:8 UI_ShowMode.BGPic:21 " +
			"Drag_City.ButtonParentArray:7 Drag_City.ButtonArray:7 ZJ_ShareScript.LableArray:3 ZJ_ShareScript.ScroollArray:3 " +
			"SmallMenu.RectBottomArray:7 SmallMenu.ButtonsArray:11 MatchScript.LabSprites:2 KXJ_SetParament.FlagSprites:8 KXJ_SetParament.ButtonSprites:4 " +
			"RandomMap.Icons:13 RandomMap.ItemIcons:5 LevelAffect.Affects:6 UI_PVE.IllStates:4 Tut.LabBigs:3 TutorialBattle.NoviceResults:3 " +
			"BattleStatistics.Win_Lose_Sprites:2 BattleTitle.Img_Offensive:2 BG_BGM.BGs:4 BG_BGM.BGMs:4 HeroTalk.TalkArray:5 " +
			"MainManager.HeroIcon:71 MainManager.EquipIcon:36 MainManager.SoldierPrefabs:11").Split(' '))
			SceneRegistry.ArraySizes[a.Split(':')[0]] = int.Parse(a.Split(':')[1]);
	}
}
