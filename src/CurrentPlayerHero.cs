/*
 * Registers itself as the shared instance and looks up the hero HP and stamina labels and the main
 * camera's sound script.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurrentPlayerHero : MonoBehaviour {
	[Header("RectTransformRef")]
	public static CurrentPlayerHero self;
	public KBEngine.Avatar AVATAR;
	public RectTransform HeroPortrait_Parent;
	private Text Text_HeroHP;
	private Text Text_HeroST;
	public Image FullScreenBlack;
	private MainSound SoundScript;

	// Use this for initialization
	void Start () {
		// self stays null until this component's Start has run.
		self = this;
		SoundScript = Camera.main.GetComponent<MainSound>();
		Text_HeroHP = HeroPortrait_Parent.FindChild ("Text_Hero_HP").GetComponent<Text>();
		Text_HeroST = HeroPortrait_Parent.FindChild ("Text_Hero_ST").GetComponent<Text>();
	}
}
