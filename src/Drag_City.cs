/*
 * Slides and tilts a layered city backdrop from horizontal drags and gyroscope motion, and manages
 * the landmark buttons laid over it. Drags and the gyroscope feed Damp, which Update decays each
 * frame and passes to OnDragRun, where CurRata (the 0..1 scroll position) places every layer and
 * button. While the buttons are shown, Update also brightens the outline under the touched
 * landmark. The show and hide coroutines share CurValue, the overall button alpha.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Drag_City : MonoBehaviour , IDragHandler,IDropHandler {

	public RectTransform CityUp;
	public RectTransform CityDown;
	public RectTransform CityGate;
	private float PosY1;
	private float PosY2;
	private float PosY3;
	private float CityPosOffset;
	private float GatePosOffset;
	public float MaxPos = 2;
	public float MaxRot = 0.6f;
	public float SkyMotion = 1;
	public float GateMotion = 0.5f;
	public bool ReduceGateWarp = true;

	private float CurRata = 0.5f;			//滑动的相对横坐标（0~1）
	private static Gyroscope gyro;			//陀螺仪对象
	[HideInInspector]
	public float Damp = 0;
	public RectTransform[] ButtonParentArray = new RectTransform[7];	//路标按钮的容器数组
	public RectTransform[] ButtonArray = new RectTransform[7];			//按钮类型数组
	private RectTransform CityPlane;

	public UI_ShowMode UIShowScript;
	public MainSound SoundScript;
	public GameObject ArenaLock;

	private Color LineColor = new Color(1,0.95f,0.85f,0.6f);
	public GameObject pickObj;		//用于描边
	public GameObject backObj;

	// Use this for initialization
	void Start () {
		// The starting y positions and x offsets are kept so that OnDragRun changes only x and
		// rotation relative to them.
		PosY1 = CityUp.anchoredPosition.y;
		PosY2 = CityDown.anchoredPosition.y;
		PosY3 = CityGate.anchoredPosition.y;
		CityPosOffset = CityDown.anchoredPosition.x;
		GatePosOffset = CityGate.anchoredPosition.x;

		gyro = Input.gyro;
		gyro.enabled = true;
		OnDragRun (0);
		fn_ResetOutlineAlpha ();
	}
	
	//我们用它的Interface 来实现 IDragHandler 
	public void OnDrag(PointerEventData eventData) {
		pickObj = eventData.pointerCurrentRaycast.gameObject;

		// Leaving every landmark clears backObj, so touching a landmark again replays its jump
		// animation.
		if(pickObj == null || !((IList)ButtonParentArray).Contains(pickObj.GetComponent<RectTransform>())){
			backObj = null;
		}

		//当鼠标拖拽的时候就会调用到此函数，其鼠标点击的物体为画布上所点击的的坐标（moveData.pointerCurrentRaycast.screenPosition）
		if (eventData.delta.x != 0) {
			// Drag speed becomes Damp, which Update keeps applying and decaying after the finger
			// stops.
			Damp = eventData.delta.x * 0.3f;

		}
	}

	public void OnDrop(PointerEventData eventData) {
		pickObj = null;
		backObj = null;
	}

	private void fn_ResetOutlineAlpha(){
		for (int i = 0; i < ButtonParentArray.Length; i++) {
			Transform parent = ButtonParentArray [i];
			if (parent.childCount > 0) {
				Image LineImg = parent.GetChild (0).GetComponent<Image> ();
				LineImg.color = LineColor;
			}
		}
	}

	//触碰到地标后，改描边不透明度
	private void fn_SetOutlineAlpha(){
		for (int i = 0; i < ButtonParentArray.Length; i++) {
			Transform parent = ButtonParentArray [i];
			if (parent.childCount > 0) {
				Image LineImg = parent.GetChild (0).GetComponent<Image> ();
				if (pickObj != null && pickObj.transform == parent) {
					// The touched outline gains 0.1 alpha per frame, so from the base 0.6 it
					// reaches 1 in four frames; the other outlines lose 0.05 per frame back down
					// to 0.6.
					LineImg.color = new Color (LineColor.r, LineColor.g, LineColor.b, Mathf.Clamp(LineImg.color.a + 0.1f, LineColor.a, 1));
					// The jump animation plays only when the touched landmark changes.
					if(pickObj != backObj){
						ButtonArray[i].GetComponent<Animator>().Play("Text_Jump");
					}
					backObj = pickObj;
				} else {
					LineImg.color = new Color (LineColor.r, LineColor.g, LineColor.b, Mathf.Clamp(LineImg.color.a - 0.05f, LineColor.a, 1));
				}
			}
		}
	}

	//实现拖拽的区域
	private void OnDragRun(float DtX){
		// Each unit of input moves CurRata by 0.002, so a Damp of 2.76 moves it by 0.00552; at
		// CurRata 0.75 with MaxPos 2, the layers sit at x = 1.
		CurRata += DtX * 0.002f;
		CurRata = Mathf.Clamp01 (CurRata);
		float MovePos = Mathf.Lerp (-MaxPos, MaxPos, CurRata);
		float RotZ = Mathf.Lerp (-MaxRot, MaxRot, CurRata);
		//蓝天不动，移动背景
		CityUp.anchoredPosition = new Vector2 (MovePos, PosY1);
		CityUp.eulerAngles = new Vector3 (0, 0, -RotZ * SkyMotion);
		//第二层背景
		CityDown.anchoredPosition = new Vector2 (MovePos + CityPosOffset, PosY2);
		CityDown.eulerAngles = new Vector3 (0, 0, RotZ);
		//大门动态
		CityGate.anchoredPosition = new Vector2 (MovePos * GateMotion + GatePosOffset, PosY3);
		for(int i=0;i<ButtonParentArray.Length;i++){
			// Buttons are copied to their landmark positions so they follow the moving layers.
			ButtonArray[i].position = ButtonParentArray[i].position;
		}
		//减弱大门旋转,填充漂移
		if (ReduceGateWarp) {
			float ResRata = CityDown.eulerAngles.z;
			// eulerAngles.z reads back in 0..360, so 359.4 becomes -0.6 and the gate turns -0.3,
			// half the tilt of the lower layer.
			ResRata = ResRata > 180 ? (ResRata - 360) : ResRata;
			CityGate.eulerAngles = Vector3.forward * ResRata * 0.5f;
		}
	}

	public void fn_ShowAllButtons(Text ButtonText){
		Button_OnOff = !Button_OnOff;
		ButtonText.text = Button_OnOff ? "隐藏路标" : "显示路标";
		// StopCoroutine by name halts runs that were started by name, so a new toggle replaces an
		// unfinished fade.
		this.StopCoroutine ("IE_ShowButtons");
		this.StopCoroutine ("IE_ShowOneButton");
		StartCoroutine ("IE_ShowButtons", Button_OnOff ? 1 : 0);
	}

	private bool Button_OnOff = true;
	public AnimationCurve ShowCurve = new AnimationCurve(new Keyframe(0,0),new Keyframe(3,1));
	private float CurValue = 1;
	//duration 0.2秒显示出所有的建筑按钮
	public IEnumerator IE_ShowButtons(float TargetValue){
		while (CurValue != TargetValue) {
			// CurValue moves 5 per second, so a full show or hide takes 0.2 seconds, and the
			// outlines follow at CurValue times the base alpha.
			CurValue = Mathf.MoveTowards (CurValue, TargetValue, Time.deltaTime * 5f);
			for (int i = 0; i < ButtonArray.Length; i++) {
				ButtonArray [i].GetComponent<CanvasGroup> ().alpha = CurValue;
			}
			for (int i = 0; i < ButtonParentArray.Length; i++) {
				if (ButtonParentArray [i].childCount > 0) {
					ButtonParentArray [i].GetChild (0).GetComponent<Image> ().color = new Color (LineColor.r, LineColor.g, LineColor.b, CurValue * LineColor.a);
				}
			}
			yield return null;
		}
	}

	//若最后关闭隐藏，进来时做的处理
	public void fn_AutoHideButtons(){
		if (!Button_OnOff) {
			for (int i = 0; i < ButtonArray.Length; i++) {
				ButtonArray [i].GetComponent<CanvasGroup> ().alpha = 0;
			}
			for (int i = 0; i < ButtonParentArray.Length; i++) {
				ButtonParentArray [i].GetChild (0).GetComponent<Image> ().color = new Color (LineColor.r, LineColor.g, LineColor.b, 0);
			}
		}
	}
	

	//显示单个物体 3秒完成
	public IEnumerator IE_ShowOneButton(int ButtonIndex){
		CanvasGroup Bt_Canvas = ButtonArray [ButtonIndex].GetComponent<CanvasGroup> ();
		Image LineImg = ButtonParentArray [ButtonIndex].GetChild (0).GetComponent<Image> ();
		float Delay = 0;
		float TargetValue = 3;
		while (Delay != TargetValue) {
			// Delay runs from 0 to 3 at 1 per second, and the alpha follows ShowCurve, which by
			// default goes from 0 at time 0 to 1 at time 3.
			Delay = Mathf.MoveTowards (Delay, TargetValue, Time.deltaTime);
			Bt_Canvas.alpha = ShowCurve.Evaluate(Delay);
			LineImg.color = new Color (LineColor.r, LineColor.g, LineColor.b, ShowCurve.Evaluate(Delay) * LineColor.a);
			yield return null;
		}
	}

	//点击button的时候
	public void fn_ClickMainButton(int ButtonIndex){
		CanvasGroup Bt_Canvas = ButtonArray [ButtonIndex].GetComponent<CanvasGroup> ();
		// A faded button (alpha under 0.2) is revealed on its own, and one above 0.5 is entered;
		// in between, nothing happens.
		if (Bt_Canvas.alpha < 0.2f) {
			SoundScript.fn_PlayEffectSound(SoundScript.Sound_DaDa,true);
            StartCoroutine ("IE_ShowOneButton", ButtonIndex);
		}
		else if(Bt_Canvas.alpha > 0.5f){
			// Indices 0 to 5 enter their scenes, with index 5 using its own sound; any higher
			// index opens settings.
			if (ButtonIndex < 6) {
				//冒险场景的特殊声音
				if (ButtonIndex == 5) {
					SoundScript.fn_PlayEffectSound(SoundScript.Sound_Gate,true);
				} else {
					SoundScript.fn_PlayEffectSound (SoundScript.Sound_Enter,true);
				}
				UIShowScript.Click_QuickEnterScene (ButtonIndex);
			}
			//设置场景的特殊声音
			else {
				SoundScript.fn_PlayEffectSound(SoundScript.Sound_DaDa,true);
				UIShowScript.fn_SwitchUIScene (UI_ShowMode.SwitchedScene.O_Setting, false);
			}
		}
	}

	// Update is called once per frame
	void Update () {
		if (this) {
			// Gyroscope acceleration adds to Damp, and multiplying by 0.92 each frame lets it fade
			// until it falls below 0.001.
			Damp += gyro.userAcceleration.x * 2;
			if (Mathf.Abs (Damp) > 0.001f) {
				Damp *= 0.92f;
				OnDragRun (Damp);
			}

			if (Input.GetMouseButtonDown (0)) {
				pickObj = EventSystem.current.currentSelectedGameObject;
			}
			if (Input.GetMouseButtonUp (0)) {
				pickObj = null;
				backObj = null;
			}

            // Outline tracking runs only while the buttons are shown and fully faded in.
            if (Button_OnOff && CurValue == 1)
            {
                fn_SetOutlineAlpha();
            }
        }
	}
}
