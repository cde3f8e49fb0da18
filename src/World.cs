/*
 * Keeps the local avatar (me) and the opponent (opp) as they arrive through KBEngine client
 * events, and builds or resets the BattleLand battle when the server sends a space geometry
 * mapping. addSpaceGeometryMapping picks a coroutine by the avatar's spaceType property: 4 goes to
 * the tutorial loader, 5 to IE_LoadBattle_Boss, and any other value to IE_LoadBattle. Each loader
 * loads the scene once, binds me and opp to the Player1 and Player2 PlayerScripts, and then asks
 * the server to get ready. me.isLoadedBattle chooses between a full load and a reset of the
 * running battle. UI.inst.isReloginSetting sends a loader to fn_ReloginStart, which clears that
 * flag. fn_SetMap_id and fn_SetBGM_id must be called before IE_LoadBattle reaches BG_BGM.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using KBEngine;
using System;
using UnityEngine.SceneManagement;
using GameObject = UnityEngine.GameObject;
public class World : MonoBehaviour {
	/// <summary>
	/// Static handle assigned in Awake. DontDestroyOnLoad keeps this object alive when
	/// LoadSceneAsync replaces the loaded scenes, so a loading coroutine keeps running after
	/// BattleLand opens.
	/// </summary>
	public static World self;
	/// <summary>
	/// Set only for the player's own avatar in onAvatarEnterWorld; opp is set in onEnterWorld and
	/// cleared in onLeaveWorld. The loaders poll until both are non-null.
	/// </summary>
	public KBEngine.Avatar me;
	public KBEngine.Avatar opp;
	public MainManager mainManager;
	public BG_BGM bg_bgm;

	/// <summary>
	/// mapID and bgmID are applied only by IE_LoadBattle; the boss path picks random values.
	/// </summary>
	private int mapID;
	private int bgmID;
	/// <summary>
	/// Read from the server property in several places; value 3 also makes IE_LoadBattle close the
	/// challenge frame first.
	/// </summary>
	private int spaceType;		//记录进入的战场类型

	void Awake ()
	{
		self = this;
		DontDestroyOnLoad (gameObject);
	}

	void Start()
	{
		// Handlers are bound by method name as a string, so each name must match a public method
		// below. OnDestroy removes them all.
		KBEngine.Event.registerOut ("addSpaceGeometryMapping", this, "addSpaceGeometryMapping");
		KBEngine.Event.registerOut ("onEnterWorld", this, "onEnterWorld");
		KBEngine.Event.registerOut ("onLeaveWorld", this, "onLeaveWorld");
		KBEngine.Event.registerOut("set_position", this, "set_position");
		KBEngine.Event.registerOut("set_direction", this, "set_direction");
		KBEngine.Event.registerOut ("onAvatarEnterWorld", this, "onAvatarEnterWorld");
	}

	//战场地图与音乐，随机指定ID
	public void fn_SetMap_id(int id){
		mapID = id;
	}
	public void fn_SetBGM_id(int id){
		bgmID = id;
	}
		
	void OnDestroy()
	{
		KBEngine.Event.deregisterOut (this);
	}


	public void addSpaceGeometryMapping(string respath)
	{
		TutorialLevel.self.fn_Set_isEntering (false);

		spaceType = (int)me.getDefinedProperty("spaceType");
		Debug.Log("收到读取场景信息 addSpaceGeometryMapping  spaceType:"+spaceType+"  me.isLoadedBattle:"+me.isLoadedBattle+"  isReloginSetting:"+UI.inst.isReloginSetting);
		//教程
		if (spaceType == 4) {
			StartCoroutine (IE_LoadTutorialLevel ());		
		} 
		//幻虚
		else if(spaceType == 5) {
			// For the boss battle the relogin flag decides between a full load and a reset of the
			// running battle; a relogin before the arena was ever loaded takes the full load.
			if (!UI.inst.isReloginSetting || !me.isLoadedBattle) {
				StartCoroutine (IE_LoadBattle_Boss ());
			} else {
				StartCoroutine (IE_ResetBattle ());
			}
		}
		//其它
		else {
			if (!me.isLoadedBattle) {
				StartCoroutine (IE_LoadBattle ());
			} else {
				StartCoroutine (IE_ResetBattle ());
			}
		}
	}

	IEnumerator IE_LoadBattle()
	{
		// For type 3 the match is marked OK here, so the wait below does not block on matching;
		// the screen then fades to black before loading.
		if (spaceType == 3) {
			ChallengeFriend.self.CloseFrame ();
			MatchScript.self.isMatchOK = true;
			SmallMenu.self.fn_SetMenuShow (false);
			yield return StartCoroutine(UI_ShowMode.self.fn_FullScreenBlack (1));
		}
		Debug.Log ("isBeforeVS_Disconnected:"+UI.inst.isBeforeVS_Disconnected);
		// Polls once per frame until both avatars exist, the match is OK, and the
		// disconnect-before-VS flag is cleared.
		while (me == null || opp == null || !MatchScript.self.isMatchOK || UI.inst.isBeforeVS_Disconnected) {
			yield return null;
		}

		Debug.Log("正式载入场景"+me.getDefinedProperty("spaceType")+"  isLoadedBattle:"+me.isLoadedBattle);
		yield return StartCoroutine (IE_LoadBattleScene ());

		// Only root objects are searched, so MainManager, Player1, Player2 and BG_BGM must sit at
		// the scene root under exactly these names.
		GameObject[] rootObjects = SceneManager.GetSceneByName("BattleLand").GetRootGameObjects();
		foreach (GameObject rootObject in rootObjects) {
			if (rootObject.name == "MainManager") {
				mainManager = rootObject.GetComponent<MainManager>();
				mainManager.GetComponent<BattleStatistics>().fn_Init();
				mainManager.fn_CreateLineBlocks ();
			}
			if (rootObject.name == "Player1") {
				me.fn_InitSetPlayerAvatar(rootObject.GetComponent<PlayerScript> (), true);
				me.fn_InitEquip(true);
				me.fn_InitCreate();
			}
			if (rootObject.name == "Player2") {
				opp.fn_InitSetPlayerAvatar (rootObject.GetComponent<PlayerScript> (), true);
				opp.fn_InitEquip (true);
				opp.fn_InitCreate();
			}
			if(rootObject.name == "BG_BGM"){
				bg_bgm = rootObject.GetComponent<BG_BGM> ();
				bg_bgm.fn_SetBattleLandMap (mapID);
				bg_bgm.fn_SetBattleBGM (bgmID);
			}
		}
		// Relies on the loop having found Player1 and Player2, because fn_InitSetPlayerAvatar is
		// what supplies playerScript.
		me.playerScript.fn_InitPlayer2 ();
		opp.playerScript.fn_InitPlayer2 ();

		me.playerScript.fn_SetHeroInfoShow ();
		opp.playerScript.fn_SetHeroInfoShow ();

		// Set before the title plays, so a later geometry mapping for this space type takes the
		// reset path.
		me.isLoadedBattle = true;
		Debug.Log ("战场读取完成:所有基础场景都已建立");

		yield return StartCoroutine (BattleTitle.self.fn_PlayTitel_Front (me.Offensive));
		yield return new WaitForSeconds (1f);
		// reqBeReady waits until a relogin has been resumed; fn_ReloginStart clears this flag.
		while (UI.inst.isReloginSetting) {
			yield return null;
		}
		me.reqBeReady ();
	}

	/// <summary>
	/// 临时调试用的测试log文本搞
	/// </summary>
	/// <param name="str">String.</param>
	public void testTextPrint(string str){
		GameObject textObject = GameObject.Find ("TextTest");
		if (textObject) {
			UnityEngine.UI.Text text = textObject.GetComponent<UnityEngine.UI.Text> ();
			text.text = text.text + str + "\n";
		}
	}
	public IEnumerator IE_LoadBattle_Boss()
	{
		Debug.Log("载入Boss场景"+me.getDefinedProperty("spaceType")+"  isLoadedBattle:"+me.isLoadedBattle);
		// When the arena is already loaded, the scene load is skipped: waves are reset, leftovers
		// are cleared and both heroes' HP is taken from the tutorial level table.
		if (me.isLoadedBattle) {
			//加载BOSS场景重置
			mainManager.fn_ResetWave ();
			fn_ClearAll ();   //清除残留物
			fn_SetInitHp_Vir (); //设置主角血量
			while (me==null || opp==null) {
				yield return null;
			}
		} else {
			yield return StartCoroutine (IE_LoadBattleScene ());
			// Waits first for me to have its three soldiers, then for both sides.
			while (me==null || opp==null || (me!=null && !me.fn_HasInit3Soldiers())) {
				yield return null;
			}
			while (!me.fn_HasInit3Soldiers() || !opp.fn_HasInit3Soldiers()) {
				yield return null;
			}
		}
		Debug.Log (me+"  "+opp+"  "+me.fn_HasInit3Soldiers());
		IllusoryBattle.self.fn_ShowBossSkim ();

		GameObject[] rootObjects = SceneManager.GetSceneByName("BattleLand").GetRootGameObjects();
		foreach (GameObject rootObject in rootObjects) {
			if (rootObject.name == "MainManager") {
				mainManager = rootObject.GetComponent<MainManager>();
				mainManager.GetComponent<BattleStatistics>().fn_Init();
				mainManager.fn_CreateLineBlocks ();
			}
			if (rootObject.name == "Player1") {
				me.fn_InitSetPlayerAvatar(rootObject.GetComponent<PlayerScript> (), true);
				me.fn_InitEquip(true);
				me.fn_InitCreate();
			}
			if (rootObject.name == "Player2") {
				opp.fn_InitSetPlayerAvatar (rootObject.GetComponent<PlayerScript> (), true);
				opp.fn_InitEquip (true);
				opp.fn_InitCreate();
			}
			if(rootObject.name == "BG_BGM"){
				bg_bgm = rootObject.GetComponent<BG_BGM> ();
				if (!me.isLoadedBattle) {
					// Random.Range with ints excludes the upper bound. With four backgrounds the
					// map index is 1, 2 or 3, so index 0 is never chosen. The BGM index covers the
					// whole array. Both are picked only on the first load.
					bg_bgm.fn_SetBattleLandMap (UnityEngine.Random.Range (1, bg_bgm.BGs.Length));
					bg_bgm.fn_SetBattleBGM (UnityEngine.Random.Range (0, bg_bgm.BGMs.Length));
				}
			}
		}
		me.playerScript.fn_InitPlayer2 ();
		opp.playerScript.fn_InitPlayer2 ();

		int level = TutorialLevel.self.fn_GetCurLevel ();
		if (level > 100) {
			TutorialBattle.self.fn_SetLevelFirstTip (level);
		}

		me.playerScript.fn_SetHeroInfoShow ();
		opp.playerScript.fn_SetHeroInfoShow ();

		Debug.Log ("战场读取完成:所有基础场景都已建立");

		me.isLoadedBattle = true;
		// A normal start asks the server to get ready; a relogin resumes from the current turn
		// instead.
		if (!UI.inst.isReloginSetting) {
			me.reqBeReady ();
		} else {
			fn_ReloginStart ();
		}

		bg_bgm.fn_PlayBattleBGM ();
	}

	//重新战斗
	public void fn_RetryNoviceBattle(){
		StartCoroutine (IE_ResetBattle());
	}
	public IEnumerator IE_ResetBattle()
	{
		// Coroutines on both PlayerScripts are stopped before their state is rebuilt.
		if (me!=null && me.playerScript) {
			me.playerScript.fn_StopAllCoroutines ();
		}
		if (opp!=null && opp.playerScript) {
			opp.playerScript.fn_StopAllCoroutines ();
		}
		Debug.Log ("IE_ResetBattle  me:"+me+"  opp:"+opp+"  DB:"+me.DB_BATTLE_INFOS.Count);
		// The wait ends as soon as DB_BATTLE_INFOS holds any entry.
		me.reqBattleInfo ();
		while (me == null || opp == null || me.DB_BATTLE_INFOS.Count==0) {
			yield return null;
		}
		if (mainManager) {
			mainManager.fn_ResetWave ();
		}
		// The false argument rebinds the avatars to the PlayerScripts already held by mainManager;
		// the initial loads pass true for me.
		me.fn_InitSetPlayerAvatar(mainManager.Player1, false);
		opp.fn_InitSetPlayerAvatar(mainManager.Player2, false);
		fn_ClearAll ();   //清除残留物
		Debug.Log("重连后重置战场:  me.playerScript:"+me.playerScript+"  opp.playerScript:"+opp.playerScript);
		me.fn_SetBattleInfos();
		fn_ReloginStart();
	}
	/// <summary>
	/// Resumes on the side whose turn it is, then clears the relogin flag, which also releases the
	/// wait in IE_LoadBattle.
	/// </summary>
	private void fn_ReloginStart(){
		Debug.Log("fn_ReloginStart isSelfRound:"+me.isSelfRound);
		if (me.isSelfRound) {
			me.playerScript.fn_ReloginStart ();
		} else {
			opp.playerScript.fn_ReloginStart ();
		}
		UI.inst.isReloginSetting = false;
	}
	private void fn_SetInitHp_Vir(){
		// Reads hp and hpOpp for the current tutorial level. int.Parse throws if a table value is
		// not an integer string.
		int hp = int.Parse (JSonLoader.self.GetTableInfo (JSonLoader.self.TutorialLevelJson, TutorialLevel.self.fn_GetCurLevel (), "hp").ToString ());
		int hpOpp = int.Parse (JSonLoader.self.GetTableInfo (JSonLoader.self.TutorialLevelJson, TutorialLevel.self.fn_GetCurLevel (), "hpOpp").ToString ());
		mainManager.Player1.fn_SetHeroHP (hp);
		mainManager.Player2.fn_SetHeroHP (hpOpp);
	}
	//上下线时清理角色身上所有生物
	public void fn_ClearAll(){
		mainManager.Player1.fn_Relogin_ClearAll ();
		mainManager.Player2.fn_Relogin_ClearAll ();
	}

	//进入下一个教学关
	public void Shell_NextTutorialLevel(){
		// spaceType is re-read before loading the next tutorial level.
		spaceType = (int)me.getDefinedProperty("spaceType");
		StartCoroutine (IE_LoadTutorialLevel ());
	}
	public IEnumerator IE_LoadTutorialLevel(){
		Debug.Log("IE_LoadTutorialLevel - isLoadedBattle:"+me.isLoadedBattle);
		if (!me.isLoadedBattle) {
			yield return StartCoroutine (IE_LoadBattleScene ());
		} else {
			me.playerScript.fn_ClearWD_AP ();  
		}
		// After one frame, the coroutine ends without binding anything if BattleLand is not a
		// valid loaded scene.
		yield return null;
		if (!SceneManager.GetSceneByName ("BattleLand").IsValid ()) {
			Debug.Log ("BattleLand场景无效");
			yield break;
		}
		GameObject[] rootObjects = SceneManager.GetSceneByName("BattleLand").GetRootGameObjects();
		foreach (GameObject rootObject in rootObjects) {
			if(rootObject.name == "BG_BGM"){
				bg_bgm = rootObject.GetComponent<BG_BGM> ();
				break;
			}
		}
		while (me == null || opp == null || me.DB_BATTLE_INFOS.Count==0) {
			yield return null;
		}

		if (!me.isLoadedBattle) {
			// On a first load, objects are found by name in the loaded scenes. opp is bound with
			// false, unlike me.
			mainManager = GameObject.Find ("MainManager").GetComponent<MainManager> ();
			mainManager.GetComponent<BattleStatistics> ().fn_InitSelf ();
			mainManager.fn_CreateLineBlocks ();
			me.fn_InitSetPlayerAvatar (GameObject.Find ("Player1").GetComponent<PlayerScript> (), true);
			opp.fn_InitSetPlayerAvatar (GameObject.Find ("Player2").GetComponent<PlayerScript> (), false);
		} else {
			// On a reload, the PlayerScripts held by mainManager are reused and the board is reset
			// in place.
			me.playerScript = mainManager.Player1;
			opp.playerScript = mainManager.Player2;
			mainManager.fn_ResetWave ();
			fn_ClearAll ();   //清除残留物
			fn_SetInitHp_Vir (); //设置主角血量
		}
		Debug.Log ("读取教学关战场");
		me.fn_InitCreate ();
		opp.fn_InitCreate ();
		me.fn_SetBattleInfos();
		opp.playerScript.fn_SetHero_Tutoria ();
		// Talks and the title run in their own coroutine, so isLoadedBattle is set without waiting
		// for them.
		StartCoroutine (Wait_SetTitleTextAndTalks ());
		me.isLoadedBattle = true;
		Debug.Log("IE_LoadTutorialLevel - isLoadedBattle:"+me.isLoadedBattle);
		if (UI.inst.isReloginSetting) {
			fn_ReloginStart ();
		}
	}
	/// <summary>
	/// Once the talks finish, the level parameters are set, a ready request is sent unless
	/// relogging, and then the title text plays.
	/// </summary>
	private IEnumerator Wait_SetTitleTextAndTalks(){
		int level = TutorialLevel.self.fn_GetCurLevel ();
		TutorialBattle.self.fn_SetNoviceTalks (level);
		while (TutorialBattle.self.fn_HasTalks ()) {
			yield return null;
		}
		TutorialBattle.self.fn_InitNovicePara (level);
		if (!UI.inst.isReloginSetting) {
			me.reqBeReady ();
		}
		yield return StartCoroutine (TutorialBattle.self.Anim_TitleTextShow (level));
	}

	public IEnumerator IE_LoadBattleScene(){
		string SceneName = "BattleLand";
		// Loads in single mode and resumes the caller only when loading is complete.
		AsyncOperation AsyncLoad = SceneManager.LoadSceneAsync (SceneName);
		yield return AsyncLoad;
	}

	//客户端对象进入世界
	public void onAvatarEnterWorld(UInt64 rndUUID, Int32 eid, KBEngine.Avatar avatar)
	{
		// Only the player's own avatar is taken here; any other entity reaches onEnterWorld.
		if (!avatar.isPlayer ()) {
			return;
		}
		me = avatar;
		spaceType = (int)me.getDefinedProperty("spaceType");
		Debug.Log("玩家：<" + me.getDefinedProperty("name")+ ">进入... lv:" + me.getDefinedProperty("heroLevel")+"  isBeforeVS_Disconnected: "+UI.inst.isBeforeVS_Disconnected);

		// After a disconnect before the match, the server is asked to set up the battle data
		// again.
		if (UI.inst.isBeforeVS_Disconnected) {  //断线重连 로그인시재접속
			me.reqBattleDataInit ();
		}
	}

	//其他玩家进入世界
	public void onEnterWorld(Entity entity)
	{
		// Any entity that is not the player becomes opp, and the matching screen is told its
		// heroID if the screen exists.
		if (entity.isPlayer ()) {
			return;
		}
		opp = (KBEngine.Avatar)entity;
		if(MatchScript.self)	MatchScript.self.fn_SetMatchedOpp ((int)opp.getDefinedProperty ("heroID"));
		Debug.Log("对方onEnterWorld：<" + opp.getDefinedProperty("name")+ ">进入  AIState:"+opp.getDefinedProperty("AIStatus"));
	}
	//其他玩家离开世界  상대OL
	public void onLeaveWorld(Entity entity)
	{
		if (entity == null) {
			return;
		}
		Debug.Log ("销毁："+entity.getDefinedProperty ("name")+"  hash:"+entity.GetHashCode ());
		// opp is cleared for whichever non-null entity leaves, and its render object is destroyed.
		opp = null;
		Destroy((GameObject)entity.renderObj);
	}
	public void set_position(Entity obj)
	{
	}

	//change avatar direction
	//캐릭터의 방향을 바꾼다
	public void set_direction(Entity obj)
	{
	}

	void Update(){
		// Debug key M logs the operate IDs and hashes of both avatars when both exist.
		if (Input.GetKeyDown (KeyCode.M) && me != null && opp != null) {
			Debug.Log ("me oID:"+me.GetOperateID+"   opp oID:"+opp.GetOperateID+" me Hash:"+me.GetHashCode()+" opp Hash:"+opp.GetHashCode () );
		}
	}
}
