/*
 * Builds two reward tables from the JSonLoader RankLevel rows. Rows whose copper is "0" are
 * skipped. Mode "0" rows go to the QunYing table and mode "1" rows go to the DianFeng table. Start
 * calls both builders with true, which instantiates one template row per kept row. The open
 * buttons call them with false, which rewrites the text of the rows that already exist. The false
 * path relies on the child order and count under each parent matching the filtered rows. Pos
 * counts the rows placed in one table and serves as the child index.
 */
using UnityEngine;

public class AwardTable : MonoBehaviour
{
	public Transform Black_AwardTable;
	public Transform ref_QunYing;
	public Transform ref_DianFeng;

	private Transform Frame_QunYing;
	private Transform Frame_DianFeng;
	private Transform ParentQY;
	private Transform ParentDF;

	void Start ()
	{
		Frame_QunYing = Black_AwardTable.FindChild("Frame_QunYing");
		Frame_DianFeng = Black_AwardTable.FindChild("Frame_DianFeng");
		ParentQY = Frame_QunYing.FindChild("ParentQY");
		ParentDF = Frame_DianFeng.FindChild("ParentDF");
		fn_CreateSet_TableQY (true);
		fn_CreateSet_TableDF (true);
	}

	void fn_CreateSet_TableQY (bool CreateOrSet = false)
	{
		int Pos = 0;
		for (int i = 0; i < JSonLoader.self.RankLevel.Count; i++)
		{
			LitJson.JsonData CurLevel = JSonLoader.self.RankLevel[i];
			if (CurLevel["copper"].ToString() == "0")
				continue;

			if (CurLevel["mode"].ToString() == "0")
			{
				// With false, GetChild(Pos) reuses the row created for the same filtered position.
				// A kept row beyond the children created in Start would index past childCount.
				RectTransform TrsItem = (CreateOrSet ? GameObject.Instantiate(ref_QunYing) : ParentQY.GetChild(Pos)).GetComponent<RectTransform>();
				Pos += 1;

				if (CreateOrSet)
				{
					TrsItem.SetParent(ParentQY);
					TrsItem.localScale= Vector3.one;
					// Pos is raised before positioning, so the first row sits one row height below
					// the parent anchor. With a height of 40, rows land at -40, -80 and so on.
					TrsItem.anchoredPosition3D = new Vector3 (0, -Pos * TrsItem.sizeDelta.y);
				}

				TrsItem.FindChild("Text_Rank").GetComponent<UnityEngine.UI.Text>().text = CurLevel["rank"]. ToString();
				TrsItem.FindChild("Text_Copper").GetComponent<UnityEngine.UI.Text>().text = CurLevel["copper"]. ToString();
				TrsItem.FindChild("Text_Reputation").GetComponent<UnityEngine.UI.Text>().text = CurLevel["reputation"]. ToString();
				TrsItem.FindChild("Text_Item").GetComponent<UnityEngine.UI.Text>().text = Localization.Get(CurLevel["AwardText"]. ToString());
			}
		}
	}

	void fn_CreateSet_TableDF (bool CreateOrSet = false)
	{
		int Pos = 0;
		for (int i = 0; i < JSonLoader.self.RankLevel.Count; i++)
		{
			LitJson.JsonData CurLevel = JSonLoader.self.RankLevel[i];
			if (CurLevel["copper"].ToString() == "0")
				continue;
			
			if (CurLevel["mode"].ToString() == "1")
			{
				RectTransform TrsItem = (CreateOrSet ? GameObject.Instantiate(ref_DianFeng) : ParentDF.GetChild(Pos)).GetComponent<RectTransform>();
				Pos += 1;
				
				if (CreateOrSet)
				{
					TrsItem.SetParent(ParentDF);
					TrsItem.localScale= Vector3.one;
					TrsItem.anchoredPosition3D = new Vector3 (0, -Pos * TrsItem.sizeDelta.y);
				}


				string Condition = CurLevel["Condition"].ToString();
				TrsItem.FindChild("Text_Rank").GetComponent<UnityEngine.UI.Text>().text = CurLevel["rank"]. ToString();
				// Only the ConditionDFST condition appends the row's baseScore after the localized
				// text; every other condition appends nothing.
				TrsItem.FindChild("Text_Condition").GetComponent<UnityEngine.UI.Text>().text = Localization.Get(Condition) + (Condition.Equals("IDS_MATCH_TABLE_ConditionDFST") ? CurLevel["baseScore"] : string.Empty);
				TrsItem.FindChild("Text_Copper").GetComponent<UnityEngine.UI.Text>().text = CurLevel["copper"]. ToString();
				TrsItem.FindChild("Text_Reputation").GetComponent<UnityEngine.UI.Text>().text = CurLevel["reputation"]. ToString();
				TrsItem.FindChild("Text_Item").GetComponent<UnityEngine.UI.Text>().text = Localization.Get(CurLevel["AwardText"]. ToString());
			}
		}
	}

	public void Click_OpenAwardTableQY ()
	{
		MainSound.self.fn_ClickSound();
		Black_AwardTable.gameObject.SetActive(true);
		Frame_QunYing.gameObject.SetActive(true);
		Frame_DianFeng.gameObject.SetActive(false);
		// Hides the other frame and rewrites the existing rows without creating new ones.
		fn_CreateSet_TableQY (false);
	}

	public void Click_OpenAwardTableDF ()
	{
		MainSound.self.fn_ClickSound();
		Black_AwardTable.gameObject.SetActive(true);
		Frame_QunYing.gameObject.SetActive(false);
		Frame_DianFeng.gameObject.SetActive(true);
		fn_CreateSet_TableDF (false);
	}
}
