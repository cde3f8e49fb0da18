/*
 * Shows one battle map and plays the battle music, both picked by ID, through the AudioSource on
 * this object. fn_SetBattleBGM only stores the clip; nothing plays until fn_PlayBattleBGM loops
 * it. fn_SwitchEndSound then replaces it with the win or lose clip, played once.
 */
using UnityEngine;

//战场地图与背景音乐-----------------------------
public class BG_BGM : MonoBehaviour
{
	public static BG_BGM self;
	public GameObject[] BGs;        //战场地图，按地图ID
	public AudioClip[] BGMs;        //战斗音乐，按音乐ID
	public AudioClip BGM_Win, BGM_Lose;
	private AudioSource audioSource;
	private AudioClip BattleBGM;

	void Awake()
	{
		self = this;
		audioSource = GetComponent<AudioSource>();
	}

	public void fn_SetBattleLandMap(int mapID)
	{
		// Exactly one map stays active; a mapID outside the array leaves every map hidden.
		for (int i = 0; i < BGs.Length; i++)
			BGs[i].SetActive(i == mapID);
	}

	public void fn_SetBattleBGM(int bgmID)
	{
		BattleBGM = BGMs[bgmID];
	}

	public void fn_PlayBattleBGM()
	{
		fn_Play(BattleBGM, true);
	}

	//战斗结束：胜负音乐
	public void fn_SwitchEndSound(bool win_lose)
	{
		fn_Play(win_lose ? BGM_Win : BGM_Lose, false);
	}

	void fn_Play(AudioClip clip, bool loop)
	{
		audioSource.clip = clip;
		audioSource.loop = loop;
		audioSource.Play();
	}
}
