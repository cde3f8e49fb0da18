/*
 * Turns taps on a door image into door-opening requests. Every tap feeds four detectors that share
 * LastDownTime. One detector counts seven taps; the other three match rhythms by comparing the
 * time gaps between taps held in small arrays. A pause of more than one second clears all
 * progress. A match, or the knock button, opens the door after 0.1 s through Finding with a mode
 * number (-1, 1, 2, 3 or 0), and taps stay blocked until fn_ResetAnimation. Call_PlayAnimation
 * runs the door animation and ties bloom strength to its progress.
 */
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;

public class Touch3DDoor : MonoBehaviour, IPointerDownHandler
{
    public MainSound SoundScript;
    public Finding FindScript;

    public AudioClip Sound_Knock;
    public AudioClip Sound_OpenDoor;


    /// <summary>
    /// Tap times for each rhythm; each array's length is the number of taps that pattern needs.
    /// </summary>
    float[] Knock1Taps = new float[5];
    float[] Knock2Taps = new float[6];
    float[] Knock3Taps = new float[5];
    float[] Knock0Taps = new float[7];

    /// <summary>
    /// -1 means no taps yet; each detector increments first, so the first tap lands in slot 0.
    /// </summary>
    int Knock1Count = -1;
    int Knock2Count = -1;
    int Knock3Count = -1;
    int Knock0Count = -1;

    float LastDownTime;
    /// <summary>
    /// False while a tap sequence is under way; Update uses it so counters are reset only once per
    /// pause.
    /// </summary>
    bool Reset = true;

    public Animation Temp_AnimDoor;
    public PostEffectsBase BloomPEB; 

    void Start()
    {
      
    }

    void Update()
    {
        // A pause of more than one second restarts every pattern: a tap at 2.0 s followed by one
        // at 3.2 s makes the second tap the first of a new sequence.
        if (!Reset && Time.time - LastDownTime > 1.0f)
        {
            Knock0Count = -1;
            Knock1Count = -1;
            Knock2Count = -1;
            Knock3Count = -1;

            Reset = true;
        }

    }

    public void fn_ShowRandomModel(int modelID)
    {
        // modelID is 1-based: 1 shows child 0 of each door half, and it must be within the child
        // count.
        modelID--;
        Debug.Log("显示随机模型：" + modelID);

        Transform Door_L = Temp_AnimDoor.transform.FindChild("Door_L");

        // Every child is hidden first, so exactly one model stays visible on each side.
        foreach (Transform tf in Door_L)
        {
            tf.gameObject.SetActive(false);
        }

        Door_L.GetChild(modelID).gameObject.SetActive(true);


        Transform Door_R = Temp_AnimDoor.transform.FindChild("Door_R");

        foreach (Transform tf in Door_R)
        {
            tf.gameObject.SetActive(false);
        }

        Door_R.GetChild(modelID).gameObject.SetActive(true);

    }


    public void OnPointerDown(PointerEventData eventData)
    {
        SoundScript.fn_PlayEffectSound(Sound_Knock, true);

        // Stamping the time and clearing Reset lets Update detect the next pause.
        LastDownTime = Time.time;
        Reset = false;

        fn_Knock0();
        fn_Knock1();
        fn_Knock2();
        fn_Knock3();
    }





    void fn_Knock0()
    {
        // Counts taps with no timing check and fires on the seventh tap (count 6). It never resets
        // itself, so later taps push the count past 6 and cannot fire again until Update clears
        // it.
        Knock0Count++;

        if (Knock0Count == 6)
            StartCoroutine(IE_DelayOpen(-1));
    }



    void fn_Knock1()//5、  2 2 1
    {
        int SpaceCount = 5;


        Knock1Count++;
        int CurCount = Knock1Count % SpaceCount;//当前添加进数组的位置

        Knock1Taps[CurCount] = Time.time;

        // The check runs on the fifth tap. The counter is reset after every check and by Update,
        // so CurCount is always 4 here: slot 4 holds the newest tap and slot 0 the oldest.
        if (Knock1Count >= SpaceCount - 1)
        {
            bool IsRule = true;

            // The slot just before CurCount holds the previous tap, so Total is the last gap alone.
            // For example, taps at 0, 0.25, 0.5, 0.75, 1.0 give Total 0.25.
            float Total = Knock1Taps[CurCount] - Knock1Taps[(CurCount + SpaceCount - 1) % SpaceCount];//总时间

            float LastNum = 0;
            // Walks the gaps from newest to oldest; each gap after the first must differ from the
            // one before by at most 20% of Total, and Total must lie in 0.2..0.5 s.
            for (int i = SpaceCount - 1; i > 0; i--)
            {
                int PlusPos = (CurCount + i) % SpaceCount;

                float Left = Knock1Taps[(PlusPos + 1) % SpaceCount];//这是该下标后面的下标
                float Right = Knock1Taps[PlusPos];//这是该下标的时间

                if (i < SpaceCount - 1)
                {
                    float Gap = Left - Right;//时间差
                    float ABSNum = Mathf.Abs(LastNum - Gap);
                    if (((ABSNum / Total) > 0.2f) || (Total < 0.2f) || (Total > 0.5f))
                    {
                        IsRule = false;
                        break;
                    }
                }

                LastNum = Left - Right;
            }

            // The group is cleared whether it matched or not, so a failed attempt needs five new
            // taps.
            Knock1Count = -1;
            Knock1Taps = new float[SpaceCount];

            if (IsRule)
            {
                StartCoroutine(IE_DelayOpen(1));
            }
        }
    }


    void fn_Knock2()
    {
        int SpaceCount = 6;


        Knock2Count++;
        int CurCount = Knock2Count % SpaceCount;//当前添加进数组的位置

        Knock2Taps[CurCount] = Time.time;

        // Runs on the sixth tap with CurCount 5, so Total is the gap between slots 4 and 5 and
        // must lie in 0.15..0.5 s.
        if (Knock2Count >= SpaceCount - 1)
        {
            bool IsRule = true;

            float Total = Knock2Taps[CurCount] - Knock2Taps[(CurCount + SpaceCount - 1) % SpaceCount];//总时间

            float LastNum = 0;
            for (int i = SpaceCount - 1; i > 0; i--)
            {
                int PlusPos = (CurCount + i) % SpaceCount;

                float Left = Knock2Taps[(PlusPos + 1) % SpaceCount];//这是该下标后面的下标
                float Right = Knock2Taps[PlusPos];//这是该下标的时间

                if (i < SpaceCount - 1)
                {
                    float Gap = Left - Right;//时间差

                    // At i == 3 the gap between slots 2 and 3 is halved, so that gap is expected
                    // to be twice the others. Taps at 0, 0.2, 0.4, 0.8, 1.0 and 1.2 give every
                    // compared gap 0.2 and match.
                    if (i == 3)
                        Gap = Gap / 2;

                    float ABSNum = Mathf.Abs(LastNum - Gap);

                    // Each gap may differ from the one before it by at most 20% of Total.
                    if (((ABSNum / Total) > 0.2f) || (Total < 0.15f) || (Total > 0.5f))
                    {
                        IsRule = false;

                        break;
                    }
                }

                LastNum = Left - Right;
                if (i == 3)
                    LastNum = LastNum / 2;
            }

            // Cleared after each check, matched or not.
            Knock2Count = -1;
            Knock2Taps = new float[SpaceCount];

            if (IsRule)
            {

                StartCoroutine(IE_DelayOpen(2));

            }


        }
    }

    void fn_Knock3()
    {
        int SpaceCount = 5;


        Knock3Count++;
        int CurCount = Knock3Count % SpaceCount;//当前添加进数组的位置

        Knock3Taps[CurCount] = Time.time;

        // Runs on the fifth tap with CurCount 4; Total is the last gap and must lie in 0.15..0.8
        // s, with a 30% tolerance.
        if (Knock3Count >= SpaceCount - 1)
        {
            bool IsRule = true;

            float Total = Knock3Taps[CurCount] - Knock3Taps[(CurCount + SpaceCount - 1) % SpaceCount];//总时间

            float LastNum = 0;
            for (int i = SpaceCount - 1; i > 0; i--)
            {
                int PlusPos = (CurCount + i) % SpaceCount;

                float Left = Knock3Taps[(PlusPos + 1) % SpaceCount];//这是该下标后面的下标
                float Right = Knock3Taps[PlusPos];//这是该下标的时间

                if (i < SpaceCount - 1)
                {
                    float Gap = Left - Right;//时间差

                    // The middle two gaps (slots 1–2 and 2–3) are doubled, so they are expected at
                    // half the length of the outer gaps. Taps at 0, 0.4, 0.6, 0.8 and 1.2 give
                    // every compared gap 0.4 and match.
                    if (i == 3 || i == 2)
                    {
                        Gap = Gap * 2;
                    }

                    float ABSNum = Mathf.Abs(LastNum - Gap);
                    if (((ABSNum / Total) > 0.3f) || (Total < 0.15f) || (Total > 0.8f))
                    {
                        IsRule = false;
                        break;
                    }
                }

                LastNum = Left - Right;
                if (i == 3 || i == 2)
                {
                    LastNum = LastNum * 2;
                }
            }

            // Cleared after each check, matched or not.
            Knock3Count = -1;
            Knock3Taps = new float[SpaceCount];

            if (IsRule)
            {
                StartCoroutine(IE_DelayOpen(3));


            }
        }
    }



    IEnumerator IE_DelayOpen(int OpenMode)
    {
        // Waits 0.1 s, then opens with the mode passed in.
        yield return new WaitForSeconds(0.1f);
        fn_OpenDoor(OpenMode);
    }



    /////////////////////////////////////////////////////////////////////ButtonClick

    public void Click_Button_KnockDoor()//敲门
    {
        // The button path plays the knock and opens with mode 0, without any rhythm check.
        SoundScript.fn_PlayEffectSound(Sound_Knock, true);
        StartCoroutine(IE_DelayOpen(0));
    }




    //播放开门的声音，调用查找寻宝的通用询问处理接口
    void fn_OpenDoor(int OpenMode)
    {
        SoundScript.fn_PlayEffectSound(Sound_OpenDoor, true);
        // Turning off raycasts stops further taps from reaching OnPointerDown until
        // fn_ResetAnimation turns them back on.
        gameObject.GetComponent<RawImage>().raycastTarget = false;

        FindScript.fn_reqFindResult(OpenMode);

        Debug.Log("敲门模式：" + OpenMode);
    }



    public IEnumerator Call_PlayAnimation(bool Front_Back = true)
    {

        AnimationState Anim = Temp_AnimDoor["OpenDoor"];
        BloomOptimized Bloom = BloomPEB.GetComponent<BloomOptimized>();

        if (Front_Back)
        {
            // Forward plays at speed 0.02 from the current time. Backward starts at the end at
            // -0.01, so closing takes twice as long.
            Anim.speed = 0.02f;
        }
        else
        {
            Anim.speed = -0.01f;
            Anim.time = Anim.length;
        }

        Temp_AnimDoor.Play();

        while (Temp_AnimDoor.isPlaying)
        {
            // Bloom follows progress: ratio 0 gives threshold 0.9, intensity 0 and blur 1; ratio
            // 0.5 gives 0.7, 1.25 and 2.25; ratio 1 gives 0.5, 2.5 and 3.5.
            float rata = Anim.time / Anim.length;
            Bloom.threshhold = Mathf.Lerp(0.9f, 0.5f, rata);
            Bloom.intensity = Mathf.Lerp(0, 2.5f, rata);
            Bloom.blurSize = Mathf.Lerp(1, 3.5f, rata);

            yield return null;
        }
    }


    public void fn_ResetAnimation()
    {
        gameObject.GetComponent<RawImage>().raycastTarget = true;

        AnimationState Anim = Temp_AnimDoor["OpenDoor"];
        BloomOptimized Bloom = BloomPEB.GetComponent<BloomOptimized>();

        // Speed 0 with time 0 holds the door at the first frame instead of playing the animation.
        Anim.speed = 0f;

        Temp_AnimDoor.Play();

        Anim.time = 0f;
        // Bloom returns to threshold 0.9 and blur 1, with intensity 1.
        Bloom.threshhold = 0.9f;
        Bloom.intensity = 1;
        Bloom.blurSize = 1;
    }
}
