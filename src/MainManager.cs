/*
 * Runs the battle screen: it holds the two PlayerScripts, decides which one acts, drives the
 * incense timer for each round, ends the battle and plays battle sounds through one AudioSource.
 * Other scripts reach it through the static self set in Awake. Each round, fn_RoundReady refills
 * the incense, and Burner_RunStop(true) is needed to start it. Update then drains the incense
 * until it runs out. fn_GameEnd and fn_ResetWave both stop the timer and any looping sound.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

//战场管理-----------------------------
public class MainManager : MonoBehaviour
{
	public static MainManager self;

	//国家名称对应的披风颜色取值
	public enum CountryName
	{
		无,
		齐,
		楚,
		燕,
		韩,
		赵,
		魏,
		秦
	};

	[HeaderAttribute("Players")]
	public PlayerScript Player1;
	public PlayerScript Player2;
	[HideInInspector]
	public PlayerScript WinPlayer;
	public bool Fight_Watch;        //true:退出需认输
	public BattleTitle TitleScript;
	public GameObject EndPanel;
	public Text Temp_RandomID;

	[HeaderAttribute("Resources")]
	public Sprite[] HeroIcon;       //武将ID - 1，[70]为教学关对手
	public Sprite[] EquipIcon;      //军械ID - 1
	/// <summary>
	/// Eight entries, the same count as the CountryName members.
	/// </summary>
	public Color[] CountryColor = new Color[8];
	public Transform[] SoldierPrefabs;  //兵种表ID - 1
	public Transform KillCross;
	public Transform SkillObjects_Parent;
	public Transform TextNum_Parent;

	[HeaderAttribute("Burner")]
	public GameObject Burner;       //焚香计时
	public GameObject Burner_Light;
	public Image Img_Incense;
	public Text Text_RoundNum;
	public GameObject OppActionText;
	public Text Text_Error;
	private bool isBurnerRun;
	private float BurnerTime;
	private float BattleStartTime;

	[HeaderAttribute("Sounds")]
	[HideInInspector]
	public AudioSource audioSource;
	public AudioClip Sound_Click, Sound_Move, Sound_SkillYin, Sound_DaDa, Sound_Bubble;
	public AudioClip Sound_Blade, Sound_Drum, Sound_DrumLong, Sound_EndRound, Sound_FastDaDa, Sound_Sharp;

	/// <summary>
	/// 焚香时间：回合最后这段时间香在燃烧
	/// </summary>
	public int PreIncenseTime
	{
		get { return PlayerScript.PreIncenseTime; }
	}

	void Awake()
	{
		self = this;
		audioSource = GetComponent<AudioSource>();
		TitleScript.Init();
	}

	void Update()
	{
		if (!isBurnerRun)
			return;
		BurnerTime = Mathf.Max(0, BurnerTime - Time.deltaTime);
		// The fill stays full while more than PreIncenseTime seconds remain. With roundTime 30 and
		// PreIncenseTime 10, it reads 1 until 10 s are left, then falls to 0 over those last 10 s.
		Img_Incense.fillAmount = Mathf.Clamp01(BurnerTime / PreIncenseTime);
		// An exact compare works here because Mathf.Max pins the time to exactly 0.
		if (BurnerTime == 0)
		{
			Burner_RunStop(false);
			fn_ShowBurner_Light(false);
		}
	}

	/// <summary>
	/// 每位玩家的出征线：每列一个士兵父节点
	/// </summary>
	public void fn_CreateLineBlocks()
	{
		foreach (PlayerScript player in new PlayerScript[] { Player1, Player2 })
		{
			// Starting from the existing child count means a second call adds no duplicate lines.
			for (int i = player.BattleLine.childCount; i < PlayerScript.LISTNUM_X; i++)
			{
				Transform line = new GameObject("Line" + i).transform;
				line.SetParent(player.BattleLine, false);
				// Subtracting 2.5 centres the columns: six lines would sit at -2.5 through 2.5.
				line.localPosition = new Vector3(i - 2.5f, 0, 0);
			}
		}
	}

	//重新开始（下一波或重连）：清除结束状态
	public void fn_ResetWave()
	{
		WinPlayer = null;
		EndPanel.SetActive(false);
		Burner_RunStop(false);
		fn_StopLoopSound();
	}

	public void HideTitle()
	{
		StartCoroutine(TitleScript.fn_PlayTitel_Last());
	}

	#region --- 回合与焚香 ---
	public void fn_SetCurrentPlayer(bool onPlayer)
	{
		// Exactly one player is active at a time.
		Player1.GetSet_ActivePlayer = onPlayer;
		Player2.GetSet_ActivePlayer = !onPlayer;
	}

	public void fn_RoundReady(int RoundNum, bool onPlayer, float roundTime)
	{
		// The first round sets the start that fn_GetBattleTime measures from.
		if (RoundNum <= 1)
			BattleStartTime = Time.time;
		Text_RoundNum.text = RoundNum.ToString();
		BurnerTime = roundTime;
		Img_Incense.fillAmount = 1;
		fn_ShowBurner_Light(false);
	}

	public void fn_ShowBurner_Light(bool OnOff)
	{
		Burner_Light.SetActive(OnOff);
	}

	public void Burner_RunStop(bool isRun)
	{
		isBurnerRun = isRun;
	}

	/// <summary>
	/// 战斗用时（分钟）
	/// </summary>
	public int fn_GetBattleTime()
	{
		// Whole minutes, truncated: 150 seconds gives 2.
		return (int)((Time.time - BattleStartTime) / 60f);
	}

	public IEnumerator IE_ShowOppActionText()
	{
		OppActionText.SetActive(true);
		yield return new WaitForSeconds(2f);
		OppActionText.SetActive(false);
	}
	#endregion

	/// <summary>
	/// 分出胜负：败方播放失败动画，显示结算
	/// </summary>
	public void fn_GameEnd(PlayerScript Winner, float waitTime)
	{
		WinPlayer = Winner;
		Burner_RunStop(false);
		fn_StopLoopSound();
		// The winner's oppScript is the loser, so it must be set on both players.
		Winner.oppScript.fn_SetAnimState(AnimState.Lose);
		// BattleStatistics must sit on this same object. The flag tells it whether Player1 won.
		StartCoroutine(GetComponent<BattleStatistics>().IE_ShowEndPanel(Winner == Player1, waitTime));
	}

	/// <summary>
	/// 错误提示；hideTime大于0时自动隐藏
	/// </summary>
	public void fn_ShowErrorText(bool OnOff, string str, int hideTime)
	{
		// Cancelling first stops an earlier pending hide from cutting the new message short.
		CancelInvoke("fn_HideErrorText");
		Text_Error.text = str;
		Text_Error.gameObject.SetActive(OnOff);
		if (OnOff && hideTime > 0)
			Invoke("fn_HideErrorText", hideTime);
	}

	void fn_HideErrorText()
	{
		Text_Error.gameObject.SetActive(false);
	}

	#region --- 声音 ---
	//语音等：打断上一个
	public void fn_PlaySound(AudioClip clip)
	{
		audioSource.clip = clip;
		audioSource.loop = false;
		audioSource.Play();
	}

	//音效：叠加播放
	public void fn_PlayGlobalSound(AudioClip clip)
	{
		audioSource.PlayOneShot(clip);
	}

	public void fn_StopLoopSound()
	{
		audioSource.loop = false;
		audioSource.Stop();
	}
	#endregion
}
