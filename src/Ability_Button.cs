/*
 * Drives one ability button: it fills its name and cost from the ability table and tells a short
 * tap from a long press. OnPointerDown records the press time and starts a timer coroutine, and
 * OnPointerUp turns that time into the press duration and closes the tips. A press held past
 * ClickTimeRange opens the ability tips, while a shorter one lets OnPointerClick act on the
 * button's state.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class Ability_Button : MonoBehaviour , IPointerDownHandler, IPointerUpHandler, IPointerClickHandler{
	public int AbilityID;
	public int Level;
	public int CostValue;
	public enum STATE{
		STATE_OFF, STATE_ACTIVABLE, STATE_ON
	};
	public STATE state;
	private bool isDown = false;
	private HeroConfig ConfigScript;
	private float delay = 0;
	private Image NameLab;

	#region PointerEvent
	void Awake(){
		ConfigScript = HeroConfig.self;
		NameLab = transform.Find ("NameLab").GetComponent<Image> ();
		fn_SetAbilityName_Cost ();
	}

	// Use this for initialization
	void Start () {
		
	}

	public void fn_SetAbilityName_Cost(){
        // The localized content is split at the full-width colon, and the part before it is shown
        // as the name.
        string[] StrArr = Localization.Get(JSonLoader.self.GetTableInfo(JSonLoader.self.HeroAbilityList, AbilityID, "content").ToString()).Split(new char[]{ '：'});
		NameLab.transform.Find ("Text_Name").GetComponent<Text> ().text = StrArr [0];
		int cost = int.Parse (JSonLoader.self.GetTableInfo (JSonLoader.self.HeroAbilityList, AbilityID, "costValue").ToString ());
		CostValue = cost;
		transform.Find ("Image_Cost/Text").GetComponent<Text> ().text = cost.ToString ();
	}

	public void fn_SetSingleButtonValue(int abilityID, int level){
		AbilityID = abilityID;
		Level = level;
		Debug.Log ("fn_SetSuperStaminaValue:" + abilityID);
        string[] StrArr = Localization.Get(JSonLoader.self.GetTableInfo(JSonLoader.self.HeroAbilityList, AbilityID, "content").ToString()).Split(new char[] { '：' });
        // A nonzero level is appended to the name, so level 2 shows the name followed by "+2".
        NameLab.transform.Find ("Text_Name").GetComponent<Text> ().text = StrArr [0] + (level == 0 ? string.Empty : "+" + level);
	}

	public void OnPointerClick(PointerEventData eventData){
		// Unity raises PointerUp before PointerClick, so delay already holds the press duration
		// here, and only taps shorter than ClickTimeRange act.
		if(delay < ConfigScript.ClickTimeRange){
			Debug.Log("判断各种状态，显示信息或确定弹窗  ID:" + AbilityID);
			if (state == STATE.STATE_ON) {
				DnyamicInfoManager.self.fn_AddShowDnyInfo (Localization.Get ("IDS_DNYINFO_HasAbility"));
			} else if (state == STATE.STATE_ACTIVABLE) {
				Dictionary<string, int> infoDict = UI.inst.AVATAR.GetHeroInfoDict (HeroAbility.self.OpenHeroID);
				// The hero needs at least CostValue points, so with 3 points and a cost of 3 the
				// unlock window opens.
				if (infoDict ["AbilityPoint"] >= CostValue) {
					Debug.Log ("允许解锁能力(弹窗)");
					HeroAbility.self.fn_OpenAddAbility (AbilityID, GetComponent<RectTransform> ());
				} else {
					DnyamicInfoManager.self.fn_AddShowDnyInfo (Localization.Get ("IDS_DNYINFO_NotEnoughAbility"));
				}
			} else if (state == STATE.STATE_OFF) {
				DnyamicInfoManager.self.fn_AddShowDnyInfo (Localization.Get ("IDS_DNYINFO_NotOnAbility"));
			}
		}
	}
		
	public void OnPointerDown(PointerEventData eventData){
		isDown = true;
		delay = Time.time;
		StartCoroutine (IE_WaitIconShowTime ());
	}

	public void OnPointerUp(PointerEventData eventData){
		isDown = false;
		delay = Time.time - delay;
		//关闭提示脚本
		HeroAbility.self.fn_CloseAbilityTips();
	}

	private IEnumerator IE_WaitIconShowTime(){
		yield return new WaitForSeconds (ConfigScript.ClickTimeRange);
		if (isDown) {
			// The tips show the next level clamped to 0..5, so a button at Level 5 still asks for
			// level 5.
			HeroAbility.self.fn_OpenAbilityTips (AbilityID, Mathf.Clamp(Level + 1,0,5), transform.position);
		}
	}
	#endregion
}
