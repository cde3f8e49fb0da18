/*
 * Fills one row of a scrolling list from Array2D_Base, which is inherited from
 * CopyItem.Root_SetParament. Row i reads [0..4, i]: flag index, name, total, level and spell text.
 */
using UnityEngine;
using UnityEngine.UI;

public class EncSelf_SetParament : CopyItem.Root_SetParament
{
    void Start()
    {
        fn_SetInitParament();
    }

	public override void fn_SetParament (int i, RectTransform CurItem = null)
    {
        // Indexes before CurStartPos are left untouched.
        if (i < CurStartPos)
            return;

        if (CurItem == null)
            CurItem = fn_GetItemRect(i);

        // EncSelf 设置
        Image Key = CurItem.GetChild(0).GetComponent<Image>();
        // Column 0 is parsed as an int into FlagSprites, so a non-numeric cell throws a
        // FormatException. Row 0's icon is resized to 47x44.
        Key.sprite = ResScript.FlagSprites[int.Parse(Array2D_Base[0, i])];
        if (i == 0)
            Key.GetComponent<RectTransform>().sizeDelta = new Vector2(47,44);

        Text Name = CurItem.GetChild(1).GetChild(0).GetComponent<Text>();
        Name.text = Array2D_Base[1, i];
        Text Total = CurItem.GetChild(2).GetComponent<Text>();
        Total.text = Array2D_Base[2, i];
        Text Level = CurItem.GetChild(3).GetComponent<Text>();
        Level.text = Array2D_Base[3, i];
        Text Spell = CurItem.GetChild(5).GetChild(0).GetComponent<Text>();
        Spell.text = Array2D_Base[4, i];
    }
}
