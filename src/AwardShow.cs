/*
 * Shows pending match awards in a popup, one at a time. fn_CheckOpenFrame takes the first int
 * array from the avatar's MatchAwards list, removes it, and fills either the copper frame (type 0)
 * or the item frame (any other type). isOpen stops a second popup from opening while one is shown.
 * Click_CloseAndCheckNextAward clears isOpen, hides the current frame and pulls the next entry, so
 * the list empties by one award per close.
 */
using UnityEngine;
using UnityEngine.UI;

public class AwardShow : MonoBehaviour
{
	public static AwardShow self;

	public Transform Black_MatchAward_Copper;
	public Transform Black_MatchAward_Item;
	private Transform CurFrame;

	bool isOpen = false;
	
	void Start ()
	{
		self = this;
		fn_CheckOpenFrame();
	}

	public void fn_CheckOpenFrame ()
	{
		KBEngine.Avatar AVATAR = UI.inst.AVATAR;
		// Returns when nothing is queued or a popup is already up, so the calls from Start and
		// from the close button never stack two frames.
		if (AVATAR.MatchAwards.Count == 0 || isOpen)
			return;
		
		isOpen = true;

		int[] Awards = AVATAR.MatchAwards[0];
		// The entry is removed before it is shown, so a closed award is not shown again.
		AVATAR.MatchAwards.Remove(Awards);
		int awardTypeID = Awards[0];
		int LadderMode = Awards[1];
		int ParamValue = Awards[2];

		// Mode 0 pairs the LabQY label with LevelRank; any other mode pairs LabDF with Title_Top.
		string Key_QY_DF = LadderMode == 0 ? "IDS_MATCH_LabQY" : "IDS_MATCH_LabDF" ;
		string PlayerLevel = (LadderMode == 0 ? AVATAR.LevelRank : AVATAR.Title_Top).ToString();

		Debug.Log ("fn_CheckOpenFrame  AwardsCount：" + AVATAR.MatchAwards.Count + "  isOpen:" +  isOpen + "  awardTypeID:" + awardTypeID  + "  level:" + PlayerLevel  );


		if (awardTypeID == 0)
        {
			Black_MatchAward_Copper.gameObject.SetActive(true);
			CurFrame = Black_MatchAward_Copper;
			// "xxx" in the localized template becomes the mode label and "yyy" becomes the player
			// level.
			UI.fn_SetExtText(Black_MatchAward_Copper.FindChild("Frame/Bottom/ContentBoard/Text_Content"),Localization.Get("IDS_MATCH_AwardCopperContent").Replace("xxx",Localization.Get(Key_QY_DF)).Replace("yyy",PlayerLevel));
			Black_MatchAward_Copper.FindChild("Frame/Text_Copper").GetComponent<Text>().text = ParamValue.ToString();

        }
		else
        {
			Black_MatchAward_Item.gameObject.SetActive(true);
			CurFrame = Black_MatchAward_Item;
			UI.fn_SetExtText(Black_MatchAward_Item.FindChild("Frame/Bottom/ContentBoard/Text_Content"),Localization.Get("IDS_MATCH_AwardItemContent").Replace("xxx",Localization.Get(Key_QY_DF)).Replace("yyy",PlayerLevel));

			RectTransform Item = Black_MatchAward_Item.FindChild("Frame/ImageIcon").GetComponent<RectTransform>();
			Image ItemIcon = Item.GetComponent<Image>();
			Text ItemName = Item.Find("Text_Name").GetComponent<Text>();
			Item.gameObject.SetActive(true);

			string IconName = string.Empty;
			// Item awards read indices 3 and 5, so they need at least six entries. For example,
			// {2,0,0,7,0,3} shows EquipIcon[6] and "name X 3".
			int ItemParaId = Awards[3];
			int ItemCount = Awards[5];
			if (awardTypeID == 1)
            {
				Item.GetComponent<Image>().sprite = GeneralResources.self.IconGold;
				Item.sizeDelta = new Vector2(46,46);
				IconName = Localization.Get("IDS_RESNAME_Gold");
            }
			else if (awardTypeID == 2 || awardTypeID == 3)
            {
				// The icon arrays are zero-based while the ids start at 1, hence the -1.
				Item.GetComponent<Image>().sprite = GeneralResources.self.EquipIcon[ItemParaId -1];
				IconName = Localization.Get(JSonLoader.self.GetTableInfo(JSonLoader.self.HeroEquipList,ItemParaId,"equipName").ToString());
				Item.sizeDelta = new Vector2(120,120);
			}
			else if (awardTypeID == 4)
			{
				int ParaKeyID = Awards[4];
				Item.GetComponent<Image>().sprite = GeneralResources.self.PoetryIcon[ParaKeyID -1];
				Item.sizeDelta = new Vector2(120,120);
				IconName = UI_ShowMode.self.fn_GetPoetryTypeKeyName(ItemParaId,ParaKeyID);
			}

			Debug.Log ("奖励：" + IconName);
			// Types above 4 keep an empty name, which leaves only " X count".
			ItemName.text = IconName + " X " + ItemCount;
			
			
		}
		
		
	}

	public void Click_CloseAndCheckNextAward ()
	{
		isOpen = false;
		// CurFrame is the frame the last fn_CheckOpenFrame opened, so this needs an award to have
		// been shown first.
		CurFrame.gameObject.SetActive(false);
		fn_CheckOpenFrame();
	}




}
