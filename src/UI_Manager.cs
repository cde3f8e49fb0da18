/*
 * Keeps the current UI scene mode and a saved tutorial view, and runs the black fade used to
 * return from the battle scene to the main UI. fn_EnterUIScene starts the sequence: fade to black
 * inside the battle scene, swap the scenes, then fade back in.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class UI_Manager : MonoBehaviour {

	public static UI_Manager self;
	public CanvasGroup BlackFade;
	[HideInInspector]
	public bool ListOnOff= false;

	public int openStateFlagID; // 记录打开过的状态，便于退出时恢复状态
	public int openStateLabBigID;
	public float openScrollPosY;
	public UI_ShowMode.SwitchedScene CurSceneMode = UI_ShowMode.SwitchedScene.A_MainCity;

	/// <summary>
	/// Stores the view that fn_SetTutOpenState later restores; until this runs, the stored values
	/// are 0.
	/// </summary>
	public void fn_SetTutOpenState_Para(int flagID, int LabID, float posY){
		openStateFlagID = flagID;
		openStateLabBigID = LabID;
		openScrollPosY = posY;
	}

	public void fn_SetTutOpenState(){
		Tut.self.fn_LabReset(openStateFlagID, openStateLabBigID, openScrollPosY);
	}

	void Awake(){
		self = this;
		Debug.Log (self);
	}

	// Use this for initialization
	void Start () {
    }

	public bool fn_isInFightUI(UI_ShowMode.SwitchedScene Scene){
		// The result depends only on CurSceneMode: it is true for the encounter, contend, contend
		// GJ, match and friends modes.
		return CurSceneMode == UI_ShowMode.SwitchedScene.H_Encounter || CurSceneMode == UI_ShowMode.SwitchedScene.I_Contend || 
			CurSceneMode == UI_ShowMode.SwitchedScene.I2_Contend_GJ || CurSceneMode == UI_ShowMode.SwitchedScene.J_Match || 
				CurSceneMode == UI_ShowMode.SwitchedScene.F_Friends;
	}

	public void fn_SetCurrentScene(UI_ShowMode.SwitchedScene Scene){
		CurSceneMode = Scene;
	}

	public IEnumerator IE_FadeOut(string SceneName){
		GameObject[] sceneRoots = SceneManager.GetSceneByName(SceneName).GetRootGameObjects();
		foreach (GameObject root in sceneRoots) {
			if (root.name == "Canvas") {
				// The fade image moves under the scene's root object named Canvas so that it draws
				// inside that scene.
				BlackFade.transform.SetParent (root.transform);
				break;
			}
		}

		BlackFade.gameObject.SetActive (true);
		BlackFade.alpha = 0;

		float alpha = 0;
		while (alpha < 1) {
			// Alpha rises by 1 per second, so the fade to black takes about one second.
			alpha = Mathf.Clamp01 (alpha + Time.deltaTime);
			BlackFade.alpha = alpha;
			yield return null;
		}
	}

	public IEnumerator IE_FadeIn(){
		float alpha = 1;
		while (alpha > 0) {
			// Fades in twice as fast, in about half a second, then hides the image so it no longer
			// covers the UI.
			alpha = Mathf.Clamp01 (alpha - Time.deltaTime * 2f);
			BlackFade.alpha = alpha;
			yield return null;
		}
		BlackFade.gameObject.SetActive (false);
	}

	public void fn_EnterUIScene(){
		StartCoroutine (IE_EnterUIScene ());
	}

	/// <summary>
	/// The unload and load run only after the screen is fully black, so the scene swap is hidden
	/// behind the fade. The fade image goes back to its own parent first, so it is not unloaded
	/// with the battle scene.
	/// </summary>
	IEnumerator IE_EnterUIScene(){
		Transform fadeParent = BlackFade.transform.parent;
		yield return StartCoroutine (IE_FadeOut ("BattleLand"));
		BlackFade.transform.SetParent (fadeParent);
		SceneManager.UnloadScene ("BattleLand");
		SceneManager.LoadScene ("MainUI", LoadSceneMode.Additive);
		yield return StartCoroutine (IE_FadeIn ());
	}
}
