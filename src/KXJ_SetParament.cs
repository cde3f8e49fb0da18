/*
 * Fills one row of a scrolling bet list from column i of Array2D_Base and opens a bet window for
 * the button clicked in a row. Rows 0 to 8 of the table hold the two country names, their two win
 * counts, a name shown as the city, and four amounts. fn_SetParament sets the flags, the computed
 * payouts and which of the row's two bet buttons can be used, tagging each button with a
 * P_ButtonIndex. Click_OpenBetWindow later reads the row's texts back through the same child
 * layout. The chosen amount is held in AddBetMoney, which the slider and step buttons keep between
 * MinNum and MaxNum.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 赋值 刻象棋
/// </summary>
public class KXJ_SetParament:CopyItem.Root_SetParament
{
	/// <summary>
	/// Indexed by fn_GetFlag, so it needs 7 entries in the order of that switch.
	/// </summary>
	public Sprite[] FlagSprites = new Sprite[7];
	/// <summary>
	/// Index 0 is an open button with no bet, 1 an open button with a bet, 2 a closed button, and 3
	/// the leading side's button.
	/// </summary>
	public Sprite[] ButtonSprites = new Sprite[4];
	public string[] ButtonTexts = new string[7];

	public GameObject BetWindow;//投注窗
	public Text Text_Country1;
	public Text Text_Country2;//两国国名
	public Text Text_City;//城市名
	Text Text_BetCountry;//下注国家
	public Text Text_BetMoney;//选城费用

	public Text Text_MaxNum;//最多可加注的

	public RectTransform GreenArrow;//绿色城市箭头	
	Vector2 InitArrowPos;

	int BetMoney;//记录选城费用
	int AddBetMoney;//记录城市本身加注的价格
	int MaxNum;

	int MinNum = 10;
	/// <summary>
	/// Caps a side's bet in the list and, through MaxNum, the amount that can be chosen in the bet
	/// window.
	/// </summary>
	int HighLimit = 200;//赌博最高额

	public Slider slider;
	public Text InputText;

	EventSystem EvtSys;

	static Dictionary<string,int> nk;

	void Start()
	{
		EvtSys = EventSystem.current;
		InitArrowPos = GreenArrow.anchoredPosition;
		fn_SetInitParament();
	}

	public override void fn_SetParament (int i, RectTransform CurItem=null)
	{
		// Rows before CurStartPos are not filled. A null CurItem is looked up by index.
		if(i<CurStartPos)	return;//跳过
		if(CurItem==null){
			CurItem = fn_GetItemRect(i);
		}

		// Child order is fixed: 1 is the attacker panel, 2 the defender panel, 3 the city panel,
		// and 5 and 6 the two bet buttons. Click_OpenBetWindow relies on the same order.
		Transform attCountry = CurItem.GetChild(1);
		Transform defCountry = CurItem.GetChild(2);
		Transform LCountry = CurItem.GetChild(3);
		
		Text attName = attCountry.GetChild(0).GetComponent<Text>();
		Text defName =  defCountry.GetChild(0).GetComponent<Text>();
		Text attCurNum = attCountry.GetChild(1).GetComponent<Text>();
		Text defCurNum = defCountry.GetChild(1).GetComponent<Text>();
		Text LCountryName = LCountry.GetChild(0).GetComponent<Text>();
		Text LDefCountryName = LCountry.GetChild(1).GetComponent<Text>();
		Text LNeedAttNum = LCountry.GetChild(2).GetComponent<Text>();
		Text LAttBetNum = LCountry.GetChild(3).GetComponent<Text>();
		Text LNeedDefNum = LCountry.GetChild(4).GetComponent<Text>();
		Text LDefBetNum = LCountry.GetChild(5).GetComponent<Text>();
		Text LCityBetNum = LCountry.GetChild(6).GetComponent<Text>();
		
		attName.text= Array2D_Base[0,i];
		defName.text= Array2D_Base[1,i];
		LCountryName.text = Array2D_Base[4,i];
		
		//赋值旗子
		attCountry.GetComponent<Image>().sprite = FlagSprites[fn_GetFlag(attName.text)];
		defCountry.GetComponent<Image>().sprite = FlagSprites[fn_GetFlag(defName.text)];
		
		//赋值
		int attwin = int.Parse( Array2D_Base[2,i]);
		int defwin = int.Parse( Array2D_Base[3,i]);
		int CityBet = int.Parse(Array2D_Base[5,i]);
		int AttBet = int.Parse(Array2D_Base[6,i]);
		int DefBet = int.Parse(Array2D_Base[7,i]);
		int CitySelfBet = int.Parse(Array2D_Base[8,i]);
		
		attCurNum.text= attwin.ToString();
		defCurNum.text =  defwin.ToString();
		LDefCountryName.text = CityBet.ToString();
		LNeedAttNum.text = AttBet.ToString();
		LAttBetNum.text = DefBet.ToString();
		LNeedDefNum.text = CitySelfBet.ToString();
		
		
		//按钮注入ID
		Button AttButton = CurItem.GetChild(5).GetComponent<Button>();
		Button DefButton =  CurItem.GetChild(6).GetComponent<Button>();
		P_ButtonIndex AttButtonIndex = AttButton.GetComponent<P_ButtonIndex>();
		P_ButtonIndex DefButtonIndex = DefButton.GetComponent<P_ButtonIndex>();
		AttButtonIndex.ItemIndex = i;
		DefButtonIndex.ItemIndex = i;
		AttButtonIndex.Att_Def = true;
		DefButtonIndex.Att_Def = false;
		
		Text AttButtonText = CurItem.GetChild(5).GetChild(0).GetComponent<Text>();
		Text DefButtonText = CurItem.GetChild(6).GetChild(0).GetComponent<Text>();
		
		int AttGain = 0;//计算显示赔率
		int DefGain = 0;
		// A side's payout is computed only when that side has a bet; otherwise it shows 0.
		if(DefBet>0){
			AttGain = fn_CalculateGain(CityBet,AttBet,DefBet);
		}
		
		if(CitySelfBet>0){
			DefGain = fn_CalculateGain(AttBet,CityBet,CitySelfBet);
		}
		LDefBetNum.text = AttGain.ToString();
		LCityBetNum.text = DefGain.ToString();
		
		//投注按钮显示ka
		if(attwin == defwin){
			if(DefBet<HighLimit){
				AttButton.interactable=true;
				AttButton.GetComponent<Image>().sprite = DefBet==0?ButtonSprites[0]:ButtonSprites[1];
				AttButtonText.text = (DefBet==0?ButtonTexts[0]:ButtonTexts[1]);			
			}else{
				AttButton.interactable = false;
				AttButton.GetComponent<Image>().sprite = ButtonSprites[2];
				AttButtonText.text = ButtonTexts[6];	
			}
			if(CitySelfBet<HighLimit){
				DefButton.interactable=true;
				DefButton.GetComponent<Image>().sprite = CitySelfBet==0?ButtonSprites[0]:ButtonSprites[1];
				DefButtonText.text = (CitySelfBet==0?ButtonTexts[0]:ButtonTexts[1]);						
			}else{
				DefButton.interactable = false;
				DefButton.GetComponent<Image>().sprite = ButtonSprites[2];
				DefButtonText.text = ButtonTexts[6];	
			}
		}
		else if(attwin-defwin>=2 && DefBet>0){
			AttButton.interactable=true;
			DefButton.interactable = false;
			AttButton.GetComponent<Image>().sprite = ButtonSprites[3];
			DefButton.GetComponent<Image>().sprite = ButtonSprites[2];
			AttButtonText.text = ButtonTexts[3];
			DefButtonText.text = ButtonTexts[4];
		}
		else if(defwin-attwin>=2 && CitySelfBet>0){
			AttButton.interactable=false;
			DefButton.interactable = true;
			AttButton.GetComponent<Image>().sprite = ButtonSprites[2];
			DefButton.GetComponent<Image>().sprite = ButtonSprites[3];
			AttButtonText.text = ButtonTexts[4];
			DefButtonText.text = ButtonTexts[3];	
		}else
		{
			AttButton.interactable=false;
			DefButton.interactable = false;
			AttButton.GetComponent<Image>().sprite = ButtonSprites[2];
			DefButton.GetComponent<Image>().sprite = ButtonSprites[2];
			AttButtonText.text = ButtonTexts[2];
			DefButtonText.text = ButtonTexts[2];
		}
		
		// Even rows are white and odd rows are cream.
		if(i%2==0){
			CurItem.GetComponent<Image>().color = Color.white;
		}else if(i%2==1){
			CurItem.GetComponent<Image>().color = new Color(1.0f,0.95f,0.85f);
		}
	}
	
	/// <summary>
	/// 计算赔率
	/// </summary>
	int fn_CalculateGain(int Win,int Lost,int CurBet)
	{

		// The payout is CurBet plus 80% of CurBet scaled by Lost/Win. Any growth above 5x CurBet
		// is cut to a fifth, and the total is capped at 10x. For example, Win=10, Lost=200,
		// CurBet=10 gives 200/10*10*0.8+10=170. That is above 50, so it becomes (120*0.2)+50=74,
		// which is under the cap of 100.
		int Gain = (int)((float)(Lost) / Win * CurBet *0.8f + CurBet) ;
		int tank = CurBet*5;
		if(Gain>tank){
			Gain = (int)((Gain-tank)*0.2f)+tank;
		}
		int highLimit = CurBet*10;
		if(Gain>highLimit){
			Gain = highLimit;
		}
		return Gain;
	}
	int fn_GetFlag(string CountryName)
	{
		// An unknown name falls back to index 0, the same flag as 齐.
		int i = 0;
		switch(CountryName){
		case "齐":
			i = 0;
			break;
		case "楚":
			i = 1;
			break;
		case "燕":
			i = 2;
			break;
		case "韩":
			i = 3;
			break;
		case "赵":
			i = 4;
			break;
		case "魏":
			i = 5;
			break;
		case "秦":
			i = 6;
			break;
		
		}
		return i;
	}
	
	/// <summary>
	/// 打开下注窗口
	/// </summary>
	public void Click_OpenBetWindow()
	{
		BetWindow.SetActive(true);
		// The clicked button's parent must be a row built by fn_SetParament, so its children 1 to
		// 3 are the country and city panels.
		Transform EventObj = EvtSys.currentSelectedGameObject.transform.parent;
		Transform LocalCountry = EventObj.GetChild(3);
		Text_Country1.text = EventObj.GetChild(1).GetChild(0).GetComponent<Text>().text+"国";
		Text_Country2.text = EventObj.GetChild(2).GetChild(0).GetComponent<Text>().text+"国";
		Text_City.text = LocalCountry.GetChild(0).GetComponent<Text>().text;
		P_ButtonIndex ButtonIndex = EvtSys.currentSelectedGameObject.GetComponent<P_ButtonIndex>();
		// Att_Def picks the attacker side: the cost comes from city panel child 3 and the arrow
		// keeps its start pose. Otherwise child 4 is used, and the arrow is mirrored horizontally
		// and turned 180 degrees about Y.
		if(ButtonIndex.Att_Def){
			Text_BetCountry = EventObj.GetChild(1).GetChild(0).GetComponent<Text>();
			Text_BetMoney.text = LocalCountry.GetChild(3).GetComponent<Text>().text;
			GreenArrow.anchoredPosition = InitArrowPos;
			GreenArrow.eulerAngles = Vector3.zero;
		}else{
			Text_BetCountry = EventObj.GetChild(2).GetChild(0).GetComponent<Text>();
			Text_BetMoney.text = LocalCountry.GetChild(4).GetComponent<Text>().text;
			GreenArrow.anchoredPosition = Vector2.Scale(InitArrowPos,new Vector2(-1,1));
			GreenArrow.eulerAngles = new Vector3(0,180,0);
		}
		
		BetMoney = int.Parse(Text_BetMoney.text);
		// For example, a cost of 50 leaves a MaxNum of 150, and the slider and amount both start
		// at that maximum.
		MaxNum = HighLimit - BetMoney;
		Text_MaxNum.text = MaxNum.ToString();
		slider.maxValue = MaxNum;
		slider.value = MaxNum;
		AddBetMoney = MaxNum ;
		InputText.text = MaxNum.ToString();
	}
	
	public void Drag_Slider()
	{
		AddBetMoney = (int)slider.value;
		// The text shows the slider's float value, while AddBetMoney keeps it truncated to an int.
		InputText.text = slider.value.ToString();
	}
	
	
	public void Click_AddMoney(int value)
	{
		// Steps snap to multiples of 10. At 37, a positive step gives 40 and a negative one 30. At
		// 40 there is no remainder, so a positive step adds 10 and a negative one applies the
		// passed value as it is.
		int remainder = AddBetMoney % 10;
		
		if(value>0){
			value = 10-remainder;//修正数组
		}else if(remainder>0){
			value = -remainder;
		}
		
		// The result is kept within MinNum..MaxNum and copied to both the slider and the text.
		AddBetMoney = Mathf.Clamp(AddBetMoney+value,MinNum,MaxNum);
		slider.value = AddBetMoney;
		InputText.text = AddBetMoney.ToString();
	}
	
}
