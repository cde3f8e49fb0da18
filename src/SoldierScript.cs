/*
 * One soldier on the battlefield: it keeps its HP and squad wait count with their labels, plays
 * hit animations, and reports its own death. It belongs to the playerScript it is registered with,
 * which can differ from the owner of the block it stands on. On removal, the kill is credited to
 * that player's opponent.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

//士兵-----------------------------
public class SoldierScript : MonoBehaviour
{
	public enum SoldierType     //值为兵种表ID - 1
	{
	}
	public enum ShockColor
	{
		Weaken
	}
	public enum PowerAddTo
	{
		Both
	}
	/// <summary>
	/// One colour per ShockColor member, indexed by its value.
	/// </summary>
	static readonly Color[] ShockColors = { new Color(0.4f, 0.4f, 1f) };

	[HideInInspector]
	public PlayerScript playerScript;   //在其SoldiersSets中登记此兵的玩家
	[HideInInspector]
	public BlockScript curBlock;
	public int sID;
	public SoldierType soldierType;
	public int HitPoint;
	public int Team_Index;              //0:单兵  >0:小队ID
	public int WaitTimes;               //小队出征等待回合
	public Text Text_HP;
	public Text Text_WT;
	public GameObject Fx_JianDamage;    //减伤特效

	public void fn_SetHP(int hp)
	{
		HitPoint = hp;
		Text_HP.text = hp.ToString();
	}

	public void fn_UpdateHP(int addHp, string extText)
	{
		fn_SetHP(HitPoint + addHp);
		// The floating number appears at the soldier's screen position: red for a loss, white for
		// a gain. A zero change shows nothing.
		if (addHp != 0)
			playerScript.TextNumScript.fn_NumTextShow(Camera.main.WorldToScreenPoint(transform.position), Vector2.zero, addHp < 0 ? Text2DMove.NumberColor.Red_Normal : Text2DMove.NumberColor.White, addHp, -1, 1f, extText);
	}

	public void fn_SetWT(int waitTimes, bool isAnim)
	{
		WaitTimes = waitTimes;
		// A count of 0 or less shows a blank label.
		Text_WT.text = waitTimes > 0 ? waitTimes.ToString() : string.Empty;
		if (isAnim)
			StartCoroutine(IE_Pop(Text_WT.transform, 0.5f));
	}

	//重连后恢复激怒兵的减伤特效
	public void Relogin_JianDamageEffect()
	{
		Fx_JianDamage.SetActive(true);
	}

	/// <summary>
	/// 站在自己玩家的格子上（内应站在对方格子上，但登记在原玩家）
	/// </summary>
	public bool fn_NotTraitor()
	{
		// A soldier not on any block counts as not a traitor.
		return curBlock == null || curBlock.playerScript == playerScript;
	}

	public IEnumerator IE_Shockwave(ShockColor shockColor)
	{
		Material mat = GetComponentInChildren<MeshRenderer>().material;
		StartCoroutine(IE_Pop(transform, 0.2f));
		// The step is Time.deltaTime*2, so the shock colour fades to white over about half a
		// second.
		for (float delay = 0; delay < 1; delay += Time.deltaTime * 2)
		{
			mat.SetColor("_MainColor", Color.Lerp(ShockColors[(int)shockColor], Color.white, delay));
			yield return null;
		}
		mat.SetColor("_MainColor", Color.white);
	}

	IEnumerator IE_Pop(Transform trans, float scale)
	{
		for (float delay = 0; delay < 1; delay += Time.deltaTime * 3)
		{
			// The sine curve grows the scale to 1+scale halfway through and back to 1. At the dt*3
			// step, that takes about a third of a second.
			trans.localScale = Vector3.one * (1 + scale * Mathf.Sin(delay * Mathf.PI));
			yield return null;
		}
		trans.localScale = Vector3.one;
	}

	/// <summary>
	/// 血量为0时移除；击杀数记在对手
	/// </summary>
	public void fn_CheckDestroy(bool isDelay, PowerAddTo powerAddTo)
	{
		// Soldiers with HP above 0 are left alone; any HP of 0 or below removes the soldier.
		if (HitPoint > 0)
			return;
		playerScript.oppScript.KillNum++;
		playerScript.DestroyRemoveSoldierSets(sID);
	}
}
