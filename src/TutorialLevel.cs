/*
 * Keeps the tutorial's current level and the login-time music and effects. It persists across
 * scene loads. fn_EntryLevel sends at most one enter request until fn_Set_isEntering(false) clears
 * the guard.
 */
using UnityEngine;

/// <summary>
/// 教学关：当前关卡、请求进入关卡，以及登录后一直在的音乐和音效（首个场景，切场景不销毁）
/// </summary>
public class TutorialLevel : MonoBehaviour
{
	public static TutorialLevel self;
	public AudioSource BGM, FX;
	public AudioClip[] FXs = new AudioClip[4];
	int CurLevel;
	bool isEntering;

	void Awake()
	{
		self = this;
		DontDestroyOnLoad(gameObject);
	}
	public void fn_Set_isEntering(bool entering)
	{
		isEntering = entering;
	}
	public int fn_GetCurLevel()
	{
		return CurLevel;
	}
	public void fn_SetCurLevel(int level)
	{
		CurLevel = level;
	}
	//请求进入教学关；战场建好(addSpaceGeometryMapping)前不重复请求
	public void fn_EntryLevel(int level)
	{
		if (isEntering) return;
		isEntering = true;
		CurLevel = level;
		UI.inst.AVATAR.reqEnterNovice(level);
	}
	//null停掉登录音乐，交给主界面
	public void fn_PlayBGM(AudioClip clip)
	{
		BGM.clip = clip;
		// A null clip stops the music instead of playing silence.
		if (clip) BGM.Play();
		else BGM.Stop();
	}
	//1 打字声，3 提示条
	public void fn_PlayFX(int id)
	{
		// id must be 0 to 3 for the four FX clips.
		FX.PlayOneShot(FXs[id]);
	}
}
