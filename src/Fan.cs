/*
 * Drives a prize wheel. The run button starts one coroutine that ramps the speed up and another
 * that turns the wheel each frame while the speed is above zero. The stop button starts a
 * coroutine that decays the speed. When the speed reaches zero, the resting angle becomes a slot
 * number, which is mapped to a server value and sent through RandomMap. CurSpeed is the only state
 * the three coroutines share.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 大转盘脚本
/// M243-M253
/// </summary>
public class Fan : MonoBehaviour {
	
	public RectTransform TransFans;
	public Button ButtonRun;
	public Button ButtonStop;
	public float CurSpeed;
	/// <summary>
	/// Degrees turned per frame at full speed. IE_AddSpeed adds 0.05 a frame, so reaching 8 from
	/// rest takes 160 frames.
	/// </summary>
	float MaxSpeed = 8;
	
	void Start () {
	fn_Init();
	}
	/// <summary>
	/// 初始化
	/// </summary>
	void fn_Init()
	{
		ButtonRun.interactable = true;
		ButtonStop.interactable = true;
		ButtonRun.gameObject.SetActive(true);
		ButtonStop.gameObject.SetActive(false);
		TransFans.localEulerAngles = Vector3.zero;
	}
	/// <summary>
	/// 加速
	/// </summary>
	IEnumerator IE_AddSpeed(){
		while(CurSpeed < MaxSpeed){
			CurSpeed = Mathf.Clamp(CurSpeed+0.05f,0,MaxSpeed);
			yield return null;
		}
		ButtonRun.gameObject.SetActive (false);
		ButtonStop.gameObject.SetActive (true);
	}
	/// <summary>
	/// 减速
	/// </summary>
	IEnumerator IE_DecSpeed(){
		while(CurSpeed > 0)
		{
			// The speed decays 1.5% a frame and snaps to zero below 0.05, so this loop and
			// IE_Rotate both end after a finite number of frames.
			CurSpeed = Mathf.Clamp(CurSpeed*0.985f,0,MaxSpeed);
			if(CurSpeed < 0.05f){
				CurSpeed = 0;
			}
			yield return null;
		}
	}
	/// <summary>
	/// 转动
	/// </summary>
	IEnumerator IE_Rotate(){
		while (CurSpeed > 0) {
			TransFans.Rotate(0,0,-CurSpeed);
			yield return null;
		}
		// The stop button is disabled before the one-second wait, so the result is sent once per
		// spin.
		ButtonStop.interactable = false;
		int rotatePosID = fn_TransGapID(TransFans.localEulerAngles.z);
		Debug.Log("Stop2:"+rotatePosID);
		yield return new WaitForSeconds(1);
		RandomMap.self.fn_reqIllusoryOpenMystery(fn_MappingSendID(rotatePosID));
	}
	/// <summary>
	/// 开始转动
	/// </summary>
	public void Click_StartRotate(){
		// Order matters: StartCoroutine runs IE_AddSpeed up to its first yield, so CurSpeed is
		// already above zero when IE_Rotate checks it. Started the other way round from rest, the
		// spin loop would exit at once.
		StartCoroutine(IE_AddSpeed());
		StartCoroutine(IE_Rotate());
		ButtonRun.interactable = false;
	}
	
	/// <summary>
	/// 停止转动
	/// </summary>
	public void Click_StopRotate(){
		StartCoroutine (IE_DecSpeed());
		ButtonStop.interactable = false;
	}
	/// <summary>
	/// 初始偏移18度 一格36度 
	/// </summary>
	/// <returns>The gap I.</returns>
	int fn_TransGapID(float rotZ){
		// Each slot is 36 degrees, shifted by half a slot. For example, z=350 gives
		// (350+18)%360/36 = 0, z=17 gives 0 and z=18 gives 1. Results run from 0 to 9.
		int FanRotId = ((int)rotZ+18)%360/36;
		return FanRotId;
	}
	//服务器发的顺序见零钱文档
	int fn_MappingSendID(int rotatePosID){
		int ServerSendID = 0;
		// A slot outside 0 to 9 keeps 0. Slots 1 and 7 both give 3, and slots 4 and 9 both give 8.
		switch(rotatePosID){
		case 0:ServerSendID = 7;break;
		case 1:ServerSendID = 3;break;
		case 2:ServerSendID = 2;break;
		case 3:ServerSendID = 5;break;
		case 4:ServerSendID = 8;break;
		case 5:ServerSendID = 4;break;
		case 6:ServerSendID = 1;break;
		case 7:ServerSendID = 3;break;
		case 8:ServerSendID = 6;break;
		case 9:ServerSendID = 8;break;
		}
		return ServerSendID;
	}
	void Update () {
		// Resets the wheel only while it is stopped.
		if(Input.GetKeyDown(KeyCode.S) && CurSpeed == 0){
			fn_Init();
		}
	}
}
