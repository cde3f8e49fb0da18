/*
 * Drives the challenge-invitation dialog. fn_Init finds the panel's buttons and content text,
 * wires three of them to reply or cancel requests on the avatar, and caches the avatar, so it must
 * run before OpenFrame or any click. OpenFrame chooses which buttons show for the invited side,
 * the inviting side or a close-only notice, fills in the text and shows the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChallengeFriend : MonoBehaviour {

	public static ChallengeFriend self;
	KBEngine.Avatar avatar;
	public Transform EnterPanel;

	Button btnOk,btnNot,btnCancel,btnClose;
		private Text txtFrame; //文本

    void Start () {
        
        
    }
    public void fn_Init()
    {
        self = this;

		// The paths are fixed relative to EnterPanel; if a child is renamed, FindChild returns
		// null and the GetComponent call throws.
		btnOk = EnterPanel.FindChild("Frame/Bottom_Red/Button_Ok").GetComponent<Button>();  //2个按钮
		btnNot = EnterPanel.FindChild("Frame/Bottom_Red/Button_Not").GetComponent<Button>();  
		btnCancel = EnterPanel.FindChild("Frame/Bottom_Red/Button_Cancel").GetComponent<Button>(); //一个按钮
		btnClose = EnterPanel.FindChild("Frame/Bottom_Red/Button_Close").GetComponent<Button>();    //一个按钮

        txtFrame = EnterPanel.FindChild("Frame/BottomFrame/ContentBoard/Text_Content").GetComponent<Text>();   //文本

		btnOk.onClick.AddListener (ClickRespChallenge);
		btnNot.onClick.AddListener (ClickReqNot);
		btnCancel.onClick.AddListener (ClickReqCancel);
        // The avatar is read once here; if it is null at that point, later clicks only log and
        // close without sending any request.
        avatar = UI.inst.AVATAR;
           
    }
    /// <summary>
    /// 回复邀请
    /// </summary>
    void ClickRespChallenge()
    {
        Debug.Log("接受");
        if(avatar != null)
        {
            // Reply 1 means accept, and the refuse handler below sends 0.
            avatar.reqReplyFreeChallenge(1);
        }
    }
    /// <summary>
    /// 拒绝邀请
    /// </summary>
    void ClickReqNot()
    {
        Debug.Log("拒绝");
        CloseFrame();

        if (avatar != null)
        {
            avatar.reqReplyFreeChallenge(0);
        }
    }
    /// <summary>
    /// 取消邀请
    /// </summary>
    void ClickReqCancel()
    {
        Debug.Log("Cancel");
        CloseFrame();
        if (avatar != null&&SmallMenu.self)
        {
            // Cancelling needs SmallMenu.self to supply the target's pID; without it the panel
            // still closes but no request is sent.
            avatar.reqCancelFreeChallenge(SmallMenu.self.pID);
        }
    }
    /// <param name="meOpp">class:0-->我是被提醒方</param>
    /// <param name="name">玩家名字</param>
    /// <param name="content">面板信息</param>
    public void OpenFrame(int meOpp, string name, string content = "")
    {
		string replaceTxt = string.Empty;
		// Every "xxx" in the content is replaced by the player name.
		replaceTxt = content.Replace ("xxx", name);
        //0-->被邀请打斗状态
        //1-->主动方状态
        if (meOpp == 1)
        {

            btnOk.gameObject.SetActive(false);
            btnNot.gameObject.SetActive(false);
            btnClose.gameObject.SetActive(false);
			btnCancel.gameObject.SetActive(true);
        }
        else if (meOpp == 0)
        {
			btnOk.gameObject.SetActive(true);
			btnNot.gameObject.SetActive(true);
			btnClose.gameObject.SetActive(false);
			btnCancel.gameObject.SetActive(false);
        }
        else if (meOpp == 2)
        {
			btnOk.gameObject.SetActive(false);
			btnNot.gameObject.SetActive(false);
			btnClose.gameObject.SetActive(true);
			btnCancel.gameObject.SetActive(false);
        }

		txtFrame.text = replaceTxt;

		EnterPanel.gameObject.SetActive (true);
    }
    public bool isOpen()
    {
        return EnterPanel.gameObject.activeSelf;
    }
    public void CloseFrame()
    {

        EnterPanel.gameObject.SetActive(false);

    }
	
}
