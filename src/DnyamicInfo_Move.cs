/*
 * Animates the bar it sits on with the given text: it rises from 0 to 200 while fading in, holds 2
 * s, then rises to 400 while fading out, and is left in place afterwards.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using KBEngine;

public class DnyamicInfo_Move : MonoBehaviour
{
    void Start()
    {
    }
    public IEnumerator IE_MoveDnyamicInfoBar(string AddInfo)
    {
        CanvasGroup SelfCanvasGroup = this.GetComponent<CanvasGroup>();
        RectTransform ThisRect = this.GetComponent<RectTransform>();
        Text Text_Info = ThisRect.GetChild(3).GetComponent<Text>();
        Text_Info.text = AddInfo;
        ThisRect.anchoredPosition = Vector2.zero;
        ThisRect.localScale = Vector3.one;
        float CurPosY = ThisRect.anchoredPosition.y;
        float DestY1 = 200;
        while (CurPosY < DestY1)
        {
            CurPosY += Time.deltaTime * 500;
            if (CurPosY > DestY1)
                CurPosY = DestY1;
            ThisRect.anchoredPosition = new Vector2(0, CurPosY);
            SelfCanvasGroup.alpha = CurPosY / DestY1;
            yield return null;
        }
        yield return new WaitForSeconds(2);
        float DestY2 = 400;
        while (CurPosY < DestY2)
        {
            CurPosY += Time.deltaTime * 500;
            if (CurPosY > DestY2)
                CurPosY = DestY2;
            ThisRect.anchoredPosition = new Vector2(0, CurPosY);
            // Alpha falls linearly over the second leg, using DestY1 as that leg's length: at 300
            // it is 1 - 100/200 = 0.5, and at 400 it is 0.
            SelfCanvasGroup.alpha = 1- (CurPosY - DestY1) / DestY1;
            yield return null;
        }
    }
}
