/*
 * Queues text messages and shows each as a floating bar that rises into a stacked slot, holds,
 * then rises away while fading. fn_AddShowDnyInfo appends to the queue and starts fn_StartLoopShow
 * if none is running. That loop hands one message every 0.1 s to IE_MoveDnyamicInfoBar, which runs
 * in parallel for each bar. AddCount is the shared slot counter, and it is reset only when the
 * parent holds no bars.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class DnyamicInfoManager : MonoBehaviour
{
    ArrayList DnyInfoArray = new ArrayList();
    public static DnyamicInfoManager self;
    public RectTransform DnyInfoParent;
    public RectTransform Ref_DnyInfo;
    int AddCount = 0;
    bool isLoop = false;
    const int MoveDistance = 200;
    void Start()
    {
        self = this;
    }
    public void fn_AddShowDnyInfo(string AddInfo)
    {
        DnyInfoArray.Add(AddInfo);
        if (!isLoop)
        {
            StartCoroutine(fn_StartLoopShow());
        }
    }
    //启动义动提示
    IEnumerator fn_StartLoopShow()
    {
        isLoop = true;
        while (DnyInfoArray.Count > 0)
        {
            // Slot height comes from the count of bars since the last reset: counts 0, 1 and 3
            // give 200, 140 and 20.
            float PosY = MoveDistance - AddCount * 60;
            AddCount++;
            StartCoroutine(IE_MoveDnyamicInfoBar(DnyInfoArray[0].ToString(), PosY));
            DnyInfoArray.RemoveAt(0);
            // After eleven bars the loop waits, and because AddCount only returns to zero once the
            // last bar has left DnyInfoParent, it resumes only after every shown bar is gone.
            while (AddCount > 10)
            {
                yield return null;
            }
            yield return new WaitForSeconds(0.1f);
        }
        isLoop = false;
    }

    private void fn_PlayTip()
    {
        TutorialLevel.self.fn_PlayFX(3);
    }
    public IEnumerator IE_MoveDnyamicInfoBar(string AddInfo, float KeepPos)
    {
        fn_PlayTip();

        GameObject DnyInfo = Instantiate<RectTransform>(Ref_DnyInfo).gameObject;
        CanvasGroup SelfCanvasGroup = DnyInfo.GetComponent<CanvasGroup>();
        RectTransform ThisRect = DnyInfo.GetComponent<RectTransform>();
        ThisRect.SetParent(DnyInfoParent);
        ThisRect.localScale = Vector3.one;
        Text Text_Info = ThisRect.GetChild(3).GetComponent<Text>();
        Text_Info.text = AddInfo;
        DnyInfo.SetActive(true);
        //#往上飘入
        float StartPos = KeepPos - MoveDistance;
        float CurPos = StartPos;
        while (CurPos < KeepPos)
        {
            CurPos += Time.deltaTime * 500;
            if (CurPos > KeepPos)
                CurPos = KeepPos;
            ThisRect.anchoredPosition3D = new Vector3(0, CurPos, 0);
            SelfCanvasGroup.alpha = (CurPos - StartPos) / (KeepPos-StartPos);
            yield return null;
        }
        //#等一下
        yield return new WaitForSeconds(1);
        //#继续往上飘移出
        float EndPos = KeepPos + MoveDistance;
        StartPos = CurPos;
        while (CurPos < EndPos)
        {
            CurPos += Time.deltaTime * 500;
            if (CurPos > EndPos)
                CurPos = EndPos;
            ThisRect.anchoredPosition = new Vector2(0, CurPos);
            SelfCanvasGroup.alpha = 1 - (CurPos - StartPos) / (EndPos - StartPos);
            yield return null;
        }
        // Moving the bar out of DnyInfoParent before the check below lets the last finishing bar
        // see an empty parent and reset the slot counter.
        ThisRect.SetParent(Ref_DnyInfo.parent);
        //#层数归0
        if (DnyInfoParent.childCount == 0)
            AddCount = 0;
        Destroy(DnyInfo);
    }

}
