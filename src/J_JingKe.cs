/*
 * Implements a skill where the player presses on one of their own pickable blocks and releases on
 * a highlighted enemy cell holding a soldier; the two soldiers' sID values then go to the server.
 * fn_SkillMode_PickDown marks the first pick and highlights occupied enemy cells.
 * fn_SkillMode_Drag redraws the pick frame only when the second pick changes, and
 * fn_isSkillUseable either sends or resets. When the server result arrives, fn_SkillOut moves this
 * side's soldier onto the target, removes it, applies the returned HP to the target and plays a
 * fading cross.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class J_JingKe : HeroClass.Skill_Base
{
	private Transform KillCross;
	
	public override void fn_Init()
	{
		fn_InitKill();
	}
	
	private void fn_InitKill()
	{
		// One cross is created per skill, hidden here and reused by each kill effect.
		this.KillCross = Instantiate(playerScript.MainScript.KillCross);
		this.KillCross.eulerAngles = new Vector3(0f, 180f, 0f);
		this.KillCross.gameObject.SetActive(false);	
	}
	
	public override void fn_SkillMode_Reset()
	{
		playerScript.fn_ClearAllShow();
		playerScript.fn_ShowSoldiers_Single();
		
		this.isPick1DownSuccess = false;
		this.BackupPickTrans = null;
	}
	
	public override void fn_SkillMode_PickDown()
	{
		if (playerScript.fn_IsBlockPickable(HeroClass.Skill_Base.PickBlock1_Script, true))
		{
			this.isPick1DownSuccess = true;
			playerScript.fn_ClearBlocksShow(1);

			HeroClass.Skill_Base.PickBlock1_Script.fn_ChangeDisplayState(BlockScript.DisplayState.SELFSELECT);
			this.fn_ShowAllSoldiers();			
		}
	}
	
	private void fn_ShowAllSoldiers()
	{
		for (byte ii = 0; ii < LISTNUM_X; ii++)
		{
			for (byte jj = 0; jj < LISTNUM_Y; jj++)
			{
				SoldierScript soldier = this.oppBlocks[ii, jj].soldierScript;
				if (soldier)
				{
					this.oppBlocks[ii, jj].fn_ChangeDisplayState(BlockScript.DisplayState.HIGHLIGHT);
				}
			}
		}	
	}

	public override void fn_SkillMode_Drag()
	{
		// Compares with the previous call's pick so the frame changes only when the hovered block
		// changes.
		if (HeroClass.Skill_Base.Pick_2 != this.BackupPickTrans)
		{
			if (this.isPick1DownSuccess && fn_isPicking2HighOrSelect() && (HeroClass.Skill_Base.Pick_1 != HeroClass.Skill_Base.Pick_2))
			{
				playerScript.fn_SetPickFrameShow(2, HeroClass.Skill_Base.PickBlock2_Script);
			}
			else
			{
				playerScript.fn_SetPickFrameShow(0, null);
			}
		}
		this.BackupPickTrans = HeroClass.Skill_Base.Pick_2;
	}
	
	public override void fn_isSkillUseable()
	{
		// Uses the same condition as the drag check, so the shown frame matches whether release
		// sends the request.
		if (this.isPick1DownSuccess && fn_isPicking2HighOrSelect() && (HeroClass.Skill_Base.Pick_1 != HeroClass.Skill_Base.Pick_2))
		{
			this.SEND_SERVER();
		}
		else
		{
			this.fn_SkillMode_Reset();
		}
	}

	public override void SetParament_Server()
	{
	    // Requires both picked blocks to still hold soldiers; the checks before sending test only
	    // display state.
	    Para1 = HeroClass.Skill_Base.PickBlock1_Script.soldierScript.sID;
		Para2 = HeroClass.Skill_Base.PickBlock2_Script.soldierScript.sID;
	}
	
	public override IEnumerator fn_SkillOut(int oID, int skillID, List<object> soldiersList, List<object> hpList, List<object> idList, Dictionary<int, Dictionary<int, List<Dictionary<string, int>>>> FightList)
	{
		playerScript.MainScript.fn_PlayGlobalSound(playerScript.MainScript.Sound_Move);
		
		// idList[0] identifies this side's soldier, and hpList[0] carries the target's id and its
		// resulting hp.
		Dictionary<string, object> soldierInfo = hpList[0] as Dictionary<string, object>;		
		int meID = (int)idList[0];
		int oppID = (int)soldierInfo["id"];
		SoldierScript meSoldier = playerScript.SoldiersSets[meID];
		SoldierScript oppSoldier = playerScript.oppScript.SoldiersSets[oppID];
		Vector3 DestPos = oppSoldier.transform.parent.position;
		
		yield return StartCoroutine(playerScript.fn_SubSoldierMove(meSoldier.transform, DestPos, 10f));
		StartCoroutine(this.fn_KillEffect(DestPos));
		
		// This side's soldier loses all its HP and is removed. The target is shown the difference
		// to its returned hp; for example, 5 falling to 2 shows -3.
		meSoldier.fn_UpdateHP(-meSoldier.HitPoint, string.Empty);
		playerScript.DestroyRemoveSoldierSets(meID);

		int oppHp = (int)soldierInfo["hp"];
		oppSoldier.fn_UpdateHP(oppHp - oppSoldier.HitPoint, string.Empty);
		oppSoldier.fn_SetHP(oppHp);
		StartCoroutine(oppSoldier.IE_Shockwave(SoldierScript.ShockColor.Weaken));

		// The half-second wait lets the shockwave play before the target may be destroyed.
		yield return new WaitForSeconds(0.5f);
		oppSoldier.fn_CheckDestroy(false, SoldierScript.PowerAddTo.Both);	
		
		// The opponent's order and team data are refreshed only after the target is handled.
		yield return StartCoroutine(playerScript.oppScript.Wait_FroutOrder_AverageHP(oID));
		yield return StartCoroutine(playerScript.Wait_CheckNewTeamData(oID));	
	}
	
	private IEnumerator fn_KillEffect(Vector3 DestPos)
	{
		playerScript.MainScript.fn_PlayGlobalSound(playerScript.MainScript.Sound_SkillYin);
		
		this.KillCross.position = DestPos + (Vector3.up + Vector3.forward * -0.5f);		
		this.KillCross.gameObject.SetActive(true);
		
		Material mat = this.KillCross.GetComponent<MeshRenderer>().material;
		float Delay = 1f;
		while (Delay > 0.001f)
		{
			Delay -= Time.deltaTime;
			// The effect lasts about one second. Rate = Delay², so at Delay 0.5 the scale is 1.75
			// and alpha is 0.25, growing toward 2 as it fades.
			float Rate = Mathf.Pow(Delay, 2f);
			
			this.KillCross.localScale = Vector3.Lerp(Vector3.one * 2f, Vector3.one, Rate);
			mat.SetColor("_MainColor", new Color(1f, 1f, 1f, Rate));
			
			yield return null;
		}
		this.KillCross.gameObject.SetActive(false);
	}
}
