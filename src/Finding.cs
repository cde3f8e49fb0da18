/*
 * Runs the find-hero and find-equip sequence, plus the slide-out BGM panel. Click_Finding picks
 * door or box and the currency flag. IE_StartFinding then raises the masked frame and types a
 * prompt, and Sub_ShowRawGroup shows the 3D door or box and draws a lucky number. The player's
 * pick goes through fn_reqFindResult to the server, and the reply enters at respWaitingFinding.
 * IE_WaitingFinding then shows the butler line, plays the open animation and zooms in on the found
 * item. Deactivating Plane_Finding, as Click_Close does, ends any text still being typed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class Finding : MonoBehaviour 
{
	//key
	const string keyStr = "PaiBianText";
	/// <summary>
	/// Set only by fn_Init, not in Start, so it stays null until fn_Init is called.
	/// </summary>
	public static Finding self;
	public RectTransform Panel_FindHero;
	public RectTransform Panel_FindEquip;
	public AnimationCurve AnimCurve;
	public GameObject Plane_Finding;
	public GameObject Frame_Finding;
	public GameObject Img_Finding;
	//组1 - 
	public GameObject DoorUIGroup;
	public GameObject BoxUIGroup;
	private GameObject ButtonOpen;
	//组2 - 
	public GameObject LastButtons;
	public GameObject LastResult;
	//文字显示
	public Text Text_Title;
	public Text Text_Content;
	public Text Text_Tale;
	private GameObject ContentBottom;
	private GameObject PoetryIcon;
	//其他控件
	public UI_ShowMode UIScript;
	public HeroConfig ConfigScript;
	public MainSound SoundScript;
	//其他
	public GameObject DoorHierarchy;
	public GameObject BoxHierarchy;
	public Touch3DDoor DoorScript;
	public Touch3DBox BoxScript;
	private RawImage RawImg_Door;
	private RawImage RawImg_Box;
	public GameObject RenderCamera;
	/// <summary>
	/// Resting y of Frame_Finding, read once in Start. IE_StartFinding starts the frame 80 units
	/// below it.
	/// </summary>
	private float InitPosY;
	private bool WaitingEnd;	//流程：等待开锁过程的结束
	/// <summary>
	/// Ranges from 1 to 3, since Random.Range with int arguments excludes its upper bound. A pick
	/// equal to it counts as the lucky one in fn_reqFindResult.
	/// </summary>
	private int LuckRandom;	//幸运转盘数值
	private int TechID;		//选项类型
	private bool isHero_Equip;		//开门找武将 or 开箱找神器
	private int useGold_Copper;		//1:用金币找	0:铜钱找
	//diary input 
	public InputField inputField; 
	//BGM
	[Header("BGM")]
	public GameObject Button_BGM;
	public GameObject Panel_BGM;
	public RectTransform Panel_Scroll;

	/// <summary>
	/// Also used as the child index of LastResult to reveal, so the values 1 to 3 must match that
	/// hierarchy.
	/// </summary>
	private int FindResult = -1;	// 1:Hero 2:Gear 3:Scroll
	private int StrategyID;

	/// <summary>
	/// UI_ShowMode的main調用 - 
	/// </summary>
	public void fn_Init()
	{
		self = this;
	}
	
	void Start () 
	{
		//記錄初始位置-
		InitPosY = Frame_Finding.transform.localPosition.y;
		RawImg_Door = DoorScript.GetComponent<RawImage>();
		RawImg_Box = BoxScript.GetComponent<RawImage>();
		//params
		ContentBottom = Text_Content.transform.parent.gameObject;
		PoetryIcon = ContentBottom.transform.Find("PoetryIcon").gameObject;

		//get
		if(PlayerPrefs.GetString(keyStr) == string.Empty)
		{
			PlayerPrefs.SetString(keyStr, Localization.Get("IDS_INTERNAL_PaiBian"));

		}
		inputField.text = PlayerPrefs.GetString(keyStr);
		fn_SetDistortPara();

		StartCoroutine(IE_MoveFrameIn(true));
	}

	/// <summary>
	/// 从CSharp-Shader设置圆球扭曲参数
	/// </summary>
	void fn_SetDistortPara()
	{
		Img_Finding.GetComponent<Image>().material.SetFloat("_Distort", 0.4f);
	}


	//////////////////////////////////////
	#region BGM帧动画
	/// <summary>
	/// 暗盖淡入过程(遮暗部份拉伸)
	/// </summary>
	public IEnumerator IE_MoveFrameIn(bool isDelay = false)
	{
		// The BGM panel is hidden while the two find panels slide back from ±550 to ±155.
		// Button_BGM appears only once they arrive.
		Panel_BGM.SetActive(false);

	    float initX = 550;
	    Panel_FindHero.anchoredPosition = new Vector2(-initX, Panel_FindHero.anchoredPosition.y);
	    Panel_FindEquip.anchoredPosition = new Vector2(initX, Panel_FindEquip.anchoredPosition.y);

		if(isDelay)
		yield return new WaitForSeconds(0.5f);
	    
	    float delay = 0;
		while(delay < 1)
		{
			//Delay慢慢增加，但轨迹过程为曲线
			delay = Mathf.MoveTowards(delay, 1, Time.deltaTime * 1.2f);
			//对起始与目标差补 - 
			float PosX =  Mathf.Lerp(initX, 155, AnimCurve.Evaluate(delay));
			//赋予具体位置变数，并赋予增幅 - 
			Panel_FindHero.anchoredPosition = new Vector2(-PosX, Panel_FindHero.anchoredPosition.y);
			Panel_FindEquip.anchoredPosition = new Vector2(PosX, Panel_FindEquip.anchoredPosition.y);
			
			yield return null;
		}

		Button_BGM.SetActive(true);
	}

	/// <summary>
	/// BGM选择区域淡出
	/// </summary>
	public IEnumerator IE_MoveFrameOut()
	{
		Button_BGM.SetActive(false);
	    float initX = 155;
	    Panel_FindHero.anchoredPosition = new Vector2(-initX, Panel_FindHero.anchoredPosition.y);
	    Panel_FindEquip.anchoredPosition = new Vector2(initX, Panel_FindEquip.anchoredPosition.y);
	    
	    float delay = 0;
		while(delay < 1)
		{
			delay = Mathf.MoveTowards(delay, 1, Time.deltaTime * 2f);
			// Squared progress eases in: halfway through the 0.5 s slide, PosX is 155 + 395 * 0.25
			// ≈ 254.
			float PosX =  Mathf.Lerp(initX, 550, Mathf.Pow(delay, 2));

			Panel_FindHero.anchoredPosition = new Vector2(-PosX, Panel_FindHero.anchoredPosition.y);
			Panel_FindEquip.anchoredPosition = new Vector2(PosX, Panel_FindEquip.anchoredPosition.y);
			
			yield return null;
		}

		Panel_BGM.SetActive(true);
	}
	#endregion


	//操作
	/// <summary>
	/// 点击开始范围 - 
	/// </summary>
	public void Click_Finding(int VisitMode)
	{
		// Mode 2 is refused until the new-player guide is done.
		if(VisitMode == 2 && !UI.inst.AVATAR.isDoneNewGuide())
		{
			return;
		}

		UI_ShowMode.self.fn_CloseAllGuidePanels();

		// Values outside 1 to 4 leave isHero_Equip and useGold_Copper as the previous find set
		// them.
		switch (VisitMode)
		{
			//一次-门-武将
			case 1:
				 isHero_Equip = true;
				 useGold_Copper = 0;
				break;
			//十次-门-武将
			case 2:
				 isHero_Equip = true;
				 useGold_Copper = 1;
				break;
			//一次-箱-神器
			case 3:
				 isHero_Equip = false;
				 useGold_Copper = 0;
				break;
			//十次-箱-神器
			case 4:
				 isHero_Equip = false;
				 useGold_Copper = 1;
				break;
		}
		StartCoroutine(IE_StartFinding());
	}

	private IEnumerator IE_StartFinding()
	{
		//需取消的Button集中放前 - start

		//result部份先收起来 - 
		LastResult.SetActive(false);
		Text_Tale.transform.parent.gameObject.SetActive(false);
		//发现。。节点组件遮照组 - 
		Plane_Finding.SetActive(true);
		Text_Title.text = Localization.Get( isHero_Equip ?
		"IDS_INTERNAL_FindHero" : "IDS_INTERNAL_FindEquip");

		float MoveAmount = 80;
		float CurPosY = InitPosY - MoveAmount;
		Frame_Finding.transform.localPosition = new Vector3(0, CurPosY , 0);
		// Pointer input on the image stays off during the rise and is switched on only after it
		// ends.
		Img_Finding.GetComponent<Image>().raycastTarget = false;
		Img_Finding.SetActive(true);
		Text_Tale.gameObject.SetActive(false);
		ContentBottom.gameObject.SetActive(false);
		PoetryIcon.SetActive(false);
		//屏蔽两组UI
		DoorUIGroup.SetActive(false);
		BoxUIGroup.SetActive(false);
		//只留确定打开的一个按钮
		ButtonOpen = isHero_Equip ? 
		DoorUIGroup.transform.FindChild("Button_Open").gameObject :
		BoxUIGroup.transform.FindChild("Button_Open").gameObject;
		ButtonOpen.SetActive(true);
		ButtonOpen.GetComponent<Button>().interactable = true;
		LastButtons.SetActive(false);		
		fn_ShowViewButton(true);

		// IE_ZoomFindedItem turns on one of these children by FindResult, so all three are hidden
		// again before each new find.
		LastResult.transform.GetChild(1).gameObject.SetActive(false);
		LastResult.transform.GetChild(2).gameObject.SetActive(false);
		LastResult.transform.GetChild(3).gameObject.SetActive(false);
		//需取消的Button集中放前 - end

		StartCoroutine(SoundScript.IE_PlayBGM_Part());

		while(CurPosY < InitPosY)
		{
			CurPosY += Time.deltaTime * MoveAmount;
			if(CurPosY > InitPosY)
				CurPosY = InitPosY;
			// The frame rises 80 units at 80 units per second, so the rise takes one second. The
			// alpha tracks the distance left, e.g. 40 left gives 0.5.
			float alpha = 1 - (InitPosY - CurPosY) / MoveAmount;
			Img_Finding.GetComponent<Image>().material.SetColor("_MainColor", new Color(1, 1, 1, 1) * alpha);
			Frame_Finding.transform.localPosition = new Vector3(0, CurPosY , 0);
			yield return null;
		}

		//出现对话框底板
		ContentBottom.gameObject.SetActive(true);
		//浮现 - 逐字显示文字
		fn_Start1by1StringShow(Localization.Get(isHero_Equip ?
		"IDS_INTERNAL_FindText1A" 	//选好武将，将门撑开
		: "IDS_INTERNAL_FindText1B") //挑好神器，掀开宝箱
		);
		Img_Finding.GetComponent<Image>().raycastTarget = true;

		//若音效未播放完，直到可点下一步前，遮照不消失 - 
		WaitingEnd = false;
		while(SoundScript.isPlayingPart && !WaitingEnd)
		{
			yield return null;
		}
		Img_Finding.SetActive(false);

		//隐藏头部3D之遮照，显示动态组
		Sub_ShowRawGroup();
	}

	/// <summary>
	/// 对话框文字逐字显示
	/// </summary>
	IEnumerator IE_TextShow_OnebyOne(string AllString)
	{
		string CurString = string.Empty;
		// Adds one character every 0.04 s and stops early once Plane_Finding is inactive, as after
		// Click_Close.
		while(CurString.Length != AllString.Length && Plane_Finding.activeSelf)
		{
			CurString += AllString[CurString.Length];
			Text_Content.text = CurString;
			//音效
			if(CurString.Length < AllString.Length - 2)
			{
				SoundScript.fn_PlayEffectSound(SoundScript.Sound_DaDaFast, true);
			}
			yield return new WaitForSeconds(0.04f);
		}
	}


	//结果文字的逐字显示
	IEnumerator Anim_DnyTextShow(Text text, string AllString)
	{
		// Same typing loop as IE_TextShow_OnebyOne at twice the speed. It works on any Text and is
		// not stopped by fn_Start1by1StringShow.
		text.gameObject.SetActive(true);
		
		string CurString = string.Empty;
		while(CurString.Length != AllString.Length && Plane_Finding.activeSelf)
		{
			CurString += AllString[CurString.Length];
			text.text = CurString;
			//音效
			if(CurString.Length < AllString.Length - 2)
			{
				SoundScript.fn_PlayEffectSound(SoundScript.Sound_DaDaFast, true);
			}
			yield return new WaitForSeconds(0.02f);
		}
	}



	/// <summary>
	/// 显示-具体动态模拟物件
	/// </summary>
	void Sub_ShowRawGroup()
	{
		// The drawn number also picks which model variant the door or box shows.
		LuckRandom = Random.Range(1, 4);
		Debug.Log("LuckRandom:" + LuckRandom);
		if(isHero_Equip)
		{
			DoorScript.fn_ShowRandomModel(LuckRandom);
			RawImg_Door.color = Color.white;
			BoxHierarchy.SetActive(false);
			DoorHierarchy.SetActive(true);
			DoorUIGroup.SetActive(true);
			DoorScript.fn_ResetAnimation();
			fn_Start1by1StringShow(Localization.Get("IDS_INTERNAL_FindText2A"));
		}
		else
		{
			BoxScript.fn_ShowRandomModel(LuckRandom);
			RawImg_Box.color = Color.white;
			DoorHierarchy.SetActive(false);
			BoxHierarchy.SetActive(true);
			BoxUIGroup.SetActive(true);
			BoxScript.fn_ResetAnimation();
			fn_Start1by1StringShow(Localization.Get("IDS_INTERNAL_FindText2B"));
		}
		RenderCamera.SetActive(true);
	}

	/// <summary>
	/// 逐字显示
	/// </summary>
	void fn_Start1by1StringShow(string AllString)
	{
		// Stopping by name affects only coroutines started with the string overload. This ends the
		// previous prompt still typing into Text_Content before the new one starts, so both calls
		// must keep using the name.
		StopCoroutine("IE_TextShow_OnebyOne");
		StartCoroutine("IE_TextShow_OnebyOne", AllString);
	}



	/// <summary>
	/// 出现动态物品
	/// </summary>
	IEnumerator IE_FindResultShow(int hero_equip, int ResultType, int OtherID, bool hasHero)
	{

		// Default result height; a hero result lowers it to 93 below.
		LastResult.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 134);
		// Types 0 and 6 show no item: after 1.5 s the buttons appear without the view button. Type
		// 0 plays the fail music and the unopened animation, and type 6 plays only the success
		// music.
		if(ResultType == 0 || ResultType == 6)
		{
			yield return new WaitForSeconds(1.5f);
			LastButtons.SetActive(true);
			fn_ShowViewButton(false);

			if(ResultType == 0)
			{
				Text_Tale.transform.parent.gameObject.SetActive(false);
				SoundScript.fn_Play_BGM(SoundScript.BG_FindFail);
				yield return new WaitForSeconds(0.3f);
				StartCoroutine(IE_Nothing(hero_equip));
			}
			else
			{
				SoundScript.fn_Play_BGM(SoundScript.BG_FindSucceed);
			}
		}
		else if(ResultType == 2 || ResultType == 3)
		{
			Debug.Log("ResultType:" + ResultType + "  OtherID:" + OtherID);
			// Only type 3 keeps OtherID, as the strategy to jump to in Click_OpenHeroSetting; type
			// 2 clears it.
			StrategyID = ResultType == 3 ? OtherID : 0;
			fn_ShowViewButton(false);

			yield return StartCoroutine(IE_ZoomFindedItem(3));

		}
		else if(hero_equip == 1)			//主将
		{
			LastResult.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 93);

			//若已经有主将，不出现「查看详情」按钮，改为显示诗集图标
			fn_ShowViewButton(!hasHero);

			// OtherID is 1-based here, so hero 1 uses HeroIcon[0].
			yield return StartCoroutine(IE_ZoomFindedItem(1, 
			                                                 GeneralResources.self.HeroIcon[OtherID - 1]));
			Debug.Log("判断是否已有主将并显示诗集图标:" + hasHero);
			PoetryIcon.SetActive(hasHero);
		}
		else if(hero_equip == 2)			//神器
		{
			yield return StartCoroutine(IE_ZoomFindedItem(2, 
			GeneralResources.self.EquipIcon[OtherID - 1]));
		}
	}

	private void fn_ShowViewButton(bool show)
	{
		// Child 0 is the view-details button. Child 1 sits 100 to the right when that button shows
		// and is centred when it does not.
		LastButtons.transform.GetChild(0).gameObject.SetActive(show);
		LastButtons.transform.GetChild(1).localPosition = 
		show ? Vector3.right * 100 : Vector3.zero;
	}

	public IEnumerator IE_ZoomFindedItem(int findResult, Sprite sprite = null)
	{
		FindResult = findResult;

		//停一秒
		yield return new WaitForSeconds(1.0f);
		SoundScript.fn_Play_BGM(SoundScript.BG_FindSucceed);
		//放大动态特效
		LastResult.SetActive(true);
		Transform child = LastResult.transform.GetChild(FindResult);
		child.gameObject.SetActive(true);
		if(sprite != null)
		{
			child.FindChild("Sprite_Icon").GetComponent<Image>().sprite = sprite;
		}

		ParticleSystem PS = LastResult.transform.FindChild("PS_HolyRay").GetComponent<ParticleSystem>();
		// Stop before Play restarts the rays from the beginning, even if a previous run is still
		// emitting.
		PS.Stop();
		PS.Play();

		RectTransform rectLastResult = LastResult.GetComponent<RectTransform>();
		float posY = rectLastResult.anchoredPosition.y;
		float Delay = 0;
		while(Delay < 1)
		{
			// Delay grows 0.7 per second, about 1.43 s in all, and the scale is Delay squared. The
			// y offset sin(scale·π)·150 lifts the item by up to 150 at scale 0.5 and brings it
			// back near its start at 1.
			Delay += Time.deltaTime * 0.7f;
			float rata = Mathf.Clamp01(Mathf.Pow(Delay, 2));
			LastResult.transform.localScale = Vector3.one * rata;
			rectLastResult.anchoredPosition = new Vector2(0, posY + Mathf.Sin(rata * Mathf.PI) * 150);
			yield return null;
		}
		// The buttons and the new-player guide start only after the zoom ends.
		LastButtons.SetActive(true);

		//开启新手引导
		UI_ShowMode.self.fn_StartNewGuide();
	}



	//把结果发送出去的命令集中在一写法 - 
	public void fn_reqFindResult(int OpenMode)
	{
		//OpenMode == 幸運轉盤之號碼
		if(OpenMode == 0)
		{
			// OpenMode 0 yields TechID 0, the lucky number yields 1, and anything else yields 2.
			// With LuckRandom 2, picking 3 sends 2.
			TechID = 0;
		}
		else if(OpenMode == LuckRandom)
		{
			TechID = 1;
		}
		else
		{
			TechID = 2;
		}

		Debug.Log("isHero_Equip:" + isHero_Equip + "  TechID:" + TechID);
		//送出指定資料
		if(isHero_Equip)
		{
			UI.inst.AVATAR.reqVisitHero(useGold_Copper, TechID);

			// While guide step 1 is active, a hero find also moves the tutorial on to step 2.
			if(UI.inst.AVATAR.guide == 1)
			{
				UI.inst.AVATAR.reqSetTutorialID(2);
			}
		}
		else
		{
			UI.inst.AVATAR.reqVisitEquip(useGold_Copper, TechID);
		}

		//杂务，重设变数
		if(OpenMode == -1)
			TechID = -1;
	}


	public void respWaitingFinding(int hero_equip, int ResultType, int OtherID, string ResultText, bool hasHero = false)
	{
		Debug.Log("respWaitingFinding");
		// Entry point for the server reply; all the result steps run in IE_WaitingFinding.
		StartCoroutine(IE_WaitingFinding(hero_equip, ResultType, OtherID, ResultText, hasHero));
	}

	/// <summary>
	/// 找不到-执行开盒/开门动画，不开的
	/// </summary>
	private IEnumerator IE_Nothing(int hero_equip)
	{
		if(hero_equip == 1)
		{
			// Waits for the door or box animation with false, the value used for an empty find;
			// IE_WaitingFinding passes true.
			yield return StartCoroutine(DoorScript.Call_PlayAnimation(false));
		}
		else
		{
			yield return StartCoroutine(BoxScript.Call_PlayAnimation(false));
		}
	}

	/// <summary>
	/// 开启终于变色文字
	/// </summary>
	void fn_OpenText()
	{
		// TechID from fn_reqFindResult picks the butler line and its colour. The A keys are for
		// doors and the B keys for boxes.
		if(TechID == 0)
		{
			Text_Tale.text = Localization.Get(isHero_Equip ? "IDS_INTERNAL_ButlerNormalA" : 
			                                  "IDS_INTERNAL_ButlerNormalB"
			                                  );
			Text_Tale.color = Color.white;
		}
		else if(TechID == 1)
		{
			Text_Tale.text = Localization.Get(isHero_Equip ? "IDS_INTERNAL_ButlerHappyA" : 
			                                  "IDS_INTERNAL_ButlerHappyB"
			                                  );
			Text_Tale.color = new Color(0.58f, 1f, 0.5f);
		}
		else if(TechID == 2)
		{
			Text_Tale.text = Localization.Get(isHero_Equip ? "IDS_INTERNAL_ButlerCoolA" : 
			                                  "IDS_INTERNAL_ButlerCoolB"
			                                  );
			Text_Tale.color = new Color(0.5f, 0.7f, 0.9f);
		}
		else if(TechID == -1)
		{
			Text_Tale.text = Localization.Get(isHero_Equip ? "IDS_INTERNAL_ButlerAngryA" : 
			                                  "IDS_INTERNAL_ButlerAngryB"
			                                  );
			Text_Tale.color = new Color(0.9f, 0.32f, 0.32f);
		}
		
		Text_Tale.transform.parent.gameObject.SetActive(true);
		Text_Tale.gameObject.SetActive(true);
		// The full text is already set, so this retypes it from empty.
		StartCoroutine(Anim_DnyTextShow(Text_Tale, Text_Tale.text));
	}

	/// <summary>
	/// 与服务器交互的答案- 、
	/// </summary>
	private IEnumerator IE_WaitingFinding(int hero_equip, int ResultType, int OtherID, string ResultText, bool hasHero)
	{
		// The open button is disabled first so it cannot be pressed again while the reply plays
		// out.
		ButtonOpen.GetComponent<Button>().interactable = false;
		yield return new WaitForSeconds(0.2f);
		//浮动窗与按紐
		fn_OpenText();
		ButtonOpen.SetActive(false);
		if(isHero_Equip)
		{
			 // Not awaited, so the fixed 0.5 s wait below overlaps the animation.
			 StartCoroutine(DoorScript.Call_PlayAnimation(true));
		}
		else
		{
			 StartCoroutine(BoxScript.Call_PlayAnimation(true));
		}

		//开门/开箱动画过程
		yield return new WaitForSeconds(0.5f);

		Debug.Log("动画播放完就显示结果文字与出现动态物品");
		yield return StartCoroutine(IE_FindResultShow(hero_equip, ResultType, OtherID, hasHero));
		// For a scroll result, each full-width colon gets two line breaks after it before typing.
		if(FindResult == 3)
		{
			 ResultText = ResultText.Replace("：", "：\n\n");
		}
		fn_Start1by1StringShow(ResultText);
	}


	/// <summary>
	/// 结果文字显示完
	/// 并发出可以点击离开游标
	/// </summary>
	public void Click_WaitingEnd()
	{
		// Ends the wait loop in IE_StartFinding and fades the BGM out over 0.3 s.
		WaitingEnd = true;
		StartCoroutine(SoundScript.IE_FadeBGM_Off(0.3f));
	}

	/// <summary>
	/// 点击「查看详情」
	/// </summary>
	public void Click_OpenHeroSetting()
	{
		Click_Close();
		//tab的跳转逻辑
		if(FindResult != 3)
		{
			// A hero opens label 1 of the config and other items open label 3. A scroll instead
			// goes to the guide scene, scrolled to StrategyID.
			ConfigScript.fn_ClickCurrentLabel(FindResult == 1 ? 1 : 3);
			UIScript.fn_SwitchUIScene(UI_ShowMode.SwitchedScene.B_HeroSetting, false);
		}
		else
		{
			UI_ShowMode.self.fn_SwitchUIScene(UI_ShowMode.SwitchedScene.E_Guide, false);
			ZJ_ShareScript.self.fn_SetScrooll3Pos(StrategyID);
			ZJ_ShareScript.self.fn_MoveZhuJian(3);
		}
	}

	public void Click_Close()
	{
		//关闭特效
		Text_Tale.transform.parent.gameObject.SetActive(false);
		LastResult.SetActive(false);
		RenderCamera.SetActive(false);
		DoorHierarchy.SetActive(false);
		BoxHierarchy.SetActive(false);
		//关闭遮照
		Plane_Finding.SetActive(false);
		// With Plane_Finding off, both typing loops end at their next check; the regular BGM then
		// resumes.
		SoundScript.fn_PlayCurBGM();
	}

	public void Click_InputPaiBian()
	{
		// Saved under the same key Start reads, so the text survives restarts.
		PlayerPrefs.SetString(keyStr, inputField.text);
	}

	public void Click_Play_BGM(AudioClip clip)
	{
		SoundScript.fn_ClickSound();
		SoundScript.fn_Play_BGM(clip);
	}

	public void Click_SetCurPlayBGMColor(int id)
	{
		//先把全部项目还原为默认颜色 - 
		foreach(Transform child in Panel_Scroll)
		{
			// Every entry gets the default colour first. The 1-based id then picks Panel_Scroll's
			// child id - 1 for the highlight.
			Color defaultColor = new Color(1, 0.92f, 0.82f);
			child.FindChild("Image_Play").GetComponent<Image>().color = defaultColor;
			child.FindChild("Text").GetComponent<Text>().color = defaultColor;
		}
		Panel_Scroll.GetChild(id - 1).FindChild("Image_Play").GetComponent<Image>().color = new Color(0.9f, 0.65f, 0.4f);
		Panel_Scroll.GetChild(id - 1).FindChild("Text").GetComponent<Text>().color = new Color(0.9f, 0.65f, 0.4f);
	}

	//framebar 區塊淡出BGM畫面
	public void Click_OpenBGM()
	{
		StartCoroutine(IE_MoveFrameOut());
	}

	public void Click_Goback_BGMtoFind()
	{
		// No delay here, unlike the first slide-in from Start.
		StartCoroutine(IE_MoveFrameIn());
	}

}
