/*
 * Swaps two views on click: the panel in CurPanel is hidden and the one in NewPanel is shown.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Button_GoBack : MonoBehaviour , IPointerClickHandler {

	public GameObject CurPanel;
	public GameObject NewPanel;

	// Use this for initialization
	void Start () {
		
	}

	//通过鼠标实现交换二张View
	public void OnPointerClick(PointerEventData eventData){

		//将子窗体关闭
		CurPanel.SetActive(false);
		//将主情景域打开
		NewPanel.SetActive(true);
	}


}
