/*
 * Fills a scrolling list with the heroes whose recruitDate is above zero, one item per hero, using
 * the hero tables in jsonScript and the sprites in ResScript. fn_Init_GetListData stores the
 * instance in self and supplies the filtered list. fn_SetParament then writes row i of DictList
 * into an item, and fn_AddNewDictList and fn_RemoveItem add or drop rows afterwards.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using LitJson;


public class Dismiss_SetParament : CopyItem.Root_SetParament
{
	public static Dismiss_SetParament self=null;	
    	
	public override List<Dictionary<string,int>> fn_Init_GetListData ()
	{		
		self = this;
		return fn_GetDismissList ();
    }

	/// <summary>
	/// Adds the same dictionary objects that AVATAR.List_Hero holds, so each row shares its data
	/// with that list. Heroes with a recruitDate of 0 or less are left out.
	/// </summary>
	List<Dictionary<string,int>> fn_GetDismissList ()
	{
		List<Dictionary<string,int>> dismissList = new List<Dictionary<string, int>> ();
		foreach (Dictionary<string,int> Dict in AVATAR.List_Hero) {
			int RecruitDate = Dict ["recruitDate"];
			if(RecruitDate>0)
				{ dismissList.Add(Dict); }
		}
		return dismissList;
	}
	public void fn_AddNewDictList (Dictionary<string,int> HEROS_INFO)
	{
		DictList.Add (HEROS_INFO);
	}

	public override void fn_SetParament (int i, RectTransform CurItem = null)
	{
        if(i < CurStartPos)
        {return ;}

        if (CurItem == null)
        { CurItem = fn_GetItemRect(i); }
		

		int HERO_ID = DictList [i] ["HeroID"];		
		
		//Text_name
		Text Component_Text_name = CurItem.GetChild (0).GetComponent<Text> ();
		Component_Text_name.text = jsonScript.GetTableInfo (jsonScript.HeroSkillList, HERO_ID, "heroName").ToString ();

		//intro
		Text Component_Text_intro = CurItem.GetChild (1).GetComponent<Text> ();
		Component_Text_intro.text = jsonScript.GetTableInfo (jsonScript.HeroSkillList, HERO_ID, "skillIntroduce").ToString ();

		//BG
		Image Component_BG_Image = CurItem.GetChild (2).GetComponent<Image> ();
		Image Component_Frame_Image = Component_BG_Image.transform.GetChild (0).GetComponent<Image> ();
		Image Component_Icon_Image = Component_BG_Image.transform.GetChild (1).GetComponent<Image> ();

		int HERO_Strength = int.Parse (jsonScript.GetTableInfo (jsonScript.HeroSkillList, HERO_ID, "strength").ToString ());
		Component_Icon_Image.sprite = ResScript.HeroIcon [HERO_ID - 1];
		// Colors cycle by position: with three colors, items 0, 3 and 6 share the first one.
		Component_BG_Image.color = ResScript.Hero_BGColor [i % ResScript.Hero_BGColor.Length];
		Component_Frame_Image.sprite = ResScript.Icon_Frame [(HERO_Strength - 1) / 3];

		//RecruitDate_Dis
		Text Component_RecruitDate = CurItem.FindChild ("Text_Dismiss/Text_Num").GetComponent<Text> ();
		Component_RecruitDate.text = DictList [i] ["recruitDate"].ToString ();

		CurItem.GetComponent<Item_Parament> ().ItemID = HERO_ID;
		// Items are refilled, so old listeners are cleared first; otherwise one click would open
		// the window for every hero the item had ever shown.
		CurItem.GetComponent<Button> ().onClick.RemoveAllListeners ();
		CurItem.GetComponent<Button> ().onClick.AddListener (() => DismissHero.self.fn_OpenDismissWindow (HERO_ID));
	}

	public void fn_RemoveItem (int HeroID)
	{
		foreach (Dictionary<string,int> Dict in DictList) {
			if(Dict["HeroID"] ==  HeroID)
			{
				// The break is required, because continuing a foreach after changing DictList
				// would throw.
				DictList.Remove (Dict);
				break;
			}
		}
		fn_CheckRemoveOneItem ();
	}

}
