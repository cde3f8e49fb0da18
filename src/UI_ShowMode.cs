/*
 * Runs the main-screen UI: it switches between full-screen scenes and overlay panels, lays out the
 * header and background for each scene, animates copper and gold changes, drives the step-by-step
 * new-player guide, and shows queued tip popups. Awake publishes the `self` singleton and caches
 * the avatar, and Start initialises the child panels before choosing the first scene. Every scene
 * change passes through fn_SwitchUIScene, which keeps CurScene and BackScene up to date for full
 * scenes, and then through fn_SwitchUIScene_Sub, which closes guide hints, turns on the right
 * frame, re-evaluates the guide step and plays that scene's music. fn_GoBack reads WinOrFull to
 * decide whether to close an overlay or leave the current full scene. Copper and gold changes go
 * into FIFO lists, and one coroutine per currency drains each list every half second.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using LitJson;
using System.Collections.Generic;

/// <summary>
/// Many other scripts reach this component through `self`, so a second instance would replace the
/// reference when its Awake runs.
/// </summary>
public class UI_ShowMode : MonoBehaviour
{
	// The maximum size of the hand animation
	private const float HandMaxSize = 1.3f;

	// The size of the hand animation when zoomed in
	private const float HandZoomMulti = 2f;

	// The duration of the hand animation's stay time
	private const float StayTime = 0.15f;

	// The RectTransform component of the copper and gold text
	private RectTransform Rect_Copper;
	private RectTransform Rect_Gold;
	/// <summary>
	/// fn_InitMoneyUI finds this container, and IE_MoveShow parents its temporary flying copies of
	/// the coin icons under it.
	/// </summary>
	private RectTransform CopyParent;

	// The sequences for adding copper and gold
	private List<List<int>> AddCopperSequence = new List<List<int>>();
	/// <summary>
	/// Each entry is a two-element list {amount added, balance after the change}. The drain
	/// coroutine always takes and removes index 0, so changes play in arrival order.
	/// </summary>
	private List<List<int>> AddGoldSequence = new List<List<int>>();

	// A flag to indicate if the copper and gold loops are running
	private bool isLoop_Copper;
	/// <summary>
	/// True while IE_StartLoopShow_Gold is draining the list, so fn_ChangeGold only enqueues
	/// instead of starting a second drain.
	/// </summary>
	private bool isLoop_Gold;

	// The Guide System
	public GameObject GuideFrame;
	public RectTransform Guide_Center;
	public RectTransform Guide_Center2;
	public RectTransform TextFrame_Tips;
	public RectTransform Image_Up;
	public GameObject TextFrame_Ask;
	public GameObject TextFrame_AskOk;
	/// <summary>
	/// Holds the running IE_HandMotion instance so fn_StopHandMotion can stop exactly that
	/// coroutine. It stays null until the first guide hint is shown.
	/// </summary>
	private IEnumerator curHandIEnumerator;
	public RectTransform HandRect;
	private Image Icon_Guo;
	private Image Icon_JieJi;
	private Text Text_Num_ShengWang;
	private Text Text_Num_Cheng;
	private Text Text_PlayerName;
	/// <summary>
	/// fn_SetPlayerInfoUI indexes this array directly with avatar.Country, so the country value
	/// must lie in 0..6.
	/// </summary>
	public Sprite[] CountryTextImages = new Sprite[7];
	/// <summary>
	/// fn_SetPlayerInfoUI indexes this array directly with avatar.Official, so the value must lie
	/// in 0..5.
	/// </summary>
	public Sprite[] OfficialTextImages = new Sprite[6];

	// A flag to indicate if tips are being opened
	private bool isOpenTips;

	// The singleton instance of the UI_ShowMode class
	public static UI_ShowMode self;

	// The background images for the UI scenes
	public Sprite[] BGPic = new Sprite[10];

	// Game object references

	[Header("Top Info")]
	public GameObject IF_Parent;
	/// <summary>
	/// fn_SetUIInfoShow switches these six header parts on and off as one set for each Info_Mode.
	/// IF_Parent hides or shows all of them together.
	/// </summary>
	public GameObject IF_HeroSetting;
	public GameObject IF_PlayerInfo;
	public GameObject IF_MoneyInfo;
	public GameObject IF_CornerLeft;
	public GameObject IF_UINameInfo;
	public GameObject IF_CornerRight;

	[Header("Back Ground")]
	public GameObject BG_Parent;
	/// <summary>
	/// fn_SetBGShow toggles these background pieces and assigns BGPic sprites to them.
	/// </summary>
	public GameObject BG_TopBar;
	public GameObject BG_SideLine;
	public GameObject BG_MiddelLine;
	public GameObject BG_Full;

	[Header("Transform Object")]

	public GameObject A_MainCity;
	/// <summary>
	/// Full-screen frames are assigned to CurFrame by fn_SwitchUIScene_Sub. The data panels and
	/// O_Setting below are shown as the overlay CurFrame_FS instead.
	/// </summary>
	public GameObject B_HeroSetting;
	public GameObject C_Court;
	public GameObject D_Home;
	public GameObject E_Guide;
	public GameObject F_Friends;
	public GameObject G_Shop;
	public GameObject H_Encounter;
	public GameObject I_Contend;
	public GameObject J_Match;
	public GameObject K_HeroData;
	public GameObject L_SoldierData;
	public GameObject N_PlayerData;
	public GameObject Q_EquipData;
	public GameObject P_KeXiangJu;
	public GameObject O_Setting;
	public GameObject M_Map;
	/// <summary>
	/// This frame serves as CurFrame for both the T_Tutorial and M_Illusory scenes; only the
	/// map-loading call differs between them.
	/// </summary>
	public GameObject Panel_RandomMap;
	public GameObject Panel_Pve;

	public GameObject Black_EntryIllusory;
	/// <summary>
	/// Guide steps 4 to 6 read whether this panel is open to choose which control to highlight
	/// next.
	/// </summary>
	public GameObject Black_Ability;
	public GameObject Panel_SelectCountry;
	public GameObject Panel_PoetrysScroll;

	[Header("BottomPanel")]
	public GameObject BottomPanel;
	public GameObject BT_MainButtonShow;
	public GameObject BT_GoBack;
	public GameObject BT_Friend;
	public GameObject BT_BattleList;
	/// <summary>
	/// fn_GoBack_Tut shows this confirmation instead of leaving the tutorial before the base level
	/// is done. fn_GoBack hides it on every call.
	/// </summary>
	public GameObject Panel_GoBack_Tut;
	[Header("Etc")]
	public Drag_City CityScript;
	/// <summary>
	/// IE_EnterScene and fn_FullScreenBlack both drive this group's alpha for the black transition
	/// overlay.
	/// </summary>
	public CanvasGroup UI_BlackFade;
	public MainSound SoundScript;
	public ZJ_ShareScript ZJ_Script;
	public TransCopper TransCopperScript;
	/// <summary>
	/// Guide steps 2 and 8 check whether this purchase dialog is open, so they can point at its
	/// confirm button instead of the buy button.
	/// </summary>
	public GameObject Frame_Buy;
	private SendTalks_Friend FriendTalk_Script;

	[Header("SoldierView")]

	/// <summary>
	///  查看兵的Camera、3d节点、锚点与脚本
	/// </summary>
	public GameObject ViewCamera;

	/// <summary>
	/// fn_CloseSoldierView expects a child named "SoldierParent" and destroys only its first child.
	/// </summary>
	public GameObject SoldierHierarchy;
	public UI_TouchSoldierAnim TouchScript;

	/// <summary>
	/// This field is assigned in Start, and fn_SwitchUIScene_Sub dereferences it, so scene switches
	/// must not happen before Start runs.
	/// </summary>
	UI_Manager UIManager;


	[Header("ViewFrameShow")]

	/// <summary>
	///当前主界面上显示的Frame(切场景)
	/// </summary>
	public GameObject CurFrame;

	/// <summary>
	///当前显示的附属界面Frame(如：好友、查看兵的信息)
	/// </summary>
	public GameObject CurFrame_FS;

	/// <summary>
	///用来备份前一个附属界面的Frame(如：好友界面点击查看角色，查看角色后返回到好友界面)
	/// </summary>
	public GameObject BackFrame_FS;

	/// <summary>
	/// 主界面切换场景方式
	/// </summary>
	public SwitchedScene CurScene;
	/// <summary>
	/// Holds the previous full scene. It changes only when fn_SwitchUIScene moves to a different
	/// full scene, and fn_GoBack returns here from B_HeroSetting.
	/// </summary>
	SwitchedScene BackScene = SwitchedScene.NONE;
	SwitchedScene BackScene_Guide = SwitchedScene.NONE;

	/// <summary>
	///  是否引导摸索模式
	/// </summary>
	private bool isGuideMode;

	/// <summary>
	///  附加界面操作
	/// </summary>
	private bool WinOrFull = true;

	// 当前腳本對應的UI繦的數據
	private KBEngine.Avatar avatar;

	/// <summary>
	/// Caches the icon transforms by child path. It must run before fn_SetCopper, fn_SetGold or the
	/// change animations, because all of them dereference Rect_Copper, Rect_Gold or CopyParent.
	/// </summary>
	private void fn_InitMoneyUI()
	{
		// FindChild returns null for a wrong path, and the chained GetComponent then throws, so
		// these paths must match the prefab.
		Rect_Copper = IF_MoneyInfo.transform.FindChild("I_Bottom_Copper/Icon_Copper").GetComponent<RectTransform>();
		Rect_Gold = IF_MoneyInfo.transform.FindChild("I_Bottom_Gold/Icon_Gold").GetComponent<RectTransform>();
		CopyParent = IF_MoneyInfo.transform.FindChild("I_CopyParent").GetComponent<RectTransform>();
		// UI.inst is a Unity object, so this test is false when the instance is missing or
		// destroyed, and the labels then keep their prefab text.
		if (UI.inst)
		{
			fn_SetCopper(avatar.Copper);
			fn_SetGold(avatar.Gold);
		}
	}

	public void fn_SetCopper(int Copper)
	{
		// Each coin icon displays its amount in the Text component on its first child. IE_MoveShow
		// uses the same layout for the clones.
		Rect_Copper.GetChild(0).GetComponent<Text>().text = Copper.ToString();
	}

	public void fn_SetGold(int Gold)
	{
		Rect_Gold.GetChild(0).GetComponent<Text>().text = Gold.ToString();
	}

	/// <summary>
	/// Copper is the balance after the change, and the label shows it once this change's animation
	/// ends. StartCoroutine runs the coroutine up to its first yield at once, so isLoop_Copper is
	/// already true if a second change arrives in the same frame.
	/// </summary>
	public void fn_ChangeCopper(int addCopper, int Copper)
	{
		Debug.Log("改变UI钱币：" + addCopper);
		AddCopperSequence.Add(new List<int>() { addCopper, Copper });
		if(isLoop_Copper == false)
		{
			StartCoroutine(IE_StartLoopShow_Copper());
		}
	}

	public void fn_ChangeGold(int addGold, int Gold)
	{
		AddGoldSequence.Add(new List<int>() { addGold, Gold });
		if(isLoop_Gold == false)
		{
			StartCoroutine(IE_StartLoopShow_Gold());
		}
	}

	/// <summary>
	/// Every 0.5 s it pops one entry and starts its animation, so the animations overlap rather
	/// than wait for each other. Entries added during a wait are still picked up, because Count is
	/// checked again on each pass.
	/// </summary>
	private IEnumerator IE_StartLoopShow_Copper()
	{
		isLoop_Copper = true;
		while(AddCopperSequence.Count > 0)
		{
			List<int> CurSeqCopper = AddCopperSequence[0];
			StartCoroutine(IE_MoveIcon(0, CurSeqCopper[0], CurSeqCopper[1]));
			// The entry is removed only after its values are read and passed to IE_MoveIcon, which
			// keeps the FIFO order.
			AddCopperSequence.RemoveAt(0);
			yield return new WaitForSeconds(0.5f);
		}
		// After the list is empty, the label is set from the avatar's current value so it ends on
		// the authoritative balance.
		fn_SetCopper(UI.inst.AVATAR.Copper);
		isLoop_Copper = false;
	}

	private IEnumerator IE_StartLoopShow_Gold()
	{
		isLoop_Gold = true;
		while(AddGoldSequence.Count > 0)
		{
			List<int> CurSeqGold = AddGoldSequence[0];
			StartCoroutine(IE_MoveIcon(1, CurSeqGold[0], CurSeqGold[1]));
			AddGoldSequence.RemoveAt(0);
			yield return new WaitForSeconds(0.5f);
		}

		fn_SetGold(UI.inst.AVATAR.Gold);
		isLoop_Gold = false;
	}

	/// <summary>
	/// A selector of 0 means copper and anything else means gold. Only a positive amount plays the
	/// flying animation; zero or a negative amount only updates the label. Because of the yield,
	/// the label changes to LastNum after the flying copy has arrived.
	/// </summary>
	private IEnumerator IE_MoveIcon(int isCopper_Gold, int AddNum, int LastNum)
	{
		if(isCopper_Gold == 0)
		{
			if(AddNum > 0)
			{
				yield return StartCoroutine(IE_MoveShow(Rect_Copper, AddNum));
			}
			fn_SetCopper(LastNum);
		}
		else
		{
			if(AddNum > 0)
			{
				yield return StartCoroutine(IE_MoveShow(Rect_Gold, AddNum));
			}
			fn_SetGold(LastNum);
		}
	}

	private IEnumerator IE_MoveShow(RectTransform refRect, int AddNum)
	{
		// The clone copies the icon with its child text. It is destroyed at the end, so it never
		// lasts longer than the slide.
		RectTransform NewRect = Instantiate(refRect);
		NewRect.SetParent(CopyParent);
		NewRect.localScale = Vector3.one * 0.8f;
		NewRect.GetChild(0).GetComponent<Text>().text = AddNum.ToString();
		NewRect.localPosition = refRect.localPosition;
		// When AddNum is positive, the clone starts 100 units below the icon and rises to the
		// icon's position. When it is not positive, it would start at the icon and move 100 down.
		Vector2 destPos = NewRect.anchoredPosition + (AddNum > 0 ? Vector2.zero : -new Vector2(0, 100));
		NewRect.anchoredPosition += (AddNum > 0 ? -new Vector2(0, 100) : Vector2.zero);
		// Vector2.MoveTowards returns the exact target once it is within one step, so this
		// equality test does end. At 200 units/s, the 100-unit slide takes about 0.5 s.
		while(NewRect.anchoredPosition != destPos)
		{
			NewRect.anchoredPosition = Vector2.MoveTowards(NewRect.anchoredPosition, destPos, Time.deltaTime * 200);
			yield return null;
		}
		Destroy(NewRect.gameObject);
	}

	/// <summary>
	/// Shows the hint for the tutorial step in avatar.guide, fitted to CurScene.
	/// fn_SwitchUIScene_Sub calls it after entering A_MainCity, B_HeroSetting, D_Home, G_Shop and
	/// J_Match, so the highlight follows the player from screen to screen. When no branch matches
	/// the scene, the panels closed by fn_CloseAllGuidePanels stay hidden.
	/// </summary>
	public void fn_StartNewGuide()
	{
		if(avatar.isDoneNewGuide())
		{
			return;
		}
		fn_CloseAllGuidePanels();
		Debug.Log("fn_StartNewGuide:" + CurScene);

		switch(avatar.guide)
		{
			case 0: //一切准备就绪后，选择新手引导的国家
				avatar.isNeedChooseState = true;
				if(avatar.isNeedChooseState)
				{
					Debug.Log("----------需要选择国家：这里是临时修改变量----------");
					// Random.Range with int arguments excludes the upper bound, so the requested
					// state is between 1 and 7.
					UI.inst.AVATAR.reqChooseState(UnityEngine.Random.Range(1, 8));
				}
				break;
			case 1: //市集——“探宝”点击，寻访到武将
				MainSound.self.fn_PlayEffectSound(MainSound.self.Sound_Bubble, true);
				Debug.Log("进入内务:" + CurScene);
				if(CurScene == SwitchedScene.A_MainCity)
				{
					// Every position and size in this method is an anchoredPosition and sizeDelta
					// for the highlight frames inside GuideFrame.
					fn_SetClickPoint(new Vector2(-250, -20), new Vector2(200, 200));
				}
				else if(CurScene == SwitchedScene.D_Home)
				{
					fn_SetClickPoint(new Vector2(-220, 24), new Vector2(130, 130));
					fn_SetGuideTips(new Vector2(0, -260), "IDS_GUIDE_1FindHero");
				}
				break;
			case 2: //市集——配置武将，招募主将
				// When List_Hero_Still is empty, the method requests tutorial ID 100 and returns
				// without showing any hint.
				if(avatar.List_Hero_Still.Count == 0)
				{
					avatar.reqSetTutorialID(100);
					return;
				}
				Debug.Log("在内务招募主将:" + CurScene);
				if(CurScene == SwitchedScene.A_MainCity)
				{
					fn_SetClickPoint(new Vector2(-250, -20), new Vector2(200, 200));
					fn_SetGuideTips(new Vector2(0, -260), "IDS_GUIDE_1FindHero");
				}
				else if(CurScene == SwitchedScene.D_Home)
				{
					MainSound.self.fn_PlayEffectSound(MainSound.self.Sound_Bubble, true);
					// In D_Home the target depends on whether Finding's result panel is open: its
					// button while open, otherwise the entry to hero setting.
					if(Finding.self.LastResult.activeSelf)
					{
						fn_SetClickPoint(new Vector2(-120, -380), new Vector2(158, 58));
					}
					else
					{
						fn_SetClickPoint(new Vector2(-300, 580), new Vector2(120, 120));
						fn_SetGuideTips(new Vector2(0, 165), "IDS_GUIDE_EnterSet");
					}
				}
				else if(CurScene == SwitchedScene.B_HeroSetting)
				{
					if(!Frame_Buy.activeSelf)
					{
						fn_SetClickPoint(new Vector2(275, -306), new Vector2(120, 50));
						fn_SetGuideTips(new Vector2(0, 40), "IDS_GUIDE_2RecruitHero");
					}
					else
					{
						fn_SetClickPoint(new Vector2(-110, -136), new Vector2(140, 50));
					}
				}
				break;
			case 3://主城-> 配置武将
				MainSound.self.fn_PlayEffectSound(MainSound.self.Sound_Bubble, true);

				Debug.Log("配置主将:" + CurScene);
				if(CurScene != SwitchedScene.B_HeroSetting)
				{
					fn_SetClickPoint(new Vector2(-300, 580), new Vector2(120, 120));
					fn_SetGuideTips(new Vector2(0, 165), "IDS_GUIDE_EnterSet");
				}
				else
				{

					// Passing a second position and size shows two frames. The hand then drags
					// from the first point to the second instead of tapping.
					fn_SetClickPoint(new Vector2(-238, 332), new Vector2(170, 170), new Vector2(-300, 580), new Vector2(120, 120));
					fn_SetGuideTips(new Vector2(0, 30), "IDS_GUIDE_3SetHero");
				}
				break;
			case 4: //开启技能：开启并解锁技能
				MainSound.self.fn_PlayEffectSound(MainSound.self.Sound_Bubble, true);
				// The nested checks walk the player through the step in order: enter hero setting,
				// open the ability panel, open the add-ability panel, then press its confirm
				// button.
				if(CurScene != SwitchedScene.B_HeroSetting)
				{
					fn_SetClickPoint(new Vector2(-300, 580), new Vector2(120, 120));
					fn_SetGuideTips(new Vector2(0, 165), "IDS_GUIDE_EnterSet");
				}
				else if(!self.Black_Ability.activeSelf)
				{
					fn_SetClickPoint(new Vector2(164, 361), new Vector2(60, 60));
					fn_SetGuideTips(new Vector2(0, 70), "IDS_GUIDE_4aOpenAbility");
				}
				else if(!HeroAbility.self.Black_AddAbility.activeSelf)
				{
					fn_SetClickPoint(new Vector2(0, 142), new Vector2(110, 110));
					fn_SetGuideTips(new Vector2(0, -230), "IDS_GUIDE_4bClickAbility");
				}
				else
				{
					fn_SetClickPoint(new Vector2(-106, -94), new Vector2(158, 66));
				}
				break;
			case 5: //在开启技能：再次解锁技能
				MainSound.self.fn_PlayEffectSound(MainSound.self.Sound_Bubble, true);
				if(CurScene != SwitchedScene.B_HeroSetting)
				{
					fn_SetClickPoint(new Vector2(-300, 580), new Vector2(120, 120));
					fn_SetGuideTips(new Vector2(0, 165), "IDS_GUIDE_EnterSet");
				}
				else if(!self.Black_Ability.activeSelf)
				{
					fn_SetClickPoint(new Vector2(164, 361), new Vector2(60, 60));
					fn_SetGuideTips(new Vector2(0, 70), "IDS_GUIDE_4aOpenAbility");
				}
				else if(!HeroAbility.self.Black_AddAbility.activeSelf)
				{
					fn_SetClickPoint(new Vector2(-275, 325), new Vector2(110, 110));
					fn_SetGuideTips(new Vector2(0, 94), "IDS_GUIDE_5ClickAbility2");
				}
				else
				{
					fn_SetClickPoint(new Vector2(-106, -94), new Vector2(158, 66));
				}
				break;
			case 6:
				MainSound.self.fn_PlayEffectSound(MainSound.self.Sound_Bubble, true);
				Debug.Log("配置兵种，先卸下剑兵:" + CurScene);
				if(CurScene != SwitchedScene.B_HeroSetting)
				{
					fn_SetClickPoint(new Vector2(-300, 580), new Vector2(120, 120));
					fn_SetGuideTips(new Vector2(0, 165), "IDS_GUIDE_EnterSet");
				}
				else if(self.Black_Ability.activeSelf)
				{
					fn_SetClickPoint(new Vector2(-300, -610), new Vector2(130, 60));
					fn_SetGuideTips(new Vector2(0, -200), "IDS_GUIDE_GoBack");
				}
				else if(!HeroConfig.self.ExtendListIsOpen)
				{
					fn_SetClickPoint(new Vector2(30, 286), new Vector2(320, 64));
					fn_SetGuideTips(new Vector2(0, -50), "IDS_GUIDE_6aOpenSoldier");
				}
				else
				{
					// Size2 is zero, so Guide_Center2 stays hidden. Pos2 (0,20) is not zero,
					// though, so the hand still drags from the first frame toward that point.
					fn_SetClickPoint(new Vector2(-5, 186), new Vector2(96, 96), new Vector2(0, 20), new Vector2(0, 0));
					fn_SetGuideTips(new Vector2(0, -200), "IDS_GUIDE_6bRemoveSoldier");
				}
				break;
			case 7:
				// When the avatar has no soldier 7, the method requests step 8 and calls itself
				// again so that hints for the following step can be shown.
				if(!avatar.fn_HasSoldier(7))
				{
					avatar.reqSetTutorialID(8);
					self.fn_StartNewGuide();
					return;
				}
				MainSound.self.fn_PlayEffectSound(MainSound.self.Sound_Bubble, true);
				Debug.Log("配置兵种，增加骑兵:" + CurScene);
				if(CurScene != SwitchedScene.B_HeroSetting)
				{
					fn_SetClickPoint(new Vector2(-300, 580), new Vector2(120, 120));
					fn_SetGuideTips(new Vector2(0, 165), "IDS_GUIDE_EnterSet");
				}
				else if(!HeroConfig.self.ExtendListIsOpen)
				{
					fn_SetClickPoint(new Vector2(30, 286), new Vector2(320, 64));
					fn_SetGuideTips(new Vector2(0, 30), "IDS_GUIDE_6aOpenSoldier");
				}
				else
				{
					fn_SetClickPoint(new Vector2(-276, -440), new Vector2(96, 96), new Vector2(-5, 186), new Vector2(96, 96));
					fn_SetGuideTips(new Vector2(0, 410), "IDS_GUIDE_7SetQiSoldier");
				}
				break;
			case 8: // 第二次选择武将后
				MainSound.self.fn_PlayEffectSound(MainSound.self.Sound_Bubble, true);

				Debug.Log("引导到商店并购买:" + CurScene);
				// From hero setting or home, the player is first sent back. On the main city the
				// shop is highlighted, and inside the shop the buy button and then the dialog's
				// confirm button.
				if(CurScene == SwitchedScene.B_HeroSetting || CurScene == SwitchedScene.D_Home)
				{
					fn_SetClickPoint(new Vector2(-300, -610), new Vector2(130, 60));
					fn_SetGuideTips(new Vector2(0, -200), "IDS_GUIDE_GoBack");
				}
				else if(CurScene == SwitchedScene.A_MainCity)
				{
					fn_SetClickPoint(new Vector2(80, -150), new Vector2(200, 200));
					fn_SetGuideTips(new Vector2(0, 220), "IDS_GUIDE_8aClickShop");
				}
				else if(CurScene == SwitchedScene.G_Shop)
				{
					if(!Frame_Buy.activeSelf)
					{
						fn_SetClickPoint(new Vector2(275, -291), new Vector2(120, 46));
						fn_SetGuideTips(new Vector2(0, 50), "IDS_GUIDE_8bBuyEquip");
					}
					else
					{
						fn_SetClickPoint(new Vector2(-110, -136), new Vector2(140, 50));
					}
				}
				break;
			case 9:
				// When the avatar has no equip 31, the method requests step 10 and calls itself
				// again, mirroring the soldier check in step 7.
				if(!avatar.fn_HasEquip(31))
				{
					avatar.reqSetTutorialID(10);
					self.fn_StartNewGuide();
					return;
				}
				MainSound.self.fn_PlayEffectSound(MainSound.self.Sound_Bubble, true);
				Debug.Log("配置宝物:" + CurScene);
				if(CurScene != SwitchedScene.B_HeroSetting)
				{
					fn_SetClickPoint(new Vector2(-300, 580), new Vector2(120, 120));
					fn_SetGuideTips(new Vector2(0, 165), "IDS_GUIDE_EnterSet");
				}
				else
				{
					Debug.Log("ExtendListIsOpen:" + HeroConfig.self.ExtendListIsOpen);
					if(!HeroConfig.self.ExtendListIsOpen)
					{
						fn_SetClickPoint(new Vector2(276, 324), new Vector2(96, 96));
						fn_SetGuideTips(new Vector2(0, -50), "IDS_GUIDE_9aOpenEquip");
					}
					else
					{
						fn_SetClickPoint(new Vector2(-272, 96), new Vector2(96, 96), new Vector2(276, 324), new Vector2(96, 96));
						fn_SetGuideTips(new Vector2(0, -150), "IDS_GUIDE_9bSetEquip");
					}
				}
				break;
			case 10:
				MainSound.self.fn_PlayEffectSound(MainSound.self.Sound_Bubble, true);

				Debug.Log("引导到竞技场:" + CurScene);
				// From hero setting or the shop the player is sent back first. Then the match
				// entry is highlighted on the main city, and the start button once J_Match is
				// open.
				if(CurScene == SwitchedScene.B_HeroSetting || CurScene == SwitchedScene.G_Shop)
				{
					fn_SetClickPoint(new Vector2(-300, -610), new Vector2(130, 60));
					fn_SetGuideTips(new Vector2(0, -200), "IDS_GUIDE_GoBack");
				}
				else if(CurScene == SwitchedScene.A_MainCity)
				{
					fn_SetClickPoint(new Vector2(-205, 358), new Vector2(200, 180));
					fn_SetGuideTips(new Vector2(0, 50), "IDS_GUIDE_10aOpenMatch");
				}
				else if(CurScene == SwitchedScene.J_Match)
				{
					fn_SetClickPoint(new Vector2(0, -476), new Vector2(240, 72));
					fn_SetGuideTips(new Vector2(0, -120), "IDS_GUIDE_10bStartMatch");
				}
				break;
		}
	}

	/// <summary>
	/// 选择国家打开以后，玩家再次确认是否需要国家
	/// </summary>
	public void Click_AskSelectState()
	{
		// The question frame is hidden before the country selection opens, so the two never show
		// together.
		TextFrame_Ask.SetActive(false);
		Z_SelectCountry.self.fn_OpenSelectedCountry();
	}

	public void fn_OpenFrame_AskOk(int CountryID)
	{
		Debug.Log("fn_OpenFrame_AskOk CountryID:" + CountryID);
	}

	/// <summary>
	/// Default(Vector2) is zero, so omitting the second pair shows one frame and makes the hand
	/// tap. Each call restarts the pulse and the hand animation for the new target.
	/// </summary>
	private void fn_SetClickPoint(Vector2 pos1, Vector2 size1, Vector2 pos2 = default(Vector2), Vector2 size2 = default(Vector2))
	{
		GuideFrame.SetActive(true);
		Guide_Center.gameObject.SetActive(true);

		Guide_Center.anchoredPosition = pos1;
		Guide_Center.sizeDelta = size1;
		// The pulse coroutines are started by name because StopCoroutine(string) stops only
		// coroutines started with the same string. Without this, repeated calls would stack pulse
		// loops fighting over sizeDelta.
		StopCoroutine("IE_GuideFrameZoom1");
		StartCoroutine("IE_GuideFrameZoom1", size1);
		// Only a non-zero size2 shows the second frame. Pos2 is passed on to the hand either way.
		if(size2 != Vector2.zero)
		{
			Guide_Center2.gameObject.SetActive(true);

			Guide_Center2.anchoredPosition = pos2;
			Guide_Center2.sizeDelta = size2;
			StopCoroutine("IE_GuideFrameZoom2");
			StartCoroutine("IE_GuideFrameZoom2", size2);
		}
		else
		{
			Guide_Center2.gameObject.SetActive(false);
		}

		StartCoroutine(IE_HandMotion_Guide(pos1, pos2));
	}

	/// <summary>
	/// PingPong(Time.time * 3, 1) runs 0→1→0 every 2/3 s, so a (200,200) frame pulses between 200
	/// and 220 on each side. The loop ends once fn_CloseAllGuidePanels deactivates the frame.
	/// </summary>
	IEnumerator IE_GuideFrameZoom1(Vector2 Size)
	{
		while(Guide_Center.gameObject.activeSelf)
		{
			Guide_Center.sizeDelta = Size + Vector2.one * Mathf.PingPong(Time.time * 3, 1) * 20;
			yield return null;
		}
	}

	IEnumerator IE_GuideFrameZoom2(Vector2 Size)
	{
		while(Guide_Center2.gameObject.activeSelf)
		{
			Guide_Center2.sizeDelta = Size + Vector2.one * Mathf.PingPong(Time.time * 3, 1) * 20;
			// Image_Up is stretched to the vertical gap between the second frame's lower offset
			// and the first frame's upper offset, joining the two highlights.
			Image_Up.sizeDelta = new Vector2(Image_Up.sizeDelta.x, Guide_Center2.offsetMin.y - Guide_Center.offsetMax.y);
			yield return null;
		}
	}

	private void fn_SetGuideTips(Vector2 pos, string content)
	{
		TextFrame_Tips.gameObject.SetActive(true);
		TextFrame_Tips.anchoredPosition = pos;
		// The content argument is a localization key, not display text.
		TextFrame_Tips.Find("Text_Content").GetComponent<Text>().text = Localization.Get(content);
	}

	/// <summary>
	/// After the new-player guide is finished, this returns at once and changes nothing. Before
	/// that, it hides the tips, the confirmation frame, every child of GuideFrame and the hand.
	/// </summary>
	public void fn_CloseAllGuidePanels()
	{
		if(UI.inst.AVATAR.isDoneNewGuide())
		{
			return;
		}
		TextFrame_Tips.gameObject.SetActive(false);
		TextFrame_AskOk.SetActive(false);

		// Deactivating the children also ends the pulse coroutines, because those loop only while
		// their frame is active.
		foreach(Transform child in GuideFrame.transform)
		{
			child.gameObject.SetActive(false);
		}
		GuideFrame.SetActive(false);

		fn_StopHandMotion();
	}

	public void fn_EnableAllScrolls(bool enable)
	{
		// Start calls this with false while the guide is unfinished, so list scrolling cannot move
		// the highlighted targets out of place.
		Hero_SetParament.self.fn_SetScrollEnabled(enable);
		Soldier_SetParament.self.fn_SetScrollEnabled(enable);
		Equip_SetParament.self.fn_SetScrollEnabled(enable);
		Eq_SetParament.self.fn_SetScrollEnabled(enable);
	}

	/// <summary>
	/// Hands the motion.
	/// </summary>
	/// <returns>The motion.</returns>
	/// <param name="StartPos">Start position.</param>
	/// <param name="EndPos">End position.</param>
	public IEnumerator IE_HandMotion_Guide(Vector2 StartPos, Vector2 EndPos)
	{
		// Any earlier hand loop is stopped first, so only one hand animation runs at a time.
		fn_StopHandMotion();
		// A zero end position means "tap here", so a drag ending exactly at (0,0) cannot be
		// requested and is shown as a tap.
		if(EndPos == Vector2.zero)
		{
			EndPos = StartPos;
		}

		curHandIEnumerator = IE_HandMotion(StartPos, EndPos);
		// IE_HandMotion loops forever, so this wrapper stays suspended until fn_StopHandMotion
		// stops the inner coroutine.
		yield return StartCoroutine(curHandIEnumerator);
	}

	public void fn_StopHandMotion()
	{
		// Nothing to stop before the first hint, and the hand is then left as it is.
		if(curHandIEnumerator == null)
		{
			return;
		}
		StopCoroutine(curHandIEnumerator);
		HandRect.gameObject.SetActive(false);
	}

	/// <summary>
	/// Each cycle waits 1 s, shows the hand at StartPos, shrinks it to canvas scale at 2 units/s
	/// (1.3→1 takes 0.15 s), pauses, drags to EndPos if the points differ, pauses, grows back,
	/// hides it and waits 1 s. It repeats until stopped.
	/// </summary>
	public IEnumerator IE_HandMotion(Vector2 StartPos, Vector2 EndPos)
	{
		// The flag is true when both points are equal, meaning a tap with no drag phase.
		bool Click_Drag = StartPos == EndPos;
		// This needs a scene object named exactly "Canvas" with a CanvasScaler. Its scaleFactor
		// scales both the hand's size and its drag speed.
		float scale = GameObject.Find("Canvas").GetComponent<CanvasScaler>().scaleFactor;
		while(true)
		{
			yield return new WaitForSeconds(1f);
			HandRect.anchoredPosition = StartPos;
			HandRect.gameObject.SetActive(true);
			HandRect.localScale = Vector3.one * HandMaxSize;

			float curSize = HandMaxSize;
			while(curSize > 1)
			{
				curSize = Mathf.MoveTowards(curSize, 1, Time.deltaTime * 2);
				HandRect.localScale = Vector3.one * curSize * scale;
				yield return null;
			}

			yield return new WaitForSeconds(StayTime);

			if(!Click_Drag)
			{
				// The drag moves at 1100 × scaleFactor units per second and stops within 0.01
				// units of the target.
				while(Vector2.Distance(HandRect.anchoredPosition, EndPos) > 0.01f)
				{
					Vector2 pos = Vector2.MoveTowards(HandRect.anchoredPosition, EndPos, Time.deltaTime * 1100 * scale);
					HandRect.anchoredPosition = pos;
					yield return null;
				}
			}

			yield return new WaitForSeconds(StayTime);

			while(curSize < HandMaxSize)
			{
				curSize = Mathf.MoveTowards(curSize, HandMaxSize, Time.deltaTime * 2);
				HandRect.localScale = Vector3.one * curSize * scale;
				yield return null;
			}
			HandRect.gameObject.SetActive(false);

			yield return new WaitForSeconds(1f);
		}
	}

	/// <summary>
	/// Caches the header's player widgets and fills them from the avatar. fn_ModifPlayerName
	/// depends on Text_PlayerName being cached here first.
	/// </summary>
	private void fn_SetPlayerInfoUI()
	{
		Icon_Guo = IF_PlayerInfo.transform.FindChild("Icon_Guo").GetComponent<Image>();
		Icon_JieJi = IF_PlayerInfo.transform.FindChild("Icon_JieJi").GetComponent<Image>();
		Text_Num_ShengWang = IF_PlayerInfo.transform.FindChild("Icon_Two/Text_Num_ShengWang").GetComponent<Text>();
		Text_Num_Cheng = IF_PlayerInfo.transform.FindChild("Icon_Two/Text_Num_Cheng").GetComponent<Text>();
		Text_PlayerName = IF_PlayerInfo.transform.FindChild("Text_PlayerName").GetComponent<Text>();
		if(UI.inst)
		{
			Icon_Guo.sprite = CountryTextImages[avatar.Country];
			Icon_JieJi.sprite = OfficialTextImages[avatar.Official];
			Text_Num_ShengWang.text = avatar.Reputation.ToString();
			Text_Num_Cheng.text = avatar.CityNum.ToString();
			Text_PlayerName.text = avatar.avatarName;
		}
	}

	// 玩家修改名字后
	public void fn_ModifPlayerName()
	{
		// This only refreshes the cached label from the avatar and needs fn_SetPlayerInfoUI to
		// have run.
		Text_PlayerName.text = avatar.avatarName;
	}

	/// <summary>
	///  目前将打开提示和显示未分配武将装备士兵在一起实现了
	/// </summary>
	public void fn_WaitOpenTipsSequence(float waitDelay = 0)
	{
		// One call shows at most one tip. Further tips stay in avatar.AllTips until another call,
		// such as Click_NextTipsInfo or a return to the main city.
		Debug.Log("AllTips.Count:" + avatar.AllTips.Count);
		// 如果已经有正在打开的提示，或者提示数量为零，直接退出
		if(isOpenTips || avatar.AllTips.Count == 0)
		{
			return;
		}

		isOpenTips = true;

		// 开启携程：打开即将要打开的信息
		StartCoroutine(IE_WaitOpenTipsSequence(waitDelay));
	}

	private IEnumerator IE_WaitOpenTipsSequence(float waitDelay)
	{
		if(waitDelay > 0)
		{
			yield return new WaitForSeconds(waitDelay);
		}

		KeyValuePair<string, object> ListObj = avatar.fn_GetNextTimeEndTips();
		// This stops when no tip is queued, because an empty pair has a null key; the flag is cleared
		// so a later tip can still open.
		if(base.transform == null || ListObj.Key == null)
		{
			isOpenTips = false;
			yield break;
		}

		string key = ListObj.Key;
		// The tip value must be a List<int>; any other type makes this cast throw.
		List<int> listValue = (List<int>)ListObj.Value;
		// The tip is removed before it is shown, so it is never shown a second time.
		avatar.fn_RemoveTimeEndTips(key);

		Debug.Log(key + "  " + listValue.Count);
		if(listValue.Count > 0)
		{
			Debug.Log("ListObj[0]:" + listValue[0]);
		}

		string tipsStr = string.Empty;
		if(key == "MESSAGE")
		{
			tipsStr = "公告信息暂时用Tips代替！ \n" + string.Join(",", listValue);
		}
		else if(key == "MATCH_QY")
		{
			tipsStr = "群英赛成绩暂时用Tips代替！";
		}
		else if(key == "MATCH_DF")
		{
			tipsStr = "巅峰赛成绩暂时用Tips代替！";
		}
		else if(key == "STILLHEROS")
		{
			// The localized template holds the placeholder "xxx". It is replaced with the
			// comma-joined localized names of the listed IDs.
			tipsStr = Localization.Get("IDS_POPUP_StillHero").Replace("xxx", Sub_GetAllName_Table(JSonLoader.self.HeroSkillList, listValue, "heroName"));
		}
		else if(key == "STILLEQUIPS")
		{
			tipsStr = Localization.Get("IDS_POPUP_StillEquip").Replace("xxx", Sub_GetAllName_Table(JSonLoader.self.HeroEquipList, listValue, "equipName"));
		}
		else if(key == "USEEQUIPS")
		{
			tipsStr = Localization.Get("IDS_POPUP_UseEquip").Replace("xxx", Sub_GetAllName_Table(JSonLoader.self.HeroEquipList, listValue, "equipName"));
		}
		else if(key == "USESOLDIERS")
		{
			tipsStr = Localization.Get("IDS_POPUP_UseSoldier").Replace("xxx", Sub_GetAllName_Table(JSonLoader.self.HeroSoldierList, listValue, "name"));
		}
		else if(key == "DAYQUESTS" && UI.inst.isChangeDay_Login)
		{
			C_CourtMain.self.Click_OpenFrame(2);
		}

		// An empty string means an unrecognised key or the day-quest case, and then no popup is
		// opened.
		if(tipsStr != string.Empty)
		{
			RandomMap.self.fn_OpenFrame_Tips(tipsStr, null);
		}

		// The flag is cleared at the end so the next request can show the next tip.
		isOpenTips = false;
	}

	/// <summary>
	/// Each ID's column value is looked up in the table, localized, and followed by a comma, so IDs
	/// [3,5] give "name3,name5," with a trailing comma. An empty list gives an empty string.
	/// </summary>
	private string Sub_GetAllName_Table(JsonData jsonData, List<int> ListObj, string name)
	{
		string str = string.Empty;
		foreach(int id in ListObj)
		{
			str += Localization.Get(JSonLoader.self.GetTableInfo(jsonData, id, name).ToString()) + ",";
		}
		return str;
	}

	// 手动再次打开提示信息
	public void Click_NextTipsInfo()
	{
		// The default delay of 0 skips the wait, so the next tip opens at once.
		fn_WaitOpenTipsSequence();
	}

	public void Click_OpenHelp_Find()
	{
		RandomMap.self.fn_OpenFrame_Help("IDS_HELP_FindTitle", "IDS_HELP_Find");
	}

	public void Click_OpenHelp_LevelUp()
	{
		RandomMap.self.fn_OpenFrame_Help("IDS_HELP_LevelUpTitle", "IDS_HELP_HeroLevelUp");
	}

	void Awake()
	{
		// These are set in Awake so that other scripts can use `self` in their Start. UI.inst must
		// already exist here, or the avatar lookup throws.
		self = this;
		avatar = UI.inst.AVATAR;
	}

	// Use this for initialization
	void Start()
	{
		UIManager = UI_Manager.self;

		// fn_SwitchUIScene starts by deactivating CurFrame, so CurFrame must point at a real frame
		// before the first switch.
		CurFrame = A_MainCity;

		BackScene = SwitchedScene.A_MainCity;

		// Every child panel is initialised here before any scene switch can open it.
		E_Guide.GetComponent<ZJ_ShareScript>().fn_Init();
		B_HeroSetting.GetComponent<HeroConfig>().fn_Init();
		Black_Ability.GetComponent<HeroAbility>().fn_Init();
		G_Shop.GetComponentInChildren<Eq_SetParament>().fn_SetInitParament();
		Panel_PoetrysScroll.GetComponentInChildren<Poetrys_SetParament>().fn_SetInitParament();
		D_Home.GetComponent<Finding>().fn_Init();
		C_Court.GetComponent<C_CourtMain>().fn_Init();
		J_Match.GetComponent<MatchScript>().fn_Init();
		F_Friends.GetComponent<ChallengeFriend>().fn_Init();
		Panel_SelectCountry.GetComponent<Z_SelectCountry>().fn_Init();
		N_PlayerData.GetComponent<PlayerInfo>().fn_Init();

		FriendTalk_Script = F_Friends.GetComponent<SendTalks_Friend>();
		O_Setting.GetComponent<O_Setting>().fn_Init();
		FriendTalk_Script.fn_Init();
		TransCopperScript.fn_Init();
		Panel_Pve.GetComponent<UI_PVE>().fn_Init();

		Hero_SetParament.self.fn_ChangePortraitColor(avatar.CurHeroID_Base > 0);
		if(Hero_SetParament.self)
			Hero_SetParament.self.fn_ChangeHero_Show((int)avatar.getDefinedProperty("heroIDB"), false);
		// The money and player-info widgets are filled only after the avatar is available from
		// Awake.
		fn_InitMoneyUI();
		fn_SetPlayerInfoUI();
		
		CurScene = SwitchedScene.A_MainCity;

		if(!avatar.isDoneNewGuide())
		{
			self.fn_EnableAllScrolls(false);
		}

		Debug.Log("CurScene:" + CurScene
		          + "  CurSceneMode:" + UIManager.CurSceneMode
		          + "  isFirstLogin:" + UI.inst.isFirstLogin
		          + "  isDoneBaseLevel:" + avatar.isDoneBaseLevel
		          + "  isFirstDoneTut:" + avatar.isFirstDoneTut);
		// For example, on a first login without the base level, isFirstLogin is cleared before the
		// switch. The check in fn_SwitchUIScene_Sub then passes, and T_Tutorial is saved as the
		// current scene.
		if(UI.inst.isFirstLogin && !avatar.isDoneBaseLevel)
		{
			UI.inst.isFirstLogin = false;
			fn_SwitchUIScene(SwitchedScene.T_Tutorial);
		}
		else if(avatar.isFirstDoneTut)
		{
			// The flag is cleared so the story picture shows only once, and no scene switch
			// happens on this path.
			avatar.isFirstDoneTut = false;
			RandomMap.self.fn_ShowStoryPic(-5);
		}
		else
		{
			// Otherwise the scene that UI_Manager last stored is restored.
			CurScene = UIManager.CurSceneMode;
			Click_SwitchCurScene();
			Debug.Log("> QuestTipsList:" + avatar.List_Quests.Count + "  " + CurScene + "  " + UI.inst.isChangeDay_Login);
		}
	}

	/// <summary>
	/// 点击按钮后跳转到对应界面
	/// </summary>
	public void Click_SwitchCurScene()
	{
		fn_SwitchUIScene(CurScene);
		// Queued tips open only on the main city and only after the guide is finished, so they do
		// not cover guide hints.
		if(CurScene == SwitchedScene.A_MainCity && UI.inst.AVATAR.isDoneNewGuide())
		{
			fn_WaitOpenTipsSequence();
		}
	}

	/// <summary>
	///  设置头部信息显示模式
	/// </summary>
	/// <param name="InfoMode">Info mode.</param>
	private void fn_SetUIInfoShow(Info_Mode InfoMode, string CenterName, string CityName = "")
	{
		// Each mode sets all six header parts explicitly. OFF only hides the parent, so the
		// children keep their last states for the next mode.
		switch(InfoMode)
		{
			case Info_Mode.OFF: //主城模式
				IF_Parent.SetActive(false);
				break;
			case Info_Mode.STANDARD://标准模式
				IF_Parent.SetActive(true);
				IF_HeroSetting.SetActive(true);
				IF_PlayerInfo.SetActive(true);
				IF_MoneyInfo.SetActive(true);
				IF_CornerLeft.SetActive(false);
				IF_UINameInfo.SetActive(false);
				IF_CornerRight.SetActive(false);
				break;
			case Info_Mode.DECORATE://铜钱装饰
				IF_Parent.SetActive(true);
				IF_HeroSetting.SetActive(false);
				IF_PlayerInfo.SetActive(false);
				IF_MoneyInfo.SetActive(false);
				IF_CornerLeft.SetActive(true);
				IF_UINameInfo.SetActive(true);
				IF_CornerRight.SetActive(true);
				break;
			case Info_Mode.DECORATE_MONEY://金钱_铜钱装饰
				IF_Parent.SetActive(true);
				IF_HeroSetting.SetActive(false);
				IF_PlayerInfo.SetActive(false);
				IF_MoneyInfo.SetActive(true);
				IF_CornerLeft.SetActive(true);
				IF_UINameInfo.SetActive(true);
				IF_CornerRight.SetActive(false);
				break;
			case Info_Mode.STANDARD_CENTER_NOTMONEY://标准模式_居中不显示钱币
				IF_Parent.SetActive(true);
				IF_HeroSetting.SetActive(true);
				IF_PlayerInfo.SetActive(false);
				IF_MoneyInfo.SetActive(false);
				IF_CornerLeft.SetActive(false);
				IF_UINameInfo.SetActive(true);
				IF_CornerRight.SetActive(false);
				break;
			case Info_Mode.DECORATE_HERO_MONEY://金钱_铜钱装饰
				IF_Parent.SetActive(true);
				IF_HeroSetting.SetActive(true);
				IF_PlayerInfo.SetActive(false);
				IF_MoneyInfo.SetActive(true);
				IF_CornerLeft.SetActive(false);
				IF_UINameInfo.SetActive(true);
				IF_CornerRight.SetActive(false);
				break;
		}
		// The header title is rewritten on every call, even in OFF mode, using CenterName and
		// CityName.
		UI.fn_SetExtText(IF_UINameInfo.transform.GetChild(0), CityName, CenterName, string.Empty, string.Empty, string.Empty);

	}

	/// <summary>
	///  设置背景UI显示模式
	/// </summary>
	/// <param name="BGMode">BG mode.</param>
	private void fn_SetBGShow(BG_Mode BGMode, int BG_Id)
	{
		// BG_Id indexes BGPic directly for FULL and SMALL. OFF ignores it, which is why callers
		// can pass -1.
		switch(BGMode)
		{
			case BG_Mode.OFF:
				BG_Parent.SetActive(false);
				break;
			case BG_Mode.FULL:
				BG_Parent.SetActive(true);
				BG_TopBar.SetActive(false);
				BG_SideLine.SetActive(false);
				BG_MiddelLine.SetActive(false);
				BG_Full.SetActive(true);
				BG_Full.GetComponent<Image>().sprite = BGPic[BG_Id];
				break;
			case BG_Mode.SMALL:
				BG_Parent.SetActive(true);
				BG_TopBar.SetActive(true);
				BG_SideLine.SetActive(true);
				BG_MiddelLine.SetActive(false);
				BG_Full.SetActive(false);
				BG_TopBar.GetComponent<Image>().sprite = BGPic[BG_Id];
				break;
			case BG_Mode.SMALLMIDDLE:
				BG_Parent.SetActive(true);
				BG_TopBar.SetActive(true);
				BG_SideLine.SetActive(true);
				BG_MiddelLine.SetActive(true);
				// The shop uses id 5, which puts the middle line at y -54 with BGPic[8]. KeXiangJu
				// uses id 6, which puts it at y 262 with BGPic[9]. Any other id leaves the middle
				// line's earlier sprite and position.
				if(BG_Id == 5)
				{
					BG_MiddelLine.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -54);
					BG_MiddelLine.GetComponent<Image>().sprite = BGPic[8];
				}
				else if(BG_Id == 6)
				{
					BG_MiddelLine.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 262);
					BG_MiddelLine.GetComponent<Image>().sprite = BGPic[9];
				}
				BG_Full.SetActive(false);
				BG_TopBar.GetComponent<Image>().sprite = BGPic[BG_Id];
				break;
		}
	}

	/// <summary>
	///  点击主菜单切换场景
	/// </summary>
	/// <param name="SceneId">Scene identifier.</param>
	public void Click_SwitchUIScene(int SceneId)
	{
		// Only the listed scene numbers are handled, and any other number does nothing. Hero
		// setting is the only one opened with goCurHero set to true.
		switch(SceneId)
		{
			case (int)SwitchedScene.D_Home:
				fn_SwitchUIScene(SwitchedScene.D_Home);
				break;
			case (int)SwitchedScene.G_Shop:
				fn_SwitchUIScene(SwitchedScene.G_Shop);
				break;
			case (int)SwitchedScene.B_HeroSetting:
				fn_SwitchUIScene(SwitchedScene.B_HeroSetting, true);
				break;
			case (int)SwitchedScene.E_Guide:
				fn_SwitchUIScene(SwitchedScene.E_Guide);
				break;
			case (int)SwitchedScene.F_Friends:
				if(CurScene != SwitchedScene.F_Friends)
				{
					fn_SwitchUIScene(SwitchedScene.F_Friends);
				}
				break;
			case (int)SwitchedScene.H_Encounter:
				fn_SwitchUIScene(SwitchedScene.H_Encounter);
				break;
			case (int)SwitchedScene.M_Map:
				fn_SwitchUIScene(SwitchedScene.M_Map);
				break;
			case (int)SwitchedScene.T_Tutorial:
				fn_SwitchUIScene(SwitchedScene.T_Tutorial);
				break;
			case (int)SwitchedScene.M_Illusory:
				fn_SwitchUIScene(SwitchedScene.M_Illusory);
				break;
		}
	}

	/// <summary>
	///  切换场景，重新設置停靠的滾动欄
	/// </summary>
	/// <param name="UIScene">User interface scene.</param>
	/// <param name="goCurHero">If set to <c>true</c> go to current hero.</param>
	public void fn_SwitchUIScene(SwitchedScene UIScene, bool goCurHero = false)
	{
		//选择跳转时，将开启的窗口关闭
		WinOrFull = true;
		// Entering any scene leaves guide mode. fn_SwitchGuide sets the flag again after its own
		// switch.
		isGuideMode = false;
		// The full frame is hidden first, and fn_SwitchUIScene_Sub re-enables the right one. For
		// an overlay it stays hidden until fn_GoBack shows it again.
		CurFrame.SetActive(false);

		// The 3D soldier preview is torn down whenever the soldier-info overlay was open.
		if(CurFrame_FS == L_SoldierData)
		{
			fn_CloseSoldierView();
		}
		// Overlay panels (friends, info views, settings, guide mode) do not change CurScene or BackScene.
		// Going back from them therefore returns to the scene underneath.
		if(UIScene != SwitchedScene.F_Friends && UIScene != SwitchedScene.K_HeroInfo && UIScene != SwitchedScene.L_SoldierInfo &&
		   UIScene != SwitchedScene.N_PlayerInfo && UIScene != SwitchedScene.E_GuideMode && UIScene != SwitchedScene.Q_EquipInfo && UIScene != SwitchedScene.O_Setting)
		{
			//为了镀铜引导增加的初始化，如果已经处于要切换的场景中，则不过将当前场景更改
			if(CurScene != UIScene)
			{
				// Switching to the scene already shown keeps BackScene and any open overlay. For
				// example, A_MainCity → D_Home → B_HeroSetting leaves BackScene = D_Home, which
				// fn_GoBack returns to from hero setting.
				BackScene = CurScene;
				CurScene = UIScene;
				if(E_Guide.activeSelf)
				{
					E_Guide.SetActive(false);
				}

				// A real scene change closes the open overlay and forgets the overlay history.
				if(CurFrame_FS)
					CurFrame_FS.SetActive(false);
				CurFrame_FS = null;
				BackFrame_FS = null;
			}
		}

		fn_SwitchUIScene_Sub(UIScene, goCurHero);
	}

	/// <summary>
	///  查看兵
	/// </summary>
	/// <param name="SoldierId">Soldier identifier.</param>
	public void fn_SoldierViewRender(int SoldierId)
	{
		// SoldierId is 1-based and converted to a 0-based index for TouchScript. Bloom is switched
		// off on the view camera during viewing and switched back on by fn_CloseSoldierView.
		ViewCamera.SetActive(true);
		ViewCamera.GetComponent<BloomOptimized>().enabled = false;
		SoldierHierarchy.SetActive(true);
		TouchScript.fn_CopyViewSoldier(SoldierId - 1);
	}

	private void fn_CloseSoldierView()
	{
		Debug.Log(">>>fn_CloseSoldierView");
		ViewCamera.SetActive(false);
		ViewCamera.GetComponent<BloomOptimized>().enabled = true;
		// Find returns null when the child is missing, and childCount would then throw.
		Transform SoldierParent = SoldierHierarchy.transform.Find("SoldierParent");
		if(SoldierParent.childCount > 0)
		{
			Destroy(SoldierParent.GetChild(0).gameObject);
		}
		SoldierHierarchy.SetActive(false);
	}

	/// <summary>
	/// This applies a scene's layout without the CurScene and BackScene bookkeeping. fn_SwitchGuide
	/// calls it directly for that reason.
	/// </summary>
	public void fn_SwitchUIScene_Sub(SwitchedScene UIScene, bool goCurHero = false)
	{
		fn_CloseAllGuidePanels();

		Debug.Log("切换场景：" + UIScene + "  BackScene:" + BackScene + "  goCurHero:" + goCurHero);

		// The main city shows its menu buttons. Every other scene shows the back button instead
		// and asks the city script to hide its buttons.
		if(UIScene == SwitchedScene.A_MainCity)
		{
			BT_MainButtonShow.SetActive(true);
			BT_GoBack.SetActive(false);
		}
		else
		{
			BT_MainButtonShow.SetActive(false);
			BT_GoBack.SetActive(true);
			CityScript.fn_AutoHideButtons();
		}
		// Each full scene chooses a header mode, a background and a CurFrame. Guide-capable scenes
		// call fn_StartNewGuide after their frame is active, so the hint matches the screen just
		// entered.
		switch(UIScene)
		{
			case SwitchedScene.A_MainCity:
				fn_SetUIInfoShow(Info_Mode.STANDARD, string.Empty, string.Empty);
				fn_SetBGShow(BG_Mode.OFF, -1);
				CurFrame = A_MainCity;
				CurFrame.SetActive(true);
				CityScript.Damp = 0;
				fn_StartNewGuide();

				break;
			case SwitchedScene.B_HeroSetting:
				fn_SetUIInfoShow(Info_Mode.DECORATE_HERO_MONEY, "IDS_TAGNAME_HeroConfig", string.Empty);
				fn_SetBGShow(BG_Mode.SMALL, 7);
				CurFrame = B_HeroSetting;
				Debug.Log("------------切换主将配置--------------");
				B_HeroSetting.GetComponent<HeroConfig>().fn_Open(goCurHero);
				BottomPanel.SetActive(true);

				fn_StartNewGuide();
				break;
			case SwitchedScene.C_Court:
				fn_SetUIInfoShow(Info_Mode.STANDARD, string.Empty, string.Empty);
				fn_SetBGShow(BG_Mode.FULL, 0);
				CurFrame = C_Court;
				CurFrame.SetActive(true);
				break;
			case SwitchedScene.D_Home:
				fn_SetUIInfoShow(Info_Mode.STANDARD, string.Empty, string.Empty);
				fn_SetBGShow(BG_Mode.FULL, 1);
				CurFrame = D_Home;
				CurFrame.SetActive(true);
				CurFrame.GetComponent<Finding>().Click_SetCurPlayBGMColor(4);
				BottomPanel.SetActive(true);

				fn_StartNewGuide();
				break;
			case SwitchedScene.E_Guide:
				fn_SetUIInfoShow(Info_Mode.OFF, string.Empty, string.Empty);
				fn_SetBGShow(BG_Mode.FULL, 1);
				CurFrame = E_Guide;
				CurFrame.SetActive(true);
				break;
			case SwitchedScene.G_Shop:
				fn_SetUIInfoShow(Info_Mode.DECORATE_HERO_MONEY, "IDS_TAGNAME_Shop", string.Empty);
				fn_SetBGShow(BG_Mode.SMALLMIDDLE, 5);
				CurFrame = G_Shop;
				CurFrame.SetActive(true);
				BottomPanel.SetActive(true);
				fn_StartNewGuide();
				break;
			case SwitchedScene.P_KeXiangJu:
				fn_SetUIInfoShow(Info_Mode.DECORATE_MONEY, "IDS_TAGNAME_KeXiangJu", string.Empty);
				fn_SetBGShow(BG_Mode.SMALLMIDDLE, 6);
				CurFrame = P_KeXiangJu;
				CurFrame.SetActive(true);
				break;
			case SwitchedScene.H_Encounter:
				fn_SetUIInfoShow(Info_Mode.STANDARD_CENTER_NOTMONEY, "??IDS_TAGNAME_AttackTown", string.Empty);
				// OFF ignores the background id, so the 3 here has no effect.
				fn_SetBGShow(BG_Mode.OFF, 3);
				CurFrame = H_Encounter;
				CurFrame.SetActive(true);
				break;
			case SwitchedScene.I_Contend:
				fn_SetUIInfoShow(Info_Mode.STANDARD_CENTER_NOTMONEY, "??IDS_TAGNAME_FightForTown", string.Empty);
				fn_SetBGShow(BG_Mode.FULL, 2);
				CurFrame = I_Contend;
				CurFrame.SetActive(true);
				break;
			case SwitchedScene.I2_Contend_GJ:
				fn_SetUIInfoShow(Info_Mode.STANDARD_CENTER_NOTMONEY, "IDS_TAGNAME_FightForKing", string.Empty);
				fn_SetBGShow(BG_Mode.FULL, 2);
				// Both contend scenes share the I_Contend frame and differ only in the header
				// title.
				CurFrame = I_Contend;
				CurFrame.SetActive(true);
				break;
			case SwitchedScene.J_Match:
				fn_SetUIInfoShow(Info_Mode.DECORATE_HERO_MONEY, "IDS_TAGNAME_Match", string.Empty);
				fn_SetBGShow(BG_Mode.FULL, 2);
				CurFrame = J_Match;
				CurFrame.SetActive(true);
				CurFrame.GetComponent<MatchScript>().fn_FrameIn();
				Panel_Pve.SetActive(false);

				fn_StartNewGuide();
				break;
			case SwitchedScene.M_Map:
				fn_SetUIInfoShow(Info_Mode.DECORATE_HERO_MONEY, "IDS_TAGNAME_World", string.Empty);
				fn_SetBGShow(BG_Mode.OFF, -1);
				CurFrame = M_Map;
				CurFrame.SetActive(true);
				break;
			case SwitchedScene.T_Tutorial:
				fn_SetUIInfoShow(Info_Mode.DECORATE, "IDS_TAGNAME_Tutorial", string.Empty);
				fn_SetBGShow(BG_Mode.OFF, -1);
				CurFrame = Panel_RandomMap;
				CurFrame.SetActive(true);
				BottomPanel.SetActive(false);
				Black_EntryIllusory.SetActive(false);
				RandomMap.self.fn_LoadTutMap();
				Panel_Pve.SetActive(false);
				break;
			case SwitchedScene.M_Illusory:
				fn_SetUIInfoShow(Info_Mode.DECORATE_HERO_MONEY, "IDS_TAGNAME_Illusory", string.Empty);
				fn_SetBGShow(BG_Mode.OFF, -1);
				CurFrame = Panel_RandomMap;
				CurFrame.SetActive(true);
				BottomPanel.SetActive(false);
				Black_EntryIllusory.SetActive(false);
				RandomMap.self.fn_CreateOrLoadMap();
				Panel_Pve.SetActive(false);
				break;
			// Every scene value not listed above is treated as an overlay. WinOrFull = false tells
			// fn_GoBack to close the overlay rather than leave the scene, and the header and
			// background are hidden beneath it.
			default:
				WinOrFull = false;
				IF_Parent.SetActive(false);
				BG_Parent.SetActive(false);
				switch(UIScene)
				{
					case SwitchedScene.F_Friends:
						if(CurFrame_FS && CurFrame_FS.activeSelf)
							CurFrame_FS.SetActive(false);
						CurFrame_FS = F_Friends;

						break;
					case SwitchedScene.K_HeroInfo:
						CurFrame_FS = K_HeroData;
						break;
					case SwitchedScene.L_SoldierInfo:
						CurFrame_FS = L_SoldierData;
						break;
					case SwitchedScene.N_PlayerInfo:
						// Opening player info from the friends panel records friends, so going
						// back returns there instead of to the scene.
						if(CurFrame_FS == F_Friends)
							BackFrame_FS = F_Friends;
						CurFrame_FS = N_PlayerData;
						break;
					case SwitchedScene.Q_EquipInfo:
						CurFrame_FS = Q_EquipData;
						break;
					case SwitchedScene.O_Setting:
						CurFrame_FS = O_Setting;
						break;
					case SwitchedScene.E_GuideMode:
						if(CurFrame_FS && CurFrame_FS.activeSelf)
							CurFrame_FS.SetActive(false);
						CurFrame_FS = E_Guide;
						break;
				}
				// CurFrame_FS must have been set by one of the cases above, or this line throws.
				CurFrame_FS.SetActive(true);
				break;
		}

		// The current scene is saved only outside the first-login, base-level-unfinished state, so
		// that state is not saved as a resume point.
		if(!UI.inst.isFirstLogin || avatar.isDoneBaseLevel)
		{
			UIManager.fn_SetCurrentScene(CurScene);
		}
		// Music follows CurScene, which overlays never change, so opening an overlay keeps the
		// scene's track.
		SoundScript.fn_Play_BGM(SoundScript.fn_SelectBGM(CurScene));
	}

	/// <summary>
	///  开启主动指导模式
	/// </summary>
	public void fn_SwitchGuide()
	{
		// The layout is applied without touching CurScene or BackScene. WinOrFull is left false,
		// so the back button closes guide mode like an overlay.
		fn_SwitchUIScene_Sub(SwitchedScene.E_GuideMode);

		if(CurFrame_FS)
			CurFrame_FS.SetActive(false);

		Debug.Log("xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx");
		E_Guide.SetActive(true);
		isGuideMode = true;
	}

	/// <summary>
	///  点击场景选择OnClick按钮时，快速跳转场景
	/// </summary>
	/// <param name="SceneId">Scene identifier.</param>
	public void Click_QuickEnterScene(int SceneId)
	{
		// The int is cast to the scene enum without a range check.
		StartCoroutine(IE_EnterScene((SwitchedScene)SceneId));
	}

	/// <summary>
	///  点击场景选择按钮时，快速跳转场景
	/// </summary>
	/// <param name="Scene">Scene.</param>
	public void fn_QuickEnterScene(SwitchedScene Scene)
	{
		StartCoroutine(IE_EnterScene(Scene));
	}

	/// <summary>
	/// Entering the scene already shown does nothing. Otherwise the screen fades to black at 2
	/// alpha/s (0.5 s), matching the 0.5 s music fade. The scene switches under full black, holds
	/// 0.5 s, then fades back at 3 alpha/s (about 0.33 s).
	/// </summary>
	private IEnumerator IE_EnterScene(SwitchedScene Scene, bool ShowPVE = false)
	{
		Debug.Log("CurScene:" + CurScene + "  Scene:" + Scene);
		//当前场景是跳转场景
		if(Scene == CurScene)
		{
			yield break;
		}

		UI_BlackFade.gameObject.SetActive(true);
		UI_BlackFade.alpha = 0;
		float delay = 0f;
		StartCoroutine(SoundScript.IE_FadeBGM_Off(0.5f));
		while(delay < 1f)
		{
			// Clamp01 lets delay reach exactly 1, so the loop ends and the later fade-out starts
			// from full black.
			delay = Mathf.Clamp01(delay + Time.deltaTime * 2f);
			UI_BlackFade.alpha = delay;
			yield return null;
		}
		if(N_PlayerData.activeSelf)
		{
			N_PlayerData.SetActive(false);
		}
		if(F_Friends.activeSelf)
		{
			F_Friends.SetActive(false);
		}
		// Panel_Pve is shown before the switch. Entering J_Match, T_Tutorial or M_Illusory hides
		// it again, and the main-city branch leaves it as set.
		if(ShowPVE)
		{
			Panel_Pve.SetActive(true);
		}

		BottomPanel.SetActive(true);

		fn_SwitchUIScene(Scene);
		yield return new WaitForSeconds(0.5f);
		while(delay > 0f)
		{
			delay = Mathf.Clamp01(delay - Time.deltaTime * 3f);
			UI_BlackFade.alpha = delay;
			yield return null;
		}
		UI_BlackFade.gameObject.SetActive(false);
		if(Scene == SwitchedScene.A_MainCity && UI.inst.AVATAR.isDoneNewGuide())
		{
			fn_WaitOpenTipsSequence();
		}
	}

	/// <summary>
	/// 点击新手关回去提示
	/// </summary>
	public void fn_GoBack_Tut()
	{
		Debug.Log(CurScene + "  " + UI.inst.AVATAR.isDoneBaseLevel);
		// Leaving the tutorial before the base level is done asks for confirmation first.
		// Everything else goes straight to fn_GoBack.
		if(CurScene == SwitchedScene.T_Tutorial && !UI.inst.AVATAR.isDoneBaseLevel)
		{
			Panel_GoBack_Tut.SetActive(true);
		}
		else
		{
			fn_GoBack();
		}
	}

	/// <summary>
	///  返回主城
	/// </summary>
	public void fn_GoBack()
	{
		Debug.Log("WinOrFull:" + WinOrFull + "  BackScene:" + BackScene
		          + "   CurScene:" + CurScene + "  isGuideMode:" + isGuideMode);
		Panel_GoBack_Tut.SetActive(false);

		// In a full scene, hero setting returns to BackScene without a fade and E_Guide returns to
		// D_Home. H_Encounter fades to the map, and every other scene fades to the main city; on
		// the main city itself that fade is a no-op.
		if(WinOrFull)
		{
			bool isGoBack = false;
			Debug.Log("CurScene:" + CurScene + "  BackScene:" + BackScene + "  avatar.guide:" + avatar.guide);
			switch(CurScene)
			{
				case SwitchedScene.B_HeroSetting:
					fn_SwitchUIScene(BackScene);
					break;
				case SwitchedScene.E_Guide:
					fn_SwitchUIScene(SwitchedScene.D_Home);
					break;
				case SwitchedScene.H_Encounter:
					StartCoroutine(IE_EnterScene(SwitchedScene.M_Map));
					break;
				default:
					{
						//在市集（主城）模式，除觅访、配置界面，切换场景直接返回主城
						isGoBack = true;
					}
					break;
			}
			if(isGoBack)
			{
				StartCoroutine(IE_EnterScene(SwitchedScene.A_MainCity));
			}
		}
		else //WinOrFull == false
		{
			// Player info opened from friends closes back to the friends panel, which stays the
			// current overlay.
			if(BackFrame_FS == F_Friends && CurFrame_FS == N_PlayerData)
			{
				CurFrame_FS.SetActive(false);
				BackFrame_FS.SetActive(true);
				BackFrame_FS = null;
				CurFrame_FS = F_Friends;
			}
			else
			{
				// Otherwise the overlay closes and the scene underneath is restored.
				// fn_SwitchUIScene(CurScene) keeps BackScene, because the scene is unchanged, and
				// reapplies the layout and guide hints.
				WinOrFull = true;
				if(L_SoldierData.activeSelf)
				{
					fn_CloseSoldierView();
				}
				CurFrame_FS.SetActive(false);
				CurFrame_FS = null;

				IF_Parent.SetActive(true);
				BG_Parent.SetActive(true);
				CurFrame.SetActive(true);
				fn_SwitchUIScene(CurScene);
			}
		}
	}

	public void fn_GoBack_PVE(bool ShwoPVE = true)
	{
		// The fade returns to the main city, and the PVE panel is shown by default.
		StartCoroutine(IE_EnterScene(SwitchedScene.A_MainCity, ShwoPVE));
	}

	public void fn_StartFullScreenBlack(float FadeTarget)
	{
		// Starting the fade by name lets the StopCoroutine call stop an earlier fade, so only one
		// fade changes the alpha at a time.
		StopCoroutine("fn_FullScreenBlack");
		StartCoroutine("fn_FullScreenBlack", FadeTarget);
	}

	/// <summary>
	/// The alpha moves toward the target at 1 per second, so 0→1 takes one second. The overlay is
	/// turned on only for a positive target and turned off only once a target of 0 is reached.
	/// </summary>
	public IEnumerator fn_FullScreenBlack(float FadeTarget)
	{
		if(FadeTarget > 0)
		{
			UI_BlackFade.gameObject.SetActive(true);
		}

		while(UI_BlackFade.alpha != FadeTarget)
		{
			UI_BlackFade.alpha = Mathf.MoveTowards(UI_BlackFade.alpha, FadeTarget, Time.deltaTime);
			yield return null;
		}

		if(FadeTarget == 0)
		{
			UI_BlackFade.gameObject.SetActive(false);
		}
	}

	/// <summary>
	///  职业类型
	/// </summary>
	public string fn_GetHeroTypeKeyName(int typeID)
	{
		// IDs outside 1..10 return an empty string.
		string keyName = string.Empty;
		switch(typeID)
		{
			case 1://步兵
				keyName = "IDS_HEROTABLE_Type1";
				break;
			case 2://重甲步兵
				keyName = "IDS_HEROTABLE_Type2";
				break;
			case 3://猎手
				keyName = "IDS_HEROTABLE_Type3";
				break;
			case 4://狂暴猎手
				keyName = "IDS_HEROTABLE_Type4";
				break;
			case 5://刀盾兵
				keyName = "IDS_HEROTABLE_Type5";
				break;
			case 6://枪兵
				keyName = "IDS_HEROTABLE_Type6";
				break;
			case 7://重甲骑兵
				keyName = "IDS_HEROTABLE_Type7";
				break;
			case 8://狂暴骑兵
				keyName = "IDS_HEROTABLE_Type8";
				break;
			case 9://轻步兵
				keyName = "IDS_HEROTABLE_Type9";
				break;
			case 10://盾猎手
				keyName = "IDS_HEROTABLE_Type10";
				break;
		}
		return keyName;
	}

	public string fn_GetPoetryTypeKeyName(int Type, int Class)
	{
		// Class 1 and class 2 each have their own key, and every other class value uses the third
		// key. The localized hero type then replaces "xxx" in that template.
		string PoetryClassKeyName = Class == 1 ? "IDS_FRAMEINFO_HasPoetry1" : (Class == 2 ? "IDS_FRAMEINFO_HasPoetry2" : "IDS_FRAMEINFO_HasPoetry3");
		string PoetryTypeKeyName = Localization.Get(self.fn_GetHeroTypeKeyName(Type));
		return Localization.Get(PoetryClassKeyName).Replace("xxx", PoetryTypeKeyName);
	}

	/// <summary>
	/// 点击无操作按钮时打开的提示
	/// </summary>
	public void Click_NoAction()
	{
		// Shows a short localized notice through the dynamic info manager when a button has no
		// action.
		DnyamicInfoManager.self.fn_AddShowDnyInfo(Localization.Get("IDS_MAIN_NoAction"));
	}

	public enum BG_Mode
	{
		OFF = 0,
		FULL = 1,
		SMALL = 2,
		SMALLMIDDLE = 3,
	}

	public enum Info_Mode
	{
		OFF = 0,
		STANDARD = 1,
		DECORATE = 2,
		DECORATE_MONEY = 3,
		STANDARD_CENTER_NOTMONEY = 4,
		DECORATE_HERO_MONEY = 5,
	}

	/// <summary>
	/// Click_SwitchUIScene and Click_QuickEnterScene take these values as plain ints, so the
	/// numbers are part of what those int entry points accept.
	/// </summary>
	public enum SwitchedScene
	{
		C_Court = 0,
		D_Home = 1,
		G_Shop = 2,
		J_Match = 3,
		P_KeXiangJu = 4,
		M_Map = 5,
		A_MainCity = 6,
		B_HeroSetting = 7,
		E_Guide = 8,
		F_Friends = 9,
		H_Encounter = 10,
		I_Contend = 11,
		K_HeroInfo = 12,
		L_SoldierInfo = 13,
		N_PlayerInfo = 14,
		E_GuideMode = 15,
		I2_Contend_GJ = 16,
		O_Setting = 17,
		Q_EquipInfo = 18,
		T_Tutorial = 19,
		M_Illusory = 20,
		NONE = 21,
	}
}
