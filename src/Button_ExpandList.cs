/*
 * Toggles a list panel open or closed on click by sliding ListFrame's x position between 0 (open)
 * and 720 (closed) in a coroutine that follows an animation curve. While a slide runs, isListMove
 * blocks further clicks and Shelter_Rect is shown. The frame is deactivated once it finishes
 * closing. People_Talk, set from outside, decides the sibling order of CourtButtons and whether
 * they are hidden while the list is open.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;

public class Button_ExpandList : MonoBehaviour, IPointerClickHandler , IEventSystemHandler
{
	public MainSound SoundScript;
	public AudioClip OpenSound;
	public AudioClip CloseSound;
	public RectTransform ListFrame;
	public RectTransform CourtButtons;
	public RectTransform ChallengeButton;
	private Animator ChallengeButtonAnim;
	public GameObject Shelter_Rect;
	[HideInInspector]
	public bool ListOnOff = false;
	private bool isListMove;
	private bool People_Talk = true;
	public AnimationCurve MoveCurveOpen = new AnimationCurve(new Keyframe[]
	{
		new Keyframe(0f, 0f),
		new Keyframe(1f, 1f)
	});
	public AnimationCurve MoveCurveClose = new AnimationCurve(new Keyframe[]
	{
		new Keyframe(0f, 0f),
		new Keyframe(1f, 1f)
	});
	public void Click_SetPeopleTalk(bool SetValue)
	{
		this.People_Talk = SetValue;
	}
	private void Awake()
	{
		if (this.ChallengeButton)
		{
			this.ChallengeButtonAnim = this.ChallengeButton.GetComponent<Animator>();
		}
	}
	public void OnPointerClick(PointerEventData eventData)
	{
		if (!this.isListMove)
		{
			this.ListOnOff = !this.ListOnOff;
			// Opening targets x = 0 and closing targets x = 720.
			base.StartCoroutine(this.IE_MoveList(this.ListOnOff ? 0 : 720));
		}
	}
	/// <summary>
	/// Marks the list open and shows it without moving it, so the frame appears at whatever x it
	/// already has.
	/// </summary>
	public void fn_SetListOn()
	{
		this.ListOnOff = true;
		this.ListFrame.gameObject.SetActive(true);
	}
	public IEnumerator IE_MoveList(int TargetValue)
	{
		this.isListMove = true;
		this.Shelter_Rect.SetActive(true);
		this.ListFrame.gameObject.SetActive(true);
		float MoveSpeed = 0f;
		AnimationCurve CurCurve;
		if (this.ListOnOff)
		{
			this.SoundScript.fn_PlayEffectSound(this.OpenSound, true);
			if (this.ChallengeButton)
			{
				this.ChallengeButtonAnim.Play("Base Layer.OpenButton");
			}
			if (this.CourtButtons)
			{
				if (this.People_Talk)
				{
					this.CourtButtons.SetSiblingIndex(2);
				}
				else
				{
					this.CourtButtons.SetSiblingIndex(1);
				}
			}
			CurCurve = this.MoveCurveOpen;
			// At 1.25 per second the opening slide takes 0.8 s; closing at 2 takes 0.5 s.
			MoveSpeed = 1.25f;
		}
		else
		{
			this.SoundScript.fn_PlayEffectSound(this.CloseSound, true);
			if (this.ChallengeButton)
			{
				this.ChallengeButtonAnim.Play("Base Layer.CloseButton");
			}
			if (this.CourtButtons && !this.People_Talk)
			{
				this.CourtButtons.gameObject.SetActive(true);
				this.CourtButtons.SetSiblingIndex(1);
			}
			CurCurve = this.MoveCurveClose;
			MoveSpeed = 2f;
		}
		// The slide starts from the current x, not from the other end.
		float CurPosX = this.ListFrame.anchoredPosition.x;
		float TimeProceed = 0f;
		while (TimeProceed < 1f)
		{
			TimeProceed = Mathf.MoveTowards(TimeProceed, 1f, Time.deltaTime * MoveSpeed);
			// The curve maps elapsed progress (0 to 1) to a blend between start and target; the
			// default curves are linear.
			float PosX = Mathf.Lerp(CurPosX, (float)TargetValue, CurCurve.Evaluate(TimeProceed));
			this.ListFrame.anchoredPosition = new Vector2(PosX, 0f);
			yield return null;
		}
		// Snaps to the exact target, since a custom curve need not end at exactly 1.
		this.ListFrame.anchoredPosition = new Vector2((float)TargetValue, 0f);
		if (this.ListOnOff)
		{
			// With People_Talk off, the court buttons are hidden once the list is open. The
			// closing branch shows them again at index 1 before the slide.
			if (this.CourtButtons && !this.People_Talk)
			{
				this.CourtButtons.gameObject.SetActive(false);
				this.CourtButtons.SetSiblingIndex(2);
			}
		}
		else
		{
			this.ListFrame.gameObject.SetActive(false);
		}
		this.Shelter_Rect.SetActive(false);
		this.isListMove = false;
		yield break;
	}
	private void Update()
	{
		// The P key opens the list without animation.
		if (Input.GetKeyDown(KeyCode.P))
		{
			this.fn_SetListOn();
		}
	}
}
