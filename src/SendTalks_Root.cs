/*
 * Lays out chat bubbles by hand inside a scroll content rect. Each bubble is placed below the
 * previous one at the running height CurRectHeight, with a CapHeight gap. Once the total passes
 * the viewport height, the content grows and is scrolled to its bottom. A history is added one
 * bubble per frame by a coroutine, and the oldest bubble is dropped once MaxTalkCount is reached.
 * fn_Init must run before any bubble is added, because it caches the avatar and the viewport
 * height. Subclasses extend it through other_Init and click_SendSelfTalk.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using KBEngine;
using UnityEngine.UI;

public class SendTalks_Root : MonoBehaviour {
	
	private const int CapHeight = 30;
	
	public InputField InputText;
	
	public RectTransform TalksScrooll_Parent;
	private int ParentHeight;
	private int CurRectHeight;

	public RectTransform Ref_TalkItem_me;
	public RectTransform Ref_TalkItem_opp;

	public Avatar avatar;
	public int MaxTalkCount = 30;

	public int TalkFrameWidth = 500;

	void Awake () {

	}

	public void fn_Init() {
		if (UI.inst) {
			avatar = UI.inst.AVATAR;
			Debug.Log("avatar.avatarName:" + avatar.avatarName + "  eID:" + avatar.id);
		}
		// The viewport height is taken from the content's parent and later compared against
		// CurRectHeight.
		ParentHeight = (int)TalksScrooll_Parent.parent.GetComponent<RectTransform>().sizeDelta.y;
		
		other_Init();
	}
	
	public virtual void other_Init() {}
	void Start () {

	}
	
	#region LoadingAllTalks
	
	
	/// <summary>
	/// 添加所有聊天条目
	/// </summary>
	/// <param name="TalksArray">Talks array.</param>
	public void Shell_CreateAllTalks(List<string[]> TalksArray) {
		StartCoroutine(IE_AddAllTalks(TalksArray));	//添加滚动条目
	}

	private IEnumerator IE_AddAllTalks(List<string[]> TalksArray) {
		foreach (string[] talk in TalksArray) {
			fn_CheckRemoveFirstTalk();
			// Each entry holds the speaker name in [0] and the text in [1].
			fn_NewTalkBar(talk[0],talk[1]);
			yield return null;
		}			
	}

	/// <summary>
	/// 检查是否要移除第一条
	/// </summary>
	private void fn_CheckRemoveFirstTalk() {
		// The oldest bubble is removed, and every remaining one moves up by its height plus the
		// gap; a 100-high first bubble shifts the rest by 130. DestroyImmediate keeps childCount
		// and the loop from seeing the removed child.
		if (TalksScrooll_Parent.childCount >= MaxTalkCount) {
			RectTransform item_1 = TalksScrooll_Parent.GetChild(0).GetComponent<RectTransform>();
			int FirstHeight =  (int)item_1.sizeDelta.y;
			DestroyImmediate(item_1.gameObject);
			CurRectHeight -= FirstHeight + CapHeight;
			fn_CheckSetScrooll();
			foreach (RectTransform item in TalksScrooll_Parent) {
				item.anchoredPosition = new Vector2 (item.anchoredPosition.x,item.anchoredPosition.y + FirstHeight + CapHeight);		
			}
		}	
	}

	#endregion

	#region CreateTalk

	
	private void fn_NewTalkBar(string playerName, string talk) {
		// A bubble counts as the player's own when the speaker name equals the avatar's name.
		bool isTalkSelf = playerName == avatar.avatarName;
		RectTransform Ref_Item = isTalkSelf ? Ref_TalkItem_me : Ref_TalkItem_opp;
		
		RectTransform item = Instantiate(Ref_Item).GetComponent<RectTransform> ();
		item.sizeDelta = new Vector2 (TalkFrameWidth, item.sizeDelta.y);
		
		Text talkContent = item.transform.FindChild("Text_Content").GetComponent<Text>();
		Text FriendName = item.transform.FindChild("TalkTitle/Text_Name").GetComponent<Text>();
		FriendName.text = playerName;
		talkContent.text = talk;
		item.gameObject.SetActive(true);
		
		
		// Height is the text's preferred height plus 60, so a preferred height of 42 gives 102.
		int itemHeight = (int) talkContent.preferredHeight + 60;
		
		// Half the gap sits above each bubble, so the first bubble starts at 15.
		int curHeight = CurRectHeight + (CapHeight / 2);
		
		// Parenting comes before positioning so the anchored position is relative to the content.
		item.SetParent (TalksScrooll_Parent);
		
		item.localScale = Vector3.one;
		item.localPosition = Vector3.zero;
		item.anchoredPosition = new Vector2 (0, - curHeight);
		item.sizeDelta = new Vector2 (item.sizeDelta.x, itemHeight);
		
		// A 102-high first bubble leaves CurRectHeight at 132, and the next one starts at 147.
		CurRectHeight += itemHeight + CapHeight;
		
		fn_CheckSetScrooll ();
	}
	
	
	private void fn_CheckSetScrooll() {
		// With a 400 viewport and CurRectHeight 532, the content becomes 532 high and is offset by
		// 132 to show the bottom. At or below 400 the content is left as it is.
		if (CurRectHeight > ParentHeight) {
			TalksScrooll_Parent.sizeDelta = new Vector2 (TalksScrooll_Parent.sizeDelta.x,
			                                             CurRectHeight);
			TalksScrooll_Parent.anchoredPosition = new Vector2(TalksScrooll_Parent.anchoredPosition.x,
			                                                   TalksScrooll_Parent.sizeDelta.y - ParentHeight);									                                
		}
	}
	
	public void fn_ClearAllTalk() {
		// A history still being added one bubble per frame stops with the clear.
		StopAllCoroutines();
		CurRectHeight = 0;
		TalksScrooll_Parent.sizeDelta = new Vector2 (TalksScrooll_Parent.sizeDelta.x,
		                                             ParentHeight);
		TalksScrooll_Parent.anchoredPosition = new Vector2(TalksScrooll_Parent.anchoredPosition.x,
		                                                   0);
		// Children are destroyed from the end so the remaining indices stay valid.
		for (int i = TalksScrooll_Parent.childCount - 1; i >= 0; i--) {
			DestroyImmediate(TalksScrooll_Parent.GetChild(i).gameObject);	//将目标对象下的所有条目删除
		}
	}
	#endregion
	
	public virtual void click_SendSelfTalk() {}

}
