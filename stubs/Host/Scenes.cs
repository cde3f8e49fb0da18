// The host's stand-in for the scene files, which are not written: which root objects each scene
// holds, with which scripts (children named after the fields that reach them), and how many blank
// images each art array gets.
using System;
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
			O("Canvas", typeof(Camera), typeof(UI_ShowMode), typeof(MainSound)).Add(
				O("A_MainCity", typeof(Drag_City)),
				O("B_HeroSetting", typeof(HeroConfig)),
				O("C_Court", typeof(C_CourtMain)),
				O("D_Home", typeof(Finding)),
				O("E_Guide", typeof(ZJ_ShareScript)),
				O("F_Friends", typeof(ChallengeFriend), typeof(SendTalks_Friend)),
				O("G_Shop", typeof(G_MainShop)).Add(O("Shop", typeof(Eq_SetParament)), O("Charge", typeof(Charge_SetParament))),
				O("J_Match", typeof(MatchScript)),
				O("N_PlayerData", typeof(PlayerInfo)),
				O("O_Setting", typeof(O_Setting)),
				O("M_Map", typeof(RandomMap)),
				O("Panel_Pve", typeof(UI_PVE)),
				O("Black_Ability", typeof(HeroAbility)),
				O("Panel_SelectCountry", typeof(Z_SelectCountry)),
				O("Panel_PoetrysScroll").Add(O("List", typeof(Poetrys_SetParament))),
				O("TransCopper", typeof(TransCopper))),
			O("Resources", typeof(GeneralResources)),
			O("Tips", typeof(DnyamicInfoManager), typeof(LevelUpQuestTips), typeof(SmallMenu)),
			O("Tutorial", typeof(Tut)),
			O("BuyManager", typeof(BuyManager)));

		SceneRegistry.ArraySizes["MainSound.BG_Scenes"] = 21;
	}
}
