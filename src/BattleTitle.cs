/*
 * Plays the round-opening title. An intro animation with drum and blade sounds leads into a hero
 * voice line with a bobbing portrait, then a spinning compass arrow whose final angle depends on
 * the offensive flag, then a middle animation. fn_PlayTitel_Last plays the exit animation and
 * hides the object. Start must have resolved the child references before PlaySiNan or fn_PlayVoice
 * run, and fn_BlackIn and fn_BlackOut fade a black overlay between transparent and half opacity.
 */
using UnityEngine;
using System.Collections;


public class BattleTitle : MonoBehaviour
{

    public static BattleTitle self = null;

    /// <summary>
    /// Index 0 is used when offensive and index 1 otherwise.
    /// </summary>
    public Sprite[] Img_Offensive;

    RectTransform SiNan, Arrow, Titel_me, Titel_opp;
    GameObject Talk_me, Talk_opp;
    public AnimationCurve AnimCurve;
    public AnimationCurve TalkCurve;
    public UnityEngine.UI.Image Titel_BlackHide;

    /// <summary>
    /// Total number of turns the arrow makes, set in PlaySiNan.
    /// </summary>
    float RandomOffset = 0;

    void Awake()
    {
    }

    public void Init()
    {
        self = this;
    }

    void Start()
    {
        SiNan = base.transform.FindChild("SiNan").GetComponent<RectTransform>();
        Arrow = SiNan.FindChild("SiNan_Arrow").GetComponent<RectTransform>();
        Titel_me = this.transform.FindChild("TitelInfoShow_me").GetComponent<RectTransform>();
        Titel_opp = this.transform.FindChild("TitelInfoShow_opp").GetComponent<RectTransform>();
    }

    public IEnumerator PlaySiNan(bool offensive)
    {
        //攻守轉換

        Sprite Img_Offens = offensive ? Img_Offensive[0] : Img_Offensive[1];
        transform.FindChild("Img_Offensive").GetComponent<UnityEngine.UI.Image>().sprite = Img_Offens;



        yield return new WaitForSeconds(0.5f);

        // The integer Range gives 3, 4 or 5 whole turns. The offensive case adds half a turn, and
        // both add 0.01 to 0.49. The leftover fraction of a turn is therefore 0.01 to 0.49 when
        // not offensive and 0.51 to 0.99 when offensive, so the two cases never overlap. For
        // example, 4 + 0.5 + 0.2 gives 4.7 turns.
        float LoopNum = UnityEngine.Random.Range(3, 6);
        RandomOffset = (offensive ? LoopNum + 0.5f : LoopNum) + UnityEngine.Random.Range(0.01f, 0.49f);
        float ShowTime = 5;
        float Delay = 0;
        int SoundCount = 0;
        while (Delay < ShowTime)
        {
            Delay += Time.deltaTime;
            if (Delay > ShowTime) Delay = ShowTime;

            // One tick sound plays each time the curve value crosses another 0.04 step, so the
            // ticks follow the arrow's speed.
            int CurCount = (int)(AnimCurve.Evaluate(Delay / ShowTime) / 0.04f);
            if (CurCount != SoundCount)
            {
                MainManager.self.fn_PlayGlobalSound(MainManager.self.Sound_FastDaDa);
                SoundCount = CurCount;
            }

            // If the curve ends at 1, the arrow rests at -360 * RandomOffset degrees, for example
            // -1692 for 4.7 turns.
            float RotValue = -360f * RandomOffset * AnimCurve.Evaluate(Delay / ShowTime);
            Arrow.localEulerAngles = new Vector3(0, 0, RotValue);


            yield return null;
        }
        yield return new WaitForSeconds(0.5f);
        MainManager.self.fn_PlayGlobalSound(MainManager.self.Sound_EndRound);

        SiNan.gameObject.SetActive(false);
    }

    /// <summary>
    /// me_opp true animates the player's own hero. The clip is loaded from Resources/Voices under
    /// the heroID followed by the table's className. The loop repeats TalkCurve every half second
    /// until the audio stops and the portrait height is back to its start; width is set to the
    /// original height.
    /// </summary>
    IEnumerator fn_PlayVoice(bool me_opp)
    {
        yield return new WaitForSeconds(0.2f);

        RectTransform HeroPic = (me_opp ? Titel_me : Titel_opp).FindChild("HeroGroup/HeroPic").GetComponent<RectTransform>();
        GameObject TalkObj = HeroPic.FindChild("Talk").gameObject;
        TalkObj.SetActive(true);
        float delay = 0;
        var Hero = me_opp ? World.self.me : World.self.opp;
        int heroID = (int)Hero.getDefinedProperty("heroID");
        string fileName = "" + heroID + JSonLoader.self.GetTableInfo(JSonLoader.self.HeroSkillList, heroID, "className");
        AudioClip voice = Resources.Load<AudioClip>("Voices/" + fileName);
        MainManager.self.fn_PlaySound(voice);
        float PicHeight = HeroPic.sizeDelta.y;
        while (MainManager.self.audioSource.isPlaying || HeroPic.sizeDelta.y != PicHeight)
        {
            if (delay == 1) delay = 0;
            delay += Time.deltaTime * 2;
            if (delay > 1) delay = 1;
            HeroPic.sizeDelta = new Vector2(PicHeight, PicHeight * TalkCurve.Evaluate(delay));
            yield return null;
        }
        TalkObj.SetActive(false);
    }
    public IEnumerator fn_PlayTitel_Front(bool offensive)
    {
        this.gameObject.SetActive(true);

        Animation Anim = this.GetComponent<Animation>();

        Anim.Play("TitleAnim_In1");

        MainManager.self.fn_PlayGlobalSound(MainManager.self.Sound_DrumLong);
        yield return new WaitForSeconds(0.25f);
        MainManager.self.fn_PlayGlobalSound(MainManager.self.Sound_Blade);
        yield return new WaitForSeconds(0.75f);
        MainManager.self.fn_PlayGlobalSound(MainManager.self.Sound_Drum);

        while (Anim && Anim.isPlaying) yield return null;

        // Values 0 to 20 out of 0 to 99 give a 21% chance of the player's own voice. The voice is
        // not awaited, so it overlaps the arrow spin.
        StartCoroutine(fn_PlayVoice(Random.Range(0, 100) <= 20));
        yield return StartCoroutine(PlaySiNan(offensive));
        Anim.Play("TitleAnim_Mid1");
        while (Anim && Anim.isPlaying) yield return null;
    }
    public IEnumerator fn_PlayTitel_Last()
    {
        Animation Anim = this.GetComponent<Animation>();
        Anim.Play("TitleAnim_Out1");

        while (Anim && Anim.isPlaying)
            yield return null;
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Raises alpha to 0.5 over half a second and leaves the overlay visible.
    /// </summary>
    public IEnumerator fn_BlackIn()
    {

        Titel_BlackHide.gameObject.SetActive(true);
        float delay = 0;
        while (delay < 1)
        {
            delay += Time.deltaTime * 2;
            if (delay > 1) delay = 1;
            Titel_BlackHide.color = new Color(0, 0, 0, delay / 2);
            yield return null;
        }


    }
	/// <summary>
	/// Lowers alpha from 0.5 to 0 over half a second. Checking Titel_BlackHide each frame ends the
	/// loop if it is destroyed, and the overlay is hidden at the end.
	/// </summary>
	public IEnumerator fn_BlackOut()
	{

        Titel_BlackHide.gameObject.SetActive(true);

		float delay = 1;
        Debug.Log(Titel_BlackHide + "  " + delay);
		while (Titel_BlackHide && delay > 0)
		{
			delay -= Time.deltaTime * 2;
			if (delay < 0) delay = 0;
			Titel_BlackHide.color = new Color(0, 0, 0, delay / 2);
			yield return null;
		}
        if (Titel_BlackHide)
		    Titel_BlackHide.gameObject.SetActive(false);


	}

    /// <summary>
    /// The P key replays the opening with offensive set to true.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.P))
        {
            StartCoroutine(fn_PlayTitel_Front(true));
        }
    }

}
