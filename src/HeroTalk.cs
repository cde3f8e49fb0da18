/*
 * Drives the in-battle chat menu and speech bubbles for both sides. A short tap on this object
 * slides out either the row of talk buttons or a single exit button. These hide after 5 s unless
 * tapped again, or at once when a click lands elsewhere. Choosing a talk sends it through the
 * player's avatar and pops this side's bubble, while incoming talks pop the opponent's bubble;
 * each bubble closes after 2 s. Update also watches the opponent's turn and, after a random 5–15 s
 * silence, shows an animated thinking bubble. The static self field holds the instance once Start
 * has run.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.ProceduralImage;

public class HeroTalk : MonoBehaviour, IPointerDownHandler, IPointerClickHandler
{
	public static HeroTalk self;
	
	public PlayerScript playerScript;
	/// <summary>
	/// Index 4 gets its label set in IE_ShowTalks, and its rest position also places TalkExit.
	/// </summary>
	public RectTransform[] TalkArray = new RectTransform[5];
	public RectTransform TalkExit;
	private bool isTalkOn;
	public AnimationCurve ShowCurve;
	
	public GameObject SurrenderWindow;	
		
	public GameObject TalkFrameSelf;
	public GameObject TalkFrameOpp;
	public GameObject TalkThinkOpp;	
	private Vector2 TalkFrameSelf_OrgPos;
	private Vector2 TalkFrameOpp_OrgPos;
	
	private float DownTime;
	private Vector2[] TalkOrgPosArray = new Vector2[5];
	/// <summary>
	/// Countdown shared by both show coroutines; OnPointerClick resets it to 5 s, which also
	/// extends a menu already showing.
	/// </summary>
	private float AutoHideTime_Talks = 5f;
	
	public float OppTalkLastTime;	
	private float RandomWaitTime = 8f;
	private bool CheckTalkWait = false;
	
	
	// Use this for initialization
	void Start ()
	{
		// Rest positions are recorded before any animation because every show/hide lerp scales
		// from them. TalkOrgPosArray holds five, so TalkArray must not be longer.
		for (int ii = 0; ii < TalkArray.Length; ii++)
		{
			TalkOrgPosArray[ii] = TalkArray[ii].anchoredPosition;	
		}
		TalkFrameSelf_OrgPos = TalkFrameSelf.GetComponent<RectTransform>().anchoredPosition;
		TalkFrameOpp_OrgPos = TalkFrameOpp.GetComponent<RectTransform>().anchoredPosition;
		
		Button BTN_Ok = SurrenderWindow.transform.FindChild("Surrender/Button_Ok").GetComponent<Button>();
		Button BTN_Cancel = SurrenderWindow.transform.FindChild("Surrender/Button_Cancel").GetComponent<Button>();
		BTN_Ok.onClick.AddListener(this.Click_ExitButton);
		BTN_Cancel.onClick.AddListener(this.Click_CancelButton);
		
		// Set last, so self stays null until Start completes.
		self = this;
	}
	
	private IEnumerator IE_ShowTalks()
	{
		this.isTalkOn = true;
		float Delay = 1f;
		
		for (int ii = 0; ii < TalkArray.Length; ii++)
		{
			this.TalkArray[ii].gameObject.SetActive(true);
			if (ii == 4)
			{
				// The label depends on Fight_Watch, which also decides in Click_SendTalk whether
				// id 5 opens the confirmation window.
				this.TalkArray[ii].GetChild(0).GetComponent<Text>().text = playerScript.MainScript.Fight_Watch ? "认输" : "退出";	
			}
		}
		
		while (Delay > 0f)
		{
			// Delay is reduced by the frame time and then raised to 1.4, so it shrinks faster than
			// linearly; at 60 fps, 0.983 becomes about 0.977. ShowCurve turns it into the lerp
			// weight between the rest position (0) and 0.7 of it (1).
			Delay = Mathf.Clamp01(Delay - Time.deltaTime);
			Delay = Mathf.Pow(Delay, 1.4f);
			
			for (int ii = 0; ii < TalkArray.Length; ii++)
			{
				this.TalkArray[ii].anchoredPosition = Vector2.Lerp(this.TalkOrgPosArray[ii], this.TalkOrgPosArray[ii] * 0.7f, ShowCurve.Evaluate(Delay));
			}
			
			yield return null;
		}
		
		// Waits out the auto-hide countdown; the loop ends early once isTalkOn goes false because
		// a hide already started.
		while (AutoHideTime_Talks > 0f && this.isTalkOn)
		{
			AutoHideTime_Talks = AutoHideTime_Talks - Time.deltaTime;
			if (AutoHideTime_Talks < 0f){ AutoHideTime_Talks = 0f; }
			yield return null;
		}
		
		// Hides only if nothing else has hidden the menu during the wait.
		if (this.isTalkOn)
		{
			 StartCoroutine(IE_HideTalks());
		}
	}
	
	private IEnumerator IE_ShowTalkExit()
	{
		this.isTalkOn = true;
		float Delay = 1f;
		
		// Used when spaceType is 4 or 5, where the exit button appears alone at the rest position
		// of button 4.
		this.TalkExit.gameObject.SetActive(true);
		
		while (Delay > 0f)
		{
			Delay = Mathf.Clamp01(Delay - Time.deltaTime);
			Delay = Mathf.Pow(Delay, 1.4f);
			
			this.TalkExit.anchoredPosition = Vector2.Lerp(this.TalkOrgPosArray[4], this.TalkOrgPosArray[4] * 0.7f, ShowCurve.Evaluate(Delay));
			
			yield return null;
		}
		
		while (AutoHideTime_Talks > 0f && this.isTalkOn)
		{
			AutoHideTime_Talks = AutoHideTime_Talks - Time.deltaTime;
			if (AutoHideTime_Talks < 0f){ AutoHideTime_Talks = 0f; }
			yield return null;
		}
		
		if (this.isTalkOn)
		{
			 StartCoroutine(IE_HideTalks());
		}
	}
	
	private IEnumerator IE_HideTalks()
	{
		this.isTalkOn = false;
		float Delay = 1f;
		while (Delay > 0f)
		{
			Delay = Mathf.Clamp01(Delay - Time.deltaTime);
			// The exponent 3 makes hiding quicker than showing. The lerp runs from the rest
			// position at Delay 1 to 0.8 of it at 0, then every button and the exit button are
			// deactivated.
			Delay = Mathf.Pow(Delay, 3f);
			
			for (int ii = 0; ii < TalkArray.Length; ii++)
			{
				this.TalkArray[ii].anchoredPosition = Vector2.Lerp(this.TalkOrgPosArray[ii] * 0.8f, this.TalkOrgPosArray[ii], Delay);
			}			
			this.TalkExit.anchoredPosition = Vector2.Lerp(this.TalkOrgPosArray[4] * 0.8f, this.TalkOrgPosArray[4], Delay);
			
			yield return null;
		}
		
		for (int ii = 0; ii < TalkArray.Length; ii++)
		{	
			this.TalkArray[ii].gameObject.SetActive(false);
		}
		this.TalkExit.gameObject.SetActive(false);
	}
	
	public void OnPointerDown(PointerEventData eventData)
	{
		this.DownTime = Time.time;
	}
	
	public void OnPointerClick(PointerEventData eventData)
	{
		// Only a press released within 0.3 s counts as a tap; longer presses do nothing.
		if ((Time.time - this.DownTime) <= 0.3f)
		{
			AutoHideTime_Talks = 5f;
			if (!this.isTalkOn)
			{
				playerScript.MainScript.fn_PlaySound(playerScript.MainScript.Sound_DaDa);
				
				if ((playerScript.spaceType != 4) && (playerScript.spaceType != 5))
				{
					StartCoroutine(IE_ShowTalks());
				}
				else
				{
					StartCoroutine(IE_ShowTalkExit());
				}
				TalkFrameSelf.SetActive(false);
				TalkFrameOpp.SetActive(false);
			}
		}
	}
	
	private bool fn_IsInArray(RectTransform Rect)
	{
		bool inArray = false;
		for (int ii = 0; ii < TalkArray.Length; ii++)
		{
			if (Rect == TalkArray[ii])
			{
				inArray = true;
				break;
			}
		}
		return inArray;		
	}
	
	public void Click_SendTalk(int id)
	{	
		// Id 5 leaves the battle: with Fight_Watch set it opens SurrenderWindow for confirmation,
		// otherwise it requests the exit at once.
		if (id != 5)
		{
			fn_ShowTalk_Me(id);
		}
		else
		{
			if (playerScript.MainScript.Fight_Watch)
			{
				SurrenderWindow.SetActive(true);
			}
			else
			{
				playerScript.AVATAR.reqExitBattle(1);
			}
		}		
		StartCoroutine(IE_HideTalks());
	}
	
	public void Click_LeaveNovice()
	{
		// && binds tighter than ||, so spaceType 4 always takes this branch and the level check
		// applies only to spaceType 5. Otherwise spaceType 5 falls through to the surrender check
		// below.
		if ((playerScript.spaceType == 4) || (playerScript.spaceType == 5)  && (TutorialLevel.self.fn_GetCurLevel() > 100))
		{
			TutorialBattle.self.Shell_LeaveNovice();
			playerScript.AVATAR.reqLeaveNovice();
		}
		else if (playerScript.spaceType == 5)
		{
			// With HeroHp of 2 or less, surrendering is refused and a notice is shown instead.
			if (playerScript.AVATAR.HeroHp <= 2)
			{
				DnyamicInfoManager.self.fn_AddShowDnyInfo(Localization.Get("IDS_DNYINFO_BattleNoHP"));
				return;
			}
			SurrenderWindow.SetActive(true);
		}
	}
	
	public void fn_ShowTalk_Me(int id)
	{
		if (playerScript.AVATAR != null)
		{
			// Id 0 is shown locally but never sent to the server.
			if (id != 0)
			{
				playerScript.AVATAR.reqBattleTalk(id);
			}
		}
		StartCoroutine(IE_ShowTalk_Big(true, id));
		// Restarting by name resets the 2 s timer, so a new bubble gets its full time. The string
		// form is what lets StopCoroutine find the running instance.
		StopCoroutine("IE_HideTalk_Me");
		StartCoroutine("IE_HideTalk_Me");
	}
	
	public void fn_ShowTalk_Opp(int id)
	{		
		fn_HideThinkFrame();
		fn_SetWaitTime();
		StartCoroutine(IE_ShowTalk_Big(false, id));
		StopCoroutine("IE_HideTalk_Opp");
		StartCoroutine("IE_HideTalk_Opp");
	}

	private IEnumerator IE_ShowTalk_Big(bool me_opp, int id)
	{
		string textKey = string.Empty;
		// Ids outside -1..15 leave the key empty.
		switch(id)
		{
			case -1: textKey = "IDS_BATTLE_TalkReceiveLeave"; break;
			case 0: textKey = "IDS_BATTLE_TalkReceive0"; break;
			case 1: textKey = "IDS_BATTLE_TalkReceive1"; break;
			case 2: textKey = "IDS_BATTLE_TalkReceive2"; break;
			case 3: textKey = "IDS_BATTLE_TalkReceive3"; break;
			case 4: textKey = "IDS_BATTLE_TalkReceive4"; break;
			case 5: textKey = "IDS_BATTLE_TalkReceive5"; break;
			case 6: textKey = "IDS_BATTLE_TalkReceive6"; break;
			case 7: textKey = "IDS_BATTLE_TalkReceive7"; break;
			case 8: textKey = "IDS_BATTLE_TalkReceive8"; break;
			case 9: textKey = "IDS_BATTLE_TalkReceive9"; break;
			case 10: textKey = "IDS_BATTLE_TalkReceive10"; break;
			case 11: textKey = "IDS_BATTLE_TalkReceive11"; break;
			case 12: textKey = "IDS_BATTLE_TalkReceive12"; break;
			case 13: textKey = "IDS_BATTLE_TalkReceive13"; break;
			case 14: textKey = "IDS_BATTLE_TalkReceive14"; break;
			case 15: textKey = "IDS_BATTLE_TalkReceive15"; break;
		}		
		// Id 0 appears without the bubble sound.
		if (id != 0)
		{
			playerScript.MainScript.fn_PlaySound(playerScript.MainScript.Sound_Bubble);
		}
		
		RectTransform CurTalkFrame = (me_opp ? TalkFrameSelf : TalkFrameOpp).GetComponent<RectTransform>();
		Vector2 OrgPos = me_opp ? TalkFrameSelf_OrgPos : TalkFrameOpp_OrgPos;
		
		CurTalkFrame.gameObject.SetActive(true);
		CurTalkFrame.GetChild(0).GetComponent<Text>().text = Localization.Get(textKey);
		
		float Delay = 1f;
		while (Delay > 0f)
		{
			Delay = Mathf.Clamp01(Delay - Time.deltaTime);
			Delay = Mathf.Pow(Delay, 1.3f);
			
			// The bubble grows from 0.4 of its position and 0.3 of its size toward full, weighted
			// by ShowCurve.
			CurTalkFrame.anchoredPosition = Vector2.Lerp(OrgPos, OrgPos * 0.4f, ShowCurve.Evaluate(Delay));
			CurTalkFrame.localScale = Vector2.Lerp(Vector2.one, Vector2.one * 0.3f, ShowCurve.Evaluate(Delay));
			
			yield return null;
		}
	}
	
	private IEnumerator IE_HideTalk_Me()
	{
		float AutoHideTime_Big = 2f;
		while (AutoHideTime_Big > 0f)
		{
			AutoHideTime_Big -= Time.deltaTime;
			yield return null;
		}
		TalkFrameSelf.SetActive(false);
	}
	
	private IEnumerator IE_HideTalk_Opp()
	{
		float AutoHideTime_Big = 2f;
		while (AutoHideTime_Big > 0f)
		{
			AutoHideTime_Big -= Time.deltaTime;
			yield return null;
		}
		TalkFrameOpp.SetActive(false);
	}
	
	public void Click_ExitButton()
	{
		Debug.Log(">> 投降退出");
		playerScript.MainScript.fn_PlaySound(playerScript.MainScript.Sound_DaDa);
		this.SurrenderWindow.SetActive(false);
		playerScript.AVATAR.isSurrender = true;
		playerScript.AVATAR.reqExitBattle(1);	
		// Outside spaceType 4 and 5, this side's bubble shows talk 5. For spaceType 5 below level
		// 100, the illusory result is shown instead.
		if ((playerScript.spaceType != 4) && (playerScript.spaceType != 5))
		{
			this.fn_ShowTalk_Me(5);
		}
		else if (playerScript.spaceType == 5 && TutorialLevel.self.fn_GetCurLevel() < 100)
		{
			IllusoryBattle.self.shell_ShowResult_Illusory(playerScript.oppScript, 0.2f);
		}
	}
	
	public void Click_CancelButton()
	{
		playerScript.MainScript.fn_PlaySound(playerScript.MainScript.Sound_DaDa);
		this.SurrenderWindow.SetActive(false);
	}
	
	private void fn_CheckShowOppTalk_Wait()
	{
		// Runs only while an avatar exists, it is not this side's round and the end panel is
		// hidden.
		if ( (playerScript.AVATAR != null) && !playerScript.AVATAR.isSelfRound && !MainManager.self.EndPanel.activeSelf )
		{
			if (CheckTalkWait && Time.time - OppTalkLastTime > RandomWaitTime)
			{
				// Restarting keeps a single thinking bubble. IE_ShowThinkFrame resets
				// OppTalkLastTime at once, so this fires at most once per wait period.
				StopCoroutine("IE_ShowThinkFrame");
				StartCoroutine("IE_ShowThinkFrame");
			}
		}
	}
	
	private IEnumerator IE_ShowThinkFrame()
	{
		fn_SetWaitTime();
		
		TalkThinkOpp.SetActive(true);
		Text Text_Think = TalkThinkOpp.transform.GetChild(0).GetComponent<Text>();
		int count = 0;
		Text_Think.text = string.Empty;
		while((count < 9) && TalkThinkOpp.activeSelf)
		{
			int CurId = count % 5;
			// The text cycles in steps of five: counts 0–2 append a dot (".", "..", "..."), 3
			// keeps "...", and 4 clears it. The nine steps last about 2.7 s unless the frame is
			// hidden first.
			Text_Think.text = (CurId == 4) ? string.Empty : (CurId >= 3 ? "..." : Text_Think.text + ".");
			yield return new WaitForSeconds(0.3f);
			count++;
		}
		
		fn_HideThinkFrame();
	}
	
	public void fn_HideThinkFrame()
	{
		TalkThinkOpp.SetActive(false);
	}
	
	public void fn_StartCheckTalkWait(bool Check)
	{
		CheckTalkWait = Check;
		if (Check)
		{
			fn_SetWaitTime();
		}
	}
	
	private void fn_SetWaitTime()
	{
		this.OppTalkLastTime = Time.time;
		// The int overload of Random.Range excludes the upper bound, giving 5 to 15 s.
		RandomWaitTime = UnityEngine.Random.Range(5, 16);
	}
	
	// Update is called once per frame
	void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			GameObject CurSelect = playerScript.EvtSys.currentSelectedGameObject;
			// Hides when the click selects nothing. It also hides when the menu is open and the
			// selection is neither this object, a talk button nor the exit button.
			if ((CurSelect == null) || ((CurSelect != this.gameObject) && (CurSelect && !fn_IsInArray(CurSelect.GetComponent<RectTransform>())) && (CurSelect != this.TalkExit.gameObject) && (this.isTalkOn)))
			{
				StartCoroutine(IE_HideTalks());	
			}
		}
		
		fn_CheckShowOppTalk_Wait();
	}
}
