/*
 * Fills rows from the base 2D string array: field 0 is the icon index, 1 the name, 2 the
 * introduction and 3 a frame number counted from 1, with sprites taken from this component's own
 * ResourceScript.
 */
using UnityEngine;
using UnityEngine.UI;


public class Gd_SetParament : CopyItem.Root_SetParament {

	public GeneralResources ResourceScript;
	
	
	void Start () {
		fn_SetInitParament();
	}

	
	public override void fn_SetParament (int i, RectTransform CurItem = null) {
		if (i < CurStartPos)return;
		if (CurItem == null)CurItem = fn_GetItemRect (i);
		
		Text Name = CurItem.GetChild(0).GetComponent<Text>();

		Text Introduce = CurItem.GetChild(1).GetComponent<Text>();

		Image Icon =  CurItem.GetChild(2).GetComponent<Image>();

		Image Board = Icon.transform.GetChild(0).GetComponent<Image>();
		Image HasBecome = Icon.transform.GetChild(1).GetComponent<Image>();

		Name.text = Array2D_Base[1,i];
		Introduce.text = Array2D_Base[2,i];

		Icon.sprite = ResourceScript.EquipIcon [int.Parse(Array2D_Base[0, i])];
		
		// Frame number "1" maps to Icon_Frame[0].
		Board.sprite = ResourceScript.Icon_Frame [int.Parse(Array2D_Base[3, i]) - 1];
		HasBecome.gameObject.SetActive (false);
	}
}
