/*
 * Finds UI_ShowMode on the main camera at Start, and Click_OnGuide asks it to switch guides; a
 * click before Start runs finds no script.
 */
using UnityEngine;

public class ClickScroollGuide : MonoBehaviour
{
    UI_ShowMode UIShowScript;

    public int GuideId;   //第几条图鉴
    public int GuidePos;  //点击的是第几个图鉴按钮

    public ZJ_ShareScript ZJ_Script;

    void Start () {
        UIShowScript = Camera.main.GetComponent<UI_ShowMode>();
    }

 
    public void Click_OnGuide()
    {
        UIShowScript.fn_SwitchGuide();
    }
}
