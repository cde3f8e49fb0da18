/*
 * Plays two kinds of pop-up panels: quest progress updates drained one at a time from the avatar's
 * QuestTipsList, and a hero level-up notice from the avatar's LevelUpInfo. Both take a three-int
 * tip (an id, an old value, a new value) and look up display text in JSonLoader tables. Each panel
 * fades in while sliding up, plays a sound, animates the change, and then fades out upward. The
 * quest loop is guarded by isLoop and awaits each panel, so quest tips never overlap.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using KBEngine;

public class LevelUpQuestTips : MonoBehaviour
{
    public static LevelUpQuestTips self;
    public RectTransform Panel_QuestUpdate;
    public RectTransform Panel_LevelUp;
    public AudioClip Sound_LevelUp, Sound_Quest;

    bool isLoop;
    JSonLoader jsonScript;

    void Start()
    {
        self = this;
        isLoop = false;
        jsonScript = JSonLoader.self;
        Shell_StartLoopQuestTipsShow();
    }

    /// <summary>
    /// Callers can invoke this after adding tips; if the loop is already running, the new entries
    /// are picked up by its while check instead of starting a second loop.
    /// </summary>
    public void Shell_StartLoopQuestTipsShow()
    {
        if (!isLoop)
        {
            StartCoroutine(fn_StartLoopQuestTipsShow());
        }
    }

    //启动
    IEnumerator fn_StartLoopQuestTipsShow()
    {
        isLoop = true;
        Avatar avatar = UI.inst.AVATAR;
        while (avatar.QuestTipsList.Count > 0)
        {
            //截取第一条
            int[] firstTips = avatar.QuestTipsList[0];
            // Removing the tip before its panel plays keeps the list holding only unshown tips
            // while the animation runs.
            avatar.QuestTipsList.Remove(firstTips);
            yield return StartCoroutine(IE_ShowQuestTips(firstTips));
        }
        isLoop = false;
    }

    IEnumerator IE_ShowQuestTips(int[] Tips)
    {
        int HeroID_QuestID = Tips[0];//参数1
        int OldValue = Tips[1];//参数2
        int NewValue = Tips[2];//参数3

        Transform Text_Introduce = Panel_QuestUpdate.FindChild("Text_Introduce");
        Text Text_CurNum = Panel_QuestUpdate.FindChild("Text_CurNum").GetComponent<Text>();
        Text Text_Max = Panel_QuestUpdate.FindChild("Text_Max").GetComponent<Text>();
        Slider slider = Panel_QuestUpdate.FindChild("Slider").GetComponent<Slider>();
        Text Text_AwardNum = Panel_QuestUpdate.FindChild("Text_AwardNum").GetComponent<Text>();


        //获取数据
        int maxCount = int.Parse(jsonScript.GetTableInfo(jsonScript.Quest, HeroID_QuestID, "limit").ToString());
        //行为描述
        string introduce = jsonScript.GetTableInfo(jsonScript.Quest, HeroID_QuestID, "questIntroduce").ToString();

        //准备设置显示参数
        slider.minValue = 0;
        slider.maxValue = maxCount;
        slider.value = OldValue;
        // With a limit of 10, a new value of 12 is shown as 10, so the slider loop stops at the
        // end of the bar.
        if (NewValue > maxCount)
            NewValue = maxCount;

        //设置
        UI.fn_SetTextKey(Text_Introduce, introduce);
        Text_Max.text = maxCount.ToString();
        Text_CurNum.text = OldValue.ToString();
        Text_AwardNum.text = jsonScript.GetTableInfo(jsonScript.Quest, HeroID_QuestID, "copper").ToString();

        CanvasGroup cg = Panel_QuestUpdate.GetComponent<CanvasGroup>();
        RectTransform rt = Panel_QuestUpdate;
        int offsetY = -400;
        //一开始准备显示隐藏的
        cg.alpha = 0.0f;
        rt.gameObject.SetActive(true);
        float delay = 0.0f;
        // The fade-in lasts 0.25 s and slides the panel from y = -466 to -380, counting the -400
        // offset.
        while (delay < 1f)
        {
            delay = Mathf.Clamp01(delay + Time.deltaTime * 4f);
            cg.alpha = delay;
            rt.anchoredPosition = new Vector2(0, Mathf.Lerp(-66f, 20f, delay) + offsetY);
            yield return null;
        }
        AudioSource.PlayClipAtPoint(Sound_Quest, Camera.main.transform.position);
        yield return new WaitForSeconds(0.2f);
        //数值升高
        while (slider.value < NewValue)
        {
            // The speed is maxCount per second, so filling the whole bar takes one second whatever
            // the limit; if NewValue is not above OldValue, the loop is skipped.
            slider.value = Mathf.MoveTowards(slider.value, NewValue, maxCount * Time.deltaTime);
            Text_CurNum.text = ((int)slider.value).ToString();
            yield return null;
        }
        yield return new WaitForSeconds(0.6f);
        //显示完了隐藏
        delay = 0.0f;
        while (delay < 1f)
        {
            delay = Mathf.Clamp01(delay + Time.deltaTime * 6f);
            cg.alpha = 1 - delay;
            rt.anchoredPosition = new Vector2(0, Mathf.Lerp(20f, 120f, delay) + offsetY);
            yield return null;
        }
        rt.gameObject.SetActive(false);
    }



    /// <summary>
    /// 等级增加了动画
    /// </summary>
    public void Shell_ShowLevelUp(bool Hide = true)
    {
        Debug.Log("Shell_ShowLevelUp:"+UI.inst.AVATAR.LevelUpInfo[0]);
        // A zero hero id in slot 0 means no level-up is pending.
        if (UI.inst.AVATAR.LevelUpInfo[0] > 0)
        {
            StartCoroutine(IE_ShowLevelUp(UI.inst.AVATAR.LevelUpInfo, Hide));
            // Swapping in a new zeroed array keeps the same level-up from showing twice, while the
            // started coroutine still holds the old array.
            UI.inst.AVATAR.LevelUpInfo = new int[3];
        }
    }

    //升级动画
    IEnumerator IE_ShowLevelUp(int[] Tips, bool Hide)
    {
        int HeroID_QuestID = Tips[0];//参数1
        int OldValue = Tips[1];//参数2
        int NewValue = Tips[2];//参数3
                               //获取数据
        string HeroName = jsonScript.GetTableInfo(jsonScript.HeroSkillList, HeroID_QuestID, "heroName").ToString();

        Text Text_Introduce = Panel_LevelUp.FindChild("Text_Introduce").GetComponent<Text>();
        Text Text_Level = Panel_LevelUp.FindChild("Text_Level").GetComponent<Text>();
        JsonData LevelData = jsonScript.GetTableRow_ByValue(jsonScript.HeroLevelList, "Level", NewValue.ToString());
        // If no HeroLevelList row has a Level equal to the new level, a generic key is shown
        // instead.
        string LevelIntroduce = Localization.Get(LevelData != null ? LevelData["IntroduceKey"].ToString() : "IDS_LEVELUP_AddAbility");

        string prefix = "<" + Localization.Get(HeroName) + ">" + Localization.Get("IDS_LEVELUP_Prefix") + "<color=#FFD800FF>";
        // The text first shows the old level and is switched to NewValue after the fade-in and
        // sound.
        Text_Level.text = prefix + OldValue.ToString() + "</color>" + Localization.Get("IDS_OPENFRAME_JuHao");
        Text_Introduce.text = LevelIntroduce;

        //动画显隐用参数
        CanvasGroup cg = Panel_LevelUp.GetComponent<CanvasGroup>();
        RectTransform rt = Panel_LevelUp;
        int offsetY = -80;
        //一开始准备显示隐藏的
        cg.alpha = 0.0f;
        rt.gameObject.SetActive(true);
        float delay = 0.0f;
        while (delay < 1f)
        {
            // The fade-in lasts 0.5 s and moves the panel from y = -150 to -100, counting the -80
            // offset.
            delay = Mathf.Clamp01(delay + Time.deltaTime * 2f);
            cg.alpha = delay;
            rt.anchoredPosition = new Vector2(0, Mathf.Lerp(-70f, -20f, delay) + offsetY);
            yield return null;
        }
        AudioSource.PlayClipAtPoint(Sound_LevelUp, Camera.main.transform.position);
        yield return new WaitForSeconds(0.1f);
        Text_Level.text = prefix + NewValue.ToString() + "</color>" + Localization.Get("IDS_OPENFRAME_JuHao");
        // With Hide false, the panel stays visible after the new level is shown and is not
        // deactivated here.
        if (Hide)
        {
            yield return new WaitForSeconds(1.5f);
            //显示完了隐藏
            delay = 0.0f;
            while (delay < 1f)
            {
                delay = Mathf.Clamp01(delay + Time.deltaTime * 6f);
                cg.alpha = 1 - delay;
                rt.anchoredPosition = new Vector2(0, Mathf.Lerp(-20f, 120f, delay) + offsetY);
                yield return null;
            }
            rt.gameObject.SetActive(false);
        }
    }
}
