/*
 * Plays the main-screen music on Audio_BGM and effects on Audio_Effect. Every new BGM raises
 * playID. A running IE_FadeBGM_Off remembers the playID it started with, and stops fading as soon
 * as a newer BGM begins, so a fade never mutes or stops music started after it.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 主界面的音乐与音效, 放在MainUI场景的主摄像机上.
/// </summary>
public class MainSound : MonoBehaviour
{
	public static MainSound self;
	public AudioSource Audio_BGM, Audio_Effect;
	public AudioClip Sound_Awards, Sound_Bubble, Sound_Click, Sound_Coin, Sound_CollisionDB, Sound_DaDa, Sound_DaDaFast;
	public AudioClip Sound_Dong, Sound_Down, Sound_Drum, Sound_Drum3, Sound_Enter, Sound_Gate, Sound_Gold;
	public AudioClip Sound_ListClose, Sound_ListOpen, Sound_RenShen, Sound_Sharp, Sound_Tips_Talks, Sound_Up;
	public AudioClip BG_Home, BG_FindFail, BG_FindSucceed, BG_FindPart;
	public AudioClip[] BG_Scenes;		//按UI_ShowMode.SwitchedScene排列
	[HideInInspector]
	public bool isPlayingPart;
	AudioClip CurBGM;
	int playID;		//每次换音乐加1, 让旧的淡出停下

	void Awake()
	{
		self = this;
	}

	//isBreak为false时, 有音效在播就不打断
	public void fn_PlayEffectSound(AudioClip clip, bool isBreak = true)
	{
		if (!isBreak && Audio_Effect.isPlaying)
			return;
		Audio_Effect.clip = clip;
		Audio_Effect.Play();
	}

	public void fn_ClickSound()
	{
		// This interrupts any effect that is playing.
		fn_PlayEffectSound(Sound_Click);
	}

	//界面的音乐, 并记为当前音乐
	public AudioClip fn_SelectBGM(UI_ShowMode.SwitchedScene scene)
	{
		// Only records the clip; fn_PlayCurBGM plays it.
		CurBGM = BG_Scenes[(int)scene];
		return CurBGM;
	}

	public void fn_Play_BGM(AudioClip clip)
	{
		playID++;
		Audio_BGM.clip = clip;
		// Volume is reset to full because an earlier fade may have left it lowered.
		Audio_BGM.volume = 1;
		Audio_BGM.Play();
	}

	public void fn_PlayCurBGM()
	{
		fn_Play_BGM(CurBGM);
	}

	public IEnumerator IE_FadeBGM_Off(float time)
	{
		int id = playID;
		while (id == playID && Audio_BGM.volume > 0)
		{
			// Volume drops by 1/time per second. With time 2, it reaches 0 after about 2 s, and
			// then the clip stops.
			Audio_BGM.volume -= Time.deltaTime / time;
			yield return null;
		}
		if (id == playID)
			Audio_BGM.Stop();
	}

	//寻访开场的一段音乐, 播完前isPlayingPart为true
	public IEnumerator IE_PlayBGM_Part()
	{
		isPlayingPart = true;
		fn_Play_BGM(BG_FindPart);
		// The flag stays true for the clip's full length even if another BGM replaces it sooner.
		yield return new WaitForSeconds(BG_FindPart.length);
		isPlayingPart = false;
	}
}
