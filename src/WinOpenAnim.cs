/*
 * Fades and scales a window in whenever it is enabled, provided UI.inst exists.
 */
using UnityEngine;
using System.Collections;

public class WinOpenAnim : MonoBehaviour {

	CanvasGroup cg;
	public bool UseChild = true;

	// Use this for initialization
	void Start () {		
	}

	void OnEnable(){
		if (UI.inst) {
			StartCoroutine (IE_FadeShowWindow ());
		}
	}
	
	IEnumerator IE_FadeShowWindow(){
		Transform trans = UseChild ? transform.GetChild (0) : transform;
		if (!transform.GetComponent<CanvasGroup> ()) {
			transform.gameObject.AddComponent<CanvasGroup> ();
		}
		cg = transform.GetComponent<CanvasGroup> ();
		cg.alpha = 0;

		while (cg.alpha < 1) {
			// Alpha rises 4 per second, so the fade takes about a quarter second; scale starts at
			// 0.7 and grows by 0.3 times AnimCurve's value, capped at 1.
			cg.alpha += Time.deltaTime * 4;
			trans.localScale = Vector3.one * Mathf.Clamp01(0.7f + UI.inst.AnimCurve.Evaluate (cg.alpha) * 0.3f);
			yield return null;
		}
	}
}
