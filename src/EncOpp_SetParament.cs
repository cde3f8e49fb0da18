/*
 * Fills opponent rows from the base 2D string array, where the first index picks the field (flag
 * sprite index, name, level, union, distance) and the second picks the row.
 */
using UnityEngine;
using UnityEngine.UI;

public class EncOpp_SetParament : CopyItem.Root_SetParament {

	void Start () {
		fn_SetInitParament();
	}

	public override void fn_SetParament (int i, RectTransform CurItem = null) {
		if (i < CurStartPos)return;
		if (CurItem == null)CurItem = fn_GetItemRect (i);

		Image Flag = CurItem.GetChild(0).GetComponent<Image>();
		Flag.sprite = ResScript.FlagSprites [int.Parse(Array2D_Base[0, i])];
		if (i == 0) {
			// Only the first row's flag is resized.
			Flag.GetComponent<RectTransform>().sizeDelta = new Vector2(47,44);	
		}

		Text OppName = CurItem.GetChild(1).GetChild(0).GetComponent<Text>();
		OppName.text =  Array2D_Base[1, i];
		
		Text OppLv = CurItem.GetChild(2).GetComponent<Text>();
		OppLv.text = Array2D_Base[2, i];
		
		Text OppUnion = CurItem.GetChild(3).GetComponent<Text>();
		OppUnion.text = Array2D_Base[3, i];
		
		// Child 4 is skipped, and the distance text sits under child 5.
		Text Distance = CurItem.GetChild(5).GetChild(0).GetComponent<Text>();
		Distance.text = Array2D_Base[4, i];
	}
}
