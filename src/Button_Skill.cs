/*
 * Drives one skill button for a player. fn_SetInitParament must run before fn_SetShow or a click,
 * because both read playerScript and SkillScript. fn_SetShow writes the counts and decides whether
 * the button can be pressed. A click either fires the skill at once or puts the player into skill
 * mode to pick a block.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

//主将技能按钮：显示剩余次数与冷却回合-----------------------------
public class Button_Skill : MonoBehaviour, IPointerClickHandler
{
	public Text Text_SkillNum;      //剩余次数
	public Text Text_CoolDown;      //冷却回合
	private Button Btn_Skill;
	private PlayerScript playerScript;
	private HeroClass.Skill_Base SkillScript;
	private bool Click_Drag;        //true:点击释放  false:选择格子释放

	void Awake()
	{
		Btn_Skill = GetComponent<Button>();
	}

	public void fn_ResetButton()
	{
		Text_SkillNum.text = string.Empty;
		Text_CoolDown.text = string.Empty;
		fn_ButtonDisabled();
	}

	public void fn_SetInitParament(PlayerScript playerScr, HeroClass.Skill_Base skillScr, bool click_Drag)
	{
		playerScript = playerScr;
		SkillScript = skillScr;
		Click_Drag = click_Drag;
	}

	public void fn_ButtonDisabled()
	{
		Btn_Skill.interactable = false;
	}

	/// <summary>
	/// 刷新次数与冷却；只有自己回合、有次数、不在冷却中才可点击
	/// </summary>
	public void fn_SetShow(int skillNum, int freezeRound)
	{
		Text_SkillNum.text = skillNum.ToString();
		// A cooldown of 0 shows a blank label instead of "0".
		Text_CoolDown.text = freezeRound > 0 ? freezeRound.ToString() : string.Empty;
		// All five tests must pass. Example: 2 uses left but freezeRound 1 leaves the button
		// disabled.
		Btn_Skill.interactable = playerScript.AVATAR.isPlayer() && playerScript.ActivePlayer && skillNum > 0 && freezeRound == 0 && SkillScript.fn_isButtonabel_Special();
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		if (!Btn_Skill.interactable)
			return;
		// The use is counted at the click in both modes, before any block is chosen.
		playerScript.UseSkillNum++;
		if (Click_Drag)
			SkillScript.fn_UseClickSkill();
		else
			playerScript.fn_SetSkillMode(true);
	}
}
