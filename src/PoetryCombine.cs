/*
 * Runs a panel that combines poems of one hero type into the next class. fn_OpenPanel fills the
 * labels from localization, sets the slider range from the held count and shows the panel. The
 * slider, the add buttons and the input text stay in step through InputValue. Click_SendOK sends
 * the chosen amount and hides the panel. fn_Init must run first so the static self points at this
 * instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class PoetryCombine : MonoBehaviour {
    public static PoetryCombine self;
	public LocalizationText Text_Introduce;
	public Text Text_Poetry,Text_ToPoetry,Text_MinNum,Text_MaxNum,InputText;
	public int InputValue;
	public Slider slider;
	public int CurHeroType;
    /// <summary>
    /// Holds the class to produce, one above the class passed to fn_OpenPanel; this is the class
    /// the request sends.
    /// </summary>
    private int ClassLV = 1;
    public int MinNum = 1;
    public int MaxNum = 100;
    public void fn_Init(){
        self = this;
    }
	// Use this for initialization
	void Start () {
	}
    private int fn_GetMaxGlodLimit(int classLv, int poetryNum) {
        // Class 1 costs five poems per combine and any other class costs two, with integer
        // division flooring the result; for example, poetryNum 23 gives 4 at class 1 and 11 at
        // class 2.
        int MaxGlodLimit = (classLv == 1 ? poetryNum / 5 : poetryNum / 2);
        slider.maxValue = MaxGlodLimit;
        Text_MaxNum.text = MaxGlodLimit.ToString();
        return MaxGlodLimit;
    }
    public void fn_OpenPanel(int heroType, int classLv, int poetryNum) {
        ClassLV = classLv + 1;
        CurHeroType = heroType;
        string IntroduceKey = (classLv == 1 ? "IDS_FRAMEINFO_ComPoetIntroduce1" : "IDS_FRAMEINFO_ComPoetIntroduce2");
        Text_Introduce.KeyString = IntroduceKey;
        string PoetryKey = (classLv == 1 ? "IDS_FRAMEINFO_HasPoetry1" : "IDS_FRAMEINFO_HasPoetry2");
        string ToPoetryKey = (classLv == 1 ? "IDS_FRAMEINFO_HasPoetry2" : "IDS_FRAMEINFO_HasPoetry3");
        string TypeName = Localization.Get(UI_ShowMode.self.fn_GetHeroTypeKeyName(heroType));
        Text_Poetry.text = Localization.Get(PoetryKey).Replace("xxx", TypeName) + ": " + poetryNum;
        Text_ToPoetry.text = Localization.Get(ToPoetryKey).Replace("xxx", TypeName);
        Text_MinNum.text = MinNum.ToString();
        slider.minValue = MinNum;
        // MaxNum follows the slider maximum so Click_AddMoney clamps to the same range the slider
        // allows.
        MaxNum = fn_GetMaxGlodLimit(classLv, poetryNum);
        InputValue = MinNum;
        fn_UpdateInOutShow();
        this.transform.gameObject.SetActive(true);
    }
    private void fn_UpdateInOutShow() {
        slider.value = InputValue;
        InputText.text = InputValue.ToString();
    }
    public void Drag_Slider() {
        // Casting the slider value to int truncates any fraction.
        InputValue = (int)slider.value;
        fn_UpdateInOutShow();
    }
    public void Click_AddMoney(int value) {
        // value may be negative to step down; for example, InputValue 3 with value -5 and MinNum 1
        // clamps to 1.
        InputValue = Mathf.Clamp(InputValue + value * 1, MinNum, MaxNum);
        fn_UpdateInOutShow();
    }
    public void Click_SendOK() {
        // The request goes out only for a positive amount, but the panel hides in every case.
        if (InputValue > 0) {
            UI.inst.AVATAR.reqPoetryCombine(CurHeroType, ClassLV, InputValue);
        }
        this.transform.gameObject.SetActive(false);
    }
}
