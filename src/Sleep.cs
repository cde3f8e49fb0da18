/*
 * Shows a countdown on the sleep button, based on the time since AVATAR's lastTakeResetTimestamp
 * divided by 60. The button stays locked until SleepTime is reached. The countdown coroutine
 * restarts each time the object is enabled. Click_EnterSleep only sends the reset request.
 * IE_EnterSleep fades to black along with the music, shows an overlay for two seconds, then fades
 * back and plays the home music.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Sleep : MonoBehaviour
{
    public static Sleep self;
	public CanvasGroup BlackFade;
	public MainSound SoundScript;
	public GameObject Text_Sleep, ADV;
	public Button Button_Sleep;
	private Image TimeBar;
	private Text Text_CountDown;
	/// <summary>
	/// The default is replaced in Awake by the SleepTime value in row 1 of the base setting table.
	/// </summary>
	private int SleepTime = 60;

	void Awake()
    {
        self = this;
        SleepTime = int.Parse(JSonLoader.self.GetTableInfo(JSonLoader.self.BaseSetting, 1, "SleepTime").ToString());
		TimeBar = Button_Sleep.transform.FindChild("TimeBar").GetComponent<Image>();
		Text_CountDown = Button_Sleep.transform.FindChild("Text_CountDown").GetComponent<Text>();
	}
	
	void Start () {
	}
	void OnEnable()
	{
		fn_StartShowSleep();
	}
	public void fn_StartShowSleep()
	{
		StartCoroutine(IE_ShowSleepTime());
	}
	IEnumerator IE_ShowSleepTime()
	{
        Button_Sleep.interactable = false;
        Debug.Log("ShowSleepTime:"+LocalTime.GetLongTime()/60 + "  " + (uint)UI.inst.AVATAR.getDefinedProperty("lastTakeResetTimestamp")/60+"  "+ fn_GetModTime());
		// Before the loop this is unrounded; for example, SleepTime 60 with 12.5 elapsed shows
		// 47.5.
		Text_CountDown.text = (SleepTime - fn_GetModTime()).ToString();
		Text_CountDown.gameObject.SetActive(true);
		// If the object is deactivated the loop ends early, and the lines after it unlock the
		// button.
		while(gameObject.activeSelf && fn_GetModTime() < SleepTime)
		{
			var cd = fn_GetModTime();
			// cd is a float, so the ratio is fractional; halfway through, the fill is 0.5, between
			// 0.112 and 0.888.
			TimeBar.fillAmount = Mathf.Lerp(0.112f,0.888f,cd/ SleepTime);
			Text_CountDown.text = Mathf.CeilToInt(SleepTime - cd).ToString();
            yield return null;
		}
		Text_CountDown.text = (SleepTime - fn_GetModTime()).ToString();
		Text_CountDown.gameObject.SetActive(false);
		TimeBar.fillAmount = 0.888f;
        Button_Sleep.interactable = true;
	}
	private float fn_GetModTime()
	{
		// The stored property is unboxed as uint, so it must hold that type or the cast throws.
		return (float)(LocalTime.GetLongTime() - (uint)UI.inst.AVATAR.getDefinedProperty("lastTakeResetTimestamp")) / 60;
	}

    public void Click_EnterSleep() {
        UI.inst.AVATAR.reqTakeReset();
    }

	IEnumerator IE_EnterSleep () {
		Text_Sleep.SetActive(true);
        BlackFade.gameObject.SetActive(true);
		BlackFade.alpha = 0;
		float delay = 0;
		StartCoroutine(SoundScript.IE_FadeBGM_Off(0.6f));
		// The fade-in takes about one second; the fade-out below, at 0.666 speed, takes about 1.5
		// seconds.
		while (delay < 1) {
            delay = Mathf.Clamp01(delay + Time.deltaTime);
			BlackFade.alpha = delay;
			yield return null;
        }
		ADV.SetActive(true);
		yield return new WaitForSeconds(2);
		ADV.SetActive(false);
		Text_Sleep.SetActive(false);
		while (delay > 0) {
			delay = Mathf.Clamp01(delay - Time.deltaTime * 0.666f);
			BlackFade.alpha = delay;
			yield return null;
		}
        BlackFade.gameObject.SetActive(false);
        SoundScript.fn_Play_BGM(SoundScript.BG_Home);
	}
}
