/*
 * Switches the shop screen between the shop tab (1) and the charge tab (2). The chosen tab gets
 * the highlight sprite and a full-alpha label, the other is dimmed to 0.2 alpha, and only the
 * matching list stays active. Start opens the shop tab.
 */
using UnityEngine;
using UnityEngine.UI;

public class G_MainShop : MonoBehaviour {
	public GameObject BuyWindow;

	private int CurrentLabel;
	public RectTransform Label_Shop;
	public RectTransform Label_Charge;

	public RectTransform List_Shop;
	public RectTransform List_Charge;
	
	public Sprite LabSpriteHigh;
	public Sprite LabSpriteDark;

	void Start () {
		fn_ClickCurrentLabel (1);
	}

	public void fn_ClickCurrentLabel(int LabelValue) {
		// Values other than 1 or 2 change nothing.
		switch (LabelValue) {
		case 1:
			Label_Shop.GetComponent<Image>().sprite = LabSpriteHigh;
			Label_Charge.GetComponent<Image>().sprite = LabSpriteDark;
			Label_Shop.GetChild(0).GetComponent<CanvasGroup>().alpha = 1;
			Label_Charge.GetChild(0).GetComponent<CanvasGroup>().alpha = .2f;
			
			List_Shop.gameObject.SetActive(true);
			List_Charge.gameObject.SetActive(false);
			break;
		case 2:
			Label_Shop.GetComponent<Image>().sprite = LabSpriteDark;
			Label_Charge.GetComponent<Image>().sprite = LabSpriteHigh;
			Label_Shop.GetChild(0).GetComponent<CanvasGroup>().alpha = .2f;
			Label_Charge.GetChild(0).GetComponent<CanvasGroup>().alpha = 1;
			
			List_Shop.gameObject.SetActive(false);
			List_Charge.gameObject.SetActive(true);
			break;
		}

	}
	public void fn_OpenBuyWindow(int EquipIndex) {
		BuyWindow.SetActive(true);	
	}

	public void fn_BuyEquip(int EquipIndex) {
		// Buying only reaches UI_CostMotion, which prints a log line.
		UI_CostMotion ();
	}

	public void UI_CostMotion() {
		print ("您花了很多钱");
	}
	
	
}
