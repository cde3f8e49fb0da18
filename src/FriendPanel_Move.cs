/*
 * Slides a list panel between x = -230 (hidden) and x = 0 (shown) in a coroutine, fading a black
 * backdrop with it. The scroll-list buttons are disabled as soon as closing starts. They are
 * enabled only after opening finishes, so nothing is clickable mid-slide.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class FriendPanel_Move : MonoBehaviour 
{
	private RectTransform ListFrame;
	private Image BlackBottom;
	public RectTransform Scrooll_Parent;

	void Start ()
	{
		BlackBottom = GetComponent<Image>();
		ListFrame = transform.GetChild(0).GetComponent<RectTransform>();
	}

	public void Click_MoveList (bool ListOnOff)
	{
		StartCoroutine(IE_MoveList(ListOnOff));
	}

	IEnumerator IE_MoveList (bool ListOnOff)
	{
		int TargetValue = ListOnOff ? 0 : -230;
		if (ListOnOff)
		{
			ListFrame.gameObject.SetActive(true);
			BlackBottom.enabled = true;
		}
		else
			fn_SetButtonOnOff(false);

		float MoveSpeed = 10;
		float CurPosX = ListFrame.anchoredPosition.x;
		// The exact comparison ends because MoveTowards returns the target once it is within one
		// step. At 10 units per frame, a full trip takes 23 frames.
		while (CurPosX != TargetValue)
		{
			CurPosX = Mathf.MoveTowards (CurPosX, TargetValue, MoveSpeed);
			ListFrame.anchoredPosition = new Vector2(CurPosX,0);
			// Alpha is (x+230)/2/255, so it is 0 at x = -230 and 115/255 (about 0.45) at x = 0.
			BlackBottom.color = new Color(0,0,0,(CurPosX + 230)/2/255);

			yield return null;
		}

		if (ListOnOff)
		{
			fn_SetButtonOnOff(true);
			BlackBottom.GetComponent<Button>().enabled = true;
		}
		else
		{
			ListFrame.gameObject.SetActive(false);
			BlackBottom.enabled = false;
			BlackBottom.GetComponent<Button>().enabled = false;
		}

	}

	private void fn_SetButtonOnOff (bool OnOff)
	{
		for (int i = 0; i < Scrooll_Parent.childCount; i++)
		{
			Scrooll_Parent.GetChild(i).GetChild(0).GetComponent<Button>().enabled = OnOff;
		}

	}

	public void Click_SeekHelp ()
	{
	}
}
