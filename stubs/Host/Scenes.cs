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
		SceneRegistry.Define(First,
			O("UI", typeof(UI), typeof(UI_Manager), typeof(JSonLoader)),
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
				O("Black_Ability", typeof(HeroAbility)).Inactive().Add(O("Panel_Equip").Add(Ab(1), Ab(11), Ab(12)), O("Panel_Soldier").Add(Ab(2), Ab(13)),
					O("Panel_BackSoldier").Add(Ab(3)), O("Panel_CallHelp").Add(Ab(4), Ab(14)), O("Panel_CallHelpPos").Add(Ab(5), Ab(15)), O("Panel_MoraleAttack").Add(Ab(6)),
					O("Panel_SuperStamina").Add(Ab(7)), O("Panel_FarMove").Add(Ab(9)), O("Black_AddAbility").Inactive()),
				O("Panel_SelectCountry", typeof(Z_SelectCountry)),
				O("Panel_PoetrysScroll").Add(O("List", typeof(Poetrys_SetParament)), O("Combine", typeof(PoetryCombine)).Add(O("Text_Introduce", typeof(LocalizationText))), O("Trans", typeof(PoetryTrans))),
				O("TransCopper", typeof(TransCopper)),
				O("SoldierHierarchy", typeof(UI_TouchSoldierAnim)),
				O("Frame_Buy", typeof(BuyManager)).Add(O("Frame_UseItem").Inactive())),
			O("Tips", typeof(DnyamicInfoManager), typeof(LevelUpQuestTips), typeof(SmallMenu)),
			O("Tutorial", typeof(Tut)));

		// Art arrays: one blank image per row of the table that indexes them (hero ids reach 71 with
		// the tutorial opponent, equip ids 36), or per value of the index the code uses.
		foreach (string a in "HeroIcon:71 HeroType:4 PoetryIcon:8 EquipIcon:36 SoldierIcon:11 ConerIcon:4 BuyButtons:3 SoldierPrefabs:11 Icon_Frame:4 FlagSprites:8 FightButton:2 FightButtonText:2".Split(' '))
			SceneRegistry.ArraySizes["GeneralResources." + a.Split(':')[0]] = int.Parse(a.Split(':')[1]);
		foreach (string a in ("MainSound.BG_Scenes:21 UI_ShowMode.CountryTextImages:8 UI_ShowMode.OfficialTextImages:8 UI_ShowMode.BGPic:21 " +
			"Drag_City.ButtonParentArray:6 Drag_City.ButtonArray:6 ZJ_ShareScript.LableArray:3 ZJ_ShareScript.ScroollArray:3 " +
			"SmallMenu.RectBottomArray:7 SmallMenu.ButtonsArray:6 MatchScript.LabSprites:2 KXJ_SetParament.FlagSprites:8 KXJ_SetParament.ButtonSprites:4 " +
			"RandomMap.Icons:13 RandomMap.ItemIcons:6 LevelAffect.Affects:6 UI_PVE.IllStates:3 Tut.LabBigs:3 TutorialBattle.NoviceResults:2 " +
			"BattleStatistics.Win_Lose_Sprites:2 BattleTitle.Img_Offensive:2 BG_BGM.BGs:4 BG_BGM.BGMs:4 HeroTalk.TalkArray:6 " +
			"MainManager.HeroIcon:71 MainManager.EquipIcon:36 MainManager.SoldierPrefabs:11").Split(' '))
			SceneRegistry.ArraySizes[a.Split(':')[0]] = int.Parse(a.Split(':')[1]);
	}
}
