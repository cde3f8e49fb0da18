/*
 * Fills each card row of a copied list with the text from row 0 of Array2D_Base for that row's
 * column. Start sets up the list.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 赋值卡片信息
/// </summary>
public class ZK_SetParament:CopyItem.Root_SetParament
{
	void Start()
	{
		fn_SetInitParament();
	}

	#region CopyItem.Root_SetParament
	public override void fn_SetParament(int i, RectTransform CurItem=null)
	{
		// Rows before CurStartPos are skipped, and a null CurItem is looked up by index.
		if(i<CurStartPos)	return;//跳过
		
		if(CurItem==null){
			CurItem = fn_GetItemRect(i);
		}
		
		// Child 0 of the row must carry the Text that shows the card info.
		Text itemInfo = CurItem.GetChild(0).GetComponent<Text>();	

		itemInfo.text= Array2D_Base[0,i];

					
	}
	#endregion

}
