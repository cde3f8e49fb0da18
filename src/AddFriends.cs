/*
 * Fills one pooled scroll row with rank, name and title strings from columns 0, 1 and 2 of the
 * shared 2D base array, and sets the row button's label.
 */
using UnityEngine;
using UnityEngine.UI;


public class AddFriends : CopyItem.Root_SetParament
{
    void Start()
    { 
        fn_SetInitParament();
    }

    //-------官衔，名字，称号
    public override void fn_SetParament(int i, RectTransform CurItem = null)
    {
        // Indexes below CurStartPos are ignored; when no item is passed in, fn_GetItemRect(i)
        // supplies it.
        if (i < CurStartPos) return;
        if (CurItem == null) CurItem = fn_GetItemRect(i);

        Text RankText = CurItem.GetChild(0).GetComponent<Text>();
        RankText.text = Array2D_Base[0, i];
        Text NameText = CurItem.GetChild(1).GetComponent<Text>();
        NameText.text = Array2D_Base[1, i];
        Text TitleText = CurItem.GetChild(2).GetComponent<Text>();
        TitleText.text = Array2D_Base[2, i];
        Text ButtonText = CurItem.GetChild(3).GetChild(0).GetComponent<Text>();
        ButtonText.text = "建 设";
    }
}
