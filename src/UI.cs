/*
 * Holds the logged-in avatar and login flags across scene loads. It also offers helpers for screen
 * scaling and localized text labels.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 常驻的界面总管: 首个场景根物体"UI"上, 与UI_Manager、JSonLoader同在, 切换场景不销毁.
/// </summary>
public class UI : MonoBehaviour
{
	public static UI inst;
	public KBEngine.Avatar AVATAR;
	public bool isFirstLogin = true;
	public bool isChangeDay_Login;		//当天首次登录
	public bool startRelogin;
	public bool isReloginSetting;
	public bool isBeforeVS_Disconnected;
	public AnimationCurve AnimCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));

	void Awake()
	{
		inst = this;
		DontDestroyOnLoad(gameObject);
	}

	//教学关完成列表收到后, 建立主界面
	public void CreateMainUI(KBEngine.Avatar avatar)
	{
		AVATAR = avatar;
		// The avatar is stored and initialised before the scene loads, so MainUI's scripts can use
		// it.
		avatar.fn_Init();
		int today = LocalTime.GetDateNum();
		// The saved day is compared before it is overwritten. On first run, GetInt returns 0, so
		// the flag is true.
		isChangeDay_Login = PlayerPrefs.GetInt("LoginDate") != today;
		PlayerPrefs.SetInt("LoginDate", today);
		SceneManager.LoadScene("MainUI");
	}

	//离开战场, 回到主界面
	public void fn_ResetToMainUI()
	{
		UI_Manager.self.fn_EnterUIScene();
	}

	/// <summary>
	/// 屏幕坐标换算到720x1280的设计坐标, isMatchWidth: 按宽度(否则按高度)缩放.
	/// </summary>
	public Vector2 fn_GetRealPos(Vector3 screenPos, bool isMatchWidth)
	{
		// Example: on a 1080-wide screen with isMatchWidth true, the scale is 720/1080, so x 540
		// maps to 360.
		float scale = isMatchWidth ? 720f / Screen.width : 1280f / Screen.height;
		return new Vector2(screenPos.x * scale, screenPos.y * scale);
	}

	public static void fn_SetTextKey(Transform trans, string key)
	{
		// The Transform must carry a LocalizationText.
		trans.GetComponent<LocalizationText>().KeyString = key;
	}

	//各段依次翻译后连接: 文字键或原文(名字、符号、数字)
	public static void fn_SetExtText(Transform trans, params string[] keys)
	{
		trans.GetComponent<LocalizationText>().fn_SetExtText(keys);
	}
}
