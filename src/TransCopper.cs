/*
 * Gold-to-copper exchange window. A slider and buttons choose a gold amount between MinNum and a
 * maximum capped by the avatar's gold, and the copper shown is ten times that amount. Without a UI
 * instance, Start initializes the window itself and the cap is MaxNum; sending passes the amount
 * to the avatar.
 */
using UnityEngine;
using UnityEngine.UI;

public class TransCopper : MonoBehaviour {
	public static TransCopper self;

	private GameObject TransWindow;
	public Text Text_MinNum;
	public Text Text_MaxNum;
	public Text InputText;
	public Text OutputText;

	public int MinNum = 1;
	public int MaxNum = 100;
	private const int TransMulti = 10;
	public int InputGold;

	public Slider slider;

	void Start () {
		if (UI.inst == null)fn_Init ();
	}
	
	private int fn_GetMaxGlodLimit() {
		// With MaxNum 100, 37 gold gives a cap of 37 and 500 gold gives 100. The slider and the
		// max label follow this cap.
		int maxFromGlod = Mathf.Min (MaxNum, UI.inst != null ? UI.inst.AVATAR.Gold : MaxNum);
		slider.maxValue = maxFromGlod;
		Text_MaxNum.text = maxFromGlod.ToString ();
		return maxFromGlod;
	}

	public void fn_Init() {
		self = this;
		
		TransWindow = transform.gameObject;
		Text_MinNum.text = MinNum.ToString();

		slider.minValue = MinNum;
		fn_GetMaxGlodLimit ();

		InputGold = MinNum;
		fn_UpdateInOutShow ();
	}
	
	public void fn_OpenTransWindow() {
		fn_GetMaxGlodLimit ();
		TransWindow.SetActive (true);
	}
	
	private void fn_UpdateInOutShow() {
		slider.value = InputGold;
		InputText.text = InputGold.ToString ();
		// An input of 5 gold shows 50 copper.
		OutputText.text = (InputGold * TransMulti).ToString ();
	}

	public void  Drag_Slider() {
		InputGold = (int)slider.value;
		fn_UpdateInOutShow ();
	}

	public void Click_AddMoney(int value) {
		// Clamped to the slider range, so 95 plus 10 with a cap of 100 gives 100.
		InputGold = Mathf.Clamp(InputGold + value, MinNum, (int)slider.maxValue);
		fn_UpdateInOutShow ();
	}
	
	public void Click_SendTranslateCopper() {
		// Only positive amounts are requested, and only with a UI instance (on its own the window has
		// no avatar to send through); the window closes either way.
		if (InputGold > 0 && UI.inst != null) {
			UI.inst.AVATAR.reqExchangeCoin(InputGold);
		}
		TransWindow.SetActive (false);
	}
	
}
