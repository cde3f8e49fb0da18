/*
 * Turns pointer gestures on a UI surface into box-opening requests carrying a mode number, and
 * plays the opening effects. Three presses each within a second of the last give mode 2. Seven
 * back-and-forth drags give mode -1. An upward swipe over a fifth of the screen height gives mode
 * 3. Holding still for over a second gives mode 1, and the button gives mode 0. fn_OpenBox turns
 * raycasts off until fn_ResetAnimation restores them. Call_PlayAnimation runs the clip forward or
 * back while ramping bloom and light.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;

public class Touch3DBox : MonoBehaviour,IPointerDownHandler,IPointerUpHandler,IDragHandler {
	public MainSound SoundScript;
	public Transform Box;
	public AudioClip Sound_OpenBox, Sound_Knock;

	private float ShakyRange = 0.05f;
	private float HighestLeft, HighestRight;
	private bool LeftOk,RightOk;
	private int ShakyCount, KnockCount;
	private float BoxLimitPosX,HighestY,DownTime;
	private bool Box2Cancel,Box3Cancel;
	private Vector3 OrgBoxPos;
    public Finding FindScript;
    public Animation AnimBox;
	public PostEffectsBase BloomPEB;
	private ParticleSystem PS_Ray;
	private Material PlaneLightMat;

    void Awake() {
        OrgBoxPos = Box.GetChild(0).transform.localPosition;
		PS_Ray = Box.FindChild("Body/PS_HolyRay").GetComponent<ParticleSystem>();
		PlaneLightMat = Box.FindChild("Body/Quad_Light").GetComponent<Renderer>().material;
    }
	// Use this for initialization
	void Start () {
    }
	// Update is called once per frame
	void Update () {
        // The knock count resets once more than a second passes since the last press, so only
        // quick presses add up.
        if (Time.time - DownTime > 1) {
            resetKnock();
        }
    }

	public void fn_ShowRandomModel(int modelID)
	{
		// The incoming modelID is 1-based, and the child index is 0-based.
		modelID -= 1;
		Debug.Log("显示随机模型："+ modelID);
		Transform ZheYeRoot = Box.FindChild("Body/ZheYe2/ZheYe");
		foreach(Transform tran in ZheYeRoot)
		{
			tran.gameObject.SetActive(false);
		}
        ZheYeRoot.GetChild(modelID).gameObject.SetActive(true);
    }
	private void resetKnock() {
		KnockCount = 0;
	}
	public void OnPointerDown (PointerEventData eventData) {
        SoundScript.fn_PlayEffectSound(Sound_Knock, true);
		// Each press clears the swipe, hold and shake tracking but keeps KnockCount.
		BoxLimitPosX = 0;
		Box2Cancel = false;
		Box3Cancel = false;
		DownTime = Time.time;
		HighestY = eventData.position.y;
		HighestLeft = eventData.position.x;
		HighestRight = eventData.position.x;
		ShakyCount = 0;
		LeftOk = false;
		RightOk = false;
        fn_KnockOpen2();
    }
   
    IEnumerator IE_DelayOpen (int OpenMode) {
		//等敲打声多一点
		yield return new WaitForSeconds(0.1f);
		fn_OpenBox(OpenMode);
	}
	private void fn_KnockOpen2()
	{
		KnockCount += 1;
		// The check is for exactly 3, so further presses in the same series do not open again;
		// fn_OpenBox also resets the count.
		if (KnockCount == 3)
        {
			StartCoroutine(IE_DelayOpen(2));
		}
	}
	public void OnDrag (PointerEventData eventData) {
		int screenShake = (int)(ShakyRange * Screen.width);
		float posx = eventData.position.x, posy = eventData.position.y;
		if (posy > HighestY)
		{
			HighestY = posy;
		}
		// Dropping more than 5% of screen height below the highest point, or moving more than 20%
		// of the width sideways from the press, rules out the swipe-up open.
		if ((HighestY - posy) / Screen.height > 0.05f || Mathf.Abs(posx - eventData.pressPosition.x) / Screen.width > 0.2f)
		{
			Box2Cancel = true;
		}
		// Moving more than 2% of screen height from the press point rules out the hold open.
		if (Vector2.Distance(eventData.position, eventData.pressPosition) / Screen.height > 0.02f) { 
			Box3Cancel = true;
		}
		// After the seventh swing ShakyCount becomes 8, so the box stops following the drag until
		// the next press resets it.
		if (ShakyCount <= 7) {
			if (posx < HighestLeft) {
				HighestLeft = posx;
				if (LeftOk) {
					HighestRight = posx;
                }
            }
			if (posx > HighestRight) {
				HighestRight = posx;
				if (RightOk) {
					HighestLeft = posx;
                }
            }
			// The box follows only motion toward a side not yet credited. The pixel offset is
			// divided by screenShake; for example, width 1000 gives screenShake 50, so a 100-pixel
			// drag moves it 2 units.
			if ((eventData.delta.x < 0 && LeftOk == false) || (eventData.delta.x > 0 && RightOk == false)) {
				BoxLimitPosX += eventData.delta.x;
				Box.GetChild(0).transform.localPosition = new Vector3(BoxLimitPosX / screenShake, OrgBoxPos.y, OrgBoxPos.z);
			}
			// A swing counts once the gap between the extremes reaches 5% of the screen width
			// while moving toward the uncredited side. The flags flip, so each counted swing must
			// reverse direction.
			if (HighestLeft - HighestRight <= -screenShake) {
				if (eventData.delta.x < 0 && LeftOk == false) {
					LeftOk = true;
					RightOk = false;
					ShakyCount += 1;
                    SoundScript.fn_PlayEffectSound(Sound_Knock, true);
                }
            }
			if (HighestRight - HighestLeft >= screenShake) {
				if (eventData.delta.x > 0) {
					if (RightOk == false) {
						LeftOk = false;
						RightOk = true;
						ShakyCount += 1;
                        SoundScript.fn_PlayEffectSound(Sound_Knock, true);
                    }
					HighestLeft = posx;
				}
			}
			// Bumping the count past 7 makes the delayed open start only once per press.
			if (ShakyCount == 7) {
				ShakyCount += 1;
				LeftOk = false;
				RightOk = false;
				StartCoroutine(IE_DelayOpen(-1));
            }
        }
	}
	public void OnPointerUp (PointerEventData eventData) {
		ShakyCount = 0;
		// The swipe-up check runs first, so it wins over the hold open when both could apply.
		if (Box2Cancel == false && (eventData.position.y - eventData.pressPosition.y) / Screen.height > 0.2f) {
			fn_OpenBox(3);
		}
		else if (Box3Cancel == false && Time.time - DownTime > 1) {
			fn_OpenBox(1);
		}
	}
    public void Click_Button_OpenBox()
    {
        fn_OpenBox(0);
    }
    private void fn_OpenBox(int OpenMode) {
		SoundScript.fn_PlayEffectSound(Sound_OpenBox, true);

        // Raycasts are turned off so the surface takes no more gestures until fn_ResetAnimation.
        GetComponent<RawImage>().raycastTarget = false;

        FindScript.fn_reqFindResult(OpenMode);
		resetKnock();
		Debug.Log("开箱模式：" + OpenMode);
	}
    public IEnumerator Call_PlayAnimation(bool Front_Back = true) {
        AnimationState BoxAnim = AnimBox["OpenBox"];
        BloomOptimized Bloom = BloomPEB.GetComponent<BloomOptimized>();
        float posMulti = 1;
        if (Front_Back == true) {
            BoxAnim.speed = 0.15f;
        } else {
            BoxAnim.speed = -0.1f;
            // Playing backward starts at 14/24 of the clip; rata is time over that same span, so
            // it falls from 1 toward 0 and the effects fade. Forward play keeps posMulti 1, and
            // rata rises from 0.
            posMulti = 14F / 24f;
            BoxAnim.time = posMulti * BoxAnim.length;
        }
        AnimBox.Play();
        PS_Ray.gameObject.SetActive(true);
        PS_Ray.Play();

        while (AnimBox.isPlaying) {
            float rata = BoxAnim.time / (BoxAnim.length * posMulti);
            Bloom.threshhold = Mathf.Lerp(0.8f, 0.3f, rata);
            Bloom.intensity = Mathf.Lerp(0, 1, rata);
            Bloom.blurSize = Mathf.Lerp(1, 3, rata);
            PlaneLightMat.SetColor("_TintColor", new Color(1, 0.98f, 0.95f, rata * 0.3f));
            yield return null;
        }
        Debug.Log("BoxAnim.time:" + BoxAnim.time);
        PS_Ray.Stop();
    }
    public void fn_ResetAnimation() {
		GetComponent<RawImage>().raycastTarget = true;
		AnimationState BoxAnim = AnimBox["OpenBox"];
		BloomOptimized Bloom = BloomPEB.GetComponent<BloomOptimized>();

        // With speed 0, playing and then setting time to 0 holds the clip on its first frame.
        BoxAnim.speed = 0;
        AnimBox.Play();
        BoxAnim.time = 0f;
        Bloom.threshhold = 0.9f;
        Bloom.intensity = 1;
        Bloom.blurSize = 1f;
        Box.GetChild(0).transform.localPosition = OrgBoxPos;
    }
}
