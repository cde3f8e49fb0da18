/*
 * Runs a hero roster panel with three tabs (heroes, soldiers, equipment) and an expanding detail
 * view for a single hero row. fn_Init caches layout sizes from the scene, initialises each list's
 * parameter component, selects the hero tab and hides the panel. Clicking a row's soldier or
 * equipment area starts IE_OpenExtend: scroll the row to the top, lift it out of the scroll view,
 * grow it, move the matching main list into List_Extend and slide that in. IE_CloseExtend undoes
 * these steps. The flags isMove, isExtendOpening and ExtendListIsOpen gate the public entry points
 * so these coroutines do not overlap. Drag highlights colour drop slots, and a press time recorded
 * in Update gates the info-opening handlers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class HeroConfig : MonoBehaviour
{
	/// <summary>
	/// Height a hero row grows by when the soldier extend opens; it is also added to List_Extend
	/// and main-list offsets in soldier mode, while equipment mode uses 0 in its place.
	/// </summary>
	const int con_ExtendY = 130;

	/// <summary>
	/// Assigned in fn_Init, so it is null until that runs.
	/// </summary>
	public static HeroConfig self;
	public UI_ShowMode UISwitchScript;

	[Header("RectTransformRef")]
	public RectTransform Scrooll_Hero;
	public RectTransform Scrooll_Soldier;
	public RectTransform Scrooll_SoldierWait;		/*待机Slot*/
	public RectTransform Scrooll_Equip;
	public RectTransform Scrooll_EquipWait;			/*待机Slot*/
	public RectTransform Label_Heros;
	public RectTransform Label_Soldiers;
    public RectTransform Label_Equips;
	public RectTransform Label_Soldiers_Close;		/*折叠状态可拖动*/
	public RectTransform Label_Equips_Close;		/*折叠状态可拖动*/
	public RectTransform List_Heros;
	public RectTransform List_Soldiers;
	public RectTransform List_Equips;
	public RectTransform List_Extend;
	public RectTransform TopFrame_Expand;
	public RectTransform List_Heros_Main;
	public RectTransform List_Soldiers_Main;
	public RectTransform List_Equips_Main;
	public RectTransform AlternateItem;
	public Image TouchObstacle;
	public RectTransform Lists;

	public Sprite LabSpriteHigh;
	public Sprite LabSpriteDark;

	KBEngine.Avatar AVATAR;
	/// <summary>
	/// Seconds allowed between the last press recorded by Update and an info-button call for that
	/// call to count as a click.
	/// </summary>
	[HideInInspector]public float ClickTimeRange = 0.3f;

	/// <summary>
	/// 1 = heroes, 2 = soldiers, 3 = equipment; it starts at 0, so the first
	/// fn_ClickCurrentLabel(1) from fn_Init always passes the change check.
	/// </summary>
	int CurrentLabel;
	/// <summary>
	/// All the con_ fields and ItemHeight are read once in fn_Init and used as rest positions and
	/// sizes that the open/close animations return to.
	/// </summary>
	int con_LabelLocalPosY;
	int con_OutHeight;
	int con_SE_MainListHeight;
	float con_MainHeroListSizeY;
	int ItemHeight;
	int con_TitelHeight;

	public AnimationCurve SlowCurve;
	//---------------------------------
	int CurHeroListId;
	/*****扩展点击*****/
	public RectTransform CurRectItem;
	public int CurHeroID;
	Button CurSlot_Button;
	Button CurEquip_Button;
	/// <summary>
	/// true for the soldier extend, false for equipment; set in IE_OpenExtend and read again by the
	/// close path and fn_SetUIDragOn.
	/// </summary>
	bool SoldierOrEquip;
	/******************/
	public bool ExtendListIsOpen;
	/// <summary>
	/// true while an open or close coroutine runs; tab switching is refused during that time.
	/// </summary>
	bool isExtendOpening;

	float ClickTolerance_Time;  //防穿透
	MainSound SoundScript;
	EventSystem EvtSys;

	/// <summary>
	/// Set only by fn_MoveToTop for the length of a scroll; public entry points return early while
	/// it is set.
	/// </summary>
	public bool isMove;
	
	void Start ()
	{
		
	}

	/// <summary>
	/// Must run before any other public method, since it assigns AVATAR, self and every cached
	/// size. AVATAR is left unset if UI.inst is missing.
	/// </summary>
	public void fn_Init ()
	{
		self = this;
		if (UI.inst)
		{
			AVATAR = UI.inst.AVATAR;
		}

		Hero_SetParament HeroParam = List_Heros_Main.GetComponent<Hero_SetParament>();
		ItemHeight = (int)HeroParam.Ref_ItemCell.GetComponent<RectTransform>().sizeDelta.y;
		con_SE_MainListHeight = (int)List_Soldiers_Main.sizeDelta.y;
		con_MainHeroListSizeY = List_Heros_Main.sizeDelta.y;		

		SoundScript = Camera.main.gameObject.GetComponent<MainSound>();
		EvtSys = EventSystem.current;
		List_Soldiers.gameObject.SetActive(false);
		List_Equips.gameObject.SetActive(false);
		// Runs before the con_ values below are read; it is safe because ExtendListIsOpen is still
		// false, so no close path uses them.
		fn_ClickCurrentLabel(1);
        gameObject.SetActive(false);
		#region OnApplicationPause
		// Called after the panel is deactivated; calling methods directly on the components still
		// works while their object is inactive.
		List_Heros_Main.GetComponent<Hero_SetParament>().fn_SetInitParament();
		List_Heros.FindChild("List_Waiting").GetComponent<StayHero_SetParament>().fn_SetInitParament();
		List_Soldiers_Main.GetComponent<Soldier_SetParament>().fn_SetInitParament();
		List_Soldiers.FindChild("List_Waiting").GetComponent<StaySoldier_SetParament>().fn_SetInitParament();
		List_Equips_Main.GetComponent<Equip_SetParament>().fn_SetInitParament();
		List_Equips.FindChild("List_Waiting").GetComponent<StayEquip_SetParament>().fn_SetInitParament();
		#endregion
		
		// Rest Y of the soldier label; it serves as the base for whichever label fn_ExtendItem
		// shifts, equipment included.
		con_LabelLocalPosY = (int)Label_Soldiers.anchoredPosition.y;
		con_OutHeight = (int)List_Heros.sizeDelta.y;
		con_TitelHeight = (int)TopFrame_Expand.sizeDelta.y;
	}
	
	#region 扩展列表 对应Item打开或关闭
	//Open/Up
	public void fn_ClickCurrentLabel (int LabelValue)
	{
		if (isMove)
			return;

		// Reselecting the active tab, or switching while an extend is animating, does nothing.
		if (CurrentLabel != LabelValue && !isExtendOpening)
		{
			// StartCoroutine cannot run on an inactive object, hence the activeSelf check. The
			// close runs in parallel, so the tab switch below does not wait for it.
			if (gameObject.activeSelf && ExtendListIsOpen)
			{
				StartCoroutine(IE_CloseExtend(true,true));
			}

			CurrentLabel = LabelValue;

			switch (LabelValue)
			{
				case 1:
					// Sibling index 2 sets the shown list's draw order among its siblings.
					List_Heros.SetSiblingIndex(2);
					List_Heros.gameObject.SetActive(true);
                    List_Soldiers.gameObject.SetActive(false);
                    List_Equips.gameObject.SetActive(false);

                    Label_Heros.GetComponent<Image>().sprite = LabSpriteHigh;
					Label_Soldiers.GetComponent<Image>().sprite = LabSpriteDark;
					Label_Equips.GetComponent<Image>().sprite = LabSpriteDark;

                    Label_Heros.GetChild(0).GetComponent<CanvasGroup>().alpha = 1f;
                    Label_Soldiers.GetChild(0).GetComponent<CanvasGroup>().alpha = 0.2f;
                    Label_Equips.GetChild(0).GetComponent<CanvasGroup>().alpha = 0.2f;

					fn_SetUIDragOn (Scrooll_Hero, true);
					break;
				case 2:
					List_Soldiers.SetSiblingIndex(2);
                    List_Heros.gameObject.SetActive(false);
                    List_Soldiers.gameObject.SetActive(true);
                    List_Equips.gameObject.SetActive(false);

					Label_Heros.GetComponent<Image>().sprite = LabSpriteDark;
					Label_Soldiers.GetComponent<Image>().sprite = LabSpriteHigh;
					Label_Equips.GetComponent<Image>().sprite = LabSpriteDark;

                    Label_Heros.GetChild(0).GetComponent<CanvasGroup>().alpha = 0.2f;
                    Label_Soldiers.GetChild(0).GetComponent<CanvasGroup>().alpha = 1f;
                    Label_Equips.GetChild(0).GetComponent<CanvasGroup>().alpha = 0.2f;

                    // Soldier and equipment icons stay non-draggable until an extend for them
                    // opens.
                    fn_SetUIDragOn(Scrooll_Soldier, false);
					fn_SetUIDragOn(Scrooll_SoldierWait, false);
					break;
				case 3:
					List_Equips.SetSiblingIndex(2);
                    List_Heros.gameObject.SetActive(false);
                    List_Soldiers.gameObject.SetActive(false);
                    List_Equips.gameObject.SetActive(true);

					Label_Heros.GetComponent<Image>().sprite = LabSpriteDark;
					Label_Soldiers.GetComponent<Image>().sprite = LabSpriteDark;
					Label_Equips.GetComponent<Image>().sprite = LabSpriteHigh;

                    Label_Heros.GetChild(0).GetComponent<CanvasGroup>().alpha = 0.2f;
                    Label_Soldiers.GetChild(0).GetComponent<CanvasGroup>().alpha = 0.2f;
                    Label_Equips.GetChild(0).GetComponent<CanvasGroup>().alpha = 1f;

                    fn_SetUIDragOn(Scrooll_Equip, false);
                    fn_SetUIDragOn(Scrooll_EquipWait, false);
                    break;
			}
		}
	}
	
	/// <summary>
	/// Shows the panel, snaps any open extend shut without the slide animation, and can jump the
	/// hero list to the avatar's current hero.
	/// </summary>
	public void fn_Open (bool goCurHero)
	{
		if (isMove)
			return;

		gameObject.SetActive(true);
		Debug.Log("CurUseHeroID:"+AVATAR.CurHeroID_Base + "  goCurHero:"+goCurHero+"  ExtendListIsOpen:"+ExtendListIsOpen);

		if (ExtendListIsOpen)
		{
			StartCoroutine(IE_CloseExtend(false, false));
			// Cleared here right away, before the close coroutine clears it itself at its end.
			ExtendListIsOpen = false;
		}

		// The jump happens only when the hero tab is the one showing.
		if (goCurHero && List_Heros.gameObject.activeSelf)
		{
			int HeroPos = AVATAR.fn_GetListPosID_Hero(AVATAR.CurHeroID_Base);
			fn_GotoHeroPos(HeroPos,false);
		}
	}

	public void fn_GotoHeroPos (int heroPos,bool move=true)
	{
		// Scroll limit is total rows times row height minus the visible height; with fewer than 4
		// heroes it is 0. Example: ItemHeight 100, 10 heroes, visible 350 gives maxPos 650, and
		// heroPos 8 (800) clamps to 650.
		int maxPos = AVATAR.List_Hero.Count >= 4 ? AVATAR.List_Hero.Count*ItemHeight - (int)con_MainHeroListSizeY : 0;
		int lastPos =Mathf.Clamp(heroPos*ItemHeight,0,maxPos);

		Debug.Log("heroPos:"+heroPos +"  maxPos:"+maxPos+"  lastPos:"+lastPos);
		StartCoroutine(fn_MoveToTop (lastPos,move));
	}
		
	/// <summary>
	/// Scrolls Scrooll_Hero to DestPos. If a scroll is already running, it exits at once without
	/// moving, so a caller that yields on it resumes immediately.
	/// </summary>
	public IEnumerator fn_MoveToTop (int DestPos,bool move=true)
	{
		if (isMove)
			yield break;

		isMove = true;
		float CurPos = Scrooll_Hero.anchoredPosition.y;

		if (move)
		{
			// Speed factor is distance/150 clamped to 1..2, so the step is 650 to 1300 units/s.
			// Example: 600 away gives 4, clamped to 2, so about 0.46 s.
			float Speed = Mathf.Clamp (Mathf.Abs(DestPos - CurPos)/150, 1f,2f);

			while (CurPos != DestPos)
			{
				CurPos = Mathf.MoveTowards(CurPos, DestPos, Time.deltaTime * 650f*Speed);
				Scrooll_Hero.anchoredPosition = new Vector2(0, CurPos);
				yield return null;
			}
		}
		//第一次用UI不再闪烁
		else
		{
			yield return null;
			// The snap waits one frame and is skipped until AVATAR reports the new-player guide as
			// done.
			if (AVATAR.isDoneNewGuide())
				Scrooll_Hero.anchoredPosition = new Vector2(0, DestPos);
		}

		isMove = false;
	}
	
	/// <summary>
	/// Tweens Value from InitValue to DestValue at 600 units/s. Rata = Value/130 feeds SlowCurve to
	/// slide the slot row from x 30 to 0 and scale it from 0.5 to 1. Example: Value 65 gives Rata
	/// 0.5 and a row height of ItemHeight+65. Only soldier mode grows the row and pushes and
	/// shrinks the hero main list; both modes lower the active label by Value.
	/// </summary>
	public IEnumerator fn_ExtendItem (int InitValue, int DestValue, float LabelOffset)
	{
		RectTransform Slot_Parent =  CurRectItem.FindChild("Soldiers_Bottom").GetComponent<RectTransform>();
		RectTransform CurLabel = SoldierOrEquip ? Label_Soldiers : Label_Equips;
		float Value = InitValue;

		while (Value != DestValue)
		{
			float DeltaValue = Time.deltaTime*600;
			Value = Mathf.MoveTowards (Value, DestValue, DeltaValue);
			float Rata = Value/con_ExtendY;

			if (SoldierOrEquip)
			{
				CurRectItem.sizeDelta = new Vector2 (CurRectItem.sizeDelta.x,Value+ItemHeight);
				Slot_Parent.anchoredPosition = new Vector2 (Mathf.Lerp(30,0,SlowCurve.Evaluate(Rata)),Slot_Parent.anchoredPosition.y);
				Slot_Parent.localScale = Mathf.Lerp(0.5f,1,SlowCurve.Evaluate(Rata))*Vector3.one;
				List_Heros_Main.anchoredPosition = new Vector2 (0,-Value );
				List_Heros_Main.sizeDelta = new Vector2 (List_Heros_Main.sizeDelta.x, con_MainHeroListSizeY - Value);
			}
			CurLabel.anchoredPosition = new Vector2 (CurLabel.anchoredPosition.x, con_LabelLocalPosY - Value );
			yield return null;
		}
	}
	
	/// <summary>
	/// Slides List_Extend at 2000 units/s. The blocker alpha is Lerp(0, 0.6, rata*3), where rata is
	/// the fraction of the start distance already covered from 0. Lerp clamps, so opening reaches
	/// full 0.6 after a third of the travel. A zero distance skips the loop entirely.
	/// </summary>
	public IEnumerator fn_MoveExtendList (float DestPos, bool OpenList)
	{
		float CurPos = List_Extend.anchoredPosition.y;
		float Distance = Mathf.Abs(DestPos - CurPos);

		while (CurPos != DestPos)
		{
			float DeltaValue = Time.deltaTime*2000;
			CurPos = Mathf.MoveTowards(CurPos, DestPos, DeltaValue);
			List_Extend.anchoredPosition = new Vector2(0, CurPos);

			float rata = 1f - CurPos/ Distance ;
			TouchObstacle.color = new Color (0,0,0, Mathf.Lerp (0,0.6f,rata*3));
			yield return null;
		}
	}
	
	/// <summary>
	/// Opening moves the soldier or equipment main list into List_Extend, below the title and the
	/// lifted row. Example: con_OutHeight 800, ItemHeight 100, title 60 in soldier mode gives list
	/// y -290 and height 510, with List_Extend starting at y 570. Closing returns the list to its
	/// tab and hides List_Extend.
	/// </summary>
	void fn_ResetMainList (bool OpenOrClose)
	{
		RectTransform Scrooll_Parent;
		float offsetY =SoldierOrEquip ? con_ExtendY : 0;
		RectTransform WaitingList = SoldierOrEquip ? List_Soldiers_Main : List_Equips_Main;

		if (OpenOrClose)
		{
			WaitingList.SetParent (List_Extend);
			// Kept as first child so the frame and the close labels draw above it.
			WaitingList.SetAsFirstSibling();
			WaitingList.anchoredPosition = new Vector2 (0, -(ItemHeight + offsetY + con_TitelHeight));
			float SetSizeY = con_OutHeight - ItemHeight - offsetY - con_TitelHeight;
			WaitingList.sizeDelta = new Vector2 (WaitingList.sizeDelta.x, SetSizeY);
			Scrooll_Parent = WaitingList.FindChild("Scrooll_Parent").GetComponent<RectTransform>();
			Scrooll_Parent.anchoredPosition = new Vector2 (0, 0);
			
			if (SoldierOrEquip)
			{
				List_Soldiers_Main.GetComponent<Soldier_SetParament>().fn_ScroollPos();
			}
			else
			{
				List_Equips_Main.GetComponent<Equip_SetParament>().fn_ScroollPos();
			}

			List_Extend.gameObject.SetActive(true);

			List_Extend.anchoredPosition = new Vector2 (0, con_OutHeight - ItemHeight - offsetY );
			List_Extend.sizeDelta = new Vector2 (List_Extend.sizeDelta.x, con_OutHeight);
			TopFrame_Expand.anchoredPosition = new Vector2 (0, WaitingList.anchoredPosition.y);
		
			if (SoldierOrEquip)
			{
				Label_Soldiers_Close.gameObject.SetActive(true);
				Label_Equips_Close.gameObject.SetActive(false);
			}
			else
			{
				Label_Soldiers_Close.gameObject.SetActive(false);
				Label_Equips_Close.gameObject.SetActive(true);
			}
		}
		else
		{
			if (SoldierOrEquip)
			{
				WaitingList.SetParent(List_Soldiers);
				Label_Soldiers_Close.gameObject.SetActive(false);
			}
			else
			{
				WaitingList.SetParent(List_Equips);
				Label_Equips_Close.gameObject.SetActive(false);
			}
			WaitingList.SetAsFirstSibling();			
			WaitingList.anchoredPosition = new Vector2 (0,0);
			// The soldier main list's original height is restored to whichever list is being
			// returned, equipment included.
			WaitingList.sizeDelta = new Vector2 (WaitingList.sizeDelta.x, con_SE_MainListHeight);
			List_Extend.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// true swaps the row for AlternateItem at the same sibling index and position, then reparents
	/// the row under the panel's first child so it can grow outside the scroll view. false puts the
	/// row back at the placeholder's index and recomputes its y from CurHeroListId.
	/// </summary>
	void fn_CurItem_BreakOrLink (bool BreakOrLink)
	{
		CurRectItem.GetComponent<Image>().enabled = BreakOrLink;

		if (BreakOrLink)
		{
			AlternateItem.SetParent(Scrooll_Hero);
			// The index is read while the row is still in Scrooll_Hero, which is why the
			// placeholder is placed before the row moves.
			AlternateItem.SetSiblingIndex(CurRectItem.GetSiblingIndex());
			AlternateItem.position = CurRectItem.position;
			CurRectItem.SetParent(transform.GetChild(0));
		}
		else
		{
			CurRectItem.SetParent(Scrooll_Hero);
			CurRectItem.SetSiblingIndex(AlternateItem.GetSiblingIndex());
			AlternateItem.SetParent(transform.GetChild(0));
			CurRectItem.anchoredPosition = new Vector2 (0, - ItemHeight*CurHeroListId);
		}
	}

	//显示边狂
	void fn_SetUIDragOn (RectTransform ParentRect, bool Enable)
	{
		// Toggles Icon_Drag on each child that has one. When SoldierOrEquip is false (as it is
		// after an equipment extend), enabling skips items whose Item_Parament marks isUseItem.
		for (int i= 0;i<ParentRect.childCount;i++)
		{
			Transform Sub_Item = ParentRect.GetChild(i);
			if (Sub_Item && Sub_Item.GetComponentInChildren<Icon_Drag>())
			{
				bool isEnable = Enable;

				if (!SoldierOrEquip)
				{
					if (Enable)
					{
						if (Sub_Item.GetComponent<Item_Parament>().isUseItem)
						{
							isEnable = false;
						}
					}
				}

				Sub_Item.GetComponentInChildren<Icon_Drag>().enabled = isEnable;
			}
		}
	}
	
	/// <summary>
	/// Depends on CurSlot_Button and CurEquip_Button, which are assigned in IE_OpenExtend.
	/// </summary>
	void fn_SetCurIconEnable (bool OnOff)
	{
		Icon_Drag DragIcon = CurRectItem.GetComponentInChildren<Icon_Drag>();
		DragIcon.enabled = OnOff;
		DragIcon.GetComponent<Button>().enabled = OnOff;
		CurSlot_Button.enabled = OnOff ;
		CurEquip_Button.enabled = OnOff ;
	}

	/// <summary>
	/// Soldier mode makes the slot icons draggable and leaves the equip button clickable but not
	/// draggable; equipment mode does the opposite.
	/// </summary>
	void fn_SetButtonInvertEnable ()
	{
		if (SoldierOrEquip)
		{
			for (int i=0; i<Sub_GetSoldierSlotCount(CurSlot_Button.transform); i++)
			{
				CurSlot_Button.transform.GetChild(i).GetComponent<Icon_Drag>().enabled = true;;
			}

			CurEquip_Button.enabled = true;
			CurEquip_Button.GetComponent<Icon_Drag>().enabled = false;
		}
		else
		{
			CurSlot_Button.enabled = true;
			CurEquip_Button.GetComponent<Icon_Drag>().enabled = true;

			for (int i=0; i<Sub_GetSoldierSlotCount(CurSlot_Button.transform); i++)
			{
				CurSlot_Button.transform.GetChild(i).GetComponent<Icon_Drag>().enabled = false;
			}
		}
	}

	void fn_CloseAllIconDrag ()
	{
		// All drags on the row are turned off before the close animation starts.
		CurEquip_Button.GetComponent<Icon_Drag>().enabled = false;
		for (int i=0; i<Sub_GetSoldierSlotCount(CurSlot_Button.transform); i++)
		{
			CurSlot_Button.transform.GetChild(i).GetComponent<Icon_Drag>().enabled = false;
		}
	}
	//Parent config button click
	public void Click_OpenExtend (bool Soldier_Equip)
	{
		// Finds the row from the selected UI object. A soldier button's parent is the row; an
		// equipment button sits one level deeper, matching the Equip/Equip_Icon path, so its
		// grandparent is taken.
		if (isMove)
			return;

		//在ListLab状态下点列表会打开对应Extend
		Transform hitGo = EvtSys.currentSelectedGameObject.transform.parent;
		//点下方Lab
		if(!Soldier_Equip)
		{
			hitGo = hitGo.parent;
		}

		CurRectItem =hitGo.GetComponent<RectTransform>();
		CurHeroID = CurRectItem.GetComponent<Item_Parament>().ItemID;

		StartCoroutine(IE_OpenExtend(Soldier_Equip));
	}
	
	/// <summary>
	/// Order matters: close any open extend first, scroll the row to the top, detach it, grow it,
	/// then attach and slide the list. CurRectItem must be set beforehand, as Click_OpenExtend
	/// does.
	/// </summary>
	public IEnumerator IE_OpenExtend (bool Soldier_Equip)
	{
		if (ExtendListIsOpen)
			yield return StartCoroutine(IE_CloseExtend(false, true));

		SoldierOrEquip = Soldier_Equip;
		ExtendListIsOpen = true;
		isExtendOpening = true;

		Hero_SetParament.self.fn_SetCurRectItem (CurRectItem);
		CurSlot_Button = CurRectItem.FindChild("Soldiers_Bottom").GetComponent<Button>();
		CurEquip_Button = CurRectItem.FindChild("Equip/Equip_Icon").GetComponent<Button>();

		fn_SetCurIconEnable(false);

		// The row's list index sets both the scroll target and the y used when the row is relinked
		// on close.
		CurHeroListId = AVATAR.fn_GetListPosID_Hero(CurRectItem.GetComponent<Item_Parament>().ItemID);

		// The blocker is shown fully transparent; fn_MoveExtendList fades it in.
		TouchObstacle.gameObject.SetActive(true);
		TouchObstacle.color = Color.clear;

		yield return StartCoroutine(fn_MoveToTop (CurHeroListId*ItemHeight));
		fn_CurItem_BreakOrLink (true);

		SoundScript.fn_PlayEffectSound(SoundScript.Sound_ListOpen);
		yield return StartCoroutine (fn_ExtendItem (0, con_ExtendY, -100));
		
		fn_ResetMainList (true);
		yield return StartCoroutine (fn_MoveExtendList(0, true)) ;
		
		// Hidden only after the slide has finished covering it.
		List_Heros.gameObject.SetActive(false);
		
		fn_SetButtonInvertEnable ();
		fn_SetUIDragOn (SoldierOrEquip? Scrooll_Soldier : Scrooll_Equip, true);

		isExtendOpening = false;
		//开始第三小节介绍英雄 点击装备
		UISwitchScript.fn_StartNewGuide();
	}
	
	/// <summary>
	/// The isMove parameter hides the field of the same name. When it is true the close is
	/// animated, and isSwitchExtend also lifts the row by one height. When it is false the closed
	/// layout is set at once; the final scroll still animates.
	/// </summary>
	public IEnumerator IE_CloseExtend (bool isSwitchExtend,bool isMove=true)
	{
		isExtendOpening=true;

		CurSlot_Button.enabled = false;
		CurEquip_Button.enabled = false;

		fn_CloseAllIconDrag ();

		List_Heros.gameObject.SetActive (true);

		// Same start position that fn_ResetMainList gives List_Extend on open, so the slide
		// mirrors the opening.
		float DestPos = con_OutHeight - ItemHeight - (SoldierOrEquip ? con_ExtendY : 0);

		if (isMove)
		{
			SoundScript.fn_PlayEffectSound(SoundScript.Sound_ListClose);

			yield return StartCoroutine (fn_MoveExtendList(DestPos, false));
			fn_ResetMainList (false);
			yield return StartCoroutine (fn_ExtendItem (con_ExtendY, 0, 100));
			if (isSwitchExtend)
				yield return StartCoroutine (IE_MoveCurRect());
		}
		else
		{
			List_Extend.anchoredPosition = new Vector2 (0, DestPos);
			fn_ResetMainList (false);

			RectTransform Slot_Parent =  CurRectItem.FindChild("Soldiers_Bottom").GetComponent<RectTransform>();
			if (SoldierOrEquip)
			{
				CurRectItem.sizeDelta = new Vector2 (CurRectItem.sizeDelta.x,ItemHeight);
				Slot_Parent.anchoredPosition = new Vector2 (30,Slot_Parent.anchoredPosition.y);
				Slot_Parent.localScale =0.5f*Vector3.one;
			}
			List_Heros_Main.anchoredPosition = new Vector2 (0,0 );
			List_Heros_Main.sizeDelta = new Vector2 (List_Heros_Main.sizeDelta.x, con_MainHeroListSizeY);

			RectTransform CurLabel = SoldierOrEquip ? Label_Soldiers : Label_Equips;
			CurLabel.anchoredPosition = new Vector2 (CurLabel.anchoredPosition.x, con_LabelLocalPosY );	
		}

		fn_CurItem_BreakOrLink (false);
        //Item数值不刷新 暂显示设置
        Hero_SetParament.self.fn_RefurbishItems();

		// Largest valid scroll offset. Example: content 1000, visible 350 gives 650, so the target
		// is min(index*ItemHeight, 650).
		float MaxPos = Scrooll_Hero.sizeDelta.y > con_MainHeroListSizeY ? Scrooll_Hero.sizeDelta.y - con_MainHeroListSizeY : 0;

		int lastPos = Mathf.Min(CurHeroListId*ItemHeight,(int) MaxPos);
		yield return StartCoroutine(fn_MoveToTop(lastPos,true));

		// If the list ends up scrolled past the limit, the content height grows to scroll position
		// plus visible height, so the row is not pulled back.
		if (Scrooll_Hero.anchoredPosition.y > MaxPos)
		{
			Scrooll_Hero.sizeDelta = new Vector2(Scrooll_Hero.sizeDelta.x, Scrooll_Hero.anchoredPosition.y + List_Heros_Main.sizeDelta.y);
		}
			
		fn_SetCurIconEnable(true);
		TouchObstacle.gameObject.SetActive(false);
		ExtendListIsOpen = false;
		isExtendOpening=false;
	}

	/// <summary>
	/// Moves the row under Lists and slides it up by one ItemHeight at 500 units/s.
	/// </summary>
	IEnumerator IE_MoveCurRect ()
	{
		CurRectItem.SetParent(Lists); 
		float CurPos = CurRectItem.anchoredPosition.y;
		float DestPos = CurPos + ItemHeight;

		while (CurPos != DestPos)
		{
			CurPos = Mathf.MoveTowards(CurPos, DestPos, Time.deltaTime * 500f);
			CurRectItem.anchoredPosition = new Vector2(0, CurPos);
			yield return null;
		}
		yield return null;
	}

	/// <summary>
	/// Parameterless wrapper, so a UI event can start an animated close.
	/// </summary>
	public void IE_fn_CloseExtend ()
	{
		StartCoroutine(IE_CloseExtend(false, true));
	}
	#endregion

	public void fn_LimitScroollMax()
	{
		
	}

	private int fn_GetHeroLevel ()
	{
		return AVATAR.fn_GetListInfo_Hero(CurHeroID)["Level"];
	}

	/// <summary>
	/// Slot count is 4 when the hero's ability of type 3 is 0, otherwise 5. A soldier the hero
	/// already holds disables every slot. Class 1 enables all slots. Class 2 disables slots 0-1,
	/// and all slots when its class exceeds the hero's power. Class 3 also disables on class above
	/// power, and otherwise depends on the hero's EquipID being 30 and on fn_HasMidSoldier.
	/// </summary>
	public void fn_ShowSoldierSlotLight (bool OnOff, int PickTypeID=0)		//在拖动的过程中，亮起当前格子
	{
		Transform Soldiers_Bottom = CurRectItem.Find("Soldiers_Bottom");

		if (OnOff)
		{
			int Clas = int.Parse(JSonLoader.self.GetTableInfo(JSonLoader.self.HeroSoldierList, PickTypeID, "class").ToString()); 	//兵种Class

			bool inLib = AVATAR.fn_GetSoldier_InLib(CurHeroID,PickTypeID) > 0;
			bool isArcher = AVATAR.fn_GetListInfo_Hero(CurHeroID)["EquipID"] == 30;

			Dictionary<string, int> HeroDict = AVATAR.GetHeroInfoDict (CurHeroID);
			int HeroPower = HeroDict [AVATAR.GetAbilityName_ByType (2)];
			int SoldierMultiSlot = HeroDict [AVATAR.GetAbilityName_ByType (3)];
			// Example: class 2 at power 3 with 5 slots gives slots 0-1 disabled and 2-4 enabled.
			int CurSlotCount = SoldierMultiSlot == 0 ? 4 : 5;
			for (int i = 0; i < CurSlotCount; i++)
			{
				Image Light = Soldiers_Bottom.GetChild(i).FindChild("Slot_Light").GetComponent<Image>();
				Light.gameObject.SetActive(true);

				if (OnOff && (PickTypeID > 0))
				{
					if (inLib)
					{
						Light.sprite = GeneralResources.self.SlotLight_Disable;
					}
					else
					{
						// This result is overwritten by the class branches below for classes 1 to
						// 3.
						if(Clas <= HeroPower)
							Light.sprite = GeneralResources.self.SlotLight_Enable;
						else 
							Light.sprite = GeneralResources.self.SlotLight_Disable;

						if (Clas==1)
						{
							Light.sprite = GeneralResources.self.SlotLight_Enable;
						}
						else if (Clas==2)
						{
							if (i < 2 || Clas > HeroPower)
								Light.sprite = GeneralResources.self.SlotLight_Disable;
							else
								Light.sprite = GeneralResources.self.SlotLight_Enable;
						}
						else if (Clas==3)
						{
							// && binds tighter than ||, so class above power disables every slot
							// in either case. When EquipID is not 30, slots 0-2 are disabled and
							// slot 3 is enabled only if fn_HasMidSoldier is true.
							if ( (!isArcher && (i<3||( i==3 && !AVATAR.fn_HasMidSoldier(CurHeroID) ))) || (isArcher && i<2 || Clas>HeroPower) )
								Light.sprite = GeneralResources.self.SlotLight_Disable;
							else
								Light.sprite = GeneralResources.self.SlotLight_Enable;
						}
					}
				}
			}
		}
		else
		{
			// Hiding always covers 5 slots, even when only 4 were lit.
			for (int i=0; i<Sub_GetSoldierSlotCount(Soldiers_Bottom); i++)
			{
				Soldiers_Bottom.GetChild(i).FindChild("Slot_Light").gameObject.SetActive(false);
			}
		}
	}

	public void fn_ShowEquipLight (bool OnOff, int PickEquipID=0)
	{
		Image Light = CurRectItem.Find("Equip/Slot_Light").GetComponent<Image>();
		Light.gameObject.SetActive(OnOff);
		if (OnOff && PickEquipID> 0)
		{
			// Required strength is the item's table strength divided by 3, rounded up. Example: 10
			// gives 3.33, so 4; a hero strength of 3 then shows the disabled light.
			int Strength = Mathf.CeilToInt(int.Parse(JSonLoader.self.GetTableInfo(JSonLoader.self.HeroEquipList, PickEquipID, "strength").ToString())/3f);
			Dictionary<string, int> HeroInfo = AVATAR.GetHeroInfoDict (CurHeroID);
			int HeroStrength = HeroInfo [AVATAR.GetAbilityName_ByType (1)];

			if (Strength > HeroStrength)
			{
				Light.sprite = GeneralResources.self.SlotLight_Disable;
			}	
			else
			{
				Light.sprite = GeneralResources.self.SlotLight_Enable;
			}
		}
	}

	int Sub_GetSoldierSlotCount (Transform Soldiers_Bottom)
	{
		// Returns 5 for any argument.
		return 5;
	}

	//------------------------------------扩展列表 结束
	bool InClickTimeRange ()
	{
		// Example: press at 10.00 s, call at 10.25 s gives 0.25 < 0.3, so it counts as a click.
		return ((Time.time - ClickTolerance_Time) < ClickTimeRange);
	}
	/// <summary>
	/// Opens the hero detail scene only once the guide is done, the click is quick, and the hero is
	/// found in the avatar's list.
	/// </summary>
	public void pb_OpenHeroInfo (int HeroId)
	{
		if (!AVATAR.isDoneNewGuide())
			return;

		Debug.Log("----------OpenHeroInfo: 暂未加入(配置)----------");
		if (InClickTimeRange())
		{
			
			HeroInfo HeroD = UISwitchScript.K_HeroData.GetComponent<HeroInfo>();
			int listPos = UI.inst.AVATAR.fn_GetListPosID_Hero(HeroId);

            if (listPos >= 0)
			{
				MainSound.self.fn_PlayEffectSound(MainSound.self.Sound_Dong);
				UISwitchScript.fn_SwitchUIScene(UI_ShowMode.SwitchedScene.K_HeroInfo);
				HeroD.fn_SetHeroInfo(HeroId);
			}
		}
	}

	/// <summary>
	/// Like pb_OpenHeroInfo but without the list check; the debug line logs even while the guide is
	/// unfinished.
	/// </summary>
	public void pb_OpenSoldierInfo(int SoldierId)
	{
		Debug.Log("----------OpenSoldierInfo: 暂未加入(配置)----------");

		if (!AVATAR.isDoneNewGuide())
			return;
		
		if (InClickTimeRange())
		{
			MainSound.self.fn_PlayEffectSound(MainSound.self.Sound_Dong);
			UISwitchScript.fn_SwitchUIScene(UI_ShowMode.SwitchedScene.L_SoldierInfo);
			UISwitchScript.fn_SoldierViewRender(SoldierId);
			UISwitchScript.L_SoldierData.GetComponent<SoldierInfo>().fn_SetSoldierInfo(SoldierId);
		}
	}

	private void Update()
	{
		// Records press time for InClickTimeRange; presses with more than one touch are ignored.
		if (Input.GetMouseButtonDown(0) && Input.touchCount<=1)
		{
			ClickTolerance_Time = Time.time;
		}
	}
}
