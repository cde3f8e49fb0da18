/*
 * Runs the tutorial battle's overlays: queued dialogue lines, the level title, the task tip and
 * the round result boxes, all read from TutorialLevelJson by level. fn_SetNoviceTalks fills the
 * queue and shows the first line. Each Click_NextTalk shows the next line. Shell_LeaveNovice
 * clears everything when the tutorial is left.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 教学关战斗(BattleLand)：开场对话、关卡标题、任务提示和每回合的操作结果
/// </summary>
public class TutorialBattle : MonoBehaviour
{
	public static TutorialBattle self;
	public GameObject Panel_Talk;
	public Text Text_Talk, Text_Title, Text_Tip;
	// onNoviceRoundEnd state 1 wrong move, 2 right move, 3 level passed; 0 hides them.
	public GameObject[] NoviceResults = new GameObject[3];
	List<string> Talks = new List<string>();

	void Awake()
	{
		self = this;
	}
	string fn_GetLevelInfo(int level, string key)
	{
		return JSonLoader.self.GetTableInfo(JSonLoader.self.TutorialLevelJson, level, key).ToString();
	}
	//talks: 本地化key，用|隔开；点对话框翻下一句
	public void fn_SetNoviceTalks(int level)
	{
		fn_SetNoviceResult(0);
		// Empty pieces are dropped, so a stray or doubled "|" adds no blank line.
		Talks = new List<string>(fn_GetLevelInfo(level, "talks").Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries));
		Click_NextTalk();
	}
	public void Click_NextTalk()
	{
		// After the last line is shown, the panel stays open until one more click finds the queue
		// empty.
		Panel_Talk.SetActive(Talks.Count > 0);
		if (Talks.Count == 0) return;
		Text_Talk.text = Localization.Get(Talks[0]);
		Talks.RemoveAt(0);
	}
	public bool fn_HasTalks()
	{
		// This is true while the last line is still on screen, even though the queue is already
		// empty.
		return Panel_Talk.activeSelf;
	}
	//对话完，显示本关任务
	public void fn_InitNovicePara(int level)
	{
		fn_ShowTip(level);
	}
	//幻境教学关：没过过的关开场给提示
	public void fn_SetLevelFirstTip(int level)
	{
		// The tip appears only if the avatar has not yet finished this level.
		if (!UI.inst.AVATAR.fn_isDoneLevel(level)) fn_ShowTip(level);
	}
	void fn_ShowTip(int level)
	{
		Text_Tip.text = Localization.Get(fn_GetLevelInfo(level, "introduce"));
		Text_Tip.gameObject.SetActive(true);
	}
	public IEnumerator Anim_TitleTextShow(int level)
	{
		Text_Title.text = Localization.Get(fn_GetLevelInfo(level, "levelName"));
		Text_Title.gameObject.SetActive(true);
		yield return new WaitForSeconds(2);
		Text_Title.gameObject.SetActive(false);
	}
	public void fn_SetNoviceResult(int state)
	{
		for (int i = 0; i < NoviceResults.Length; i++)
		{
			// Box i is shown for state i+1, so state 0 hides all of them.
			NoviceResults[i].SetActive(i + 1 == state);
		}
	}
	//操作错误的结果框：重来本关
	public void Click_ResetNovice()
	{
		fn_SetNoviceResult(0);
		UI.inst.AVATAR.reqResetNovice();
	}
	public void Shell_LeaveNovice()
	{
		Talks.Clear();
		Panel_Talk.SetActive(false);
		Text_Tip.gameObject.SetActive(false);
		fn_SetNoviceResult(0);
	}
}
