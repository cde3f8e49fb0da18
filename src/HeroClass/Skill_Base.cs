/*
 * Holds the shared state and the default, do-nothing hooks that each hero skill overrides. A skill
 * is wired up by fn_SetInitParament, which copies the player's board arrays and transforms and
 * then calls fn_Init. Picks reach it through fn_SetPick1 and fn_SetPick2, which cache the picked
 * block's script in static fields and encode the cell into Pos1/Pos2 as (grid id, AreaID), or
 * (-1,-1) when there is no valid pick. SEND_SERVER lets the subclass fill Para1–Para3 and then
 * forwards those and both positions to the player's server request.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using HeroClass;

namespace HeroClass
{
	public class Skill_Base : MonoBehaviour
	{
		public PlayerScript playerScript;
		[HideInInspector] public Transform PlayerTrans;
		[HideInInspector] public BlockScript[,] Blocks;
		[HideInInspector] public BlockScript[,] oppBlocks;
		[HideInInspector] public Transform[] SoldierLibrary;
		[HideInInspector] public Transform Barrack;
		public struct CoordXY
		{
			public int x;
			public int y;
		}
		
		/// <summary>
		/// The sentinel (-1,-1) means no valid pick; otherwise x is a grid id from GetID and y is
		/// the block's AreaID.
		/// </summary>
		public Vector2 Pos1 = new Vector2(-1f, -1f);
		public Vector2 Pos2 = new Vector2(-1f, -1f);
		
		/// <summary>
		/// These are static, so every skill component sees the same current picks; setting a pick
		/// through one skill changes it for all others.
		/// </summary>
		public static Transform Pick_1;
		public static Transform Pick_2;
		public static BlockScript PickBlock1_Script;
		public static BlockScript PickBlock2_Script;
		
		[HideInInspector] public bool isPick1DownSuccess = false;
		[HideInInspector] public Transform BackupPickTrans;
		
		public int Para1;
		public int Para2;
		public int Para3;
		[HideInInspector] public string Path_SkillAddition;
		[HideInInspector] public string Path_Soldiers;
		
		/// <summary>
		/// Grid width and height used by GetID/GetXY and by subclasses that walk the board arrays.
		/// </summary>
		protected int LISTNUM_X = 6;
		protected int LISTNUM_Y = 6;
		
		/// <summary>
		/// The grid is a fixed 6 columns wide. For example, (2,3) gives 20 and GetXY(20) gives
		/// (2,3).
		/// </summary>
		public int GetID(int x, int y)
		{
			return y * LISTNUM_X + x;
		}
		
		public CoordXY GetXY(int id)
		{
			// This is the inverse of GetID. C# % and / truncate toward zero, so id -1 gives (-1,
			// 0).
			return new CoordXY{ x = id % LISTNUM_X, y = id / LISTNUM_X };
		}
		
		public virtual void SetParament_Server(){}
		public void SEND_SERVER()
		{
			// Runs first so the subclass's Para values are current before they are sent.
			this.SetParament_Server();
			playerScript.fn_reqUseSkill_Server(Para1, Para2, Para3, Pos1, Pos2);
		}
		
		public virtual void Start(){}
		public virtual void fn_Init(){}
		
		public void fn_SetInitParament(PlayerScript playerScr)
		{
			this.Path_SkillAddition = Application.dataPath + "/3DModels/SkillsAddition/Addition_Prefabs";
			this.Path_Soldiers = Application.dataPath + "/3DModels/Soldiers/Soldiers_Prefabs";
			
			this.playerScript = playerScr;		
			this.Blocks = playerScript.Blocks;
			this.oppBlocks = playerScript.oppBlocks;
			this.Barrack = playerScript.Barrack;
			this.SoldierLibrary = playerScript.SoldierLibrary;
			this.PlayerTrans = playerScript.transform;
			
			// Called last, after every board reference is set, so overrides can use them.
			this.fn_Init();    
		}
		
		public void fn_SetPick1(Transform pick)
		{
			Pick_1 = pick;
			PickBlock1_Script = Pick_1 ? Pick_1.GetComponent<BlockScript>() : null;
			// Pos1 is filled only when the first pick is highlighted, while Pos2 below accepts any
			// block with a BlockScript.
			if (fn_isPicking1High())
			{
				Pos1 = new Vector2(GetID(PickBlock1_Script.Coord_X, PickBlock1_Script.Coord_Y), PickBlock1_Script.AreaID);
			}
			else
			{
				Pos1 = Vector2.one * -1f;
			}
		}
			
		public void fn_SetPick2(Transform pick)
		{
			Pick_2 = pick;	
			PickBlock2_Script = Pick_2 ? Pick_2.GetComponent<BlockScript>() : null;		
			if (PickBlock2_Script)
			{
				Pos2 = new Vector2(GetID(PickBlock2_Script.Coord_X, PickBlock2_Script.Coord_Y), PickBlock2_Script.AreaID);
			}
			else
			{
				Pos2 = Vector2.one * -1f;
			}
		}
		
		public bool fn_Pick1isSoldier()
		{
			// True for a pickable block whose soldier has Team_Index 0; fn_Pick1isTeam below
			// checks for an index above 0 instead.
			return (playerScript.fn_IsBlockPickable(PickBlock1_Script, true) && PickBlock1_Script.soldierScript && (PickBlock1_Script.soldierScript.Team_Index == 0));
		}
		
		public bool fn_Pick1isTeam()
		{
			return (playerScript.fn_IsBlockPickable(PickBlock1_Script, true) && PickBlock1_Script.soldierScript && (PickBlock1_Script.soldierScript.Team_Index > 0));		
		}
		
		public bool fn_isPicking2HighOrSelect()
		{
			// SELFSELECT is accepted as well as HIGHLIGHT, so a block marked by the first pick
			// also passes; callers exclude Pick_1 == Pick_2 themselves.
			return (PickBlock2_Script && ((PickBlock2_Script.displayState == BlockScript.DisplayState.HIGHLIGHT) || (PickBlock2_Script.displayState == BlockScript.DisplayState.SELFSELECT)));
		}
		
		private bool fn_isPicking1High()
		{
			return (PickBlock1_Script && (PickBlock1_Script.displayState == BlockScript.DisplayState.HIGHLIGHT)); 
		}
		
		public bool fn_isPicking2High()
		{
			return (PickBlock2_Script && (PickBlock2_Script.displayState == BlockScript.DisplayState.HIGHLIGHT));
		}
		
		public virtual void fn_SkillMode_Reset(){}
		public virtual void fn_SkillMode_PickDown(){}
		public virtual void fn_SkillMode_Drag(){}
		/// <summary>
		/// Returns nothing; each override acts directly, either sending the request or resetting
		/// the skill mode.
		/// </summary>
		public virtual void fn_isSkillUseable(){}
		public virtual bool fn_isButtonabel_Special(){ return true; }
		public virtual void fn_SkillCancel(){}
		public virtual void fn_UseClickSkill(){}
		public virtual IEnumerator fn_SkillOut(int oID, int skillID, List<object> soldiersList, List<object> hpList, List<object> idList, Dictionary<int, Dictionary<int, List<Dictionary<string, int>>>> FightList){yield return null;}
		
		public virtual IEnumerator fn_SkillOut_More(int oID, int skillID, List<object> soldiersList, List<object> hpList, List<object> idList)
		{ 
			yield return null;
		}
			
		public virtual void fn_SkillUsed_RoundStart(){}
		public virtual IEnumerator fn_SkillUsed_RoundEnd(){ yield return null; }
		public virtual void fn_UseActionPoint(){}
		public virtual void fn_CallAdditional(){}
		public virtual IEnumerator fn_AttackAffter_Skill(){ yield return null; }
		public virtual void fn_SetRelogin(List<object> buffList, List<object> idList){}
		public virtual void fn_ClearObjects(){}
	}
}
