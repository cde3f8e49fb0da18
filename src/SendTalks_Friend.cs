/*
 * Friend chat panel built on SendTalks_Root. other_Init, called from the base fn_Init, sets the
 * static instance, locks the input until a friend is chosen, initializes the friend and request
 * lists, and reads limits and badge states from the avatar. fn_OpenNewTalk unlocks the input,
 * clears the old bubbles, titles the bar, shows the locally held talk and asks the server for the
 * private chat. Outgoing text must pass the word filter, and friend requests and replies are
 * passed straight to the avatar.
 */
using UnityEngine;
using KBEngine;
using GameObject = UnityEngine.GameObject;
using UnityEngine.UI;

public class SendTalks_Friend : SendTalks_Root {

	public static SendTalks_Friend self;
	[Header("TalksWindow")]
	public Friends_SetParament FriendList_Script;
	public Text Text_FrientNum;
	[Header("TalksWindow")]
	public Text TalkBarContent;
	public GameObject TalkTip;
	public InputField inputTalk;
	public Button sendButton;

	[Header("BreakWindow")]
	public GameObject BreakWindow;
	public Text BreakTip;
	
	[Header("ReqList")]
	public InputField inputAddName;
	public AddFriends_SetParament AddFriendList_Script;
	public GameObject Icon_ReqListCorn;
	public GameObject Icon_FrdButtonCorn;

	private float curTime;
	private int MaxStringNum=200;

	public override void other_Init() {
		self = this;
		// Without a loaded JSonLoader everything after the static instance is skipped.
		if (JSonLoader.self == null)return;
		fn_ActiveTalkInput(false);
		FriendList_Script.fn_SetInitParament();
		AddFriendList_Script.fn_SetInitParament();
		
		if (avatar != null) {
			MaxTalkCount = avatar.MaxTalkCount;	
		}

		MaxStringNum = JSonLoader.self.GetLocalConfigure("MaxStringNum");
		inputTalk.characterLimit=MaxStringNum;
		bool Show = avatar.fn_HasUnclear_ReqFriend();
		fn_ShowReqCornIcon(Show);
		// The friend-button badge shows for pending requests or for fn_HasUnclear_FriendTalk.
		fn_ShowFrdBtnCornIcon(Show || avatar.fn_HasUnclear_FriendTalk());
		fn_UpdateFriendNumShow();
	}

	public void fn_OpenBreakWindow(string pName) {
		// The "xxx" placeholder in the localized text is replaced by the friend's name.
		BreakTip.text = Localization.Get("IDS_FRIEND_EnterBreak").Replace("xxx",pName);
		BreakWindow.SetActive(true);
	}

	public void fn_OpenNewTalk(ulong pID) {
		if (!inputTalk.interactable)fn_ActiveTalkInput(true);
		avatar.fn_SetCurTalk(pID);
		// Clearing comes before the local talk is shown, so no bubbles from the previous friend,
		// or from a history still loading, stay visible.
		fn_ClearAllTalk();
		fn_SetTalkBarText(avatar.fn_GetFriendName(pID));
		avatar.fn_ShowLocalTalk(pID);
		avatar.reqGetPrivateChat(pID);
	}

	public void fn_ActiveTalkInput(bool Active) {
		inputTalk.interactable = Active;
		sendButton.interactable = Active;
		TalkTip.SetActive(!Active);
		if(!Active)fn_SetTalkBarText(Localization.Get("IDS_FRIEND_NotOpen"));
	}

	public void fn_SetTalkBarText(string content) {
		TalkBarContent.text = content;	
	}

	#region SendTalk
	public override void click_SendSelfTalk() {
		if (InputText.text == string.Empty)return;
		// If the filter changed anything, nothing is sent and the box keeps the filtered text.
		if (!Check_FilterStr())return;
		avatar.sendPrivateChat(avatar.curTalkID, InputText.text);
		InputText.text = string.Empty;
	}
	
	private bool Check_FilterStr() {
		string rawStr = this.InputText.text;
		
		// The input is overwritten with the filtered text before the comparison, so a changed
		// message stays replaced.
		this.InputText.text = DFACheck.self.fn_FilterStr(rawStr,true);
		
		return rawStr == this.InputText.text;
	}

	#endregion

	#region InviteFriend
	public void click_reqAddFriend_byName() {
		// A name that is only whitespace counts as empty and shows a notice instead.
		if (inputAddName.text.Trim() == string.Empty) {
			DnyamicInfoManager.self.fn_AddShowDnyInfo(Localization.Get("IDS_DNYINFO_MustInputName"));
		}
		else {
			avatar.reqAddFriend (0, inputAddName.text.Trim());
			inputAddName.text = string.Empty;
		}
	}
	
	public void fn_replyAddFriend(ulong pID, int Yes_No) {
		avatar.replyAddFriend (pID, Yes_No);	//是否同意邀请
	}
	#endregion

	public void fn_ShowReqCornIcon(bool Show) {
		Icon_ReqListCorn.SetActive(Show);
	}

	public void fn_ShowFrdBtnCornIcon(bool Show) {
		Icon_FrdButtonCorn.SetActive(Show);
	}
	
	public void fn_NewTalkSoundTips() {
		// The sound plays at most once per 30 seconds, and always on the first call. For example,
		// it plays at t=10, stays silent at t=25 and plays again at t=41.
		if (curTime == 0 || Time.time - curTime > 30) {
			Debug.Log("声响：" + curTime);
			MainSound.self.fn_PlayEffectSound(MainSound.self.Sound_Tips_Talks, true);
			curTime = Time.time;
		}
	}

	public void fn_UpdateFriendNumShow() {
		int[] FriendNum = avatar.fn_GetFriendNum();
		// Shown as "first/second", taken from the first two entries of the avatar's array.
		Text_FrientNum.text = FriendNum[0] + "/" + FriendNum[1];	
	}

}
