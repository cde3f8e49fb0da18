/*
 * Controls the court screen. fn_Init registers the singleton and asks the avatar to check badge
 * state. fn_ShowCourtCornShow lights the main court badge whenever either sub-badge is on.
 * Click_OpenFrame opens the overlay with one of two frames.
 */
using UnityEngine;
using UnityEngine.UI;

public class C_CourtMain : MonoBehaviour
{
	public static C_CourtMain self;
	public GameObject Icon_CourtCorn;
	public GameObject Icon_ButCorn_LS;
	public GameObject Icon_ButCorn_ZW;
	public Transform ZhengWu_Black;
	private void Start()
	{
	}
	public void fn_Init()
	{
		C_CourtMain.self = this;
		UI.inst.AVATAR.fn_CheckCornShow();
	}
	public void fn_ShowCourtCornShow(bool LingShang, bool ZhengWu)
	{
		this.Icon_CourtCorn.SetActive(LingShang || ZhengWu);
		this.Icon_ButCorn_LS.SetActive(LingShang);
		this.Icon_ButCorn_ZW.SetActive(ZhengWu);
	}
	public void Click_OpenFrame(int winID)
	{
		Transform lingShangFrame = this.ZhengWu_Black.FindChild("Frame_LingShang");
		Transform zhengWuFrame = this.ZhengWu_Black.FindChild("Frame_ZhengWu");
		this.ZhengWu_Black.gameObject.SetActive(true);
		// winID 1 shows Frame_LingShang; any other value shows Frame_ZhengWu.
		if (winID == 1)
		{
			lingShangFrame.gameObject.SetActive(true);
			zhengWuFrame.gameObject.SetActive(false);
		}
		else
		{
			lingShangFrame.gameObject.SetActive(false);
			zhengWuFrame.gameObject.SetActive(true);
		}
	}
}
