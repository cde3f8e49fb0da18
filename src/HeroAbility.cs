/*
 * Drives the ability-tree panel for one hero. fn_OpenAbilityPanel reads the hero's current level
 * in each ability type from the avatar's hero info dictionary. fn_SetAbilityPanle turns each level
 * into ON, ACTIVABLE or OFF button states, using the HeroAbilityList table and each ability's
 * prerequisites. fn_SetButtonShow draws each state and also stores it on the Ability_Button, and
 * fn_PreposeIsActive later reads those stored states, so prerequisite panels have to be drawn
 * before the panels that depend on them. Activation requests go through the avatar, and
 * fn_AbilityLevelUp then refreshes the point count and the changed panel, and plays a pop effect
 * on the button remembered by the speed-up dialog.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using LitJson;

public class HeroAbility : MonoBehaviour {

	//脚本
	public static HeroAbility self;

	/// <summary>
	/// Hero whose tree is shown; set on open and reused for activation requests and for refreshing
	/// that hero's list item after a level-up.
	/// </summary>
	public int OpenHeroID;

	//账号潜力显示   上下左右     远程全力攻击   
	public Text Text_AbilityPoint;

	/// <summary>
	/// Panels for ability types 1 to 7 plus ABILITY_TYPE.FAR, mapped by GetPanel_ByType; in the
	/// regular panels child i is the button for level i+1.
	/// </summary>
	public RectTransform Panel_Equip;   
	public RectTransform Panel_Soldier;  
	public RectTransform Panel_BackSoldier;
	public RectTransform Panel_CallHelp;
	public RectTransform Panel_CallHelpPos;   //上下左右
	public RectTransform Panel_MoraleAttack;  //士气
	/// <summary>
	/// The super stamina and far-move panels hold a single button whose ability ID and level are
	/// reset on every redraw, instead of one button per level.
	/// </summary>
	public RectTransform Panel_SuperStamina;  //强劲体能
	public RectTransform Panel_FarMove;       //远程调兵

	public RectTransform Panel_AbilityTips;
	public RectTransform Panel_HeroGroup;

	/// <summary>
	/// Confirmation dialog for speeding up an ability, opened by fn_OpenAddAbility and closed by
	/// Click_EnterAddAbility.
	/// </summary>
	public GameObject Black_AddAbility;
	
	public Sprite SkillChosen; //浅蓝背景技能锁可选择状态  
	public Sprite SkillLock;   //灰色背景技能锁不可选择状态
	
	/// <summary>
	/// Connector arrow sprites, bright under an ON button and dark otherwise.
	/// </summary>
	public Sprite LineBright;
	public Sprite LineDark;

	//账号属性
	private KBEngine.Avatar avatar;

	[HideInInspector]
	public EventSystem EvtSys;

	//加速UI表现
	private int AddingAbilityID;
	/// <summary>
	/// Button chosen in the speed-up dialog; IE_AddAbilityEffect animates a copy of it, and
	/// Click_ActivateAbility clears it so a direct activation only plays the sound.
	/// </summary>
	private RectTransform AddingAbilityRect;
	
	//初始化
	public void fn_Init(){
		// Has to run before the panel is opened, since the avatar used by every lookup, the static
		// self and the hidden tips panel all come from here.
		self = this;

		avatar = UI.inst.AVATAR;

		EvtSys = EventSystem.current;
		fn_CloseAbilityTips();
	}

	void Start () {
	
	}

	//点击UI时，打开本界面
	public void fn_OpenAbilityPanel( int HeroID ){
		this.gameObject.SetActive (true);
		MainSound.self.fn_PlayEffectSound(MainSound.self.Sound_Up , true);

		OpenHeroID = HeroID;

        // Maps each ability field name from GetAbilityName_ByType to the hero's current level in
        // that type.
        Dictionary<string, int> dictHeroInfo = avatar.GetHeroInfoDict( HeroID );

        Debug.Log("打开主将技能：" + HeroID +
              "  Equip:" + avatar.GetAbilityName_ByType( 1 ) +
              "  Soldier:" + avatar.GetAbilityName_ByType( 2 ) +
                  "  SuperStamina:" + avatar.GetAbilityName_ByType( 7 ) +
              "  " + dictHeroInfo[avatar.GetAbilityName_ByType( 7 )] );

        fn_SetHeroImageName (HeroID);
		fn_SetAbilityPointText (HeroID);
        
        // Panels are filled in type order, so prerequisite buttons in earlier panels already carry
        // this hero's states when later panels check them.
        fn_SetAbilityPanle( Panel_Equip,        dictHeroInfo [avatar.GetAbilityName_ByType( 1 )] );
        fn_SetAbilityPanle( Panel_Soldier,      dictHeroInfo [avatar.GetAbilityName_ByType( 2 )] );
        fn_SetAbilityPanle( Panel_BackSoldier,  dictHeroInfo [avatar.GetAbilityName_ByType( 3 )] );
        fn_SetAbilityPanle( Panel_CallHelp,     dictHeroInfo [avatar.GetAbilityName_ByType( 4 )] );
        fn_SetAbilityPanle( Panel_CallHelpPos,  dictHeroInfo [avatar.GetAbilityName_ByType( 5 )] );
        fn_SetAbilityPanle( Panel_MoraleAttack, dictHeroInfo [avatar.GetAbilityName_ByType( 6 )] );
        // Only super stamina gets the hero ID, because its availability also depends on the hero's
        // own level.
        fn_SetAbilityPanle( Panel_SuperStamina, dictHeroInfo [avatar.GetAbilityName_ByType( 7 )], HeroID );
        fn_SetAbilityPanle( Panel_FarMove,      dictHeroInfo [avatar.GetAbilityName_ByType( (int)ABILITY_TYPE.FAR )] );

        UI_ShowMode.self.fn_StartNewGuide ();
	}

	//根据 面板RectTransform及所点亮到的等级  显示面板的每一个技能的状态
    private void fn_SetAbilityPanle( RectTransform Panel, int Level, int HeroID = 0 ){
		if (Panel == null) {
			return ;
		}

       // The far-move and super stamina panels are handled as single-button panels; every other
       // panel falls through to the per-level loop.
       if( Panel == Panel_FarMove ) {
        
	        // GetAbility_ByTypeLevel returns 0 when no table row matches this type and level.
	        int abilityID = GetAbility_ByTypeLevel( (int)ABILITY_TYPE.FAR, Level );

	        Debug.Log("设置远程调兵  abilityID" + abilityID + "  Level:" + Level);

	        Ability_Button butScript = Panel.GetChild(0).GetComponent<Ability_Button>();

	        butScript.fn_SetSingleButtonValue( abilityID, Level );

            int maxLevel = GetMaxLevel_ByType( (int)ABILITY_TYPE.FAR );

            // Example: with a max level of 5, Level 3 shows ACTIVABLE and Level 5 shows ON; this
            // button is never OFF.
            Ability_Button.STATE showState = Level < maxLevel ? Ability_Button.STATE.STATE_ACTIVABLE : Ability_Button.STATE.STATE_ON;

	        fn_SetButtonShow( Panel.GetChild( 0 ), showState );
        }

        else if( Panel == Panel_SuperStamina ) {

            int abilityID = GetAbility_ByTypeLevel( 7, Level );

            Debug.Log( "设置强劲体能  abilityID" + abilityID + "  Level:" + Level );

            Ability_Button butScript = Panel.GetChild( 0 ).GetComponent<Ability_Button>();

            butScript.fn_SetSingleButtonValue( abilityID, Level );

            bool hasNextAbility = ( Level < GetMaxLevel_ByType( 7 ) );

            // A hero level of at least 30 unlocks this panel; below that the button is OFF
            // whatever the ability level.
            bool superStaminaIsValid = ( UI.inst.AVATAR.GetHeroInfoDict(HeroID)["Level"] >= 30 );

            // Example: hero level 35, ability level 2 of max 4 gives ACTIVABLE; hero level 20
            // gives OFF.
            Ability_Button.STATE showState = superStaminaIsValid? ( hasNextAbility ? Ability_Button.STATE.STATE_ACTIVABLE : Ability_Button.STATE.STATE_ON ) : Ability_Button.STATE.STATE_OFF;

            fn_SetButtonShow( Panel.GetChild( 0 ), showState );
		}

		else {

            Ability_Button.STATE showState;

            // Example with Level 2: children 0 and 1 are ON, child 2 is ACTIVABLE only if its
            // prerequisites are ON, and child 3 onward are OFF; with Level 0 only the first child
            // can be ACTIVABLE.
            for (int i = 0; i < Panel.childCount; i++) {
				int abilityLevel = i + 1;

				int abilityID = Panel.GetChild(i).GetComponent<Ability_Button>().AbilityID;

                Ability_Button.STATE state;

				if( abilityLevel <= Level ){
                
                    state = Ability_Button.STATE.STATE_ON;
				}
				else if( ( abilityLevel == Level + 1 ) && fn_PreposeIsActive( abilityID ) ){
                    
                    state = Ability_Button.STATE.STATE_ACTIVABLE;
				}
				else{
                    state = Ability_Button.STATE.STATE_OFF;
                }

                showState = state;

				fn_SetButtonShow( Panel.GetChild( i ), showState );
			}
		}
	}

	/// <summary>
	/// Scans every HeroAbilityList row and returns the highest level found for the type, or 0 if
	/// the type has no rows.
	/// </summary>
	int GetMaxLevel_ByType( int typeID ){

		int maxLevel = 0;

		for (int i = 0; i < JSonLoader.self.HeroAbilityList.Count; i++) {
			JsonData curJsonData = JSonLoader.self.HeroAbilityList[i];
			
			int curTypeID = int.Parse( curJsonData ["type"].ToString () );

			if (curTypeID == typeID) {
				int curLevel = int.Parse( curJsonData ["level"].ToString () );
				if (curLevel > maxLevel) {
					maxLevel = curLevel;
				}
			}
			
		}

		return maxLevel;
	}

	/// <summary>
	/// Returns the id of the first row matching both type and level, or 0 when no row does.
	/// </summary>
	int GetAbility_ByTypeLevel( int typeID, int Level ){
		for (int i = 0; i < JSonLoader.self.HeroAbilityList.Count; i++) {
			JsonData curJsonData = JSonLoader.self.HeroAbilityList[i];

			int curTypeID = int.Parse( curJsonData ["type"].ToString () );
			int curLevel  = int.Parse( curJsonData ["level"].ToString () );


			if ( (curTypeID == typeID) && (curLevel == Level) ) {
				return int.Parse( curJsonData ["id"].ToString () );
			}
		}

		return 0;
	}

	//前置技能是否激活
	private bool fn_PreposeIsActive( int abilityID ){
        // The prepose field holds up to two comma-separated ability IDs, possibly in brackets,
        // which are stripped before splitting.
        string preposeStr = JSonLoader.self.GetTableInfo( JSonLoader.self.HeroAbilityList, abilityID, "prepose" ).ToString();

        string[] pre = preposeStr.Replace( "[", string.Empty ).Replace( "]", string.Empty ).Split( ',' );

		// An empty field, or a first ID of 0, means there is no prerequisite.
		if( pre.Length == 0 || pre[0] == string.Empty )
			return true;

		int preAbiID = int.Parse( pre[0] );

		if (preAbiID == 0) {
			return true;
		}

		bool isActivate1 = true;
		bool isActivate2 = true;
		
		//第一个前置技能  不能没激活 
		int typeID_1 = int.Parse( JSonLoader.self.GetTableInfo( JSonLoader.self.HeroAbilityList, preAbiID, "type" ).ToString() );
		int level_1  = int.Parse( JSonLoader.self.GetTableInfo( JSonLoader.self.HeroAbilityList, preAbiID, "level" ).ToString() );
		// A prerequisite counts as met only when the button at index level-1 in its type's panel
		// is ON, so this reads the UI states last drawn, not server data.
		isActivate1 = (GetPanel_ByType( typeID_1 ).GetChild( level_1 - 1 ).GetComponent< Ability_Button >().state == Ability_Button.STATE.STATE_ON);

		//第二个前置技能 "不配" 不能没激活 
		if( pre.Length == 2 )
        {
            // The second ID is checked only when there are exactly two entries and it is above 0;
            // otherwise it counts as met.
            int preAbiID_2 = int.Parse(pre[1]);

            if( preAbiID_2 > 0 ) {
				int typeID_2 = int.Parse( JSonLoader.self.GetTableInfo( JSonLoader.self.HeroAbilityList, preAbiID_2, "type" ).ToString() );
				int level_2  = int.Parse( JSonLoader.self.GetTableInfo( JSonLoader.self.HeroAbilityList, preAbiID_2, "level" ).ToString() );
				isActivate2 = (GetPanel_ByType( typeID_2 ).GetChild( level_2 - 1 ).GetComponent< Ability_Button >().state == Ability_Button.STATE.STATE_ON);
			}
		}

		return isActivate1 && isActivate2;
	}

	/// <summary>
	/// Applies one state to a button's visuals and records it on the Ability_Button, where
	/// fn_PreposeIsActive reads it.
	/// </summary>
	private void fn_SetButtonShow( Transform buttonTrans, Ability_Button.STATE ShowState ){

		Text textName = buttonTrans.FindChild ("NameLab/Text_Name").GetComponent<Text> ();

		//按钮背景亮度   名字颜色 （等级不足且未解锁变灰）
		buttonTrans.GetComponent<Image> ().color = ShowState == Ability_Button.STATE.STATE_OFF ? new Color(0.3f,0.3f,0.3f,1f) : new Color (1f, 1f, 1f, 1f);
		//文字暗色（等级不足且未解锁变灰）
		textName.color = new Color( textName.color.r, textName.color.g, textName.color.b, ShowState == Ability_Button.STATE.STATE_OFF ? 0.3f : 1f);

		GameObject Image_Cost = buttonTrans.FindChild ("Image_Cost").gameObject;

		Image Image_Lock = buttonTrans.FindChild ("TopOverlap").GetComponent<Image> ();

		//点亮图标   可学习锁的显示
		if ( ShowState == Ability_Button.STATE.STATE_ON ) {

			Image_Cost.SetActive(false);
			Image_Lock.gameObject.SetActive(false);

		} else {
			Image_Cost.SetActive(true);
			Image_Lock.gameObject.SetActive(true);
			// Buttons that are not ON show their cost and a lock overlay, and the overlay sprite
			// tells whether the button can be learned now.
			Image_Lock.sprite = ShowState == Ability_Button.STATE.STATE_ACTIVABLE ? SkillChosen : SkillLock;
		}


		//0:未开放  1:可点亮  2:已点亮
		buttonTrans.GetComponent<Ability_Button> ().state = ShowState;

		//箭头特效
		Transform Image_Arrow = buttonTrans.Find ("Image_Arrow");

		// Arrow children are optional per button, hence the existence checks before each sprite
		// swap.
		Transform Image_ArrowDn = buttonTrans.Find ("Image_ArrowDn");

		Transform Image_ArrowDn2 = buttonTrans.Find ("Image_ArrowDn2");

		//显示亮色
		if ( ShowState == Ability_Button.STATE.STATE_ON ) {
			if( Image_Arrow )
				Image_Arrow.GetComponent<Image> ().sprite = LineBright;
			
			if( Image_ArrowDn )
				Image_ArrowDn.GetComponent<Image> ().sprite = LineBright;
			
			if( Image_ArrowDn2 )
				Image_ArrowDn2.GetComponent<Image> ().sprite = LineBright;
		} 
		//显示暗色
		else {
			if( Image_Arrow )
				Image_Arrow.GetComponent<Image> ().sprite = LineDark;
			
			if( Image_ArrowDn )
				Image_ArrowDn.GetComponent<Image> ().sprite = LineDark;
			if( Image_ArrowDn2 )
				Image_ArrowDn2.GetComponent<Image> ().sprite = LineDark;
		}
	}

	public void fn_AbilityLevelUp( int HeroID, int AbilityID ){

		//设置升级事件
		StartCoroutine ( IE_AddAbilityEffect() );
        
        // Refreshes the remaining ability points for the hero.
        fn_SetAbilityPointText( HeroID );

		// The activated ability's table type and level choose the panel to redraw and the level to
		// light up to.
		int typeID = int.Parse( JSonLoader.self.GetTableInfo( JSonLoader.self.HeroAbilityList, AbilityID, "type" ).ToString() );

		int Level =  int.Parse( JSonLoader.self.GetTableInfo( JSonLoader.self.HeroAbilityList, AbilityID, "level" ).ToString() );

		RectTransform curPanel = GetPanel_ByType( typeID );

		Debug.Log( "curPanel:" + curPanel.name + "  type:" + typeID + "  level:" + Level);

		if (curPanel == null) {
			return ;
		}

		fn_SetAbilityPanle( curPanel, Level, HeroID );

        // Panel_CallHelpPos is also redrawn from the hero's stored type-5 level, so any of its
        // buttons with call-help prerequisites pick up the new ON states.
        if( curPanel == Panel_CallHelp ) {
       
	        Dictionary<string, int> dictHeroInfo = avatar.GetHeroInfoDict(HeroID);
			fn_SetAbilityPanle( Panel_CallHelpPos, dictHeroInfo[ avatar.GetAbilityName_ByType(5)] );
		}

		Hero_SetParament.self.fn_UpdateCurItem ( OpenHeroID );
	}
	
	//技能升级UI表现
	IEnumerator IE_AddAbilityEffect(  ){

		// The sound plays on every level-up, even when no button is remembered.
		MainSound.self.fn_PlayEffectSound(MainSound.self.Sound_Sharp , true);
		
		// Without a remembered button only the sound plays; Click_ActivateAbility clears the
		// field, so only speed-up activations get the visual effect.
		if (AddingAbilityRect == null )
			yield break ;
		
		GameObject copy = new GameObject ();
		RectTransform copyRect = copy.AddComponent<RectTransform> ();
		copy.AddComponent<Image> ();

		Image img = copyRect.GetComponent<Image> ();
		img.sprite = AddingAbilityRect.GetComponent<Image> ().sprite;

		img.color = new Color (1,1,1,0);
		copyRect.SetParent (AddingAbilityRect.parent.parent); //保证不会遍黑
		copyRect.position = AddingAbilityRect.position;
		
		// Alpha rises from 0 to 0.8 while scale shrinks from 2 to 1; delay grows by four times the
		// frame time, so at 60 fps it finishes in about 15 frames, a quarter second.
		float delay = 0;
		while (delay < 1) {
			delay = Mathf.Clamp01(delay + Time.deltaTime * 4);
			
			img.color = new Color(1, 1, 1, delay * 0.8f);
			copyRect.localScale = Vector3.one * Mathf.Lerp(2, 1, delay);
			yield return 0;
		}

		// The temporary copy is destroyed once the animation ends.
		Destroy (copyRect.gameObject);
		yield break ;
	}

	/// <summary>
	/// Returns null for any type other than 1 to 7 and FAR.
	/// </summary>
	private RectTransform GetPanel_ByType( int type ){
		RectTransform curPanel = null;

		switch (type) {
		case 1:
			curPanel =  Panel_Equip;
			break;
		case 2:
			curPanel =  Panel_Soldier;
			break;
		case 3:
			curPanel =  Panel_BackSoldier;
			break;
		case 4:
			curPanel =  Panel_CallHelp;
			break;
		case 5:
			curPanel =  Panel_CallHelpPos;
			break;
		case 6:
			curPanel =  Panel_MoraleAttack;
			break;
		case 7:
			curPanel =  Panel_SuperStamina;
			break;
		case (int)ABILITY_TYPE.FAR:
			curPanel =  Panel_FarMove;
			break;
		}

		return curPanel;
	}

	//点击  点亮技能 按钮
	public void Click_ActivateAbility( int AbilityID ){
        AddingAbilityRect = null;
        // The activation is only requested here; the UI is updated when fn_AbilityLevelUp is
        // called.
        UI.inst.AVATAR.reqActivateHeroAbility( OpenHeroID, AbilityID );
	}

	#region 技能详解提示
	//设置 主将头像ICON  及  名字
	private void fn_SetHeroImageName( int HeroID ){

		JsonData curHeroJson = JSonLoader.self.GetTableRow (JSonLoader.self.HeroSkillList, HeroID);

		Image Image_Icon = Panel_HeroGroup.FindChild ("BG/Pic").GetComponent<Image> ();
		Text Text_HeroName = Panel_HeroGroup.FindChild ("Text_HeroName").GetComponent<Text> ();

		// HeroIcon is indexed by HeroID - 1, so hero ID 1 uses the first icon.
		Image_Icon.sprite = GeneralResources.self.HeroIcon [HeroID - 1];
		
		Text_HeroName.text = Localization.Get ( curHeroJson ["heroName"].ToString () );
	}

	//显示账号 属性点
	private void fn_SetAbilityPointText( int HeroID ){

		
		Text_AbilityPoint.text = avatar.GetHeroInfoDict(HeroID)["AbilityPoint"].ToString();
	}

	//鼠标移入    显示提示框
	public void fn_OpenAbilityTips( int abilityID, int level, Vector3 pos ){
		Panel_AbilityTips.gameObject.SetActive (true);

		Debug.Log (pos.y + "  level:" + level );

		// The part before the full-width colon becomes the title, and the part after it becomes
		// the body, where "xxx" is replaced by the level.
		string[] textAry = Localization.Get( JSonLoader.self.GetTableInfo( JSonLoader.self.HeroAbilityList, abilityID, "content").ToString() ).Split('：'); //分割字符串  因为与英文冲突改为'：'

		Panel_AbilityTips.Find ("Text_Title").GetComponent<Text> ().text = textAry [0];
		Panel_AbilityTips.Find ("Text_Content").GetComponent<Text> ().text = textAry [1].Replace( "xxx", level.ToString () );

		//与技能节点Y轴同步    若节点超过屏幕中线，则往下显示
		float curScreenPosY = RectTransformUtility.WorldToScreenPoint( Camera.main, pos).y;
		// Example: a node at screen Y 800 gives 800 - 160 - 640 = 0; a node at 300 gives 300 + 160
		// - 640 = -180.
		Panel_AbilityTips.GetComponent<RectTransform> ().anchoredPosition = new Vector2 ( 0f, ( curScreenPosY > 640f ? curScreenPosY - 160f : curScreenPosY + 160f ) - 640f );
	}
	
	public void fn_CloseAbilityTips(){
		Panel_AbilityTips.gameObject.SetActive (false);
	}
    #endregion

    //关闭界面
    public void Click_CloseAbilityPanel(){
        this.gameObject.SetActive (false);

        // The guide step is re-checked whenever this panel closes, as it is on open.
        UI_ShowMode.self.fn_StartNewGuide ();
    }

    #region 加速功能
    //打开 加速 窗口
    public void fn_OpenAddAbility(int abilitiID, RectTransform abilityRect) {
        MainSound.self.fn_ClickSound();

        AddingAbilityID = abilitiID;
        // Both values are kept until the dialog is confirmed, and the rect also drives the
        // level-up effect.
        AddingAbilityRect = abilityRect;

        Black_AddAbility.SetActive (true);

        Text Text_Content = Black_AddAbility.transform.FindChild ("Frame/Bottom/ContentBoard/Text_Content").GetComponent<Text> ();
        // "xxx" in the localized prompt is replaced by the button's displayed name.
        Text_Content.text = Localization.Get("IDS_ABILITY_FrameContend").Replace( "xxx", abilityRect.Find( "NameLab/Text_Name" ).GetComponent< Text >().text);

        UI_ShowMode.self.fn_StartNewGuide ();
    }

    //确认加速
    public void Click_EnterAddAbility(){
		
		int typeID = int.Parse( JSonLoader.self.GetTableInfo( JSonLoader.self.HeroAbilityList, AddingAbilityID, "type" ).ToString() );

		// For type 7 and FAR the request uses the stored ID plus one, so a stored ID of 700 sends
		// 701; other types send the stored ID unchanged.
		int sendID = (typeID == 7 || typeID == (int)ABILITY_TYPE.FAR) ? AddingAbilityID + 1 : AddingAbilityID;
        
		UI.inst.AVATAR.reqActivateHeroAbility( OpenHeroID, sendID ); //加速最下层升级的id+1  

		Black_AddAbility.SetActive (false);
	}

	//判断当前拾取的技能是否为  士气槽强攻类别
	public bool fn_PickIsSuperStamina( RectTransform ButtonTrans ){

		// True when the button sits directly under the super stamina panel.
		return ButtonTrans.parent == Panel_SuperStamina;
	}
    #endregion
}
