/*
 * Fills one row of a copied list with five strings, taking column i of Array2D_Base, rows 0 to 4,
 * as time, number, colour, ID and name.
 */
using UnityEngine;
using UnityEngine.UI;

public class Court_SetParament : CopyItem.Root_SetParament
{
	void Start () 
	{
		fn_SetInitParament();
	}

	/// <summary>
	/// main!!!一定要override不然会被基本的Root殺掉
	/// </summary>
	public override void fn_SetParament(int i, RectTransform CurItem = null)
	{
		//先判斷這個數值要給誰- 
		if(i < CurStartPos)
		{
			return;
		}

		//找控件-
		if(CurItem == null)
			CurItem = fn_GetItemRect(i);

		// Children are read by position, so the row prefab must keep this child order. The time
		// text sits one level deeper, under child 0.
		Text Text_Time = CurItem.GetChild(0).GetChild(0).GetComponent<Text>();
		Text_Time.text = Array2D_Base[0, i];
		Text Text_No = CurItem.GetChild(1).GetComponent<Text>();
		Text_No.text = Array2D_Base[1, i];
		Text Text_Color = CurItem.GetChild(2).GetComponent<Text>();
		Text_Color.text = Array2D_Base[2, i];
		Text Text_ID = CurItem.GetChild(3).GetComponent<Text>();
		Text_ID.text = Array2D_Base[3, i];
		Text Text_Name = CurItem.GetChild(4).GetComponent<Text>();
		Text_Name.text = Array2D_Base[4, i];
	}
}
